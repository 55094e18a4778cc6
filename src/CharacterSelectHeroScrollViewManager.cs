/*
 * Hero column of the character select screen, built on the shared scroll view base. Pages run in
 * reverse: hero index i sits at snap page horizontalPages − i − 1, and Update converts the page
 * back to find the current hero. For a hero with a product ID it labels the unlock button with the
 * price and wires it to buy that product. The lock icon and unlock button show while the hero is
 * locked, and Replace stores the index in GameData.heroIdx.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター選択画面・ヒーロー選択
/// </summary>
public class CharacterSelectHeroScrollViewManager : CharacterSelectScrollViewManager
{
	// 名前アイコン名
    readonly private string[] nameIconName = new string[]
	{
		"HeroName01",
		"HeroName02",
		"HeroName03",
		"HeroName04",
		"HeroName05",
		"HeroName06",
		"HeroName07",
		"HeroName08",
		"HeroName09",
		"HeroName10",
    };

	// 選択画面ノード名
    readonly private string[] characterSelectNodeName = new string[]
	{
		"CharacterSelectNodeHero01",
		"CharacterSelectNodeHero02",
		"CharacterSelectNodeHero03",
		"CharacterSelectNodeHero04",
		"CharacterSelectNodeHero05",
		"CharacterSelectNodeHero06",
		"CharacterSelectNodeHero07",
		"CharacterSelectNodeHero08",
		"CharacterSelectNodeHero09",
		"CharacterSelectNodeHero10",
	};

	/// <summary>
	/// Indexed directly by hero index, not through GetHeroIndex; for the empty first entry SetIndex
	/// returns early, so the unlock button keeps its previous label and listener.
	/// </summary>
	readonly private string[] productID = new string[]
	{
		string.Empty,
        "hero00",
        "hero01",
		"hero02",
		"hero03",
		"hero04",
		"hero05",
		"hero06",
		"hero07",
		"hero08",
	};

    public GameObject unLockIcon;
    public GameObject unLockButton;


    /// <summary>
    /// ヒーローアンロック
    /// </summary>
    public void DebugHeroUnLock()
	{
		GameData.Instance.SetHeroUnLock(index, true);
	}

	public override bool IsEnableSelect()
	{
		return GameData.Instance.GetHeroUnLock(index);
	}

	public override bool IsEnableReset()
	{
		return (GameData.Instance.heroIdx != index);
	}

	public override void Replace()
	{
		if (GameData.Instance.heroIdx == index)
		{
			return;
		}

		GameData.Instance.heroIdx = index;
	}

	protected override GameObject GetNameObjectPrefab(int idx)
	{
        return (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/HeroNameIcon/" + nameIconName[GameData.Instance.GetHeroIndex(idx)]);
    }

	protected override int GetCharacterSelectNodeNum()
	{
		return GameData.kHeroValidNum;
	}

	protected override GameObject GetCharacterSelectNodePrefab(int idx)
	{
        return (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/CharacterSelectHero/" + characterSelectNodeName[GameData.Instance.GetHeroIndex(idx)]);
    }

    protected override int GetStartIndex()
	{
		return GameData.Instance.heroIdx;
	}

	protected override void SetupSnapSelector(bool force)
	{
		// Example with 10 pages: index 0 maps to page 9 and index 9 to page 0, and Update's
		// formula gives 10 − 0 − 1 = 9 back to index 0.
		scrollSnapSelector.hIndex = scrollSnapSelector.horizontalPages - index - 1;
		// Start passes true to set the force flag; ResetIndex passes false, which computes a
		// target position for the selector instead.
		if (force)
		{
			scrollSnapSelector.forcePositionUpdate = true;
		}
		else
		{
			scrollSnapSelector.SetTargetPosition();
			scrollSnapSelector.targetPositionUpdate = true;
		}
	}

	protected override void SetIndex(int idx)
	{
		base.SetIndex(idx);
        if (string.IsNullOrEmpty(productID[idx]))
        {
            return;
        }
        // アンロックボタン
        unLockButton.GetComponentInChildren<Text>(true).text = Purchaser.Instance.GetPriceProductID(productID[idx]);
        Button buttonComponent = unLockButton.GetComponent<Button>();
        buttonComponent.onClick.RemoveAllListeners();
        // The lambda captures idx, so the button buys the product of the hero shown when it was
        // wired.
        buttonComponent.onClick.AddListener(() =>
        {
            SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kSystemButton, true);
            Purchaser.Instance.BuyProductID(productID[idx]);
        });

        // Replaces every listener on the Purchaser's shared purchase event, including one another
        // screen registered, with a handler that does nothing.
        Purchaser.Instance.purchaseEvent.RemoveAllListeners();
        Purchaser.Instance.purchaseEvent.AddListener((string product) => {
        });
    }

	void Awake()
	{
		// Runs before the base Start, so the page count is in place before SetupSnapSelector uses
		// it.
		scrollSnapSelector.horizontalPages = GameData.kHeroValidNum;
	}

	void Update()
	{
		// キャラ切り替えチェック
		int curIndex = scrollSnapSelector.horizontalPages - scrollSnapSelector.hIndex - 1;
		if (curIndex != index)
		{
			SetIndex(curIndex);
		}
        // Polled every frame so an unlock or purchase shows here without any separate
        // notification.
        unLockIcon.SetActive(!IsEnableSelect());
        unLockButton.SetActive(!IsEnableSelect());
    }
}
