/*
 * Handles the hero's jump and getting up on the left button, and supplies the hinge-limit presets
 * HeroController calls on contact and death. Start caches rigidbodies and each joint's authored
 * limits, then registers four methods into HeroController's delegates. Later presets are scaled
 * from those cached limits: halved for a grounded foot, doubled or tripled when dead. If
 * HeroController reports jump unavailable, a press poses the body upright and pushes parts toward
 * posture targets, and one second later CheckUprightFinish restores grounded or free limits for
 * each foot. Otherwise the press releases the ground and launches the body with fixed impulses.
 */
using UnityEngine;
using System.Collections;

public class HeroFaceDownMoveController : HeroControlUnit
{
    private const float kEnableJumpCheckDistance = 0.6f;
    private const float kJumpWaitTime = 0.5f;
    private const float kUprightTime = 1.0f;
    /// <summary>
    /// Motor speed and torque passed to GameUtil for the upper-arm hinges.
    /// </summary>
    private const float kMotorSpeed = 300.0f;
    private const float kMaxMotorTorque = 3000f;
    private const float kCheckAngleMargin = 5.0f;

    public GameObject heroUpperBody;
    public GameObject heroRightThigh;
    public GameObject heroRightCus;
    public GameObject heroLeftThigh;
    public GameObject heroLeftCus;
    public GameObject heroRightUpperarm;
    public GameObject heroLeftUpperarm;
    public GameObject heroHead;
    /// <summary>
    /// Target objects that the head and both lower legs are pulled toward while getting up.
    /// </summary>
    public GameObject headPostureControl;
    public GameObject leftRegPostureControl;
    public GameObject rightRegPostureControl;



    private Rigidbody2D heroUpperBodyRigidbody;
    private Rigidbody2D heroRightCusRigidbody;
    private Rigidbody2D heroLeftCusRigidbody;
    private Rigidbody2D heroHeadRigidbody;

    /// <summary>
    /// Copies of the limits as authored, taken in Start. JointAngleLimits2D is a struct, so later
    /// SetHingeLimit calls leave these untouched.
    /// </summary>
    private JointAngleLimits2D heroUpperBodyHingeLimit;
    private JointAngleLimits2D heroRightThighHingeLimit;
    private JointAngleLimits2D heroRightCusHingeLimit;
    private JointAngleLimits2D heroLeftThighHingeLimit;
    private JointAngleLimits2D heroLeftCusHingeLimit;
    private JointAngleLimits2D heroHeadHingeLimit;

    /// <summary>
    /// Scales the get-up impulse by distance. Example: a target 0.5 units away gives an impulse of
    /// 10.
    /// </summary>
    public float kPostureControlForce = 20.0f;

    /// <summary>
    /// Fixed world-space jump impulses, applied once per jump to each part.
    /// </summary>
    private Vector2 kJumpHeroUpperBodyForceImpulse = new Vector2(40, 90);
    private Vector2 kJumpHeroRightCusForceImpulse = new Vector2(8, 10);
    private Vector2 kJumpHeroLeftCusForceImpulse = new Vector2(10, 8);
    private Vector2 kJumpHeroHeadForceImpulse = new Vector2(10, 8);

    /// <summary>
    /// Stops a second upright check from starting while one is waiting.
    /// </summary>
    private bool isCheckUprightFinish;

    public void SetOnGroundHingeLimitsRight()
    {
        // Halves the thigh range and locks the lower leg straight. Example: an authored range of
        // -60..40 becomes -30..20.
        GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min/2, heroRightThighHingeLimit.max/2);
        GameUtil.SetHingeLimit(heroRightCus, 0, 0);
    }

    public void SetOnGroundHingeLimitsLeft()
    {
        GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min/2, heroLeftThighHingeLimit.max/2);
        GameUtil.SetHingeLimit(heroLeftCus, 0, 0);
    }

    /// <summary>
    /// Applied on any accepted contact: arm motors off, upper body back to its authored range, head
    /// made symmetric. Example: a head max of 30 gives -30..30 whatever the authored min.
    /// </summary>
    public void SetOnGroundHingeLimits()
    {
        if (heroRightUpperarm) {
            GameUtil.UnUseHingeMotor(heroRightUpperarm);
        }
        if (heroLeftUpperarm) {
            GameUtil.UnUseHingeMotor(heroLeftUpperarm);
        }

        GameUtil.SetHingeLimit(heroUpperBody, heroUpperBodyHingeLimit.min, heroUpperBodyHingeLimit.max);

        GameUtil.SetHingeLimit(heroHead, -heroHeadHingeLimit.max, heroHeadHingeLimit.max);
    }

    /// <summary>
    /// Restores the full authored range of this leg.
    /// </summary>
    private void SetJumpHingeLimitsRight()
    {
        GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min, heroRightThighHingeLimit.max);
        GameUtil.SetHingeLimit(heroRightCus, heroRightCusHingeLimit.min, heroRightCusHingeLimit.max);
    }

    private void SetJumpHingeLimitsLeft()
    {
        GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min, heroLeftThighHingeLimit.max);
        GameUtil.SetHingeLimit(heroLeftCus, heroLeftCusHingeLimit.min, heroLeftCusHingeLimit.max);
    }

    /// <summary>
    /// Turns on only the arm motors. The last argument is true here, while the upright pose passes
    /// false.
    /// </summary>
    private void SetJumpHingeLimits()
    {
        if (heroRightUpperarm) {
            GameUtil.UseHingeMotor(heroRightUpperarm, kMotorSpeed, kMaxMotorTorque, true);
        }
        if (heroLeftUpperarm) {
            GameUtil.UseHingeMotor(heroLeftUpperarm, kMotorSpeed, kMaxMotorTorque, true);
        }
    }

    /// <summary>
    /// min equal to max pins each joint at one angle, holding the body in a fixed crouch while it
    /// is pushed up.
    /// </summary>
    private void SetJumpUprightHingeLimits()
    {
        // 起き上がる前に体の状態を変更
        GameUtil.SetHingeLimit(heroUpperBody, 30.0f, 30.0f);

        GameUtil.SetHingeLimit(heroRightThigh, -20.0f, -20.0f);
        GameUtil.SetHingeLimit(heroRightCus, 30.0f, 30.0f);

        GameUtil.SetHingeLimit(heroLeftThigh, -20.0f, -20.0f);
        GameUtil.SetHingeLimit(heroLeftCus, 30.0f, 30.0f);

        GameUtil.SetHingeLimit(heroHead, 40.0f, 40.0f);

        if (heroRightUpperarm) {
            GameUtil.UseHingeMotor(heroRightUpperarm, kMotorSpeed, kMaxMotorTorque, false);
        }
        if (heroLeftUpperarm) {
            GameUtil.UseHingeMotor(heroLeftUpperarm, kMotorSpeed, kMaxMotorTorque, false);
        }
    }

    /// <summary>
    /// Loosens the body. Example: a thigh range of -60..40 becomes -120..80, and the head allows
    /// three times its max either way.
    /// </summary>
    public void SetDeadHingeLimits()
    {
        GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min * 2, heroRightThighHingeLimit.max * 2);
        GameUtil.SetHingeLimit(heroRightCus, heroRightCusHingeLimit.min * 2, heroRightCusHingeLimit.max * 2);

        GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min * 2, heroLeftThighHingeLimit.max * 2);
        GameUtil.SetHingeLimit(heroLeftCus, heroLeftCusHingeLimit.min * 2, heroLeftCusHingeLimit.max * 2);

        GameUtil.SetHingeLimit(heroHead, -heroHeadHingeLimit.max * 3, heroHeadHingeLimit.max * 3);

        if (heroRightUpperarm) {
            GameUtil.UnUseHingeMotor(heroRightUpperarm);
        }
        if (heroLeftUpperarm) {
            GameUtil.UnUseHingeMotor(heroLeftUpperarm);
        }
    }

    override public void LeftButtonDown()
    {
        // The sound plays on every press, in both branches.
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kWindNoise);
        // HeroController must sit on the same GameObject, and its delegates must already be
        // assigned.
        if (!GetComponent<HeroController>().IsEnableJump()) {

            SetJumpUprightHingeLimits();
            // A press within one second of the last one does not restart the timer, because the
            // coroutine exits at once. The pose and pushes are still applied again.
            StartCoroutine(CheckUprightFinish(kUprightTime));

            float headRB2DVelocity = heroHeadRigidbody.velocity.magnitude;
            // Parts already moving at 8 units per second or more get no extra push.
            if (headRB2DVelocity < 8) {
                Vector3 v = headPostureControl.transform.position - heroHead.transform.position;
                // The Vector3 becomes a Vector2, dropping z. Example: a target 0.3 units above the
                // head gives an impulse of (0, 6).
                heroHeadRigidbody.AddForce(v * kPostureControlForce, ForceMode2D.Impulse);
            }

            float leftCusRB2DVelocity = heroLeftCusRigidbody.velocity.magnitude;
            if (leftCusRB2DVelocity < 8) {
                Vector3 v = leftRegPostureControl.transform.position - heroLeftCus.transform.position;
                heroLeftCusRigidbody.AddForce(v * kPostureControlForce, ForceMode2D.Impulse);
            }

            float rightCusRB2DVelocity = heroRightCusRigidbody.velocity.magnitude;
            if (rightCusRB2DVelocity < 8) {
                Vector3 v = rightRegPostureControl.transform.position - heroRightCus.transform.position;
                heroRightCusRigidbody.AddForce(v * kPostureControlForce, ForceMode2D.Impulse);
            }
        } else {
            // Limits are opened before the joints go. DisconnectGround then destroys the foot
            // joints and opens the no-reconnect window, so the impulses below are not stopped by
            // an immediate reattach.
            SetJumpHingeLimits();

            SetJumpHingeLimitsRight();
            SetJumpHingeLimitsLeft();

            GetComponent<HeroController>().DisconnectGround();

            heroUpperBodyRigidbody.AddForce(kJumpHeroUpperBodyForceImpulse, ForceMode2D.Impulse);
            heroRightCusRigidbody.AddForce(kJumpHeroRightCusForceImpulse, ForceMode2D.Impulse);
            heroLeftCusRigidbody.AddForce(kJumpHeroLeftCusForceImpulse, ForceMode2D.Impulse);
            heroHeadRigidbody.AddForce(kJumpHeroHeadForceImpulse, ForceMode2D.Impulse);
        }
    }

    private IEnumerator CheckUprightFinish(float second)
    {
        if (isCheckUprightFinish) {
            yield break;
        }

        isCheckUprightFinish = true;
        yield return new WaitForSeconds(second);

        SetJumpHingeLimits();

        // Grounded state is read after the wait, so each foot gets limits that match where it is
        // by then.
        if (GetComponent<HeroController>().IsOnGroundRight()) {
            SetOnGroundHingeLimitsRight();
        } else {
            SetJumpHingeLimitsRight();
        }

        if (GetComponent<HeroController>().IsOnGroundLeft()) {
            SetOnGroundHingeLimitsLeft();
        } else {
            SetJumpHingeLimitsLeft();
        }

        // Cleared last, so the next press can start a new check.
        isCheckUprightFinish = false;
    }

    // Use this for initialization
    private void Start ()
    {
        heroUpperBodyRigidbody = heroUpperBody.GetComponent<Rigidbody2D>();
        heroRightCusRigidbody = heroRightCus.GetComponent<Rigidbody2D>();
        heroLeftCusRigidbody = heroLeftCus.GetComponent<Rigidbody2D>();
        heroHeadRigidbody = heroHead.GetComponent<Rigidbody2D>();

        // Each of these objects must have a HingeJoint2D. The limits are read here, before any
        // preset changes them.
        heroUpperBodyHingeLimit = heroUpperBody.GetComponent<HingeJoint2D>().limits;
        heroRightThighHingeLimit = heroRightThigh.GetComponent<HingeJoint2D>().limits;
        heroRightCusHingeLimit = heroRightCus.GetComponent<HingeJoint2D>().limits;
        heroLeftThighHingeLimit = heroLeftThigh.GetComponent<HingeJoint2D>().limits;
        heroLeftCusHingeLimit = heroLeftCus.GetComponent<HingeJoint2D>().limits;
        heroHeadHingeLimit = heroHead.GetComponent<HingeJoint2D>().limits;

        // Until these assignments run, HeroController's delegate calls would throw.
        GetComponent<HeroController>().setOnGroundHingeLimitsDelegate = SetOnGroundHingeLimits;
        GetComponent<HeroController>().setOnGroundHingeLimitsRightDelegate = SetOnGroundHingeLimitsRight;
        GetComponent<HeroController>().setOnGroundHingeLimitsLeftDelegate = SetOnGroundHingeLimitsLeft;
        GetComponent<HeroController>().setDeadHingeLimitsDelegate = SetDeadHingeLimits;
	}
}
