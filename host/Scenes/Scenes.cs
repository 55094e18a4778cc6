// The scenes the game loads, registered with the engine stand-in; each part of the game adds its own in its file.
using UnityEngine;
using UnityEngine.EventSystems;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Adds the splash and title scenes first, then calls each part of the game so that it adds
		/// its own scenes.
		/// </summary>
		public static void Register()
		{
			Engine.AddScene("SplashScene", Splash);
			Engine.AddScene("TitleScene", Title);
			RegisterMenus();
			RegisterBattle();
			RegisterHeroes();
			RegisterStages();
			RegisterVillains();
		}

		/// <summary>
		/// The compiler removes a partial method that has no implementing declaration, together
		/// with every call to it, so Register still compiles when a part adds no scenes.
		/// </summary>
		static partial void RegisterMenus();
		static partial void RegisterBattle();
		static partial void RegisterHeroes();
		static partial void RegisterStages();
		static partial void RegisterVillains();

		// The first scene: the persistent objects, and a scene changer to the title after the splash.
		private static void Splash()
		{
			Tracker();
			var system = Go("GameData", null, typeof(SaveLoadManager), typeof(GameData));
			Go("ElapsedTimeManager", null, typeof(ElapsedTimeManager));
			Go("TimeScaleManager", null, typeof(TimeScaleManager));
			Go("GameEventSender", null, typeof(GameEventSender));
			Go("SEPlayer", null, typeof(SEPlayer));
			Go("FadeManager", null, typeof(FadeManager));
			Go("Purchaser", null, typeof(Purchaser));
			Go("Adfurikun", null, typeof(AdfurikunUtility), typeof(AdfurikunMovieRewardUtility), typeof(DontDestroyObject));
			var bgm = Go("BGM", null, typeof(AudioSource));
			var source = bgm.GetComponent<AudioSource>();
			// The clip is 60 seconds long and loops; the controller below gets loop points at 4
			// and 56 seconds, both inside that length.
			source.clip = new AudioClip { name = "MainBGM", length = 60f };
			source.loop = true;
			bgm.Add<MainBGMLoopController>(c => { c.currentBgmSource = source; c.currentBgmDefine = new BgmDefine { loopPointTime = 4f, loopEndTime = 56f }; });
			Go("Settings", null, typeof(AudioListenerController), typeof(SetTargetFrameRate), typeof(SetScreenResolution), typeof(DontDestroyObject));
			Go("EventSystem", null, typeof(EventSystem), typeof(DontDestroyObject));
			// With runOnStart set, the changer goes on to TitleScene by itself, with no button to
			// press.
			Changer(Go("SceneChanger"), "TitleScene", runOnStart: true);
		}

		private static void Title()
		{
			Tracker();
			var canvas = UI("TitleCanvas", null, null, typeof(ButtonAdapter)).transform;
			UI("Version", canvas, "", typeof(VersionSetter));
			// This one SE requester on the canvas is handed to every button made below.
			var se = canvas.gameObject.Add<SERequester>();
			void To(string button, string scene, bool add)
			{
				// Substring(6) drops the six-letter "Button" prefix, so ButtonStart is labelled
				// START and ButtonRecords is labelled RECORDS.
				var b = Button(button, canvas, button.Substring(6).ToUpperInvariant(), se, "PlaySystemButtonSE");
				// The component that Changer returns is the click target, and its Run method is
				// the listener.
				b.onClick.AddPersistentListener(Changer(b.gameObject, scene, add), "Run");
			}
			To("ButtonStart", "CharacterSelectScene", false);
			To("ButtonRecords", "RecordsScene", false);
			To("ButtonOption", "OptionScene", true);
			To("ButtonShop", "ShopScene", true);
			To("ButtonSave", "SaveScene", true);
			var share = Button("ButtonShare", canvas, "SHARE", se, "PlaySystemButtonSE");
			share.onClick.AddPersistentListener(share.gameObject.Add<RunSocialWorker>(), "Run");
		}
	}
}
