// The host's resource provider: prefabs, sprites and clips by path. Paths with no maker get a blank
// placeholder named after the path's last part (an AudioClip under Audios/, a Sprite when one is asked for).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Assets
	{
		public const string Root = "LimpHero/";
		private static readonly Dictionary<string, Func<string, UnityEngine.Object>> makers = new Dictionary<string, Func<string, UnityEngine.Object>>();
		private static readonly Dictionary<(string, Type), UnityEngine.Object> cache = new Dictionary<(string, Type), UnityEngine.Object>();

		internal static void Reset()
		{
			makers.Clear();
			cache.Clear();
			Engine.Resources = Load;
		}

		/// <summary>Registers a prefab under a path below the root (built once per start, outside every scene).</summary>
		public static void Prefab(string path, Func<GameObject> build) => makers[Root + path] = p => Engine.Prefab(build);

		/// <summary>Registers prefabs for every path below a folder: build gets the path's last part.</summary>
		public static void Folder(string folder, Func<string, GameObject> build) => makers[Root + folder + "/*"] = p => Engine.Prefab(() => build(Last(p)));

		private static string Last(string path) => path.Substring(path.LastIndexOf('/') + 1);

		public static UnityEngine.Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out var o) && o) return o;
			if (type == typeof(Sprite)) o = new Sprite { name = Last(path) };
			else if (makers.TryGetValue(path, out var make)) o = make(path);
			else if (makers.TryGetValue(path.Substring(0, path.LastIndexOf('/') + 1) + "*", out make)) o = make(path);
			else if (path.StartsWith(Root + "Audios/") || type == typeof(AudioClip)) o = new AudioClip { name = Last(path) };
			else o = Engine.Prefab(() => new GameObject(Last(path)));
			if (o != null && !type.IsInstanceOfType(o)) o = (o as GameObject)?.GetComponent(type);
			return cache[(path, type)] = o;
		}
	}
}
