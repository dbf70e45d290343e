// Stand-in for the iTween tweening library: MoveTo, ScaleTo and RotateTo driven by a Hash of options, on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { easeOutExpo, easeInBack, easeOutBack, easeOutElastic }
	// Only tweens that run once: "none" is the one loop type the game asks for.
	public enum LoopType { none }
	private enum Kind { move, scale, rotate }

	private Kind kind;
	private float?[] to = new float?[3];
	private Vector3 from, end;
	private float time = 1f, delay, elapsed;
	private EaseType easeType = EaseType.easeOutExpo;
	private string onComplete;
	private GameObject onCompleteTarget;
	private bool running, stopped;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table [args [i]] = args [i + 1];
		}
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch (target, args, Kind.move);
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch (target, args, Kind.scale);
	}

	public static void RotateTo (GameObject target, Hashtable args) {
		Launch (target, args, Kind.rotate);
	}

	/// <summary>
	/// Only x, y, z, scale, time, delay, easetype, oncomplete and oncompletetarget are read, so
	/// options real iTween takes, such as position, islocal, speed, looptype and oncompleteparams,
	/// have no effect in this stub.
	/// </summary>
	private static void Launch (GameObject target, Hashtable args, Kind kind) {
		Dictionary<string, object> a = new Dictionary<string, object> ();
		foreach (DictionaryEntry e in args) {
			a [e.Key.ToString ().ToLowerInvariant ()] = e.Value;
		}
		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		string[] axes = { "x", "y", "z" };
		for (int i = 0; i < 3; i++) {
			if (a.ContainsKey (axes [i])) tween.to [i] = Number (a [axes [i]]);
		}
		if (kind == Kind.scale && a.ContainsKey ("scale")) {
			Vector3 s = (Vector3)a ["scale"];
			tween.to [0] = s.x;
			tween.to [1] = s.y;
			tween.to [2] = s.z;
		}
		if (a.ContainsKey ("time")) tween.time = Number (a ["time"]);
		if (a.ContainsKey ("delay")) tween.delay = Number (a ["delay"]);
		if (a.ContainsKey ("easetype")) tween.easeType = (EaseType)a ["easetype"];
		if (a.ContainsKey ("oncomplete")) tween.onComplete = a ["oncomplete"].ToString ();
		tween.onCompleteTarget = a.ContainsKey ("oncompletetarget") ? (GameObject)a ["oncompletetarget"] : target;
	}

	private static float Number (object value) {
		return Convert.ToSingle (value, CultureInfo.InvariantCulture);
	}

	void Update () {
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!running) Begin ();
		float t = time <= 0f ? 1f : (elapsed - delay) / time;
		if (t < 1f) {
			Apply (from + (end - from) * Ease (easeType, t));
			return;
		}
		Apply (end);
		if (onComplete != null && onCompleteTarget != null) onCompleteTarget.SendMessage (onComplete);
		stopped = true;
		Destroy (this);
	}

	private void Begin () {
		running = true;
		foreach (iTween other in gameObject.GetComponents<iTween> ()) {
			if (other != this && other.kind == kind && other.running && !other.stopped) {
				other.stopped = true;
				Destroy (other);
			}
		}
		from = Current ();
		end = new Vector3 (to [0] ?? from.x, to [1] ?? from.y, to [2] ?? from.z);
		if (kind == Kind.rotate) {
			// The short way round: each angle moves by at most 180 degrees.
			end = new Vector3 (from.x + Shortest (end.x - from.x), from.y + Shortest (end.y - from.y), from.z + Shortest (end.z - from.z));
		}
	}

	private static float Shortest (float delta) {
		return ((delta % 360f) + 540f) % 360f - 180f;
	}

	private Vector3 Current () {
		if (kind == Kind.move) return transform.position;
		if (kind == Kind.scale) return transform.localScale;
		return transform.eulerAngles;
	}

	private void Apply (Vector3 value) {
		if (kind == Kind.move) transform.position = value;
		else if (kind == Kind.scale) transform.localScale = value;
		else transform.eulerAngles = value;
	}

	// The easing curves of iTween, as the share of the way done at t in [0, 1].
	private static float Ease (EaseType type, float t) {
		const float s = 1.70158f;
		switch (type) {
		case EaseType.easeOutExpo: return 1f - Mathf.Pow (2f, -10f * t);
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: t = t - 1f; return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeOutElastic:
			if (t <= 0f) return 0f;
			const float p = 0.3f;
			return Mathf.Pow (2f, -10f * t) * Mathf.Sin ((t - p / 4f) * (2f * Mathf.PI) / p) + 1f;
		}
		return t;
	}
}
