// A plain stand-in of Unity's math types: only what the game's scripts and the example call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero => new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// A zero vector gives NaN components in this stub, where Unity returns the zero vector for
		/// a near-zero magnitude.
		/// </summary>
		public Vector3 normalized => this / magnitude;

		internal float this[int axis]
		{
			get => axis == 0 ? x : axis == 1 ? y : z;
			set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		internal static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		static Quaternion Turn(float degrees, Vector3 axis)
		{
			float half = degrees * Mathf.Deg2Rad / 2;
			axis = axis * (float)Math.Sin(half);
			return new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half));
		}

		// As in Unity: turned about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) =>
			Turn(y, new Vector3(0, 1, 0)) * Turn(x, new Vector3(1, 0, 0)) * Turn(z, new Vector3(0, 0, 1));

		public static Quaternion LookRotation(Vector3 forward) =>
			Euler((float)Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) / Mathf.Deg2Rad,
				(float)Math.Atan2(forward.x, forward.z) / Mathf.Deg2Rad, 0);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var axis = new Vector3(q.x, q.y, q.z);
			var t = 2 * Vector3.Cross(axis, v);
			return v + q.w * t + Vector3.Cross(axis, t);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();
		public static float Range(float min, float max) => min + (max - min) * (float)generator.NextDouble();
		// The upper bound is left out; bounds given the other way round are taken as they come.
		public static int Range(int min, int max) => generator.Next(Math.Min(min, max), Math.Max(min, max));
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(float px, float py) => px >= x && px < x + width && py >= y && py < y + height;
		public override string ToString() => $"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})";
	}

	public struct Color
	{
		/// <summary>
		/// This stub gives an all-zero colour, unlike Unity, whose red is opaque (1, 0, 0, 1).
		/// </summary>
		public static Color red => new Color();
	}
}
