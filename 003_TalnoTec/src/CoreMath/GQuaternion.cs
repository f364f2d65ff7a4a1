using System;

namespace CoreMath
{
	/// <summary>
	/// Rotation quaternion. Angles are in degrees; Euler angles apply z, then x, then y.
	/// </summary>
	public struct GQuaternion
	{
		const double Deg2Rad = Math.PI / 180.0;

		public static readonly GQuaternion identity = new GQuaternion(0f, 0f, 0f, 1f);

		public float x;
		public float y;
		public float z;
		public float w;

		public GQuaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>
		/// Rotation of angle degrees around axis; a positive angle around up turns forward to right.
		/// </summary>
		public static GQuaternion AxisAngle(float angle, GVector3 axis)
		{
			GVector3 n = axis.normalized;
			double half = angle * Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new GQuaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		public static GQuaternion Euler(float x, float y, float z)
		{
			return AxisAngle(y, GVector3.up) * AxisAngle(x, GVector3.right) * AxisAngle(z, GVector3.forward);
		}

		public static GQuaternion Euler(GVector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static GQuaternion LookRotation(GVector3 forward)
		{
			return LookRotation(forward, GVector3.up);
		}

		/// <summary>
		/// Rotation that turns forward (0,0,1) to the given direction, with up kept as close as it
		/// can be. A zero direction gives identity.
		/// </summary>
		public static GQuaternion LookRotation(GVector3 forward, GVector3 up)
		{
			GVector3 f = forward.normalized;
			if (f.sqrMagnitude < 1E-10f)
				return identity;
			GVector3 r = GVector3.Cross(up, f);
			if (r.sqrMagnitude < 1E-10f)
			{
				// forward is parallel to up: any right angle to it will do.
				r = GVector3.Cross(Math.Abs(f.x) < 0.9f ? GVector3.right : GVector3.forward, f);
			}
			r.Normalize();
			GVector3 u = GVector3.Cross(f, r);
			// Columns r, u, f form the rotation matrix.
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			GQuaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1.0) * 2f;
				q = new GQuaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1.0 + m00 - m11 - m22) * 2f;
				q = new GQuaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1.0 + m11 - m00 - m22) * 2f;
				q = new GQuaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1.0 + m22 - m00 - m11) * 2f;
				q = new GQuaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q.Normalized();
		}

		/// <summary>
		/// Spherical interpolation along the shorter arc; t is clamped to 0..1.
		/// </summary>
		public static GQuaternion Slerp(GQuaternion a, GQuaternion b, float t)
		{
			if (t < 0f) t = 0f;
			if (t > 1f) t = 1f;
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0.0)
			{
				b = new GQuaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			double wa, wb;
			if (dot > 0.9995)
			{
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos(dot);
				double sin = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / sin;
				wb = Math.Sin(t * theta) / sin;
			}
			return new GQuaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb),
				(float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)).Normalized();
		}

		public static GQuaternion Inverse(GQuaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1E-12f)
				return identity;
			return new GQuaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		GQuaternion Normalized()
		{
			float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			if (n < 1E-12f)
				return identity;
			return new GQuaternion(x / n, y / n, z / n, w / n);
		}

		/// <summary>
		/// q * v * q⁻¹ for a unit quaternion.
		/// </summary>
		public GVector3 Rotate(GVector3 v)
		{
			GVector3 u = new GVector3(x, y, z);
			GVector3 t = GVector3.Cross(u, v) * 2f;
			return v + t * w + GVector3.Cross(u, t);
		}

		/// <summary>
		/// l * r applies r first, then l.
		/// </summary>
		public static GQuaternion operator *(GQuaternion l, GQuaternion r)
		{
			return new GQuaternion(
				l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
				l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
				l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
				l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
		}

		public static GVector3 operator *(GQuaternion q, GVector3 v)
		{
			return q.Rotate(v);
		}
	}
}
