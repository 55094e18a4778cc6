/*
 * Each frame, activates either the sound-on or the sound-off button, matching
 * GameData.Instance.enableSound, so exactly one of them is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenuManager : MonoBehaviour {
	public GameObject buttonSoundOn;
	public GameObject buttonSoundOff;

	// Update is called once per frame
	void Update () {
		if(GameData.Instance.enableSound){
			buttonSoundOn.SetActive(true);
			buttonSoundOff.SetActive(false);
		}
		else{
			buttonSoundOn.SetActive(false);
			buttonSoundOff.SetActive(true);
		}
	}
}
