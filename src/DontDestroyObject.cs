/*
 * Keeps this object alive across scene loads when DontDestroyEnabled is set at Start.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour {

	public bool DontDestroyEnabled = true;

	void Start () {
		if( DontDestroyEnabled )
			DontDestroyOnLoad(this);
	}
}
