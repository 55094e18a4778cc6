/*
 * Raises a ground hazard and then removes it. SetRoseMovePos changes the target height moveY and
 * the direction isUp over time. FixedUpdate moves the rigidbody at kSpeed units per second until
 * it passes that height relative to startY. The hazard peeks up 1 unit, after a second surges to
 * 4.3 with dust and a sound, sinks back after 1.5 seconds, and 1.5 seconds later destroys its
 * root.
 */
using UnityEngine;
using System.Collections;

public class VillainRose : MonoBehaviour
{
    /************************************************************************************************/
    #region CONSTANT
    private readonly float kSpeed = 32f;
    #endregion

    /************************************************************************************************/
    #region VARIABLE
    private Rigidbody2D myRigidbody = null;
    private float startY = 0f;
    private float moveY = 0f;
    private bool isUp = false;
    #endregion

    /************************************************************************************************/
    #region PRIVATE
    private IEnumerator SetRoseMovePos()
    {
        moveY = 1f;
        isUp = true;

        yield return new WaitForSeconds( 1f );

        moveY = 4.3f;
        Vector3 pos = transform.position;
        // Dust is placed at the final height, startY + 4.3, not at the current position.
        pos.y = startY + moveY;
        CommonEffect.Instance.DustUpEfectInstantiate( pos );
        SEPlayer.Instance.PlayOneShot( SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kHoist, false );

        yield return new WaitForSeconds( 1.5f );

        isUp = false;
        moveY = 0f;

        yield return new WaitForSeconds( 1.5f );

        // The root object is destroyed, so any parent carrying this hazard goes with it.
        GameObject root = transform.root.gameObject;
        Destroy( root );
    }
    #endregion

    /************************************************************************************************/
    #region UNITY
    private void Start()
    {
        startY = transform.position.y;
        myRigidbody = GetComponent<Rigidbody2D>();

        StartCoroutine( SetRoseMovePos() );
    }

    private void FixedUpdate()
    {
        if ( isUp )
        {
            // The check runs before the step, so the hazard can overshoot by one step; at 32 units
            // per second with a 0.02-second step, that is about 0.64 units.
            if ( transform.position.y - startY > moveY )
                return;

            myRigidbody.MovePosition( ( Vector2 )( transform.position + transform.up * Time.deltaTime * kSpeed ) );
        }
        else
        {
            // With moveY at 0 it sinks until at or just below the start height, by up to one step.
            if ( transform.position.y - startY < moveY )
                return;

            myRigidbody.MovePosition( ( Vector2 )( transform.position - transform.up * Time.deltaTime * kSpeed ) );
        }
    }
    #endregion
}
