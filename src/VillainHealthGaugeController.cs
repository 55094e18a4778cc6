/*
 * Reads the villain's health ratio each frame and, when it changes, tweens the front gauge's x
 * scale over 0.2 seconds and the back gauge's the same way after a 0.6 second delay. villain must
 * be assigned before Start.
 */
using UnityEngine;

public class VillainHealthGaugeController : MonoBehaviour {
	[HideInInspector]
	public GameObject villain;
	public RectTransform healthGaugeRectTransform;
	public RectTransform healthGaugeBackRectTransform;

	VillainController villainController;
	float oldScale;

	// Use this for initialization
	void Start () {
		villainController = villain.GetComponent<VillainController>();		
		oldScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Example: 30 health out of a maximum of 120 gives an x scale of 0.25; the exact
		// comparison in SetScale skips the tweens when the ratio has not changed.
		float val = villainController.GetHealth()/villainController.GetHealthMax();
		SetScale(val);
	}

	void SetScale(float scale)
	{
		if(scale == oldScale) return;

		// The onupdate strings must match the public handler names below, since the tween calls
		// them by name.
		iTween.ValueTo (gameObject, iTween.Hash("time", 0.2f, "from", oldScale, "to" , scale, "easetype",iTween.EaseType.easeOutBackNotTime, "onupdate" ,"UpdateScale"));
		iTween.ValueTo (gameObject, iTween.Hash("time", 0.2f, "delay", 0.6f, "from", oldScale, "to" , scale, "easetype",iTween.EaseType.easeOutBackNotTime, "onupdate" ,"UpdateScaleBack"));
		oldScale = scale;
	}
	//----------
	// ハンドラ.
	//----------
	public void UpdateScale(float value)
	{
		healthGaugeRectTransform.localScale = new Vector3(value, 1, 1);
	}
	//----------
	// ハンドラ.
	//----------
	public void UpdateScaleBack(float value)
	{		
		healthGaugeBackRectTransform.localScale = new Vector3(value, 1, 1);
	}
}
