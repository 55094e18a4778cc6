/*
 * On Awake, makes sure a GoogleAnalyticsV4 instance exists, instantiating the assigned prefab if
 * none is found, and then reports the active scene's name as a screen view. The static SendScreen
 * and SendEvent helpers log locally and forward to the analytics instance only when one exists. In
 * development builds they prefix the names with "[Dev]".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoogleAnalyticsTracker : MonoBehaviour {

	[SerializeField] GameObject googleAnalyticsPrefab;

	void Awake () {
		Setup();
		SendSceneName();
	}

	static string DebugPrefix{
		get{return Debug.isDebugBuild ? "[Dev]" : string.Empty;}
	}

	public static void SendScreen(string title){
		string screenName = DebugPrefix + title;
		Debug.Log ("SendScreen: " + screenName);
		GoogleAnalyticsV4 analytics = GoogleAnalyticsV4.getInstance();
		if(analytics)
			analytics.LogScreen (screenName);
	}

	public static void SendEvent(string category, string action, string label, long value){
		string categoryName = DebugPrefix + category;
		Debug.Log(string.Format("SendEvent: {0} {1} {2} {3}", categoryName, action, label, value));
		GoogleAnalyticsV4 analytics = GoogleAnalyticsV4.getInstance();
		if(analytics)
			analytics.LogEvent(categoryName, action, label, value);
	}
	
	void Setup(){
		// An existing instance is left untouched, so the prefab is never instantiated a second
		// time.
		if(GoogleAnalyticsV4.getInstance() != null) return;
		if(googleAnalyticsPrefab != null) 
		{
			GameObject go = (GameObject)Instantiate(googleAnalyticsPrefab);
			go.name = googleAnalyticsPrefab.name;
		}
		GoogleAnalyticsV4 analytics = GoogleAnalyticsV4.getInstance();
		if(analytics)
			analytics.logLevel = GoogleAnalyticsV4.DebugMode.VERBOSE;
	}
	
	void SendSceneName(){
		SendScreen(SceneManager.GetActiveScene().name);
	}
}
