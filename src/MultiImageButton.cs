/*
 * A Button whose colour-tint transition is applied to every Graphic under the target graphic, not
 * only to the target itself. DoStateTransition picks the state's colour, scales it by the colour
 * multiplier, and cross-fades all collected graphics. Any transition mode other than ColorTween
 * throws.
 */
using UnityEngine;
using UnityEngine.UI;

using System;



public class MultiImageButton : Button {
    private Graphic[] m_graphics;
    protected Graphic[] Graphics {
        get {
            if (m_graphics == null) {
                // The graphics are collected on first use and then cached. Call ResetGraphics
                // after adding or removing child graphics so the list is rebuilt.
                m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>();
            }
            return m_graphics;
        }
    }
	
	protected override void DoStateTransition(SelectionState state, bool instant) {
		Color tintColor;
		switch (state)
		{
		case SelectionState.Normal:
			tintColor = colors.normalColor;
			break;
		case SelectionState.Highlighted:
			tintColor = colors.highlightedColor;
			break;
		case SelectionState.Pressed:
			tintColor = colors.pressedColor;
			break;
		case SelectionState.Disabled:
			tintColor = colors.disabledColor;
			break;
		default:
			tintColor = Color.black;
			break;
		}
		
		if (gameObject.activeInHierarchy)
		{
			switch (transition)
			{
			case Transition.ColorTween:
				ColorTween(tintColor * colors.colorMultiplier, instant);
				break;
			default:
				throw new NotSupportedException();
			}
		}
	}

	private void ColorTween(Color targetColor, bool instant) {
		if (targetGraphic == null) {
			return;
		}

        foreach (var targetGraphic in this.Graphics) {
            // When instant is set, the duration is zero. The last two arguments make the fade
            // ignore timeScale and include alpha.
            targetGraphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
        }
	}
    public void ResetGraphics () {
        this.m_graphics = null;
    }
}
