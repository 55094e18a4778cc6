/*
 * A persistent singleton that measures real time, unaffected by timeScale, since Awake or the last
 * ResetStartTime call. Any duplicate instance destroys itself.
 */
using UnityEngine;

public class ElapsedTimeManager : MonoBehaviour {

	public static ElapsedTimeManager Instance { private set; get; }
	private float startTime;

	public void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this.gameObject);
		ResetStartTime ();
	}

	public void ResetStartTime() {
		startTime = Time.realtimeSinceStartup;
	}

	public float GetTime() {
		return Time.realtimeSinceStartup - startTime;
	}
}
