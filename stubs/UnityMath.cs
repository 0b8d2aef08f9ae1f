// Stand-in for the Unity engine's math types, in Unity's conventions: y is up, forward is +z, and
// Euler angles turn about z, then x, then y.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }

		/// <summary>
		/// A zero vector turns to NaN here, unlike Unity, which sets any vector of magnitude at
		/// most about 1e-5 to zero.
		/// </summary>
		public void Normalize(){
			this = this * (1f / magnitude);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance(Vector3 a, Vector3 b){
			return (a - b).magnitude;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			return a + (b - a) * Mathf.Clamp01 (t);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b){
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w){
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b){
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v){
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2f;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		public static Quaternion Euler(Vector3 e){
			return axis (0, 1, 0, e.y) * axis (1, 0, 0, e.x) * axis (0, 0, 1, e.z);
		}

		private static Quaternion axis(float ax, float ay, float az, float degrees){
			float half = degrees * Mathf.Deg2Rad / 2f;
			float s = MathF.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, MathF.Cos (half));
		}

		/// <summary>Each angle in 0 to 360 degrees.</summary>
		public Vector3 eulerAngles {
			get {
				float m12 = 2f * (y * z - w * x);
				return new Vector3 (
					degrees (MathF.Asin (Math.Clamp (-m12, -1f, 1f))),
					degrees (MathF.Atan2 (2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
					degrees (MathF.Atan2 (2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));
			}
		}

		private static float degrees(float radians){
			float d = radians * Mathf.Rad2Deg % 360f;
			return d < 0f ? d + 360f : d;
		}

		public static Quaternion LookRotation(Vector3 forward){
			float flat = MathF.Sqrt (forward.x * forward.x + forward.z * forward.z);
			return Euler (new Vector3 (MathF.Atan2 (-forward.y, flat) * Mathf.Rad2Deg, MathF.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg, 0));
		}

		/// <summary>Along the shorter way, normalized.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t){
			t = Mathf.Clamp01 (t);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -t : t;
			Quaternion q = new Quaternion (a.x * (1 - t) + b.x * s, a.y * (1 - t) + b.y * s, a.z * (1 - t) + b.z * s, a.w * (1 - t) + b.w * s);
			float n = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Sin(float f){ return MathF.Sin (f); }
		public static float Cos(float f){ return MathF.Cos (f); }
		public static float Abs(float f){ return MathF.Abs (f); }
		public static float Clamp01(float t){ return Math.Clamp (t, 0f, 1f); }

		public static float Lerp(float a, float b, float t){
			return a + (b - a) * Clamp01 (t);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b){
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color red { get { return new Color (1, 0, 0); } }
	}

	public static class Random {
		/// <summary>
		/// The generator starts from seed 0, so runs repeat unless InitState is called. Unity seeds
		/// its generator from varying state at startup.
		/// </summary>
		private static System.Random random = new System.Random (0);

		public static void InitState(int seed){
			random = new System.Random (seed);
		}

		/// <summary>max is exclusive.</summary>
		public static int Range(int min, int max){
			return random.Next (min, max);
		}

		public static float value { get { return (float)random.NextDouble (); } }
	}
}
