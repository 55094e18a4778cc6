/*
 * Pressing the right button sets a uniform scale on the hero, and releasing it sets the other
 * scale; kIsScaleDown swaps which of the two is used on press.
 */
using UnityEngine;

public class HeroScaleFactor : HeroControlUnit
{
	public GameObject hero;
	public bool kIsScaleDown = false;
	public float minScale = 1f;
	public float maxScale = 1f;

	public override void RightButtonDown() // 右クリック（拡大ボタン押下）時
	{
		float scale = kIsScaleDown ? minScale : maxScale;
		hero.transform.localScale = new Vector3(scale, scale, scale);
	}

	public override void RightButtonUp() // 右クリック（拡大ボタン離す）時
	{
		float scale = kIsScaleDown ? maxScale : minScale;
		hero.transform.localScale = new Vector3(scale, scale, scale);
	}
}
