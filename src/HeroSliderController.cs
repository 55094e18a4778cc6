/*
 * Each right-button press is counted, and the slide motor runs only on presses after the count
 * passes actionDiray. Update watches the slider: when CheckSliderTranslation reports -1, it waits
 * 0.2 seconds and then runs the motor with the flag set to false.
 */
using UnityEngine;

public class HeroSliderController : HeroControlUnit
{
	public enum SEType
	{
		kNone, // 無し
		kLauncher, // ランチャー発射音
	}

	private const float kMotorSpeed = 300f;
	private const float kMaxMotorTorque = 600f;
	private const float kCheckTranslationMargin = 0.01f;

	public int actionDiray; // 動作に反映までの時間
	public int actionDirayShift; // 攻撃によるぶれ防止用のズラし時間
	public GameObject slideParts; // スライドさせるパーツ
	public SEType seType = SEType.kNone; // SEタイプ

	private int actionCount;
	private float wait;
	private bool reloadWait;

	public override void RightButtonDown() // 右クリック押下した時
	{
		GetComponent<HeroController>().DisconnectGround();
		actionCount++;
		// With actionDiray 2 and a count starting at 0, presses 1 and 2 do nothing and press 3
		// fires and resets the count. A shift of 2 makes the first press fire.
		if (actionDiray < actionCount)
		{
			GameUtil.UseSliderMotor(slideParts, kMotorSpeed, kMaxMotorTorque);
			actionCount = 0;
			if (seType == SEType.kLauncher)
			{
				SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound, SEPlayer.Key.kLauncher);
			}
		}
	}

	void Start()
	{
		GameUtil.UseSliderMotor(slideParts, kMotorSpeed, kMaxMotorTorque, false);
		actionCount = actionDirayShift;
	}

	void Update()
	{
		// The reloadWait check keeps the 0.2-second timer from restarting while a wait is already
		// running.
		if (GameUtil.CheckSliderTranslation(slideParts, kCheckTranslationMargin) == -1 && !reloadWait)
		{
			wait = 0.2f;
			reloadWait = true;
		}
		if (reloadWait)
		{
			wait -= Time.deltaTime;
			if (wait <= 0f)
			{
				GameUtil.UseSliderMotor(slideParts, kMotorSpeed, kMaxMotorTorque, false);
				reloadWait = false;
			}
		}
	}
}
