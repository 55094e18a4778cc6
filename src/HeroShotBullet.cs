/*
 * When the bullet first hits anything not tagged Hero, it waits briefly, spawns an impact effect at its
 * own position and rotation, and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class HeroShotBullet : MonoBehaviour
{
	private const float kWaitTime = 0.01f;

	public GameObject shotImpactEffect;
	private bool isHit = false;

	private IEnumerator WaitDestroy(float second)
	{
		yield return new WaitForSeconds(second);
		GameObject _shotImpactEffect = Instantiate(shotImpactEffect);
		_shotImpactEffect.transform.position = transform.position;
		// The effect's prefab rotation is combined with the bullet's rotation, so the effect keeps
		// its own tilt relative to the bullet's heading.
		_shotImpactEffect.transform.rotation = _shotImpactEffect.transform.rotation * transform.rotation;
		Destroy(gameObject);
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		Collider2D _collider = collision.collider;
		if (!isHit && !_collider.gameObject.CompareTag("Hero"))
		{
			isHit = true;
			StartCoroutine(WaitDestroy(kWaitTime));
		}
	}
}
