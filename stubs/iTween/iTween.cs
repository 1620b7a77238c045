// Stand-in for the iTween tweening library (with this project's PARAM_LIST keys): a real tween that
// moves its value over its time with its ease type and fires its start, update and complete callbacks.
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic,
		easeInQuart, easeOutQuart, easeInOutSine,
		easeOutExpo, easeInCirc, easeOutCirc, easeInBack, easeOutBack,
		easeOutBounce, easeOutElastic
	}

	public enum LoopType { none, loop, pingPong }

	public static class PARAM_LIST
	{
		public const string X = "x";
		public const string Y = "y";
		public const string Z = "z";
		public const string TIME = "time";
		public const string DELAY = "delay";
		public const string EASE_TYPE = "easetype";
		public const string LOOP_TYPE = "looptype";
		public const string IS_LOCAL = "islocal";
		public const string PATH = "path";
		public const string COLOR = "color";
		public const string IGNORE_TIME_SCLAE = "ignoretimescale";
		public const string CALL_END_METHOD = "oncomplete";
		public const string CALL_END_METHOD_TARGET = "oncompletetarget";
	}

	enum Kind { Value, Move, Scale, Rotate, RotateAdd, Color, ShakePosition, ShakeRotation }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool started, reverse;
	EaseType ease;
	LoopType loop;
	bool local, unscaled;
	object fromValue, toValue;
	Vector3 from, to;
	Vector3[] path;
	Color fromColor, toColor;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) Object.DestroyImmediate(t);
	}

	public static void Stop(GameObject target, string type)
	{
		foreach (var t in target.GetComponents<iTween>())
		{
			if (t.kind.ToString().ToLowerInvariant().StartsWith(type.ToLowerInvariant())) Object.DestroyImmediate(t);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = Get(args, "time", 1f);
		t.delay = Get(args, "delay", 0f);
		t.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		t.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		t.local = kind == Kind.Scale || Get(args, "islocal", false);
		t.unscaled = Get(args, "ignoretimescale", false);
		if (t.delay <= 0f) t.Begin();
	}

	static T Get<T>(Hashtable args, string key, T fallback)
	{
		if (!args.ContainsKey(key)) return fallback;
		return (T)Convert.ChangeType(args[key], typeof(T));
	}

	static Vector3 Pick(Hashtable args, Vector3 current, string vectorKey)
	{
		var v = args.ContainsKey(vectorKey) && args[vectorKey] is Vector3 whole ? whole : current;
		if (args.ContainsKey("x")) v.x = Get(args, "x", 0f);
		if (args.ContainsKey("y")) v.y = Get(args, "y", 0f);
		if (args.ContainsKey("z")) v.z = Get(args, "z", 0f);
		return v;
	}

	Vector3 Position { get { return local ? transform.localPosition : transform.position; } set { if (local) transform.localPosition = value; else transform.position = value; } }
	Vector3 Euler { get { return local ? transform.localEulerAngles : transform.eulerAngles; } set { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; } }

	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Value:
				fromValue = args["from"];
				toValue = args["to"];
				break;
			case Kind.Move:
				from = Position;
				if (args.ContainsKey("path"))
				{
					var points = (Vector3[])args["path"];
					// Unlike iTween, which curves a path through its points, the tween goes along
					// straight segments, paced by their length.
					path = new[] { from }.Concat(points).ToArray();
					to = points[points.Length - 1];
				}
				else to = Pick(args, from, "position");
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = Pick(args, from, "scale");
				break;
			case Kind.Rotate:
				from = Euler;
				to = Pick(args, from, "rotation");
				for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
				break;
			case Kind.RotateAdd:
				from = Euler;
				to = from + Pick(args, Vector3.zero, "amount");
				break;
			case Kind.ShakePosition:
				from = Position;
				to = Pick(args, Vector3.zero, "amount");
				break;
			case Kind.ShakeRotation:
				from = Euler;
				to = Pick(args, Vector3.zero, "amount");
				break;
			case Kind.Color:
				fromColor = ReadColor();
				toColor = args.ContainsKey("color") ? (Color)args["color"] : fromColor;
				break;
		}
		Callback("onstart", null);
	}

	void Update()
	{
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			delay -= dt;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += dt;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(reverse ? 1f - p : p);
		if (p < 1f) return;
		switch (loop)
		{
			case LoopType.loop: elapsed = 0f; break;
			case LoopType.pingPong: elapsed = 0f; reverse = !reverse; break;
			default:
				Object.DestroyImmediate(this);
				Callback("oncomplete", "oncompletetarget");
				break;
		}
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		switch (kind)
		{
			case Kind.Value:
				var value = Interpolate(fromValue, toValue, e);
				Callback("onupdate", "onupdatetarget", value);
				return;
			case Kind.Move:
				Position = path != null ? AlongPath(e) : Vector3.LerpUnclamped(from, to, e);
				break;
			case Kind.Scale:
				transform.localScale = Vector3.LerpUnclamped(from, to, e);
				break;
			case Kind.Rotate:
			case Kind.RotateAdd:
				Euler = Vector3.LerpUnclamped(from, to, e);
				break;
			case Kind.ShakePosition:
				Position = p >= 1f ? from : from + Vector3.Scale(to, Random.insideUnitSphere) * (1f - p);
				break;
			case Kind.ShakeRotation:
				Euler = p >= 1f ? from : from + Vector3.Scale(to, Random.insideUnitSphere) * (1f - p);
				break;
			case Kind.Color:
				WriteColor(Color.Lerp(fromColor, toColor, e));
				break;
		}
		Callback("onupdate", "onupdatetarget", null);
	}

	Vector3 AlongPath(float e)
	{
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float d = e * total;
		for (int i = 1; i < path.Length; i++)
		{
			float seg = Vector3.Distance(path[i - 1], path[i]);
			if (d <= seg || i == path.Length - 1) return Vector3.LerpUnclamped(path[i - 1], path[i], seg <= 0f ? 1f : d / seg);
			d -= seg;
		}
		return to;
	}

	static object Interpolate(object a, object b, float e)
	{
		if (a is Vector3 va) return Vector3.LerpUnclamped(va, (Vector3)b, e);
		if (a is Vector2 v2) return (Vector2)Vector3.LerpUnclamped(v2, (Vector2)b, e);
		if (a is Color ca) { var cb = (Color)b; return ca + (cb - ca) * e; }
		// Only float, Vector2, Vector3 and Color are handled; a Rect, which iTween's ValueTo also
		// takes, fails in Convert.ToSingle.
		float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
		return fa + (fb - fa) * e;
	}

	Color ReadColor()
	{
		var sr = GetComponent<SpriteRenderer>();
		if (sr != null) return sr.color;
		var tm = GetComponent<TextMesh>();
		if (tm != null) return tm.color;
		var r = GetComponent<Renderer>();
		return r != null ? r.material.color : Color.white;
	}

	void WriteColor(Color c)
	{
		foreach (var t in GetComponentsInChildren<Transform>(true))
		{
			var sr = t.GetComponent<SpriteRenderer>();
			if (sr != null) sr.color = c;
			var tm = t.GetComponent<TextMesh>();
			if (tm != null) tm.color = c;
			var r = t.GetComponent<Renderer>();
			if (r != null && !(r is SpriteRenderer)) r.material.color = c;
		}
	}

	void Callback(string key, string targetKey, object value = null)
	{
		if (!args.ContainsKey(key)) return;
		var cb = args[key];
		if (cb is Action<object> act) { act(value); return; }
		if (cb is Action a) { a(); return; }
		var target = targetKey != null && args.ContainsKey(targetKey) ? (GameObject)args[targetKey] : gameObject;
		if (value == null && args.ContainsKey(key + "params")) value = args[key + "params"];
		target.SendMessage((string)cb, value);
	}

	public static float Ease(EaseType type, float t)
	{
		const float c1 = 1.70158f;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
			case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInBack: return (c1 + 1f) * t * t * t - c1 * t * t;
			case EaseType.easeOutBack: return 1f + (c1 + 1f) * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
			case EaseType.easeOutBounce:
				const float n1 = 7.5625f, d1 = 2.75f;
				if (t < 1f / d1) return n1 * t * t;
				if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
				if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
				t -= 2.625f / d1;
				return n1 * t * t + 0.984375f;
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			default: return t;
		}
	}
}
