/*
 * Holds a float 3D vector with x/z as the ground plane and y as height, plus the arithmetic that
 * the quaternion and transform types build on. Length-based members (normalized, Distance,
 * CalculateAngle) all go through Length, and normalized works on a copy, so the original stays
 * unchanged. Comparison is tolerant rather than exact, and the implicit conversions turn a vector
 * into the network message types, either flattened to the ground plane or whole.
 */
using System;

namespace CoreMath
{
	/// <summary>
	/// Plain 3D vector of the battle logic. Angles are in degrees; the ground plane is x/z.
	/// </summary>
	public struct GVector3
	{
		public static readonly GVector3 zero = new GVector3(0f, 0f, 0f);
		public static readonly GVector3 Zero = zero;
		public static readonly GVector3 one = new GVector3(1f, 1f, 1f);
		public static readonly GVector3 up = new GVector3(0f, 1f, 0f);
		public static readonly GVector3 down = new GVector3(0f, -1f, 0f);
		public static readonly GVector3 left = new GVector3(-1f, 0f, 0f);
		public static readonly GVector3 right = new GVector3(1f, 0f, 0f);
		public static readonly GVector3 forward = new GVector3(0f, 0f, 1f);

		public float x;
		public float y;
		public float z;

		public GVector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float Length
		{
			// The squares are summed in float and only the total is widened to double for
			// Math.Sqrt, so the sum keeps float precision.
			get { return (float)Math.Sqrt((double)(x * x + y * y + z * z)); }
		}

		public float magnitude
		{
			get { return Length; }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		/// <summary>
		/// A zero-length vector stays zero.
		/// </summary>
		public void Normalize()
		{
			float len = Length;
			// Very short vectors are also zeroed, not only exact zeros: (0.000001, 0, 0) has
			// length 1E-06, below the 1E-05 threshold, so it becomes (0, 0, 0) rather than (1, 0,
			// 0).
			if (len > 1E-05f)
			{
				float invLength = 1f / len;
				x *= invLength;
				y *= invLength;
				z *= invLength;
			}
			else
			{
				x = y = z = 0f;
			}
		}

		public GVector3 normalized
		{
			get
			{
				// Because the struct is copied here, calling Normalize on result leaves this
				// vector as it was.
				GVector3 result = this;
				result.Normalize();
				return result;
			}
		}

		public void Init()
		{
			x = y = z = 0f;
		}

		public void Set(ref GVector3 v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}

		public void SetVal(GVector3 v)
		{
			Set(ref v);
		}

		public void Set(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Dot(GVector3 l, GVector3 r)
		{
			return l.x * r.x + l.y * r.y + l.z * r.z;
		}

		public static GVector3 Cross(GVector3 l, GVector3 r)
		{
			return new GVector3(l.y * r.z - l.z * r.y, l.z * r.x - l.x * r.z, l.x * r.y - l.y * r.x);
		}

		public static float Distance(GVector3 l, GVector3 r)
		{
			return (l - r).Length;
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static GVector3 Lerp(GVector3 from, GVector3 to, float t)
		{
			if (t < 0f) t = 0f;
			if (t > 1f) t = 1f;
			return new GVector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		}

		/// <summary>
		/// Unsigned angle between the two directions, 0..180 degrees.
		/// </summary>
		public static float CalculateAngle(GVector3 from, GVector3 to)
		{
			// Rounding can push the dot of two unit vectors slightly past ±1, and Math.Acos
			// returns NaN outside that range, hence the clamp. For example, (1,0,0) to (0,0,1)
			// gives dot 0 and so 90 degrees.
			float dot = Dot(from.normalized, to.normalized);
			if (dot > 1f) dot = 1f;
			if (dot < -1f) dot = -1f;
			return (float)(Math.Acos(dot) * 180.0 / Math.PI);
		}

		public static GVector3 operator +(GVector3 l, GVector3 r)
		{
			return new GVector3(l.x + r.x, l.y + r.y, l.z + r.z);
		}

		public static GVector3 operator -(GVector3 l, GVector3 r)
		{
			return new GVector3(l.x - r.x, l.y - r.y, l.z - r.z);
		}

		public static GVector3 operator -(GVector3 v)
		{
			return new GVector3(-v.x, -v.y, -v.z);
		}

		public static GVector3 operator *(GVector3 v, float f)
		{
			return new GVector3(v.x * f, v.y * f, v.z * f);
		}

		public static GVector3 operator *(float f, GVector3 v)
		{
			return new GVector3(v.x * f, v.y * f, v.z * f);
		}

		public static GVector3 operator /(GVector3 v, float f)
		{
			return new GVector3(v.x / f, v.y / f, v.z / f);
		}

		/// <summary>
		/// Rotates the vector by the quaternion.
		/// </summary>
		public static GVector3 operator *(GVector3 v, GQuaternion q)
		{
			return q.Rotate(v);
		}

		public static bool operator ==(GVector3 l, GVector3 r)
		{
			// Vectors count as equal when their squared difference is below about 1E-10, that is,
			// when they lie within roughly 1E-05 of each other. Equals uses the same rule.
			return (l - r).sqrMagnitude < 9.99999944E-11f;
		}

		public static bool operator !=(GVector3 l, GVector3 r)
		{
			return !(l == r);
		}

		public override bool Equals(object obj)
		{
			return obj is GVector3 && this == (GVector3)obj;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		/// <summary>
		/// Keeps the ground-plane part: x stays x, z becomes y.
		/// </summary>
		public static implicit operator Proto.PVector2(GVector3 v)
		{
			// For example, (1, 5, 3) becomes (1, 3), and the height 5 is dropped.
			return new Proto.PVector2() { x = v.x, y = v.z };
		}

		/// <summary>
		/// The whole vector, for the room messages.
		/// </summary>
		public static implicit operator Proto.PVector3(GVector3 v)
		{
			return new Proto.PVector3() { x = v.x, y = v.y, z = v.z };
		}

		public override string ToString()
		{
			// Values are shown to two decimals, so (0.004, 0, 0) prints as (0.00, 0.00, 0.00).
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}
}
