using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Fades the control button images in while shown and out while hidden. Imput resets the idle timer
/// and hides the buttons. After kShowWaitMax seconds without input they show again. fadeTime moves
/// by a fixed 0.02 per frame, so a full fade takes 15 frames whatever the frame rate, and alpha is
/// fadeTime / 0.3.
/// </summary>
public class HeroControlButtonGuide : MonoBehaviour
{
	private const float kShowWaitMax = 5.0f;
	private const float kFadeTimeMax = 0.3f;
	
	private float wait;
	private float fadeAlpha;
	private Color currentColor;
	private bool isShow;
	private float fadeTime;

	public GameObject[] buttons;
	
	/// <summary>
	/// Call this on player input; it restarts the 5 second idle count even when the buttons are
	/// already hidden.
	/// </summary>
	public void Imput()
	{
		wait = 0.0f;
		if(isShow)
		{
			Hide();
		}
    }

	private void Show()
	{
		isShow = true;
    }

	private void Hide()
	{
		isShow = false;
    }

	private void SetColor(Color c)
	{
		foreach(var b in buttons)
		{
			var i = b.GetComponent<Image>();
			i.color = c;
		}
    }

	private void Start()
	{
		// The buttons start fully transparent and then fade in, because Show is called with
		// fadeTime at 0.
		currentColor = Color.white;
		fadeAlpha = 0.0f;
		currentColor.a = fadeAlpha;
		SetColor(currentColor);

		Show();
    }

	private void Update()
	{
		if(!isShow)
		{
			wait += Time.deltaTime;
			if(wait > kShowWaitMax)
			{
				Show();
            }
        }
		
		if(isShow)
		{
			fadeTime += 0.02f;
			fadeTime = Mathf.Min(fadeTime, kFadeTimeMax);
		}
		else
		{
			fadeTime -= 0.02f;
			fadeTime = Mathf.Max(fadeTime, 0.0f);
        }
		
		fadeAlpha = Mathf.Lerp(0.0f, 1.0f, (fadeTime/kFadeTimeMax));
		
		currentColor.a = fadeAlpha;
		SetColor(currentColor);
    }
}
