// Part of the plain stand-in for the Unity engine (Unity can't run here): colliders, bodies, raycasts, contacts and cameras.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Unlike Unity, which applies added forces at the next physics step, the velocity changes at
	/// once here, and a kinematic body's velocity changes too.
	/// </summary>
	public struct Bounds {
		public Vector3 min, max;

		public Bounds (Vector3 center, Vector3 size) {
			min = center - size * 0.5f;
			max = center + size * 0.5f;
		}

		public Vector3 center { get { return (min + max) * 0.5f; } }
		public Vector3 size { get { return max - min; } }

		public bool Intersects (Bounds b) {
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody> ();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }

		/// <summary>Distance along the ray to the surface, or -1 when missed or when the ray starts inside.</summary>
		internal virtual float Cast (Ray ray) {
			return -1f;
		}

		protected Bounds BoxBounds (Vector3 center, Vector3 size) {
			Vector3 min = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 corner = center + Vector3.Scale (size * 0.5f, new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = transform.TransformPoint (corner);
				min = new Vector3 (Mathf.Min (min.x, w.x), Mathf.Min (min.y, w.y), Mathf.Min (min.z, w.z));
				max = new Vector3 (Mathf.Max (max.x, w.x), Mathf.Max (max.y, w.y), Mathf.Max (max.z, w.z));
			}
			return new Bounds { min = min, max = max };
		}

		protected float BoxCast (Ray ray, Vector3 center, Vector3 size) {
			Vector3 o = transform.InverseTransformPoint (ray.origin);
			Vector3 d = transform.InverseTransformPoint (ray.origin + ray.direction) - o;
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				double lo = center [i] - size [i] / 2, hi = center [i] + size [i] / 2;
				if (Math.Abs (d [i]) < 1e-12) {
					if (o [i] < lo || o [i] > hi)
						return -1f;
					continue;
				}
				double t1 = (lo - o [i]) / d [i], t2 = (hi - o [i]) / d [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near > far || near < 0 ? -1f : (float)near;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return BoxBounds (center, size); } }

		internal override float Cast (Ray ray) {
			return BoxCast (ray, center, size);
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Max (Mathf.Abs (s.y), Mathf.Abs (s.z)));
			}
		}

		public override Bounds bounds { get { return new Bounds (transform.TransformPoint (center), Vector3.one * WorldRadius * 2); } }

		internal override float Cast (Ray ray) {
			Vector3 m = ray.origin - transform.TransformPoint (center);
			float r = WorldRadius, b = Vector3.Dot (m, ray.direction), c = m.sqrMagnitude - r * r;
			if (c <= 0)
				return -1f;
			float disc = b * b - c;
			if (disc < 0 || b > 0)
				return -1f;
			return -b - Mathf.Sqrt (disc);
		}
	}

	/// <summary>A box-shaped character: Move and SimpleMove slide it; y = 0 is the ground.</summary>
	public class CharacterController : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded;

		Vector3 Size { get { return new Vector3 (radius * 2, height, radius * 2); } }

		public override Bounds bounds { get { return BoxBounds (center, Size); } }

		internal override float Cast (Ray ray) {
			return BoxCast (ray, center, Size);
		}

		/// <summary>
		/// Move ignores every collider and only stops at y = 0, unlike Unity, where the controller
		/// is stopped or slid along colliders in its way.
		/// </summary>
		public void Move (Vector3 motion) {
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded)
				p.y = 0;
			transform.position = p;
		}

		/// <summary>
		/// Unity's SimpleMove also drops the y of the speed but adds gravity itself; here no
		/// gravity is added, so a controller above y = 0 never falls.
		/// </summary>
		public bool SimpleMove (Vector3 speed) {
			speed.y = 0;
			Move (speed * Time.deltaTime);
			return isGrounded;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>A body whose velocity moves it; forces change the velocity. No gravity is simulated.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public float mass = 1f;
		public bool isKinematic;

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force)
				velocity += force * (Time.fixedDeltaTime / mass);
			else if (mode == ForceMode.Acceleration)
				velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse)
				velocity += force / mass;
			else
				velocity += force;
		}
	}

	public class Collision {
		public Collider collider;

		public Collision (Collider other) {
			collider = other;
		}

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }

		public Transform transform {
			get {
				if (collider == null)
					return null;
				Rigidbody body = collider.attachedRigidbody;
				return body != null ? body.transform : collider.transform;
			}
		}
	}

	public static class Physics {
		static List<Collider> Colliders () {
			return Engine.Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled && !c.destroyed).ToList ();
		}

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			hit = new RaycastHit ();
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders ()) {
				float d = c.Cast (ray);
				if (d >= 0 && d <= maxDistance && d < best) {
					best = d;
					hit = new RaycastHit { point = ray.GetPoint (d), distance = d, collider = c };
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			return Raycast (new Ray (origin, direction), out hit, maxDistance);
		}

		public static bool Raycast (Ray ray, float maxDistance = float.PositiveInfinity) {
			RaycastHit hit;
			return Raycast (ray, out hit, maxDistance);
		}

		internal static void Simulate () {
			foreach (GameObject g in Engine.Live ().Where (g => g.activeInHierarchy).ToList ()) {
				Rigidbody r = g.GetComponent<Rigidbody> ();
				if (r != null && !r.isKinematic && r.velocity != Vector3.zero)
					g.transform.position += r.velocity * Time.deltaTime;
			}
			Engine.Contacts (Colliders ());
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float depth;

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main {
			get {
				return Engine.Live ().Where (g => g.tag == "MainCamera" && g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
			}
		}

		public static Camera[] allCameras {
			get { return Engine.Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Camera> ()).Where (c => c.enabled).ToArray (); }
		}

		// Half extents of the view at distance 1 (perspective) or in world units (orthographic).
		Vector2 Half {
			get {
				float h = orthographic ? orthographicSize : Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2 (h * aspect, h);
			}
		}

		public Ray ScreenPointToRay (Vector3 p) {
			Vector2 v = new Vector2 ((p.x / Screen.width * 2 - 1) * Half.x, (p.y / Screen.height * 2 - 1) * Half.y);
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray (transform.position + r * new Vector3 (v.x, v.y, nearClipPlane), r * Vector3.forward);
			Vector3 dir = r * new Vector3 (v.x, v.y, 1f);
			return new Ray (transform.position + dir * nearClipPlane, dir);
		}

		public Vector3 WorldToScreenPoint (Vector3 w) {
			Vector3 l = Quaternion.Inverse (transform.rotation) * (w - transform.position);
			float scale = orthographic ? 1f : l.z;
			return new Vector3 ((l.x / (scale * Half.x) + 1) / 2 * Screen.width, (l.y / (scale * Half.y) + 1) / 2 * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float scale = orthographic ? 1f : p.z;
			Vector3 l = new Vector3 ((p.x / Screen.width * 2 - 1) * Half.x * scale, (p.y / Screen.height * 2 - 1) * Half.y * scale, p.z);
			return transform.position + transform.rotation * l;
		}
	}
}
