/*
 * Fires missiles at the hero on a fixed cycle. WaitShotMissile loops for the object's lifetime: it
 * waits, copies the hero's position into targetPoint, drops a lock-on mark there, waits half a
 * second more and starts ShotMissile. ShotMissile spawns the missile at the launching pad aimed at
 * targetPoint, kicks the pad backwards, spawns a jet effect at the muffler and plays the launcher
 * sound. While disabled the loop keeps tracking the hero but skips the mark and shot, so Enable
 * resumes on the next cycle.
 */
using UnityEngine;
using System.Collections;

public class VillainMissileShooter : MonoBehaviour
{
    public enum SEType
    {
        kNone,
        kLauncher,  // ランチャー
    }

    /************************************************************************************************/
    #region INSPECTOR
    public VillainController villainController;

    public float kWaitTime = 3f;

    public GameObject missile = null;
    public GameObject rockOnMark = null;

    public GameObject missileLaunchDir = null;
    public GameObject missileLaunchingPad = null;
    public float kMissileReactionForce = 100f;

    public GameObject muffler = null;
    public GameObject jetEffect = null;
    #endregion

    /************************************************************************************************/
    #region VARIABLE
    [HideInInspector]
    public Vector3 targetPoint = Vector3.zero;

    private bool isDisable = false;
    private Rigidbody2D missileLaunchingPadRigidbody = null;
    public SEType seType = SEType.kNone;
    #endregion

    /************************************************************************************************/
    #region PUBLIC
    public void Disable()
    {
        isDisable = true;
    }

    public void Enable()
    {
        isDisable = false;
    }
    #endregion

    /************************************************************************************************/
    #region PRIVATE
    private IEnumerator ShotMissile()
    {
        if ( isDisable )
            yield break;

        GameObject _missile = Instantiate( missile ) as GameObject;
        _missile.transform.position = missileLaunchingPad.transform.position;
        GameUtil.LookAt2D(_missile.transform, targetPoint, Vector2.left);
        // Vector3 is a value type, so the missile keeps this cycle's target even after later
        // cycles move targetPoint.
        _missile.GetComponent<Missile>().targetPoint = targetPoint;

        if ( missileLaunchingPadRigidbody )
        {
            Vector3 force = missileLaunchDir.transform.position - missileLaunchingPadRigidbody.transform.position;
            force.Normalize();
            // A single impulse per shot, unlike the laser's force per physics step; the unit direction is
            // scaled by kMissileReactionForce (default 100).
            missileLaunchingPadRigidbody.AddForce( new Vector2( -force.x * kMissileReactionForce, -force.y * kMissileReactionForce ), ForceMode2D.Impulse );
        }

        if ( jetEffect )
        {
            GameObject _effect = Instantiate( jetEffect ) as GameObject;
            _effect.transform.position = muffler.transform.position;
            // The prefab's own angles are read before the rotation is overwritten, then reapplied
            // on top of the muffler's rotation.
            Vector3 angle = _effect.transform.eulerAngles;
            _effect.transform.rotation = muffler.transform.rotation;
            _effect.transform.Rotate( angle );
        }

        if ( seType == SEType.kLauncher )
        {
            SEPlayer.Instance.PlayOneShot( SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kLauncher, true );
        }
    }

    private IEnumerator WaitShotMissile( float second )
    {
        // With kWaitTime 3, wait1 is 2.5 seconds and wait2 0.5, giving one shot every 3 seconds
        // while enabled; both objects are reused on every loop.
        WaitForSeconds wait1 = new WaitForSeconds( second - 0.5f );
        WaitForSeconds wait2 = new WaitForSeconds( 0.5f );

        while (true)
        {
            yield return wait1;

            targetPoint = villainController.hero.transform.position;
            // z is zeroed so the mark and the missile stay on the 2D plane.
            targetPoint.z = 0;

            if ( isDisable == false )
            {
                GameObject _rockOnMark = GameObject.Instantiate( rockOnMark ) as GameObject;
                _rockOnMark.transform.position = targetPoint;

                // If Disable is called during this half second, ShotMissile still starts but
                // returns before spawning anything.
                yield return wait2;

                StartCoroutine( ShotMissile() );
            }
        }
    }
    #endregion

    /************************************************************************************************/
    #region UNITY
    private void Start()
    {
        missileLaunchingPadRigidbody = missileLaunchingPad.GetComponent<Rigidbody2D>();

        StartCoroutine( WaitShotMissile( kWaitTime ) );
    }
    #endregion
}
