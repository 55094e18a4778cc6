/*
 * Keeps one background-music player alive across scene loads. A later copy destroys itself and
 * restarts the existing track from the start. Each frame, once playback reaches loopEndTime, it
 * jumps back to loopPointTime, both in seconds.
 */
using UnityEngine;

[System.Serializable]
public class BgmDefine {
	public float loopPointTime;
	public float loopEndTime;
}

public class MainBGMLoopController : MonoBehaviour {

	public BgmDefine currentBgmDefine;
	public AudioSource currentBgmSource;
	
	/// <summary>
	/// シーンが破棄されても生き残る
	/// シーンの最初に生成(または配置)して、ゲーム終了時にDestroyしてください。
	/// </summary>
	
	public static MainBGMLoopController Instance { get; private set; }
	
	void Awake()
	{
		if(Instance != null)
		{
			// これを存在させない
			Destroy(gameObject);

			Instance.currentBgmSource.Stop();
			Instance.currentBgmSource.Play();

			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);

		Instance.currentBgmSource.Play();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(currentBgmDefine != null && currentBgmSource != null){
			if(currentBgmSource.isPlaying){
				// The check runs once per frame, so playback can pass loopEndTime by up to a
				// frame: with loop point 4.5 and end 60, a frame at 60.02 jumps back to 4.5.
				if(currentBgmSource.time >= currentBgmDefine.loopEndTime){
					currentBgmSource.time = currentBgmDefine.loopPointTime;
				}
			}
		}
	}
}
