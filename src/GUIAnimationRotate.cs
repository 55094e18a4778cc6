/*
 * Tweens this GameObject's local rotation with iTween, using the first animationData entry whose
 * type matches the request. Run hands rotateTo to RotateTo as Euler angles and clears isFinied.
 * iTween calls StartRotete by name when the tween starts, which sets the rotateFrom pose, and
 * calls CompleteRotate at the end, which sets the final pose and frees the component. An OnStart
 * entry, if present, plays from Start.
 */
using System;
using UnityEngine;

/// <summary>
/// GUIAnimation
/// </summary>
public class GUIAnimationRotate : GUIAnimation
{
    [Serializable]
    public class GUIAnimationRotateData
    {
        public GUIAnimation.AnimationType animationType;         // アニメーションタイプ.
        public float delay;                                     // アニメーション前の時間遅延設定, 秒単位.
        public float duration = 1.0f;                           // アニメーションスピード.
        public Vector3 rotateFrom = Vector3.zero;               // アニメーションの開始の回転する角度.
        public Vector3 rotateTo = Vector3.zero;                 // アニメーションの終了の回転する角度.
        public iTween.EaseType easeType = iTween.EaseType.linear;   // アニメーションの使い緩和機能.
        public iTween.LoopType loopType;                            // 繰り返しアニメ方法.
        public bool ignoreTimescale = true;                     // 時間影響しない.
    }

    private GUIAnimationRotateData currentanimationData;

    /// <summary>
    /// GetAnimation reads animationType from every slot, so no slot may be null.
    /// </summary>
    public GUIAnimationRotateData[] animationData = new GUIAnimationRotateData[1];
    private bool isFinied = true;       // アニメーション完了するチェック用.

    private void Start()
    {
        if(GetAnimation(GUIAnimation.AnimationType.AnimationTypeOnStart) == null)
        {
            return;
        }
        Run(GUIAnimation.AnimationType.AnimationTypeOnStart);
    }

    private GUIAnimationRotateData GetAnimation(GUIAnimation.AnimationType type)
    {
        foreach(GUIAnimationRotateData animation in animationData)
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
        // Only the target angles go into the hash. The start pose comes from the onstart callback,
        // whereas the move and scale versions set their start values before creating the tween.
        iTween.RotateTo(gameObject, iTween.Hash(
                "x", currentanimationData.rotateTo.x,
                "y", currentanimationData.rotateTo.y,
                "z", currentanimationData.rotateTo.z,
                "time", currentanimationData.duration,
                "delay", currentanimationData.delay,
                "looptype", currentanimationData.loopType,
                "easetype", currentanimationData.easeType,
                "ignoretimescale", currentanimationData.ignoreTimescale,
                "onstart", "StartRotete",
                "oncomplete", "CompleteRotate",
                "islocal", true
        ));
        isFinied = false;
    }

    public void StartRotete()
    {
        // Quaternion.Euler turns rotateFrom, in degrees, into a local rotation; for example
        // (0,0,90) is a quarter turn about z.
        gameObject.transform.localRotation = Quaternion.Euler(currentanimationData.rotateFrom);
    }

    public void CompleteRotate()
    {
        // For a looping tween isFinied becomes true but currentanimationData stays set, so later
        // Run calls on this component return early.
        if(currentanimationData.loopType != iTween.LoopType.none)
        {
            isFinied = true;
            return;
        }
        // Setting rotateTo directly makes the final angle exact after easing.
        gameObject.transform.localRotation = Quaternion.Euler(currentanimationData.rotateTo);
        isFinied = true;
        currentanimationData = null;
    }

    public override bool IsFinished()
    {
        return isFinied;
    }
}
