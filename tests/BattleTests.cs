/*
 * Plays battles from set-up to their end: placement from a stage and a villain recipe, the
 * first-battle start screen, wins and the stage, villain and difficulty they advance to, victory
 * cards and the review prompt, death with its slow motion, ads and life rewards, hero offers,
 * pausing and scene changes. GameData.Instance is written before StartBattle to choose the case
 * and read afterwards to check counters, unlocks and indices. The host's Log and Screen dumps show
 * analytics events, ad calls and UI text. Frame counts after each step give the game's timed
 * sequences room to reach the asserted state.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class BattleSetUpTests : BattleTest
	{
		[Fact]
		public void TheRecipeOfTheChosenDifficultyGivesHeroVillainAndStagePlacedOnTheGround()
		{
			// Arguments are hero, villain, difficulty and stage; the recipe path below must match
			// this villain, stage and difficulty.
			StartBattle(0, 3, 1, 2);
			Assert.Equal(("Hero01", "Villain06", "Stage03"), (Hero.name, Villain.name, Stage.name));
			var recipe = Resources.Load<VillainRecipe>("LimpHero/Prefabs/VillainRecipe/Normal/VillainRecipe06_03").recipe;
			Assert.Equal(recipe.healthMax, Villain.GetComponent<VillainController>().healthMax);
			var prefab = Resources.Load<GameObject>("LimpHero/Prefabs/Stage/Stage03").transform;
			var ground = (BoxCollider2D)System.groundList[0];
			foreach (var (who, place) in new[] { (Hero, "Hero"), (Villain, "Villain") })
			{
				var p = prefab.Find(place + "PlacementPosition");
				// The placement markers are read from the stage prefab because the spawned stage
				// no longer has them, as asserted at the end of this loop.
				float min = p.Find(place + "PlacementPositionMin").position.x, max = p.Find(place + "PlacementPositionMax").position.x;
				Assert.InRange(who.transform.position.x, min, max);
				// A unit stands on the ground collider's top edge: its y + offset.y + size.y / 2;
				// a ground at y 0 with offset -1 and height 2 gives a top at 0.
				Assert.Equal(ground.transform.position.y + ground.offset.y + ground.size.y / 2, who.transform.position.y, 3);
				Assert.Null(Stage.transform.Find(place + "PlacementPosition"));
			}
			// The rest of the test checks the cross-wiring: control units handed to the button
			// bridge, the centre marker following hero and villain, both cameras following that
			// marker, and hero and villain referring to each other.
			Assert.Equal(Hero.GetComponents<HeroControlUnit>(), System.GetComponent<HeroControlButtonBridge>().heroControlUnit);
			var center = Stage.transform.Find("CenterPosition").GetComponent<MoveCenterPosition>();
			Assert.Equal((Hero, Villain), (center.target1, center.target2));
			Assert.Same(center, System.moveCenterPosition);
			foreach (var cam in new[] { "PersCamera", "OrthoCamera" }) Assert.Same(center.transform, Find(cam).GetComponent<SmoothFollowTarget>().target);
			Assert.Same(Villain, Hero.GetComponent<HeroController>().villain);
			Assert.Same(Hero, Villain.GetComponent<VillainController>().hero);
		}

		[Fact]
		public void WithNoLivesLeftTheLivesAndTheStageAreReset()
		{
			// With zero lives, starting stage 3 must refill lives to 5 and drop back to stage
			// index 0, showing "STAGE 1".
			GameData.Instance.remainingLives = 0;
			StartBattle(stage: 3);
			Assert.Equal((5, 0, "Stage01"), (GameData.Instance.remainingLives, GameData.Instance.stageIdx, Stage.name));
			Assert.Contains("STAGE 1", Screen());
		}
	}

	public class BattleStartTests : BattleTest
	{
		[Fact]
		public void TheFirstBattleWaitsForItsButtonAndALaterOneStartsAtOnce()
		{
			Run("scene GameScene");
			Frames(20);
			var pose = System.GetComponent<HeroPoseSetter>().heroPose;
			Assert.NotEmpty(pose.GetComponentsInChildren<HingeJoint2D>());
			// The first battle holds time at 0 with a posing copy of the hero until the start
			// button is clicked, and no play-count event is sent yet.
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown("FirstBattleUITop") && Shown("ButtonBattleStart"));
			Assert.False(Shown("ButtonLeft"));
			Assert.DoesNotContain("PlayCount", Log);

			Run("click ButtonBattleStart");
			Frames(20);
			Assert.Equal(1f, Time.timeScale);
			// Unity's bool conversion makes a destroyed object false, so this asserts that the
			// pose object is destroyed.
			Assert.False(pose);
			Assert.False(Shown("FirstBattleUITop") || Shown("ButtonBattleStart"));
			Assert.True(Shown("BattleUI") && Shown("ButtonLeft"));
			// The play count appears zero-padded to five digits, and the event is sent only once
			// the start is clicked.
			Assert.Contains("GA event: PlayCount/PlayCount/00001/1", Log);

			// A retry skips the start screen entirely and bumps the count to 2.
			System.ReTryGame();
			Frames(120);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Shown("FirstBattleUITop"));
			Assert.True(Shown("ButtonLeft"));
			Assert.Contains("GA event: PlayCount/PlayCount/00002/1", Log);
			Assert.Equal(2, GameData.Instance.playCount);
		}
	}

	public class BattleWinTests : BattleTest
	{
		[Fact]
		public void KillingTheVillainAndLandingWinsRecordsAndMovesToTheNextStage()
		{
			StartBattle();
			Win();
			Frames(150);
			Assert.True(Shown("HeroWinUI") && Shown("ButtonNext") && Shown("BattleReadyUI"));
			Assert.False(Shown("NextVillain") || Shown("ButtonLeft"));
			// Winning records the villain as destroyed for indices all 0 and sends a win event
			// naming the hero, the difficulty and the villain-stage pair.
			Assert.True(GameData.Instance.GetVillainDestroyed(0, 0, 0, 0));
			Assert.Contains("GA event: HeroWinCount/Hero01/Easy_Villain01_01/1", Log);
			Start();
			// After Start the stored stage index reads 1, one past the stage that was won.
			Assert.Equal(1, GameData.Instance.stageIdx);
		}

		[Fact]
		public void NoWinWhileTheHeroIsInTheAir()
		{
			StartBattle();
			// The villain is destroyed while the hero has not landed, so no win UI appears until
			// Land makes contact with the ground.
			System.DebugVillainDestroy();
			Frames(150);
			Assert.False(Shown("HeroWinUI"));
			Land();
			Frames(150);
			Assert.True(Shown("HeroWinUI"));
		}

		[Fact]
		public void NextStageWrapsStagesVillainsAndDifficulties()
		{
			StartBattle();
			var d = GameData.Instance;
			(int, int, int) Next(int difficulty, int villain, int stage)
			{
				(d.difficultyIdx, d.villainIdx, d.stageIdx) = (difficulty, villain, stage);
				// The helper writes the three indices, calls NextStage and returns what it left in
				// GameData.
				System.NextStage();
				return (d.difficultyIdx, d.villainIdx, d.stageIdx);
			}
			// Stage 1 just moves on to stage 2.
			Assert.Equal((0, 0, 2), Next(0, 0, 1));
			// After the last stage the stage wraps to 0, and with the next villain locked the
			// villain stays the same.
			Assert.Equal((0, 0, 0), Next(0, 0, 4));
			d.SetVillainUnLock(0, 1, true);
			// Once villain 1 is unlocked on difficulty 0 the wrap moves on to it.
			Assert.Equal((0, 1, 0), Next(0, 0, 4));
			d.SetVillainUnLock(1, 0, true);
			// From the last villain of a difficulty the wrap moves to villain 0 of the next
			// difficulty when that one is unlocked.
			Assert.Equal((1, 0, 0), Next(0, 1, 4));
			for (int v = 0; v < 5; v++) d.SetVillainUnLock(2, v, true);
			// From the last villain of difficulty 2 the wrap returns all three indices to 0.
			Assert.Equal((0, 0, 0), Next(2, 4, 4));
		}
	}

	public class BattleVictoryTests : BattleTest
	{
		[Fact]
		public void TheFifthStageUnlocksShowsTheCardsThenAsksForAReview()
		{
			StartBattle(stage: 4);
			Win();
			Frames(150);
			// Winning stage 5 on difficulty 0 unlocks the next villain and the next difficulty,
			// shows one card for each and sends an unlock event for each.
			Assert.True(Shown("CardNewVillain(Clone)") && Shown("CardNewModeNormal(Clone)"));
			Assert.NotNull(Find("Victory(Clone)"));
			var d = GameData.Instance;
			Assert.True(d.GetVillainUnLock(0, 1) && d.GetVillainUnLock(1, 0) && d.GetVillainAllStageCleared(0, 0));
			Assert.Contains("GA event: UnLockCount/UnLockCount/Easy_Villain02/1", Log);
			Assert.Contains("GA event: UnLockCount/UnLockCount/Normal_Villain01/1", Log);
			Frames(250);
			Assert.Contains("[ReviewScene]", Screen());
			// About 400 frames after the win, the review scene covers the victory with time
			// stopped.
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Shown("VictoryUI"));

			Run("click ButtonReview");
			Frames(40);
			// Choosing to review opens the store's review address and sets the flag to true; the
			// Later test shows the other answer setting it to false.
			Assert.Contains("OpenURL: store://review", Log);
			Assert.True(d.neverDemandedReview);
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain("[ReviewScene]", Screen());
			Assert.True(Shown("NextVillain") && Shown("NextVillain02(Clone)") && Shown("Easy"));
			Assert.False(Shown("Normal"));
			// The next-villain panel then offers villain index 1 on the easy difficulty, stage 0.
			Assert.Equal((0, 1, 0), (d.difficultyIdx, d.villainIdx, d.stageIdx));

			Run("down NextVillain");
			// Holding the panel down tints every graphic under it with the default pressed colour.
			Assert.All(Find("NextVillain").GetComponentsInChildren<Graphic>(), g => Assert.Equal(ColorBlock.defaultColorBlock.pressedColor, g.color));
		}

		[Fact]
		public void WithNothingNewNoCardsAndLaterAlsoResumes()
		{
			// Difficulty 2, stage 5: nothing is left to unlock, so no cards appear and no unlock
			// event is sent, but the review scene still comes.
			StartBattle(difficulty: 2, stage: 4);
			Win();
			Frames(60);
			Assert.True(Shown("Victory(Clone)"));
			Frames(90);
			Assert.DoesNotContain("CardNew", Screen());
			Frames(110);
			Assert.Contains("[ReviewScene]", Screen());
			Run("click ButtonLater");
			Frames(40);
			Assert.False(GameData.Instance.neverDemandedReview);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Shown("NextVillain"));
			Assert.DoesNotContain("UnLockCount", Log);
		}
	}
}

namespace Tests
{
	public class BattleDeadTests : BattleTest
	{
		[Fact]
		public void AHardHeadHitSpendsALifeSlowsTimeAndOffersATryAgainAfterAnAd()
		{
			StartBattle();
			Die();
			// A hard head hit drops time to 0.05 at once, then steps it to 0.4 and back to 1 over
			// about 120 frames.
			Assert.Equal(0.05f, Time.timeScale);
			var d = GameData.Instance;
			// Dying spends one of the five lives and counts one death.
			Assert.Equal((4, 1), (d.remainingLives, d.deathCount));
			Assert.Contains("GA event: HeroLoseCount/Hero01/Easy_Villain01_01/1", Log);
			Assert.False(Shown("ButtonLeft"));
			Frames(60);
			Assert.Equal(0.4f, Time.timeScale);
			Frames(60);
			Assert.Equal(1f, Time.timeScale);
			Frames(200);
			Assert.True(Shown("ButtonTryAgain") && Shown("ButtonCharacterSelect"));
			Assert.False(Shown("ButtonRestart") || Screen().Contains("(Clone)"));
			Assert.Contains("Ad shown: interstitial", Log);
			// Each death counts the hero-offer wait down by one from its first value.
			Assert.Equal(GameData.kHeroPresentationWaitCountFirst - 1, d.heroPresentationWaitCount);
			// After Start the spent life stays spent.
			Start();
			Assert.Equal(4, GameData.Instance.remainingLives);
		}

		[Fact]
		public void NoInterstitialOnceTheAdsAreRemoved()
		{
			GameData.Instance.removeADS = true;
			StartBattle();
			Die();
			Frames(400);
			Assert.True(Shown("ButtonTryAgain"));
			Assert.DoesNotContain("Ad shown: interstitial", Log);
		}

		[Fact]
		public void OutOfLivesTheMovieRewardGivesTenLivesCountedUpAfterTheAd()
		{
			// With one life left, the death uses it up, so the end screen offers the coin cards
			// and Restart instead of Try Again, without the interstitial ad.
			GameData.Instance.remainingLives = 1;
			StartBattle();
			Die();
			Frames(400);
			Assert.True(Shown("CardFreeCoin(Clone)") && Shown("CardCoinCharge(Clone)") && Shown("ButtonRestart"));
			Assert.DoesNotContain("Ad shown: interstitial", Log);
			Run("click CardFreeCoin(Clone)");
			Assert.Contains("Ad shown: movie reward", Log);
			// While the movie runs, lives still read 0, the coin-charge card is disabled and the
			// audio is muted; once it ends, lives become 10 and the card and audio come back.
			Assert.Equal(0, GameData.Instance.remainingLives);
			Assert.False(Find("CardCoinCharge(Clone)").GetComponent<Button>().enabled);
			Frames(20);
			Assert.Equal(0f, AudioListener.volume);
			Assert.Contains("Lives \"0\"", Screen());
			Assert.True(Shown("ButtonRestart"));
			Frames(150);
			Assert.False(GameData.Instance.movieRewardPlaying);
			Assert.Equal(10, GameData.Instance.remainingLives);
			Assert.True(Shown("ButtonTryAgain"));
			Assert.Equal(1f, AudioListener.volume);
			Assert.True(Find("CardCoinCharge(Clone)").GetComponent<Button>().enabled);
			Assert.Contains("Lives \"10\"", Screen());
			Assert.False(Shown("CardFreeCoin(Clone)"));
		}

		[Fact]
		public void AMovieClosedBeforeItsEndGivesNoLivesAndTheButtonsBack()
		{
			GameData.Instance.remainingLives = 1;
			StartBattle();
			Die();
			Frames(400);
			Run("click CardFreeCoin(Clone)");
			Frames(5);
			// the player closes the movie: the ad reports its close before its end
			AdfurikunMovieRewardUtility.instance.gameObject.SetActive(false);
			System.MovieRewardCallback(new ArrayList { (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSE, "", "" });
			Frames(150);
			Assert.Equal(0, GameData.Instance.remainingLives);
			Assert.True(System.remainingLivesSetter.enabled);
			Assert.True(Find("CardCoinCharge(Clone)").GetComponent<Button>().enabled);
		}

		[Fact]
		public void OfflineOnlyTheCoinCardAndRestartGivesTheLivesBack()
		{
			// Offline, the free-coin card and Try Again are not offered; Restart refills lives to
			// 5 and goes back to stage 0.
			Start(online: false);
			GameData.Instance.remainingLives = 1;
			StartBattle(stage: 2);
			System.RunSuicide();
			Frames(400);
			Assert.True(Shown("CardCoinCharge(Clone)") && Shown("ButtonRestart"));
			Assert.False(Shown("CardFreeCoin(Clone)") || Shown("ButtonTryAgain"));
			Run("click ButtonRestart");
			Frames(120);
			Assert.Equal((5, 0), (GameData.Instance.remainingLives, GameData.Instance.stageIdx));
			Assert.True(Shown("ButtonLeft"));
		}

		[Fact]
		public void WhenThePresentationIsDueAFreeTrialLendsAHeroForFiveLives()
		{
			(GameData.Instance.heroPresentationWaitCount, GameData.Instance.remainingLives) = (1, 1);
			StartBattle();
			Die();
			Frames(400);
			Assert.True(Shown("CardDesignHeroIcon02(Clone)"));
			Run("click CardFreeTrial(Clone)");
			Frames(120);
			var d = GameData.Instance;
			// The trial swaps in hero index 1, keeps hero 0 as the backup and gives 5 trial lives,
			// while the player's own lives stay at 0.
			Assert.Equal((1, 0, 5, 0), (d.heroIdx, d.backupHeroIdx, d.trialRemainingLives, d.remainingLives));
			Assert.Equal("Hero02", Hero.name);
			Assert.True(Shown("TrialIcon"));
			Assert.False(Shown("ButtonAddLives"));
			Assert.Contains("Lives \"5\"", Screen());
			d.trialRemainingLives = 1;
			Die();
			// Dying on the last trial life restores the backup hero and clears the trial lives.
			Assert.Equal((0, 0, 0), (d.heroIdx, d.trialRemainingLives, d.remainingLives));
		}

		[Fact]
		public void ThePickUpHeroIsOfferedAtItsPriceAndTheDeclinedPurchaseChangesNothing()
		{
			var d = GameData.Instance;
			(d.heroPresentationWaitCount, d.heroPresentationTrial, d.remainingLives) = (1, false, 1);
			StartBattle();
			Die();
			Frames(400);
			Assert.Contains("CardPickUp(Clone)", Screen());
			Assert.Contains("Text \"$1.99\"", Screen());
			Assert.True(Shown("CardDesignHeroIcon04(Clone)"));
			Run("click CardPickUp(Clone)");
			Frames(20);
			Assert.Equal((0, 0), (d.heroIdx, d.remainingLives));
			Assert.True(Shown("CardPickUp(Clone)"));
			// Declining leaves hero and lives unchanged, keeps the card up and restarts the wait
			// from its regular value.
			Assert.Equal(GameData.kHeroPresentationWaitCount - 1, d.heroPresentationWaitCount);
		}
	}

	public class BattleSceneTests : BattleTest
	{
		[Fact]
		public void BackToCharacterSelectThroughTheFadeGivesTheTrialHeroBack()
		{
			StartBattle();
			var d = GameData.Instance;
			(d.heroIdx, d.backupHeroIdx, d.trialRemainingLives) = (2, 0, 3);
			Run("click ButtonPause", "click ButtonQuit");
			// Quitting gives the backup hero back and clears the trial lives at once, before the
			// fade.
			Assert.Equal((0, 0), (d.heroIdx, d.trialRemainingLives));
			Frames(30);
			// After 30 frames the fade is still in the game scene; after 60 more the character
			// select scene is loaded, with time at normal speed.
			Assert.Contains("[GameScene]", Screen());
			Frames(60);
			Assert.Contains("[CharacterSelectScene]", Screen());
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void PauseStopsTimeOverTheSlowMotionAndResumeGivesItBack()
		{
			StartBattle();
			Run("click ButtonPause");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown("PauseMenu"));
			Frames(1);
			// The pause sound starts between 1 and 15 frames after the click, not on the click
			// itself.
			Assert.False(SE(SEPlayer.Channel.kStandard).isPlaying);
			Frames(14);
			Assert.True(SE(SEPlayer.Channel.kStandard).isPlaying);
			Run("click ButtonResume");
			Frames(5);
			// Resuming restores time only after its hide animation: still 0 after 5 frames, 1
			// after 25.
			Assert.Equal(0f, Time.timeScale);
			Frames(20);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Shown("PauseMenu"));
			Die();
			System.GetComponent<GameDataSetter>().StartPauseMenu();
			Frames(200);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Shown("CardRoot1"));
			System.GetComponent<GameDataSetter>().EndPauseMenu();
			// Pausing during the death slow motion holds time at 0 and keeps the end cards back
			// for 200 frames; ending the pause returns time to 0.05, not 1.
			Assert.Equal(0.05f, Time.timeScale);
		}

		[Fact]
		public void ALoopingShowCompletesAfterItsFirstPassAndTheMenuStillHides()
		{
			StartBattle();
			// The pause menu's first fade is set to ping-pong; the show must still finish after
			// its first pass, so the resume still hides the menu and restores time.
			Find("Canvas").transform.Find("PauseMenu").GetComponent<GUIAnimationFade>().animationData[0].loopType = iTween.LoopType.pingPong;
			Run("click ButtonPause");
			Frames(15);
			Assert.True(SE(SEPlayer.Channel.kStandard).isPlaying);
			Run("click ButtonResume");
			Frames(25);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Shown("PauseMenu"));
		}

		[Fact]
		public void NextAfterAWinPlaysTheNextStage()
		{
			StartBattle();
			Win();
			Frames(150);
			Run("click ButtonNext");
			Frames(120);
			Assert.Equal("Stage02", Stage.name);
			Assert.Contains("STAGE 2", Screen());
		}
	}
}
