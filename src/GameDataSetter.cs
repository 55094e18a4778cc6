/*
 * Forwards UI choices, debug actions and pause changes to the GameData and TimeScaleManager
 * singletons, one call each. No method holds state, and every one dereferences an Instance, so
 * those singletons must exist before any is called.
 */
using UnityEngine;

/// <summary>
/// ゲームシステムデータを設定
/// </summary>
public class GameDataSetter : MonoBehaviour
{
    // サウンドのオンオフ.
    public void SetEnableSound(bool enable)
    {
        GameData.Instance.enableSound = enable;
    }
    // プッシュのオンオフ
    public void SetEnableNotify(bool enable)
    {
        GameData.Instance.enableNotify = enable;
    }

    public void SetLanguage(int language)
    {
        // The int is taken as a LanguageType number, so 2 selects En and 0 returns to the system
        // language.
        GameData.Instance.language = (GameData.LanguageType)language;
    }

    /// <summary>
    /// 広告を見ない購入
    /// </summary>
    public void RemoveADS()
    {
        // Only the save data object changes; persisting it needs SaveDataSave.
        GameData.Instance.removeADS = true;
    }

    // レビュー依頼済み
    public void NeverDemandedReview()
    {
        GameData.Instance.neverDemandedReview = true;
    }

    /// <summary>
    /// ゲームのコインが追加(デバッグ用).
    /// </summary>
    /// <param name="num">Number.</param>
    public void DebugAddCoin(int num)
    {
        // Adds num to remainingLives with no cap; kRemainingLivesMax applies only in
        // ResetRemainingLivesValue.
        GameData.Instance.remainingLives += num;
    }

    /// <summary>
    /// ゲームのコインを0に．
    /// </summary>
    public void DebugCoinZero()
    {
        GameData.Instance.remainingLives = 0;
    }

    /// <summary>
    /// ポーズメニューに切り替わった.
    /// </summary>
    public void StartPauseMenu()
    {
        TimeScaleManager.Instance.SetTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStatePause);
    }

    /// <summary>
    /// ポーズメニューから切り替わった.
    /// </summary>
    public void EndPauseMenu()
    {
        TimeScaleManager.Instance.RemoveTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStatePause);
    }

    public void DebugSaveDataDelete()
    {
        GameData.Instance.SaveDataDelete();
    }

    public void DebugAllUnLock()
    {
        // Loops to the maximum counts, but SetHeroUnLock and SetVillainUnLock ignore indices from
        // 5 up, so only heroes 0 to 4 and villains 0 to 4 on each difficulty change.
        for (int j = 0; j < GameData.kHeroMax; ++j)
        {
            GameData.Instance.SetHeroUnLock(j, true);
        }

        for (int i = 0; i < GameData.kDifficultyNum; ++i)
        {
            for (int j = 0; j < GameData.kVillainMax; ++j)
            {
                GameData.Instance.SetVillainUnLock(i, j, true);
            }
        }
    }
}
