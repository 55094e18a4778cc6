/*
 * Fades the alpha of the Image on the same GameObject with iTween, using per-type settings set in
 * the inspector. Run picks the first animationData entry whose animationType matches, sets the
 * alpha to the start value and starts ValueTo. That tween calls UpdateImageAlpha by name on each
 * step and CompleteImageAlpha at the end. currentanimationData acts as a busy marker, and isFinied
 * is the value the controller polls. An entry of type OnStart, if present, plays by itself from
 * Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GUIAnimation
/// </summary>
public class GUIAnimationFade : GUIAnimation
{
    [Serializable]
    public class GUIAnimationFadeData
    {
        public GUIAnimation.AnimationType animationType;         // アニメーションタイプ.
        public float delay;                                     // アニメーション前の時間遅延設定, 秒単位.
        public float duration = 1.0f;                           // アニメーションスピード.
        public float imageAlphaForm = 1.0f;                     // アニメーションの開始のアルファ値.
        public float imageAlphaTo = 1.0f;                       // アニメーションの終了のアルファ値.
        public iTween.EaseType easeType = iTween.EaseType.linear;   // アニメーションの使い緩和機能.
        public iTween.LoopType loopType;                            // 繰り返しアニメ方法.
        public bool ignoreTimescale = true;                     // 時間影響しない.
    }

    /// <summary>
    /// Fetched in Run each time, just before the first alpha write; UpdateImageAlpha and the
    /// completion callback rely on it being set.
    /// </summary>
    private Image targetImage;

    private GUIAnimationFadeData currentanimationData;

    /// <summary>
    /// GetAnimation reads animationType from every slot, so no slot may be null.
    /// </summary>
    public GUIAnimationFadeData[] animationData = new GUIAnimationFadeData[1];
    /// <summary>
    /// Starts true, so a component with no entry for the requested type counts as finished.
    /// </summary>
    private bool isFinied = true;       // アニメーション完了するチェック用.

    private void Start()
    {
        if(GetAnimation(GUIAnimation.AnimationType.AnimationTypeOnStart) == null)
        {
            return;
        }
        Run(GUIAnimation.AnimationType.AnimationTypeOnStart);
    }

    private GUIAnimationFadeData GetAnimation(GUIAnimation.AnimationType type)
    {
        foreach(GUIAnimationFadeData animation in animationData)
        {
            if(animation.animationType == type)
            {
                return animation;
            }
        }
        return null;
    }

    public override void Run(GUIAnimation.AnimationType type)
    {
        // A tween already owns this component, so the new request is dropped rather than queued.
        if(currentanimationData != null)
        {
            return;
        }
        // When two entries share a type, only the earlier one is ever used.
        currentanimationData = GetAnimation(type);
        if(currentanimationData == null)
        {
            return;
        }
        targetImage = GetComponent<Image>();
        // Because the start alpha is written before the tween is created, the image sits at
        // imageAlphaForm during the delay; with delay 0.5, from 0 and to 1 it stays invisible for
        // half a second, then fades in.
        StartImageAlpha();
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", currentanimationData.duration,
            "delay", currentanimationData.delay,
            "from", currentanimationData.imageAlphaForm,
            "to", currentanimationData.imageAlphaTo,
            "looptype", currentanimationData.loopType,
            "easetype", currentanimationData.easeType,
            "ignoretimescale", currentanimationData.ignoreTimescale,
            "onupdate", "UpdateImageAlpha",
            "oncomplete", "CompleteImageAlpha"
        ));
        isFinied = false;
    }

    public void UpdateImageAlpha(float value)
    {
        Color c = targetImage.color;
        c.a = value;
        targetImage.color = c;
    }

    public void StartImageAlpha()
    {
        Color c = targetImage.color;
        c.a = currentanimationData.imageAlphaForm;
        targetImage.color = c;
    }

    public void CompleteImageAlpha()
    {
        // For a looping tween isFinied becomes true but currentanimationData stays set, so later
        // Run calls on this component return early.
        if(currentanimationData.loopType != iTween.LoopType.none)
        {
            isFinied = true;
            return;
        }
        // Writing imageAlphaTo directly makes the final alpha exact after easing.
        Color c = targetImage.color;
        c.a = currentanimationData.imageAlphaTo;
        targetImage.color = c;
        isFinied = true;
        currentanimationData = null;
    }

    public override bool IsFinished()
    {
        return isFinied;
    }
}
