/*
 * Maps the left and right arrow keys onto the left and right buttons by sending pointer-down when
 * a key is pressed and pointer-up when it is released. Handlers that react to presses rather than
 * clicks therefore respond as if touched. One PointerEventData, created in Start for the current
 * EventSystem, is reused for every event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DebugInput : MonoBehaviour
{
    public Button leftButton;
    public Button rightButton;
    private PointerEventData pointer;

    // Use this for initialization
    void Start ()
    {
        pointer = new PointerEventData(EventSystem.current);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ExecuteEvents.Execute(leftButton.gameObject, pointer, ExecuteEvents.pointerDownHandler);
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            ExecuteEvents.Execute(leftButton.gameObject, pointer, ExecuteEvents.pointerUpHandler);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            ExecuteEvents.Execute(rightButton.gameObject, pointer, ExecuteEvents.pointerDownHandler);
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            ExecuteEvents.Execute(rightButton.gameObject, pointer, ExecuteEvents.pointerUpHandler);
        }
    }
}
