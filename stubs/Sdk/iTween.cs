// Stands in for iTween, a tween library: a working replacement written from the game's callers.
// A tween is a component on its object that eases one value over time (scaled time, or unscaled
// with "ignoretimescale"), sends onstart / onupdate(value) / oncomplete by SendMessage, loops or
// ping-pongs, and removes itself when done. Keys are read case-blind.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad, easeOutBackNotTime }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, Move, Rotate, Scale, Color }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed, lastRealtime;
	bool started, reverse;
	object from, to;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		t.time = t.Num("time", 1f);
		t.delay = t.Num("delay", 0f);
		t.lastRealtime = Time.realtimeSinceStartup;
	}

	float Num(string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }
	bool Flag(string key) { return args[key] is bool b && b; }
	/// <summary>
	/// Messages go only to the tweened object, with the value or null; iTween also reads target and
	/// params keys such as oncompletetarget and oncompleteparams.
	/// </summary>
	void Send(string key, object value) { if (args[key] is string method) gameObject.SendMessage(method, value); }

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		elapsed += Flag("ignoretimescale") ? now - lastRealtime : Time.deltaTime;
		lastRealtime = now;
		if (!started)
		{
			if (elapsed < delay) return;
			elapsed -= delay;
			started = true;
			Send("onstart", null);
			Begin();
		}
		float p = elapsed >= time - 0.0001f ? 1f : elapsed / time;   // the tolerance absorbs float drift in summed frame times
		Apply(Ease(reverse ? 1f - p : p));
		if (p < 1f) return;
		Send("oncomplete", null);
		LoopType loop = args["looptype"] is LoopType l ? l : LoopType.none;
		if (loop == LoopType.none)
		{
			Destroy(this);
			return;
		}
		elapsed -= time;
		if (loop == LoopType.pingPong) reverse = !reverse;
	}

	// Start values are read when the tween starts (after its delay and onstart), end values from the keys.
	void Begin()
	{
		Transform t = transform;
		bool local = Flag("islocal");
		switch (kind)
		{
			case Kind.Value:
				from = Plain(args["from"]);
				to = Plain(args["to"]);
				return;
			case Kind.Color:
				Color c = GetComponent<SpriteRenderer>().color;
				from = c;
				to = new Color(c.r, c.g, c.b, Num("a", c.a));
				return;
		}
		Vector3 a = kind == Kind.Move ? (local ? t.localPosition : t.position)
			: kind == Kind.Rotate ? (local ? t.localEulerAngles : t.eulerAngles) : t.localScale;
		Vector3 b = args["position"] is Vector3 v ? v : new Vector3(Num("x", a.x), Num("y", a.y), Num("z", a.z));
		if (kind == Kind.Rotate)
			b = new Vector3(a.x + Turn(a.x, b.x), a.y + Turn(a.y, b.y), a.z + Turn(a.z, b.z));
		from = a;
		to = b;
	}

	static object Plain(object v) { return v is Vector3 || v is Color ? v : Convert.ToSingle(v); }

	// The shortest signed turn, in degrees, from angle a to angle b.
	static float Turn(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	float Ease(float t)
	{
		switch (args["easetype"] is EaseType e ? e : EaseType.linear)
		{
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutBackNotTime:
				const float s = 1.70158f;
				float u = t - 1f;
				return 1f + u * u * ((s + 1f) * u + s);
			default:
				return t;
		}
	}

	static float Mix(float a, float b, float e) { return a + (b - a) * e; }

	void Apply(float e)
	{
		object value;
		if (from is float f)
			value = Mix(f, (float)to, e);
		else if (from is Color c)
		{
			Color d = (Color)to;
			value = new Color(Mix(c.r, d.r, e), Mix(c.g, d.g, e), Mix(c.b, d.b, e), Mix(c.a, d.a, e));
		}
		else
		{
			Vector3 a = (Vector3)from, b = (Vector3)to;
			value = new Vector3(Mix(a.x, b.x, e), Mix(a.y, b.y, e), Mix(a.z, b.z, e));
		}
		bool local = Flag("islocal");
		switch (kind)
		{
			case Kind.Move:
				if (local) transform.localPosition = (Vector3)value; else transform.position = (Vector3)value;
				break;
			case Kind.Rotate:
				if (local) transform.localEulerAngles = (Vector3)value; else transform.eulerAngles = (Vector3)value;
				break;
			case Kind.Scale:
				transform.localScale = (Vector3)value;
				break;
			case Kind.Color:
				GetComponent<SpriteRenderer>().color = (Color)value;
				break;
		}
		Send("onupdate", value);
	}
}
