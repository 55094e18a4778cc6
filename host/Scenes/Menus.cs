// The menu screens (character select, records, options, shop, cloud save and its results) and the test screens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterMenus()
		{
			Engine.AddScene("CharacterSelectScene", CharacterSelect);
			Engine.AddScene("RecordsScene", Records);
			Engine.AddScene("OptionScene", Option);
			Engine.AddScene("ShopScene", Shop);
			Engine.AddScene("SaveScene", Save);
			foreach (var r in new[] { "LoadSuccessful", "LoadFailed", "SaveSuccessful", "SaveFailed" })
				Engine.AddScene(r + "Scene", () => Result(r));
			Engine.AddScene("TestAdScene", TestAdScreen);
			Engine.AddScene("TestSaveLoadScene", TestSaveLoadScreen);
			Engine.AddScene("EffectTestScene", EffectTest);
		}

		// A canvas with the scene's tracker, a button adapter and a sound requester.
		private static Transform Canvas(string name, out SERequester se)
		{
			Tracker();
			var canvas = UI(name, null, null, typeof(ButtonAdapter));
			se = canvas.Add<SERequester>();
			return canvas.transform;
		}

		// A button that plays the system sound and then calls method on target.
		private static Button SEButton(string name, Transform parent, SERequester se, UnityEngine.Object target, string method, object arg = null)
		{
			var b = Button(name, parent, name.Substring(6).ToUpperInvariant(), se, "PlaySystemButtonSE");
			if (target != null) b.onClick.AddPersistentListener(target, method, arg);
			return b;
		}

		// A button that unloads (or leaves to) the given scene.
		private static void Leave(string name, Transform parent, SERequester se, string scene, bool unload)
		{
			var b = SEButton(name, parent, se, null, null);
			b.onClick.AddPersistentListener(Changer(b.gameObject, scene), unload ? "Unload" : "Run");
		}

		// Hero and villain carousels (scroll view + snap selector + manager), play, reset, restore and back.
		private static void CharacterSelect()
		{
			var canvas = Canvas("CharacterSelectCanvas", out var se);
			T Carousel<T>(string who) where T : CharacterSelectScrollViewManager
			{
				var panel = UI(who + "Select", canvas).transform;
				var view = UI(who + "ScrollView", panel, null, typeof(ScrollRect), typeof(ScrollSnapSelector));
				return view.Add<T>(m => { m.scrollSnapSelector = view.GetComponent<ScrollSnapSelector>(); m.nameObjRoot = UI(who + "Name", panel); });
			}
			var hero = Carousel<CharacterSelectHeroScrollViewManager>("Hero");
			hero.unLockIcon = UI("HeroLock", hero.transform.parent);
			hero.unLockButton = Button("ButtonHeroUnlock", hero.transform.parent, "").gameObject;
			var villain = Carousel<CharacterSelectVillainScrollViewManager>("Villain");
			villain.unLockIcon = UI("VillainLock", villain.transform.parent);
			villain.difficulty = UI("Difficulty", villain.transform.parent);
			foreach (var d in new[] { "Easy", "Normal", "Hard" }) UI(d, villain.difficulty.transform);
			var play = Button("ButtonPlay", canvas, "PLAY", se, "PlaySystemDecisionButtonSE");
			play.onClick.AddPersistentListener(hero, "Replace");
			play.onClick.AddPersistentListener(villain, "Replace");
			play.onClick.AddPersistentListener(Changer(play.gameObject, "GameScene"), "Run");
			var reset = SEButton("ButtonReset", canvas, se, hero, "ResetIndex");
			reset.onClick.AddPersistentListener(villain, "ResetIndex");
			canvas.gameObject.Add<CharacterSelectManager>(m =>
			{
				m.playButton = play.gameObject;
				m.resetButton = reset.gameObject;
				m.restoreButton = Button("ButtonRestore", canvas, "RESTORE").gameObject;
				m.heroSelectScrollViewManager = hero;
				m.villainSelectScrollViewManager = villain;
			});
			Leave("ButtonBack", canvas, se, "TitleScene", false);
		}

		// Play time, deaths, the shown hero (next/previous) and one item per villain with frames per difficulty and stage.
		private static void Records()
		{
			var canvas = Canvas("RecordsCanvas", out var se);
			var item = Engine.Prefab(() =>
			{
				var i = UI("RecordItem", null);
				UI("RecordVillainIcon", i.transform);
				foreach (var d in new[] { "EasyFrame", "NormalFrame", "HardFrame" })
				{
					var f = UI(d, i.transform).transform;
					for (int s = 1; s <= 5; s++)
					{
						var stage = UI("Stage0" + s, f).transform;
						UI("FrameOn", stage);
						UI("FrameOff", stage);
					}
				}
				return i;
			});
			var setter = canvas.gameObject.Add<RecordsSceneValueSetter>(r =>
			{
				r.timeCounterText = UI("PlayTime", canvas, "").GetComponent<Text>();
				r.deathCounterText = UI("Deaths", canvas, "").GetComponent<Text>();
				r.heroIconRoot = UI("HeroIcon", canvas);
				r.heroNameRoot = UI("HeroName", canvas);
				r.scrollContent = UI("Content", UI("RecordsScrollView", canvas, null, typeof(ScrollRect)).transform);
				r.scrollContentItem = item;
			});
			SEButton("ButtonNext", canvas, se, setter, "Next");
			SEButton("ButtonPrev", canvas, se, setter, "Prev");
			Leave("ButtonBack", canvas, se, "TitleScene", false);
		}

		// Sound and notification switches, language choices with a localized image, close.
		private static void Option()
		{
			var canvas = Canvas("OptionCanvas", out var se);
			var set = canvas.gameObject.Add<GameDataSetter>();
			canvas.gameObject.Add<OptionMenuManager>(m =>
			{
				m.buttonSoundOn = SEButton("ButtonSoundOn", canvas, se, set, "SetEnableSound", false).gameObject;
				m.buttonSoundOff = SEButton("ButtonSoundOff", canvas, se, set, "SetEnableSound", true).gameObject;
			});
			SEButton("ButtonNotifyOn", canvas, se, set, "SetEnableNotify", true);
			SEButton("ButtonNotifyOff", canvas, se, set, "SetEnableNotify", false);
			var image = UI("LanguageImage", canvas, null, typeof(Image)).Add<UIImageLocalizer>(l => { l.spriteLanguagePath = "LimpHero/Textures/Language"; l.spriteFileName = "OptionTitle"; });
			foreach (GameData.LanguageType l in Enum.GetValues(typeof(GameData.LanguageType)))
				SEButton("ButtonLanguage" + l, canvas, se, set, "SetLanguage", (int)l).onClick.AddPersistentListener(image, "ChangeImage");
			Leave("ButtonOptionClose", canvas, se, "OptionScene", true);
		}

		// Four coin products, each a button with its price.
		private static void Shop()
		{
			var canvas = Canvas("ShopCanvas", out var se);
			canvas.gameObject.Add<AddCoinMenuManager>(m => m.buttons = Enumerable.Range(0, 4).Select(i =>
				new AddCoinMenuManager.AddCoinMenuButton { button = Button("ButtonCoin0" + i, canvas, "").gameObject, productID = "coin0" + i }).ToArray());
			Leave("ButtonShopClose", canvas, se, "ShopScene", true);
		}

		// Cloud save and load.
		private static void Save()
		{
			var canvas = Canvas("SaveCanvas", out var se);
			canvas.gameObject.Add<SaveMenuManager>(m =>
			{
				m.buttonAdapter = canvas.GetComponent<ButtonAdapter>();
				m.saveButton = SEButton("ButtonCloudSave", canvas, se, m, "CloudSave");
				m.loadButton = SEButton("ButtonCloudLoad", canvas, se, m, "CloudLoad");
			});
			Leave("ButtonSaveClose", canvas, se, "SaveScene", true);
		}

		private static void Result(string result)
		{
			var canvas = Canvas(result + "Canvas", out var se);
			UI("Message", canvas, result.Replace("Successful", " successful").Replace("Failed", " failed"));
			Leave("ButtonOK", canvas, se, result + "Scene", true);
		}

		// The ad test screen: a button for each of TestAd's buttons, two custom-size banners.
		private static void TestAdScreen()
		{
			var canvas = Canvas("TestAdCanvas", out _);
			var ad = canvas.gameObject.Add<TestAd>();
			ad.Set("adfurikunUtility", AdfurikunUtility.instance).Set("adfurikunMovieRewardUtility", AdfurikunMovieRewardUtility.instance)
				.Set("customAdInfos", new[] { new TestAd.AdfurikunInfo { rect = new Rect(0, 0, 320, 50) }, new TestAd.AdfurikunInfo { rect = new Rect(0, 670, 320, 50) } });
			foreach (var f in new[] { "showBanner", "hideBanner", "showBannerBig", "hideBannerBig", "showBannerCustom", "hideBannerCustom", "showInter", "cancelInter", "playMovieReward" })
				ad.Set(f + "Button", Button("Button" + char.ToUpperInvariant(f[0]) + f.Substring(1), canvas, f));
		}

		// The save test screen: the save data's text, buttons to the save manager and to TestSaveLoad.OnChangeData.
		private static void TestSaveLoadScreen()
		{
			var canvas = Canvas("TestSaveLoadCanvas", out _);
			var manager = GameData.Instance.GetSaveLoadManager();
			var test = canvas.gameObject.Add<TestSaveLoad>().Set("saveLoadManager", manager).Set("saveDataText", UI("SaveData", canvas, "").GetComponent<Text>());
			foreach (var m in new[] { "CloudAuthenticate", "CloudSave", "CloudLoad", "AutoSave", "Delete" }) Button("Button" + m, canvas, m, manager, m);
			Button("ButtonOnChangeData", canvas, "OnChangeData", test, "OnChangeData");
		}

		// The effect test screen: an effect manager with particle children and a button for each; a button per sound key.
		private static void EffectTest()
		{
			var canvas = Canvas("EffectTestCanvas", out var se);
			var effects = Go("Effects", null, typeof(EffectTestManager));
			string[] names = { "HitEffect", "DustUpEffect", "LightBigBangEffect", "PreliminaryActionEffect" };
			for (int i = 0; i < names.Length; i++)
			{
				Go(names[i], effects.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>().playOnAwake = false;
				Button("ButtonEffect" + i, canvas, names[i], effects.GetComponent<EffectTestManager>(), "Play", i);
			}
			foreach (SEPlayer.Key k in Enum.GetValues(typeof(SEPlayer.Key)))
				if (k != SEPlayer.Key.kNum) Button("ButtonSE" + k.ToString().Substring(1), canvas, k.ToString(), se, "Play", k.ToString());
		}
	}
}
