// Stands in for Unity's value types and maths: Vector2, Vector3, Quaternion, Color, Rect, Ray, Bounds, LayerMask, Mathf, Random.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public float this[int index]
		{
			get { return index == 0 ? x : index == 1 ? y : throw new IndexOutOfRangeException(); }
			set { if (index == 0) x = value; else if (index == 1) y = value; else throw new IndexOutOfRangeException(); }
		}

		/// <summary>
		/// This comparison is exact, unlike Unity's Vector2 ==, which treats vectors whose
		/// difference is shorter than about 1e-5 as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override bool Equals(object other) { return other is Vector2 v && this == v; }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		internal static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		internal static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = Sub(a, b);
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
	}

	/// A unit quaternion; Euler angles turn about z, then x, then y, as in Unity.
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(Vector3 euler) { return Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z); }

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360, sin = Math.Sin(half);
			return new Quaternion((float)(ax * sin), (float)(ay * sin), (float)(az * sin), (float)Math.Cos(half));
		}

		/// Each angle in [0, 360), rounded to 1/10000 of a degree.
		public Vector3 eulerAngles
		{
			get
			{
				double sinX = Math.Max(-1, Math.Min(1, 2.0 * (w * x - y * z)));
				return new Vector3(Degrees(Math.Asin(sinX)),
					Degrees(Math.Atan2(2.0 * (w * y + x * z), 1 - 2.0 * (x * x + y * y))),
					Degrees(Math.Atan2(2.0 * (w * z + x * y), 1 - 2.0 * (x * x + z * z))));
			}
		}

		static float Degrees(double radians)
		{
			// Unity does not round its Euler angles, but this stub does. For example, 359.99999
			// rounds to 360.0000, which the next line wraps to 0.
			double d = Math.Round(radians * 180 / Math.PI, 4);
			return (float)(d < 0 ? d + 360 : d >= 360 ? d - 360 : d);
		}

		internal Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// v + 2w (u x v) + 2 u x (u x v), u the vector part.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	}

	public struct Color
	{
		internal float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		internal static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		internal float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}

	public struct Bounds
	{
		internal Bounds(Vector3 center, Vector3 extents) { this.center = center; this.extents = extents; }

		internal Vector3 center;
		public Vector3 extents { get; set; }
	}

	public struct LayerMask
	{
		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
		public static implicit operator int(LayerMask mask) { return mask.mask; }
	}

	public struct Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }

		public static int Max(params int[] values)
		{
			if (values.Length == 0) return 0;
			int m = values[0];
			foreach (int v in values) if (v > m) m = v;
			return m;
		}

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = (b - a) % 360f;
			if (delta < 0) delta += 360f;
			if (delta > 180f) delta -= 360f;
			return a + delta * Clamp(t, 0f, 1f);
		}
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from the fixed seed 0, so every run draws the same numbers until
		/// Seed is called. Unity seeds its generator differently on each run.
		/// </summary>
		static System.Random rng = new System.Random(0);

		internal static void Seed(int seed) { rng = new System.Random(seed); }

		/// Max exclusive, as Unity's int overload.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// Max inclusive, as Unity's float overload.
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
