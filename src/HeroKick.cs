/*
 * While the right button is held, the left leg is pinned in a fixed bent pose with its hinge
 * motors on, and every physics step pushes the right foot's rigidbody down and forward. Releasing
 * the button restores the left leg's authored limits and turns its motors off.
 */
using UnityEngine;

public class HeroKick : HeroControlUnit
{
    private const float kMotorSpeed = 300.0f;
    private const float kMaxMotorTorque = 3000f;

    private const float kKickForce = 100;

    public GameObject heroRightThigh;
    public GameObject heroRightCus;
    public GameObject heroRightReg;

    public GameObject heroLeftThigh;
    public GameObject heroLeftCus;
    public GameObject heroLeftReg;

    private JointAngleLimits2D heroLeftThighHingeLimit;
    private JointAngleLimits2D heroLeftCusHingeLimit;
    private JointAngleLimits2D heroLeftRegHingeLimit;

    /// <summary>
    /// Normalized to about (0.707, -0.707), then scaled by kKickForce, giving roughly (70.7,
    /// -70.7).
    /// </summary>
    private Vector3 kKickDir = new Vector3(1, -1, 0);

    private bool isKick;

    override public void RightButtonDown()
    {
        // min equal to max pins the thigh at -45, the lower leg at 90 and the foot at 0.
        GameUtil.SetHingeLimit(heroLeftThigh, -45, -45);
        GameUtil.SetHingeLimit(heroLeftCus, 90, 90);
        GameUtil.SetHingeLimit(heroLeftReg, 0, 0);

        GameUtil.UseHingeMotor(heroLeftThigh, kMotorSpeed, kMaxMotorTorque, true);
        GameUtil.UseHingeMotor(heroLeftCus, kMotorSpeed, kMaxMotorTorque, true);
        GameUtil.UseHingeMotor(heroLeftReg, kMotorSpeed, kMaxMotorTorque, true);

        isKick = true;
    }

    override public void RightButtonUp()
    {
        GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min, heroLeftThighHingeLimit.max);
        GameUtil.SetHingeLimit(heroLeftCus, heroLeftCusHingeLimit.min, heroLeftCusHingeLimit.max);
        GameUtil.SetHingeLimit(heroLeftReg, heroLeftRegHingeLimit.min, heroLeftRegHingeLimit.max);

        GameUtil.UnUseHingeMotor(heroLeftThigh);
        GameUtil.UnUseHingeMotor(heroLeftCus);
        GameUtil.UnUseHingeMotor(heroLeftReg);

        isKick = false;
    }

    private void Start ()
    {
        // These limits are captured before any press, so RightButtonUp can restore the authored
        // ranges.
        heroLeftThighHingeLimit = heroLeftThigh.GetComponent<HingeJoint2D>().limits;
        heroLeftCusHingeLimit = heroLeftCus.GetComponent<HingeJoint2D>().limits;
        heroLeftRegHingeLimit = heroLeftReg.GetComponent<HingeJoint2D>().limits;
    }
	
	// 物理ステップごとに蹴る力を加える
	private void FixedUpdate ()
    {
        if (isKick) {
            Vector3 kickForceNormalize = kKickDir;
            kickForceNormalize.z = 0;
            kickForceNormalize.Normalize();
            Vector2 kickForce = kickForceNormalize * kKickForce;
            // Uses the default ForceMode2D.Force, so the push is continuous and applied once per
            // physics step while the button is held.
            heroRightReg.GetComponent<Rigidbody2D>().AddForce(kickForce);
        }
    }
}
