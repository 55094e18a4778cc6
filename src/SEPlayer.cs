/*
 * Sound-effect player that survives scene loads as a single instance and owns one AudioSource per
 * Channel. Clips are chosen by Key, with their names in SoundFileName in Key order. Each clip is
 * loaded into audioClips on first use and kept there, and a few are preloaded in Start.
 * PlayOneShot and PlayLoop reset a channel to full volume, while Stop fades the channel out over
 * half a second.
 */
using UnityEngine;
using System.Collections;

public class SEPlayer : MonoBehaviour {
	
	//AudioSource関連
	public enum Channel {
		kStandard,
		kHeroDirectAttack,
		kHeroLoopSound,
		kVillainLoopSound,
		kHeroSpecialSound,
		kVillainSpecialSound,
		kJingle,
		kNum
	}

	/// <summary>
	/// Empty until Start creates the child sources, so playing before Start runs finds null
	/// entries.
	/// </summary>
	AudioSource[] audioSources = new AudioSource[(int)Channel.kNum];

	//AudioClipリソース関連
	[System.Serializable]
	public enum Key {
		kNone = 0,
		kSystemButton = 1,
		kSystemButton2 = 2,
		kUICardShow = 3,
		kWindNoise = 4,

		kHeroDead = 5,
		kHeroDead2 = 6,
		kHeroDirectAttack = 7,
		kExplosion = 8,
		kJet = 9,
		kGunShot = 10,
		kLauncher = 11,
		kLaser1 = 12,
		kLaser2 = 13,
		kLaser3 = 14,
		kGroan = 15,
		kChainsaw = 16,
		kHoist = 17,
		kHeroWin = 18,
		kAddCoin = 19,

		kBombThrow = 20,

		kVillain01Voice = 21,

		kVillain03Arm = 22,

		kVillain05Arm = 23,

		kGimmickCar      = 24,
		kGimmickDrum     = 25,
		kGimmickTire     = 26,
		kGimmickIronBall = 27,

		kHero07Swing			= 28,
		kHero08Swing			= 29,
		kHero09Swing			= 30,

		kHero10Voice			= 31,

		kNum			=	32
	}

	/// <summary>
	/// One entry per Key value, matched by position, with kNone mapped to the empty string. A new
	/// Key needs a name at the same position.
	/// </summary>
	private readonly string[] SoundFileName = {
		string.Empty,
			
		"cursor3",
		"decision16",
		"decision4",
		"sword-gesture2",
		"Motion-Fracture01-1",

		"Human_Group_Cry_Out",
		"punch-high1",

		"bomb2",

		"fire3",

		"se_maoudamashii_battle_gun01",

		"launcher1",

		"beamgun-shot1",
		"beamgun1",

		"dragon_breath1",

		"se_maoudamashii_voice_monster03",
		"chainsaw-cut1",
		"se_maoudamashii_element_fire08",

		"people-performance-cheer1",

		"Cash_Register-Drawer01-1",
		"Onmtp-Pop01-1",

		"lion1",

		"wing1",
		"arm-action2",

		"car-horn1",
		"knocking_an_iron_door5",
		"soccer-ball1",
		"bowling-ball2",
		"pigeon-take-off1",

		"f1-engine1",

		"katana-gesture1",

		"cat3a"
	};

	/// <summary>
	/// Cache indexed by Key; a null entry means the clip is not yet loaded.
	/// </summary>
	AudioClip[] audioClips = new AudioClip[(int)Key.kNum];

	IEnumerator Fadeout(float duration,Channel channel){

		// Only a channel at full volume is faded. A second Stop during a running fade therefore
		// returns at once instead of starting a competing fade.
		if (audioSources [(int)channel].volume < 1f) {
			yield break;
		}

		float currentTime = 0;
		float firstVol = audioSources[(int)channel].volume;

		while(duration > currentTime){
			
			// Unscaled time keeps the fade moving even when Time.timeScale is 0.
			currentTime += Time.unscaledDeltaTime;
			
			// Falls linearly from the starting volume. With duration 0.5 and firstVol 1, after
			// 0.25 s the volume is 0.5; the last step can overshoot and is clamped to 0.
			audioSources[(int)channel].volume = Mathf.Clamp01(firstVol * (duration - currentTime) / duration);
			
			yield return 0;
		}
		
		audioSources[(int)channel].Stop();
		
		yield break;
	}
	
	// 呼び出せるよう、プロパティに自分を入れておきます
	static public SEPlayer Instance { get; private set; }
	
	// 初期起動
	void Awake() {
		
		// The first instance becomes Instance and survives scene loads; any later copy destroys
		// its own GameObject.
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy(this.gameObject);
		}
	}

	public void PlaySystemButton(){
		this.PlayOneShot(Channel.kStandard, Key.kSystemButton);
	}

	public void PlayAddCoin()
	{
		this.PlayOneShot(Channel.kStandard, Key.kAddCoin);
	}
	
	public void PlayOneShot(Channel channel,Key key,bool multiple = true){
		
		// With multiple false, a channel that is already playing is left alone and the request is
		// dropped.
		if (!multiple && audioSources [(int)channel].isPlaying) {
			return;
		}
		
		this.LoadAudioClip ((int)key);
		// Volume is reset because a Fadeout may have left the channel at a lower level.
		audioSources [(int)channel].volume = 1f;
		audioSources [(int)channel].loop = false;
		audioSources [(int)channel].PlayOneShot (audioClips [(int)key]);
		
	}
	
	public void PlayLoop(Channel channel,Key key, bool multiple = true){
		
		if (!multiple && audioSources [(int)channel].isPlaying) {
			return;
		}
		
		this.LoadAudioClip((int)key);
		audioSources [(int)channel].volume = 1f;
		audioSources [(int)channel].loop = true;
		// Replacing the clip and calling Play restarts the channel, ending whatever it looped
		// before.
		audioSources [(int)channel].clip = audioClips [(int)key];
		audioSources [(int)channel].Play ();
	}
	
	public void Stop(Channel channel,Key key){
		
		// Fades out whatever the channel is playing over 0.5 seconds, then stops it.
		StartCoroutine (Fadeout (0.5f, channel));
	}

	public bool IsLoadedAudioClip(int key)
	{
		return audioClips [key] != null;
	}
	
	public void LoadAudioClip(int key){

		if (IsLoadedAudioClip (key)) {
			return;
		}
		
		// Resources.Load returns null for a missing file, so the entry stays null and is tried
		// again on the next call.
		AudioClip clip = (AudioClip)Resources.Load ("LimpHero/Audios/SE/" + SoundFileName [key]);

		audioClips [key] = clip;
	}

	#region MonoBehaviourの処理
	//シーン遷移を跨ぐ必要があるため（曲を切り替えさせないため）
	//BGMManager系破棄処理は行わない
	
	void Start () {
		
		//AudioSource用のゲームオブジェクトを作成する
		for (int i = 0; i < (int)Channel.kNum; ++i) {
			// One child per Channel, created in enum order so audioSources[(int)channel] picks the
			// matching source.
			GameObject child = new GameObject("AudioSource");
			AudioSource audioSource = child.AddComponent<AudioSource>();
			child.transform.SetParent(this.transform);
			this.audioSources[i] = audioSource;
		}

		// These clips are loaded up front so their first play needs no Resources.Load.
		LoadAudioClip ((int)Key.kSystemButton);
		LoadAudioClip ((int)Key.kSystemButton2);
		LoadAudioClip ((int)Key.kUICardShow);
		LoadAudioClip ((int)Key.kWindNoise);
		LoadAudioClip ((int)Key.kHeroDead);
		LoadAudioClip ((int)Key.kHeroDead2);
		LoadAudioClip ((int)Key.kHeroDirectAttack);
		LoadAudioClip ((int)Key.kExplosion);
	}
	#endregion
}
