/*
 * Runs show and hide animations across a whole UI subtree and reports when they end. At Awake it
 * walks this object and every descendant, collecting each GUIAnimation component into one list.
 * Show or Hide then calls Run with the matching type on all of them and starts a coroutine that
 * polls the list every frame. When every entry reports finished, it fires showComplete, or for a
 * hide it optionally deactivates the object and fires hideComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GUIAnimationController : MonoBehaviour
{
    /// <summary>
    /// 表示完了.
    /// </summary>
    public UnityEvent showComplete;
    /// <summary>
    /// Hide complete.
    /// </summary>
    public UnityEvent hideComplete;

    /// <summary>
    /// Filled by CheckGUIAnimation and not refreshed on its own, so call the public overload again
    /// after adding or removing animated children.
    /// </summary>
    private List<GUIAnimation> animations = new List<GUIAnimation>();

    private void StartAnimation(List<GUIAnimation> animations, GUIAnimation.AnimationType type)
    {
        foreach (GUIAnimation animation in animations)
        {
            animation.Run(type);
        }
    }

    private bool IsAnimationFinished(List<GUIAnimation> animations)
    {
        foreach (GUIAnimation animation in animations)
        {
            if (!animation.IsFinished())
            {
                return false;
            }
        }
        return true;
    }

    private void AddGUIAnimationList(GameObject obj)
    {
        GUIAnimation[] anim = obj.GetComponents<GUIAnimation>();
        foreach (GUIAnimation a in anim)
        {
            // Unity's bool conversion skips entries that have been destroyed.
            if (a) 
            {
                animations.Add(a);
            }
        }
    }

    private void CheckGUIAnimation(Transform t)
    {
        AddGUIAnimationList(t.gameObject);
        // Enumerating a Transform yields its direct children, inactive ones included, so the
        // recursion covers the full subtree.
        foreach (Transform child in t)
        {
            CheckGUIAnimation(child);
        }
    }

    void Awake()
    {
        animations.Clear();
        CheckGUIAnimation();
    }

    public void CheckGUIAnimation()
    {
        animations.Clear();
        CheckGUIAnimation(transform);
    }

    public void Show(bool activeControl = true)
    {
        if (activeControl)
        {
            gameObject.SetActive(true);
        }
        StartAnimation(animations, GUIAnimation.AnimationType.AnimationTypeShow);
        StartCoroutine(WaitFinished(true, activeControl));
    }

    public void Hide(bool activeControl = true)
    {
        // Coroutines cannot start on an inactive GameObject, so hiding an object that is already
        // hidden returns without firing hideComplete.
        if (activeControl && !gameObject.activeSelf)
        {
            return;
        }
        StartAnimation(animations, GUIAnimation.AnimationType.AnimationTypeHide);
        StartCoroutine(WaitFinished(false, activeControl));
    }

    /// <summary>
    /// If no animation had data for the requested type, each one stays finished, so the first check
    /// passes before any yield and the event fires inside the Show or Hide call itself.
    /// </summary>
    IEnumerator WaitFinished(bool isShow, bool activeControl) {
        while (true) {
            if(IsAnimationFinished(animations))
            {
                break;
            }
            yield return 0;
        }
        if (isShow) 
        {
            showComplete.Invoke();
        }
        else
        {
            if (activeControl)
            {
                gameObject.SetActive(false);
            }
            hideComplete.Invoke();
        }
    }
}
