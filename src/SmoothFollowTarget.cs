/*
 * Moves this object toward the target's position plus offset. Start and the first Update jump
 * straight there, and afterwards LateUpdate covers half the remaining distance each frame,
 * skipping the move when the goal is within kPositionMargin.
 */
using UnityEngine;

//	SmoothFollow
//	
//	The camera follows a target, but with a smooth lag.

public class SmoothFollowTarget : MonoBehaviour
{
	public Transform target;
    private Vector3 oldPosition;
    private bool fixedPosition = false;

    public Vector3 offset = new Vector3(0.0f, 7.5f, 0); // positionのlateupdateの際に加算するoffset値
    public float kPositionMargin = 0.1f;
    private float kLerpRate = 0.5f;
    
    void Start()
    {
        oldPosition = transform.position;
        UpdatePosition( 1.0f );

        this.fixedPosition = true;
    }

    private void UpdatePosition(float lerpRate)
    {
        var newPosition = target.position + offset;

        var deltaPosition = newPosition - oldPosition;
        float magnitude = deltaPosition.magnitude;
        
        if( magnitude > kPositionMargin )
        {
            // With a rate of 0.5, an object at y 0 and a goal at y 10 moves to 5, then 7.5, then
            // 8.75 on later frames.
            transform.position = Vector3.Lerp(transform.position, newPosition, lerpRate);
        }

        oldPosition = transform.position;
    }   

    void Update()
    {
        if( fixedPosition )
        {
            UpdatePosition( 1.0f );
            fixedPosition = false;
        }
    }

	void LateUpdate ()
	{
        UpdatePosition( kLerpRate );
	}
}
