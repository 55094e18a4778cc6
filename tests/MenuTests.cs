/*
 * Drives the menu scenes end to end through the host's text commands. Each class derives from
 * HostTest, so every test begins on a fresh data folder at the title screen. A test then clicks or
 * drags named objects and runs frames so transitions and animations finish. It checks the rendered
 * screen text, the captured console log, GameData fields or the saved PlayerPrefs.json. Clicking a
 * buy button ends in a declined payment, so paid outcomes are reached by calling ProcessPurchase
 * directly. MenuSaveTests.Saved is shared with the shop tests to read the saved game data.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Character select: hero and villain carousels, their lock and price overlays, Reset and Play.
	/// </summary>
	public class MenuCharacterSelectTests : HostTest
	{
		[Fact]
		public void CarouselsShowNamesLocksAndPriceAndResetBringsThemBack()
		{
			Run("click ButtonStart");
			// Sixty frames give the scene change from the title time to finish before the screen
			// is read.
			Frames(60);
			Assert.Contains("ButtonPlay", Screen());
			// Drag values are normalized scroll positions; the asserts below expect 0.75 to land
			// on HeroName02 and 0.5 on VillainName04.
			Run("drag HeroScrollView 0.75", "drag VillainScrollView 0.5");
			Frames(40);
			var s = Screen();
			Assert.Contains("HeroName02", s);
			Assert.Contains("HeroLock", s);
			// The screen dump indents each child line, so the price is matched as the button's
			// nested Text line; "\r" is stripped so the match also holds with Windows line
			// endings.
			Assert.Contains("ButtonHeroUnlock\n        Text \"$0.99\"", s.Replace("\r", ""));
			Assert.Contains("VillainName04", s);
			Assert.Contains("Difficulty\n        Normal\n", s.Replace("\r", ""));
			Assert.Contains("VillainLock", s);
			// With a locked hero or villain chosen, Play is hidden and Reset is offered in its
			// place.
			Assert.DoesNotContain("ButtonPlay", s);
			Assert.Contains("ButtonReset", s);

			Run("click ButtonHeroUnlock");
			// The store declines the payment, so the hero at index 1 must stay locked.
			Assert.Contains("OnPurchaseFailed: FAIL. Product: 'jp.co.gardador.gardador0003.hero00', PurchaseFailureReason: PaymentDeclined", Log);
			Assert.False(GameData.Instance.GetHeroUnLock(1));

			// Reset scrolls both carousels back to the first unlocked entries and Easy, which
			// brings Play back and hides Reset.
			Run("click ButtonReset");
			Frames(50);
			s = Screen();
			Assert.Contains("HeroName01", s);
			Assert.Contains("VillainName01", s);
			Assert.Contains("Easy", s);
			Assert.DoesNotContain("HeroLock", s);
			Assert.DoesNotContain("ButtonReset", s);
			Assert.Contains("ButtonPlay", s);
			// Position 1 is the first hero; position 0 is the other end, used below to reach hero
			// index 4.
			Assert.Equal(1f, Find("HeroScrollView").GetComponent<ScrollRect>().horizontalNormalizedPosition);
		}

		[Fact]
		public void PlayAppliesBothAndStartsStageOneOnlyForANewVillain()
		{
			// Hero 4 and villain (2, 3) are unlocked before the scene opens, and stageIdx is set
			// to 3 so the test can see whether Play resets it.
			var data = GameData.Instance;
			data.SetHeroUnLock(4, true);
			data.SetVillainUnLock(2, 3, true);
			data.stageIdx = 3;
			Run("click ButtonStart");
			Frames(60);
			Run("drag HeroScrollView 0");
			Frames(40);
			Run("click ButtonPlay");
			Frames(60);
			Assert.Equal(4, data.heroIdx);
			// Play with an unchanged villain keeps the stage the player had reached.
			Assert.Equal(3, data.stageIdx);

			// The scene command loads character select directly, so two frames are enough before
			// dragging.
			Run("scene CharacterSelectScene");
			Frames(2);
			// This position selects villain 3 at difficulty 2, as the tuple asserted below shows.
			Run("drag VillainScrollView 0.9285714");
			Frames(40);
			Run("click ButtonPlay");
			Frames(60);
			// Choosing a different villain restarts at stage 0 and loads the battle scene.
			Assert.Equal((4, 3, 2, 0), (data.heroIdx, data.villainIdx, data.difficultyIdx, data.stageIdx));
			Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void NoTapReachesTheBattleBeforeItStartsSoTheDebugUnlockStaysHidden()
		{
			Run("scene GameScene");
			// The debug unlock button cannot be clicked before the battle starts; the command run
			// is expected to fail with an ArgumentException.
			Assert.Throws<System.ArgumentException>(() => Run("click ButtonAllUnLock"));
			Frames(60);
			Run("scene CharacterSelectScene");
			Frames(30);
			Run("drag HeroScrollView 0.75");
			Frames(40);
			Assert.Contains("HeroLock", Screen());
			// Back on character select, hero 1 is still locked, so no unlock happened.
			Assert.False(GameData.Instance.GetHeroUnLock(1));
		}

		[Fact]
		public void RestoreReportsUnsupportedOffAppleAndIsHiddenOnAndroid()
		{
			Run("click ButtonStart");
			Frames(60);
			Run("click ButtonRestore");
			// Restore is only supported on Apple platforms; on LinuxPlayer it just logs the
			// failure with the current platform.
			Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log);

			// Restarting as Android hides the Restore button altogether.
			Start(platform: RuntimePlatform.Android);
			Run("click ButtonStart");
			Frames(60);
			Assert.DoesNotContain("ButtonRestore", Screen());
		}
	}

	public class MenuRecordsTests : HostTest
	{
		/// <summary>
		/// Walks Content's children by position: villain row, the named difficulty frame, the stage
		/// slot, then that slot's FrameOn marker.
		/// </summary>
		private static bool On(int villain, string difficulty, int stage) =>
			Find("Content").transform.GetChild(villain).FindChild(difficulty).GetChild(stage).FindChild("FrameOn").gameObject.activeSelf;

		/// <summary>
		/// GetComponentsInChildren skips inactive objects by default, so this counts only lit
		/// frames on the current page.
		/// </summary>
		private static int OnCount() => Find("Content").GetComponentsInChildren<Transform>().Count(t => t.name == "FrameOn");

		[Fact]
		public void ShowsPlayTimeDeathsAndEachHerosDestroyedVillainsWrapping()
		{
			var data = GameData.Instance;
			// 3 h 25 min 10 s is 12310 seconds; the screen shows hours and minutes only, "03:25".
			data.playTime = 3 * 3600 + 25 * 60 + 10;
			data.deathCount = 1234;
			data.SetVillainDestroyed(1, 1, 2, 3, true);
			data.SetVillainDestroyed(4, 2, 4, 0, true);
			Run("click ButtonRecords");
			Frames(40);
			var s = Screen();
			Assert.Contains("PlayTime \"03:25\"", s);
			// Deaths are formatted with a thousands separator, 1234 as "1,234".
			Assert.Contains("Deaths \"1,234\"", s);
			Assert.Contains("HeroName01", s);
			// The first hero's page has no destroyed villain recorded, so no frame is lit.
			Assert.Equal(0, OnCount());

			Run("click ButtonNext");
			Assert.Contains("RecordsHeroIcon02", Screen());
			Assert.True(On(2, "NormalFrame", 3));
			Assert.Equal(1, OnCount());

			// Prev twice from page 2 goes to page 1 and then wraps to the last page, 09.
			Run("click ButtonPrev", "click ButtonPrev");
			Assert.Contains("RecordsHeroIcon09", Screen());
			Assert.True(On(4, "HardFrame", 0));
			Assert.Equal(1, OnCount());

			Run("click ButtonNext");
			// Next from the last page wraps to page 1, which again has nothing lit.
			Assert.Equal(0, OnCount());
		}
	}

	public class MenuOptionTests : HostTest
	{
		/// <summary>
		/// Loads the title sprite for one language folder; tests compare it by reference with the
		/// image shown.
		/// </summary>
		private static Sprite Sprite(string lang) => Resources.Load<Sprite>("LimpHero/Textures/Language/" + lang + "/OptionTitle");

		[Fact]
		public void SoundAndNotificationSwitch()
		{
			Run("click ButtonOption");
			Frames(40);
			// Sound starts on, so only its On button is visible; clicking it swaps to Off and
			// mutes the listener.
			Assert.DoesNotContain("ButtonSoundOff", Screen());
			Run("click ButtonSoundOn");
			Frames(1);
			Assert.DoesNotContain("ButtonSoundOn", Screen());
			Assert.Contains("ButtonSoundOff", Screen());
			Assert.Equal(0f, AudioListener.volume);
			Run("click ButtonSoundOff");
			Frames(1);
			Assert.Contains("ButtonSoundOn", Screen());
			Assert.Equal(1f, AudioListener.volume);

			Run("click ButtonNotifyOff");
			Assert.False(GameData.Instance.enableNotify);
			Run("click ButtonNotifyOn");
			Assert.True(GameData.Instance.enableNotify);
		}

		[Fact]
		public void LanguageChoiceChangesTheImageAndNoneFollowsTheSystem()
		{
			// Restart with French as the system language, so the option image starts in French.
			Start(SystemLanguage.French);
			Run("click ButtonOption");
			Frames(40);
			var image = Find("LanguageImage").GetComponent<Image>();
			Assert.Same(Sprite("fr"), image.sprite);
			Run("click ButtonLanguageZh_Hant");
			Assert.Same(Sprite("zh-Hant"), image.sprite);
			Run("click ButtonLanguageNone");
			// Choosing None follows the system language again, back to French.
			Assert.Same(Sprite("fr"), image.sprite);
		}
	}

	public class MenuShopTests : HostTest
	{
		[Fact]
		public void CoinButtonsShowPricesAndPurchasesAreDeclined()
		{
			Run("click ButtonShop");
			Frames(40);
			var s = Screen().Replace("\r", "");
			string[] prices = { "$0.99", "$3.99", "$5.99", "$9.99" };
			// Coin buttons 00 to 03 each carry their price as a nested Text line.
			for (int i = 0; i < 4; i++) Assert.Contains("ButtonCoin0" + i + "\n      Text \"" + prices[i] + "\"", s);
			Run("click ButtonCoin02");
			Assert.Contains("OnPurchaseFailed: FAIL. Product: 'jp.co.gardador.gardador0003.coin02', PurchaseFailureReason: PaymentDeclined", Log);
			// A declined purchase leaves the starting five lives untouched.
			Assert.Equal(5, GameData.Instance.remainingLives);
		}

		[Fact]
		public void PaidCoinsAddLivesRemoveAdsSaveAndSoundAndAHeroIsUnlocked()
		{
			Run("click ButtonShop");
			Frames(40);
			// A paid coin01 raises lives from 5 to 115, turns ads off, plays the add-coin sound
			// and saves at once, as the saved JSON shows.
			Buy("coin01", ProductType.Consumable);
			Assert.Equal(115, GameData.Instance.remainingLives);
			Assert.True(GameData.Instance.removeADS);
			Assert.True(SEPlayer.Instance.IsLoadedAudioClip((int)SEPlayer.Key.kAddCoin));
			Assert.Equal(115, MenuSaveTests.Saved(DataPath).GetProperty("m_remainingLives").GetInt32());

			// A non-consumable hero02 unlocks hero index 3, both in memory and in the saved
			// m_heroUnLock array.
			Buy("hero02", ProductType.NonConsumable);
			Assert.True(GameData.Instance.GetHeroUnLock(3));
			Assert.True(MenuSaveTests.Saved(DataPath).GetProperty("m_heroUnLock")[3].GetBoolean());
		}

		/// <summary>
		/// Builds a product with the same id for both ids and hands it straight to ProcessPurchase,
		/// skipping the store's payment step.
		/// </summary>
		private static void Buy(string id, ProductType type) =>
			Purchaser.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, type))));
	}

	public class MenuSaveTests : HostTest
	{
		/// <summary>
		/// PlayerPrefs.json stores values as strings; the game data sits under "PASD" as a JSON
		/// string, so it is parsed twice.
		/// </summary>
		internal static JsonElement Saved(string dataPath)
		{
			var prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.json")));
			return JsonDocument.Parse(prefs.RootElement.GetProperty("PASD").GetString()).RootElement;
		}

		[Fact]
		public void CloudSaveThenLoadMergesTheSavedFieldsBack()
		{
			Run("click ButtonSave");
			Frames(40);
			Assert.Contains("Authenticate: Login successful!", Log);
			Assert.True(Find("ButtonCloudSave").GetComponent<Button>().enabled);
			// Only this value is saved to the cloud; it is changed to 99 before loading to prove
			// the load brings 7 back.
			GameData.Instance.deathCount = 7;
			Run("click ButtonCloudSave");
			Frames(2);
			Assert.Contains("[SaveSuccessfulScene]", Screen());
			Run("click ButtonOK");
			Frames(2);
			Assert.DoesNotContain("SaveSuccessful", Screen());

			GameData.Instance.deathCount = 99;
			GameData.Instance.remainingLives = 2;
			Run("click ButtonCloudLoad");
			Frames(2);
			Assert.Contains("[LoadSuccessfulScene]", Screen());
			Assert.Equal(7, GameData.Instance.deathCount);
			// remainingLives was 5 when saved but stays 2 after the load, so the load merges some
			// fields rather than replacing everything.
			Assert.Equal(2, GameData.Instance.remainingLives);
		}

		[Fact]
		public void OfflineTheSignInFailsAndRequestsAnswerErrorsThatShowTheFailures()
		{
			// Starting offline makes sign-in fail, so the cloud save button is disabled and no
			// result scene appears.
			Start(online: false);
			Run("click ButtonSave");
			Frames(40);
			Assert.Contains("warning: Authenticate: Failed to sign in with Google Play Games.", Log);
			Run("click ButtonCloudSave");
			Frames(2);
			Assert.False(Find("ButtonCloudSave").GetComponent<Button>().enabled);
			Assert.DoesNotContain("[SaveSuccessfulScene]", Screen());

			Start();
			Run("click ButtonSave");
			Frames(40);
			// Here sign-in succeeded first; going offline afterwards makes the save and load
			// requests themselves fail, showing the failure scenes.
			Run("online off", "click ButtonCloudSave");
			Frames(2);
			Assert.Contains("[SaveFailedScene]", Screen());
			Run("click ButtonOK");
			Frames(2);
			Run("click ButtonCloudLoad");
			Frames(2);
			Assert.Contains("[LoadFailedScene]", Screen());
		}

		[Fact]
		public void LoadWithNothingSavedShowsTheFailure()
		{
			Run("click ButtonSave");
			Frames(40);
			Run("click ButtonCloudLoad");
			Frames(2);
			Assert.Contains("[LoadFailedScene]", Screen());
			Assert.Contains("OnSavedGameLoaded: No data saved to the cloud yet...", Log);
		}

		[Fact]
		public void TestScreenShowsTheDataLogsCallbacksAutoSavesOnlyChangesAndDeletes()
		{
			var prefs = Path.Combine(DataPath, "PlayerPrefs.json");
			Run("scene TestSaveLoadScene");
			Frames(2);
			Run("click ButtonCloudAuthenticate", "click ButtonCloudSave", "click ButtonCloudLoad");
			// Of the three calls, exactly two log a true callback.
			Assert.Equal(2, Log.Split("log: callback: True").Length - 1);

			Run("click ButtonAutoSave");
			Assert.True(File.Exists(prefs));
			File.Delete(prefs);
			// The first auto save wrote the file; with the data unchanged a second one writes
			// nothing, so the deleted file stays gone.
			Run("click ButtonAutoSave");
			Assert.False(File.Exists(prefs));
			var shown = Find("SaveData").GetComponent<Text>();
			Assert.Contains("\"m_remainingLives\": 5,", shown.text);
			GameData.Instance.remainingLives = 1;
			// Marking the data changed refreshes the shown JSON, and the next auto save writes the
			// new value.
			Run("click ButtonOnChangeData");
			Assert.Contains("\"m_remainingLives\": 1,", shown.text);
			Run("click ButtonAutoSave");
			Assert.Equal(1, Saved(DataPath).GetProperty("m_remainingLives").GetInt32());

			Run("click ButtonDelete");
			// After Delete, a restart reads no saved data and comes up with the first values.
			Start();
			Assert.Equal(5, GameData.Instance.remainingLives);
			Assert.True(GameData.Instance.enableSound);
		}

		[Fact]
		public void GoingToTheBackgroundAddsPlayTimeAndSaves()
		{
			Frames(100);
			Run("pause on");
			// Playing time counted over the start-up frames plus these hundred frames falls
			// between 3.1 and 3.3 seconds; going to the background adds it and saves it, matched
			// to three decimals.
			Assert.InRange(GameData.Instance.playTime, 3.1, 3.3);
			Assert.Equal(GameData.Instance.playTime, Saved(DataPath).GetProperty("m_playTime").GetDouble(), 3);
		}
	}

	public class MenuTestScreenTests : HostTest
	{
		[Fact]
		public void AdsTestScreenShowsBannersInterstitialAndMovieReward()
		{
			Run("scene TestAdScene");
			Frames(2);
			Run("click ButtonShowBanner", "click ButtonShowBannerBig", "click ButtonShowBannerCustom", "click ButtonHideBannerCustom", "click ButtonShowInter", "click ButtonPlayMovieReward");
			Frames(60);
			// Each ad button logs one line; the banner, interstitial and movie reward lines are
			// all expected after sixty frames.
			foreach (var line in new[] { "Ad shown: banner 0", "Ad shown: banner 1", "Ad shown: custom banner 1", "Ad hidden: custom banner 0",
				"AdfurikunIntersAdClose: 0", "MovieRewardCallback: START", "MovieRewardCallback: FINISH", "MovieRewardCallback: CLOSE" })
				Assert.Contains(line, Log);
		}

		[Fact]
		public void ShareWritesAScreenshotAndIgnoresASecondTapWhileRunning()
		{
			Run("click ButtonShare", "click ButtonShare");
			Frames(3);
			var shares = Log.Split('\n').Where(l => l.StartsWith("log: Share: #") && l.Contains(" http://www.studio.example/game | image: ")).ToList();
			// Two taps in a row produce one share, because the second comes while the first is
			// still running.
			Assert.Single(shares);
			// The screenshot path is everything after "image: ", seven characters long, and that
			// file must exist.
			Assert.True(File.Exists(shares[0].Substring(shares[0].IndexOf("image: ") + 7).Trim()));
			Run("click ButtonShare");
			Frames(3);
			// Once the first share has finished, a third tap shares again, making two in all.
			Assert.Equal(2, Log.Split("log: Share: ").Length - 1);
		}

		[Fact]
		public void SoundsPlayByKeyNameAndEffectTestPlaysOnlyOneEffect()
		{
			Run("scene EffectTestScene");
			Frames(2);
			// The first AudioSource under the SE player is the standard channel used for the
			// key-named sounds.
			var standard = SEPlayer.Instance.GetComponentsInChildren<AudioSource>()[0];
			Run("click ButtonSENone");
			Assert.False(standard.isPlaying);
			Run("click ButtonSELaser1");
			Assert.True(standard.isPlaying);
			Assert.True(SEPlayer.Instance.IsLoadedAudioClip((int)SEPlayer.Key.kLaser1));

			// Inactive effects are included so the list holds every effect in child order,
			// matching the button numbers.
			var effects = Find("Effects").GetComponentsInChildren<ParticleSystem>(true);
			Run("click ButtonEffect2");
			Assert.Equal(new[] { false, false, true, false }, effects.Select(e => e.gameObject.activeSelf && e.isPlaying));
			Run("click ButtonEffect0");
			Assert.Equal(new[] { true, false, false, false }, effects.Select(e => e.gameObject.activeSelf && e.isPlaying));
		}
	}
}
