// Stand-in for the engine's (Unity's) scene management: loads scenes that the host registers with Engine.AddScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// A scene is valid only while it holds a SceneData, so a default Scene is invalid, and two
	/// scenes are equal only when they share the same SceneData.
	/// </summary>
	public enum LoadSceneMode { Single, Additive }

	internal class SceneData
	{
		public readonly string name;
		public SceneData(string name) { this.name = name; }
	}

	public struct Scene
	{
		internal readonly SceneData data;
		internal Scene(SceneData data) { this.data = data; }
		public string name => data?.name;
		public bool isLoaded => data != null && Engine.scenes.Contains(this);
		public bool IsValid() => data != null;
		public GameObject[] GetRootGameObjects() => Engine.Roots(this).ToArray();
		public static bool operator ==(Scene a, Scene b) => a.data == b.data;
		public static bool operator !=(Scene a, Scene b) => a.data != b.data;
		public override bool Equals(object o) => o is Scene s && s.data == data;
		public override int GetHashCode() => data?.GetHashCode() ?? 0;
	}

	public static class SceneManager
	{
		public static int sceneCount => Engine.scenes.Count;
		public static Scene GetSceneAt(int i) => Engine.scenes[i];
		public static Scene GetActiveScene() => Engine.activeScene;
		public static Scene GetSceneByName(string name) => Engine.scenes.Find(s => s.name == name);
		public static void LoadScene(string name, LoadSceneMode mode) => Engine.RequestLoad(name, mode);
		public static bool UnloadScene(string name) => UnloadScene(GetSceneByName(name));
		public static bool UnloadScene(Scene s)
		{
			if (!s.isLoaded) return false;
			Engine.DestroyScene(s);
			Engine.scenes.Remove(s);
			return true;
		}
	}
}
