// A plain stand-in for the Unity engine's value types, written for this project: vectors,
// rotations, colours and the random generator, with only the operations the game uses.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float aX, float aY) { x = aX; y = aY; }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float aX, float aY, float aZ) { x = aX; y = aY; z = aZ; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized
		{
			get
			{
				float theMag = magnitude;
				// Tiny vectors normalise to zero rather than blowing up.
				return theMag > 1e-5f ? this / theMag : zero;
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Equal within a small tolerance, as the engine compares vectors.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}


		public override bool Equals(object aOther) { return aOther is Vector3 && this == (Vector3)aOther; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float aX, float aY, float aZ, float aW) { x = aX; y = aY; z = aZ; w = aW; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v' = v + 2w(u x v) + 2u x (u x v), with u the vector part.
			Vector3 theU = new Vector3(q.x, q.y, q.z);
			Vector3 theT = 2f * Vector3.Cross(theU, v);
			return v + q.w * theT + Vector3.Cross(theU, theT);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion AngleAxis(float aDegrees, Vector3 aAxis)
		{
			Vector3 theAxis = aAxis.normalized;
			float theHalf = aDegrees * Mathf.Deg2Rad * 0.5f;
			float theSin = (float)Math.Sin(theHalf);
			return new Quaternion(theAxis.x * theSin, theAxis.y * theSin, theAxis.z * theSin, (float)Math.Cos(theHalf));
		}

		/// <summary>
		/// The engine applies z, then x, then y: the same order eulerAngles reads back.
		/// </summary>
		public static Quaternion Euler(float aX, float aY, float aZ)
		{
			return AngleAxis(aY, Vector3.up) * AngleAxis(aX, Vector3.right) * AngleAxis(aZ, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 aEuler) { return Euler(aEuler.x, aEuler.y, aEuler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalize(this);
				// Matrix terms of the rotation Ry * Rx * Rz.
				float m02 = 2f * (q.x * q.z + q.w * q.y);
				float m12 = 2f * (q.y * q.z - q.w * q.x);
				float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
				float m10 = 2f * (q.x * q.y + q.w * q.z);
				float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
				float m20 = 2f * (q.x * q.z - q.w * q.y);
				float theX = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f));
				float theY;
				float theZ;
				if (Math.Abs(m12) < 0.9999f) {
					theY = (float)Math.Atan2(m02, m22);
					theZ = (float)Math.Atan2(m10, m11);
				} else {
					// Looking straight up or down: roll folds into yaw.
					theY = (float)Math.Atan2(-m20, m00);
					theZ = 0f;
				}
				return new Vector3(Wrap(theX * Mathf.Rad2Deg), Wrap(theY * Mathf.Rad2Deg), Wrap(theZ * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		private static float Wrap(float aDegrees)
		{
			float theWrapped = aDegrees % 360f;
			return theWrapped < 0 ? theWrapped + 360f : theWrapped;
		}

		public static Quaternion LookRotation(Vector3 aForward, Vector3 aUp)
		{
			Vector3 theZ = aForward.normalized;
			// A zero or near-zero forward gives identity here without any message, whereas Unity
			// also logs that the look rotation viewing vector is zero.
			if (theZ.sqrMagnitude < 1e-10f) {
				return identity;
			}
			Vector3 theX = Vector3.Cross(aUp, theZ).normalized;
			if (theX.sqrMagnitude < 1e-10f) {
				// Forward parallel to up: any perpendicular will do.
				theX = Vector3.Cross(Vector3.forward, theZ).normalized;
				if (theX.sqrMagnitude < 1e-10f) {
					theX = Vector3.right;
				}
			}
			Vector3 theY = Vector3.Cross(theZ, theX);
			return FromBasis(theX, theY, theZ);
		}
		public static Quaternion LookRotation(Vector3 aForward) { return LookRotation(aForward, Vector3.up); }

		private static Quaternion FromBasis(Vector3 aX, Vector3 aY, Vector3 aZ)
		{
			float theTrace = aX.x + aY.y + aZ.z;
			Quaternion q;
			if (theTrace > 0f) {
				float s = (float)Math.Sqrt(theTrace + 1f) * 2f;
				q = new Quaternion((aY.z - aZ.y) / s, (aZ.x - aX.z) / s, (aX.y - aY.x) / s, 0.25f * s);
			} else if (aX.x > aY.y && aX.x > aZ.z) {
				float s = (float)Math.Sqrt(1f + aX.x - aY.y - aZ.z) * 2f;
				q = new Quaternion(0.25f * s, (aY.x + aX.y) / s, (aZ.x + aX.z) / s, (aY.z - aZ.y) / s);
			} else if (aY.y > aZ.z) {
				float s = (float)Math.Sqrt(1f + aY.y - aX.x - aZ.z) * 2f;
				q = new Quaternion((aY.x + aX.y) / s, 0.25f * s, (aZ.y + aY.z) / s, (aZ.x - aX.z) / s);
			} else {
				float s = (float)Math.Sqrt(1f + aZ.z - aX.x - aY.y) * 2f;
				q = new Quaternion((aZ.x + aX.z) / s, (aZ.y + aY.z) / s, 0.25f * s, (aX.y - aY.x) / s);
			}
			return Normalize(q);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static float Angle(Quaternion a, Quaternion b)
		{
			float theDot = Math.Min(Math.Abs(Dot(Normalize(a), Normalize(b))), 1f);
			return (float)Math.Acos(theDot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			// Takes the short way round.
			float theSign = Dot(a, b) < 0 ? -1f : 1f;
			return Normalize(new Quaternion(
				a.x + (b.x * theSign - a.x) * t,
				a.y + (b.y * theSign - a.y) * t,
				a.z + (b.z * theSign - a.z) * t,
				a.w + (b.w * theSign - a.w) * t));
		}

		private static Quaternion Normalize(Quaternion q)
		{
			float theMag = (float)Math.Sqrt(Dot(q, q));
			return theMag < 1e-10f ? identity : new Quaternion(q.x / theMag, q.y / theMag, q.z / theMag, q.w / theMag);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float aR, float aG, float aB, float aA) { r = aR; g = aG; b = aB; a = aA; }
		public Color(float aR, float aG, float aB) : this(aR, aG, aB, 1f) { }

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static bool operator ==(Color a, Color b)
		{
			float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public override bool Equals(object aOther) { return aOther is Color && this == (Color)aOther; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ a.GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float aX, float aY, float aWidth, float aHeight) { x = aX; y = aY; width = aWidth; height = aHeight; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float aValue, float aMin, float aMax) { return aValue < aMin ? aMin : (aValue > aMax ? aMax : aValue); }
		public static float Clamp01(float aValue) { return Clamp(aValue, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	/// <summary>
	/// One shared generator: setting seed restarts it, so one seed gives one sequence.
	/// </summary>
	public static class Random
	{
		private static int sSeed;
		private static System.Random sGenerator = new System.Random(0);

		public static int seed
		{
			get { return sSeed; }
			set { sSeed = value; sGenerator = new System.Random(value); }
		}

		/// <summary>
		/// Leaves out aMax, and gives aMin when the range is empty.
		/// </summary>
		public static int Range(int aMin, int aMax)
		{
			return aMax <= aMin ? aMin : sGenerator.Next(aMin, aMax);
		}

		/// <summary>
		/// Both ends can come up.
		/// </summary>
		public static float Range(float aMin, float aMax)
		{
			return aMin + (aMax - aMin) * value;
		}

		public static float value { get { return sGenerator.Next(0, int.MaxValue) / (float)(int.MaxValue - 1); } }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true) {
					Vector3 thePoint = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (thePoint.sqrMagnitude <= 1f) {
						return thePoint;
					}
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true) {
					Vector3 thePoint = insideUnitSphere;
					// Points too near the centre have no reliable direction.
					if (thePoint.sqrMagnitude > 1e-4f) {
						return thePoint.normalized;
					}
				}
			}
		}

		public static Quaternion rotation
		{
			get
			{
				Vector3 theAxis = onUnitSphere;
				return Quaternion.AngleAxis(Range(0f, 360f), theAxis);
			}
		}
	}
}
