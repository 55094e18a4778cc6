// The five heroes (Hero01, 02, 03, 04, 09) and their pose prefabs: ragdoll parts, posture markers, control units.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterHeroes()
		{
			foreach (var id in new[] { "01", "02", "03", "04", "09" })
			{
				Assets.Prefab("Prefabs/Hero/Hero" + id, () => HeroPrefab(id));
				Assets.Prefab("Prefabs/Hero/Hero" + id + "Pose", () => HeroPose(id));
			}
		}

		// name, local x, y, hinge min, max, the part its hinge holds on to
		private static readonly (string n, float x, float y, float min, float max, string to)[] HeroParts =
		{
			("HeroUpperBody", 0, 1.5f, -30, 30, null), ("HeroHead", 0, 2.3f, -20, 20, "HeroUpperBody"),
			("HeroRightThigh", 0.15f, 0.95f, -40, 40, "HeroUpperBody"), ("HeroRightCus", 0.15f, 0.55f, -60, 0, "HeroRightThigh"),
			("HeroRightReg", 0.15f, 0.15f, -20, 20, "HeroRightCus"), ("HeroLeftThigh", -0.15f, 0.95f, -40, 40, "HeroUpperBody"),
			("HeroLeftCus", -0.15f, 0.55f, -60, 0, "HeroLeftThigh"), ("HeroLeftReg", -0.15f, 0.15f, -20, 20, "HeroLeftCus"),
			("HeroRightUpperarm", 0.3f, 1.7f, -90, 90, "HeroUpperBody"), ("HeroLeftUpperarm", -0.3f, 1.7f, -90, 90, "HeroUpperBody"),
		};

		/// <summary>Adds a behaviour with its UnityEvent fields made, as a scene file holds them.</summary>
		internal static T WithEvents<T>(this GameObject go) where T : Component
		{
			var c = go.AddComponent<T>();
			foreach (var f in typeof(T).GetFields())
				if (f.FieldType == typeof(UnityEvent) && f.GetValue(c) == null) f.SetValue(c, new UnityEvent());
			return c;
		}

		internal static GameObject HeroFx(string name, Transform parent, bool active = true, bool awake = false, float duration = 1f)
		{
			var go = Go(name, parent, typeof(ParticleSystem));
			var ps = go.GetComponent<ParticleSystem>();
			ps.playOnAwake = awake;
			ps.duration = duration;
			go.SetActive(active);
			return go;
		}

		// A bullet: a body and box, its script, and an impact effect that goes when its particles end.
		private static GameObject HeroBullet<T>(string name) where T : Component
		{
			var b = Go(name, null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(T));
			var impact = Engine.Prefab(() => HeroFx(name + "ImpactEffect", null, awake: true).Add<DiscardedAtParticleEffectEnd>().gameObject);
			b.GetComponent<T>().Set("shotImpactEffect", impact);
			return b;
		}

		private static GameObject HeroPrefab(string id)
		{
			var root = Go("Hero" + id);
			var p = new Dictionary<string, GameObject>();
			foreach (var t in HeroParts)
			{
				var go = Go(t.n, root.transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(HingeJoint2D));
				go.tag = "Hero";
				go.layer = 8;
				go.transform.localPosition = new Vector3(t.x, t.y);
				go.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.4f);
				var j = go.GetComponent<HingeJoint2D>();
				j.useLimits = true;
				j.limits = new JointAngleLimits2D { min = t.min, max = t.max };
				if (t.to != null) j.connectedBody = p[t.to].GetComponent<Rigidbody2D>();
				p[t.n] = go;
			}
			GameObject P(string n) => p["Hero" + n];
			var body = P("UpperBody").transform;
			GameObject Mark(string n, float x, float y) { var m = Go(n, body); m.transform.localPosition = new Vector3(x, y); return m; }
			var head = Mark("HeadPostureControl", 0, 1.2f);
			var left = Mark("LeftRegPostureControl", -0.2f, -1.5f);
			var right = Mark("RightRegPostureControl", 0.2f, -1.5f);
			var hc = root.Add<HeroController>(c =>
			{
				c.heroPosePrefabName = "Hero" + id + "Pose";
				c.heroRightReg = P("RightReg");
				c.heroLeftReg = P("LeftReg");
				c.bloodEffect = HeroFx("BloodEffect", body, false, true);
				c.firstBloodEffect = HeroFx("FirstBloodEffect", P("Head").transform, false, true);
			});
			var ev = root.WithEvents<GameEventReceiver>();
			ev.heroDeadEvent.AddPersistentListener(hc, "HeroDead");
			ev.heroWinEvent.AddPersistentListener(hc, "HeroWin");
			P("RightReg").Add<HeroDamageParam>(d => d.kDamage = 8f);
			if (id == "03")
				root.Add<HeroFaceDownMoveController>(m =>
				{
					m.heroUpperBody = body.gameObject; m.heroHead = P("Head");
					m.heroRightThigh = P("RightThigh"); m.heroRightCus = P("RightCus"); m.heroLeftThigh = P("LeftThigh"); m.heroLeftCus = P("LeftCus");
					m.heroRightUpperarm = P("RightUpperarm"); m.heroLeftUpperarm = P("LeftUpperarm");
					m.headPostureControl = head; m.leftRegPostureControl = left; m.rightRegPostureControl = right;
				});
			else
				root.Add<HeroMoveController>(m =>
				{
					m.heroUpperBody = body.gameObject; m.heroHead = P("Head");
					m.heroRightThigh = P("RightThigh"); m.heroRightCus = P("RightCus"); m.heroRightReg = P("RightReg");
					m.heroLeftThigh = P("LeftThigh"); m.heroLeftCus = P("LeftCus"); m.heroLeftReg = P("LeftReg");
					if (id != "09") { m.heroRightUpperarm = P("RightUpperarm"); m.heroLeftUpperarm = P("LeftUpperarm"); }
					m.headPostureControl = head; m.leftRegPostureControl = left; m.rightRegPostureControl = right;
				});
			var arm = P("RightUpperarm").transform;
			GameObject Pad(string n) { var g = Go(n, arm, typeof(Rigidbody2D)); g.transform.localPosition = new Vector3(0.2f, -0.3f); return g; }
			GameObject Target() { var g = Go("ShotTarget", arm); g.transform.localPosition = new Vector3(2f, -0.3f); return g; }
			switch (id)
			{
				case "01":
					root.Add<HeroKick>(k =>
					{
						k.heroRightThigh = P("RightThigh"); k.heroRightCus = P("RightCus"); k.heroRightReg = P("RightReg");
						k.heroLeftThigh = P("LeftThigh"); k.heroLeftCus = P("LeftCus"); k.heroLeftReg = P("LeftReg");
					});
					break;
				case "02":
					var gun = Pad("Gun");
					root.Add<HeroShotLauncher>(s =>
					{
						s.kShotWaitTime = 0.2f; s.kShotReloadTime = 1f; s.seType = HeroShotLauncher.SEType.kGunShot;
						s.shotLaunchingPad = gun; s.shotLaunchTarget = Target(); s.muzzleFireEffect = HeroFx("MuzzleFire", gun.transform);
						s.bullet = Engine.Prefab(() => HeroBullet<HeroShotBullet>("HeroShotBullet"));
					});
					root.Add<HeroScaleFactor>(s => { s.hero = root; s.maxScale = 1.5f; });
					break;
				case "03":
					var jet = Pad("Jet");
					var laser = Go("HeroLaser", jet.transform, typeof(BoxCollider2D));
					laser.tag = "Hero";
					laser.GetComponent<BoxCollider2D>().isTrigger = true;
					laser.SetActive(false);
					var ll = root.Add<HeroLaserLauncher>(l =>
					{
						l.seType = HeroLaserLauncher.SEType.kJet; l.laserLaunchingPad = jet; l.laserLaunchTarget = Target(); l.laser = laser;
						l.laserEffect = new[] { HeroFx("JetFire", jet.transform), HeroFx("JetSmoke", jet.transform) };
					});
					ev.gameEndEvent.AddPersistentListener(ll, "RequestGameEndLaserStop");
					root.Add<HeroJetpackPostureControl>(j => j.controllObject = body.gameObject);
					break;
				case "04":
					var anchor = Pad("AnchorGun");
					var line = anchor.AddComponent<LineRenderer>();
					line.enabled = false;
					root.Add<HeroAnchorShotLauncher>(s =>
					{
						s.shotLaunchingPad = anchor; s.shotLaunchTarget = Target(); s.muzzleFireEffect = HeroFx("MuzzleFire", anchor.transform);
						s.bullet = Engine.Prefab(() => HeroBullet<HeroAnchorShotBullet>("HeroAnchorShotBullet"));
					});
					root.Add<HeroAnchorWire>(w => { w.shotLaunchingPad = anchor; w.lineRenderer = line; });
					var slider = Go("HeroSlider", body, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SliderJoint2D));
					slider.tag = "Hero";
					slider.GetComponent<SliderJoint2D>().limits = new JointTranslationLimits2D { min = 0, max = 1 };
					root.Add<HeroSliderController>(s => { s.slideParts = slider; s.actionDiray = 1; s.seType = HeroSliderController.SEType.kLauncher; });
					break;
				case "09":
					root.Add<HeroBackFlip>(b =>
					{
						b.heroUpperBody = body.gameObject; b.heroHead = P("Head"); b.heroRightCus = P("RightCus"); b.heroLeftCus = P("LeftCus");
						b.heroRightReg = P("RightReg"); b.heroLeftReg = P("LeftReg"); b.seType = HeroBackFlip.SEType.kHero08Swing;
						b.headPostureControl = head; b.leftRegPostureControl = left; b.rightRegPostureControl = right;
					});
					root.Add<HeroUpperarmController>(u => { u.arms = new[] { P("RightUpperarm"), P("LeftUpperarm") }; u.actionDiray = 1; u.kIsRemit = true; u.seType = HeroUpperarmController.SEType.kHero09Swing; });
					var pull = P("RightUpperarm").Add<HeroPullToTarget>(h => { h.heroController = hc; h.kPullForce = 20f; });
					ev.gameEndEvent.AddPersistentListener(pull, "Disable");
					break;
			}
			return root;
		}

		// The pose: child 0 holds parts of the hero's names (bodies, a little crouched) and a speech balloon.
		private static GameObject HeroPose(string id)
		{
			var root = Go("Hero" + id + "Pose");
			var pose = Go("Pose", root.transform);
			foreach (var t in HeroParts)
			{
				var go = Go(t.n, pose.transform, typeof(Rigidbody2D));
				go.GetComponent<Rigidbody2D>().isKinematic = true;
				go.transform.localPosition = new Vector3(t.x, t.y * 0.9f);
			}
			Go("Balloon", pose.transform, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0, 3.2f);
			return root;
		}
	}
}
