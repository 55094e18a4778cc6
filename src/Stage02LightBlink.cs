/*
 * Runs a coroutine that loops forever, tweening the alpha of every stage light to alpha1, waiting
 * waitTime seconds, then tweening to alpha2 and waiting again.
 */
using UnityEngine;
using System.Collections;

public class Stage02LightBlink : MonoBehaviour {

	public GameObject[] stageLights;
	public float alpha1;
	public float alpha2;
	public float duration;
    public float waitTime = 5.0f;

	private IEnumerator LightBlink()
	{
        // One WaitForSeconds is reused for both waits, so waitTime is read only once, when the
        // coroutine starts.
        WaitForSeconds wait = new WaitForSeconds( waitTime );

        while (true) {

			for (int i = 0; i < stageLights.Length; ++i) {
				iTween.ColorTo (stageLights [i], iTween.Hash ("a", alpha1, "time", duration));
			}

            yield return wait;

            for (int i = 0; i < stageLights.Length; ++i) {
				iTween.ColorTo (stageLights [i], iTween.Hash ("a", alpha2, "time", duration));
			}

            yield return wait;
		}
	}

	void Start()
	{
		StartCoroutine (LightBlink ());
	}
}
