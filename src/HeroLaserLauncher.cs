/*
 * Runs a laser or jet while the right button is held. A press releases the ground through
 * HeroController, turns on the laser object, its particle effects and a sound. Every physics step
 * then pushes laserLaunchingPad's rigidbody away from laserLaunchTarget with kLaserForce. isLaser
 * makes StartLaser and StopLaser repeatable, so extra presses or a late game-end stop do nothing
 * more.
 */
using UnityEngine;
using System.Collections;

public class HeroLaserLauncher : HeroControlUnit
{
    public enum SEType
    {
        kNone,
        kLaser,
        kJet,
    }

    public float kLaserForce = 150;

    public GameObject laserLaunchTarget;
    public GameObject laserLaunchingPad;
    public GameObject laser;
    public GameObject[] laserEffect;
    private Rigidbody2D laserLaunchingPadRigidbody;
    private bool isLaser;

    public SEType seType;

    override public void RightButtonDown()
    {
        GetComponent<HeroController>().DisconnectGround();
        StartLaser();
    }

    override public void RightButtonUp()
    {
        StopLaser();
    }

    public void RequestGameEndLaserStop()
    {
        // Stops after two seconds. If the laser is already off by then, StopLaser returns at once.
        StartCoroutine(GameEndLaserStop(2.0f));
    }

    private IEnumerator GameEndLaserStop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        StopLaser();
    }

    private void StartLaser()
    {
        if (isLaser) {
            return;
        }

        if (laserEffect.Length > 0) {
            foreach (GameObject o in laserEffect) {
                // Every element must have a ParticleSystem, or this line throws.
                o.GetComponent<ParticleSystem>().Play();
            }
        }
        laser.SetActive(true);

        // kLaser is a one-shot sound and is not stopped. kJet loops until StopLaser ends it. kNone
        // plays nothing.
        if (seType == SEType.kLaser) {
            SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound, SEPlayer.Key.kLaser1);
        } else if (seType == SEType.kJet) {
            SEPlayer.Instance.PlayLoop(SEPlayer.Channel.kHeroLoopSound, SEPlayer.Key.kJet);
        }

        isLaser = true;
    }

    private void StopLaser()
    {
        if (!isLaser) {
            return;
        }

        if (laserEffect.Length > 0) {
            foreach (GameObject o in laserEffect) {
                o.GetComponent<ParticleSystem>().Stop();
            }
        }
        laser.SetActive(false);

        if (seType == SEType.kJet) {
            SEPlayer.Instance.Stop(SEPlayer.Channel.kHeroLoopSound, SEPlayer.Key.kJet);
        }

        isLaser = false;
    }

    private void UpdateLaser()
    {
        if (isLaser && laserLaunchingPadRigidbody) {
            Vector3 forceDir = laserLaunchTarget.transform.position - laserLaunchingPad.transform.position;
            forceDir.Normalize();

            // The force points away from the target. Example: a target one unit to the right of
            // the pad gives a force of (-150, 0).
            laserLaunchingPadRigidbody.AddForce(new Vector2(-forceDir.x * kLaserForce, -forceDir.y * kLaserForce));
        }
    }

    private void Start()
    {
        // If the pad has no Rigidbody2D, UpdateLaser never applies force, but the visuals and
        // sound still work.
        laserLaunchingPadRigidbody = laserLaunchingPad.GetComponent<Rigidbody2D>();
    }

    // 物理ステップごとに推力を加える
    private void FixedUpdate()
    {
        UpdateLaser();
    }
}
