/*
 * Registers itself with the villain controller on Start and passes each animation-event call on to
 * the UnityEvent assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 悪役アニメーションイベントを受け取り、指定の処理を呼び出すコンポーネント
/// </summary>
public class VillainActionEventReceiver : MonoBehaviour
{
    public UnityEvent getBlowEvent; // 悪漢行動アニメーションで使用するイベント

    // 送信コンポーネント
    public VillainController villainController;

    private void Start()
    {
        // The villainController reference must be assigned in the inspector before Start runs.
        villainController.AddReceiver(this);
    }

    /// <summary>
    /// 悪漢行動アニメーションで使用するイベント
    /// </summary>
    public void GetBlowEventEvent()
    {
        getBlowEvent.Invoke();
    }

	public UnityEvent interceptionEvent; // 悪漢の妨害行動発動のイベント

	// 悪漢の妨害行動発動のイベント
	public void InterceptionEvent()
	{
		interceptionEvent.Invoke();
	}
}
