/*
 * Tweens this GameObject's local position between two points with iTween, using the first
 * animationData entry whose type matches the request. Run moves the object to moveFrom, starts a
 * local MoveTo toward moveTo and clears isFinied. iTween calls CompleteMove by name when done,
 * which sets the final position and frees the component for the next request. An OnStart entry, if
 * present, plays from Start.
 */
using System;
using UnityEngine;

/// <summary>
/// GUIAnimationMove
/// </summary>
public class GUIAnimationMove : GUIAnimation
{
    [Serializable]
    public class GUIAnimationMoveData
    {
        public GUIAnimation.AnimationType animationType;         // アニメーションタイプ.
        public float delay;                                     // アニメーション前の時間遅延設定, 秒単位.
        public float duration = 1.0f;                           // アニメーションスピード.
        public Vector3 moveFrom = Vector3.zero;                 // アニメーションの開始の座標.
        public Vector3 moveTo = Vector3.zero;                   // アニメーションの終了の座標.
        public iTween.EaseType easeType = iTween.EaseType.linear;   // アニメーションの使い緩和機能.
        public iTween.LoopType loopType;                            // 繰り返しアニメ方法.
        public bool ignoreTimescale = true;                     // 時間影響しない.
    }

    private GUIAnimationMoveData currentanimationData;

    /// <summary>
    /// GetAnimation reads animationType from every slot, so no slot may be null.
    /// </summary>
    public GUIAnimationMoveData[] animationData = new GUIAnimationMoveData[1];
    private bool isFinied = true;       // アニメーション完了するチェック用.

    private void Start()
    {
        if(GetAnimation(GUIAnimation.AnimationType.AnimationTypeOnStart) == null)
        {
            return;
        }
        Run(GUIAnimation.AnimationType.AnimationTypeOnStart);
    }

    private GUIAnimationMoveData GetAnimation(GUIAnimation.AnimationType type)
    {
        foreach(GUIAnimationMoveData animation in animationData)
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
        // Only one tween runs per component; while data is held, other requests, such as a Hide
        // during a Show, are ignored.
        if(currentanimationData != null)
        {
            return;
        }
        currentanimationData = GetAnimation(type);
        if(currentanimationData == null)
        {
            return;
        }
        // The object is moved to moveFrom before MoveTo is created, so with islocal set, moveFrom
        // (0,-200,0) and moveTo (0,0,0) always slide it up 200 units, wherever it was left.
        StartMove();
        iTween.MoveTo(gameObject, iTween.Hash(
                "position", currentanimationData.moveTo,
                "time", currentanimationData.duration,
                "delay", currentanimationData.delay,
                "looptype", currentanimationData.loopType,
                "easetype", currentanimationData.easeType,
                "ignoretimescale", currentanimationData.ignoreTimescale,
                "oncomplete", "CompleteMove",
                "islocal", true
        ));
        isFinied = false;
    }

    public void StartMove()
    {
        gameObject.transform.localPosition = currentanimationData.moveFrom;
    }

    public void CompleteMove()
    {
        // For a looping tween isFinied becomes true but currentanimationData stays set, so later
        // Run calls on this component return early.
        if(currentanimationData.loopType != iTween.LoopType.none)
        {
            isFinied = true;
            return;
        }
        // Setting moveTo directly makes the final position exact after easing.
        gameObject.transform.localPosition = currentanimationData.moveTo;
        isFinied = true;
        currentanimationData = null;
    }

    public override bool IsFinished()
    {
        return isFinied;
    }
}
