/*
 * Moves a kinematic Rigidbody2D object through the movePosition list in local space with iTween,
 * looping forever. Start snaps the object to the first entry, so the first tween goes to entry 1.
 * Each step waits moveTime for the tween plus waitTime as a pause. Without a Rigidbody2D nothing
 * moves.
 */
using UnityEngine;
using System.Collections;

public class GimmickMover : MonoBehaviour
{
	public Vector3[] movePosition;
	public float moveTime = 1.0f;
	public float waitTime = 0.0f;
	public iTween.EaseType easetype;
	
	private Rigidbody2D myRigidbody = null;
	private int movePositionIdx = 0;

	private void Start()
	{
		myRigidbody = GetComponent<Rigidbody2D>();
		if(myRigidbody == null)
		{
			return;
		}
		myRigidbody.isKinematic = true;

		transform.localPosition = movePosition[movePositionIdx];
		movePositionIdx++;

		StartCoroutine(Move());
    }
	
	private IEnumerator Move()
	{
		var wait = new WaitForSeconds(waitTime+moveTime);
		while(true)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", movePosition[movePositionIdx], "islocal", true, "easetype", easetype, "time", moveTime));
			movePositionIdx++;
			// The index wraps to 0 so the path loops back to its first point.
			if(movePositionIdx >= movePosition.Length)
			{
				movePositionIdx = 0;
			}
			yield return wait;
		}
	}
}
