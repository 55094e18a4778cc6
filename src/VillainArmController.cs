using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the arm's hinge motor for kDuration seconds each time Swing is called, and plays an
/// optional sound when the swing starts. Start must run first, because it caches the HingeJoint2D
/// that Swing and the timer use. The isSwing flag keeps only one timer running, so a second Swing
/// during a swing does not extend it.
/// </summary>
public class VillainArmController : MonoBehaviour
{
	public GameObject arm;

	public float kDuration = 2.0f;
	private HingeJoint2D armHingeJoint;

	private bool isSwing = false;

	public enum SEType
	{
		kNone,
		kVillain01Voice,
		kVillain05Arm,
	};

	public SEType seType = SEType.kNone;

	private bool isDisable = false;
	public void Disable()
	{
		this.isDisable = true;
	}

	/// <summary>
	/// The motor turns on at once. If a swing is already running, the new coroutine exits at once,
	/// so the swing still ends kDuration after the first call.
	/// </summary>
	public void Swing()
	{
		if (this.isDisable)
		{
			return;
		}
		armHingeJoint.useMotor = true;

		StartCoroutine(WaitSwingStop(kDuration));
	}

	private IEnumerator WaitSwingStop(float second)
	{
		if (this.isSwing == true){
			yield break;
		}

		this.isSwing = true;

		if (this.seType == SEType.kVillain01Voice)
		{
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kVillain01Voice, false);
		}
		else if (this.seType == SEType.kVillain05Arm)
		{
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kVillain05Arm, true);
		}

		yield return new WaitForSeconds(second);

		// If Disable is called during the wait, the coroutine stops here, so the motor keeps
		// running and isSwing stays true.
		if (this.isDisable)
		{
			yield break;
		}

		armHingeJoint.useMotor = false;

		isSwing = false;
	}

	void Start()
	{
		armHingeJoint = arm.GetComponent<HingeJoint2D>();
	}
}
