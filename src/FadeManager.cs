/*
 * A persistent singleton that loads a scene behind a full-screen colour fade drawn in OnGUI.
 * LoadLevel starts a coroutine that raises alpha from 0 to 1 over interval seconds, loads the
 * scene, and then lowers alpha back to 0. It uses unscaled time, so the fade still runs when
 * timeScale is zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class FadeManager : MonoBehaviour {

	public static FadeManager Instance { private set; get; }
	public Color fadeColor = Color.black;
	private float fadeAlpha;
	private bool isFading;

	public void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	public void OnGUI(){
		if(isFading){
			fadeColor.a = fadeAlpha;
			GUI.color = fadeColor;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),Texture2D.whiteTexture);
		}
	}

	IEnumerator TransScene(string scene,LoadSceneMode mode, float interval){
		isFading = true;
		float time = 0f;
		// フェードアウト
		while (time <= interval){
			// Example: with interval 0.5 and time 0.25, alpha is 0.5.
			fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
			time += Time.unscaledDeltaTime;
			yield return 0;
		}
		SceneManager.LoadScene(scene,mode);
		// フェードイン
		time = 0f;
		while (time <= interval){
			fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
			time += Time.unscaledDeltaTime;
			yield return 0;
		}
		
		isFading = false;
	}

	public void LoadLevel(string scene,LoadSceneMode mode, float interval){
		StartCoroutine(TransScene(scene,mode, interval));
	}

}
