using UnityEngine;

/// <summary>
/// http://stackoverflow.com/questions/26182469/dynamic-hyperlinks-for-the-buttons-unity-ios-4-6-and-above
/// 
/// Launches URL in a standard way for any platform. It is better to use this instead of Application.OpenURL.
/// </summary>
public class OpenURL : MonoBehaviour {
	
	public string urlName;
	public string urlNameFor_iOS = string.Empty;
	public string urlNameFor_Android = string.Empty;
	
	public void Run() {
		
		if (urlNameFor_Android.Length > 0)
			urlName = urlNameFor_Android;
		
		Application.OpenURL (urlName);
	}
}
