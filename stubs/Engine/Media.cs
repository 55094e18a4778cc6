// Stand-in for the engine's (Unity's) audio, particles, animator, cameras, renderers, textures and IMGUI:
// values and timings only; nothing is drawn or heard.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
		public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour, IFrameUpdate
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private bool m_Loop;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private float m_Pitch = 1f;
		[SerializeField] private bool m_Mute;
		[SerializeField] private bool m_PlayOnAwake = true;
		private bool playing;
		private float playTime, oneShotLeft;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying => playing || oneShotLeft > 0f;
		public float time { get { return playTime; } set { playTime = value; } }

		public void Play() { if (m_Clip == null) return; playing = true; playTime = 0f; }
		public void Stop() { playing = false; playTime = 0f; oneShotLeft = 0f; }
		public void Pause() { playing = false; }
		public void UnPause() { if (m_Clip != null) playing = true; }
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShotLeft = Math.Max(oneShotLeft, c.length); }

		void IFrameUpdate.FrameUpdate()
		{
			if (!gameObject.activeInHierarchy) return;
			if (oneShotLeft > 0f) oneShotLeft -= Engine.FrameTime;
			if (!playing) return;
			playTime += Engine.FrameTime;
			if (playTime >= m_Clip.length)
			{
				if (m_Loop) playTime -= m_Clip.length;
				else { playing = false; playTime = 0f; }
			}
		}
	}

	public class ParticleSystem : Component, IFrameUpdate
	{
		[SerializeField] private float m_Duration = 1f;
		[SerializeField] private bool m_PlayOnAwake = true;
		[SerializeField] private bool m_Loop;
		private bool playing, woke;
		private float elapsed;

		public float duration { get { return m_Duration; } set { m_Duration = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { playing = true; elapsed = 0f; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
		public void Clear() { }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => playing || (!woke && m_PlayOnAwake && gameObject.activeInHierarchy);

		void IFrameUpdate.FrameUpdate()
		{
			if (!gameObject.activeInHierarchy) { woke = false; return; }
			if (!woke) { woke = true; if (m_PlayOnAwake) Play(false); }
			if (!playing) return;
			elapsed += Time.deltaTime;
			if (elapsed >= m_Duration && !m_Loop) playing = false;
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => true;
	}

	public class Animator : Behaviour, IFrameUpdate
	{
		private float elapsed;
		public float speed = 1f;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = elapsed };
		public void Play(string state) { elapsed = 0f; }
		public void Play(string state, int layer, float normalizedTime) { elapsed = normalizedTime; }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		void IFrameUpdate.FrameUpdate() { if (enabled && gameObject.activeInHierarchy) elapsed += Time.deltaTime * speed; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;
		public static Camera main
		{
			get
			{
				foreach (var c in Engine.AllComponents()) if (c is Camera cam && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] private Vector3[] m_Positions = new Vector3[2];
		public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, value); } }
		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetVertexCount(int n) => positionCount = n;
		public void SetPosition(int i, Vector3 p) => m_Positions[i] = p;
		public Vector3 GetPosition(int i) => m_Positions[i];
		public void SetPositions(Vector3[] ps) { m_Positions = (Vector3[])ps.Clone(); }
		public float startWidth, endWidth;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;
	}

	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		private static Texture2D white;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public static Texture2D whiteTexture => white ?? (white = new Texture2D(4, 4) { name = "white" });
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() => BlankPng();

		// A valid 1×1 transparent PNG.
		internal static byte[] BlankPng() => Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode) { }
	}
}
