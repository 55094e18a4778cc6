/*
 * Right-button action for a jointed hero body: it plays the configured sound, then throws the body
 * into a flip or, when the controller reports that a jump is not available, nudges head and legs
 * with posture impulses. Start caches each part's Rigidbody2D, so RightButtonDown must not run
 * before Start.
 */
using UnityEngine;

public class HeroBackFlip : HeroControlUnit {

	public GameObject headPostureControl;
	public GameObject leftRegPostureControl;
	public GameObject rightRegPostureControl;
	public GameObject heroUpperBody;	
	public GameObject heroRightCus;
	public GameObject heroLeftCus;
	public GameObject heroHead;
	public GameObject heroLeftReg;
	public GameObject heroRightReg;

	Rigidbody2D heroUpperBodyRigidbody;
	Rigidbody2D heroRightCusRigidbody;
	Rigidbody2D heroLeftCusRigidbody;
	Rigidbody2D heroRightRegRigidbody;
	Rigidbody2D heroLeftRegRigidbody;
	Rigidbody2D heroHeadRigidbody;

	public float kPostureControlForce = 20;
	/// <summary>
	/// Fixed world-space impulses that all push toward negative x and upward, with the upper body
	/// getting by far the largest.
	/// </summary>
	Vector2 kJumpHeroUpperBodyForceImpulse = new Vector2(-40,90);
	Vector2 kJumpHeroRightCusForceImpulse = new Vector2(-8,10);
	Vector2 kJumpHeroLeftCusForceImpulse = new Vector2(-10,8);
	Vector2 kJumpHeroHeadForceImpulse = new Vector2(-10,8);

	public enum SEType{
		kNone,
		kHero08Swing,
		kHero10Voice
	};

	public SEType seType;

	public override void RightButtonDown() {
		switch(seType){
		case SEType.kHero08Swing:
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound,SEPlayer.Key.kHero08Swing,true);
			break;
		case SEType.kHero10Voice:
			SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroSpecialSound,SEPlayer.Key.kHero10Voice,true);
			break;
		}
		
		//着地後
		if(!GetComponent<HeroController>().IsEnableJump()){
			Vector3 vec;
			 

			// A part gets a corrective impulse only while its speed is below 8, so a part already
			// moving fast is left alone.
			float headVel = heroHeadRigidbody.velocity.magnitude;
			if(headVel < 8.0f){
				// vec points from the part to its control object, and the impulse is -vec times
				// kPostureControlForce, so it pushes the part away from that object: a control
				// object 1 unit above the head gives an impulse of (0,-20) with the default force
				// of 20.
				vec = headPostureControl.transform.position - heroHead.transform.position;
				heroHeadRigidbody.AddForce(-vec*kPostureControlForce,ForceMode2D.Impulse);
			}

			float leftVel = heroLeftRegRigidbody.velocity.magnitude;
			if(leftVel < 8.0f){
				vec = leftRegPostureControl.transform.position - heroLeftReg.transform.position;
				heroLeftRegRigidbody.AddForce(-vec*kPostureControlForce,ForceMode2D.Impulse);
			}

			float rightVel = heroRightRegRigidbody.velocity.magnitude;
			if(rightVel < 8.0f){
				vec = rightRegPostureControl.transform.position - heroRightReg.transform.position;
				heroRightRegRigidbody.AddForce(-vec*kPostureControlForce,ForceMode2D.Impulse);
			}
			// Returning early means no ground disconnect and no flip impulses in this case.
			return;
		}
		
		GetComponent<HeroController>().DisconnectGround();

		heroUpperBodyRigidbody.AddForce(kJumpHeroUpperBodyForceImpulse,ForceMode2D.Impulse);
		heroRightCusRigidbody.AddForce(kJumpHeroRightCusForceImpulse,ForceMode2D.Impulse);
		heroLeftCusRigidbody.AddForce(kJumpHeroLeftCusForceImpulse,ForceMode2D.Impulse);
		heroHeadRigidbody.AddForce(kJumpHeroHeadForceImpulse,ForceMode2D.Impulse);
	}

	void Start () {
		heroUpperBodyRigidbody = heroUpperBody.GetComponent<Rigidbody2D>();
		heroRightCusRigidbody = heroRightCus.GetComponent<Rigidbody2D>();
		heroLeftCusRigidbody = heroLeftCus.GetComponent<Rigidbody2D>();
		heroRightRegRigidbody = heroRightReg.GetComponent<Rigidbody2D>();
		heroLeftRegRigidbody = heroLeftReg.GetComponent<Rigidbody2D>();
		heroHeadRigidbody = heroHead.GetComponent<Rigidbody2D>();
	}
}
