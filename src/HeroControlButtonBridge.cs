/*
 * Forwards each UI button event to every registered HeroControlUnit in list order. The list is
 * hidden in the inspector and filled by other code; when it is empty, the events do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroControlButtonBridge : MonoBehaviour
{
	[HideInInspector]
	public List<HeroControlUnit> heroControlUnit = new List<HeroControlUnit>();

	public void LeftButtonDown()
	{
		foreach(var unit in heroControlUnit)
		{
			unit.LeftButtonDown();
		}
    }

	public void LeftButtonUp()
	{
		foreach(var unit in heroControlUnit)
		{
			unit.LeftButtonUp();
		}
    }

	public void RightButtonDown()
	{
		foreach(var unit in heroControlUnit)
		{
			unit.RightButtonDown();
		}
    }

	public void RightButtonUp()
	{
		foreach(var unit in heroControlUnit)
		{
			unit.RightButtonUp();
		}
    }
}
