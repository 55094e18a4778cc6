/*
 * Rotates a kinematic Rigidbody2D object about local z through the moveRotate angles in degrees
 * with iTween, looping forever. Start sets the first angle immediately and steps the index with
 * modulo, so a single-entry list wraps to 0. Each step waits moveTime plus waitTime.
 */
using UnityEngine;
using System.Collections;

public class GimmickSpinner : MonoBehaviour
{
	public float[] moveRotate;
	public float moveTime = 1.0f;
	public float waitTime = 0.0f;
	public iTween.EaseType easetype;
	
	private Rigidbody2D myRigidbody = null;
	private int moveRotateIdx = 0;
	
	private void Start()
	{
		myRigidbody = GetComponent<Rigidbody2D>();
		if(myRigidbody == null)
		{
			return;
		}
		myRigidbody.isKinematic = true;

		transform.localRotation = Quaternion.Euler(0.0f, 0.0f, moveRotate[moveRotateIdx]);
		moveRotateIdx = (moveRotateIdx + 1) % moveRotate.Length;

		StartCoroutine(Rotate());
    }
	
	private IEnumerator Rotate()
	{
		var wait = new WaitForSeconds(waitTime+moveTime);
		while(true)
		{
			iTween.RotateTo(gameObject, iTween.Hash("z", moveRotate[moveRotateIdx], "islocal", true, "easetype", easetype, "time", moveTime));
			moveRotateIdx++;
			if(moveRotateIdx >= moveRotate.Length)
			{
				moveRotateIdx = 0;
			}
			yield return wait;
		}
	}
}
