/*
 * Runs a laser attack on a timer. ExecuteLaser waits, optionally plays warm-up particles for the
 * last 1.5 seconds of that wait, then calls StartLaser. StartLaser turns on the beam object, its
 * collider, its particles and a sound picked by seType, and StopLaser undoes this after the
 * duration. isLaserRequest allows only one cycle at a time, isLaser records whether the beam is
 * on, and isDisable blocks new starts. While the beam is on, FixedUpdate pushes the launching pad's
 * rigidbody away from laserLaunchDir as recoil.
 */
using UnityEngine;
using System.Collections;

public class VillainLaserLauncher : MonoBehaviour
{
    public enum SEType
    {
        kNone,
        kLaser,     // レーザー
        kLaser2,    // アイアンマン３のレーザー
        kJet,       // ジェット
    }

    /************************************************************************************************/
    #region INSPECTOR
    public float kLaserReactionForce = 0f;
    public float kLaserDuration = 1f;
    public float kLaserWaitTime = 3f;
    public bool kIsAuto = true;
    public bool kIsPreliminaryActionEffect = true;

    public GameObject laserLaunchDir= null;
    public GameObject laserLaunchingPad = null;
    public GameObject laser = null;
    public GameObject[] laserEffect;
    public GameObject[] preLaserEffect;
    #endregion

    /************************************************************************************************/
    #region VARIABLE
    private Collider2D laserCollider = null;
    private Rigidbody2D laserLaunchingPadRigidbody = null;
    /// <summary>
    /// True from the start of a cycle's wait until the beam has stopped, so overlapping
    /// ExecuteLaser calls exit at once.
    /// </summary>
    private bool isLaserRequest = false;
    private bool isLaser = false;
    private bool isDisable = false;
    public SEType seType = SEType.kNone;
    #endregion

    /************************************************************************************************/
    #region PUBLIC
    public void RequestStartLaser()
    {
        // Each call starts a coroutine, but ExecuteLaser returns at once while a cycle is pending,
        // so repeated calls don't stack.
        StartCoroutine( ExecuteLaser( kLaserWaitTime, kLaserDuration ) );
    }

    public void Disable()
    {
        // StopLaser checks only isLaser, so it still shuts the beam before the flag is set. A
        // cycle already waiting will later reach StartLaser, which returns early, and then clears
        // isLaserRequest as usual.
        StopLaser();

        isDisable = true;
    }
    #endregion

    /************************************************************************************************/
    #region PRIVATE
    private void StartLaser()
    {
        if ( isLaser )
            return;
        if ( isDisable )
            return;

        if ( laserEffect.Length > 0 )
        {
            foreach ( GameObject effect in laserEffect )
                effect.GetComponent<ParticleSystem>().Play();
        }

        laser.SetActive( true );
        laserCollider.enabled = true;

        // kLaser plays a one-shot clip that StopLaser never stops. kLaser2 and kJet loop on the
        // villain loop channel, and StopLaser stops them there.
        if ( seType == SEType.kLaser )
        {
            SEPlayer.Instance.PlayOneShot( SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kLaser2, true );
        }
        else if ( seType == SEType.kLaser2 )
        {
            SEPlayer.Instance.PlayLoop( SEPlayer.Channel.kVillainLoopSound, SEPlayer.Key.kLaser3, true );
        }
        else if ( seType == SEType.kJet )
        {
            SEPlayer.Instance.PlayLoop( SEPlayer.Channel.kVillainLoopSound, SEPlayer.Key.kJet, true );
        }

        isLaser = true;
    }

    private void StopLaser()
    {
        if ( !isLaser )
            return;

        laserCollider.enabled = false;

        if ( laserEffect.Length > 0 )
        {
            foreach ( GameObject effect in laserEffect )
                effect.GetComponent<ParticleSystem>().Stop();
        }

        laser.SetActive( false );

        if ( seType == SEType.kLaser2 )
        {
            SEPlayer.Instance.Stop( SEPlayer.Channel.kVillainLoopSound, SEPlayer.Key.kLaser3 );
        }
        else if ( seType == SEType.kJet )
        {
            SEPlayer.Instance.Stop( SEPlayer.Channel.kVillainLoopSound, SEPlayer.Key.kJet );
        }

        isLaser = false;
    }

    private IEnumerator ExecuteLaser( float waitTime, float duration )
    {
        if ( isLaserRequest )
            yield break;
        isLaserRequest = true;

        if ( preLaserEffect.Length > 0 )
        {
            // Warm-up takes the last 1.5 seconds of the wait. With waitTime 3 the particles start
            // after 1.5 seconds. With waitTime 1 the clamp to 0 starts them at once, and the total
            // wait becomes 1.5.
            float _waitTime = waitTime - 1.5f;
            if ( _waitTime < 0f )
                _waitTime = 0f;

            yield return new WaitForSeconds( _waitTime );

            foreach ( GameObject effect in preLaserEffect )
                effect.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds( 1.5f );
        }
        else
        {
            yield return new WaitForSeconds( waitTime );
        }

        if ( preLaserEffect.Length > 0 )
        {
            foreach ( GameObject effect in preLaserEffect )
                effect.GetComponent<ParticleSystem>().Stop();
        }

        StartLaser();

        yield return new WaitForSeconds( duration );

        // isLaserRequest is cleared in the same step as the beam stops, so in auto mode the next
        // cycle begins on the following physics step.
        StopLaser();

        isLaserRequest = false;
    }
    #endregion

    /************************************************************************************************/
    #region UNITY
    private void Start()
    {
        // The box collider is tried first, then the polygon collider. StartLaser and StopLaser
        // toggle whichever is found without checking it for null.
        laserCollider = laser.GetComponent<BoxCollider2D>();

        if ( laserCollider == null )
            laserCollider = laser.GetComponent<PolygonCollider2D>();

        laserLaunchingPadRigidbody = laserLaunchingPad.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if ( isDisable )
            return;

        // Runs every physics step during the wait too; ExecuteLaser's guard drops all but the first
        // request.
        if ( kIsAuto && !isLaser )
            RequestStartLaser();

        if ( isLaser && laserLaunchingPadRigidbody )
        {
            // The unit vector from pad to laserLaunchDir is negated and scaled by
            // kLaserReactionForce, pushing the pad opposite the beam once per physics step, none
            // while paused, and the default force of 0 gives no recoil.
            Vector3 force = laserLaunchDir.transform.position - laserLaunchingPadRigidbody.transform.position;
            force.Normalize();
            laserLaunchingPadRigidbody.AddForce( new Vector2( -force.x * kLaserReactionForce, -force.y * kLaserReactionForce ), ForceMode2D.Force );
        }
    }
    #endregion
}
