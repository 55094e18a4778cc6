// Stands in for the analytics SDK's behaviour: getInstance() is the one that woke last (null
// before); each hit is a log line, "GA screen: NAME" or "GA event: CATEGORY/ACTION/LABEL/VALUE".
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public enum DebugMode { VERBOSE }

	static GoogleAnalyticsV4 instance;

	public DebugMode logLevel;

	public static GoogleAnalyticsV4 getInstance() { return instance; }

	void Awake() { instance = this; }

	public void LogScreen(string title) { Debug.Log("GA screen: " + title); }

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("GA event: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}
}
