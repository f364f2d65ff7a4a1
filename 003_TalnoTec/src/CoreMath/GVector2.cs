/*
 * A two-component float vector value type with length, normalization, dot product, distance and
 * arithmetic operators, plus an implicit widening to GVector3. Operators and Normalized work on a
 * copy of the struct, so only Normalize and Init change the vector they are called on.
 */
using System;

namespace CoreMath
{
	public struct GVector2
	{
		public static GVector2 zero = new GVector2(0f, 0f);
		public float x;
		public float y;
		public GVector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public float Length
		{
			get
			{
				// For (3, 4): 9 + 16 = 25 is summed in float, then the root in double gives 5.
				return (float)System.Math.Sqrt((double)(this.x * this.x + this.y * this.y));
			}
		}
		public float sqrMagnitude
		{
			get
			{
				return this.x * this.x + this.y * this.y;
			}
		}
		public float magnitude
		{
			get
			{
				return this.Length;
			}
		}
		public void Normalize()
		{
			// A zero vector gives 1/0 = infinity, and 0 * infinity leaves both components NaN.
			float invLength = 1f / this.Length;
			this.x *= invLength;
			this.y *= invLength;
		}
		public GVector2 Normalized()
		{
			GVector2 result = this;
			result.Normalize();
			return result;
		}
		public void Init()
		{
			this.x = (this.y = 0f);
		}
		public GVector2 normalized
		{
			get
			{
				return this.Normalized();
			}
		}
		public static float Dot(GVector2 v1, GVector2 v2)
		{
			return v1.x * v2.x + v1.y * v2.y;
		}
		public static float Distance(GVector2 v1, GVector2 v2)
		{
			return (v1 - v2).Length;
		}
		public static GVector2 operator +(GVector2 l, GVector2 r)
		{
			return new GVector2(l.x + r.x, l.y + r.y);
		}
		public static GVector2 operator -(GVector2 l, GVector2 r)
		{
			return new GVector2(l.x - r.x, l.y - r.y);
		}
		public static GVector2 operator -(GVector2 vec)
		{
			GVector2 result = vec;
			result.x = -result.x;
			result.y = -result.y;
			return result;
		}
		public static GVector2 operator *(float f, GVector2 vec)
		{
			GVector2 result = vec;
			result.x *= f;
			result.y *= f;
			return result;
		}
		public static GVector2 operator *(GVector2 vec, float f)
		{
			GVector2 result = vec;
			result.x *= f;
			result.y *= f;
			return result;
		}
		public static implicit operator GVector3(GVector2 s)
		{
			// The third argument is always 0, so (2, 5) becomes (2, 5, 0).
			return new GVector3(s.x, s.y, 0f);
		}
	}
}
