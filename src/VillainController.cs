using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the villain's health and handles hero hits. HitPenetrationAttack handles trigger contacts
/// and HitDirectAttack handles physical collisions; VillainDamegeSender calls both every frame of
/// contact. A hit that deals damage starts a super-armor window that blocks further hits for a
/// short time. When health drops to zero, DeadEvent runs and isDead is set, which makes both hit
/// methods return at once. Registered receivers are told about interceptions and knock-backs. Start
/// must run first, because it caches the hero's controller, the GameSystem and the break-body
/// prefab.
/// </summary>
public class VillainController : MonoBehaviour
{
	private const float kLaserHitEffectRange = 1.0f;
	/// <summary>
	/// superArmor counts down by 60 per second, so 16 lasts about 16/60 ≈ 0.27 s, whatever the
	/// frame rate.
	/// </summary>
	private const float kSuperArmorFrame = 16.0f;
	private const float kHeroAttackVelocityMagnitude = 1.5f;
	private const float kSpringBackForce = 30.0f;

	[HideInInspector]
	public GameObject hero;

	public float healthMax = 0.0f;

	public bool isEnableStepOn = false;

	public string breakBodyPrefabName;

	public Vector3 bigBangEfectPositionOffset;
	public float bigBangEfectForceMagnitude = 50f;

	List<VillainActionEventReceiver> receiverList = new List<VillainActionEventReceiver>();
	private GameSystem gameSystem;
	private GameObject breakBodyPrefab;
	private HeroController heroController;
	private float superArmor = 0.0f;
	private float health;
	private bool isDead = false;

	public void AddReceiver(VillainActionEventReceiver receiver)
	{
		this.receiverList.Add(receiver);
	}

	public float GetHealth()
	{
		// Health can go below zero after a heavy hit, so both getters clamp at 0 for display.
		return Mathf.Max(0f, this.health);
	}

	public float GetHealthMax()
	{
		return Mathf.Max(0f, this.healthMax);
	}

	public bool IsDead()
	{
		return this.isDead;
	}

	public void DebugVillainDestroy()
	{
		// This runs DeadEvent without checking isDead first.
		DeadEvent();
		isDead = true;
	}

	void DecHealth(float damage)
	{
		// In debug mode, hits still show effects and start super armor, but health does not go
		// down.
		if (this.gameSystem.IsDebugMode())
		{
			return;
		}

		this.health -= damage;
	}

	void Start()
	{
		this.health = healthMax;
		this.heroController = this.hero.GetComponent<HeroController>();
		this.gameSystem = GameObject.Find("GameSystem").GetComponent<GameSystem>();
		// If no prefab is found at this path, breakBodyPrefab stays null and DeadEvent loosens the
		// joints instead.
		this.breakBodyPrefab = (GameObject)Resources.Load("LimpHero/Prefabs/Villain/" + breakBodyPrefabName);
	}

	void Update()
	{
		// Scaling deltaTime by 60 makes the value count frames at 60 fps. At 30 fps it drops by
		// about 2 per frame, so the armor lasts the same time.
		this.superArmor -= Time.deltaTime * 60f;
		this.superArmor = Mathf.Max(this.superArmor, 0f);
	}

	public void Interception()
	{
		foreach (var receiver in receiverList)
		{
			receiver.InterceptionEvent();
		}
	}

	public void HitPenetrationAttack(Collider2D collider, float damageRate)
	{
        if (this.isDead)
        {
            return;
        }

		if (this.superArmor > 0f)
		{
			return;
		}

		if (this.heroController.IsDead())
		{
			return;
		}

		if (collider.gameObject.CompareTag("Hero") == false)
		{
			return;
		}

		// By default, damage is the hero's attack power times damageRate. A HeroDamageParam on the
		// hitting collider overrides it: for example, kDamage 5 at rate 2 gives 10.
		float damage = heroController.kAttackPower * damageRate;

		var hDamageParam = collider.GetComponent<HeroDamageParam>();
		if (hDamageParam)
		{
			damage = hDamageParam.kDamage * damageRate;
		}

		// A hit with zero or negative damage exits here, so it triggers no effect and no super
		// armor.
		if (damage <= 0f)
		{
			return;
		}

		DecHealth(damage);

		// The hit effect appears at a random point within 1 unit of the villain on each axis.
		CommonEffect.Instance.HitEfectInstantiate(new Vector2(this.transform.position.x + Random.Range(-1.0f, 1.0f), this.transform.position.y + Random.Range(-1.0f, 1.0f)));

		this.superArmor = kSuperArmorFrame;

		if (this.health <= 0f)
		{
			DeadEvent();
			this.isDead = true;
		}
	}

	public void HitDirectAttack(Collision2D collision, float damageRate)
	{
        if (this.isDead)
        {
            return;
        }

		if (this.superArmor > 0f)
		{
			return;
		}

		var collider = collision.collider;
		if (collider.gameObject.CompareTag("Hero") == false)
		{
			// Other objects with a rigidbody only trigger the knock-back event. They deal no
			// damage and get no push-back.
			if (collider.attachedRigidbody != null)
			{
				foreach (var receiver in receiverList)
				{
					receiver.GetBlowEventEvent();
				}
			}
		}
		else
		{
			// Damage needs the hero to move faster than 1.5. Slower contact still gets the
			// push-back below.
			if (collider.attachedRigidbody.velocity.magnitude > kHeroAttackVelocityMagnitude)
			{
				if (this.heroController.IsDead() == false)
				{
					float damage = heroController.kAttackPower * damageRate;
					var hDamageParam = collider.GetComponent<HeroDamageParam>();
					if (hDamageParam)
					{
						damage = hDamageParam.kDamage * damageRate;
					}

					this.DecHealth(damage);

					// Super armor and feedback come only with positive damage, but DecHealth is
					// called whatever the value.
					if (damage > 0f){
						this.superArmor = kSuperArmorFrame;
						CommonEffect.Instance.HitEfectInstantiate(collision.contacts[0].point);
						SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kHeroDirectAttack, SEPlayer.Key.kHeroDirectAttack, true);
					}
				}

				// 退場怪が弾き飛ばされるのがどうにも耐えられないので自主規制
				if (this.health > 0f)
				{
					foreach (var receiver in receiverList)
					{
						receiver.GetBlowEventEvent();
					}
				}
			}

			var heroVelocity = collider.attachedRigidbody.velocity;
			heroVelocity.Normalize();
			// The push-back direction averages the reverse of the hero's motion with straight up.
			// Example: a hero moving right (1,0) gives (-0.5, 0.5), and times 30 that is an
			// impulse of (-15, 15).
			heroVelocity = (-heroVelocity + Vector2.up) / 2;
			collider.attachedRigidbody.AddForce(heroVelocity * kSpringBackForce, ForceMode2D.Impulse);

			// If the hero is dead, this returns before the death check and the landing call.
			if (this.heroController.IsDead())
			{
				return;
			}

			if (this.health <= 0f)
			{
				DeadEvent();
				this.isDead = true;
			}


			this.heroController.NoConnectLanding(collision.collider.gameObject, this.isEnableStepOn);
		}
	}

	void DeadEvent()
	{
		GameEventSender.Instance.VillainDeadEvent();
		GameObject bigBangEffect = CommonEffect.Instance.BigBangEfectInstantiate(this.transform.position + bigBangEfectPositionOffset);
		bigBangEffect.GetComponentInChildren<PointEffector2D>().forceMagnitude = bigBangEfectForceMagnitude;
		
		SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kExplosion, true);
		if (this.breakBodyPrefab != null)
		{
			// With a break-body prefab, the whole villain is hidden and replaced by the broken
			// body at the same position and rotation.
			this.gameObject.SetActive(false);
			var breakBody = Instantiate(this.breakBodyPrefab) as GameObject;
			breakBody.transform.position = this.transform.position;
			breakBody.transform.rotation = this.transform.rotation;
		}
		else
		{
			// Without a prefab, the villain's own parts come apart. Joints with breakForce 0 break
			// under any force, and rigidbodies lose their constraints.
			SetBreakForceZero(gameObject.transform);
		}
	}

	/// <summary>
	/// Works recursively, so every descendant is changed, not only the direct children. The root
	/// object gets the new layer, but its own joint and rigidbody are left as they are.
	/// </summary>
	void SetBreakForceZero(Transform parent)
	{
		parent.gameObject.layer = 14;
		foreach (Transform childTransform in parent)
		{
			var joint2D = childTransform.gameObject.GetComponent<Joint2D>();
			if (joint2D)
			{
				joint2D.breakForce = 0.0f;
			}
			var rigidbody2D = childTransform.gameObject.GetComponent<Rigidbody2D>();
			if (rigidbody2D)
			{
				rigidbody2D.constraints = RigidbodyConstraints2D.None;
			}
			childTransform.gameObject.layer = 14;

			this.SetBreakForceZero(childTransform);
		}
	}
}
