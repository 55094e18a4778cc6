/*
 * Drives the hero's legs, head and upper arms by changing hinge-joint angle limits and hinge
 * motors, and pushes the body parts with impulses. Start stores each joint's original limits, and
 * every later setting is a scaled copy of those originals, so Start must run before any setter.
 * Start also gives four setters to HeroController as delegates, so that controller can switch the
 * joints to the on-ground or dead setup. A left-button press either straightens the hero, ending
 * in a one-second check that picks on-ground or airborne limits for each leg, or makes the hero
 * jump with looser limits and fixed impulses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ヒーローの挙動の基本を管理するスクリプト.<br/>
/// 移動に関わるパーツのスクリプトを取り付ける.
/// </summary>
public class HeroMoveController : HeroControlUnit
{
	private const float kEnableJumpCheckDistance = 0.6f; // ジャンプ可能かの距離
	private const float kJumpWaitTime = 0.5f; // ジャンプの待機０時間
	private const float kUprightTime = 1f; // 直立に戻る時間
	private const float kMotorSpeed = 300f;
	private const float kMaxMotorTorque = 3000f;
	private const float kCheckAngleMargin = 5f;

	/// <summary>
	/// Each impulse is applied once per jump to its body part as a world-space vector, so a
	/// positive x pushes right and a positive y pushes up.
	/// </summary>
	public Vector2 kJumpHeroUpperBodyForceImpulse = new Vector2(40f, 90f); // [N秒] ジャンプ力（上半身）
	public Vector2 kJumpHeroRightRegForceImpulse = new Vector2(8f, 10f); // [N秒] ジャンプ力（右ヒザ）
	public Vector2 kJumpHeroLeftRegForceImpulse = new Vector2(10f, 8f); // [N秒] ジャンプ力（左ヒザ）
	public Vector2 kJumpHeroHeadForceImpulse = new Vector2(10f, 8f); // [N秒] ジャンプ力（頭）
	/// <summary>
	/// Posture impulse equals the distance to a marker times this value, so a marker 0.5 units away
	/// gives an impulse of 20.
	/// </summary>
	public float kPostureControlForce = 40f; // 姿勢制御力

	/// <summary>
	/// When true, a jump runs both upper-arm motors with the flag set to true; straightening always
	/// runs them with the flag set to false.
	/// </summary>
	public bool kIsWindUpUpperarm = true; // ジャンプ中に腕を振り上げるか

	/// <summary>
	/// Start reads a Rigidbody2D or HingeJoint2D from each of these parts, so each must carry them;
	/// the two upper arms may be left null because every use checks for null first.
	/// </summary>
	public GameObject heroUpperBody;
	public GameObject heroRightThigh;
	public GameObject heroRightCus;
	public GameObject heroRightReg;
	public GameObject heroLeftThigh;
	public GameObject heroLeftCus;
	public GameObject heroLeftReg;
	public GameObject heroRightUpperarm;
	public GameObject heroLeftUpperarm;
	public GameObject heroHead;

	void Start()
	{
		// JointAngleLimits2D is a struct, so the stored limits are copies that later SetHingeLimit
		// calls never change, and every setter can scale from the same baseline.
		heroUpperBodyRigidbody = heroUpperBody.GetComponent<Rigidbody2D>();
		heroRightRegRigidbody = heroRightReg.GetComponent<Rigidbody2D>();
		heroLeftRegRigidbody = heroLeftReg.GetComponent<Rigidbody2D>();
		heroHeadRigidbody = heroHead.GetComponent<Rigidbody2D>();
		heroRightThighHingeLimit = heroRightThigh.GetComponent<HingeJoint2D>().limits;
		heroRightCusHingeLimit = heroRightCus.GetComponent<HingeJoint2D>().limits;
		heroLeftThighHingeLimit = heroLeftThigh.GetComponent<HingeJoint2D>().limits;
		heroLeftCusHingeLimit = heroLeftCus.GetComponent<HingeJoint2D>().limits;
		heroRightRegHingeLimit = heroRightReg.GetComponent<HingeJoint2D>().limits;
		heroLeftRegHingeLimit = heroLeftReg.GetComponent<HingeJoint2D>().limits;
		heroHeadHingeLimit = heroHead.GetComponent<HingeJoint2D>().limits;

		// Registering these methods lets HeroController switch joint ranges without holding a
		// reference to this class.
		GetComponent<HeroController>().setOnGroundHingeLimitsDelegate = SetOnGroundHingeLimits;
		GetComponent<HeroController>().setOnGroundHingeLimitsRightDelegate = SetOnGroundHingeLimitsRight;
		GetComponent<HeroController>().setOnGroundHingeLimitsLeftDelegate = SetOnGroundHingeLimitsLeft;
		GetComponent<HeroController>().setDeadHingeLimitsDelegate = SetDeadHingeLimits;
	}

	/// <summary>
	/// On the ground the thigh range is halved, so original limits of -40..40 become -20..20, and
	/// the Cus and Reg joints are locked at 0.
	/// </summary>
	public void SetOnGroundHingeLimitsRight() // 地面に設置している状態のジョイントの関節可動域制限（右）設定
	{
		GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min / 2, heroRightThighHingeLimit.max / 2);
		GameUtil.SetHingeLimit(heroRightCus, 0f, 0f);
		GameUtil.SetHingeLimit(heroRightReg, 0f, 0f);
	}

	public void SetOnGroundHingeLimitsLeft() // 地面に設置している状態のジョイントの関節可動域制限（左）設定
	{
		GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min / 2, heroLeftThighHingeLimit.max / 2);
		GameUtil.SetHingeLimit(heroLeftCus, 0f, 0f);
		GameUtil.SetHingeLimit(heroLeftReg, 0f, 0f);
	}

	/// <summary>
	/// On the ground this only turns off the arm motors; leg limits are set for each side
	/// separately by the Right and Left versions.
	/// </summary>
	public void SetOnGroundHingeLimits() // 地面に設置している状態のジョイントの関節可動域制限設定
	{
		if (heroRightUpperarm != null)
		{
			GameUtil.UnUseHingeMotor(heroRightUpperarm);
		}
		if (heroLeftUpperarm != null)
		{
			GameUtil.UnUseHingeMotor(heroLeftUpperarm);
		}
	}

	/// <summary>
	/// In the air the thigh and Cus ranges are doubled, so -40..40 becomes -80..80, and the Reg
	/// joint goes back to its original range.
	/// </summary>
	private void SetJumpHingeLimitsRight() // ジャンプ中状態のジョイントの関節可動域制限（右）設定
	{
		GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min * 2, heroRightThighHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroRightCus, heroRightCusHingeLimit.min * 2, heroRightCusHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroRightReg, heroRightRegHingeLimit.min, heroRightRegHingeLimit.max);
	}

	private void SetJumpHingeLimitsLeft() // ジャンプ中状態のジョイントの関節可動域制限（左）設定
	{
		GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min * 2, heroLeftThighHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroLeftCus, heroLeftCusHingeLimit.min * 2, heroLeftCusHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroLeftReg, heroLeftRegHingeLimit.min, heroLeftRegHingeLimit.max);
	}

	private void SetJumpHingeLimits() // ジャンプ中状態のジョイントの関節可動域制限設定
	{
		if (kIsWindUpUpperarm)
		{
			if (heroRightUpperarm != null)
			{
				GameUtil.UseHingeMotor(heroRightUpperarm, kMotorSpeed, kMaxMotorTorque, true);
			}
			if (heroLeftUpperarm != null)
			{
				GameUtil.UseHingeMotor(heroLeftUpperarm, kMotorSpeed, kMaxMotorTorque, true);
			}
		}
	}

	/// <summary>
	/// Straightening returns the thighs to their original range, locks Cus at 0 and holds Reg at
	/// exactly 90 degrees.
	/// </summary>
	private void SetJumpUprightHingeLimits() // ジャンプ中状態で体が直立に戻る時のジョイントの関節可動域制限設定
	{
		GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min, heroRightThighHingeLimit.max);
		GameUtil.SetHingeLimit(heroRightCus, 0f, 0f);
		GameUtil.SetHingeLimit(heroRightReg, 90f, 90f);
		GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min, heroLeftThighHingeLimit.max);
		GameUtil.SetHingeLimit(heroLeftCus, 0f, 0f);
		GameUtil.SetHingeLimit(heroLeftReg, 90f, 90f);
		if (heroRightUpperarm != null)
		{
			GameUtil.UseHingeMotor(heroRightUpperarm, kMotorSpeed, kMaxMotorTorque, false);
		}
		if (heroLeftUpperarm != null)
		{
			GameUtil.UseHingeMotor(heroLeftUpperarm, kMotorSpeed, kMaxMotorTorque, false);
		}
	}

	/// <summary>
	/// The dead state uses the airborne leg ranges on both sides and gives the head a symmetric
	/// range of three times its original max, so a max of 20 becomes -60..60.
	/// </summary>
	public void SetDeadHingeLimits() // 死亡状態のジョイントの関節可動域制限設定
	{
		GameUtil.SetHingeLimit(heroRightThigh, heroRightThighHingeLimit.min * 2, heroRightThighHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroRightCus, heroRightCusHingeLimit.min * 2, heroRightCusHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroRightReg, heroRightRegHingeLimit.min, heroRightRegHingeLimit.max);
		GameUtil.SetHingeLimit(heroLeftThigh, heroLeftThighHingeLimit.min * 2, heroLeftThighHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroLeftCus, heroLeftCusHingeLimit.min * 2, heroLeftCusHingeLimit.max * 2);
		GameUtil.SetHingeLimit(heroLeftReg, heroLeftRegHingeLimit.min, heroLeftRegHingeLimit.max);
		GameUtil.SetHingeLimit(heroHead, -heroHeadHingeLimit.max * 3, heroHeadHingeLimit.max * 3);
		if (heroRightUpperarm != null)
		{
			GameUtil.UnUseHingeMotor(heroRightUpperarm);
		}
		if (heroLeftUpperarm != null)
		{
			GameUtil.UnUseHingeMotor(heroLeftUpperarm);
		}
	}

	public override void LeftButtonDown() // ジャンプボタンを押下した時
	{
		// The sound plays on every press, whichever branch runs after it.
		SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kWindNoise);
		// When IsEnableJump returns false the hero straightens; otherwise the hero jumps.
		if (!GetComponent<HeroController>().IsEnableJump()) // 地面に設置している場合
		{
			SetJumpUprightHingeLimits();
			StartCoroutine(CheckUprightFinish(kUprightTime));
			// 姿勢制御（頭）
			float headSpeed = heroHeadRigidbody.velocity.magnitude;
			// A part moving at speed 10 or more gets no posture impulse; slower parts are pushed
			// toward their marker in proportion to their distance from it.
			if (headSpeed < 10f)
			{
				Vector3 headTarget = headPostureControl.transform.position - heroHead.transform.position;
				heroHeadRigidbody.AddForce(headTarget * kPostureControlForce, ForceMode2D.Impulse);
			}
			// 姿勢制御（左足）
			float leftRegSpeed = heroLeftRegRigidbody.velocity.magnitude;
			if (leftRegSpeed < 10f)
			{
				Vector3 leftRegTarget = leftRegPostureControl.transform.position - heroLeftReg.transform.position;
				heroLeftRegRigidbody.AddForce(leftRegTarget * kPostureControlForce, ForceMode2D.Impulse);
			}
			// 姿勢制御（右足）
			float rightRegSpeed = heroRightRegRigidbody.velocity.magnitude;
			if (rightRegSpeed < 10f)
			{
				Vector3 rightRegTarget = rightRegPostureControl.transform.position - heroRightReg.transform.position;
				heroRightRegRigidbody.AddForce(rightRegTarget * kPostureControlForce, ForceMode2D.Impulse);
			}
		}
		else // 空中で回避している場合
		{
			// The limits are loosened and the ground link is broken before the impulses are
			// applied, so the legs can swing freely as the hero leaves the ground.
			SetJumpHingeLimits();
			SetJumpHingeLimitsRight();
			SetJumpHingeLimitsLeft();
			GetComponent<HeroController>().DisconnectGround();
			heroUpperBodyRigidbody.AddForce(kJumpHeroUpperBodyForceImpulse, ForceMode2D.Impulse);
			heroRightRegRigidbody.AddForce(kJumpHeroRightRegForceImpulse, ForceMode2D.Impulse);
			heroLeftRegRigidbody.AddForce(kJumpHeroLeftRegForceImpulse, ForceMode2D.Impulse);
			heroHeadRigidbody.AddForce(kJumpHeroHeadForceImpulse, ForceMode2D.Impulse);
		}
	}

	/// <summary>
	/// While a check is pending, later presses end here at once. Those presses still reapply the
	/// upright limits and posture impulses, but only the first press's check runs.
	/// </summary>
	private IEnumerator CheckUprightFinish(float second) // 立ち直り完了を確認する
	{
		if (isCheckUprightFinish)
		{
			yield break;
		}
		isCheckUprightFinish = true;
		yield return new WaitForSeconds(second);
		// After the wait, each leg gets on-ground limits if it is touching the ground and airborne
		// limits if it is not.
		if (GetComponent<HeroController>().IsOnGroundRight()) // 立ち直り後に右足が地面に設置しているか
		{
			SetOnGroundHingeLimitsRight();
		}
		else // 立ち直り中に右足が地面に離れていたら
		{
			SetJumpHingeLimitsRight();
		}
		if (GetComponent<HeroController>().IsOnGroundLeft()) // 立ち直り後に左足が地面に設置しているか
		{
			SetOnGroundHingeLimitsLeft();
		}
		else // 立ち直り中に左足が地面に離れていたら
		{
			SetJumpHingeLimitsLeft();
		}
		isCheckUprightFinish = false;
	}

	/// <summary>
	/// This flag is shared between presses and blocks overlapping upright checks; it is cleared
	/// only when a check finishes.
	/// </summary>
	private bool isCheckUprightFinish;
	/// <summary>
	/// The posture markers are the points that the head and feet are pushed toward while
	/// straightening.
	/// </summary>
	public GameObject headPostureControl;
	public GameObject leftRegPostureControl;
	public GameObject rightRegPostureControl;
	private Rigidbody2D heroUpperBodyRigidbody;
	private Rigidbody2D heroRightRegRigidbody;
	private Rigidbody2D heroLeftRegRigidbody;
	private Rigidbody2D heroHeadRigidbody;

	private JointAngleLimits2D heroRightThighHingeLimit;
	private JointAngleLimits2D heroRightCusHingeLimit;
	private JointAngleLimits2D heroLeftThighHingeLimit;
	private JointAngleLimits2D heroLeftCusHingeLimit;
	private JointAngleLimits2D heroRightRegHingeLimit;
	private JointAngleLimits2D heroLeftRegHingeLimit;
	private JointAngleLimits2D heroHeadHingeLimit;
}
