/*
 * Keeps a horizontal ScrollRect aligned on evenly spaced pages. Each frame, a position left
 * between pages picks the nearest page as hIndex, then eases toward that page until it is within
 * 0.001. Setting forcePositionUpdate jumps straight to hIndex's page instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スクロールビューのページ吸着
/// </summary>
public class ScrollSnapSelector : MonoBehaviour
{
	private const float kSnapSpeed = 10f;
	private const float kSnapMargin = 0.001f;

	public int hIndex; // 現在のページ
	public int horizontalPages = 1; // ページ数
	public bool forcePositionUpdate; // 即座にページ位置へ移動
	public bool targetPositionUpdate; // 目標位置へ移動

	private ScrollRect scrollRect;
	private float targetPosition;

	// ページ番号からスクロール位置
	private float GetPagePosition(int page)
	{
		// Pages are 1/(pages-1) apart, so with 5 pages, page 2 is at 0.5. A single page maps to 0,
		// which avoids a division by zero.
		return horizontalPages > 1 ? (float)page / (horizontalPages - 1) : 0f;
	}

	public void SetTargetPosition()
	{
		targetPosition = GetPagePosition(hIndex);
	}

	void Awake()
	{
		scrollRect = GetComponent<ScrollRect>();
	}

	void Update()
	{
		if (forcePositionUpdate)
		{
			forcePositionUpdate = false;
			targetPositionUpdate = false;
			scrollRect.horizontalNormalizedPosition = GetPagePosition(hIndex);
			return;
		}

		float position = scrollRect.horizontalNormalizedPosition;
		if (!targetPositionUpdate)
		{
			// ページの間で離された時は最寄りのページへ
			if (Mathf.Abs(position - GetPagePosition(hIndex)) <= kSnapMargin)
			{
				return;
			}
			hIndex = Mathf.Clamp(Mathf.RoundToInt(position * (horizontalPages - 1)), 0, horizontalPages - 1);
			SetTargetPosition();
			targetPositionUpdate = true;
		}

		// Each frame closes 10 × deltaTime of the remaining gap, which is about a sixth at 60 fps.
		position = Mathf.Lerp(position, targetPosition, kSnapSpeed * Time.deltaTime);
		if (Mathf.Abs(position - targetPosition) <= kSnapMargin)
		{
			position = targetPosition;
			targetPositionUpdate = false;
		}
		scrollRect.horizontalNormalizedPosition = position;
	}
}
