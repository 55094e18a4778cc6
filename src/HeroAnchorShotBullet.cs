/*
 * Anchor projectile: its first collision with anything not tagged Hero attaches the linked wire at
 * the bullet's position, unless the target is tagged Enemy, then after kWaitTime it spawns an
 * impact effect and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class HeroAnchorShotBullet : MonoBehaviour {
	const float kWaitTime = 0.01f;
	public GameObject shotImpactEffect;
	public HeroAnchorWire heroAnchorWire;
	bool isHit = false;
	IEnumerator WaitDestroy(float second)
	{
		yield return new WaitForSeconds(second);
		GameObject _shotImpactEffect = (GameObject)Instantiate(shotImpactEffect);
		_shotImpactEffect.transform.position = transform.position;
		_shotImpactEffect.transform.rotation *= transform.rotation;
		Destroy(gameObject);
	}	
	void OnCollisionEnter2D(Collision2D collision){
		Collider2D collider = collision.collider;
		if(!isHit && !collider.gameObject.CompareTag("Hero")){
			// Set before anything else so later contacts are ignored and only one destroy
			// coroutine starts.
			isHit = true;
			if(heroAnchorWire){
				if(!collider.gameObject.CompareTag("Enemy")){	
					heroAnchorWire.JointWire(transform.position);
				}
			}
			StartCoroutine(WaitDestroy(kWaitTime));
		}
	}
}
