/*
 * Checks what a battle shows and plays: UI panels that slide, fade, rotate, scale and tint, the
 * health gauge, the camera, recording, the hero's control units, music and sound channels, and the
 * debug menu. Each test drives the game with Run commands and Frames, then reads transforms,
 * colours and component state of objects found by name. Mid-animation checks use InRange with
 * bounds just inside both ends, so they pass only while a tween is still moving. Later checks then
 * wait long enough for it to settle on its end value.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class BattleScreenTests : BattleTest
	{
		/// <summary>
		/// Alpha of the named object's Image; it throws if the object is not shown, because Find
		/// then returns null.
		/// </summary>
		private static float Alpha(string name) => Find(name).GetComponent<Image>().color.a;

		[Fact]
		public void UIsMoveFadeRotateScaleAndColourInAndOut()
		{
			Run("scene GameScene");
			Frames(7);
			// Seven frames in, the top panel must lie strictly between -300 and its rest height 0,
			// so it slides in rather than appearing; 20 more frames later it must sit exactly at
			// 0.
			Assert.InRange(Find("FirstBattleUITop").transform.localPosition.y, -299f, -1f);
			Assert.InRange(Alpha("FirstBattleUIBottom"), 0.01f, 0.99f);
			Frames(20);
			Assert.Equal((0f, 1f), (Find("FirstBattleUITop").transform.localPosition.y, Alpha("FirstBattleUIBottom")));
			// The start click plays the first-battle panels out and the battle UI in, so both are
			// caught mid-slide seven frames later.
			Run("click ButtonBattleStart");
			Frames(7);
			Assert.InRange(Find("FirstBattleUITop").transform.localPosition.y, -299f, -1f);
			Assert.InRange(Find("BattleUI").transform.localPosition.y, -299f, -1f);
			Frames(20);
			Assert.False(Shown("FirstBattleUITop") || Shown("FirstBattleUIBottom"));
			System.RunSuicide();
			// Each wait is capped at 400 frames, so a panel that never appears fails on the next
			// assert instead of hanging the test.
			for (int i = 0; i < 400 && !Shown("HeroDeadUIMiddle"); i++) Frames(1);
			Frames(5);
			Assert.InRange(Find("HeroDeadUIMiddle").transform.localEulerAngles.z, 1f, 89f);
			for (int i = 0; i < 400 && !Shown("HeroDeadUIBottom"); i++) Frames(1);
			Frames(5);
			Assert.InRange(Find("HeroDeadUIBottom").transform.localScale.x, 0.01f, 0.99f);
			Frames(20);
			Assert.Equal(1f, Find("HeroDeadUIBottom").transform.localScale.x);
		}

		[Fact]
		public void TheVictoryColoursOutAndTheWinButtonsFollowTheirRootsAlpha()
		{
			GameData.Instance.neverDemandedReview = true;
			StartBattle(stage: 4);
			Win();
			// Waits until the victory image stops being pure white, or is gone, then samples it
			// three frames into its tint.
			for (int i = 0; i < 400 && Shown("VictoryUI") && Find("VictoryUI").GetComponent<Image>().color == Color.white; i++) Frames(1);
			Frames(3);
			var c = Find("VictoryUI").GetComponent<Image>().color;
			Assert.InRange(c.a, 0.01f, 0.99f);
			// Red must equal alpha to three decimals, so the colour darkens in step with the fade:
			// at alpha 0.4 red is also 0.4.
			Assert.Equal(c.r, c.a, 3);
			for (int i = 0; i < 400 && !Shown("HeroWinUI"); i++) Frames(1);
			Frames(5);
			Assert.InRange(Alpha("ButtonRoot"), 0.01f, 0.99f);
			// The Next button and the next-villain text may trail the root's alpha by at most 0.1
			// but never exceed it.
			foreach (var a in new[] { Alpha("ButtonNext"), Find("NextVillain").GetComponentInChildren<Text>().color.a })
				Assert.InRange(a, Alpha("ButtonRoot") - 0.1f, Alpha("ButtonRoot"));
		}

		[Fact]
		public void OneButtonIsPressedAtATimeButTheControlButtons()
		{
			StartBattle();
			// Holding Pause down makes the other buttons non-interactable, while the left control
			// button stays usable.
			Run("down ButtonPause");
			Assert.False(Find("ButtonAddLives").GetComponent<Button>().interactable);
			Assert.True(Find("ButtonLeft").GetComponent<Button>().interactable);
			// The disabled marker is stripped from the screen dump so the check only looks at the
			// button and its child text.
			Assert.Contains("ButtonAddLives\n        Text \"+\"", Screen().Replace(" (disabled)", ""));
			Run("up ButtonPause");
			Assert.True(Find("ButtonAddLives").GetComponent<Button>().interactable);
		}

		[Fact]
		public void TheHealthGaugeFollowsTheVillainsHealth()
		{
			StartBattle();
			Frames(50);
			Land();
			Run("stay HeroRightReg Villain01 5");
			Frames(15);
			var villain = Villain.GetComponent<VillainController>();
			// The five-frame kick must take the villain's health to between 10% and 90% of its
			// maximum, e.g. 60 of 100 gives 0.6.
			float rate = villain.GetHealth() / villain.healthMax;
			Assert.InRange(rate, 0.1f, 0.9f);
			Assert.Equal(rate, Find("HealthGauge").transform.localScale.x, 3);
			// The back gauge holds at full while the front one jumps, and only catches up to the
			// same rate after 40 more frames.
			Assert.Equal(1f, Find("HealthGaugeBack").transform.localScale.x);
			Frames(40);
			Assert.Equal(rate, Find("HealthGaugeBack").transform.localScale.x, 3);
		}

		[Fact]
		public void TheCamerasFollowTheMiddleOfHeroAndVillainThenTheDeadHero()
		{
			StartBattle();
			Frames(20);
			var center = System.moveCenterPosition.transform;
			var cam = Find("OrthoCamera");
			float distance = (Villain.transform.position - Hero.transform.position).magnitude;
			Assert.Equal((Hero.transform.position.x + Villain.transform.position.x) / 2, center.position.x, 2);
			// Orthographic size is half the hero-villain distance clamped to 4.5..7: a distance of
			// 10 gives 5, a distance of 20 gives 7.
			Assert.Equal(Mathf.Clamp(distance / 2, 4.5f, 7f), cam.GetComponent<Camera>().orthographicSize, 2);
			Assert.True((center.position + new Vector3(0, 7.5f) - cam.transform.position).magnitude < 0.2f);
			Die();
			Frames(400);
			// Once the hero is dead the size settles at 7, the clamp's upper bound.
			Assert.Equal(7f, cam.GetComponent<Camera>().orthographicSize, 2);
		}

		[Fact]
		public void TheBattleIsRecordedAndCanBeSharedOrReplayedAfter()
		{
			StartBattle();
			Assert.True(Everyplay.IsRecording());
			Assert.False(Shown("ButtonShare"));
			Die();
			Frames(400);
			Run("click ButtonShare");
			Assert.False(Everyplay.IsRecording());
			Run("click ButtonReplay");
			Assert.Contains("Everyplay: sharing", Log);
			Assert.Contains("Everyplay: replay", Log);
		}

		[Fact]
		public void TheHeroIsOnOnlyBetweenTheStartAndTheEnd()
		{
			Run("scene GameScene");
			Frames(3);
			// The component instances are fetched once, so the same units are checked disabled
			// before the start, enabled after it and disabled again at death.
			var units = Hero.GetComponents<HeroControlUnit>();
			Assert.All(units, u => Assert.False(u.enabled));
			Run("click ButtonBattleStart");
			Assert.All(units, u => Assert.True(u.enabled));
			Die();
			Assert.All(units, u => Assert.False(u.enabled));
		}

		[Fact]
		public void TheBgmLoopsAndTheSoundsPlayOnceLoopAndFadeOut()
		{
			StartBattle(villain: 4);
			var bgm = MainBGMLoopController.Instance.currentBgmSource;
			// Set just before the track's end; two frames later it must have jumped back to
			// between 4 and 4.1 seconds rather than run on.
			bgm.time = 55.99f;
			Frames(2);
			Assert.InRange(bgm.time, 4f, 4.1f);
			Run("hit HeroLeftReg RightSaw 1");
			var loop = SE(SEPlayer.Channel.kVillainLoopSound);
			Frames(60);
			Assert.True(loop.isPlaying);
			Run("part HeroLeftReg RightSaw");
			Frames(10);
			// Ten frames after the saw parts, the loop is mid-fade; 20 frames later it has
			// stopped.
			Assert.InRange(loop.volume, 0.1f, 0.9f);
			Frames(20);
			Assert.False(loop.isPlaying);
			Die();
			Assert.True(SE(SEPlayer.Channel.kJingle).isPlaying);
		}
	}

	public class BattleDebugTests : BattleTest
	{
		/// <summary>
		/// Invokes the button's click handlers directly; Transform.Find also finds inactive
		/// children, so the menu need not be shown.
		/// </summary>
		private static void Tap(string name) => System.debugMenu.transform.Find(name).GetComponent<Button>().onClick.Invoke();

		[Fact]
		public void TheDebugMenuIsHiddenInTheReleaseBuildAndShowsTheChoiceWhenShown()
		{
			StartBattle(0, 0, 0, 3);
			Assert.False(Shown("DebugMenu"));
			System.debugMenu.SetActive(true);
			Frames(1);
			Assert.Equal(3, Find("DropdownStage").GetComponent<Dropdown>().value);
		}

		[Fact]
		public void TheDropdownsPlayTheChosenStageHeroVillainAndDifficulty()
		{
			StartBattle();
			var menu = System.debugMenu.transform;
			// The starting value is rewritten before the loop; each dropdown change below then
			// reloads the battle, which the 120-frame waits cover.
			menu.Find("DropdownHero").GetComponent<Dropdown>().value = 0;
			Frames(120);
			Assert.Equal("Stage01", Stage.name);
			// Each tuple names a dropdown, its new value and the stage, villain or hero name
			// expected after the reload; changing the difficulty keeps villain index 3, so
			// Villain06 is still expected.
			foreach (var (name, value, want) in new[] { ("Stage", 2, "Stage03"), ("Villain", 3, "Villain06"), ("Difficulty", 1, "Villain06"), ("Hero", 1, "Hero02") })
			{
				System.debugMenu.transform.Find("Dropdown" + name).GetComponent<Dropdown>().value = value;
				Frames(120);
				Assert.Contains(want, new[] { Stage.name, Villain.name, Hero.name });
			}
			var d = GameData.Instance;
			Assert.Equal((1, 3, 1, 2), (d.heroIdx, d.villainIdx, d.difficultyIdx, d.stageIdx));
		}

		[Fact]
		public void TheDebugButtonsChangeLivesUnlocksSaveAndTheBattle()
		{
			StartBattle();
			var d = GameData.Instance;
			Tap("ButtonAddCoin");
			// One tap of the add button must leave exactly 15 lives.
			Assert.Equal(15, d.remainingLives);
			Tap("ButtonCoinZero");
			Assert.Equal(0, d.remainingLives);
			Tap("ButtonAllUnLock");
			Assert.True(d.GetHeroUnLock(4) && d.GetVillainUnLock(2, 4));
			// Deleting the save puts lives back to 5 and relocks the hero and villain the unlock
			// tap opened.
			Tap("ButtonSaveDelete");
			Assert.Equal(5, d.remainingLives);
			Assert.False(d.GetHeroUnLock(4) || d.GetVillainUnLock(2, 4));
			// With debug mode on, the suicide tap and a five-frame kick leave time at normal speed
			// and the villain at full health; the second tap turns the mode off before the villain
			// is destroyed.
			Tap("ButtonDebugMode");
			Tap("ButtonSuicide");
			Land();
			Run("stay HeroRightReg Villain01 5");
			Frames(20);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(Villain.GetComponent<VillainController>().healthMax, Villain.GetComponent<VillainController>().GetHealth());
			Tap("ButtonDebugMode");
			Tap("ButtonVillainDestroy");
			Frames(150);
			Assert.True(Shown("HeroWinUI"));
		}
	}
}
