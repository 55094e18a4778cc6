/*
 * On Start, gives the missile a single impulse toward targetPoint. After kWaitTime seconds it
 * spawns bombExplosion where the missile is, plays the explosion sound and destroys the missile's
 * whole root object.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class Missile : MonoBehaviour
{
	private const float kWaitTime = 3.0f;
	private Rigidbody2D missileRigidbody = null;
	public Vector3 targetPoint;
	private Vector3 targetDir;
	public GameObject bombExplosion;

	private IEnumerator WaitExplosion(float second)
	{
		// z is cleared so the push stays in the 2D plane. Normalizing makes the impulse 4000
		// whatever the distance; when the target equals the current position, the direction is
		// zero and there is no push.
		var throwDir = targetPoint - this.transform.position;
		throwDir.z = 0.0f;
		throwDir = throwDir.normalized;
		var throwVector = (Vector2)(throwDir * 4000);
		missileRigidbody.AddForce(throwVector, ForceMode2D.Impulse);
		
		yield return new WaitForSeconds(second);
		
		var _bombExplosion = Instantiate(bombExplosion) as GameObject;
		_bombExplosion.transform.position = transform.position;
		
		SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kExplosion, true);
		
		var root = this.transform.root.gameObject;
		Destroy(root);
    }

	private void Start()
	{
		missileRigidbody = GetComponent<Rigidbody2D>();

		StartCoroutine(WaitExplosion(kWaitTime));
	}
}
