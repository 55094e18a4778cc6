// The battle: GameScene (system, cameras, UIs), ReviewScene, and the cards, effects and icons the battle loads.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Host.Build;
using AT = GUIAnimation.AnimationType;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterBattle()
		{
			Engine.AddScene("GameScene", GameScene);
			Engine.AddScene("ReviewScene", Review);
			foreach (var e in new[] { "HitEffect", "DustUpEffect", "LightBigBangEffect", "PreliminaryActionEffect" })
				Assets.Prefab("Prefabs/Effect/" + e, () => Effect(e));
			Assets.Prefab("Prefabs/GameSystem/Victory", () => UI("Victory", null, "VICTORY", typeof(Animator)));
			foreach (var f in new[] { "CardDesignHeroIcon", "CardDesignVillainIcon", "NextVillainIcon" })
				Assets.Folder("Prefabs/GameSystem/" + f, n => UI(n, null, null, typeof(Image)));
		}

		// A particle effect that discards itself: at the particles' end, or after a time.
		private static GameObject Effect(string name)
		{
			var go = Go(name, null, typeof(ParticleSystem));
			if (name == "LightBigBangEffect") Go("Effector", go.transform, typeof(CircleCollider2D), typeof(PointEffector2D));
			if (name.StartsWith("Hit") || name.StartsWith("Light")) go.Add<DiscardedAtParticleEffectEnd>();
			else go.Add<DiscardedAtTime>(d => d.kTime = 1f);
			return go;
		}

		// A UI shown and hidden by a GUIAnimationController, with one kind of animation.
		private static GameObject Panel(string name, Transform parent, int kind)
		{
			var go = UI(name, parent, null, typeof(Image));
			go.Add<GUIAnimationController>(c => { c.showComplete = new UnityEvent(); c.hideComplete = new UnityEvent(); });
			return Animate(go, kind);
		}

		// Show and hide animations of one kind: 0 move, 1 fade, 2 scale, 3 rotate, 4 colour.
		private static GameObject Animate(GameObject go, int kind)
		{
			const float T = 0.25f;
			switch (kind)
			{
				case 0: go.Add<GUIAnimationMove>(a => a.animationData = new[] {
					new GUIAnimationMove.GUIAnimationMoveData { animationType = AT.AnimationTypeShow, duration = T, moveFrom = new Vector3(0, -300) },
					new GUIAnimationMove.GUIAnimationMoveData { animationType = AT.AnimationTypeHide, duration = T, moveTo = new Vector3(0, -300) } }); break;
				case 1: go.Add<GUIAnimationFade>(a => a.animationData = new[] {
					new GUIAnimationFade.GUIAnimationFadeData { animationType = AT.AnimationTypeShow, duration = T, imageAlphaForm = 0 },
					new GUIAnimationFade.GUIAnimationFadeData { animationType = AT.AnimationTypeHide, duration = T, imageAlphaTo = 0 } }); break;
				case 2: go.Add<GUIAnimationScale>(a => a.animationData = new[] {
					new GUIAnimationScale.GUIAnimationScaleData { animationType = AT.AnimationTypeShow, duration = T, scaleFrom = Vector2.zero },
					new GUIAnimationScale.GUIAnimationScaleData { animationType = AT.AnimationTypeHide, duration = T, scaleTo = Vector2.zero } }); break;
				case 3: go.Add<GUIAnimationRotate>(a => a.animationData = new[] {
					new GUIAnimationRotate.GUIAnimationRotateData { animationType = AT.AnimationTypeShow, duration = T, rotateFrom = new Vector3(0, 0, 90) },
					new GUIAnimationRotate.GUIAnimationRotateData { animationType = AT.AnimationTypeHide, duration = T, rotateTo = new Vector3(0, 0, 90) } }); break;
				default: go.Add<GUIAnimationColor>(a => a.animationData = new[] {
					new GUIAnimationColor.GUIAnimationColorData { animationType = AT.AnimationTypeShow, duration = T, colorForm = Color.clear },
					new GUIAnimationColor.GUIAnimationColorData { animationType = AT.AnimationTypeHide, duration = T, colorTo = Color.clear } }); break;
			}
			return go;
		}

		// A card: a scaling button with a text, an icon root when named.
		private static GameObject Card(string name, string text, string icon = null) => Engine.Prefab(() =>
		{
			var go = Panel(name, null, 2);
			go.Add<Button>(b => b.targetGraphic = go.GetComponent<Image>());
			if (icon != null) UI(icon, go.transform);
			UI("Text", go.transform, text);
			return go;
		});

		private static void Roots(Transform parent, int count)
		{
			for (int i = 1; i <= count; i++)
			{
				var root = UI("CardRoot" + i, parent).transform;
				for (int j = 1; j <= i; j++) UI("Slot" + j, root);
			}
		}

		private static void On(Button b, Object target, string method, object arg = null) => b.onClick.AddPersistentListener(target, method, arg);

		private static void GameScene()
		{
			Tracker();
			Go("CommonEffect", null, typeof(CommonEffect));
			var pers = Go("PersCamera", null, typeof(Camera), typeof(SmoothFollowTarget));
			var ortho = Go("OrthoCamera", null, typeof(Camera), typeof(SmoothFollowTarget));
			var canvas = UI("Canvas", null).transform;
			string[] names = { "BattleUI", "PauseMenu", "BattleReadyUI", "FirstBattleUITop", "FirstBattleUIBottom", "HeroDeadUIMiddle", "HeroDeadUIBottom", "HeroWinUI", "VictoryUI", "EveryplayButtons" };
			var ui = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++) ui[i] = Panel(names[i], canvas, "0110132242"[i] - '0');
			var sys = Go("GameSystem");
			var factory = sys.Add<StageFactory>(f => { f.persCamera = pers; f.orthoCamera = ortho; });
			var gs = sys.Add<GameSystem>(g => g.motionBlur = ortho.Add<MotionBlur>(m => m.enabled = false));
			sys.Add<HeroPoseSetter>();
			var bridge = sys.Add<HeroControlButtonBridge>();
			var gauge = sys.Add<VillainHealthGaugeController>();
			var data = sys.Add<GameDataSetter>();

			var adapter = gs.buttonAdapter = canvas.gameObject.Add<ButtonAdapter>();

			var battle = gs.battleUI = ui[0];
			var lives = UI("RemainingLives", battle.transform);
			var counter = lives.Add<NumberCounter>(n => { n.numberSpriteText = UI("Lives", lives.transform, "").GetComponent<Text>(); n.interval = 0.05f; });
			var add = Button("ButtonAddLives", battle.transform, "+");
			On(add, Changer(add.gameObject, "ShopScene", true), "Run");
			gs.remainingLivesSetter = lives.Add<RemainingLivesSetter>(r => { r.counter = counter; r.addRemainingLivesButton = add.gameObject; r.trialRemainingLivesIcon = UI("TrialIcon", battle.transform, null, typeof(Image)); });
			gauge.healthGaugeBackRectTransform = (RectTransform)UI("HealthGaugeBack", battle.transform, null, typeof(Image)).transform;
			gauge.healthGaugeRectTransform = (RectTransform)UI("HealthGauge", battle.transform, null, typeof(Image)).transform;
			var pause = ui[1].GetComponent<GUIAnimationController>();
			UI("Message", pause.transform, "PAUSE");
			pause.showComplete.AddPersistentListener(canvas.gameObject.Add<SERequester>(), "PlaySystemDecisionButtonSE");
			pause.hideComplete.AddPersistentListener(data, "EndPauseMenu");
			On(Button("ButtonPause", battle.transform, "II", pause, "Show", true), data, "StartPauseMenu");
			Button("ButtonResume", pause.transform, "RESUME", pause, "Hide", true);
			On(Button("ButtonQuit", pause.transform, "QUIT", data, "EndPauseMenu"), gs, "OpenCharacterSelect");
			pause.gameObject.SetActive(false);

			var control = gs.battleControlUI = UI("BattleControlUI", canvas);
			var guide = control.Add<HeroControlButtonGuide>();
			var lr = new Button[2];
			for (int i = 0; i < 2; i++)
			{
				var side = i == 0 ? "Left" : "Right";
				lr[i] = Button("Button" + side, control.transform);
				var trigger = lr[i].gameObject.Add<EventTrigger>();
				foreach (var (id, method) in new[] { (EventTriggerType.PointerDown, "Down"), (EventTriggerType.PointerUp, "Up") })
				{
					var entry = new EventTrigger.Entry { eventID = id };
					entry.callback.AddPersistentListener(bridge, side + "Button" + method);
					if (id == EventTriggerType.PointerDown) entry.callback.AddPersistentListener(guide, "Imput");
					trigger.triggers.Add(entry);
				}
			}
			guide.buttons = new[] { lr[0].gameObject, lr[1].gameObject };
			control.Add<DebugInput>(d => { d.leftButton = lr[0]; d.rightButton = lr[1]; });
			adapter.ignoreButtons = lr;

			gs.battleReadyUI = ui[2];
			Button("ButtonCharacterSelect", gs.battleReadyUI.transform, "CHARACTER SELECT", gs, "OpenCharacterSelect");
			UI("Message", (gs.firstBattleUITop = ui[3]).transform, "TAP LEFT AND RIGHT TO MOVE");
			gs.firstBattleUIBottom = ui[4];
			Button("ButtonBattleStart", gs.firstBattleUIBottom.transform, "START", gs, "PlayGame");

			gs.heroDeadUIMiddle = ui[5];
			Roots(gs.heroDeadUIMiddle.transform, 2);
			gs.heroDeadUIBottom = ui[6];
			var deadRoot = UI("ButtonRoot", gs.heroDeadUIBottom.transform).transform;
			Button("ButtonTryAgain", deadRoot, "TRY AGAIN", gs, "ReTryGame");
			Button("ButtonRestart", deadRoot, "RESTART", gs, "ReTryGame");

			UI("Message", (gs.heroWinUI = ui[7]).transform, "YOU WIN");
			var winRoot = UI("ButtonRoot", gs.heroWinUI.transform, null, typeof(Image), typeof(SyncImageColor)).transform;
			Animate(winRoot.gameObject, 1);
			Button("ButtonNext", winRoot, "NEXT", gs, "ReTryGame");
			var next = UI("NextVillain", winRoot, null, typeof(Image));
			On(next.Add<MultiImageButton>(b => b.targetGraphic = next.GetComponent<Image>()), gs, "ReTryGame");
			UI("NextVillainIcon", next.transform);
			var level = UI("Difficulty", next.transform).transform;
			foreach (var d in new[] { "Easy", "Normal", "Hard" }) UI(d, level, d.ToUpperInvariant(), typeof(Image));
			next.SetActive(false);

			gs.victoryUI = ui[8];
			UI("Victory", gs.victoryUI.transform);
			Roots(gs.victoryUI.transform, 3);

			gs.everyPlayButton = ui[9];
			Button("ButtonShare", gs.everyPlayButton.transform, "SHARE", gs, "ShowSharingModal");
			Button("ButtonReplay", gs.everyPlayButton.transform, "REPLAY", gs, "PlayLastRecording");

			var debug = gs.debugMenu = UI("DebugMenu", canvas);
			var menu = debug.Add<DebugMenuSetter>();
			foreach (var (s, n) in new[] { ("Hero", 5), ("Villain", 5), ("Stage", 5), ("Difficulty", 3) })
			{
				var dd = UI("Dropdown" + s, debug.transform).Add<Dropdown>();
				for (int i = 0; i < n; i++) dd.options.Add(new Dropdown.OptionData(s + (i + 1)));
				dd.onValueChanged.AddPersistentListener(factory, "DebugSelect" + s);
				menu.Set(s.ToLowerInvariant() + "Select", dd);
			}
			foreach (var (name, target, method, arg) in new (string, Object, string, object)[] {
				("ButtonDebugMode", gs, "ChangeDebugMode", null), ("ButtonVillainDestroy", gs, "DebugVillainDestroy", null),
				("ButtonSuicide", gs, "RunSuicide", null), ("ButtonAddCoin", data, "DebugAddCoin", 10), ("ButtonCoinZero", data, "DebugCoinZero", null),
				("ButtonSaveDelete", data, "DebugSaveDataDelete", null), ("ButtonAllUnLock", data, "DebugAllUnLock", null) })
				Button(name, debug.transform, name.Substring(6), target, method, arg);

			gs.stageIcon = UI("StageIcon", canvas);
			for (int i = 1; i <= 5; i++) UI("Stage" + i, gs.stageIcon.transform, "STAGE " + i).SetActive(false);

			gs.buttonFreeCoin = Card("CardFreeCoin", "MOVIE +10");
			gs.buttonPlayCoinCharge = Card("CardCoinCharge", "GET COINS");
			var charge = gs.buttonPlayCoinCharge.GetComponent<Button>();
			On(charge, Changer(charge.gameObject, "ShopScene", true), "Run");
			gs.buttonFreeTrial = Card("CardFreeTrial", "FREE TRIAL", "CardDesignHeroIcon");
			gs.buttonPickUpCharacter = Card("CardPickUp", "", "CardDesignHeroIcon");
			gs.cardIconNewVillain = Card("CardNewVillain", "NEW VILLAIN", "CardDesignVillainIcon");
			gs.cardIconNewModeNormal = Card("CardNewModeNormal", "NORMAL MODE", "CardDesignVillainIcon");
			gs.cardIconNewModeHard = Card("CardNewModeHard", "HARD MODE", "CardDesignVillainIcon");
		}

		// The review prompt over the victory: review or later; both end the pause and unload it.
		private static void Review()
		{
			Tracker();
			var canvas = UI("ReviewCanvas", null, "ENJOYING THE GAME?", typeof(ButtonAdapter)).transform;
			var data = canvas.gameObject.Add<GameDataSetter>();
			var changer = Changer(canvas.gameObject, "ReviewScene");
			var url = canvas.gameObject.Add<OpenURL>(u => u.urlName = "store://review");
			foreach (var name in new[] { "ButtonReview", "ButtonLater" })
			{
				var b = Button(name, canvas, name.Substring(6).ToUpperInvariant());
				if (name == "ButtonReview") { On(b, url, "Run"); On(b, data, "NeverDemandedReview"); }
				On(b, data, "EndPauseMenu");
				On(b, changer, "Unload");
			}
		}
	}
}
