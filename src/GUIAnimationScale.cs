/*
 * Tweens this GameObject's local x and y scale with iTween, using the first animationData entry
 * whose type matches the request. Run sets the scale to scaleFrom, starts ScaleTo toward scaleTo
 * and clears isFinied. iTween calls CompleteScale by name at the end, which sets the final scale
 * and frees the component for the next request. The z scale is carried over unchanged in both
 * writes. An OnStart entry, if present, plays from Start.
 */
using System;
using UnityEngine;

/// <summary>
/// GUIAnimation
/// </summary>
public class GUIAnimationScale : GUIAnimation
{
    [Serializable]
    public class GUIAnimationScaleData
    {
        public GUIAnimation.AnimationType animationType;         // アニメーションタイプ.
        public float delay;                                     // アニメーション前の時間遅延設定, 秒単位.
        public float duration = 1.0f;                           // アニメーションスピード.
        /// <summary>
        /// These are Vector2 values, so the start and completion writes copy the current z scale
        /// back in.
        /// </summary>
        public Vector2 scaleFrom = Vector2.one;                 // アニメーションの開始のスケール値.
        public Vector2 scaleTo = Vector2.one;                   // アニメーションの終了のスケール値.
        public iTween.EaseType easeType = iTween.EaseType.linear;   // アニメーションの使い緩和機能.
        public iTween.LoopType loopType;                            // 繰り返しアニメ方法.
        public bool ignoreTimescale = true;                     // 時間影響しない.
    }

    private GUIAnimationScaleData currentanimationData;

    /// <summary>
    /// GetAnimation reads animationType from every slot, so no slot may be null.
    /// </summary>
    public GUIAnimationScaleData[] animationData = new GUIAnimationScaleData[1];
    private bool isFinied = true;       // アニメーション完了するチェック用.

    private void Start()
    {
        if(GetAnimation(GUIAnimation.AnimationType.AnimationTypeOnStart) == null)
        {
            return;
        }
        Run(GUIAnimation.AnimationType.AnimationTypeOnStart);
    }

    private GUIAnimationScaleData GetAnimation(GUIAnimation.AnimationType type)
    {
        foreach(GUIAnimationScaleData animation in animationData)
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
        // Only one tween runs per component; requests arriving while data is held are ignored.
        if(currentanimationData != null)
        {
            return;
        }
        currentanimationData = GetAnimation(type);
        if(currentanimationData == null)
        {
            return;
        }
        StartScale();
        iTween.ScaleTo(gameObject, iTween.Hash(
                "x", currentanimationData.scaleTo.x,
                "y", currentanimationData.scaleTo.y,
                "time", currentanimationData.duration,
                "delay", currentanimationData.delay,
                "looptype", currentanimationData.loopType,
                "easetype", currentanimationData.easeType,
                "ignoretimescale", currentanimationData.ignoreTimescale,
                "oncomplete", "CompleteScale",
                "islocal", true
        ));
        isFinied = false;
    }

    public void StartScale()
    {
        // Example: scaleFrom (0.5,0.5) on a scale of (1,1,2) gives (0.5,0.5,2) before the tween
        // grows it toward scaleTo.
        gameObject.transform.localScale = new Vector3(currentanimationData.scaleFrom.x, currentanimationData.scaleFrom.y, gameObject.transform.localScale.z);
    }

    public void CompleteScale()
    {
        // For a looping tween isFinied becomes true but currentanimationData stays set, so later
        // Run calls on this component return early.
        if(currentanimationData.loopType != iTween.LoopType.none)
        {
            isFinied = true;
            return;
        }
        // Setting scaleTo directly makes the final scale exact after easing.
        gameObject.transform.localScale = new Vector3(currentanimationData.scaleTo.x, currentanimationData.scaleTo.y, gameObject.transform.localScale.z);

        isFinied = true;
        currentanimationData = null;
    }

    public override bool IsFinished()
    {
        return isFinied;
    }
}
