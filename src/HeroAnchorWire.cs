/*
 * Wire between the launching pad and a hit point. JointWire, called by the bullet on impact, swaps
 * any existing spring joint for a new one anchored at that point and shows a two-point line, which
 * Update redraws each frame. Releasing the right button breaks the joint.
 */
using UnityEngine;

public class HeroAnchorWire : HeroControlUnit {

	public GameObject shotLaunchingPad;
	public LineRenderer lineRenderer;

	Component wireJoint;
	Vector3 anchorPos;

	public void JointWire(Vector3 pos)
	{
		// Clearing first keeps at most one joint made by this component on the pad at a time.
		BrakeJoint();
		wireJoint = AddSpringJoint(shotLaunchingPad,pos);

		lineRenderer.enabled = true;
		lineRenderer.SetVertexCount(2);
	}

	// Update is called once per frame
	void Update () {
		if(lineRenderer.enabled){
			lineRenderer.SetPosition(0,shotLaunchingPad.transform.position);
			lineRenderer.SetPosition(1,anchorPos);	
		}
	}
	public override void RightButtonUp() {		
		BrakeJoint();
	}
	public void BrakeJoint(){
		if(wireJoint){
			Destroy(wireJoint);
			wireJoint = null;
		}
		lineRenderer.enabled = false;
		lineRenderer.SetVertexCount(0);
	}
	SpringJoint2D AddSpringJoint(GameObject obj, Vector3 pos){
		SpringJoint2D joint = obj.AddComponent<SpringJoint2D>();
		joint.anchor = Vector2.zero;
		joint.connectedAnchor = pos;
		joint.dampingRatio = 0.5f;
		joint.distance = 0.05f;
		anchorPos = pos;
		return joint;
	}
}
