/*
 * Checks each stage's gimmicks in a battle: every test starts a battle on one stage, then either
 * runs frames until a moving part reaches a target or feeds a contact with the "hit" command. The
 * results are read right after, from transforms, joints, the standard sound channel or a collider
 * mask.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The stages' gimmicks in a battle, as the hero runs into them.</summary>
	public class StageTests : BattleTest
	{
		/// <summary>
		/// Picks the SE player's child by the channel's enum value, so sound checks read that one
		/// source whatever clip it plays.
		/// </summary>
		private static AudioSource Standard => SEPlayer.Instance.transform.GetChild((int)SEPlayer.Channel.kStandard).GetComponent<AudioSource>();

		// Runs up to n frames until done() holds; false when it never does.
		private static bool Within(int n, Func<bool> done)
		{
			// done() is checked before each frame, so n frames give n + 1 checks counting the
			// final one below.
			for (int i = 0; i < n; i++, Frames(1)) if (done()) return true;
			return done();
		}

		[Fact]
		public void LiftMovesBetweenItsPointsWithItsRopeFollowing()
		{
			StartBattle(stage: 0);
			var lift = Find("MoveFloor").transform;
			var rope = Find("Rope").GetComponent<LineRenderer>();
			Assert.True(Within(200, () => lift.localPosition.y > 2.99f));
			Frames(1);
			// The rope's end point is updated a frame after the lift moves, hence the extra frame
			// before comparing.
			Assert.True(Vector3.Distance(lift.position, rope.GetPosition(1)) < 0.01f);
			// The rope's start stays fixed at (0, 6) while its end follows the lift.
			Assert.Equal(new Vector3(0, 6), rope.GetPosition(0));
			Assert.True(Within(200, () => lift.localPosition.y < 1.01f));
		}

		[Fact]
		public void SpinnerTurnsThroughItsAnglesAndLightsBlink()
		{
			StartBattle(stage: 1);
			var spinner = Find("Spinner").transform;
			var light = Find("StageLight1").GetComponent<SpriteRenderer>();
			Assert.True(Within(100, () => Mathf.Abs(spinner.eulerAngles.z - 90) < 0.1f));
			Assert.True(Within(100, () => Mathf.Abs(spinner.eulerAngles.z - 180) < 0.1f));
			Assert.True(Within(200, () => Mathf.Abs(light.color.a - 0.2f) < 0.01f));
			Assert.True(Within(200, () => light.color.a > 0.99f));
		}

		[Fact]
		public void DrumSoundsOnAHitThenWaits()
		{
			StartBattle(stage: 1);
			Frames(10);
			Run("hit HeroRightReg Drum 1");
			Assert.True(Standard.isPlaying);
			Standard.Stop();
			Run("hit HeroRightReg Drum 1");
			// A hit right after the sound is ignored while the drum waits.
			Assert.False(Standard.isPlaying);
			// After 26 frames the wait is over and a new hit sounds again.
			Frames(26);
			Run("hit HeroRightReg Drum 1");
			Assert.True(Standard.isPlaying);
		}

		[Fact]
		public void WallClingsToTheBodyButNotTheHeadAndLetsGoWhenItIsGone()
		{
			StartBattle(stage: 2);
			var wall = Find("ClingWall");
			Run("hit HeroHead ClingWall 1");
			// A head contact does not make the wall cling; a thigh contact adds a HingeJoint2D to
			// that body.
			Assert.Null(wall.GetComponent<HingeJoint2D>());
			Run("hit HeroRightThigh ClingWall 1");
			Assert.Equal(Find("HeroRightThigh").GetComponent<Rigidbody2D>(), wall.GetComponent<HingeJoint2D>().connectedBody);
			UnityEngine.Object.Destroy(Find("HeroRightThigh"));
			// Destroy takes effect at the end of a frame, so two frames pass before the joint is
			// checked.
			Frames(2);
			Assert.Null(wall.GetComponent<HingeJoint2D>());
		}

		[Fact]
		public void TireRimPassesItsHitsToTheTire()
		{
			StartBattle(stage: 2);
			Frames(10);
			Run("hit HeroRightReg TireRim 1");
			Assert.True(Standard.isPlaying);
		}

		[Fact]
		public void ConveyorLetsTheHeroGoOnAWin()
		{
			StartBattle(stage: 2);
			var belt = Find("Conveyor").GetComponent<SurfaceEffector2D>();
			// The mask includes the hero's tested layer bit while the battle runs; after the
			// villain is destroyed the bit is cleared, so the belt no longer acts on it.
			Assert.NotEqual(0, belt.colliderMask & 0x100);
			Run("hit HeroRightReg Conveyor 1");
			System.DebugVillainDestroy();
			Frames(5);
			Assert.Equal(0, belt.colliderMask & 0x100);
		}

		[Fact]
		public void TeleporterMovesTheHeroToTheExitAndLetsGoOfTheGround()
		{
			StartBattle(stage: 3);
			Run("hit HeroRightReg Ground 1", "hit HeroLeftReg Teleporter 1");
			var ctrl = Hero.GetComponent<HeroController>();
			// The teleport is immediate: the hero sits at the exit (-4, 4) and no longer counts as
			// on the ground.
			Assert.Equal(new Vector3(-4, 4), Hero.transform.position);
			Assert.False(ctrl.IsOnGround());
			Frames(1);
			// A frame later only one HingeJoint2D is left on the right leg.
			Assert.Single(Find("HeroRightReg").GetComponents<HingeJoint2D>());
		}

		[Fact]
		public void SpotLightSwingsBetweenItsAngles()
		{
			StartBattle(stage: 3);
			var spot = Find("SpotLight").transform;
			// eulerAngles are kept in 0 to 360, so a swing to -30 degrees reads as 330.
			Assert.True(Within(100, () => Mathf.Abs(spot.eulerAngles.z - 330) < 0.1f));
			Assert.True(Within(200, () => Mathf.Abs(spot.eulerAngles.z - 30) < 0.1f));
		}

		[Fact]
		public void SwitchDropsTheTrapFloor()
		{
			StartBattle(stage: 4);
			Assert.NotNull(Find("TrapFloor"));
			Run("hit HeroRightReg Switch 1");
			Assert.Null(Find("TrapFloor"));
		}
	}
}
