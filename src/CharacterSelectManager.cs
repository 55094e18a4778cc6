/*
 * Drives the buttons of the character select screen from the two scroll view managers. Each frame
 * the play button is shown only when both the hero and the villain selections are unlocked. The
 * reset button is shown when either selection differs from what GameData holds. The
 * restore-purchases button calls Purchaser.RestorePurchases and is hidden on Android.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター選択画面・管理クラス
/// </summary>
public class CharacterSelectManager : MonoBehaviour
{
    public GameObject playButton;
    public GameObject resetButton;
    public GameObject restoreButton;

    public CharacterSelectScrollViewManager heroSelectScrollViewManager;
    public CharacterSelectScrollViewManager villainSelectScrollViewManager;

    /// <summary>
    /// These caches must start equal to the states Start sets (play shown, reset hidden), since
    /// Update calls SetActive only when a value changes.
    /// </summary>
    private bool isEnablePlayButton = true;
    private bool isEnableResetButton = false;

    private void SetRestoreButton()
    {
        Button buttonComponent = restoreButton.GetComponent<Button>();
        buttonComponent.onClick.RemoveAllListeners();
        buttonComponent.onClick.AddListener(() =>
        {
            SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kSystemButton, true);
            Purchaser.Instance.RestorePurchases();
        });
    }

    // Use this for initialization
    void Start ()
    {
        playButton.SetActive(true);
        resetButton.SetActive(false);

        // 購入の復元
        SetRestoreButton();
        // The restore listener stays wired on Android; only the button's visibility differs.
        if (Application.platform == RuntimePlatform.Android)
        {
            restoreButton.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        bool enablePlayButton = heroSelectScrollViewManager.IsEnableSelect() && villainSelectScrollViewManager.IsEnableSelect();
        if (enablePlayButton != isEnablePlayButton)
        {
            playButton.SetActive(enablePlayButton);
            isEnablePlayButton = enablePlayButton;
        }

        bool enableResetButton = heroSelectScrollViewManager.IsEnableReset() || villainSelectScrollViewManager.IsEnableReset();
        if (enableResetButton != isEnableResetButton)
        {
            resetButton.SetActive(enableResetButton);
            isEnableResetButton = enableResetButton;
        }
    }
}
