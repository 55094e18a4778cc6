using System.Collections;
using UnityEngine;

/// <summary>
/// Makes the object hover and drift. Start raises the object by kHeight plus the first offset,
/// creates a kinematic child body at that spot and fixes this object to it with a FixedJoint2D.
/// FixedMove then tweens that child to basePosition plus each movePosition entry in turn, one every
/// waitTime seconds, and the joint pulls the object along. BreakJoint removes the joint so the
/// object stops following; a second call does nothing. movePosition needs at least one entry,
/// because Start reads the first one.
/// </summary>
public class VillainFloats : MonoBehaviour
{
	public float kHeight;
	public Vector3[] movePosition;
	public float waitTime = 1.0f;
	public float duration;

	private FixedJoint2D myFixedJoint;
	private GameObject fixedAddObj;
	private int movePositionIdx = 0;
	private Vector3 basePosition;
	

	public void BreakJoint()
	{
		if( myFixedJoint == null )
		{
			return;
		}

		Destroy( myFixedJoint );
		myFixedJoint = null;
	}

	IEnumerator FixedMove()
	{
		WaitForSeconds wait = new WaitForSeconds( waitTime );

		for(;;)
		{
			iTween.MoveTo( fixedAddObj, iTween.Hash(
				"position", basePosition + movePosition[movePositionIdx],
				"time", duration
				)
			);

			movePositionIdx++;
			// The index wraps around, so the path repeats endlessly. With three entries it goes 0,
			// 1, 2, 0, and so on.
			if( movePositionIdx >= movePosition.Length )
			{
				movePositionIdx = 0;
			}

			yield return wait;
		}
	}

	void Start()
	{
		fixedAddObj = new GameObject( "fixedAddObj" );
		fixedAddObj.transform.SetParent( this.transform );
		Rigidbody2D addRigidbody2d = fixedAddObj.AddComponent<Rigidbody2D>();
		addRigidbody2d.isKinematic = true;

		this.transform.position += new Vector3( 0, kHeight, 0 );
		this.transform.position += movePosition[0];
		fixedAddObj.transform.position = this.transform.position;

		// The base is the raised position without the first offset, so every entry is measured
		// from the same point.
		this.basePosition = this.transform.position - movePosition[0];

		this.myFixedJoint = AddFixedJoint( this.gameObject, addRigidbody2d );

		StartCoroutine(FixedMove());
	}

	FixedJoint2D AddFixedJoint( GameObject obj, Rigidbody2D connectedBody )
	{
		FixedJoint2D fixedJoint = obj.AddComponent<FixedJoint2D>();
		fixedJoint.connectedBody = connectedBody;
		fixedJoint.autoConfigureConnectedAnchor = false;
		return fixedJoint;
	}
}
