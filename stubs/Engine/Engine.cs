// Stand-in for the engine's (Unity's) player loop. `Engine` is not an engine API: it is the stand-in's own
// handle for hosts and tests (reset, scenes, resources, frames, taps, keys, contacts, pause), see shared/GUIDE.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum ContactPhase { Enter, Stay, Exit }

	public static class Engine
	{
		public const float FrameTime = 0.02f;

		/// <summary>The host's resource provider: (path, asked type) → asset, or null.</summary>
		public static Func<string, Type, Object> Resources;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage Language = SystemLanguage.English;
		public static bool Online = true;
		public static string DataPath = "";

		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<Scene> scenes = new List<Scene>();
		internal static Scene activeScene, buildingScene;
		internal static Scene DontDestroyScene;
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Component> components = new List<Component>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Action> endOfFrame = new List<Action>();
		private static readonly List<(string name, LoadSceneMode mode)> pendingLoads = new List<(string, LoadSceneMode)>();
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		private static int assetDepth, deferDepth;
		private static float fixedAccumulator;
		internal static int frameCount;
		internal static bool inFixedUpdate;

		internal static bool BuildingAsset => assetDepth > 0;

		public static void Reset(string dataPath)
		{
			foreach (var c in components) c.destroyed = true;
			foreach (var go in objects) go.destroyed = true;
			objects.Clear(); components.Clear(); coroutines.Clear(); destroyQueue.Clear();
			pendingLoads.Clear(); endOfFrame.Clear(); touching.Clear(); keysDown.Clear(); keysUp.Clear(); nextDown.Clear(); nextUp.Clear();
			sceneBuilders.Clear(); scenes.Clear();
			assetDepth = deferDepth = 0; fixedAccumulator = 0; frameCount = 0;
			Resources = null;
			Platform = RuntimePlatform.LinuxPlayer; Language = SystemLanguage.English; Online = true;
			DataPath = dataPath;
			Time.Reset();
			Random.Reset();
			PlayerPrefs.Reset();
			Screen.Reset();
			AudioListener.volume = 1f;
			Application.targetFrameRate = -1;
			Social.Active = null;
			EventSystem.current = null;
			DontDestroyScene = new Scene(new SceneData("DontDestroyOnLoad"));
			activeScene = new Scene(new SceneData("Untitled"));
			scenes.Add(activeScene);
			buildingScene = default(Scene);
			foreach (var hook in ResetHooks) hook();
		}

		/// <summary>Stand-ins of outside SDKs register here what they keep between calls.</summary>
		public static readonly List<Action> ResetHooks = new List<Action>();

		public static void AddScene(string name, Action build) { sceneBuilders[name] = build; }

		/// <summary>Builds an asset (a prefab): objects made in <paramref name="build"/> belong to no scene and never wake.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); }
			finally { assetDepth--; }
		}

		/// <summary>Loads a scene at once and starts it (as the next frame would), so that no input reaches it unstarted.</summary>
		public static void Load(string name)
		{
			pendingLoads.Add((name, LoadSceneMode.Single));
			ProcessLoads();
			RunStarts();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			frameCount++;
			keysDown.Clear(); keysUp.Clear();
			foreach (var k in nextDown) keysDown.Add(k);
			foreach (var k in nextUp) keysUp.Add(k);
			nextDown.Clear(); nextUp.Clear();

			ProcessLoads();
			RunStarts();

			fixedAccumulator += FrameTime * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixedUpdate = true;
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (var b in Behaviours()) if (Runs(b)) Call(b, "FixedUpdate");
				RunCoroutines(true);
				// Joints step here after the WaitForFixedUpdate coroutines have resumed. In
				// Unity's loop, the internal physics update comes before those coroutines resume.
				foreach (var c in components.ToArray()) if (c is Joint2D j && !j.destroyed && j.gameObject.activeInHierarchy) j.Step(Time.fixedDeltaTime);
				inFixedUpdate = false;
			}

			foreach (var b in Behaviours()) if (Runs(b)) Call(b, "Update");
			foreach (var c in components.ToArray()) if (c is IFrameUpdate u && !c.destroyed) u.FrameUpdate();
			RunCoroutines();
			foreach (var b in Behaviours()) if (Runs(b)) Call(b, "LateUpdate");
			// OnGUI runs exactly once per frame here. Unity can call it several times in one
			// frame, once for each GUI event such as layout and repaint.
			foreach (var b in Behaviours()) if (Runs(b)) Call(b, "OnGUI");

			while (destroyQueue.Count > 0)
			{
				var q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in q) DestroyNow(o);
			}
			foreach (var a in endOfFrame.ToArray()) { endOfFrame.Remove(a); a(); }
			Time.Advance();
		}

		private static void RunStarts()
		{
			foreach (var b in Behaviours())
				if (!b.engineStarted && b.engineAwoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed && !Queued(b))
				{
					b.engineStarted = true;
					Call(b, "Start");
				}
		}

		private static bool Runs(MonoBehaviour b) => b.engineStarted && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !Queued(b);

		// What Destroy has queued (the behaviour, its object or a parent) gets no Start, update or coroutine step.
		private static bool Queued(Component c)
		{
			if (c.destroyQueued) return true;
			for (var t = c.transform; t != null; t = t.parent) if (t.gameObject.destroyQueued) return true;
			return false;
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var c in components.ToArray()) if (c is MonoBehaviour b) yield return b;
		}

		internal static IEnumerable<Component> AllComponents() => components.ToArray();
		internal static IEnumerable<GameObject> AllObjects() => objects.ToArray();

		private static void Call(MonoBehaviour b, string name)
		{
			var m = Messages.Find(b.GetType(), name);
			if (m == null) return;
			var r = Messages.Call(b, m, null);
			if (r is IEnumerator e) b.StartCoroutine(e);
		}

		// ---- objects ----

		internal static Scene SceneForNewObject() => BuildingAsset ? default(Scene) : buildingScene.IsValid() ? buildingScene : activeScene;

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.components.Add(c);
			if (!go.isAsset) components.Add(c);
		}

		internal static void RegisterObject(GameObject go) { if (!go.isAsset) objects.Add(go); }

		internal static void BeginDefer() => deferDepth++;
		internal static void EndDefer() => deferDepth--;
		internal static bool Deferring => deferDepth > 0 || buildingScene.IsValid();

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour b && !c.gameObject.isAsset && !Deferring && c.gameObject.activeInHierarchy) Wake(b);
		}

		private static void Wake(MonoBehaviour b)
		{
			if (!b.engineAwoken)
			{
				b.engineAwoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.engineOnEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.engineOnEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void WakeHierarchy(GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Wake(b);
			foreach (var child in go.transform.children.ToArray()) WakeHierarchy(child.gameObject);
		}

		internal static void OnBecameActive(GameObject go) { if (!Deferring) WakeHierarchy(go); }

		internal static void OnBecameInactive(GameObject go)
		{
			foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				coroutines.ForEach(co => { if (co.owner == c) co.done = true; });
				if (c.engineOnEnableCalled) { c.engineOnEnableCalled = false; Call(c, "OnDisable"); }
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour m) || b.gameObject.isAsset || Deferring || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(m);
			else if (m.engineOnEnableCalled) { m.engineOnEnableCalled = false; Call(m, "OnDisable"); }
		}

		internal static void QueueDestroy(Object o) { o.destroyQueued = true; if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				go.transform.m_Parent?.children.Remove(go.transform);
				DestroyTree(go);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (var c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				coroutines.ForEach(co => { if (co.owner == b) co.done = true; });
				if (b.engineOnEnableCalled) { b.engineOnEnableCalled = false; Call(b, "OnDisable"); }
				if (b.engineAwoken) Call(b, "OnDestroy");
			}
			if (c is Collider2D col) touching.RemoveWhere(p => p.Item1 == col || p.Item2 == col);
			c.destroyed = true;
			components.Remove(c);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy) { co.done = true; return co; }
			coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void RunCoroutines(bool fixedStep = false)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.fixedStep != fixedStep) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Queued(co.owner)) continue;
				if (co.resumeFrame > frameCount || Time.time < co.resumeTime) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.done = true; return; }
			co.resumeFrame = frameCount + 1;
			co.resumeTime = float.MinValue; co.waitFor = null; co.fixedStep = false;
			switch (co.routine.Current)
			{
				case WaitForFixedUpdate _: co.fixedStep = true; co.resumeFrame = 0; break;
				case WaitForSeconds w: co.resumeTime = Time.time + w.seconds - 1e-5f; break;
				case Coroutine c: co.waitFor = c; break;
				case IEnumerator e: co.waitFor = StartCoroutine(co.owner, e); break;
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(string name, LoadSceneMode mode) => pendingLoads.Add((name, mode));

		private static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				var (name, mode) = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!sceneBuilders.TryGetValue(name, out var build))
				{
					Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
					continue;
				}
				if (mode == LoadSceneMode.Single)
				{
					foreach (var s in scenes.ToArray()) DestroyScene(s);
					scenes.Clear();
				}
				var scene = new Scene(new SceneData(name));
				scenes.Add(scene);
				if (mode == LoadSceneMode.Single) activeScene = scene;
				buildingScene = scene;
				try { build(); }
				finally { buildingScene = default(Scene); }
				foreach (var root in scene.GetRootGameObjects()) WakeHierarchy(root);
			}
		}

		internal static void DestroyScene(Scene s)
		{
			foreach (var root in s.GetRootGameObjects()) DestroyNow(root);
		}

		internal static List<GameObject> Roots(Scene s) => objects.Where(o => o.transform.parent == null && o.sceneIndex == s).ToList();

		// ---- input ----

		public static void Key(KeyCode code, bool down) { if (down) nextDown.Add(code); else nextUp.Add(code); }

		public static void PointerDown(GameObject go) => ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
		public static void PointerUp(GameObject go) => ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);

		public static void Click(GameObject go)
		{
			PointerDown(go);
			PointerUp(go);
			var b = go.GetComponent<UI.Button>();
			if (b != null && b.isActiveAndEnabled && b.IsInteractable()) b.onClick.Invoke();
		}

		/// <summary>Delivers a contact between two colliders to both objects.</summary>
		public static void Contact(Collider2D a, Collider2D b, ContactPhase phase)
		{
			if (phase == ContactPhase.Exit) { touching.Remove((a, b)); touching.Remove((b, a)); }
			else touching.Add((a, b));
			bool trigger = a.isTrigger || b.isTrigger;
			string suffix = phase == ContactPhase.Enter ? "Enter2D" : phase == ContactPhase.Stay ? "Stay2D" : "Exit2D";
			Deliver(a, b, trigger, suffix);
			Deliver(b, a, trigger, suffix);
		}

		private static void Deliver(Collider2D self, Collider2D other, bool trigger, string suffix)
		{
			if (self.destroyed || !self.gameObject.activeInHierarchy) return;
			if (trigger) Messages.Send(self.gameObject, "OnTrigger" + suffix, other);
			else Messages.Send(self.gameObject, "OnCollision" + suffix, new Collision2D(self, other));
		}

		public static void Pause(bool paused)
		{
			foreach (var b in Behaviours())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
				{
					var m = Messages.Find(b.GetType(), "OnApplicationPause");
					if (m != null) Messages.Call(b, m, paused);
				}
		}
	}

	internal interface IFrameUpdate { void FrameUpdate(); }
}
