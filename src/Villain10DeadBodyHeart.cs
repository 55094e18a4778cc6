/*
 * Makes the object pulse like a heartbeat for as long as it exists: a one-second loop scales it
 * up, then back to normal, then rests.
 */
using UnityEngine;
using System.Collections;

public class Villain10DeadBodyHeart : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(TransScale());
	}

	private IEnumerator TransScale()
	{
		WaitForSeconds wait1 = new WaitForSeconds(0.2f);
		// The waits are created once and reused each loop. The shrink tween lasts 0.2 seconds
		// inside the 0.8-second wait, leaving a 0.6-second rest.
		WaitForSeconds wait2 = new WaitForSeconds(0.8f);
		while (true)
		{
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1.1f, "y", 1.05f, "time", 0.2f, "easeType", iTween.EaseType.easeInOutQuad));
			yield return wait1;
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2f, "easeType", iTween.EaseType.easeInOutQuad));
			yield return wait2;
		}
	}
}
