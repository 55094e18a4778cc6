/*
 * Moves a set of hinged arms back and forth between a swing phase and a wind-up (store) phase,
 * driven from Update. When isActionFinished is true, Update starts one timer coroutine. That
 * coroutine clears the flag at once, so no second timer can start. After its delay it runs Swing
 * or Store and sets the flag again. isSwing picks which phase comes next. With kIsInitalSwing set,
 * the first frame swings at once, then waits kStoreWaitTime before winding up. Disable stops
 * Update and both phase methods. A timer that is already running still finishes, but its action
 * returns early.
 */
using System.Collections;
using UnityEngine;

public class VillainArmSwing : MonoBehaviour
{
	private const float kCheckAngleMargin = 10f;
	public Vector3 kEffectOffset;
	public float kSwingWaitTime = 3.0f;
	public float kStoreWaitTime = 3.0f;

	public bool kReverse = false;
	public float kMotorSpeed = 600f;
	public float kMaxMotorTorque = 1000f;

	public float kWindUpMotorSpeed = 300f;
	public float kWindUpMaxMotorTorque = 600f;

	public bool kIsInitalSwing = true;

	/// <summary>
	/// Every arm is driven with the same motor settings; Swing and Store loop over the whole array.
	/// </summary>
	public GameObject[] arms;

	public GameObject effect = null;

	private bool isSwing = false;

	private bool isDisable = false;

	private bool isActionFinished;

	public enum SEType
	{
		kNone,
		kVillain03Arm
	}

	public SEType seType = SEType.kNone;

	public void Disable()
	{
		this.isDisable = true;
	}

	void Swing()
	{
		if (this.isDisable)
		{
			return;
		}

		foreach (var arm in arms)
		{
			GameUtil.UseHingeMotor(arm, kMotorSpeed, kMaxMotorTorque, false);
		}

		isSwing = true;

		if (this.effect)
		{
			// The effect is placed in world space at this object's position plus kEffectOffset. It
			// is not parented, so it does not follow the arms.
			GameObject effectObj = Instantiate(effect) as GameObject;
			effectObj.transform.position = this.transform.position + kEffectOffset;
		}

		if (this.seType == SEType.kVillain03Arm)
		{
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kVillain03Arm, true);
		}
	}
	
	IEnumerator WaitSwing(float second)
	{
		isActionFinished = false;
		yield return new WaitForSeconds(second);
		Swing();
		isActionFinished = true;
	}

	void Store()
	{
		if (this.isDisable)
		{
			return;
		}

		foreach (var arm in arms)
		{
			// Winding up uses the slower kWindUp speed and torque and passes true instead of
			// false, unlike Swing.
			GameUtil.UseHingeMotor(arm, kWindUpMotorSpeed, kWindUpMaxMotorTorque, true);
		}
		isSwing = false;
	}

	IEnumerator WaitStore(float second)
	{
		isActionFinished = false;
		yield return new WaitForSeconds(second);
		Store();
		isActionFinished = true;
	}

	void Start()
	{
		isActionFinished = true;
	}

	void Update()
	{
		if (this.isDisable)
		{
			return;
		}

		// This runs on the first frame only. Because Swing sets isSwing, the same frame's check
		// below schedules a Store rather than another Swing.
		if (kIsInitalSwing)
		{
			Swing();
			kIsInitalSwing = false;
		}

		if (isActionFinished)
		{
			if (isSwing == true)
			{
				StartCoroutine(WaitStore(kStoreWaitTime));
			}
			else
			{
				StartCoroutine(WaitSwing(kSwingWaitTime));
			}
		}
	}
}
