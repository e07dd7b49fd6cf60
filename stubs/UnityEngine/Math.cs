// Stand-in for Unity's maths types: Vector2, Vector3, Quaternion, Color, Color32, Mathf, Random, Bounds, Ray.
// Not Unity: plain arithmetic with Unity's conventions (left-handed, y up, Euler angles in Z-X-Y order).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

		public override string ToString () => $"({x:F2}, {y:F2})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		/// <summary>
		/// Any index other than 0 or 1 gives z here; Unity throws for an index outside 0 to 2.
		/// </summary>
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;

		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);

		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static Vector3 operator * (float d, Vector3 a) => a * d;

		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);

		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;

		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals (object o) => o is Vector3 v && this == v;

		public override int GetHashCode () => (x, y, z).GetHashCode ();

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;

		/// <summary>
		/// t is not clamped here, so values outside 0 to 1 extrapolate; Unity's Vector3.Lerp clamps
		/// t to 0 to 1.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * t;

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var p = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (p.x, p.y, p.z);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		static Quaternion Axis (float degrees, float ax, float ay, float az)
		{
			float h = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin (h);
			return new Quaternion (ax * s, ay * s, az * s, MathF.Cos (h));
		}

		/// <summary>Z first, then X, then Y, as Unity does.</summary>
		public static Quaternion Euler (float x, float y, float z) => Axis (y, 0, 1, 0) * Axis (x, 1, 0, 0) * Axis (z, 0, 0, 1);

		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);

		public static Quaternion LookRotation (Vector3 forward)
		{
			var f = forward.normalized;
			return Euler (-MathF.Asin (Mathf.Clamp (f.y, -1, 1)) * Mathf.Rad2Deg, MathF.Atan2 (f.x, f.z) * Mathf.Rad2Deg, 0);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				float ex = MathF.Asin (Mathf.Clamp (-m12, -1, 1)), ey, ez = 0;
				if (MathF.Abs (m12) < 0.9999f)
				{
					ey = MathF.Atan2 (m02, m22);
					ez = MathF.Atan2 (m10, m11);
				}
				else
					ey = MathF.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360), Mathf.Repeat (ey * Mathf.Rad2Deg, 360), Mathf.Repeat (ez * Mathf.Rad2Deg, 360));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color (1, 0, 0);
		public static Color green => new Color (0, 1, 0);
		public static Color blue => new Color (0, 0, 1);
		public static Color white => new Color (1, 1, 1);

		/// <summary>
		/// t is not clamped here; Unity's Color.Lerp clamps it to 0 to 1.
		/// </summary>
		public static Color Lerp (Color p, Color q, float t) => new Color (p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);

		public override string ToString () => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) => new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Sin (float f) => MathF.Sin (f);

		public static float Cos (float f) => MathF.Cos (f);

		public static float Abs (float f) => MathF.Abs (f);

		public static float Min (float a, float b) => a < b ? a : b;

		public static float Max (float a, float b) => a > b ? a : b;

		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);

		public static float Repeat (float t, float length) => Clamp (t - MathF.Floor (t / length) * length, 0, length);

		public static float PingPong (float t, float length) => length - Abs (Repeat (t, length * 2) - length);

		/// <summary>A critically damped spring toward target, as Unity's SmoothDamp.</summary>
		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			float dt = Time.deltaTime;
			smoothTime = Max (0.0001f, smoothTime);
			float omega = 2f / smoothTime, k = omega * dt;
			float exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			float change = Clamp (current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
			float goal = current - change;
			float temp = (currentVelocity + omega * change) * dt;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = goal + (change + temp) * exp;
			if (dt > 0 && target - current > 0f == output > target)
			{
				output = target;
				currentVelocity = 0;
			}
			return output;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static float value => (float)random.NextDouble ();

		public static float Range (float min, float max) => min + (max - min) * value;

		/// <summary>The upper bound is left out.</summary>
		public static int Range (int min, int max) => max <= min ? min : random.Next (min, max);
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min => center - size / 2;

		public Vector3 max => center + size / 2;

		public bool Contains (Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

		public bool Intersects (Bounds o) => min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}
}
