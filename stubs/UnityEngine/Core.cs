// Part of the plain stand-in for the Unity engine (Unity can't run here): objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a, Object b) {
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return o != null;
		}

		public override bool Equals (object o) {
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode () {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		}

		public override string ToString () {
			return name + " (" + GetType ().Name + ")";
		}

		public static void Destroy (Object obj) {
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t) {
			if (!ReferenceEquals (obj, null))
				Engine.ScheduleDestroy (obj, t);
		}

		public static Object Instantiate (Object original) {
			return Engine.Instantiate (original);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Object copy = Engine.Instantiate (original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			// The copy was already woken inside Engine.Instantiate, so its Awake and OnEnable ran
			// at the original's position and rotation; in Unity they see the ones passed here.
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal bool isPrefab;
		internal readonly List<Component> components = new List<Component> ();
		readonly Transform ownTransform;

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			ownTransform = new Transform ();
			ownTransform.gameObject = this;
			components.Add (ownTransform);
			Engine.Register (this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || !active)
					return false;
				Transform p = ownTransform.parent;
				return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value) {
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (!was && now)
				Engine.Activate (this);
			else if (was && !now)
				Engine.Deactivate (this);
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return c as T;
			return null;
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public Component GetComponent (string type) {
			foreach (Component c in components)
				if (!c.destroyed && c.GetType ().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T> () where T : class {
			return components.Where (c => !c.destroyed && c is T).Cast<T> ().ToArray ();
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (GetComponent (r.m_Type0) == null)
					AddComponent (r.m_Type0);
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			// While a scene builder or Instantiate runs, building is set and an added script is
			// not woken here; the whole object is woken afterwards, where Unity calls Awake and
			// OnEnable before AddComponent returns.
			if (!Engine.building && activeInHierarchy && c is MonoBehaviour)
				Engine.Wake ((MonoBehaviour)c);
			return c;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		public void SendMessage (string methodName) {
			Engine.Send (this, methodName, null, false, true);
		}

		public void SendMessage (string methodName, object value) {
			Engine.Send (this, methodName, value, true, true);
		}

		public static GameObject Find (string name) {
			// Matches the whole name only: a name with '/' is not followed as a path through the
			// hierarchy, as Unity's Find does.
			return Engine.Live ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// Any tag works in this stub, and one that no active object has gives null; Unity throws
		/// for a tag that is not defined in its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Live ().FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (Type type) {
			return gameObject.GetComponent (type);
		}

		public Component GetComponent (string type) {
			return gameObject.GetComponent (type);
		}

		public void SendMessage (string methodName) {
			gameObject.SendMessage (methodName);
		}

		public void SendMessage (string methodName, object value) {
			gameObject.SendMessage (methodName, value);
		}

		internal virtual void CopyFrom (Component source, Func<object, object> remap) {
			for (Type t = GetType (); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copied (f))
						f.SetValue (this, remap (f.GetValue (source)));
		}

		// Scripts copy what Unity serializes (public and [SerializeField] fields); engine parts copy all their state.
		bool Copied (FieldInfo f) {
			if (f.DeclaringType == typeof(MonoBehaviour) || typeof(Delegate).IsAssignableFrom (f.FieldType))
				return false;
			if (f.DeclaringType == typeof(Behaviour))
				return true;
			return !(this is MonoBehaviour) || f.IsPublic || f.IsDefined (typeof(SerializeField), false);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			// Turning a script off here calls no OnDisable and leaves it marked as notified, so
			// turning it back on calls no second OnEnable; Unity calls OnDisable and OnEnable on
			// each change while the object is active.
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && value && m.awoken && gameObject.activeInHierarchy)
					Engine.Wake (m);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enableNotified;

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine (methodName, null);
		}

		public Coroutine StartCoroutine (string methodName, object value) {
			MethodInfo m = Engine.FindMethod (GetType (), methodName, value == null ? 0 : 1);
			if (m == null) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke (this, value == null ? new object[0] : new object[] { value });
			return Engine.StartCoroutine (this, e, methodName);
		}

		public void StopCoroutine (string methodName) {
			Engine.StopCoroutines (this, methodName);
		}

		public void Invoke (string methodName, float time) {
			Engine.AddInvoke (this, methodName, time);
		}

		public void CancelInvoke () {
			Engine.CancelInvoke (this);
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public class Transform : Component {
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler (value); } }

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays = true) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (!worldPositionStays)
				return;
			position = pos;
			rotation = rot;
			Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
		}

		static float Div (float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale (parentTransform.lossyScale, localScl); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children [index];
		}

		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild (string path) {
			return Find (path);
		}

		public Vector3 TransformPoint (Vector3 p) {
			Vector3 v = localPos + localRot * Vector3.Scale (localScl, p);
			return parentTransform == null ? v : parentTransform.TransformPoint (v);
		}

		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint (p);
			v = Quaternion.Inverse (localRot) * (v - localPos);
			return new Vector3 (Div (v.x, localScl.x), Div (v.y, localScl.y), Div (v.z, localScl.z));
		}

		public Vector3 TransformDirection (Vector3 d) {
			return rotation * d;
		}

		public void Rotate (Vector3 eulers, Space relativeTo = Space.Self) {
			Rotate (Quaternion.Euler (eulers), relativeTo);
		}

		public void Rotate (float x, float y, float z, Space relativeTo = Space.Self) {
			Rotate (Quaternion.Euler (x, y, z), relativeTo);
		}

		public void Rotate (Vector3 axis, float angle, Space relativeTo = Space.Self) {
			Rotate (Quaternion.AngleAxis (angle, axis), relativeTo);
		}

		void Rotate (Quaternion q, Space relativeTo) {
			if (relativeTo == Space.Self)
				localRot = localRot * q;
			else
				rotation = q * rotation;
		}

		public void Translate (Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? TransformDirection (translation) : translation;
		}

		public void LookAt (Transform target) {
			LookAt (target.position);
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation (dir, Vector3.up);
		}

		internal override void CopyFrom (Component source, Func<object, object> remap) {
			Transform s = (Transform)source;
			localPos = s.localPos;
			localRot = s.localRot;
			localScl = s.localScl;
		}

		internal void Attach (Transform newParent) {
			parentTransform = newParent;
			newParent.children.Add (this);
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;

		public RequireComponent (Type requiredComponent) {
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	public enum Space { World, Self }
}
