// Stand-in for the iTween plug-in (not iTween): each call adds a tween component to its target that
// moves, scales, rotates or shakes it over time, reading the hash keys below, then sends onstart and
// oncomplete by name to the given target, else to the tweened object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuart, easeInBack, easeOutBack, easeOutElastic }

	enum Kind { MoveTo, MoveFrom, MoveBy, ScaleTo, ScaleFrom, RotateTo, Shake }

	Kind kind;
	Hashtable args;
	float time = 1, delay, elapsed;
	bool started, finished, local, unscaled;
	EaseType ease = EaseType.linear;
	Vector3 from, to, shakeOrigin;

	public static Hashtable Hash(params object[] keysAndValues)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2) h[keysAndValues[i]] = keysAndValues[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.MoveTo, args);
	public static void MoveTo(GameObject target, Vector3 position, float time) => Launch(target, Kind.MoveTo, Hash("position", position, "time", time));
	public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, Kind.MoveFrom, args);
	public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Kind.MoveBy, args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.ScaleTo, args);
	public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, Kind.ScaleFrom, args);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, Kind.RotateTo, args);
	public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, Kind.Shake, args);

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = Number(args, "time", 1);
		t.delay = Number(args, "delay", 0);
		t.local = args["islocal"] is bool l && l;
		t.unscaled = args["ignoretimescale"] is bool u && u;
		if (args["easetype"] is EaseType e) t.ease = e;
		// The From tweens put the target at the given value at once and tween it back.
		if (kind == Kind.MoveFrom)
		{
			t.to = t.Position;
			t.Position = t.Target(t.to, "position");
		}
		else if (kind == Kind.ScaleFrom)
		{
			t.to = target.transform.localScale;
			target.transform.localScale = t.Target(t.to, "scale");
		}
	}

	static float Number(Hashtable args, string key, float fallback) => args[key] == null ? fallback : Convert.ToSingle(args[key]);

	/// <summary>The hash's Vector3 under key, or x / y / z keys laid over the given base.</summary>
	Vector3 Target(Vector3 basis, string key)
	{
		if (args[key] is Vector3 v) return v;
		return new Vector3(Number(args, "x", basis.x), Number(args, "y", basis.y), Number(args, "z", basis.z));
	}

	Vector3 Position
	{
		get => local ? transform.localPosition : transform.position;
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.MoveTo: from = Position; to = Target(from, "position"); break;
			case Kind.MoveFrom: from = Position; break;
			case Kind.MoveBy: to = Target(Vector3.zero, "amount"); break;
			case Kind.ScaleTo: from = transform.localScale; to = Target(from, "scale"); break;
			case Kind.ScaleFrom: from = transform.localScale; break;
			case Kind.RotateTo:
				from = Signed(transform.eulerAngles);
				to = Target(from, "rotation");
				break;
			case Kind.Shake:
				// A newer shake of the same object takes over from an older one, which puts it back first.
				foreach (iTween other in gameObject.components.OfType<iTween>().Where(o => o != this && o.kind == Kind.Shake && o.started && !o.finished))
					other.Finish(false);
				shakeOrigin = Position;
				to = Target(Vector3.zero, "amount");
				break;
		}
		Message("onstart", "onstarttarget");
	}

	void Update()
	{
		if (finished) return;
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			delay -= dt;
			if (delay > 0) return;
			Begin();
			dt = -delay;
		}
		float before = Math.Min(1, time <= 0 ? 1 : elapsed / time);
		elapsed += dt;
		float p = Math.Min(1, time <= 0 ? 1 : elapsed / time);
		Apply(Ease(before), Ease(p), p);
		if (p >= 1) Finish(true);
	}

	void Apply(float before, float e, float p)
	{
		switch (kind)
		{
			case Kind.MoveTo:
			case Kind.MoveFrom:
				Position = Vector3.Lerp(from, to, e);
				break;
			case Kind.MoveBy:
				// Steps compose, so several MoveBy tweens on one object add up.
				Vector3 step = to * (e - before);
				bool world = args["space"] is Space s && s == Space.World;
				transform.Translate(step, world ? Space.World : Space.Self);
				break;
			case Kind.ScaleTo:
			case Kind.ScaleFrom:
				transform.localScale = Vector3.Lerp(from, to, e);
				break;
			case Kind.RotateTo:
				transform.eulerAngles = Vector3.Lerp(from, to, e);
				break;
			case Kind.Shake:
				float left = 1 - p;
				Position = shakeOrigin + new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * left;
				break;
		}
	}

	void Finish(bool complete)
	{
		if (kind == Kind.Shake) Position = shakeOrigin;
		finished = true;
		Destroy(this);
		if (complete) Message("oncomplete", "oncompletetarget");
	}

	void Message(string key, string targetKey)
	{
		if (!(args[key] is string method)) return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		target.SendMessage(method, null);
	}

	float Ease(float p)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return -p * (p - 2);
			case EaseType.easeInOutQuart:
				return p < 0.5f ? 8 * p * p * p * p : 1 - 8 * (p - 1) * (p - 1) * (p - 1) * (p - 1);
			case EaseType.easeInBack: return p * p * (2.70158f * p - 1.70158f);
			case EaseType.easeOutBack:
				float q = p - 1;
				return q * q * (2.70158f * q + 1.70158f) + 1;
			case EaseType.easeOutElastic:
				if (p <= 0 || p >= 1) return p;
				return (float)(Math.Pow(2, -10 * p) * Math.Sin((p - 0.075) * (2 * Math.PI) / 0.3) + 1);
			default: return p;
		}
	}

	static Vector3 Signed(Vector3 e) => new Vector3(Signed(e.x), Signed(e.y), Signed(e.z));
	static float Signed(float a) => a > 180 ? a - 360 : a;
}
