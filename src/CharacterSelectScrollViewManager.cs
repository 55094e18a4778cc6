/*
 * Base for the hero and villain columns of the character select screen; subclasses supply the node
 * prefabs, name icon prefabs, start index and how the snap selector maps to an index. Start
 * instantiates the nodes under this object, reads the start index, forces the selector there and
 * shows the matching name icon. ResetIndex does the same but moves the selector to a target
 * instead of forcing it.
 */
using UnityEngine;

/// <summary>
/// キャラクター選択画面
/// </summary>
public class CharacterSelectScrollViewManager : MonoBehaviour
{
    public ScrollSnapSelector scrollSnapSelector;
	public GameObject nameObjRoot;

	protected int index;
	private GameObject currentNameObj;

	private GameObjectPool nameObjPool = new GameObjectPool();

	public virtual void Replace()
	{}

	public virtual bool IsEnableSelect()
	{
		return false;
	}

	public virtual bool IsEnableReset()
	{
		return false;
	}

	public void ResetIndex()
	{
		index = GetStartIndex();
		SetupSnapSelector(false);
		SetIndex(index);
	}

	protected virtual GameObject GetNameObjectPrefab(int idx)
	{
		return null;
	}

	protected virtual int ConvNameIdx(int idx)
	{
		return idx;
	}

	protected virtual int GetCharacterSelectNodeNum()
	{
		return 0;
	}

	protected virtual GameObject GetCharacterSelectNodePrefab(int idx)
	{
		return null;
	}

	protected virtual int GetStartIndex()
	{
		return 0;
	}

	protected virtual void SetupSnapSelector(bool force)
	{
	}

	protected virtual void SetIndex(int idx)
	{
		index = idx;

		int nameIdx = ConvNameIdx(index);
		SetNameObj(nameIdx);
	}

	/// <summary>
	/// Hides the previous name object, then takes one for the new prefab from the pool and places
	/// it under nameObjRoot at zero position and unit scale.
	/// </summary>
	private void SetNameObj(int idx)
	{
		if (currentNameObj != null)
		{
			currentNameObj.SetActive(false);
		}

		GameObject prefab = GetNameObjectPrefab(idx);
		currentNameObj = nameObjPool.GetObjectForPool(prefab);
		//ゲームオブジェクトの親を移動とスケールを保持したまま変更
		currentNameObj.transform.SetParent(nameObjRoot.transform);
		//ローカルポジションをゼロ
		currentNameObj.transform.localPosition = Vector3.zero;
		//スケールを1にする
		currentNameObj.transform.localScale = Vector3.one;
		currentNameObj.SetActive(true);
	}
		
	private void AddScrollContentItem()
	{
		int num = GetCharacterSelectNodeNum();
		for (int i = 0; i < num; i++)
		{
			GameObject prefab = GetCharacterSelectNodePrefab(i);
			GameObject obj = Instantiate(prefab);
			//ゲームオブジェクトの親を移動とスケールを保持したまま変更
			obj.transform.SetParent(transform);
			//ローカルポジションをゼロ
			obj.transform.localPosition = Vector3.zero;
			//スケールを1にする
			obj.transform.localScale = Vector3.one;
			//プレハブと同じ名前を付ける
			obj.name = prefab.name;
		}
	}

	void Start()
	{
		AddScrollContentItem();

		//表示キャラクターの更新
		index = GetStartIndex();
		SetupSnapSelector(true);
		SetIndex(index);

		// Both the hero and the villain manager run this Start, so the flag is set once per
		// manager.
		GameData.Instance.firstBattle = true;
	}

	void OnDestroy()
	{
		// Frees assets loaded through Resources.Load for nodes and name icons once nothing
		// references them.
		Resources.UnloadUnusedAssets();
	}
}
