/*
 * Keeps one shared instance per prefab name. The first request instantiates the prefab and caches
 * the instance, and later requests with the same name return that cached object, even when they
 * come from a different prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour 
{
	List<GameObject> cache = new List<GameObject>();

	private GameObject Find(string name)
	{
		foreach(GameObject go in cache)
		{
			if(go.name == name)
			{
				return go;
			}
		}
		return null;
	}
	
	public GameObject GetObjectForPool (GameObject prefab) 
	{
		var result = Find(prefab.name);
		if(result == null) 
		{
			result = (GameObject)GameObject.Instantiate(prefab);
			result.name = prefab.name;
			cache.Add (result);
		}

		return result;
	}
}
