/*
 * Checks villain behaviour in a battle: how health is taken, dying and break bodies, each attack's
 * timing, and the values recipes set. Every test starts a battle for a villain and stage, then
 * feeds contacts through "stay" and "hit" commands or Engine.Contact and runs frames. Results are
 * read from health, spawned clones, joint motors, velocities and which sound clips were loaded.
 * Spawned objects are found by their "(Clone)" names; destroyed ones are tested with ==, which
 * Unity's null check covers.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class VillainTests : BattleTest
	{
		static VillainController VC => Villain.GetComponent<VillainController>();
		static Rigidbody2D Body(string name) => Find(name).GetComponent<Rigidbody2D>();
		static HingeJoint2D Hinge(string name) => Find(name).GetComponent<HingeJoint2D>();
		static bool Sounded(SEPlayer.Key k) => SEPlayer.Instance.IsLoadedAudioClip((int)k);
		/// <summary>
		/// Runs frames until done() holds or max frames pass, then fails the test if it still does
		/// not hold.
		/// </summary>
		static void Until(Func<bool> done, int max = 600) { for (int i = 0; i < max && !done(); i++) Frames(1); Assert.True(done()); }
		/// <summary>
		/// Expected damage is the part's HeroDamageParam.kDamage when it has one, otherwise the
		/// hero's attack power, times the rate.
		/// </summary>
		static float Damage(string part, float rate) => (Find(part).GetComponent<HeroDamageParam>()?.kDamage ?? Hero.GetComponent<HeroController>().kAttackPower) * rate;

		[Fact]
		public void AFastHeroPartTakesHealthThenSuperArmorBlocksAndTheHeroIsPushedBack()
		{
			StartBattle(villain: 0, stage: 1);
			float full = VC.GetHealth(), dmg = Damage("HeroHead", 2);
			Assert.Equal(20f, full);
			// A head hit at speed 5 takes damage at rate 2 and pushes the head away from the
			// villain and upward.
			Run("stay HeroHead VillainHead 5");
			Assert.Equal(full - dmg, VC.GetHealth());
			Assert.NotNull(Find("HitEffect(Clone)"));
			Assert.True(SE(SEPlayer.Channel.kHeroDirectAttack).isPlaying);
			var away = Find("HeroHead").transform.position - Find("VillainHead").transform.position;
			Assert.True(Vector2.Dot(Body("HeroHead").velocity, away) > 0 && Body("HeroHead").velocity.y > 0);
			// An immediate second hit is blocked by the super armor.
			Run("stay HeroHead VillainHead 5");
			Assert.Equal(full - dmg, VC.GetHealth());
			Frames(15);
			// After the armor ends, a hit at speed 1 is too slow to take health; one at speed 5
			// takes a second lot.
			Run("stay HeroHead VillainHead 1");
			Assert.Equal(full - dmg, VC.GetHealth());
			Run("stay HeroHead VillainHead 5");
			Assert.Equal(full - 2 * dmg, VC.GetHealth());
		}

		[Fact]
		public void ABlowSwingsTheArmForItsDurationAndBumpsUpUnlessTheRecipeTakesTheCounterAttackAway()
		{
			StartBattle(villain: 0, stage: 1);
			var crate = new GameObject("Crate", typeof(Rigidbody2D), typeof(BoxCollider2D));
			// Any body touching the head, not only the hero, sets off the blow.
			Engine.Contact(crate.GetComponent<Collider2D>(), Find("VillainHead").GetComponent<Collider2D>(), ContactPhase.Stay);
			Assert.True(Hinge("VillainArm").useMotor);
			Assert.True(Sounded(SEPlayer.Key.kVillain01Voice));
			Assert.NotNull(Find("ShockWave(Clone)"));
			Frames(5);
			// The villain bumps up in scale while the shock wave lasts between 20 and 30 frames.
			Assert.True(Villain.transform.localScale.x > 1.1f);
			Frames(15);
			Assert.NotNull(Find("ShockWave(Clone)"));
			Frames(10);
			Assert.Null(Find("ShockWave(Clone)"));
			Frames(80);
			Assert.False(Hinge("VillainArm").useMotor);
			// The counter attack takes no health from the villain itself.
			Assert.Equal(20f, VC.GetHealth());

			// after the first battle, no pause comes between the recipe's switch-off and the start
			StartBattle(villain: 0, stage: 0);
			crate = new GameObject("Crate", typeof(Rigidbody2D), typeof(BoxCollider2D));
			Engine.Contact(crate.GetComponent<Collider2D>(), Find("VillainHead").GetComponent<Collider2D>(), ContactPhase.Stay);
			// This stage's recipe has no counter attack, so the same touch moves nothing.
			Assert.False(Hinge("VillainArm").useMotor);
			Assert.Null(Find("ShockWave(Clone)"));
		}

		[Fact]
		public void AHeroTriggerInsideAPartTakesItsDamageParamWithoutSpeedButOtherTriggersTakeNothing()
		{
			StartBattle(villain: 0, stage: 1);
			var beam = new GameObject("Beam", typeof(BoxCollider2D), typeof(HeroDamageParam));
			beam.GetComponent<BoxCollider2D>().isTrigger = true;
			beam.GetComponent<HeroDamageParam>().kDamage = 3;
			Engine.Contact(beam.GetComponent<Collider2D>(), Find("VillainHead").GetComponent<Collider2D>(), ContactPhase.Stay);
			// An untagged trigger takes nothing; tagged "Hero", its kDamage of 3 at rate 2 takes
			// 6, 20 to 14, with no speed needed.
			Assert.Equal(20f, VC.GetHealth());
			beam.tag = "Hero";
			Engine.Contact(beam.GetComponent<Collider2D>(), Find("VillainHead").GetComponent<Collider2D>(), ContactPhase.Stay);
			Assert.Equal(14f, VC.GetHealth());
			Assert.NotNull(Find("HitEffect(Clone)"));
			Engine.Contact(beam.GetComponent<Collider2D>(), Find("VillainHead").GetComponent<Collider2D>(), ContactPhase.Stay);
			// A repeated contact is blocked by the super armor.
			Assert.Equal(14f, VC.GetHealth());
		}

		[Fact]
		public void DebugModeTakesNoHealth()
		{
			StartBattle(villain: 0, stage: 1);
			System.ChangeDebugMode();
			Run("stay HeroHead VillainHead 5");
			// Debug mode still shows the hit effect but takes no health.
			Assert.Equal(20f, VC.GetHealth());
			Assert.NotNull(Find("HitEffect(Clone)"));
		}

		[Fact]
		public void AtNoHealthTheVillainDiesWithABigBangAndLeavesItsBreakBody()
		{
			StartBattle(villain: 0, stage: 1);
			var at = Villain.transform.position;
			// Hits are spaced 15 frames apart so each comes after the super armor; 30 tries are
			// enough to empty the health.
			for (int i = 0; i < 30 && !VC.IsDead(); i++) { Frames(15); Run("stay HeroHead VillainHead 5"); }
			Assert.True(VC.IsDead());
			Assert.Equal(0f, VC.GetHealth());
			Assert.False(Villain.activeSelf);
			var bang = GameObject.Find("LightBigBangEffect(Clone)");
			Assert.Equal(50f, bang.GetComponentInChildren<PointEffector2D>().forceMagnitude);
			// The bang is placed one unit above the villain's position and the break body at it.
			Assert.Equal(at + Vector3.up, bang.transform.position);
			Assert.Equal(at, Find("Villain01BreakBody(Clone)").transform.position);
			Assert.True(SE(SEPlayer.Channel.kStandard).isPlaying);
		}

		[Fact]
		public void AVillainWithoutBreakBodyLetsItsJointsGoAndDrops()
		{
			StartBattle(villain: 1, stage: 0);
			Assert.NotNull(Villain.GetComponent<FixedJoint2D>());
			System.DebugVillainDestroy();
			Frames(2);
			// Destroying a villain without a break body removes its fixed and hinge joints so the
			// parts fall apart.
			Assert.Null(Villain.GetComponent<FixedJoint2D>());
			Assert.Null(Find("VillainHead").GetComponent<HingeJoint2D>());
			Assert.Equal(14, Find("VillainCannon").layer);
		}

		[Fact]
		public void TheLaserWarmsUpFiresWithRecoilAndSoundThenStops()
		{
			StartBattle(villain: 1, stage: 0);
			var charge = Villain.transform.Find("VillainCannon/LaserCharge").GetComponent<ParticleSystem>();
			// The charge particles start first; the beam must then appear within 80 frames, and
			// the charge stops.
			Until(() => charge.isPlaying);
			Assert.Null(Find("LaserBeam"));
			Until(() => Find("LaserBeam") != null, 80);
			Assert.False(charge.isPlaying);
			Assert.True(Find("LaserBeam").GetComponent<BoxCollider2D>().enabled);
			Assert.True(Villain.transform.Find("VillainCannon/LaserSpark").GetComponent<ParticleSystem>().isPlaying);
			Assert.True(Sounded(SEPlayer.Key.kLaser3));
			Frames(2);
			// Two frames after firing, the recoil has pushed the cannon to the right.
			Assert.True(Body("VillainCannon").velocity.x > 0);
			Frames(75);
			// The beam is gone 77 frames after it appeared, and the next fires within 160 frames.
			Assert.Null(Find("LaserBeam"));
			Until(() => Find("LaserBeam") != null, 160);
			// Once the villain's death is sent, the beam is removed and no new one fires.
			GameEventSender.Instance.VillainDeadEvent();
			Assert.Null(Find("LaserBeam"));
			Frames(300);
			Assert.Null(Find("LaserBeam"));
		}

		[Fact]
		public void TheMissileShooterMarksTheHeroFiresWithRecoilAndJetAndTheMissileExplodes()
		{
			StartBattle(villain: 2, stage: 1);
			Until(() => Find("LockOnMark(Clone)") != null);
			// Stopping the drone first means the velocity checked below comes only from its pull
			// toward the point 3 above the target.
			Body("VillainDrone").velocity = Vector2.zero;
			var target = Hero.transform.position;
			target.z = 0;
			// The mark sits on the hero's position with z set to 0, the same point the missile is
			// given.
			Assert.Equal(target, Find("LockOnMark(Clone)").transform.position);
			Until(() => Find("Missile(Clone)") != null, 30);
			var missile = Find("Missile(Clone)").GetComponent<Missile>();
			Assert.Equal(target, missile.targetPoint);
			Assert.NotNull(Find("JetEffect(Clone)"));
			Assert.True(Sounded(SEPlayer.Key.kLauncher));
			Assert.True(Body("VillainLauncher").velocity.magnitude > 0);
			var pull = (Vector2)(target + new Vector3(0, 3) - Find("VillainDrone").transform.position);
			Assert.True(Vector2.Dot(Body("VillainDrone").velocity, pull) > 0);
			AssertNoPushWhilePaused("VillainDrone", 5);
			Frames(5);
			// The mark is gone a few frames after launch.
			Assert.Null(Find("LockOnMark(Clone)"));
			Until(() => Find("MissileExplosion(Clone)") != null, 160);
			Assert.True(missile == null);
		}

		[Fact]
		public void TheBombMakerThrowsAGrowingBombTowardTheHeroThatExplodes()
		{
			StartBattle(villain: 3, stage: 1);
			Until(() => Find("BombLaunchEffect(Clone)") != null);
			Until(() => Find("Bomb(Clone)") != null, 110);
			var bomb = Find("Bomb(Clone)");
			Frames(1);
			// The bomb starts small, flies toward the hero's side and grows to full size within
			// about 20 frames.
			Assert.True(bomb.transform.localScale.x < 0.5f);
			Assert.True(Math.Sign(bomb.GetComponent<Rigidbody2D>().velocity.x) == Math.Sign(Hero.transform.position.x - bomb.transform.position.x));
			Assert.True(Sounded(SEPlayer.Key.kBombThrow));
			Frames(20);
			Assert.Equal(1f, bomb.transform.localScale.x, 1);
			Until(() => Find("BombExplosion(Clone)") != null, 150);
			Assert.True(bomb == null);
		}

		[Fact]
		public void TheArmsSwingThenStoreInTurnsWithEffectAndSoundAndTheChainsawRunsWhileTouching()
		{
			StartBattle(villain: 4, stage: 1);
			// The right saw starts swinging at 600 with the arm sound, then reverses; at that
			// point the left saw turns at -300.
			Assert.Equal(600f, Hinge("RightSaw").motor.motorSpeed);
			Assert.True(Sounded(SEPlayer.Key.kVillain03Arm));
			Until(() => Hinge("RightSaw").motor.motorSpeed < 0, 200);
			Assert.Equal(-300f, Hinge("LeftSaw").motor.motorSpeed);
			Until(() => Hinge("RightSaw").motor.motorSpeed > 0, 200);
			Assert.NotNull(Find("SwingEffect(Clone)"));
			Run("hit HeroHead RightSaw 1");
			Assert.True(Sounded(SEPlayer.Key.kChainsaw));
			// Touching a saw plays the chainsaw sound looped on the villain loop channel.
			Assert.True(SEPlayer.Instance.transform.GetChild((int)SEPlayer.Channel.kVillainLoopSound).GetComponent<AudioSource>().loop);
		}

		[Fact]
		public void TheHarpoonWaitsAtItsStartUntilAHeroComesNearThenIsThrownAtTheHeroUntilItsEnd()
		{
			StartBattle(villain: 4, stage: 1);
			var harpoon = Body("VillainHarpoon");
			harpoon.transform.position += Vector3.right;
			// The harpoon is moved off its start and drawn back toward it, to the left.
			AssertNoPushWhilePaused("VillainHarpoon", 10);
			Frames(150);
			Assert.True(harpoon.velocity.x < 0);
			harpoon.transform.position -= Vector3.right;
			harpoon.velocity = Vector2.zero;
			Assert.False(Sounded(SEPlayer.Key.kGroan));
			// A hero in the sensor wakes the harpoon; it groans, then is thrown toward the hero.
			Run("stay HeroHead InterceptionSensor 0");
			Until(() => Sounded(SEPlayer.Key.kGroan), 120);
			harpoon.velocity = Vector2.zero;
			Frames(30);
			var toHero = (Vector2)(Hero.transform.position - harpoon.transform.position);
			Assert.True(Vector2.Dot(harpoon.velocity, toHero) > 0);
			// After ThrowEnd the harpoon stays still, checked to three decimals.
			Villain.GetComponentInChildren<VillainDriveHarpoon>().ThrowEnd();
			harpoon.velocity = Vector2.zero;
			Frames(200);
			Assert.Equal(0f, harpoon.velocity.magnitude, 3);
		}

		[Fact]
		public void RosesRiseUnderTheHeroInARowThenSinkAndAreGone()
		{
			StartBattle(villain: 3, difficulty: 1, stage: 2);
			Until(() => Find("Rose(Clone)") != null);
			var first = Find("Rose(Clone)");
			Frames(60);
			// Four roses rise at once for this recipe, with a dust effect.
			Assert.Equal(4, Array.FindAll(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "Rose(Clone)").Length);
			Assert.NotNull(Find("DustUpEffect(Clone)"));
			var high = first.transform.position.y;
			Frames(100);
			// Each rose sinks later and is destroyed after about 220 frames in all.
			Assert.True(first.transform.position.y < high);
			Frames(60);
			Assert.True(first == null);
		}

		[Fact]
		public void TheFloaterHoversBetweenItsPointsAboveItsRecipeHeight()
		{
			StartBattle(villain: 1, stage: 2);
			var fixedPoint = Villain.transform.Find("fixedAddObj");
			var start = fixedPoint.position;
			Frames(200);
			Assert.NotEqual(start, fixedPoint.position);
			// The floating point moves between its points while kHeight holds this recipe's value.
			Assert.Equal(3f, Villain.GetComponent<VillainFloats>().kHeight);
		}

		[Fact]
		public void AHeroInRangeStartsTheInterceptionThenTheCheckerWaits()
		{
			StartBattle(villain: 0, stage: 1);
			Run("stay HeroHead InterceptionSensor 0");
			// A hero in the sensor starts the arm swing, which stops within 110 frames.
			Assert.True(Hinge("VillainArm").useMotor);
			Frames(110);
			Assert.False(Hinge("VillainArm").useMotor);
			Run("stay HeroHead InterceptionSensor 0");
			// Right after that the checker waits and ignores the sensor; 45 frames later a new
			// swing starts.
			Assert.False(Hinge("VillainArm").useMotor);
			Frames(45);
			Run("stay HeroHead InterceptionSensor 0");
			Assert.True(Hinge("VillainArm").useMotor);
		}

		[Fact]
		public void TheBreakBodyHeartBeats()
		{
			StartBattle(villain: 2, stage: 1);
			System.DebugVillainDestroy();
			Frames(8);
			// The heart swells past 1.05 at eight frames and is back to 1 thirty frames later.
			Assert.True(Find("Villain04BreakBody(Clone)").transform.Find("Heart").localScale.x > 1.05f);
			Frames(30);
			Assert.Equal(1f, Find("Villain04BreakBody(Clone)").transform.Find("Heart").localScale.x, 2);
		}

		[Fact]
		public void EachRecipeSetsHealthAndTheAttacksValuesAndDisables()
		{
			// Loads a recipe prefab by difficulty folder and file suffix.
			VillainRecipe R(string d, string n) => Resources.Load<GameObject>("LimpHero/Prefabs/VillainRecipe/" + d + "/VillainRecipe" + n).GetComponent<VillainRecipe>();
			foreach (var n in new[] { "01", "02", "04", "06", "05" })
			{
				float e = R("Easy", n + "_01").recipe.healthMax, m = R("Normal", n + "_01").recipe.healthMax, h = R("Hard", n + "_01").recipe.healthMax;
				// For each villain number health rises from Easy to Normal to Hard, and its Hard
				// _03 recipe names Stage03.
				Assert.True(e < m && m < h);
				Assert.Equal("Stage03", R("Hard", n + "_03").recipe.stageName);
			}
			var easy = R("Easy", "05_01").InstantiateVillain();
			var hard = R("Hard", "05_05").InstantiateVillain();
			var floats = R("Hard", "02_05").InstantiateVillain();
			var roses = R("Normal", "06_04").InstantiateVillain();
			var missile = R("Hard", "04_01").InstantiateVillain();
			var laser = R("Easy", "02_02").InstantiateVillain();
			var noMissile = R("Easy", "04_01").InstantiateVillain();
			// One frame lets each recipe apply its values and remove the components it disables
			// before the checks.
			Frames(1);
			Assert.Equal(R("Hard", "05_05").recipe.healthMax, hard.GetComponent<VillainController>().healthMax);
			Assert.Null(easy.GetComponent<VillainArmSwing>());
			Assert.Null(easy.GetComponent<VillainActionEventReceiver>());
			Assert.True(easy.GetComponentInChildren<VillainDriveHarpoon>().isNotThrown);
			Assert.Equal(2f, hard.GetComponent<VillainArmSwing>().kSwingWaitTime);
			Assert.Equal(1f, hard.GetComponentInChildren<VillainDriveHarpoon>().kThrowWaitTime);
			Assert.Equal(4f, floats.GetComponent<VillainFloats>().kHeight);
			Assert.Equal(2.5f, floats.GetComponent<VillainLaserLauncher>().kLaserDuration);
			Assert.Equal(2f, floats.GetComponent<VillainLaserLauncher>().kLaserWaitTime);
			Assert.Equal(4, roses.GetComponent<VillainGrowRose>().simultaneousGrowNum);
			Assert.Equal(3f, roses.GetComponent<VillainGrowRose>().kWaitTime);
			Assert.Equal(4f, roses.GetComponent<VillainBombMaker>().kWaitTime);
			Assert.Equal(2f, missile.GetComponent<VillainMissileShooter>().kWaitTime);
			// These recipes remove the laser launcher and missile shooter altogether.
			Assert.Null(laser.GetComponent<VillainLaserLauncher>());
			Assert.Null(noMissile.GetComponent<VillainMissileShooter>());
		}
	}
}
