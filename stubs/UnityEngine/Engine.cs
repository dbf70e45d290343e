// Part of the plain stand-in for the Unity engine (Unity can't run here): the frame loop, scenes, time, input,
// application, player prefs, screen and log. The Engine class is the host's side, not Unity's: it registers
// scene builders, loads scenes, steps frames, sets input and resets between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public const float FrameTime = 1f / 30f;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static List<GameObject> objects = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Call> invokes = new List<Call> ();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static HashSet<long> contacts = new HashSet<long> ();
		static readonly Dictionary<Collider, int> colliderIds = new Dictionary<Collider, int> ();
		internal static bool building;
		internal static double now, levelStart;
		static string pendingLoad;

		/// <summary>Every line the game logged since the last reset.</summary>
		public static readonly List<string> Log = new List<string> ();
		public static Action<string> Output = Console.WriteLine;
		public static string PrefsFile;
		public static bool quit;
		public static int frame;

		class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double wakeTime;
			public int wakeFrame;
			public Routine waitFor;
			public bool done;
		}

		class Call {
			public MonoBehaviour owner;
			public string method;
			public double due;
			public int frame;
		}

		public static void Register (string scene, Action builder) {
			builders [scene] = builder;
		}

		public static void Reset () {
			Unload ();
			colliderIds.Clear ();
			Log.Clear ();
			PlayerPrefs.values.Clear ();
			PrefsFile = null;
			pendingLoad = null;
			quit = false;
			frame = 0;
			now = levelStart = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Input.Reset ();
			Screen.width = 960;
			Screen.height = 640;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.loadedLevelName = "";
			Random.InitState (1);
			MoPubAds.Reset ();
			AGameUtils.Reset ();
			GoogleIAB.Reset ();
			StoreScript.Reset ();
		}

		/// <summary>Loads a scene now, as the host does at start.</summary>
		public static void Load (string scene) {
			if (!builders.ContainsKey (scene)) {
				Debug.LogError ("Level '" + scene + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Unload ();
			levelStart = now;
			Application.loadedLevelName = scene;
			Write ("scene: " + scene);
			building = true;
			try {
				builders [scene] ();
			} finally {
				building = false;
			}
			foreach (GameObject g in objects.ToList ())
				if (g.activeInHierarchy)
					WakeObject (g);
		}

		static void Unload () {
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects = new List<GameObject> ();
			routines.Clear ();
			invokes.Clear ();
			destroys.Clear ();
			contacts.Clear ();
		}

		/// <summary>Keeps an object and its children out of the scene: only copies made by Instantiate come in.</summary>
		public static GameObject Prefab (GameObject g) {
			g.isPrefab = true;
			return g;
		}

		public static void Step (int frames = 1) {
			for (int i = 0; i < frames && !quit; i++)
				Frame ();
		}

		public static void Run (float seconds) {
			Step ((int)Math.Ceiling (seconds / FrameTime - 1e-4));
		}

		public static void SetMouse (Vector3 position, bool held) {
			Input.mousePosition = position;
			Input.held = held;
		}

		public static void SetKey (KeyCode key, bool held) {
			if (held)
				Input.keys.Add (key);
			else
				Input.keys.Remove (key);
		}

		/// <summary>The touches of the next frame only.</summary>
		public static void SetTouches (params Touch[] touches) {
			Input.touches = touches;
		}

		public static void Pause (bool paused) {
			foreach (MonoBehaviour m in Scripts ())
				Invoke (m, "OnApplicationPause", paused);
		}

		/// <summary>Live objects of the loaded scene, prefabs left out.</summary>
		public static IEnumerable<GameObject> Live () {
			return objects.Where (g => !g.destroyed && !g.transform.root.gameObject.isPrefab);
		}

		public static GameObject Find (string name) {
			return GameObject.Find (name) ?? Live ().FirstOrDefault (g => g.name == name);
		}

		internal static void Register (GameObject g) {
			objects.Add (g);
		}

		internal static void Write (string line) {
			Log.Add (line);
			if (Output != null)
				Output (line);
		}

		static IEnumerable<MonoBehaviour> Scripts () {
			return Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (m => !m.destroyed).ToList ();
		}

		/// <summary>
		/// One fixed step of 1/30 second times timeScale, unlike Unity's measured frame time; each
		/// frame runs Start, Update, coroutines, Invoke calls, animations, Physics.Simulate and
		/// destroys in that order, and FixedUpdate and LateUpdate are never called.
		/// </summary>
		static void Frame () {
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			now += Time.deltaTime;
			Input.BeginFrame ();
			foreach (MonoBehaviour m in Scripts ())
				if (!m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) {
					m.started = true;
					Invoke (m, "Start");
				}
			foreach (MonoBehaviour m in Scripts ())
				if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
					Invoke (m, "Update");
			RunRoutines ();
			RunInvokes ();
			foreach (GameObject g in Live ().Where (g => g.activeInHierarchy).ToList ())
				foreach (Animation a in g.GetComponents<Animation> ())
					if (a.enabled)
						a.Advance (Time.deltaTime);
			Physics.Simulate ();
			FlushDestroys ();
			Input.EndFrame ();
			if (pendingLoad != null) {
				string scene = pendingLoad;
				pendingLoad = null;
				Load (scene);
			}
		}

		internal static void RequestLoad (string scene) {
			if (builders.ContainsKey (scene))
				pendingLoad = scene;
			else
				Debug.LogError ("Level '" + scene + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void Quit () {
			foreach (MonoBehaviour m in Scripts ())
				Invoke (m, "OnApplicationQuit");
			quit = true;
		}

		// Lifecycle

		internal static void Activate (GameObject g) {
			if (!building)
				WakeObject (g);
		}

		static void WakeObject (GameObject g) {
			foreach (Component c in g.components.ToList ())
				if (c is MonoBehaviour && g.activeInHierarchy)
					Wake ((MonoBehaviour)c);
				else if (c is Animation && ((Animation)c).playAutomatically && !((Animation)c).autoPlayed) {
					((Animation)c).autoPlayed = true;
					((Animation)c).Play ();
				}
			foreach (Transform child in g.transform.children.ToList ())
				if (child.gameObject.activeInHierarchy)
					WakeObject (child.gameObject);
		}

		internal static void Wake (MonoBehaviour m) {
			if (m.destroyed)
				return;
			if (!m.awoken) {
				m.awoken = true;
				Invoke (m, "Awake");
			}
			if (m.enabled && !m.enableNotified && m.gameObject.activeInHierarchy) {
				m.enableNotified = true;
				Invoke (m, "OnEnable");
			}
		}

		internal static void Deactivate (GameObject g) {
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ())
				if (m.enableNotified) {
					m.enableNotified = false;
					Invoke (m, "OnDisable");
				}
			foreach (Transform child in g.transform.children.ToList ())
				if (child.gameObject.active)
					Deactivate (child.gameObject);
		}

		// Calls by name

		internal static MethodInfo FindMethod (Type type, string name, int args) {
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (methods.TryGetValue (key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (m => m.Name == name && (args < 0 || m.GetParameters ().Length == args));
			methods [key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name, private too, if it has one; an exception is logged and the frame goes on.</summary>
		internal static bool Invoke (MonoBehaviour m, string name, params object[] args) {
			MethodInfo method = FindMethod (m.GetType (), name, args.Length);
			if (method == null)
				return false;
			try {
				method.Invoke (m, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
			return true;
		}

		internal static void Send (GameObject g, string name, object value, bool hasValue, bool requireReceiver) {
			bool received = false;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ()) {
				if (m.destroyed)
					continue;
				if (hasValue && Invoke (m, name, value))
					received = true;
				else if (Invoke (m, name))
					received = true;
			}
			if (!received && requireReceiver)
				Debug.LogError ("SendMessage " + name + " has no receiver!");
		}

		// Coroutines and Invoke

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body, string name) {
			Routine r = new Routine { owner = owner, body = body, name = name };
			Coroutine handle = new Coroutine { routine = r };
			Resume (r);
			if (!r.done)
				routines.Add (r);
			return handle;
		}

		static void Resume (Routine r) {
			bool more;
			try {
				more = r.body.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) {
				r.done = true;
				return;
			}
			object y = r.body.Current;
			r.wakeFrame = frame + 1;
			r.wakeTime = now;
			r.waitFor = null;
			if (y is WaitForSeconds)
				r.wakeTime = now + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine)
				r.waitFor = (Routine)((Coroutine)y).routine;
		}

		static void RunRoutines () {
			foreach (Routine r in routines.ToList ()) {
				if (r.done)
					continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					r.done = true;
				else if (frame >= r.wakeFrame && now + 1e-6 >= r.wakeTime && (r.waitFor == null || r.waitFor.done))
					Resume (r);
			}
			routines.RemoveAll (r => r.done);
		}

		internal static void StopCoroutines (MonoBehaviour owner, string name) {
			foreach (Routine r in routines)
				if (r.owner == owner && r.name == name)
					r.done = true;
		}

		internal static void AddInvoke (MonoBehaviour owner, string method, float time) {
			invokes.Add (new Call { owner = owner, method = method, due = now + time, frame = frame });
		}

		internal static void CancelInvoke (MonoBehaviour owner) {
			invokes.RemoveAll (c => c.owner == owner);
		}

		static void RunInvokes () {
			foreach (Call c in invokes.ToList ()) {
				if (c.owner.destroyed) {
					invokes.Remove (c);
				} else if (frame > c.frame && now + 1e-6 >= c.due) {
					invokes.Remove (c);
					if (!Invoke (c.owner, c.method))
						Debug.LogError ("Trying to Invoke method: " + c.owner.GetType ().Name + "." + c.method + " couldn't be called.");
				}
			}
		}

		// Instantiate and Destroy

		internal static Object Instantiate (Object original) {
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object> ();
			List<Component> sources = new List<Component> ();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try {
				copy = Clone (source, null, map, sources);
			} finally {
				building = wasBuilding;
			}
			copy.name = source.name + "(Clone)";
			Func<object, object> remap = null;
			remap = v => {
				object mapped;
				if (v != null && map.TryGetValue (v, out mapped))
					return mapped;
				Array array = v as Array;
				if (array != null && typeof(Object).IsAssignableFrom (array.GetType ().GetElementType ())) {
					Array result = (Array)array.Clone ();
					for (int i = 0; i < result.Length; i++)
						result.SetValue (remap (result.GetValue (i)), i);
					return result;
				}
				return v;
			};
			foreach (Component c in sources)
				((Component)map [c]).CopyFrom (c, remap);
			if (!building && copy.activeInHierarchy)
				WakeObject (copy);
			return original is GameObject ? (Object)copy : (Object)map [original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources) {
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			if (parent != null)
				copy.transform.Attach (parent);
			map [source] = copy;
			foreach (Component c in source.components) {
				if (c.destroyed)
					continue;
				Component made = c is Transform ? copy.transform : (Component)Activator.CreateInstance (c.GetType ());
				if (!(c is Transform)) {
					made.gameObject = copy;
					copy.components.Add (made);
				}
				map [c] = made;
				sources.Add (c);
			}
			foreach (Transform child in source.transform.children)
				Clone (child.gameObject, copy.transform, map, sources);
			return copy;
		}

		internal static void ScheduleDestroy (Object obj, float t) {
			destroys.Add (new KeyValuePair<Object, double> (obj, now + t));
		}

		static void FlushDestroys () {
			foreach (KeyValuePair<Object, double> d in destroys.ToList ()) {
				if (now + 1e-6 < d.Value)
					continue;
				destroys.Remove (d);
				if (d.Key is GameObject)
					DestroyObject ((GameObject)d.Key);
				else if (d.Key is Component && !(d.Key is Transform)) {
					Component c = (Component)d.Key;
					c.destroyed = true;
					c.gameObject.components.Remove (c);
				} else
					d.Key.destroyed = true;
			}
		}

		static void DestroyObject (GameObject g) {
			if (g.destroyed)
				return;
			if (g.activeInHierarchy)
				Deactivate (g);
			if (g.transform.parent != null)
				g.transform.parent.children.Remove (g.transform);
			MarkDestroyed (g);
		}

		static void MarkDestroyed (GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			foreach (Transform child in g.transform.children)
				MarkDestroyed (child.gameObject);
		}

		// Contacts: a pair that begins to overlap, one side with a Rigidbody or CharacterController.

		internal static void Contacts (List<Collider> colliders) {
			HashSet<long> current = new HashSet<long> ();
			List<Collider> bodies = colliders.Where (c => c.attachedRigidbody != null || c is CharacterController).ToList ();
			foreach (Collider a in bodies)
				foreach (Collider b in colliders) {
					if (a == b || (bodies.Contains (b) && Id (b) < Id (a)) || (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody))
						continue;
					if (!a.bounds.Intersects (b.bounds))
						continue;
					long key = Math.Min (Id (a), Id (b)) * 1000000L + Math.Max (Id (a), Id (b));
					current.Add (key);
					if (contacts.Contains (key))
						continue;
					if (a.isTrigger || b.isTrigger) {
						Notify (a, "OnTriggerEnter", b);
						Notify (b, "OnTriggerEnter", a);
					} else {
						Notify (a, "OnCollisionEnter", new Collision (b));
						Notify (b, "OnCollisionEnter", new Collision (a));
					}
				}
			contacts = current;
		}

		static int Id (Collider c) {
			int id;
			if (!colliderIds.TryGetValue (c, out id))
				colliderIds [c] = id = colliderIds.Count + 1;
			return id;
		}

		static void Notify (Collider receiver, string message, object other) {
			if (receiver.destroyed)
				return;
			Send (receiver.gameObject, message, other, true, false);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != receiver.gameObject)
				Send (body.gameObject, message, other, true, false);
		}
	}

	public static class Time {
		static float scale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.now; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.now - Engine.levelStart); } }
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale {
			get { return scale; }
			set { scale = value; }
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal object routine;
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>
	/// These values are not Unity's key codes: Escape is 1 here and 27 in Unity, so a key stored or
	/// compared as a number differs.
	/// </summary>
	public enum KeyCode { None, Escape, Space, Return, Backspace, Tab, LeftArrow, RightArrow, UpArrow, DownArrow, Menu }

	public static class Input {
		internal static bool held, previous, down, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) {
			return touches [index];
		}

		/// <summary>
		/// Only the left button (0) can be held here; buttons 1 and 2 always read false, where
		/// Unity reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton (int button) {
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && up;
		}

		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}

		internal static void BeginFrame () {
			down = held && !previous;
			up = !held && previous;
			previous = held;
		}

		internal static void EndFrame () {
			touches = new Touch[0];
		}

		internal static void Reset () {
			held = previous = down = up = false;
			keys.Clear ();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		public static RuntimePlatform platform { get; set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel (string name) {
			Engine.RequestLoad (name);
		}

		public static void Quit () {
			Engine.Quit ();
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen {
		/// <summary>
		/// Fixed at 960 by 640 unless the host changes them; Unity reads the device's screen, and
		/// its width and height are read-only properties.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) {
			object v;
			return values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			object v;
			return values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}

		/// <summary>Writes key=value lines to the host's file, if it names one.</summary>
		public static void Save () {
			if (Engine.PrefsFile != null)
				File.WriteAllLines (Engine.PrefsFile, values.Select (p => p.Key + "=" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
		}

		/// <summary>The host's side: reads a file that Save wrote; a whole number is an int.</summary>
		public static void Load (string file) {
			Engine.PrefsFile = file;
			if (!File.Exists (file))
				return;
			foreach (string line in File.ReadAllLines (file)) {
				int eq = line.IndexOf ('=');
				if (eq <= 0)
					continue;
				string key = line.Substring (0, eq), value = line.Substring (eq + 1);
				int number;
				// A string saved with SetString that reads as a whole number comes back as an int,
				// so GetString then gives its default; Unity keeps the type each key was saved
				// with.
				if (int.TryParse (value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
					values [key] = number;
				else
					values [key] = value;
			}
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Engine.Write (message == null ? "Null" : message.ToString ());
		}

		public static void LogError (object message) {
			Engine.Write ("Error: " + message);
		}

		public static void LogException (Exception e) {
			Engine.Write ("Exception: " + e);
		}

		/// <summary>
		/// Draws nothing here; Unity draws the ray in the editor's scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir) {
		}

		public static void DrawRay (Vector3 start, Vector3 dir, Color color) {
		}
	}

	public static class Resources {
		/// <summary>The art is not in this repo: a sprite asked for is a blank placeholder named after its path.</summary>
		public static Object Load (string path, Type type) {
			if (type == typeof(Sprite))
				return new Sprite { name = path };
			return null;
		}

		/// <summary>
		/// Asks for a sprite whatever the asset is, so it never gives null; Unity's Load without a
		/// type returns whatever object sits at the path, or null.
		/// </summary>
		public static Object Load (string path) {
			return Load (path, typeof(Sprite));
		}
	}
}

namespace UnityEngine.UI {
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		/// <summary>
		/// Always null here, so reading current.currentSelectedGameObject throws; Unity returns the
		/// active event system when the scene has one.
		/// </summary>
		public static EventSystem current { get { return null; } }
		public GameObject currentSelectedGameObject;
	}
}
