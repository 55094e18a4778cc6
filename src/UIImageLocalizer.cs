/*
 * Swaps this Image's sprite for the one at spriteLanguagePath/<language>/spriteFileName in
 * Resources; call ChangeImage again after the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageLocalizer : MonoBehaviour {
	public string spriteFileName;
	public string spriteLanguagePath;
	Image mImage;
	// Use this for initialization
	void Start () {
		mImage = GetComponent<Image>();
		ChangeImage();
	}
	
	public void ChangeImage()
	{
		string path = spriteLanguagePath + "/" + GameData.Instance.GetLanguageStr() + "/" + spriteFileName;
		Sprite sp = Resources.Load<Sprite>(path); 
		mImage.sprite = sp;
	}
}
