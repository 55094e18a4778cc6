/*
 * Moves a harpoon body in a loop. While disabled or held by isNotThrown, the harpoon is pulled
 * toward its start point. After ThrowStart it is still pulled for kThrowTime minus the lock time.
 * Then it picks a target near the hero, waits the lock time, fires an impulse at the target and
 * waits kThrowWaitTime. Start records the start point and angle and begins disabled, so nothing is
 * thrown until ThrowStart. ThrowEnd ends the holding loop and the pulling, and also skips the
 * throw.
 */
using System.Collections;
using UnityEngine;

public class VillainDriveHarpoon : MonoBehaviour
{
	public VillainController villainController;
	public GameObject harpoon;

	public float kMoveToStartPositionForce = 16f;
	public float kThrowForce = 200.0f;
	public float kTargetPointRange = 1.0f;
	public float kThrowTime = 2.0f;
	public float kThrowWaitTime = 2.0f;
	public float kTargetLockTimeTime = 0.5F;

	public bool isNotThrown = false;

	Vector3 startAngle;

	Vector3 startPoint;
	Vector3 targetPoint;

	Rigidbody2D harpoonRigidbody;
	
	bool isDisable = false;
	bool isThrowEnd = false;

	public enum SEType{
		kNone,
		kGroan,
	}

	public SEType seType = SEType.kNone;
	
	public void ThrowEnd()
	{
		this.isDisable = true;
		this.isThrowEnd = true;
	}

	public void ThrowStart()
	{
		this.isDisable = false;
	}

	void MoveToStartPosition()
	{
			var moveDir = startPoint - harpoon.transform.position;
			moveDir.z = 0;
			// The pull grows with distance, like a spring: 2 units away gives a force of 2 × 16 =
			// 32.
			Vector2 moveVector = moveDir * kMoveToStartPositionForce;
			harpoonRigidbody.AddForce(moveVector, ForceMode2D.Force);
	}

	void SetAngle(Vector3 dir)
	{
		Vector3 angle = this.startAngle;
		// The new angle is measured from the starting rotation: leftward moves subtract 45 degrees
		// from z, and all others add 90.
		if (dir.x < 0)
		{
			angle.z -= 45;
		}
		else{
			angle.z += 90;
		}
		harpoon.transform.eulerAngles = angle;
	}

	IEnumerator WaitThrow()
	{
		var throwWait = new WaitForSeconds(this.kThrowWaitTime);
		for(;;){
			while((this.isDisable || this.isNotThrown) && !this.isThrowEnd)
			{
				MoveToStartPosition();
				yield return new WaitForFixedUpdate();
			}

			{
				var moveDir = startPoint - harpoon.transform.position;
				// The harpoon is only turned when it is more than 1 unit from its start, so a
				// harpoon already near home keeps its angle.
				if (moveDir.magnitude > 1.0f)
				{
					SetAngle(moveDir);
				}
			}


			{
				var time = 0.0f;
				// Example: with kThrowTime 2 and lock time 0.5, the harpoon is pulled home for 1.5
				// s before the target is chosen.
				while(this.isDisable == false && time <= kThrowTime - kTargetLockTimeTime)
				{
					MoveToStartPosition();
					time += Time.deltaTime;
					yield return new WaitForFixedUpdate();
				}
			}

			targetPoint = this.villainController.hero.transform.position; 
			targetPoint.z = 0;
			// The aim is moved by up to kTargetPointRange on each axis from the hero's position.
			targetPoint += new Vector3(Random.Range(-kTargetPointRange,kTargetPointRange), Random.Range(-kTargetPointRange,kTargetPointRange));

			if (this.seType == SEType.kGroan)
			{
				SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kGroan, true);
			}

			{
				var time = 0.0f;

				// The target is fixed before this wait, so hero movement in the last
				// kTargetLockTimeTime seconds does not change the aim.
				while(this.isDisable == false && time <= kTargetLockTimeTime)
				{
					MoveToStartPosition();
					time += Time.deltaTime;
					yield return new WaitForFixedUpdate();
				}
			}

			
			if (this.isDisable == false){
				var throwDir = targetPoint - harpoon.transform.position;
				throwDir.z = 0;
				// The direction is measured from the harpoon's current position and normalized, so
				// the impulse is always kThrowForce strong.
				throwDir.Normalize();
				Vector2 throwVector = throwDir * kThrowForce;
				harpoonRigidbody.AddForce(throwVector, ForceMode2D.Impulse);
				
				SetAngle(throwDir);
			}

			yield return throwWait;
		}
	}


	void Start()
	{
		this.startPoint = this.harpoon.transform.position;
		this.harpoonRigidbody = this.harpoon.GetComponent<Rigidbody2D>();
		this.startAngle = this.harpoon.transform.rotation.eulerAngles;

		this.isDisable = true;

		StartCoroutine(WaitThrow());
	}
}
