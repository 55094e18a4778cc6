/*
 * At startup, sets a full-screen 1280x720 resolution, scaled down to the screen's height when that
 * height is below 720, and then removes this component. Example: a 540-pixel-high screen gives a
 * ratio of 0.75 and a resolution of 960x540.
 */
using UnityEngine;

public class SetScreenResolution : MonoBehaviour {
	
	void Start() {
		
		float iOSOrAnd_DisplayAspect_wieth  = 1280f;
		float iOSOrAnd_DisplayAspect_height = 720f;
		bool  isFullScreen = true; 
		
		float iOSOrAnd_DisplayRatio = Screen.height / iOSOrAnd_DisplayAspect_height;
		
		if(1f < iOSOrAnd_DisplayRatio) { iOSOrAnd_DisplayRatio  =  1f; }
		Screen.SetResolution ((int)( iOSOrAnd_DisplayAspect_wieth  * iOSOrAnd_DisplayRatio), 
		                      (int)( iOSOrAnd_DisplayAspect_height * iOSOrAnd_DisplayRatio), isFullScreen);
		Destroy (this);
	}	
}
