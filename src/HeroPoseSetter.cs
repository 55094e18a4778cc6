/*
 * Applies a pose to the hero. Start copies the local position and rotation of each heroPose
 * transform onto the hero transform with the same name. It then pins each pose part to its
 * same-named hero part with a zero-range HingeJoint2D. BrakeJoint later releases the hero by
 * destroying those joints and the pose object. hero and heroPose must be assigned before Start, or
 * the component does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroPoseSetter : MonoBehaviour {
	[HideInInspector]
	public GameObject hero = null;
	[HideInInspector]
	public GameObject heroPose = null;
	/// <summary>
	/// The joints live on the pose objects and are kept here so BrakeJoint can destroy them.
	/// </summary>
	private List<HingeJoint2D> joints = new List<HingeJoint2D>();
	private bool braked = false;
	private List<Transform> heroTransforms = new List<Transform>();
	private List<Transform> heroPoseTransforms = new List<Transform>();

	/// <summary>
	/// The zero-width angle limits lock the hero part's rotation relative to its pose part. The
	/// joint is added to the pose object, and the hero part's Rigidbody2D is the connected body.
	/// </summary>
	private HingeJoint2D AddHingeJoint(GameObject pose, GameObject substance){
		var newJoint = pose.AddComponent<HingeJoint2D>();
		newJoint.useLimits = true;
		var angleLimits = new JointAngleLimits2D();
		angleLimits.min = 0;
		angleLimits.max = 0;
		newJoint.limits = angleLimits;
		newJoint.connectedBody = substance.GetComponent<Rigidbody2D>();
		newJoint.autoConfigureConnectedAnchor = true;
		newJoint.connectedAnchor = new Vector2(0.0f, 0.0f);
		return newJoint;
	}

	/// <summary>
	/// Adds t and then all its descendants in depth-first order, so the root is included.
	/// </summary>
	private void TransformAddList(List<Transform> list, Transform t)
	{
		list.Add(t);
		foreach(Transform child in t)
		{
			TransformAddList(list, child);
		}
	}
	
	/// <summary>
	/// Checks every pose and hero pair by name. A duplicated name therefore gets one joint for each
	/// match.
	/// </summary>
	private void CheckObjectForName(List<Transform> substance, List<Transform> pose)
	{
		foreach(Transform tPose in pose)
		{
			foreach(Transform tSubstance in substance)
			{
				if(tSubstance.name == tPose.name)
				{
					joints.Add(AddHingeJoint(tPose.gameObject, tSubstance.gameObject));
				}
			}
		}
	}

	/// <summary>
	/// The braked flag turns repeat calls into no-ops. The joints are destroyed before the pose
	/// object that holds them.
	/// </summary>
	public void BrakeJoint()
	{
		if(!braked)
		{
			foreach(var joint in joints)
			{
				Destroy(joint);
			}
			joints.Clear();
			braked = true;
			Destroy(heroPose);
		}
	}
	
	private void Start()
	{
		if(hero == null || heroPose == null)
		{
			return;
		}
		
		TransformAddList(heroTransforms, hero.transform);
		TransformAddList(heroPoseTransforms, heroPose.transform);
		
		foreach(var t in heroTransforms)
		{
			foreach(var tPose in heroPoseTransforms)
			{
				// Local values are copied, so the match is exact only where same-named parts also
				// have same-named parents.
				if(tPose.name == t.name)
				{
					t.transform.localPosition = tPose.transform.localPosition;
					t.transform.localRotation = tPose.transform.localRotation;
				}
			}
		}
		
		// The joints are created after the copy, so they lock the hero in the copied pose.
		CheckObjectForName(heroTransforms, heroPoseTransforms);
	}
}
