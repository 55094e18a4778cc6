// The five villains (GetVillainIndex 0..4), their break bodies and attack props, and the recipes per difficulty and stage.
using System;
using UnityEngine;
using UnityEngine.Events;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Index v maps to names as 0 Villain01, 1 Villain02, 2 Villain04, 3 Villain06 and 4
		/// Villain05. recipeIds and villainHealth use the same order, so the three arrays must
		/// change together.
		/// </summary>
		private static readonly string[] VillainNames = { "Villain01", "Villain02", "Villain04", "Villain06", "Villain05" };
		private static readonly string[] recipeIds = { "01", "02", "04", "06", "05" };
		private static readonly float[] villainHealth = { 15, 20, 25, 30, 35 };

		static partial void RegisterVillains()
		{
			// A name ending in BreakBody builds a break body, a name in VillainNames builds a
			// villain, and any other name gives null.
			Assets.Folder("Prefabs/Villain", n => n.EndsWith("BreakBody") ? BreakBody(n) : Array.IndexOf(VillainNames, n) >= 0 ? Villain(n) : null);
			// Difficulty d is 0 for Easy, 1 for Normal and 2 for Hard. di is copied so that each
			// folder's factory keeps its own value rather than the final 3.
			for (int d = 0; d < 3; d++) { int di = d; Assets.Folder("Prefabs/VillainRecipe/" + new[] { "Easy", "Normal", "Hard" }[d], n => Recipe(di, n)); }
		}

		// VillainRecipeNN_SS: health grows by difficulty and stage; easy first stages spare attacks, harder ones shorten the waits.
		private static GameObject Recipe(int d, string n)
		{
			// After the 13-letter "VillainRecipe", characters 13–14 hold the villain id and, after
			// an underscore, characters 16–17 hold the stage. For example, VillainRecipe04_03
			// gives v 2 and s 3. A name shorter than 18 characters, or one with non-digits at
			// 16–17, throws.
			int v = Array.IndexOf(recipeIds, n.Substring(13, 2)), s = int.Parse(n.Substring(16, 2));
			// An unknown id or a stage outside 1..5 produces no recipe.
			if (v < 0 || s < 1 || s > 5) return null;
			// Only Easy stage 1 turns off the five attacks that use easy. The laser is off only on
			// Easy stage 2, and roses are off on Easy stages 1 and 2.
			bool easy = d == 0 && s == 1;
			// As an example, health for Villain04 on Hard stage 3 is 25 × 2 + 5 × 2 = 60. On Easy
			// every difficulty offset is 0, while floatHaightOffset still rises by 0.5 per stage.
			return Go(n).Add<VillainRecipe>(r => r.recipe = new VillainRecipeParam
			{
				stageName = "Stage" + n.Substring(16, 2), villainName = VillainNames[v],
				healthMax = villainHealth[v] * (1 + 0.5f * d) + 5 * (s - 1),
				isDisableCounterAttack = easy, isDisableArmSwing = easy, isDisableBombMaker = easy, isDisableDriveHarpoon = easy,
				isDisableMissileShooter = easy, isDisableLaserLauncher = d == 0 && s == 2, isDisableGrowRose = d == 0 && s <= 2,
				laserDurationOffset = 0.5f * d, laserWaitTimeOffset = -0.5f * d, armSwingWaitTimeOffset = -0.5f * d,
				armSwingStoreWaitTimeOffset = -0.5f * d, floatHaightOffset = 0.5f * (s - 1), bombMakeWaitTimeOffset = -d,
				growRoseWaitTimeOffset = -d, growRoseNumOffset = d, driveHarpoonWaitTimeOffset = -0.5f * d, missileWaitTimeOffset = -0.5f * d,
			}).gameObject;
		}

		/// <summary>
		/// Each call makes a new event, so no two event fields share one listener list.
		/// </summary>
		private static UnityEvent Ev() => new UnityEvent();

		// A part with a body and box; hinged to `to` (with limits and a motor) when given.
		private static GameObject Part(string name, Transform parent, float x, float y, float w, float h, Rigidbody2D to = null, float min = -30, float max = 30, float speed = 0)
		{
			var go = Go(name, parent, typeof(Rigidbody2D), typeof(BoxCollider2D));
			go.tag = "Enemy";
			go.layer = 9;
			go.transform.localPosition = new Vector3(x, y);
			go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
			// Only a part given `to` is hinged, with angle limits from min to max. The drone,
			// harpoon and break-body pieces pass none and stay unjoined.
			if (to != null) go.Add<HingeJoint2D>(j => { j.connectedBody = to; j.useLimits = true; j.limits = new JointAngleLimits2D { min = min, max = max }; j.motor = new JointMotor2D { motorSpeed = speed, maxMotorTorque = 1000 }; });
			return go;
		}

		/// <summary>
		/// Returns the part so calls can chain. The rate is 2 on the head, 0.5 on the arm, tail,
		/// saws and harpoon, and 1 elsewhere.
		/// </summary>
		private static GameObject Hurt(GameObject part, float rate = 1) { part.Add<VillainDamegeSender>(s => s.damageRate = rate); return part; }

		// An effect that removes itself: after its particles end, or after a time.
		private static GameObject Fx(string name, float life, bool byTime = false)
		{
			var go = Go(name);
			// With byTime set, the object is discarded after life seconds. Otherwise a particle
			// system of that duration is added, and the object goes when its effect ends.
			if (byTime) go.Add<DiscardedAtTime>(t => t.kTime = life);
			else { go.Add<ParticleSystem>(p => p.duration = life); go.AddComponent<DiscardedAtParticleEffectEnd>(); }
			return go;
		}

		private static GameObject Explosion(string name)
		{
			var fx = Fx(name, 0.5f);
			Go("Blast", fx.transform, typeof(CircleCollider2D), typeof(PointEffector2D)).GetComponent<CircleCollider2D>().isTrigger = true;
			// The search includes the child Blast, which holds the only effector here, and sets
			// its force to 30.
			fx.GetComponentInChildren<PointEffector2D>().forceMagnitude = 30;
			return fx;
		}

		/// <summary>
		/// playOnAwake is off, so these systems do not start by themselves when they are created.
		/// </summary>
		private static GameObject Particles(string name, Transform parent) => Go(name, parent).Add<ParticleSystem>(p => p.playOnAwake = false).gameObject;

		private static GameObject Villain(string n)
		{
			int v = Array.IndexOf(VillainNames, n);
			// The root is a 2 × 2 body with full-rate damage and no hinge; the head, arm, cannon,
			// launcher, tail and saws hinge to its rb.
			var root = Hurt(Part(n, null, 0, 0, 2, 2));
			var t = root.transform;
			var rb = root.GetComponent<Rigidbody2D>();
			// Even indices (Villain01, Villain04 and Villain05) name a break body, and odd ones
			// get an empty name. Only Villain01 can be stepped on.
			var vc = root.Add<VillainController>(c => { c.healthMax = villainHealth[v]; c.breakBodyPrefabName = v % 2 == 0 ? n + "BreakBody" : ""; c.bigBangEfectPositionOffset = Vector3.up; c.isEnableStepOn = v == 0; });
			var act = root.Add<VillainActionEventReceiver>(r => { r.villainController = vc; r.getBlowEvent = Ev(); r.interceptionEvent = Ev(); });
			// These events are created before the switch below so that its listeners have
			// something to attach to.
			var ev = root.Add<GameEventReceiver>(g => { g.gameReadyEvent = Ev(); g.gameStartEvent = Ev(); g.gameEndEvent = Ev(); g.heroWinEvent = Ev(); g.heroDeadEvent = Ev(); g.villainDeadEvent = Ev(); });
			Hurt(Part("VillainHead", t, 0, 1.5f, 1, 1, rb), 2);
			var sensor = Go("InterceptionSensor", t, typeof(Rigidbody2D), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
			// The chained assignment sets both the trigger flag and the sensor body's isKinematic
			// to true.
			sensor.isTrigger = sensor.attachedRigidbody.isKinematic = true;
			sensor.gameObject.layer = 9;
			sensor.size = new Vector2(8, 5);
			sensor.gameObject.Add<VillainInterceptionChecker>();
			void On(UnityEvent e, MonoBehaviour target, string method) => e.AddPersistentListener(target, method);
			// v is 0..4 here, so the default case builds Villain05.
			switch (v)
			{
				case 0: // a brute: swings its arm back and bumps up when struck or approached
				{
					var arm = Hurt(Part("VillainArm", t, 1.2f, 0.5f, 0.5f, 2, rb, -90, 90, 400), 0.5f);
					var ac = root.Add<VillainArmController>(a => { a.arm = arm; a.seType = VillainArmController.SEType.kVillain01Voice; });
					var bu = root.Add<VillainBumpedUp>(b => { b.shockWave = Fx("ShockWave", 0.5f); b.kShockWaveOffset = Vector3.down; });
					// A blow swings the arm and bumps the villain up, while an interception only
					// swings the arm.
					On(act.getBlowEvent, ac, "Swing"); On(act.getBlowEvent, bu, "BumpedUp"); On(act.interceptionEvent, ac, "Swing");
					On(ev.villainDeadEvent, ac, "Disable");
					break;
				}
				case 1: // a hovering laser cannon
				{
					var cannon = Part("VillainCannon", t, -1, 0, 1, 0.5f, rb);
					Go("LaserDir", cannon.transform).transform.localPosition = Vector3.left;
					var beam = Go("LaserBeam", cannon.transform, typeof(BoxCollider2D));
					// The beam is centred 5 units left and is 10 wide, so it runs from the cannon
					// out to 10 units left; it starts inactive.
					beam.transform.localPosition = new Vector3(-5, 0);
					beam.GetComponent<BoxCollider2D>().size = new Vector2(10, 0.5f);
					beam.SetActive(false);
					var fl = root.Add<VillainFloats>(f => { f.kHeight = 2; f.movePosition = new[] { Vector3.zero, new Vector3(-2, 1), new Vector3(2, 1) }; f.waitTime = 2; f.duration = 1.5f; });
					var ll = root.Add<VillainLaserLauncher>(l => { l.laserLaunchDir = cannon.transform.Find("LaserDir").gameObject; l.laserLaunchingPad = cannon; l.laser = beam; l.kLaserReactionForce = 20; l.kLaserDuration = 1.5f; l.seType = VillainLaserLauncher.SEType.kLaser2; l.laserEffect = new[] { Particles("LaserSpark", cannon.transform) }; l.preLaserEffect = new[] { Particles("LaserCharge", cannon.transform) }; });
					On(act.interceptionEvent, ll, "RequestStartLaser");
					On(ev.villainDeadEvent, ll, "Disable"); On(ev.villainDeadEvent, fl, "BreakJoint");
					break;
				}
				case 2: // a missile launcher with a drone over its target; a jet flame drives away who comes near
				{
					var pad = Part("VillainLauncher", t, 0, 1.2f, 1, 0.5f, rb);
					Go("MissileDir", pad.transform).transform.localPosition = new Vector3(-1, 1);
					Go("Muffler", pad.transform).transform.localPosition = new Vector3(1, -0.2f);
					// The missile and bomb templates are made at the top level, not under the
					// villain, and are handed to the shooter and the bomb maker.
					var missile = Go("Missile", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
					missile.Add<Missile>(m => m.bombExplosion = Explosion("MissileExplosion"));
					var ms = root.Add<VillainMissileShooter>(m => { m.villainController = vc; m.missile = missile; m.rockOnMark = Fx("LockOnMark", 0.5f, true); m.missileLaunchDir = pad.transform.Find("MissileDir").gameObject; m.missileLaunchingPad = pad; m.kMissileReactionForce = 10; m.muffler = pad.transform.Find("Muffler").gameObject; m.jetEffect = Fx("JetEffect", 0.5f); m.seType = VillainMissileShooter.SEType.kLauncher; });
					// The unjoined drone is given a pull force of 50 and a target offset of 3
					// units up.
					Hurt(Part("VillainDrone", t, -1, 3, 0.8f, 0.8f)).Add<VillainMissileShooterPullToTarget>(p => { p.villainMissileShooter = ms; p.kPullForce = 50; p.targetOffset = new Vector3(0, 3); });
					var jet = Go("JetFlame", t, typeof(BoxCollider2D));
					jet.transform.localPosition = new Vector3(-2, -0.5f);
					jet.SetActive(false);
					// The laser launcher is reused for the jet: kIsAuto is off, and the flame
					// serves as both the direction and the beam. Its effect arrays are empty
					// rather than null.
					var ll = root.Add<VillainLaserLauncher>(l => { l.kIsAuto = false; l.kLaserWaitTime = 0.5f; l.laserLaunchDir = jet; l.laserLaunchingPad = root; l.laser = jet; l.seType = VillainLaserLauncher.SEType.kJet; l.laserEffect = new GameObject[0]; l.preLaserEffect = new GameObject[0]; });
					On(act.interceptionEvent, ll, "RequestStartLaser");
					On(ev.villainDeadEvent, ms, "Disable"); On(ev.villainDeadEvent, ll, "Disable");
					break;
				}
				case 3: // a gardener: throws bombs, grows roses under the hero, lashes its tail
				{
					Go("ThrowPoint", t).transform.localPosition = new Vector3(-1, 2);
					var bomb = Go("Bomb", null, typeof(Rigidbody2D), typeof(CircleCollider2D));
					bomb.Add<Bomb>(b => b.bombExplosion = Explosion("BombExplosion"));
					var bm = root.Add<VillainBombMaker>(b => { b.villainController = vc; b.bomb = bomb; b.throwPoint = t.Find("ThrowPoint").gameObject; b.launchEffect = Fx("BombLaunchEffect", 1); b.throwDirMin = new Vector3(-1, 1); b.throwDirMax = new Vector3(-1, 2); b.seType = VillainBombMaker.SEType.kBombThrow; });
					var rose = Go("Rose", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(VillainRose));
					rose.transform.position = new Vector3(0, -2);
					rose.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 4);
					// The rose template is a kinematic 0.6 × 4 body placed at y -2.
					rose.GetComponent<Rigidbody2D>().isKinematic = true;
					var gr = root.Add<VillainGrowRose>(g => { g.rose = rose; g.kWaitTime = 4; g.simultaneousGrowNum = 3; g.simultaneousGrowDelay = 0.3f; g.simultaneousGrowShiftX = 1.5f; });
					// The tail is limited to -60..60, with its motor speed set the other way at
					// -300.
					var tail = Hurt(Part("VillainTail", t, 1.5f, -0.5f, 2, 0.4f, rb, -60, 60, -300), 0.5f);
					var ac = root.Add<VillainArmController>(a => { a.arm = tail; a.kDuration = 1; a.seType = VillainArmController.SEType.kVillain05Arm; });
					On(act.getBlowEvent, ac, "Swing"); On(act.interceptionEvent, ac, "Swing");
					On(ev.villainDeadEvent, bm, "Disable"); On(ev.villainDeadEvent, gr, "Disable"); On(ev.villainDeadEvent, ac, "Disable");
					break;
				}
				default: // chainsaw arms and a harpoon arm thrown at who comes near
				{
					var saws = new GameObject[2];
					// i 0 is RightSaw at x -1.2 and i 1 is LeftSaw at x 1.2; both are limited to
					// -120..0 with motor speed 0.
					for (int i = 0; i < 2; i++) (saws[i] = Hurt(Part(i == 0 ? "RightSaw" : "LeftSaw", t, i == 0 ? -1.2f : 1.2f, 0.5f, 0.4f, 2, rb, -120, 0), 0.5f)).AddComponent<VillainChainsaw>();
					var sw = root.Add<VillainArmSwing>(s => { s.arms = saws; s.effect = Fx("SwingEffect", 0.5f); s.kEffectOffset = Vector3.up; s.seType = VillainArmSwing.SEType.kVillain03Arm; });
					var harpoonArm = Go("HarpoonArm", t);
					var harpoon = Hurt(Part("VillainHarpoon", harpoonArm.transform, -1, 1, 1, 0.3f), 0.5f);
					// A spring, not a hinge, ties the harpoon to the body.
					harpoon.Add<SpringJoint2D>(j => j.connectedBody = rb);
					var dh = harpoonArm.Add<VillainDriveHarpoon>(h => { h.villainController = vc; h.harpoon = harpoon; h.kThrowForce = 50; h.seType = VillainDriveHarpoon.SEType.kGroan; });
					On(act.interceptionEvent, dh, "ThrowStart");
					On(ev.villainDeadEvent, dh, "ThrowEnd"); On(ev.villainDeadEvent, sw, "Disable");
					break;
				}
			}
			return root;
		}

		// What is left of a villain with a break body: loose pieces (Villain04's keep a beating heart).
		private static GameObject BreakBody(string n)
		{
			var root = Go(n);
			// i % 2 - 0.5 and the integer i / 2 lay out four 1 × 1 pieces at (-0.5, 0), (0.5, 0),
			// (-0.5, 1) and (0.5, 1).
			for (int i = 0; i < 4; i++) Part("Piece" + i, root.transform, i % 2 - 0.5f, i / 2, 1, 1);
			if (n == "Villain04BreakBody") Part("Heart", root.transform, 0, 0.5f, 0.6f, 0.6f).AddComponent<Villain10DeadBodyHeart>();
			return root;
		}
	}
}
