/*
 * On right-button press, detaches the hero from the ground and spawns a bullet at the launching
 * pad, rotated by the launch target's rotation. It hands the bullet this hero's wire if one is
 * present, pushes bullet and pad apart with opposite impulses, and plays the muzzle particles.
 */
using UnityEngine;

public class HeroAnchorShotLauncher : HeroControlUnit {

	public GameObject shotLaunchTarget;
	public GameObject shotLaunchingPad;
	public GameObject bullet;
	public GameObject muzzleFireEffect;

	public float kShotBulletImpulseForce = 10; 
	public float kShotImpulseForce = 50; 

	public float kShotDamage = 5;

	public override void RightButtonDown() {		
		GetComponent<HeroController>().DisconnectGround();

		GameObject bulletClone = (GameObject)Instantiate(bullet);
		bulletClone.transform.position=shotLaunchingPad.transform.position;
		bulletClone.transform.rotation*=shotLaunchTarget.transform.rotation;

		//ワイヤー情報を登録する場合は登録をします
		HeroAnchorWire haw = GetComponent<HeroAnchorWire>();
		if(haw) bulletClone.GetComponent<HeroAnchorShotBullet>().heroAnchorWire = haw;

		// Normalized so each impulse's size comes only from the force constants and not from the
		// pad-to-target distance; the pad gets the reverse direction as recoil.
		Vector3 vec = shotLaunchTarget.transform.position - shotLaunchingPad.transform.position;
		vec.Normalize();

		bulletClone.GetComponent<Rigidbody2D>().AddForce(vec*kShotBulletImpulseForce,ForceMode2D.Impulse);
		Rigidbody2D rigidbody = shotLaunchingPad.GetComponent<Rigidbody2D>();
		if(rigidbody!=null) rigidbody.AddForce(-vec*kShotImpulseForce, ForceMode2D.Impulse);
		muzzleFireEffect.GetComponent<ParticleSystem>().Play();
	}
}
