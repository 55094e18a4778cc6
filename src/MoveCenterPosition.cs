/*
 * Moves this object, the camera rig, each frame. With two targets it aims at the midpoint of their
 * x and z positions while keeping target1's y. With one target it aims at target1. The aim is then
 * clamped so the orthographic view stays inside cameraPosMin and cameraPosMax. distance is
 * published for other code: the gap between the targets, or singleTargetDistance after
 * RemoveTarget2.
 */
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
	private Vector3 targetPosition;
	private Vector3 nextPosition;

	public void RemoveTarget2()
	{
		RemoveTarget2(10000); // 適当に特大の値
    }
	
	/// <summary>
	/// Drops the second target; d is then reported as distance for as long as only one target
	/// remains.
	/// </summary>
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
		// A rate of 1 makes Lerp return the target directly, so the camera follows without
		// smoothing.
		UpdatePosition(1.0f);
	}

	private void UpdatePosition(float lerpRate)
	{
		var maxCameraPos = cameraPosMax;
		var minCameraPos = cameraPosMin;
		// The horizontal half-width uses a fixed 4:3 ratio. With orthographicSize 5 it is 6.667,
		// so x is clamped to -2.833..2.833 and y to -2..2 within the default bounds.
		var aspectRatio = 1.33333333333333f;
		
		if(target2 == null)
		{
			targetPosition = target1.transform.position;
			distance = singleTargetDistance;
		}
		else
		{
			
			// Example: target1 (0,1,0) and target2 (4,3,0) give distance about 4.47. y is zeroed,
			// the difference is halved to (2,0,0) and target1 is added, giving (2,1,0), so y
			// follows target1 only.
			targetPosition = target2.transform.position - target1.transform.position;
			distance = targetPosition.magnitude;

			targetPosition.y = 0;
			targetPosition *= 0.5f;
			targetPosition += target1.transform.position;
			
		}
		
		targetPosition.x = Mathf.Clamp(targetPosition.x, minCameraPos.x + cameraComponent.orthographicSize*aspectRatio, maxCameraPos.x - cameraComponent.orthographicSize*aspectRatio);
		targetPosition.y = Mathf.Clamp(targetPosition.y, minCameraPos.y + cameraComponent.orthographicSize, maxCameraPos.y - cameraComponent.orthographicSize);
		
		nextPosition.x = Mathf.Lerp(transform.position.x, targetPosition.x, lerpRate);
		nextPosition.y = Mathf.Lerp(transform.position.y, targetPosition.y, lerpRate);
		nextPosition.z = Mathf.Lerp(transform.position.z, targetPosition.z, lerpRate);
		
		// Within 0.1 of the target, the camera snaps exactly onto it.
		if(Vector3.Distance(targetPosition, nextPosition) < 0.1f)
		{
			nextPosition = targetPosition;
		}
		
		transform.position = nextPosition;
	}
}
