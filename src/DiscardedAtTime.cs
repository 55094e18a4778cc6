/*
 * Destroys the root hierarchy, or only this object when isRoot is false, kTime seconds of scaled
 * time after Start.
 */
using UnityEngine;
using System.Collections;

public class DiscardedAtTime : MonoBehaviour {

	public float kTime;		// 消えるまでの時間

	public bool  isRoot = true;

	IEnumerator WaitTime(float second) {
		yield return new WaitForSeconds(second);
		if( isRoot ) {
			Destroy(transform.root.gameObject);
		} else {
			Destroy(this.gameObject);
		}
	}

	void Start () {
		StartCoroutine(WaitTime(kTime));
	}

}
