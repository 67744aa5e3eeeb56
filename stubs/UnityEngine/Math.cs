// Stand-in for the Unity engine, not Unity's code: the math that the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(Dot(this, this));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		/// <summary>
		/// Compares the three floats exactly, unlike Unity, whose == also counts vectors within a
		/// tiny distance as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		// The angle between two directions, in degrees.
		public static float Angle(Vector3 from, Vector3 to)
		{
			// A vector of zero length gives NaN here, unlike Unity, which returns 0.
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / (from.magnitude * to.magnitude), -1, 1)) * 180 / Math.PI);
		}

		// Eases current toward target, closing Time.deltaTime / smoothTime of the gap each frame.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// The incoming velocity is ignored and overwritten, unlike Unity, whose damped spring
			// reads it to ease in and out.
			currentVelocity = (target - current) * (1 / smoothTime);
			return current + currentVelocity * Time.deltaTime;
		}

		public override string ToString() => Format(x, y, z);

		internal static string Format(params float[] values)
		{
			return "(" + string.Join(", ", Array.ConvertAll(values, v => v.ToString("0.00", CultureInfo.InvariantCulture))) + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// Turns by z, then x, then y degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
		}

		// Turns by degrees about the axis.
		public static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			Vector3 a = axis * ((float)Math.Sin(degrees * Math.PI / 360) / axis.magnitude);
			return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(degrees * Math.PI / 360));
		}

		// Faces along direction, with no roll.
		public static Quaternion LookRotation(Vector3 direction)
		{
			double pitch = -Math.Asin(direction.y / direction.magnitude), yaw = Math.Atan2(direction.x, direction.z);
			return Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}

		// The nearest rotation made of whole quarter turns.
		internal static Quaternion Snap(Quaternion rotation)
		{
			Quaternion nearest = new Quaternion(0, 0, 0, 1);
			for (int i = 1; i < 64; i++)
			{
				Quaternion candidate = Euler(i % 4 * 90, i / 4 % 4 * 90, i / 16 * 90);
				if (Math.Abs(Dot(candidate, rotation)) > Math.Abs(Dot(nearest, rotation)))
				{
					nearest = candidate;
				}
			}
			return nearest;
		}

		static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2;
			return v + t * q.w + Vector3.Cross(axis, t);
		}

		// Two rotations are equal when they all but match.
		public static bool operator ==(Quaternion a, Quaternion b) => Math.Abs(Dot(a, b)) > 0.999999f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

		public override string ToString() => Vector3.Format(x, y, z, w);
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		public static int Range(int min, int max) => generator.Next(min, max);
	}
}
