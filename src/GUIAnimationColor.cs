/*
 * Tweens an Image's color with iTween, using the animationData entry that matches a requested
 * type. Run sets the start color at once and starts a ValueTo whose onupdate and oncomplete
 * callbacks call UpdateImageColor and CompleteImageColor by name, so those names and their public
 * access must stay. While an entry is current, further Run calls are ignored. Only a non-looping
 * animation clears the entry on completion, and Start plays the OnStart entry if one exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIアニメーション・カラーアニメーション
/// </summary>
public class GUIAnimationColor : GUIAnimation
{
    [System.Serializable]
    public class GUIAnimationColorData
    {
        public GUIAnimation.AnimationType animationType;
        public float duration = 1.0f;
        public Color colorForm = Color.white;
        public Color colorTo = Color.white;
        public float delay;
        public iTween.EaseType easeType = iTween.EaseType.linear;
        public iTween.LoopType loopType;
        public bool ignoreTimescale = true;
    }

    // 対象UI
    private Image		targetImage;

    // 初期値
    public GUIAnimationColorData[] animationData = new GUIAnimationColor.GUIAnimationColorData[1];
    // 現在のアニメーションデータ
    private GUIAnimationColorData currentanimationData = null;
    // アニメーション終了かどうか
    private bool isFinied = true;

    // Use this for initialization
    void Start()
    {
        if (GetAnimation(AnimationType.AnimationTypeOnStart) == null)
        {
            return;
        }
        Run(AnimationType.AnimationTypeOnStart);
    }

    /// <summary>
    /// アニメーションデータ取得
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private GUIAnimationColorData GetAnimation(AnimationType type)
    {
        // Returns the first entry with the type, or null when none matches, which makes Run do
        // nothing.
        foreach (GUIAnimationColorData animation in this.animationData)
        {
            if (animation.animationType == type)
            {
                return animation;
            }
        }
        return null;
    }

    /// <summary>
    /// アニメーション実行
    /// </summary>
    /// <param name="type"></param>
    public override void Run(AnimationType type)
    {
        if (currentanimationData != null)
        {
            return;
        }
        this.currentanimationData = this.GetAnimation(type);
        if (this.currentanimationData == null)
        {
            return;
        }
        // Fetched on each Run; the object needs an Image component for the color callbacks to set.
        this.targetImage = this.GetComponent<Image>();
        // Applying the from color now holds the image at it during the delay before the tween
        // starts updating.
        this.StartImageColor();

        iTween.ValueTo(gameObject, iTween.Hash(
            "time", this.currentanimationData.duration,
            "delay", this.currentanimationData.delay,
            "from", this.currentanimationData.colorForm,
            "to", this.currentanimationData.colorTo,
            "looptype", this.currentanimationData.loopType,
            "easetype", this.currentanimationData.easeType,
            "ignoretimescale", this.currentanimationData.ignoreTimescale,
            "onupdate", "UpdateImageColor",
            "oncomplete", "CompleteImageColor"
        ));
        isFinied = false;
    }

    //　カラー更新はコールバックで呼ばれる
    public void UpdateImageColor(Color value)
    {
        this.targetImage.color = value;
    }

    /// <summary>
    /// アニメーション初期化
    /// </summary>
    public void StartImageColor()
    {
        this.targetImage.color = this.currentanimationData.colorForm;
    }

    /// <summary>
    /// アニメーション完了
    /// </summary>
    public void CompleteImageColor()
    {
        // For a looping animation this marks it finished but keeps the current data, so Run stays
        // blocked.
        if (this.currentanimationData.loopType != iTween.LoopType.none)
        {
            this.isFinied = true;
            return;
        }

        this.targetImage.color = this.currentanimationData.colorTo;
        this.isFinied = true;
        this.currentanimationData = null;
    }

    /// <summary>
    /// アニメーション終了判定
    /// </summary>
    /// <returns></returns>
    public override bool IsFinished()
    {
        // True before any Run, since the flag starts true.
        return isFinied;
    }
}
