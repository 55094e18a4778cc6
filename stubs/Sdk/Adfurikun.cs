// Stands in for the ad SDK's scene behaviours (banner, interstitial and movie-reward ads), each
// with `instance` set on wake: banners keep their shown/hidden state and log each change; an
// interstitial logs and at once reports its close; a movie reward is always ready and plays over
// one second of unscaled time (START, FINISH, CLOSE).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunBannerAd : MonoBehaviour
{
	public enum AndroidTransition { None }
}

public class AdfurikunUtility : MonoBehaviour
{
	public static AdfurikunUtility instance;

	readonly HashSet<string> shown = new HashSet<string>();
	int customCount;

	void Awake() { instance = this; }

	void Show(string ad, bool on)
	{
		if (on ? shown.Add(ad) : shown.Remove(ad)) Debug.Log((on ? "Ad shown: " : "Ad hidden: ") + ad);
	}

	public void showBannerAd(int index) { Show("banner " + index, true); }
	public void hideBannerAd(int index) { Show("banner " + index, false); }
	public void showCustomSizeAd(int index) { Show("custom banner " + index, true); }
	public void hideCustomSizeAd(int index) { Show("custom banner " + index, false); }

	public void addCustomSizeAd(string appId, float x, float y, float width, float height,
		AdfurikunBannerAd.AndroidTransition transition, bool visible)
	{
		Show("custom banner " + customCount++, visible);
	}

	public void showIntersAd(GameObject target, int index = 0)
	{
		Debug.Log("Ad shown: interstitial " + index);
		target.SendMessage("AdfurikunIntersAdClose", index, SendMessageOptions.DontRequireReceiver);
	}

	public void cancelIntersAd() { Debug.Log("Ad cancelled: interstitial"); }
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { LOAD_FINISH, START, FINISH, INVALID, CLOSE }

	public static AdfurikunMovieRewardUtility instance;

	GameObject srcObject;

	void Awake() { instance = this; }

	public void setMovieRewardSrcObject(GameObject obj) { srcObject = obj; }

	public bool isPreparedMovieReward() { return true; }

	public void playMovieReward()
	{
		Debug.Log("Ad shown: movie reward");
		Report(ADF_MovieStatus.START);
		StartCoroutine(Play());
	}

	// Runs on unscaled time, so the movie plays while the game is paused.
	IEnumerator Play()
	{
		foreach (ADF_MovieStatus status in new[] { ADF_MovieStatus.FINISH, ADF_MovieStatus.CLOSE })
		{
			float end = Time.realtimeSinceStartup + 0.5f;
			while (Time.realtimeSinceStartup < end) yield return null;
			Report(status);
		}
	}

	// The receiver reads: 0 the status as an int, 1 an action status, 2 a message.
	void Report(ADF_MovieStatus status)
	{
		if (srcObject) srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, string.Empty, string.Empty });
	}
}
