/*
 * Villain column of the character select screen, where each of 15 pages encodes a difficulty and a
 * villain: difficulty = index / kVillainValidNum and villain = index % kVillainValidNum. The same
 * villain node and name prefabs repeat for each difficulty, and only the child of the difficulty
 * object at position diff is shown. Pages map straight to indices, unlike the reversed hero
 * column. Replace writes both values to GameData and restarts from stage 0 when the selection
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター選択画面・敵選択
/// </summary>
public class CharacterSelectVillainScrollViewManager : CharacterSelectScrollViewManager
{
	// 名前アイコン名
    readonly private string[] nameIconName = new string[]
	{
		"VillainName01",
		"VillainName02",
		"VillainName03",
		"VillainName04",
		"VillainName05",
		"VillainName06",
		"VillainName07",
		"VillainName08",
		"VillainName09",
		"VillainName10",
	};

	// 選択画面ノード名
    readonly private string[] characterSelectNodeName = new string[]
	{
        "CharacterSelectNodeVillain01",
		"CharacterSelectNodeVillain02",
		"CharacterSelectNodeVillain03",
		"CharacterSelectNodeVillain04",
		"CharacterSelectNodeVillain05",
		"CharacterSelectNodeVillain06",
		"CharacterSelectNodeVillain07",
		"CharacterSelectNodeVillain08",
		"CharacterSelectNodeVillain09",
		"CharacterSelectNodeVillain10",
	};

    // 難易度
    public GameObject difficulty;
    // アンロック画像
    public GameObject unLockIcon;

	public override bool IsEnableSelect()
	{
		// Example: with five villains per difficulty, index 7 gives difficulty 1 and villain 2.
		int difficulty = index / GameData.kVillainValidNum;
		int villain = index % GameData.kVillainValidNum;
		return GameData.Instance.GetVillainUnLock(difficulty, villain);
	}

	public override bool IsEnableReset()
	{
		int difficulty = index / GameData.kVillainValidNum;
		int villain = index % GameData.kVillainValidNum;

		return (GameData.Instance.villainIdx != villain ||
				GameData.Instance.difficultyIdx != difficulty);
	}

	public override void Replace()
	{
		int difficulty = index / GameData.kVillainValidNum;
		int villain = index % GameData.kVillainValidNum;
		if (GameData.Instance.villainIdx == villain &&
			GameData.Instance.difficultyIdx == difficulty)
		{
			return;
		}

		GameData.Instance.difficultyIdx = difficulty;
		GameData.Instance.villainIdx = villain;
		// Reached only when the difficulty or villain changed, so keeping the same choice
		// preserves the stage index.
		GameData.Instance.stageIdx = 0;
	}

	protected override GameObject GetNameObjectPrefab(int idx)
	{
        return (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/VillainNameIcon/" + nameIconName[GameData.Instance.GetVillainIndex(idx)]);
	}

	protected override int GetCharacterSelectNodeNum()
	{
		// Must match the page count set in Awake, since each page needs a node.
		return 15;
	}

	protected override GameObject GetCharacterSelectNodePrefab(int idx)
	{
        int converted_idx = (idx % GameData.kVillainValidNum);
        // idx is reduced to a villain slot first, so node i and node i + kVillainValidNum load the
        // same prefab.
        return (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/CharacterSelectVillain/" + characterSelectNodeName[GameData.Instance.GetVillainIndex(converted_idx)]);
    }

	protected override int ConvNameIdx(int idx)
	{
		return (idx % GameData.kVillainValidNum);
	}

	protected override int GetStartIndex()
	{
		return GameData.Instance.villainIdx + (GameData.Instance.difficultyIdx * GameData.kVillainValidNum);
	}

	protected override void SetupSnapSelector(bool force)
	{
		scrollSnapSelector.hIndex = index;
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
		int diff = idx / GameData.kVillainValidNum;

		int i = 0;
		// Relies on the difficulty object's children being ordered by difficulty; a child at a
		// position no index reaches stays hidden.
		foreach (Transform child in difficulty.transform)
		{
			child.gameObject.SetActive(i == diff);
			++i;
		}
	}

	void Awake()
	{
		scrollSnapSelector.horizontalPages = 15;
	}

	void Update()
	{
		// キャラ切り替えチェック
		int curIndex = scrollSnapSelector.hIndex;
		if (curIndex != index)
		{
			SetIndex(curIndex);
		}

        unLockIcon.SetActive(!IsEnableSelect());
    }
}
