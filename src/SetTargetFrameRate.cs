/*
 * Sets the target frame rate to 40 at startup, then removes this component.
 */
using UnityEngine;

public class SetTargetFrameRate : MonoBehaviour {

	void Start() {
		Application.targetFrameRate = 40;
		Destroy (this);
	}
	
}
