/*
 * Moves a UI Text from its displayed value toward the target set by SetValue, stepping by at most
 * variation every interval seconds. Passing forceUpdate jumps to the target at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberCounter : MonoBehaviour {

	public Text numberSpriteText;
	public float interval;	
	public float variation = 1.0f;
	private float currentValue;
	private float value;
	private float time;

	public void SetValue(float val, bool forceUpdate) {
		value = val;
		if (forceUpdate) {
			currentValue = value;
			UpdateText ();
		}
	}

	void Update () {
		UpdateValue ();
	}

	void UpdateValue () {
		if (currentValue == value) {
			return;
		}
		time -= Time.deltaTime;
		if (time < 0) {
			time = interval;
			// Example: with current 0, target 2.5 and variation 1, the steps are 1, 2 and 2.5, so
			// the last step lands exactly on the target.
			float val = Mathf.Min(Mathf.Abs(currentValue - value), variation);
			currentValue += (currentValue < value) ? val : -val;
			UpdateText ();
		}
	}

	void UpdateText () {
		numberSpriteText.text = string.Empty + currentValue;
	}
}
