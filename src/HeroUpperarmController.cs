/*
 * Upper-arm hinges hold a wind-up motor from Start on. Update runs that motor again whenever an
 * arm reaches the angle CheckHingeAngle reports as 1, or -1 when kReverse is set. With kIsRemit,
 * Update also turns the motor off at the opposite result. A right-button press runs the swing
 * motor on every arm only on presses after the count passes actionDiray, then resets the count and
 * plays the chosen sound.
 */
using UnityEngine;

public class HeroUpperarmController : HeroControlUnit
{
	public enum SEType
	{
		kNone, // 無し
		kSwing, // スイング
		kHero07Swing, // ヒーロー07のルート
		kHero09Swing, // ヒーロー09の蹴るコマンド
	}

	private const float kCheckAngleMargin = 5f;

	public float kMotorSpeed = 300f; // モーターが回転する速度（数値を大きくするとよく回る）
	public float kMaxMotorTorque = 600f; // モーターが回転できる最大推進力（処理落ちしそうなぐらい適当に大きめに設定）

	public float kWindUpMotorSpeed = 300f; // モーターが回転する速度（振り上がる時、数値を大きくするとよく回る）
	public float kWindUpMaxMotorTorque = 600f; // モーターが回転できる最大推進力（振り上がる時、処理落ちしそうなぐらい適当に大きめに設定）

	public int actionDiray; // 動作に反映までの時間
	public int actionDirayShift; // 攻撃によるぶれ防止用のズラし時間
	public bool kReverse; // 逆回転させるか
	public bool kIsRemit; // 振り上がる時に動作を抑制するか
	public SEType seType = SEType.kNone; // SEタイプ
	public GameObject[] arms;

	private int actionCount;

	void Start()
	{
		// Starting the count at actionDirayShift offsets when this unit fires, so units that share
		// a button can swing on different presses.
		actionCount = actionDirayShift;
		foreach (GameObject arm in arms)
		{
			GameUtil.UseHingeMotor(arm, kWindUpMotorSpeed, kWindUpMaxMotorTorque, true);
		}
	}

	void Update()
	{
		foreach (GameObject arm in arms)
		{
			// By default this catches the swing's end (a forward motor at its upper limit) and winds
			// the arm back up; with kReverse it catches the wind-up end and keeps the arm held there.
			if (GameUtil.CheckHingeAngle(arm, kCheckAngleMargin) == (kReverse ? -1 : 1))
			{
				GameUtil.UseHingeMotor(arm, kWindUpMotorSpeed, kWindUpMaxMotorTorque, true);
			}
		}
		// This second pass runs after the first one, so within the same frame it can turn off a
		// motor the first pass left running.
		if (kIsRemit) foreach (GameObject arm in arms)
		{
			if (GameUtil.CheckHingeAngle(arm, kCheckAngleMargin) == (kReverse ? 1 : -1))
			{
				GameUtil.UnUseHingeMotor(arm);
			}
		}
	}

	public override void RightButtonDown()
	{
		GetComponent<HeroController>().DisconnectGround();
		actionCount++;
		if (actionDiray < actionCount)
		{
			foreach (GameObject arm in arms)
			{
				// Calling without the wind-up flag runs the motor for the swing itself, using the
				// swing speed and torque.
				GameUtil.UseHingeMotor(arm, kMotorSpeed, kMaxMotorTorque);
			}
			actionCount = 0;
			switch (seType)
			{
			case SEType.kSwing:
				SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound, SEPlayer.Key.kWindNoise);
				break;
			case SEType.kHero07Swing:
				SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound, SEPlayer.Key.kHero07Swing);
				break;
			case SEType.kHero09Swing:
				SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound, SEPlayer.Key.kHero09Swing);
				break;
			}
		}
	}
}
