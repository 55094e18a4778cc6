// Stand-in for the engine's (Unity's) runtime services: Time, Application, Screen, Input, Debug,
// PlayerPrefs, JsonUtility, Resources and Social.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Time, platform, language, connectivity, the data folder, keys and resource loading come from
	/// the host's Engine class. PlayerPrefs keeps strings in a JSON file under that folder, and
	/// JsonUtility maps serialized fields by reflection.
	/// </summary>
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Arabic, ChineseSimplified, ChineseTraditional, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish }
	public enum KeyCode { RightArrow, LeftArrow }

	public static class Time
	{
		internal static float scaledTime, unscaled;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = Engine.FrameTime;
		internal static float fixedTime;
		internal static void Reset() { scaledTime = unscaled = fixedTime = 0; timeScale = 1f; fixedDeltaTime = Engine.FrameTime; }
		internal static void Advance() { unscaled += Engine.FrameTime; scaledTime += Engine.FrameTime * timeScale; }
		public static float time => Engine.inFixedUpdate ? fixedTime : scaledTime;
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : Engine.FrameTime * timeScale;
		public static float realtimeSinceStartup => unscaled;
	}

	public static class Application
	{
		public static RuntimePlatform platform => Engine.Platform;
		public static SystemLanguage systemLanguage => Engine.Language;
		public static NetworkReachability internetReachability => Engine.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		public static string persistentDataPath => Engine.DataPath;
		public static string version = "1.0.0";
		public static int targetFrameRate = -1;
		public static bool isShowingSplashScreen => false;
		/// <summary>
		/// Nothing is opened, unlike Unity; the URL is only logged.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		// Written at the end of the frame, as the engine renders it.
		public static void CaptureScreenshot(string filename)
		{
			var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			// The file holds a fixed blank PNG, unlike Unity, which saves the rendered screen.
			Engine.endOfFrame.Add(() => { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllBytes(path, Texture2D.BlankPng()); });
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		internal static void Reset() { width = 1280; height = 720; }
		/// <summary>
		/// fullscreen is ignored, unlike Unity, which switches the window mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode k) => Engine.keysDown.Contains(k);
		public static bool GetKeyUp(KeyCode k) => Engine.keysUp.Contains(k);
	}

	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object m) => Console.Out.WriteLine("log: " + m);
		public static void LogWarning(object m) => Console.Out.WriteLine("warning: " + m);
		public static void LogError(object m) => Console.Out.WriteLine("error: " + m);
		public static void LogException(Exception e) => Console.Out.WriteLine("error: " + e);
		public static void LogFormat(string f, params object[] a) => Log(string.Format(f, a));
		public static void LogWarningFormat(string f, params object[] a) => LogWarning(string.Format(f, a));
		public static void LogErrorFormat(string f, params object[] a) => LogError(string.Format(f, a));
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string FilePath => Path.Combine(Engine.DataPath, "PlayerPrefs.json");
		internal static void Reset() { values = null; }
		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}
		public static void SetString(string key, string value) => Values[key] = value;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj, bool prettyPrint) =>
			obj == null ? "" : Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			var obj = Activator.CreateInstance(type, true);
			FromJsonOverwrite(json, obj);
			return obj;
		}
		public static void FromJsonOverwrite(string json, object obj)
		{
			if (string.IsNullOrEmpty(json)) return;
			Fill(JsonNode.Parse(json) as JsonObject, obj);
		}

		private static JsonNode Write(object v)
		{
			switch (v)
			{
				case null: return null;
				case string s: return JsonValue.Create(s);
				case bool b: return JsonValue.Create(b);
				case Enum e: return JsonValue.Create(Convert.ToInt64(e));
				case float f: return JsonValue.Create(f);
				case double d: return JsonValue.Create(d);
				case IConvertible c when v.GetType().IsPrimitive: return JsonValue.Create(Convert.ToDecimal(c));
				case IList l:
					var arr = new JsonArray();
					foreach (var e in l) arr.Add(Write(e));
					return arr;
			}
			var o = new JsonObject();
			foreach (var f in Cloner.SerializedFields(v.GetType()))
				if (!(f.GetValue(v) is Object)) o[f.Name] = Write(f.GetValue(v));
			return o;
		}

		private static void Fill(JsonObject o, object target)
		{
			if (o == null) return;
			foreach (var f in Cloner.SerializedFields(target.GetType()))
				if (o.TryGetPropertyValue(f.Name, out var n)) f.SetValue(target, Read(n, f.FieldType, f.GetValue(target)));
		}

		private static object Read(JsonNode n, Type t, object current)
		{
			if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return n.GetValue<string>();
			if (t == typeof(bool)) return n.GetValue<bool>();
			if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
			if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<decimal>(), t);
			if (t.IsArray)
			{
				var arr = n.AsArray();
				var a = Array.CreateInstance(t.GetElementType(), arr.Count);
				for (int i = 0; i < arr.Count; i++) a.SetValue(Read(arr[i], t.GetElementType(), null), i);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in n.AsArray()) l.Add(Read(e, t.GetGenericArguments()[0], null));
				return l;
			}
			var obj = current ?? Activator.CreateInstance(t, true);
			Fill(n as JsonObject, obj);
			return obj;
		}
	}

	public class AsyncOperation { public bool isDone => true; }

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>
		/// With no loader set on Engine.Resources, every path gives null.
		/// </summary>
		public static Object Load(string path, Type type) => Engine.Resources?.Invoke(path, type);
		/// <summary>
		/// Nothing is freed; the operation is finished at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public static class Social
	{
		private static ISocialPlatform active;
		public static ISocialPlatform Active { get { return active ?? (active = new LocalPlatform()); } set { active = value; } }
		public static ILocalUser localUser => Active.localUser;

		// The engine's own platform off the stores: its user never signs in.
		private class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
			public bool authenticated => false;
			public string userName => "";
			public string id => "0";
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { ILocalUser localUser { get; } }
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}
}
