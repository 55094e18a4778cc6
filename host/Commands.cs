// The typed commands of the host (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public static class Commands
	{
		public static void Run(string line)
		{
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "frames": Engine.Frames(int.Parse(w[1])); break;
				case "click": Engine.Click(Find(w[1])); break;
				case "down": Engine.PointerDown(Find(w[1])); break;
				case "up": Engine.PointerUp(Find(w[1])); break;
				case "key": Engine.Key(Enum.Parse<KeyCode>(w[1]), w[2] == "down"); break;
				case "drag": Find(w[1]).GetComponent<ScrollRect>().horizontalNormalizedPosition = Num(w[2]); break;
				case "hit": Touch(w, ContactPhase.Enter); break;
				case "stay": Touch(w, ContactPhase.Stay); break;
				case "part": Engine.Contact(Collider(w[1]), Collider(w[2]), ContactPhase.Exit); break;
				case "pause": Engine.Pause(w[1] == "on"); break;
				case "online": Engine.Online = w[1] == "on"; break;
				case "scene": Engine.Load(w[1]); break;
				case "show": Console.Out.Write(Show()); break;
				default: throw new ArgumentException("unknown command: " + w[0]);
			}
		}

		private static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		public static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

		private static Collider2D Collider(string name) =>
			Find(name).GetComponent<Collider2D>() ?? throw new ArgumentException(name + " has no collider");

		// A runs into B at SPEED: A's body moves toward B, then the contact is delivered.
		private static void Touch(string[] w, ContactPhase phase)
		{
			Collider2D a = Collider(w[1]), b = Collider(w[2]);
			var body = a.attachedRigidbody;
			if (body != null)
			{
				var dir = (Vector2)(b.transform.position - a.transform.position);
				body.velocity = (dir.sqrMagnitude > 0 ? dir.normalized : Vector2.down) * Num(w[3]);
			}
			Engine.Contact(a, b, phase);
		}

		/// <summary>The screen: each loaded scene's active objects, indented, with their texts.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				var scene = SceneManager.GetSceneAt(i);
				sb.Append("[").Append(scene.name).AppendLine("]");
				foreach (var root in scene.GetRootGameObjects()) Print(root.transform, 1, sb);
			}
			return sb.ToString();
		}

		private static void Print(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			sb.Append(' ', depth * 2).Append(t.name);
			var text = t.GetComponent<Text>();
			if (text != null && text.text.Length > 0) sb.Append(" \"").Append(text.text.Replace("\n", " ")).Append('"');
			var sel = t.GetComponent<Selectable>();
			if (sel != null && !sel.interactable) sb.Append(" (disabled)");
			sb.AppendLine();
			foreach (Transform c in t) Print(c, depth + 1, sb);
		}
	}
}
