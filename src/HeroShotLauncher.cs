/*
 * A right-button press starts a coroutine that waits kShotWaitTime, fires one bullet, and then
 * blocks further shots until kShotReloadTime has passed. Firing breaks the ground link, spawns the
 * bullet at the launch pad, and gives it an impulse toward the target. It then gives the pad an
 * equal-direction recoil, plays the muzzle effect, and plays the gunshot sound if set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroShotLauncher : HeroControlUnit
{
	public enum SEType
	{
		kNone, // 無し
		kGunShot, // 射撃
	}

	public float kShotWaitTime = 0f; // 射撃する待機時間
	public float kShotReloadTime = 0f; // 装填時間
	public float kShotBulletImpulseForce = 10f; // 射出する力
	public float kShotImpulseForce = 50f; // 射出の反動力
	public float kShotDamage = 5f; // 射出による妨害力
	public GameObject shotLaunchTarget; // 射出先の方向
	public GameObject shotLaunchingPad; // 射出元
	public GameObject bullet; // 弾
	public GameObject muzzleFireEffect;
	public SEType seType = SEType.kNone;

	private bool isShot;

	public override void RightButtonDown() // 右クリック押下した時
	{
		StartCoroutine(WaitShot());
	}

	private void Shot()
	{
		GetComponent<HeroController>().DisconnectGround();
		GameObject _bullet = Instantiate(bullet);
		_bullet.transform.position = shotLaunchingPad.transform.position;
		_bullet.transform.rotation = _bullet.transform.rotation * shotLaunchTarget.transform.rotation;
		// The direction is normalized, so the bullet's speed depends only on
		// kShotBulletImpulseForce and not on how far the target marker is from the pad.
		Vector3 dir = shotLaunchTarget.transform.position - shotLaunchingPad.transform.position;
		dir.Normalize();
		_bullet.GetComponent<Rigidbody2D>().AddForce(dir * kShotBulletImpulseForce, ForceMode2D.Impulse);
		Rigidbody2D _shotLaunchingPadRigidbody = shotLaunchingPad.GetComponent<Rigidbody2D>();
		if (_shotLaunchingPadRigidbody != null)
		{
			// Recoil is applied only when the pad has its own Rigidbody2D, and it pushes in the
			// direction opposite to the shot.
			_shotLaunchingPadRigidbody.AddForce(-dir * kShotImpulseForce, ForceMode2D.Impulse);
		}
		if (muzzleFireEffect != null)
		{
			muzzleFireEffect.GetComponent<ParticleSystem>().Play();
		}
		if (seType == SEType.kGunShot)
		{
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound, SEPlayer.Key.kGunShot);
		}
	}

	private IEnumerator WaitShot()
	{
		// isShot stays true from the press until the reload ends, so presses during the wait or
		// the reload are ignored.
		if (isShot)
		{
			yield break;
		}
		isShot = true;
		yield return new WaitForSeconds(kShotWaitTime);
		Shot();
		yield return new WaitForSeconds(kShotReloadTime);
		isShot = false;
	}
}
