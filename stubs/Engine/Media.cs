// Stand-in for the engine's (Unity's) audio, particles, animator, cameras, renderers, textures and IMGUI:
// values and timings only; nothing is drawn or heard.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Every component here only keeps timers, which advance from Engine.FrameTime or
	/// Time.deltaTime while its object is active, so isPlaying and IsAlive turn false by elapsed
	/// time.
	/// </summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour, IFrameUpdate
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private bool m_Loop;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_PlayOnAwake = true;
		private bool playing;
		private float playTime, oneShotLeft;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying => playing || oneShotLeft > 0f;
		public float time { get { return playTime; } set { playTime = value; } }

		public void Play() { if (m_Clip == null) return; playing = true; playTime = 0f; }
		public void Stop() { playing = false; playTime = 0f; oneShotLeft = 0f; }
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		/// <summary>
		/// volumeScale is ignored in this stub, unlike Unity, which scales the one-shot's loudness
		/// by it; the call only keeps isPlaying true for the clip's length.
		/// </summary>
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
		public void Play() => Play(true);
		public void Play(bool withChildren) { playing = true; elapsed = 0f; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
		public bool IsAlive() => IsAlive(true);
		/// <summary>
		/// withChildren is ignored and no particles outlive Stop, unlike Unity, which also counts
		/// children and particles still alive after emission stops.
		/// </summary>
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
	}

	public class Animator : Behaviour, IFrameUpdate
	{
		private float elapsed;
		/// <summary>
		/// normalizedTime here is seconds since the object became active, with the layer ignored,
		/// unlike Unity, where it is a fraction of the current state's length.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = elapsed };
		void IFrameUpdate.FrameUpdate() { if (enabled && gameObject.activeInHierarchy) elapsed += Time.deltaTime; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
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
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] private Vector3[] m_Positions = new Vector3[2];
		public void SetVertexCount(int n) => Array.Resize(ref m_Positions, n);
		public void SetPosition(int i, Vector3 p) => m_Positions[i] = p;
		public Vector3 GetPosition(int i) => m_Positions[i];
	}

	public class Texture2D : Object
	{
		private static Texture2D white;
		public Texture2D(int width, int height) { }
		public static Texture2D whiteTexture => white ?? (white = new Texture2D(4, 4) { name = "white" });
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// The bytes are always the same blank image, unlike Unity, which encodes the texture's
		/// pixels; ReadPixels and Apply change nothing.
		/// </summary>
		public byte[] EncodeToPNG() => BlankPng();

		// A valid 1×1 transparent PNG.
		internal static byte[] BlankPng() => Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}
}
