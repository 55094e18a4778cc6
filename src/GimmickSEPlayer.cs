/*
 * Plays a sound effect chosen by seType when something collides, with a cooldown. Each sound sets
 * enable to false and resets waitTime. Update counts down and re-enables once waitTime drops below
 * zero. Start also begins a cooldown, so contacts in the first kWaitTime seconds are silent. kNone
 * plays nothing but still starts the cooldown.
 */
using UnityEngine;

public class GimmickSEPlayer : MonoBehaviour
{
	public enum SEType
	{
		kNone = 0,
		kGimmickDrum,
		kGimmickTire,
		kGimmickIronBall,
	};

	public SEType seType = SEType.kNone;
	public float kWaitTime = 0.5f;
	
	private float waitTime = 0;
	private bool enable = true;

	private void PlaySE(){
		waitTime = kWaitTime;
		enable = false;
		if(seType == SEType.kGimmickDrum){
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kGimmickDrum, true);
		}
		else if(seType == SEType.kGimmickTire){
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kGimmickTire, true);
		}
		else if(seType == SEType.kGimmickIronBall){
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kGimmickIronBall, true);
		}
	}

	private void Start ()
	{
		waitTime = kWaitTime;
		enable = false;
	}

	private void Update ()
	{
		waitTime -= Time.deltaTime;
		if(waitTime < 0){
			waitTime = 0;
			enable = true;
		}
	}
	
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(!enable)
		{
			return;
		}
		PlaySE();
	}
}
