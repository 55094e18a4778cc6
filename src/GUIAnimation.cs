using UnityEngine;

public class GUIAnimation : MonoBehaviour
{
    /// <summary>
    /// アニメーション種類
    /// </summary>
    public enum AnimationType
    {
        AnimationTypeNormal = 0,    // 通常アニメーション
        AnimationTypeShow,          // 表示アニメーション
        AnimationTypeHide,          // 非表示アニメーション
        AnimationTypeOnStart,       // Startアニメーション
    }

    /// <summary>
    /// アニメーション処理
    /// </summary>
    /// <param name="type">アニメーションタイプ</param>
    public virtual void Run(AnimationType type)
    { }

    /// <summary>
    /// アニメーション処理中かどうか
    /// </summary>
    /// <returns>true:アニメーション終了 false:アニメーション処理中</returns>
    public virtual bool IsFinished()
    {
        return true;
    }
}
