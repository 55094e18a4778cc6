/*
 * Shows the application version in this object's Text at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionSetter : MonoBehaviour {

	void Start () {
		GetComponent<Text>().text = "Version "+Application.version;
	}
}
