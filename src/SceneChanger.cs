/*
 * Loads sceneName, optionally additively and through FadeManager's fade, either when Run is called
 * or automatically once any splash screen has finished. Start tries the load, and Update retries
 * each frame until isLoaded is set, so a load held back by the splash screen still happens. Unload
 * removes the scene and then re-enables every ButtonAdapter in all loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour {

	public string sceneName;
	public bool runOnStart = true;
	public bool isAdd = false;
	public bool isFade = true;
	public bool isWaitShowSplash = true;
	private bool isLoaded = false;
	private float kFadeInterval = 0.5f;

	void LoadLevel(){
		// isAddがfalseで且つ ロード済みなら処理しない
		if (!isAdd && isLoaded)
			return;

		LoadSceneMode mode = isAdd ? LoadSceneMode.Additive : LoadSceneMode.Single;
		if (isFade) {
			// A FadeManager instance must already exist. The actual load happens later, inside its
			// coroutine.
			FadeManager.Instance.LoadLevel (sceneName, mode, kFadeInterval);
		} else {
			SceneManager.LoadScene (sceneName,mode);
		}
		isLoaded = true;
	}

	public void Unload(){
		SceneManager.UnloadScene(sceneName);

		// 全ボタンのEnableをtrueへ
		var sceneCount = SceneManager.sceneCount;
		for(int i=0;i<sceneCount;i++){
			var scene = SceneManager.GetSceneAt(i);
			var rootObjects = scene.GetRootGameObjects();
			foreach(var obj in rootObjects){
				ResetAllButtonEnable(obj.transform);
			}
		}
	}

	private void ResetAllButtonEnable(Transform transform){
		var adp = transform.GetComponent<ButtonAdapter> ();
		if (adp != null) {
			adp.SetEnableAll (true);
		}

		foreach(Transform child in transform){
			ResetAllButtonEnable(child);
		}
	}

	public void Run(){
		LoadLevel ();
	}
	
	void Start()
	{
		// runOnStart=trueでスプラッシュ表示を待たないか表示完了済みの場合
		if (runOnStart == true) {
			if(!isWaitShowSplash || !Application.isShowingSplashScreen)
				LoadLevel();
		}
	}
	
	void Update()
	{
		// runOnStart=trueで未ロード、且つスプラッシュ表示を待たないか表示完了済みの場合
		if (runOnStart == true && !isLoaded) {
			if(!isWaitShowSplash || !Application.isShowingSplashScreen)
				LoadLevel();			
		}
	}
}
