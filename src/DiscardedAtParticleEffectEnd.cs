/*
 * Destroys the root hierarchy, or only this object when isRoot is false, once its ParticleSystem
 * has no live particles left.
 */
using UnityEngine;

public class DiscardedAtParticleEffectEnd : MonoBehaviour {

	private ParticleSystem	particle;
	public bool isRoot = true;

	void Start () {
		particle = GetComponent<ParticleSystem>();
	}

	void Update () {
		if( !particle.IsAlive() ) {
			if( isRoot ) {
				Destroy(transform.root.gameObject);
			} else {
				Destroy(this.gameObject);
			}
		}
	}
}
