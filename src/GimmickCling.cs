/*
 * On the first collision with a Hero-tagged collider other than HeroHead, welds this object to
 * that collider's Rigidbody2D with a hinge joint that has a zero angle range. While a joint
 * exists, further collisions are ignored. Update clears the reference once the joint has no
 * connected body, which lets a new cling start.
 */
using UnityEngine;

public class GimmickCling : MonoBehaviour
{
	private HingeJoint2D joint;
	public float breakForce = 800;

	private HingeJoint2D AddHingeJoint(GameObject target)
	{
		var newJoint = gameObject.AddComponent<HingeJoint2D>();
		// Setting both limits to 0 locks the relative rotation. Zero anchors pin the two bodies
		// together at their origins. breakForce lets strong pulls tear the joint off.
		newJoint.useLimits = true;
		var angleLimits = new JointAngleLimits2D();
		newJoint.connectedBody = target.GetComponent<Rigidbody2D>();
		angleLimits.min = 0;
		angleLimits.max = 0;
		newJoint.limits = angleLimits;
		newJoint.anchor = Vector2.zero;
		newJoint.connectedAnchor = Vector2.zero;
		newJoint.breakForce = breakForce;
		return newJoint;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(joint != null)
		{
			return;
		}

		if(collision.collider.gameObject.CompareTag("Hero"))
		{
			if(collision.collider.gameObject.name != "HeroHead")
			{
				joint = AddHingeJoint(collision.collider.gameObject);
			}
		}
	}
	
	private void Update()
	{
		if(joint == null)
		{
			return;
		}
		
		if(joint.connectedBody == null)
		{
			// destroy
			Destroy(joint);
			joint = null;
		}
	}
}
