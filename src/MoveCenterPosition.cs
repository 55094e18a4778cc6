using UnityEngine;

public class MoveCenterPosition : MonoBehaviour
{
	private const float singleTargetCameraPosRate = 0.85f;
	public GameObject target1;
	public GameObject target2;
	private float singleTargetDistance = 0.0f;

	[HideInInspector]
	public GameObject orthoCamera;

	public Vector2 cameraPosMax = new Vector2(9.5f, 7.0f);
	public Vector2 cameraPosMin = new Vector2(-9.5f, -7.0f);
	float interpolationRate = 0.1f;
	public float distance = 0.0f;

	private Camera cameraComponent;
	private Vector3 v;
	private Vector3 tmpVector;

	public void RemoveTarget2()
	{
		RemoveTarget2(10000); // 適当に特大の値
    }
	
	public void RemoveTarget2(float d)
	{
		this.target2 = null;
		this.singleTargetDistance = d;
    }

	private void Start ()
	{
		cameraComponent = orthoCamera.GetComponent<Camera>();
		
		UpdatePosition(1.0f);
	}

	private void Update ()
	{
		UpdatePosition(1.0f);
	}

	private void UpdatePosition(float lerpRate)
	{
		var maxCameraPos = cameraPosMax;
		var minCameraPos = cameraPosMin;
		var diff = 1.33333333333333f;
		
		if(target2 == null)
		{
			v = target1.transform.position;
			distance = singleTargetDistance;
		}
		else
		{
			
			v = target2.transform.position - target1.transform.position;
			distance = v.magnitude;

			v.y = 0;
			v *= 0.5f;
			v += target1.transform.position;
			
		}
		
		v.x = Mathf.Clamp(v.x, minCameraPos.x + cameraComponent.orthographicSize*diff, maxCameraPos.x - cameraComponent.orthographicSize*diff);
		v.y = Mathf.Clamp(v.y, minCameraPos.y + cameraComponent.orthographicSize, maxCameraPos.y - cameraComponent.orthographicSize);
		
		tmpVector.x = Mathf.Lerp(transform.position.x, v.x, lerpRate);
		tmpVector.y = Mathf.Lerp(transform.position.y, v.y, lerpRate);
		tmpVector.z = Mathf.Lerp(transform.position.z, v.z, lerpRate);
		
		if(Vector3.Distance(v, tmpVector) < 0.1f)
		{
			tmpVector = v;
		}
		
		transform.position = tmpVector;
	}
}
