/*
 * Base class with empty virtual button handlers; subclasses override the ones they react to.
 */
using UnityEngine;

public class HeroControlUnit : MonoBehaviour
{
	public virtual void LeftButtonDown()
	{
	}

	public virtual void LeftButtonUp()
	{
	}

	public virtual void RightButtonDown()
	{
	}

	public virtual void RightButtonUp()
	{
	}
}
