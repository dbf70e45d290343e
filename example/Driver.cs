/*
 * Turns one text command into engine input or a query. Run splits the line, Join regroups the
 * words so that object names may hold spaces, and Engine.Find resolves the target. Input commands
 * set mouse, touch or key state and call Engine.Step, with press and release on separate frames.
 * ScreenPoint finds the pixel a click should hit, Call reaches a script method by reflection, and
 * Show prints an object's state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's input: one command a line (click, tap, drag, swipe, key, wait, call, show, pause), each run
/// on the engine's frames.
/// </summary>
public static class Driver {
	/// <summary>
	/// Drags and swipes are cut into this many equal steps, one frame each.
	/// </summary>
	const int Moves = 10;

	public static void Run (string line) {
		// Runs of spaces make no empty words, and blank lines and lines starting with # do
		// nothing.
		string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words [0].StartsWith ("#"))
			return;
		string command = words [0];
		// drag and swipe keep their last two words apart as numbers, call is split by method
		// lookup, and every other command joins all its words into one name.
		string[] args = Join (words.Skip (1).ToArray (), command == "drag" || command == "swipe" ? 2 : command == "call" ? -1 : 0);
		GameObject target = null;
		if (command == "click" || command == "tap" || command == "drag" || command == "show" || command == "call") {
			target = args.Length > 0 ? Engine.Find (args [0]) : null;
			if (target == null) {
				Console.WriteLine ("no object " + (args.Length > 0 ? args [0] : ""));
				return;
			}
		}
		switch (command) {
		case "click":
			Vector3 p = ScreenPoint (target);
			Engine.SetMouse (p, true);
			Engine.Step ();
			Engine.SetMouse (p, false);
			Engine.Step ();
			break;
		case "tap":
			Vector2 t = ScreenPoint (target);
			Engine.SetTouches (new Touch { position = t, phase = TouchPhase.Began });
			Engine.Step ();
			Engine.SetTouches (new Touch { position = t, phase = TouchPhase.Ended });
			Engine.Step ();
			break;
		case "drag":
			Vector3 from = ScreenPoint (target), by = new Vector3 (Number (args [1]), Number (args [2]), 0);
			// With by = (50, 0), i runs 0..10 and the mouse is held at x offsets 0, 5, ..., 50 for
			// 11 frames; the release at the end point adds a twelfth frame.
			for (int i = 0; i <= Moves; i++) {
				Engine.SetMouse (from + by * ((float)i / Moves), true);
				Engine.Step ();
			}
			Engine.SetMouse (from + by, false);
			Engine.Step ();
			break;
		case "swipe":
			// "swipe 100 0" starts at the screen centre rather than on an object, moves 10 pixels
			// a frame for ten Moved frames and ends at centre + (100, 0).
			Vector2 start = new Vector2 (Screen.width / 2f, Screen.height / 2f), step = new Vector2 (Number (args [0]) / Moves, Number (args [1]) / Moves);
			Engine.SetTouches (new Touch { position = start, phase = TouchPhase.Began });
			Engine.Step ();
			for (int i = 1; i <= Moves; i++) {
				Engine.SetTouches (new Touch { position = start + step * i, deltaPosition = step, phase = TouchPhase.Moved });
				Engine.Step ();
			}
			Engine.SetTouches (new Touch { position = start + step * Moves, phase = TouchPhase.Ended });
			Engine.Step ();
			break;
		case "key":
			// The name is matched ignoring case; a word that is no KeyCode makes Enum.Parse throw
			// out of Run.
			KeyCode key = (KeyCode)Enum.Parse (typeof(KeyCode), args [0], true);
			Engine.SetKey (key, true);
			Engine.Step ();
			Engine.SetKey (key, false);
			Engine.Step ();
			break;
		case "wait":
			Engine.Run (Number (args [0]));
			break;
		case "call":
			Call (target, args [1], args.Length > 2 ? args [2] : null);
			Engine.Step ();
			break;
		case "show":
			Console.WriteLine (Show (target));
			break;
		case "pause":
			Engine.Pause (args [0] == "1");
			Engine.Step ();
			break;
		default:
			Console.WriteLine ("unknown command " + command);
			break;
		}
	}

	/// <summary>Names may hold spaces: all words but the last `tail` ones make the name.</summary>
	static string[] Join (string[] args, int tail) {
		// "call Level Controller SetLevel 3" first tries the name "Level", then "Level
		// Controller", which has SetLevel, and gives ["Level Controller", "SetLevel", "3"]. The
		// shortest matching name wins, and with no match the words come back unchanged.
		if (tail < 0) {
			// call NAME METHOD [ARG]: the method is the first word that a script of the object answers to.
			for (int i = 1; i < args.Length; i++) {
				GameObject g = Engine.Find (string.Join (" ", args.Take (i)));
				if (g != null && g.GetComponents<MonoBehaviour> ().Any (m => m.GetType ().GetMethod (args [i]) != null))
					return new[] { string.Join (" ", args.Take (i)), args [i] }.Concat (args.Length > i + 1 ? new[] { string.Join (" ", args.Skip (i + 1)) } : new string[0]).ToArray ();
			}
			return args;
		}
		if (args.Length <= tail)
			return args;
		// "drag Big Box 30 -20" with tail 2 gives ["Big Box", "30", "-20"]; with tail 0 every word
		// joins into the name.
		return new[] { string.Join (" ", args.Take (args.Length - tail)) }.Concat (args.Skip (args.Length - tail)).ToArray ();
	}

	static float Number (string s) {
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>The screen point of an object through the camera that sees it: the first whose ray reaches its collider.</summary>
	public static Vector3 ScreenPoint (GameObject target) {
		Collider c = target.GetComponent<Collider> ();
		Vector3 center = c != null ? c.bounds.center : target.transform.position;
		Vector3 fallback = Vector3.zero;
		bool found = false;
		// Cameras are tried from the highest depth down, so the HUD camera at depth 1 comes before
		// the world cameras.
		foreach (Camera cam in Camera.allCameras.OrderByDescending (k => k.depth)) {
			Vector3 s = cam.WorldToScreenPoint (center);
			if (s.z <= 0 || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height)
				continue;
			RaycastHit hit;
			// With a collider, the ray through the pixel must hit that very collider first, so an
			// object covered by another is passed over for this camera.
			if (c == null || (Physics.Raycast (cam.ScreenPointToRay (s), out hit) && hit.collider == c))
				return new Vector3 (s.x, s.y, 0);
			if (!found) {
				found = true;
				fallback = new Vector3 (s.x, s.y, 0);
			}
		}
		// If every ray is blocked, the first on-screen point is used; if no camera shows the
		// object, the result is (0, 0).
		return fallback;
	}

	static void Call (GameObject target, string method, string arg) {
		foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour> ()) {
			MethodInfo info = m.GetType ().GetMethods ().FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == (arg == null ? 0 : 1));
			if (info == null)
				continue;
			try {
				object[] values = new object[0];
				if (arg != null) {
					Type type = info.GetParameters () [0].ParameterType;
					// A GameObject parameter receives the object found by that name; any other
					// type goes through Convert.ChangeType with invariant culture.
					values = new[] { type == typeof(GameObject) ? Engine.Find (arg) : Convert.ChangeType (arg, type, CultureInfo.InvariantCulture) };
				}
				object result = info.Invoke (m, values);
				if (info.ReturnType != typeof(void))
					Console.WriteLine (method + ": " + (result == null ? "null" : result is UnityEngine.Object ? ((UnityEngine.Object)result).name : result));
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			} catch (Exception e) {
				Debug.LogError ("call " + method + ": " + e.Message);
			}
			// The first component with a matching method ends the search, whether or not the call
			// succeeded.
			return;
		}
		Console.WriteLine ("no method " + method + " on " + target.name);
	}

	public static string Show (GameObject g) {
		Transform t = g.transform;
		string line = g.name + ": active=" + g.activeInHierarchy + " position=" + t.position + " rotation=" + t.eulerAngles + " scale=" + t.localScale;
		TextMesh text = g.GetComponent<TextMesh> ();
		if (text != null)
			line += " text=\"" + text.text.Replace ("\n", "\\n") + "\"";
		SpriteRenderer sprite = g.GetComponent<SpriteRenderer> ();
		if (sprite != null && sprite.sprite != null)
			line += " sprite=" + sprite.sprite.name;
		Animation animation = g.GetComponent<Animation> ();
		if (animation != null)
			foreach (AnimationState state in animation)
				if (state.enabled)
					line += " playing=" + state.name;
		Rigidbody body = g.GetComponent<Rigidbody> ();
		if (body != null)
			line += " centerOfMass=" + body.centerOfMass;
		return line;
	}
}
