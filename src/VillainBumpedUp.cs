using System.Collections;
using UnityEngine;

/// <summary>
/// When BumpedUp is called, spawns a shock wave at an offset and briefly enlarges the object before
/// easing it back. Calls within interval seconds of the last bump are ignored.
/// </summary>
public class VillainBumpedUp : MonoBehaviour
{
	public Vector3 kShockWaveOffset;

	public GameObject shockWave;

	public float normalScale = 1.0f;
	public float bumpedUpScale = 1.4f;

	public float interval = 0.5f;

	private bool enable = true;

	public void BumpedUp()
	{
		if (!enable)
		{
			return;
		}

		GameObject effectObj = Instantiate(shockWave) as GameObject;
		effectObj.transform.position = this.transform.position + kShockWaveOffset;

		StartCoroutine(TransScale());
		// Wait clears enable for interval seconds. Because BumpedUp checks enable first, bumps
		// during that time do nothing.
		StartCoroutine(Wait(interval));
	}

	IEnumerator Wait(float second)
	{
		if (!enable)
		{
			yield break;
		}

		enable = false;

		yield return new WaitForSeconds(second);

		enable = true;
	}

	IEnumerator TransScale()
	{
		// The object grows on x and y to bumpedUpScale over 0.1 s. After 0.1 s it eases back to
		// normalScale over 0.8 s.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", this.bumpedUpScale, "y", this.bumpedUpScale, "time", 0.1f));
		yield return new WaitForSeconds(0.1f);

		iTween.ScaleTo(this.gameObject, iTween.Hash("x", this.normalScale, "y", this.normalScale, "time", 0.8f));
	}
}
