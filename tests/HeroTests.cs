/*
 * Checks how each hero's body answers the left and right buttons in a battle by reading
 * hinge-joint limits and motors, rigidbody velocities, sound channels and spawned effects after
 * scripted presses, contacts and frames. The left button jumps from the ground and straightens the
 * body in the air. The right button triggers the hero's special part, chosen by the hero index
 * passed to StartBattle: kick, shot, anchor, laser and jet, slider, back flip, swinging arms,
 * growth or pull. Contact commands name a hero part, what it touches and a strength, and the
 * landing, death and win checks rest on them.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The heroes' controls in a battle: the left and right buttons, the ground, death and win.</summary>
	public class HeroTests : BattleTest
	{
		private static HeroController Ctrl => Hero.GetComponent<HeroController>();
		private static HingeJoint2D Joint(string part) => Find(part).GetComponent<HingeJoint2D>();
		private static Rigidbody2D Body(string part) => Find(part).GetComponent<Rigidbody2D>();
		private static AudioSource Channel(SEPlayer.Channel c) => SEPlayer.Instance.transform.GetChild((int)c).GetComponent<AudioSource>();
		/// <summary>
		/// Down and up in one command, then one frame, so the press has been handled before the
		/// caller asserts.
		/// </summary>
		private static void Press(string side) { Run("down Button" + side, "up Button" + side); Frames(1); }

		[Fact]
		public void LeftButtonJumpsFromTheGroundAndStraightensInTheAir()
		{
			StartBattle();
			Run("hit HeroRightReg Ground 1");
			Assert.True(Ctrl.IsEnableJump());
			Press("Left");
			Assert.True(Channel(SEPlayer.Channel.kStandard).isPlaying);
			// A jump bends the thigh limit to -80, leaves one hinge on the leg, so it is no longer
			// held to the ground, and sets the upper body's velocity to exactly (40, 90).
			Assert.Equal(-80f, Joint("HeroRightThigh").limits.min);
			Assert.Single(Find("HeroRightReg").GetComponents<HingeJoint2D>());
			Assert.Equal(new Vector2(40, 90), Body("HeroUpperBody").velocity);
			Assert.False(Ctrl.IsOnGround());
			// A second press in the air straightens the leg; after 50 frames the leg and its lower
			// joint take their relaxed limits.
			Press("Left");
			Assert.Equal(90f, Joint("HeroRightReg").limits.min);
			Assert.Equal(0f, Joint("HeroRightCus").limits.max);
			Frames(50);
			Assert.Equal(-20f, Joint("HeroRightReg").limits.min);
			Assert.Equal(-120f, Joint("HeroRightCus").limits.min);
		}

		[Fact]
		public void StraighteningPushesSlowPartsTowardTheirMarkers()
		{
			StartBattle();
			// The head already moves at 12, so it is left alone, while the foot gets 40 times its
			// offset to its marker: a marker 0.5 to the right gives a velocity of (20, 0).
			Body("HeroHead").velocity = new Vector2(12, 0);
			var foot = Body("HeroLeftReg");
			var toMarker = (Vector2)(Find("LeftRegPostureControl").transform.position - foot.transform.position);
			Press("Left");
			Assert.Equal(new Vector2(12, 0), Body("HeroHead").velocity);
			Assert.True(Vector2.Distance(toMarker * 40f, foot.velocity) < 0.01f);
		}

		[Fact]
		public void FaceDownHeroBendsItsBodyToStandUp()
		{
			// Hero index 2 answers the left press by bending its upper body and head, the
			// face-down stand-up.
			StartBattle(hero: 2);
			Press("Left");
			Assert.Equal(30f, Joint("HeroUpperBody").limits.max);
			Assert.Equal(40f, Joint("HeroHead").limits.min);
			Frames(50);
			Assert.Equal(-40f, Joint("HeroRightThigh").limits.min);
			Assert.Equal(-300f, Joint("HeroRightUpperarm").motor.motorSpeed);
		}

		[Fact]
		public void ArrowKeysPressTheButtonsAndTheGuideFades()
		{
			StartBattle();
			var image = Find("ButtonLeft").GetComponent<UnityEngine.UI.Image>();
			Assert.Equal(1f, image.color.a);
			// Arrow keys act as the buttons; the guide image fades to 0 within 20 frames and
			// returns to full alpha after 270 more.
			Run("key LeftArrow down");
			Frames(1);
			Assert.Equal(90f, Joint("HeroRightReg").limits.min);
			Run("key LeftArrow up", "key RightArrow down");
			Frames(20);
			Assert.Equal(0f, image.color.a);
			Assert.Equal(-45f, Joint("HeroLeftThigh").limits.min);
			Frames(270);
			Assert.Equal(1f, image.color.a);
		}

		[Fact]
		public void KickBendsTheLeftLegAndPushesTheRightWhileHeld()
		{
			StartBattle();
			Run("down ButtonRight");
			Frames(5);
			Assert.Equal(90f, Joint("HeroLeftCus").limits.max);
			Assert.True(Joint("HeroLeftThigh").useMotor);
			Assert.True(Body("HeroRightReg").velocity.x > 0 && Body("HeroRightReg").velocity.y < 0);
			// While held, the kick pushes the right leg forward and down every frame, but not
			// while paused; after release the velocity is no longer changed.
			AssertNoPushWhilePaused("HeroRightReg", 5);
			Run("up ButtonRight");
			var v = Body("HeroRightReg").velocity;
			Frames(5);
			Assert.Equal(v, Body("HeroRightReg").velocity);
			Assert.Equal(-40f, Joint("HeroLeftThigh").limits.min);
			Assert.False(Joint("HeroLeftCus").useMotor);
		}

		[Fact]
		public void BackFlipFlipsFromTheGroundAndRightsItselfOtherwise()
		{
			StartBattle(hero: 4);
			Press("Right");
			Assert.True(Channel(SEPlayer.Channel.kHeroSpecialSound).isPlaying);
			// In the air the back-flip hero rights itself: no lift on the body and the head pushed
			// down.
			Assert.Equal(Vector2.zero, Body("HeroUpperBody").velocity);
			Assert.True(Body("HeroHead").velocity.y < 0);
			Frames(30);
			Run("hit HeroLeftReg Ground 1");
			Press("Right");
			// From the ground the back flip is the jump mirrored, (-40, 90).
			Assert.Equal(new Vector2(-40, 90), Body("HeroUpperBody").velocity);
			Assert.False(Ctrl.IsOnGround());
		}

		[Fact]
		public void ShotLauncherFiresOneBulletPerReload()
		{
			StartBattle(hero: 1);
			Press("Right");
			Press("Right");
			// No bullet right after the second press; it leaves about ten frames later at 10 to
			// the right while the gun recoils at -50.
			Assert.Null(Find("HeroShotBullet(Clone)"));
			Frames(10);
			var bullet = Find("HeroShotBullet(Clone)");
			Assert.Equal(10f, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
			Assert.Equal(-50f, Body("Gun").velocity.x, 3);
			Assert.True(Find("MuzzleFire").GetComponent<ParticleSystem>().isPlaying);
			Assert.True(Channel(SEPlayer.Channel.kHeroSpecialSound).isPlaying);
			Press("Right");
			Frames(20);
			Run("hit HeroShotBullet(Clone) HeroHead 1");
			Frames(2);
			// A bullet survives hitting the hero's own head but is destroyed on the ground,
			// leaving an impact effect.
			Assert.NotNull(Find("HeroShotBullet(Clone)"));
			Run("hit HeroShotBullet(Clone) Ground 1");
			Frames(2);
			Assert.Null(Find("HeroShotBullet(Clone)"));
			Assert.NotNull(Find("HeroShotBulletImpactEffect(Clone)"));
			// After 60 frames the launcher has reloaded, so a press fires again.
			Frames(60);
			Press("Right");
			Frames(10);
			Assert.NotNull(Find("HeroShotBullet(Clone)"));
		}

		[Fact]
		public void AnchorSticksWhereItHitsUntilTheButtonIsReleased()
		{
			StartBattle(hero: 3);
			Run("down ButtonRight");
			Frames(1);
			var bullet = Find("HeroAnchorShotBullet(Clone)");
			// The bullet is moved to a known point so the spring's anchor and the rope's far end
			// can be compared with it exactly.
			bullet.transform.position = new Vector3(3, 4);
			Run("hit HeroAnchorShotBullet(Clone) Ground 1");
			Frames(3);
			var gun = Find("AnchorGun");
			Assert.Equal(new Vector2(3, 4), gun.GetComponent<SpringJoint2D>().connectedAnchor);
			var line = gun.GetComponent<LineRenderer>();
			Assert.True(line.enabled);
			Assert.Equal(new Vector3(3, 4), line.GetPosition(1));
			Assert.Equal(gun.transform.position, line.GetPosition(0));
			Run("up ButtonRight");
			Frames(1);
			Assert.Null(gun.GetComponent<SpringJoint2D>());
			Assert.False(line.enabled);
			// A bullet hitting the villain attaches no spring.
			Run("down ButtonRight", "hit HeroAnchorShotBullet(Clone) " + Villain.name + " 1");
			Frames(3);
			Assert.Null(gun.GetComponent<SpringJoint2D>());
		}

		[Fact]
		public void LaserPushesWhileHeldAndStopsOnReleaseAndAfterTheGameEnds()
		{
			StartBattle(hero: 2);
			Run("down ButtonRight");
			Frames(5);
			Assert.True(Find("HeroLaser").activeSelf);
			Assert.True(Find("JetFire").GetComponent<ParticleSystem>().isPlaying);
			Assert.True(Channel(SEPlayer.Channel.kHeroLoopSound).isPlaying);
			// Holding pushes the jet to the left; a laser touching the villain's head lowers its
			// health in one contact.
			Assert.True(Body("Jet").velocity.x < 0);
			AssertNoPushWhilePaused("Jet", 10);
			var villain = Villain.GetComponent<VillainController>();
			float health = villain.GetHealth();
			Run("stay HeroLaser VillainHead 0");
			Assert.True(villain.GetHealth() < health);
			Run("up ButtonRight");
			Frames(30);
			Assert.Null(Find("HeroLaser"));
			Assert.False(Channel(SEPlayer.Channel.kHeroLoopSound).isPlaying);
			Run("down ButtonRight");
			// With the button still held at death, the laser stays for 60 frames and is gone 150
			// frames later.
			System.RunSuicide();
			Frames(60);
			Assert.NotNull(Find("HeroLaser"));
			Frames(150);
			Assert.Null(Find("HeroLaser"));
		}

		[Fact]
		public void SliderFiresOnTheSecondPressAndReloadsAtTheEnd()
		{
			StartBattle(hero: 3);
			var slider = Find("HeroSlider").GetComponent<SliderJoint2D>();
			// The slider starts drawn back at translation 1; the first press drives it at 300, the
			// second fires it at -300 to 0, and about 10 frames later it reloads at 300.
			Assert.Equal(1f, slider.jointTranslation);
			Press("Right");
			Assert.Equal(300f, slider.motor.motorSpeed);
			Press("Right");
			Assert.Equal(-300f, slider.motor.motorSpeed);
			Frames(5);
			Assert.Equal(0f, slider.jointTranslation);
			Frames(10);
			Assert.Equal(300f, slider.motor.motorSpeed);
		}

		[Fact]
		public void UpperarmsSwingOnTheSecondPressAndRewind()
		{
			StartBattle(hero: 4);
			var arm = Joint("HeroRightUpperarm");
			// The arm rests at -90 with no motor; only the second press swings it, and it rewinds
			// back to -90 and releases the motor.
			Assert.Equal(-90f, arm.jointAngle);
			Assert.False(arm.useMotor);
			Press("Right");
			Assert.False(arm.useMotor);
			Press("Right");
			Assert.Equal(300f, arm.motor.motorSpeed);
			Frames(30);
			Assert.Equal(-300f, arm.motor.motorSpeed);
			Frames(40);
			Assert.Equal(-90f, arm.jointAngle);
			Assert.False(arm.useMotor);
		}

		[Fact]
		public void JetpackTurnsTheBodyUprightWhileHeld()
		{
			StartBattle(hero: 2);
			var body = Find("HeroUpperBody").transform;
			body.rotation = Quaternion.Euler(0, 0, 40);
			Run("down ButtonRight");
			Frames(3);
			// While held, the body turns upright fast: from 40 degrees to under 1 in three frames,
			// and from 340 to within 5 of 360 in one.
			Assert.True(body.eulerAngles.z < 1f);
			body.rotation = Quaternion.Euler(0, 0, 340);
			Frames(1);
			Assert.InRange(body.eulerAngles.z, 355f, 360f);
			Run("up ButtonRight");
			body.rotation = Quaternion.Euler(0, 0, 250);
			Frames(3);
			// Released, the body keeps whatever angle it is given.
			Assert.Equal(250f, body.eulerAngles.z, 2);
		}

		[Fact]
		public void ScaleFactorGrowsTheHeroWhileHeld()
		{
			StartBattle(hero: 1);
			Run("down ButtonRight");
			// The hero is scaled to 1.5 only while the button is held.
			Assert.Equal(1.5f, Hero.transform.localScale.x);
			Run("up ButtonRight");
			Assert.Equal(1f, Hero.transform.localScale.x);
		}

		[Fact]
		public void HeroIsPulledTowardTheVillainUntilTheGameEnds()
		{
			StartBattle(hero: 4);
			var body = Body("HeroRightUpperarm");
			Frames(10);
			// This hero is pulled toward the villain on its own, stops being pushed while paused
			// and after the game ends.
			Assert.True(body.velocity.x > 0);
			AssertNoPushWhilePaused("HeroRightUpperarm", 10);
			System.RunSuicide();
			Frames(1);
			var v = body.velocity;
			Frames(10);
			Assert.Equal(v, body.velocity);
		}

		[Fact]
		public void LandingLegsFixToConnectingGroundOnly()
		{
			StartBattle();
			Run("hit HeroLeftReg MoveFloor 1");
			Frames(1);
			Assert.True(Ctrl.IsEnableJump());
			// A moving floor allows a jump but does not count as ground and raises no dust.
			Assert.False(Ctrl.IsOnGround());
			Assert.Null(Find("DustUpEffect(Clone)"));
			Run("hit HeroRightReg Ground 3");
			Frames(1);
			Assert.True(Ctrl.IsOnGroundRight());
			// Landing with strength 3 sets the right thigh's upper limit to 20 and spawns dust.
			Assert.Equal(0f, Joint("HeroRightThigh").limits.max - 20f);
			Assert.NotNull(Find("DustUpEffect(Clone)"));
			Press("Left");
			// A contact right after the jump press is ignored; 30 frames later the same contact
			// lands the leg again.
			Run("hit HeroRightReg Ground 1");
			Assert.False(Ctrl.IsOnGround());
			Assert.False(Ctrl.IsEnableJump());
			Frames(30);
			Run("hit HeroRightReg Ground 1");
			Assert.True(Ctrl.IsOnGroundRight());
			var fix = Find("HeroRightReg").GetComponents<HingeJoint2D>()[1];
			// The second hinge joint on the leg is anchored at the leg's landing position.
			Assert.Equal((Vector2)Find("HeroRightReg").transform.position, fix.connectedAnchor);
		}

		[Fact]
		public void HeadHitKillsTheHeroLimply()
		{
			StartBattle();
			// A 0.2 head hit leaves the hero alive; a hit of 3 kills it, loosens the head to -60
			// and spawns both blood effects.
			Run("hit HeroHead Ground 0.2");
			Frames(1);
			Assert.Null(Find("BloodEffect"));
			Run("hit HeroHead Ground 3");
			Frames(1);
			Assert.True(Ctrl.IsDead());
			Assert.Equal(-60f, Joint("HeroHead").limits.min);
			Assert.NotNull(Find("BloodEffect"));
			Assert.NotNull(Find("FirstBloodEffect"));
			// Once dead, ground contact no longer counts as standing.
			Run("hit HeroRightReg Ground 1");
			Assert.False(Ctrl.IsOnGround());
		}

		[Fact]
		public void WinningStandsTheHeroUp()
		{
			StartBattle();
			Run("hit HeroRightReg Ground 1");
			System.DebugVillainDestroy();
			Frames(400);
			// After the win the leg is made heavy at mass 300 and the thigh limit set to 0,
			// standing the hero up under "YOU WIN".
			Assert.Equal(300f, Body("HeroRightReg").mass);
			Assert.Equal(0f, Joint("HeroRightThigh").limits.min);
			Assert.Contains("YOU WIN", Screen());
		}
	}
}
