// Stand-in for the iTween tween library: MoveTo/ScaleTo tween a transform over game time, then send oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeOutBack,
		easeInOutBack,
		easeOutElastic,
	}

	enum Kind {
		Move,
		Scale,
	}

	Kind kind;
	Hashtable args;			// the caller's settings, copied, keys in lower case
	EaseType ease;
	bool isLocal;
	float delay;
	float time;
	float elapsed;
	bool running;
	bool done;
	Vector3 from;
	Vector3 to;

	// Keys: position or x/y/z, time (default 1 s), delay, islocal, easetype, oncomplete, oncompletetarget, oncompleteparams.
	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Move, args);
	}

	// Keys: scale or x/y/z, time (default 1 s), delay, easetype, oncomplete, oncompletetarget, oncompleteparams.
	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Scale, args);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		// Callers reuse and clear their tables, so the tween keeps its own copy.
		Hashtable copy = new Hashtable();
		foreach (DictionaryEntry e in args) copy[e.Key.ToString().ToLowerInvariant()] = e.Value;

		// A new tween of the same kind takes over from one still running on the object.
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.kind == kind && !old.done) {
				old.done = true;
				Destroy(old);
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = copy;
		tween.ease = ReadEase(copy["easetype"]);
		tween.isLocal = copy["islocal"] != null && Convert.ToBoolean(copy["islocal"]);
		tween.delay = copy["delay"] != null ? Convert.ToSingle(copy["delay"]) : 0f;
		tween.time = copy["time"] != null ? Convert.ToSingle(copy["time"]) : 1f;
	}

	static EaseType ReadEase(object value) {
		if (value is EaseType) return (EaseType)value;
		EaseType parsed;
		if (value != null && Enum.TryParse(value.ToString(), true, out parsed)) return parsed;
		return EaseType.linear;
	}

	void Update() {
		if (done) return;
		if (!running) {
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(from + (to - from) * Ease(ease, t));
		if (t >= 1f) Finish();
	}

	// The start is where the object is when the tween begins; the end takes the named values.
	void Begin() {
		running = true;
		from = Read();
		to = from;
		object whole = args[kind == Kind.Move ? "position" : "scale"];
		if (whole is Vector3) to = (Vector3)whole;
		if (args["x"] != null) to.x = Convert.ToSingle(args["x"]);
		if (args["y"] != null) to.y = Convert.ToSingle(args["y"]);
		if (args["z"] != null) to.z = Convert.ToSingle(args["z"]);
	}

	Vector3 Read() {
		if (kind == Kind.Scale) return transform.localScale;
		return isLocal ? transform.localPosition : transform.position;
	}

	void Apply(Vector3 v) {
		if (kind == Kind.Scale) transform.localScale = v;
		else if (isLocal) transform.localPosition = v;
		else transform.position = v;
	}

	void Finish() {
		done = true;
		Apply(to);
		Destroy(this);
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args["oncompletetarget"] as GameObject;
		if (target == null) target = gameObject;
		target.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	// Eased progress for t from 0 to 1; the back and elastic eases overshoot on the way.
	static float Ease(EaseType type, float t) {
		if (t >= 1f) return 1f;
		switch (type) {
		case EaseType.easeOutBack: {
				float s = 1.70158f;
				float u = t - 1f;
				return u * u * ((s + 1f) * u + s) + 1f;
			}
		case EaseType.easeInOutBack: {
				float s = 1.70158f * 1.525f;
				float u = t * 2f;
				if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
				u -= 2f;
				return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
			}
		case EaseType.easeOutElastic:
			if (t <= 0f) return 0f;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
		default:
			return t;
		}
	}
}
