// A stand-in for the iTween tweening library, which cannot be had here.
// Own code, written from what its callers in src/ need (not the library's source).
// It really tweens over frames: each tween is an iTween component on the target
// that advances in Update() and removes itself when done.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInExpo, easeOutExpo, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Fade, ShakeRotation, ShakeScale }

	Kind kind;
	bool stopped;
	float duration = 1f;
	float elapsed;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	bool isLocal;
	bool ignoreTimeScale;
	bool hasX, hasY, hasZ;
	Vector3 from, to; // start value and target (or amounts for RotateAdd / Shake*)
	float fromAlpha, toAlpha;

	// ---- public API ----

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args == null) return table;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == null) continue;
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeScale); }

	// Stops every tween on the object itself (not its children), at once.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween == null) continue;
			tween.stopped = true;
			Destroy(tween);
		}
	}

	// ---- setting up ----

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) return;
		if (args == null) args = new Hashtable();
		// A new tween of a kind replaces the running one of that kind.
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old == null || old.stopped || old.kind != kind) continue;
			old.stopped = true;
			Destroy(old);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Configure(args, kind);
	}

	void Configure(Hashtable args, Kind k)
	{
		kind = k;
		if (args.ContainsKey("time")) duration = ToFloat(args["time"]);
		if (args.ContainsKey("islocal")) isLocal = System.Convert.ToBoolean(args["islocal"]);
		if (args.ContainsKey("ignoretimescale")) ignoreTimeScale = System.Convert.ToBoolean(args["ignoretimescale"]);
		if (args.ContainsKey("easetype"))
		{
			object e = args["easetype"];
			EaseType parsed;
			if (e is EaseType) ease = (EaseType)e;
			else if (e != null && System.Enum.TryParse<EaseType>(e.ToString(), true, out parsed)) ease = parsed;
		}
		if (args.ContainsKey("looptype"))
		{
			object l = args["looptype"];
			LoopType parsed;
			if (l is LoopType) loop = (LoopType)l;
			else if (l != null && System.Enum.TryParse<LoopType>(l.ToString(), true, out parsed)) loop = parsed;
		}
		hasX = args.ContainsKey("x");
		hasY = args.ContainsKey("y");
		hasZ = args.ContainsKey("z");

		from = Current();
		if (kind == Kind.Fade)
		{
			fromAlpha = CurrentAlpha();
			toAlpha = args.ContainsKey("a") ? ToFloat(args["a"]) : fromAlpha;
			return;
		}
		// Targets for Move / Scale; amounts (default 0) for RotateAdd and the shakes.
		bool absolute = kind == Kind.Move || kind == Kind.Scale;
		Vector3 dflt = absolute ? from : Vector3.zero;
		to = new Vector3(hasX ? ToFloat(args["x"]) : dflt.x,
			hasY ? ToFloat(args["y"]) : dflt.y,
			hasZ ? ToFloat(args["z"]) : dflt.z);
	}

	static float ToFloat(object value)
	{
		return value == null ? 0f : System.Convert.ToSingle(value);
	}

	Vector3 Current()
	{
		switch (kind)
		{
			case Kind.Move: return isLocal ? transform.localPosition : transform.position;
			case Kind.Scale: case Kind.ShakeScale: return transform.localScale;
			case Kind.Rotate: case Kind.ShakeRotation: return transform.localEulerAngles;
			default: return Vector3.zero;
		}
	}

	// ---- running ----

	void Update()
	{
		if (stopped) return;
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (duration <= 0f || (loop == LoopType.none && elapsed >= duration))
		{
			Apply(1f, 1f, true);
			stopped = true;
			Destroy(this);
			return;
		}
		float t;
		if (loop == LoopType.pingPong)
		{
			float phase = elapsed % (2f * duration);
			t = phase < duration ? phase / duration : 2f - phase / duration;
		}
		else t = (elapsed % duration) / duration;
		Apply(t, Ease(ease, t), false);
	}

	// t: raw progress in [0,1]; e: eased progress; end: the tween has finished.
	void Apply(float t, float e, bool end)
	{
		if (kind == Kind.Fade)
		{
			SetAlpha(fromAlpha + (toAlpha - fromAlpha) * e);
			return;
		}
		// Only the given axes are written; the others keep their current value.
		Vector3 v = Current();
		if (kind == Kind.Move || kind == Kind.Scale)
		{
			if (hasX) v.x = from.x + (to.x - from.x) * e;
			if (hasY) v.y = from.y + (to.y - from.y) * e;
			if (hasZ) v.z = from.z + (to.z - from.z) * e;
		}
		else if (kind == Kind.Rotate)
		{
			if (hasX) v.x = from.x + to.x * e;
			if (hasY) v.y = from.y + to.y * e;
			if (hasZ) v.z = from.z + to.z * e;
		}
		else
		{
			// Shakes: a random offset within +-amount, shrinking linearly to zero; the start value at the end.
			float left = end ? 0f : 1f - t;
			if (hasX) v.x = from.x + Random.Range(-to.x, to.x) * left;
			if (hasY) v.y = from.y + Random.Range(-to.y, to.y) * left;
			if (hasZ) v.z = from.z + Random.Range(-to.z, to.z) * left;
		}
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) transform.localPosition = v;
				else transform.position = v;
				break;
			case Kind.Scale: case Kind.ShakeScale: transform.localScale = v; break;
			default: transform.localEulerAngles = v; break;
		}
	}

	// ---- alpha ----

	float CurrentAlpha()
	{
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>(true))
			if (r != null && r.material != null) return r.material.color.a;
		foreach (TextMesh m in gameObject.GetComponentsInChildren<TextMesh>(true))
			if (m != null) return m.color.a;
		foreach (Graphic g in gameObject.GetComponentsInChildren<Graphic>(true))
			if (g != null) return g.color.a;
		return 1f;
	}

	void SetAlpha(float a)
	{
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>(true))
		{
			if (r == null || r.material == null) continue;
			Color c = r.material.color;
			r.material.color = new Color(c.r, c.g, c.b, a);
		}
		foreach (TextMesh m in gameObject.GetComponentsInChildren<TextMesh>(true))
		{
			if (m == null) continue;
			Color c = m.color;
			m.color = new Color(c.r, c.g, c.b, a);
		}
		foreach (Graphic g in gameObject.GetComponentsInChildren<Graphic>(true))
		{
			if (g == null) continue;
			Color c = g.color;
			g.color = new Color(c.r, c.g, c.b, a);
		}
	}

	// ---- easing, t in [0,1] ----

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInExpo: return t <= 0f ? 0f : System.MathF.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutBack:
			{
				const float s = 1.70158f;
				float u = t - 1f;
				return u * u * ((s + 1f) * u + s) + 1f;
			}
			default: return t >= 1f ? 1f : 1f - System.MathF.Pow(2f, -10f * t); // easeOutExpo
		}
	}
}
