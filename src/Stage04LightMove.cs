/*
 * Swings one light around the z axis. A coroutine started in Start rotates it to its starting
 * angle plus angle1, waits waitTime, then rotates it to the starting angle plus angle2, forever.
 */
using UnityEngine;
using System.Collections;

public class Stage04LightMove : MonoBehaviour {

	public GameObject stageLight;
	public float angle1;
	public float angle2;
	public float duration;
	public iTween.EaseType easeType;

    private float angleOrigin;
    public float waitTime = 5.0f;

	private IEnumerator LightMove()
	{
        WaitForSeconds wait = new WaitForSeconds( waitTime );

        while (true) {

			iTween.RotateTo (stageLight, iTween.Hash ("z", angleOrigin + angle1, "time", duration, "easetype", easeType));
            yield return wait;

            iTween.RotateTo (stageLight, iTween.Hash ("z", angleOrigin + angle2, "time", duration, "easetype", easeType));
            yield return wait;
		}
	}

	void Start()
	{
        // Captured once before the loop, so both targets are offsets from the original angle: with
        // an origin of 90, angle1 of -30 and angle2 of 30, the light swings between 60 and 120.
        angleOrigin = stageLight.transform.eulerAngles.z;
		StartCoroutine (LightMove ());
	}
}
