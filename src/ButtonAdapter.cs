/*
 * Lets only one button in a UI hierarchy be pressed at a time. Awake walks this object's hierarchy
 * and gives every Button not listed in ignoreButtons an EventTrigger with pointer-down and
 * pointer-up entries. A press on an interactable registered button makes all the others
 * non-interactable and remembers the pointer ID. The release from that same pointer then makes
 * every registered button interactable again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ボタン制御
/// </summary>
public class ButtonAdapter : MonoBehaviour
{
    // 無視するボタン
    public Button[] ignoreButtons;
    // ボタンのリスト
	private List<Button> buttons = new List<Button>();
    // 現在選択中のPointerId
	private int selectButtonPointerId = -1;

    // ボタンにイベントを登録
	private void AddEvent(Transform trans)
	{
		Button button = trans.GetComponent<Button>();
		if (button != null)
		{
            bool ignore = false;
            if (ignoreButtons != null)
            {
                foreach (var ignoreButton in ignoreButtons)
                {
                    if (ignoreButton == button)
                    {
                        ignore = true;
                        break;
                    }
                }
            }
            if (!ignore)
            {
                AddButton(button);
            }
		}

		foreach (Transform child in trans)
		{
			AddEvent(child);
		}
	}

    // ボタンを追加
	public void AddButton(Button button)
	{
		// The trigger is added to the button's own GameObject, which is where RemoveButton looks
		// it up to destroy it.
		EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
		var entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener((eventData) => {
            OnTouchDown(eventData as PointerEventData);
		});
		trigger.triggers.Add(entry);

		var entry2 = new EventTrigger.Entry();
		entry2.eventID = EventTriggerType.PointerUp;
		entry2.callback.AddListener((eventData) => {
			OnTouchUp(eventData as PointerEventData);
		});
		trigger.triggers.Add(entry2);

		buttons.Add(button);
	}

    // ボタンを削除
	public void RemoveButton(Button button)
	{
		Destroy(button.gameObject.GetComponent<EventTrigger>());
		buttons.Remove(button);
	}

    // Use this for initialization
    void Awake()
	{
		AddEvent(transform);
	}
	
    // ボタンを押したら呼ばれるイベント
	public void OnTouchDown(PointerEventData eventData)
	{
		// The pressed object comes from eventData.selectedObject, so a press that did not select
		// anything leaves the other buttons untouched.
		if (eventData.selectedObject == null)
		{
			return;
		}

		// Buttonなら
		Button addButton = eventData.selectedObject.GetComponent<Button>();
		if (addButton == null || addButton.interactable == false)
		{
			return;
		}

		foreach (var button in buttons)
		{
			// 同じオブジェクトなら処理しない
			if (button.gameObject.Equals(eventData.selectedObject))
			{
				continue;
			}

			button.interactable = false;
		}

		selectButtonPointerId = eventData.pointerId;
	}

    // ボタンを離したら呼ばれるイベント
	public void OnTouchUp(PointerEventData eventData)
	{
		// Releases from other pointers, such as a second finger, are ignored, so the lock holds
		// until the pressing pointer lifts.
		if (eventData.pointerId != selectButtonPointerId)
		{
			return;
		}

		foreach (var button in buttons)
		{
			button.interactable = true;
		}

		selectButtonPointerId = -1;
	}

    // ボタンのON/OFF切り替え
	public void SetEnableAll(bool enabled)
	{
		// Toggles the Button components themselves, separately from the interactable lock used
		// during a press.
		foreach (var button in buttons)
		{
			button.enabled = enabled;
		}
	}
}
