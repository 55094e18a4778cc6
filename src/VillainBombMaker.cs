/*
 * Throws a bomb prefab from throwPoint with a random impulse, over and over. Start begins an
 * endless loop that waits, shows a launch effect at throwPoint, waits two more seconds and then
 * starts ThrowBomb. If kThrowForce is zero or less, the throw strength comes from the horizontal
 * distance to the hero, found through villainController. Disable skips the effect and the throw
 * for as long as it is set; Enable resumes them on the next cycle.
 */
using System.Collections;
using UnityEngine;

public class VillainBombMaker : MonoBehaviour
{
	public VillainController villainController;

	public GameObject bomb;
	public GameObject throwPoint;
	public GameObject launchEffect;

	public Vector3 throwDirMin;
	public Vector3 throwDirMax;
	public float kThrowForceRate = 1.0f;
	public float kThrowForce = 0.0f;
	public float kWaitTime = 5.0f;

	private bool isDisable = false;

	public enum SEType
	{
		kNone,
		kBombThrow,
		kGimmickCar
	};

	public SEType seType = SEType.kNone;

	public void Disable()
	{
		this.isDisable = true;
	}
	public void Enable()
	{
		this.isDisable = false;
	}

	IEnumerator ThrowBomb()
	{
		// If the maker is disabled during the two-second warning, the launch effect has already
		// appeared but no bomb is thrown.
		if (this.isDisable)
		{
			yield break;
		}

		var _bomb = Instantiate(bomb) as GameObject;
		_bomb.transform.position = throwPoint.transform.position;
		var bombRigidbody = _bomb.GetComponent<Rigidbody2D>();
		// Each axis is picked at random between throwDirMin and throwDirMax. The vector is then
		// normalized, so only its direction matters.
		var throwDir = new Vector3(Random.Range(throwDirMin.x, throwDirMax.x), Random.Range(throwDirMin.y, throwDirMax.y), 0);
		throwDir.Normalize();

		var throwForce = kThrowForce;
		// Example: with the hero at x = 8 and throwPoint at x = 2, the force is 6, then multiplied
		// by kThrowForceRate.
		if (throwForce <= 0.0f && this.villainController)
		{
			throwForce = Mathf.Abs(this.villainController.hero.transform.position.x - throwPoint.transform.position.x);
		}

		Vector2 throwVelocity = throwDir * throwForce * kThrowForceRate;

		bombRigidbody.AddForce(throwVelocity, ForceMode2D.Impulse);

		if (this.seType == SEType.kBombThrow)
		{
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kBombThrow, true);
		}
		else if (this.seType == SEType.kGimmickCar)
		{
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kGimmickCar, true);
		}

	}

	IEnumerator WaitThrowBomb(float second)
	{
		// kWaitTime is the full cycle length. For example, 5 gives a 3-second wait, then the
		// effect, then 2 more seconds before the throw.
		var wait1 = new WaitForSeconds(second-2);
		var wait2 = new WaitForSeconds(2);

		for (; ;)
		{
			yield return wait1;
			// While disabled, the loop only repeats wait1, so each cycle is shorter by the
			// two-second warning.
			if (this.isDisable == false)
			{
				var _launchEffect = Instantiate(launchEffect) as GameObject;
				_launchEffect.transform.position = throwPoint.transform.position;
				yield return wait2;
				StartCoroutine(ThrowBomb());
			}
		}

	}

	void Start()
	{
		StartCoroutine(WaitThrowBomb(kWaitTime));
	}
}
