// Part of the plain stand-in for the Unity engine (Unity can't run here): value types and math helpers.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero => new Vector3 (0f, 0f, 0f);
		public static Vector3 one => new Vector3 (1f, 1f, 1f);
		public static Vector3 up => new Vector3 (0f, 1f, 0f);
		public static Vector3 left => new Vector3 (-1f, 0f, 0f);
		public static Vector3 right => new Vector3 (1f, 0f, 0f);
		public static Vector3 forward => new Vector3 (0f, 0f, 1f);
		public static Vector3 back => new Vector3 (0f, 0f, -1f);

		public float this[int i] {
			get {
				switch (i) {
				case 0: return x;
				case 1: return y;
				case 2: return z;
				default: throw new IndexOutOfRangeException ("Invalid Vector3 index!");
				}
			}
			set {
				switch (i) {
				case 0: x = value; break;
				case 1: y = value; break;
				case 2: z = value; break;
				default: throw new IndexOutOfRangeException ("Invalid Vector3 index!");
				}
			}
		}

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt ((double)x * x + (double)y * y + (double)z * z);

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1E-05f ? this / m : zero;
			}
		}

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 ClampMagnitude (Vector3 v, float maxLength) {
			float sq = v.sqrMagnitude;
			if (sq > maxLength * maxLength) {
				float m = (float)Math.Sqrt (sq);
				return new Vector3 (v.x / m * maxLength, v.y / m * maxLength, v.z / m * maxLength);
			}
			return v;
		}

		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float sq = d.sqrMagnitude;
			if (sq == 0f || (maxDistanceDelta >= 0f && sq <= maxDistanceDelta * maxDistanceDelta))
				return target;
			float dist = (float)Math.Sqrt (sq);
			return current + d / dist * maxDistanceDelta;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }

		public override bool Equals (object other) {
			return other is Vector3 v && x.Equals (v.x) && y.Equals (v.y) && z.Equals (v.z);
		}
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2 (0f, 0f);

		public float sqrMagnitude => x * x + y * y;
		public float magnitude => (float)Math.Sqrt ((double)x * x + (double)y * y);

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator * (float d, Vector2 a) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
		public static bool operator == (Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }

		public override bool Equals (object other) { return other is Vector2 v && x.Equals (v.x) && y.Equals (v.y); }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2); }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion (0f, 0f, 0f, 1f);

		// Unity order: about Z by z, then X by x, then Y by y (q = qY * qX * qZ), degrees.
		public static Quaternion Euler (float x, float y, float z) {
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double sx = Math.Sin (hx), cx = Math.Cos (hx);
			double sy = Math.Sin (hy), cy = Math.Cos (hy);
			double sz = Math.Sin (hz), cz = Math.Cos (hz);
			return new Quaternion (
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles {
			get {
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				if (n < 1E-20) return Vector3.zero;
				double s = 2.0 / n;
				double r00 = 1.0 - s * (qy * qy + qz * qz);
				double r02 = s * (qx * qz + qw * qy);
				double r10 = s * (qx * qy + qw * qz);
				double r11 = 1.0 - s * (qx * qx + qz * qz);
				double r12 = s * (qy * qz - qw * qx);
				double r20 = s * (qx * qz - qw * qy);
				double r22 = 1.0 - s * (qx * qx + qy * qy);
				double cosX = Math.Sqrt (r10 * r10 + r11 * r11);
				double ex = Math.Atan2 (-r12, cosX), ey, ez;
				if (cosX > 1E-5) {
					ey = Math.Atan2 (r02, r22);
					ez = Math.Atan2 (r10, r11);
				} else {
					ey = Math.Atan2 (-r20, r00);
					ez = 0.0;
				}
				return new Vector3 (NormalizeAngle (ex), NormalizeAngle (ey), NormalizeAngle (ez));
			}
			set { this = Euler (value); }
		}

		static float NormalizeAngle (double rad) {
			double d = rad * 180.0 / Math.PI % 360.0;
			if (d < 0.0) d += 360.0;
			float f = (float)(d + 0.0);
			return f >= 360f - 1E-4f ? 0f : f;
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			double ax = axis.x, ay = axis.y, az = axis.z;
			double m = Math.Sqrt (ax * ax + ay * ay + az * az);
			if (m < 1E-6) return identity;
			double h = angle * Math.PI / 360.0, s = Math.Sin (h) / m;
			return new Quaternion ((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos (h));
		}

		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }

		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
			double fx = forward.x, fy = forward.y, fz = forward.z;
			double fm = Math.Sqrt (fx * fx + fy * fy + fz * fz);
			// A zero forward gives identity, as in Unity, but Unity also logs a message about the
			// zero viewing vector, and this stub does not.
			if (fm < 1E-6) return identity;
			fx /= fm; fy /= fm; fz /= fm;
			double ux = upwards.x, uy = upwards.y, uz = upwards.z;
			// right = up x forward
			double rx = uy * fz - uz * fy, ry = uz * fx - ux * fz, rz = ux * fy - uy * fx;
			double rm = Math.Sqrt (rx * rx + ry * ry + rz * rz);
			if (rm < 1E-6) return FromTo (0.0, 0.0, 1.0, fx, fy, fz, ux, uy, uz);
			rx /= rm; ry /= rm; rz /= rm;
			// up = forward x right
			double vx = fy * rz - fz * ry, vy = fz * rx - fx * rz, vz = fx * ry - fy * rx;
			return FromMatrix (rx, vx, fx, ry, vy, fy, rz, vz, fz);
		}

		// Shortest rotation taking unit a to unit b; if opposite, turns 180 degrees about the fallback axis.
		static Quaternion FromTo (double ax, double ay, double az, double bx, double by, double bz, double fbx, double fby, double fbz) {
			double d = ax * bx + ay * by + az * bz;
			double cx = ay * bz - az * by, cy = az * bx - ax * bz, cz = ax * by - ay * bx;
			if (d < -1.0 + 1E-9) {
				double fm = Math.Sqrt (fbx * fbx + fby * fby + fbz * fbz);
				if (fm < 1E-6) { fbx = 0; fby = 1; fbz = 0; fm = 1; }
				return new Quaternion ((float)(fbx / fm), (float)(fby / fm), (float)(fbz / fm), 0f);
			}
			double qw = 1.0 + d, n = Math.Sqrt (cx * cx + cy * cy + cz * cz + qw * qw);
			return new Quaternion ((float)(cx / n), (float)(cy / n), (float)(cz / n), (float)(qw / n));
		}

		static Quaternion FromMatrix (double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22) {
			double qx, qy, qz, qw, t;
			double tr = m00 + m11 + m22;
			if (tr > 0.0) {
				t = Math.Sqrt (tr + 1.0) * 2.0;
				qw = 0.25 * t; qx = (m21 - m12) / t; qy = (m02 - m20) / t; qz = (m10 - m01) / t;
			} else if (m00 > m11 && m00 > m22) {
				t = Math.Sqrt (1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / t; qx = 0.25 * t; qy = (m01 + m10) / t; qz = (m02 + m20) / t;
			} else if (m11 > m22) {
				t = Math.Sqrt (1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / t; qx = (m01 + m10) / t; qy = 0.25 * t; qz = (m12 + m21) / t;
			} else {
				t = Math.Sqrt (1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / t; qx = (m02 + m20) / t; qy = (m12 + m21) / t; qz = 0.25 * t;
			}
			double n = Math.Sqrt (qx * qx + qy * qy + qz * qz + qw * qw);
			return new Quaternion ((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
		}

		public static Quaternion Inverse (Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) return q;
			return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static float Angle (Quaternion a, Quaternion b) {
			float dot = Math.Min (Math.Abs (Dot (a, b)), 1f);
			return dot > 1f - 1E-06f ? 0f : (float)(Math.Acos (dot) * 2.0 * 180.0 / Math.PI);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			double tt = Math.Clamp (t, 0f, 1f);
			double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
			double bx = b.x, by = b.y, bz = b.z, bw = b.w;
			if (dot < 0.0) { dot = -dot; bx = -bx; by = -by; bz = -bz; bw = -bw; }
			double wa, wb;
			if (dot > 0.9995) {
				wa = 1.0 - tt; wb = tt;
			} else {
				double th = Math.Acos (dot), sn = Math.Sin (th);
				wa = Math.Sin ((1.0 - tt) * th) / sn; wb = Math.Sin (tt * th) / sn;
			}
			double qx = wa * a.x + wb * bx, qy = wa * a.y + wb * by, qz = wa * a.z + wb * bz, qw = wa * a.w + wb * bw;
			double n = Math.Sqrt (qx * qx + qy * qy + qz * qz + qw * qw);
			if (n < 1E-12) return b;
			return new Quaternion ((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
		}

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle (from, to);
			if (angle == 0f) return to;
			// Negative maxDegreesDelta differs from Unity: Unity then turns away from to until it
			// faces the opposite rotation, but Slerp here clamps t to 0, so this returns from.
			return Slerp (from, to, Math.Min (1f, maxDegreesDelta / angle));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			// v' = v + 2w(u x v) + 2 u x (u x v), u = (qx,qy,qz)
			double tx = 2.0 * (qy * v.z - qz * v.y);
			double ty = 2.0 * (qz * v.x - qx * v.z);
			double tz = 2.0 * (qx * v.y - qy * v.x);
			return new Vector3 (
				(float)(v.x + qw * tx + (qy * tz - qz * ty)),
				(float)(v.y + qw * ty + (qz * tx - qx * tz)),
				(float)(v.z + qw * tz + (qx * ty - qy * tx)));
		}

		public static bool operator == (Quaternion a, Quaternion b) { return Dot (a, b) > 1f - 1E-06f; }
		public static bool operator != (Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals (object other) {
			return other is Quaternion q && x.Equals (q.x) && y.Equals (q.y) && z.Equals (q.z) && w.Equals (q.w);
		}
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2) ^ (w.GetHashCode () >> 1); }
	}

	public static class Mathf {
		public const float PI = 3.14159274f;
		public const float Deg2Rad = PI / 180f;
		public const float Infinity = float.PositiveInfinity;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs (float f) { return Math.Abs (f); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }

		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }

		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Tan (float f) { return (float)Math.Tan (f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }

		public static bool Approximately (float a, float b) {
			return Math.Abs (b - a) < Math.Max (1E-06f * Math.Max (Math.Abs (a), Math.Abs (b)), Epsilon * 8f);
		}

		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime) {
			return SmoothDamp (current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
			smoothTime = Max (0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp (change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo) {
				output = originalTo;
				currentVelocity = 0f; // Unity: (output - originalTo) / deltaTime, which is 0 (NaN when deltaTime is 0)
			}
			return output;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random ();

		/// <summary>
		/// The same seed gives a repeatable sequence here, but not the numbers Unity's own
		/// generator gives for that seed, because this one is System.Random.
		/// </summary>
		public static void InitState (int seed) { rng = new System.Random (seed); }

		public static int Range (int min, int max) {
			if (min == max) return min;
			if (min < max) return (int)(min + (long)(rng.NextDouble () * ((long)max - min)));
			return (int)(min - (long)(rng.NextDouble () * ((long)min - max)));
		}

		public static float Range (float min, float max) { return min + value * (max - min); }

		public static float value => (float)(rng.Next (0x1000001) / (double)0x1000000);
	}

	public struct Plane {
		Vector3 m_Normal;
		float m_Distance;

		public Plane (Vector3 inNormal, Vector3 inPoint) {
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot (m_Normal, inPoint);
		}

		public void SetNormalAndPosition (Vector3 inNormal, Vector3 inPoint) {
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot (m_Normal, inPoint);
		}

		public bool Raycast (Ray ray, out float enter) {
			float vdot = Vector3.Dot (ray.direction, m_Normal);
			float ndot = -Vector3.Dot (ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately (vdot, 0f)) {
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}

	public struct Ray {
		Vector3 m_Origin, m_Direction;

		public Ray (Vector3 origin, Vector3 direction) {
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }

		public Vector3 GetPoint (float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

		public static Color white => new Color (1f, 1f, 1f, 1f);
		public static Color red => new Color (1f, 0f, 0f, 1f);
		public static Color cyan => new Color (0f, 1f, 1f, 1f);
	}
}

