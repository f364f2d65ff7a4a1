using System;
using System.Collections.Generic;
using UnityEngine;

public class Hit
{
	/// <summary>
	/// Tests the shared attack volume against target c: the slash arc when isSlash is set,
	/// otherwise the attack capsule.
	/// </summary>
	public static bool IsHit(Capsule c, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		if (Hit.isSlash)
		{
			return Hit.IsHitSlashCapsule(Hit.slashAtk, c, out posHit, out dirHit);
		}
		return Hit.IsHitCapsules(Hit.capsuleAtk, c, out posHit, out dirHit);
	}

	/// <summary>
	/// Closest points between the two capsule axis segments; they touch when those points are
	/// within the sum of the radii.
	/// </summary>
	public static bool IsHitCapsules(Capsule atk, Capsule tar, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		posHit = Vector3.zero;
		dirHit = Vector3.up;
		Vector3 vector = atk.e - atk.s;
		Vector3 vector2 = tar.e - tar.s;
		Vector3 rhs = atk.s - tar.s;
		float num = Vector3.Dot(vector, vector);
		float num2 = Vector3.Dot(vector, vector2);
		float num3 = Vector3.Dot(vector2, vector2);
		float num4 = Vector3.Dot(vector, rhs);
		float num5 = Vector3.Dot(vector2, rhs);
		// Denominator of both segment parameters; it is near zero when the axes are parallel or a
		// segment has zero length.
		float num6 = num * num3 - num2 * num2;
		float num7;
		float num8 = num6;
		float num9;
		float num10 = num6;
		// Parallel axes have no unique closest pair, so the attack parameter is pinned to its
		// start and only the target parameter is solved.
		if (num6 < Hit.SMALL_NUM)
		{
			num7 = 0f;
			num8 = 1f;
			num9 = num5;
			num10 = num3;
		}
		else
		{
			num7 = num2 * num5 - num3 * num4;
			num9 = num * num5 - num2 * num4;
			// Parameters are kept as numerator over denominator; clamping to an end swaps the
			// numerator and resets the target denominator.
			if (num7 < 0f)
			{
				num7 = 0f;
				num9 = num5;
				num10 = num3;
			}
			else if (num7 > num8)
			{
				num7 = num8;
				num9 = num5 + num2;
				num10 = num3;
			}
		}
		// After clamping the target parameter, the attack parameter is re-solved against that
		// fixed end and clamped again.
		if (num9 < 0.0)
		{
			num9 = 0f;
			if (-num4 < 0f)
			{
				num7 = 0f;
			}
			else if (-num4 > num)
			{
				num7 = num8;
			}
			else
			{
				num7 = -num4;
				num8 = num;
			}
		}
		else if (num9 > num10)
		{
			num9 = num10;
			if (-num4 + num2 < 0f)
			{
				num7 = 0f;
			}
			else if (-num4 + num2 > num)
			{
				num7 = num8;
			}
			else
			{
				num7 = -num4 + num2;
				num8 = num;
			}
		}
		// Near-zero numerators map to 0 so a zero-length segment never divides by a zero
		// denominator.
		float t = (Mathf.Abs(num7) < Hit.SMALL_NUM) ? 0f : (num7 / num8);
		float t2 = (Mathf.Abs(num9) < Hit.SMALL_NUM) ? 0f : (num9 / num10);
		Vector3 a = rhs + t * vector - t2 * vector2;
		float d = atk.r + tar.r;
		if (a.sqrMagnitude > d * d)
		{
			return false;
		}
		// Contact point is the midpoint between the two closest axis points; direction runs from
		// the target axis toward the attack axis.
		posHit = tar.s + t2 * vector2 + a * 0.5f;
		dirHit = a.normalized;
		return true;
	}

	/// <summary>
	/// Tests the slash arc against both end spheres and the cylinder body, keeping the candidate
	/// hit nearest the slash origin.
	/// </summary>
	public static bool IsHitSlashCapsule(Slash s, Capsule c, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		List<UnityEngine.Vector3> list = new List<UnityEngine.Vector3>();
		List<UnityEngine.Vector3> list2 = new List<UnityEngine.Vector3>();
		Vector3 a = Vector3.zero;
		Vector3 item = Vector3.up;
		if (Hit.IsHitSlashSphere(s, c, true, out a, out item))
		{
			list.Add(a);
			list2.Add(item);
		}
		if (Hit.IsHitSlashSphere(s, c, false, out a, out item))
		{
			list.Add(a);
			list2.Add(item);
		}
		if (Hit.IsHitSlashCylinder(s, c, out a, out item))
		{
			list.Add(a);
			list2.Add(item);
		}
		if (list.Count == 0)
		{
			posHit = Vector3.zero;
			dirHit = Vector3.up;
			return false;
		}
		float num = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			float sqrMagnitude = (list[i] - s.p).sqrMagnitude;
			if (sqrMagnitude < num)
			{
				num = sqrMagnitude;
				a = list[i];
				item = list2[i];
			}
		}
		posHit = a;
		dirHit = item;
		return true;
	}

	public static bool IsHitSlashCylinder(Slash s, Capsule c, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		posHit = Vector3.zero;
		dirHit = Vector3.up;
		float num4;
		float num5;
		float d = 0f;
		Vector3 lhs = c.s - s.p;
		float num = Vector3.Dot(s.u, c.u);
		Vector3 normalized = c.u.normalized;
		// Capsule axis lies in the slash plane (perpendicular to the slash axis).
		if (Mathf.Abs(num) < Hit.SMALL_NUM)
		{
			Vector3 vector = s.p - c.s;
			// The slash origin must be behind the capsule start relative to the forward direction.
			if (Vector3.Dot(s.dirF, vector) >= 0f)
			{
				return false;
			}
			Vector3 a = vector - Vector3.Dot(normalized, vector) * normalized;
			float num2 = Vector3.Dot(s.u, a);
			float num3 = Mathf.Abs(num2);
			// The slash plane misses the cylinder when its distance from the axis is at least the
			// radius.
			if (num3 >= c.r)
			{
				return false;
			}
			Vector3 a2 = a - num2 * s.u;
			Vector3 a3 = a - a2;
			float f = Mathf.Sqrt(c.r * c.r - num3 * num3);
			Vector3 a4 = a2.normalized * f + a3.normalized * num3;
			Vector3 vector2 = -(a - a4);
			float magnitude = vector2.magnitude;
			// Reject when the cylinder surface is farther than the slash reach.
			if (magnitude > s.dirF.magnitude)
			{
				return false;
			}
			Vector3 v = c.s + a4 - s.p;
			Vector3 vector3 = v + c.u;
			if (Vector3.Dot(Vector3.Cross(c.u, s.u), s.dirF) < 0f)
			{
				Vector3 vector4 = v;
				v = vector3;
				vector3 = vector4;
			}
			num4 = Vector3.Angle(s.dirF, v);
			if (Vector3.Dot(Vector3.Cross(s.dirF, v), s.u) < 0f)
			{
				num4 = -num4;
			}
			num5 = Vector3.Angle(s.dirF, vector3);
			if (Vector3.Dot(Vector3.Cross(s.dirF, vector3), s.u) < 0f)
			{
				num5 = -num5;
			}
			float angle = Vector3.Angle(s.dirF, s.dirL);
			// The angular span the capsule covers must overlap the slash arc of plus or minus its
			// half angle.
			if (!Any3D.ClampAngleRange(ref num4, ref num5, -angle, angle))
			{
				return false;
			}
			vector2.Normalize();
			// Same-sign angles mean the arc forward direction lies outside the span, so the nearer
			// edge is used; otherwise the forward direction itself (d stays 0).
			if (num4 * num5 > 0f)
			{
				d = ((num4 > 0f) ? num4 : num5);
			}
			Vector3 b = Quaternion.AngleAxis(d, s.u) * s.dirF;
			float magnitude2 = magnitude / Vector3.Dot(vector2, b);
			posHit = s.p + b * magnitude2;
			dirHit = (s.p - posHit).normalized;
			return true;
		}
		else
		{
			float num6 = -Vector3.Dot(s.u, lhs);
			Vector3 b2 = c.s + normalized * Vector3.Dot(normalized, s.p - c.s);
			Vector3 vector5 = b2 - s.p;
			float magnitude3 = vector5.magnitude;
			// Angular half-width of the cylinder cross-section seen from the slash origin,
			// 2·asin(r/2 / distance) in degrees.
			float num7 = Mathf.Asin(c.r * 0.5f / vector5.magnitude) * 57.29578f * 2f;
			float num8 = -num7;
			Vector3 vector6 = s.dirL - normalized * Vector3.Dot(normalized, s.dirL);
			Vector3 vector7 = s.dirR - normalized * Vector3.Dot(normalized, s.dirR);
			// Reversed capsule axis flips the arc orientation, so left and right edges swap.
			if (Vector3.Dot(c.u, s.u) < 0f)
			{
				Vector3 vector8 = vector6;
				vector6 = vector7;
				vector7 = vector8;
			}
			// Slash origin inside the cylinder; the hit direction is reversed below.
			bool flag = magnitude3 < c.r;
			if (flag)
			{
				Vector3 a5 = -s.dirF - normalized * Vector3.Dot(normalized, -s.dirF);
				d = Vector3.Angle(vector5, -a5);
				if (Vector3.Dot(normalized, Vector3.Cross(vector5, -a5)) < 0f)
				{
					d = -d;
				}
			}
			else
			{
				num4 = Vector3.Angle(vector5, vector6);
				if (Vector3.Dot(normalized, Vector3.Cross(vector5, vector6)) < 0f)
				{
					num4 = -num4;
				}
				num5 = Vector3.Angle(vector5, vector7);
				if (Vector3.Dot(normalized, Vector3.Cross(vector5, vector7)) < 0f)
				{
					num5 = -num5;
				}
				if (!Any3D.ClampAngleRange(ref num8, ref num7, num4, num5))
				{
					return false;
				}
				Vector3 a6 = s.dirF - normalized * Vector3.Dot(normalized, s.dirF);
				float num9 = Vector3.Angle(vector5, a6);
				if (Vector3.Dot(normalized, Vector3.Cross(vector5, a6)) < 0f)
				{
					num9 = -num9;
				}
				if (Any3D.LEqualAngle(num4, num9) && Any3D.GEqualAngle(num5, num9))
				{
					d = num9;
				}
				else if (Any3D.GreaterAngle(num9, num5))
				{
					d = num5;
				}
				else
				{
					d = num4;
				}
			}
			Vector3 v2 = -vector5.normalized * c.r;
			float d2 = Mathf.Abs(d);
			float num10 = Mathf.Sin(d2 * 0.017453292f);
			num10 = Mathf.Clamp(magnitude3 * num10 / c.r, 0f, 1f);
			d2 = 90f - d2 - Mathf.Acos(num10) * 57.29578f;
			if (d > 0f)
			{
				d2 = -d2;
			}
			posHit = b2 + Quaternion.AngleAxis(d2, normalized) * v2;
			num = Vector3.Dot(s.u, normalized);
			lhs = posHit - s.p;
			num6 = -Vector3.Dot(s.u, lhs);
			// Only reached if the axis became perpendicular after the earlier check; guards the
			// division that follows.
			if (Mathf.Abs(num) < Hit.SMALL_NUM)
			{
				GameDebug.LogError("Something Wrong!!");
				return false;
			}
			float d3 = num6 / num;
			posHit += d3 * normalized;
			if (Vector3.Distance(posHit, s.p) > s.d)
			{
				return false;
			}
			// The point must lie between the two capsule ends along the axis.
			if (Vector3.Dot(c.u, posHit - c.s) < 0f || Vector3.Dot(-c.u, posHit - c.e) < 0f)
			{
				return false;
			}
			dirHit = (s.p - posHit).normalized;
			if (flag)
			{
				dirHit = -dirHit;
			}
			return true;
		}
	}

	/// <summary>
	/// Hit test of the slash arc against one end cap; isBottom picks the start end, otherwise the
	/// end.
	/// </summary>
	public static bool IsHitSlashSphere(Slash s, Capsule c, bool isBottom, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		posHit = Vector3.zero;
		dirHit = Vector3.up;
		Vector3 vector = isBottom ? c.s : c.e;
		Vector3 lhs = isBottom ? c.u : (-c.u);
		Vector3 lhs2 = vector - s.p;
		float magnitude = lhs2.magnitude;
		// Slash origin inside the sphere: the hit is taken straight backwards along the forward
		// direction.
		if (magnitude < c.r)
		{
			dirHit = -s.dirF.normalized;
			float num = Vector3.Dot(dirHit, lhs2);
			Vector3 a = s.p + num * dirHit;
			float num2 = Vector3.Distance(a, vector);
			float d = Mathf.Sqrt(c.r * c.r - num2 * num2);
			float d2 = d + num;
			posHit = s.p + dirHit * d2;
			// Accept only points on the outer half of the cap, not the side facing the cylinder
			// body.
			return Vector3.Dot(posHit - vector, lhs) <= 0f;
		}
		Vector3 b = s.u * Vector3.Dot(s.u, s.p - vector);
		Vector3 a2 = vector + b;
		lhs2 = a2 - s.p;
		float magnitude2 = lhs2.magnitude;
		// Sphere center projected into the slash plane is beyond the reach plus radius.
		if (s.d < magnitude2 - c.r)
		{
			return false;
		}
		float magnitude3 = b.magnitude;
		b.Normalize();
		if (Vector3.Dot(s.u, b) < 0f)
		{
			b = -b;
		}
		// Slash plane does not cut the sphere; otherwise d3 is the radius of the cut circle.
		if (magnitude3 >= c.r)
		{
			return false;
		}
		float d3 = Mathf.Sqrt(c.r * c.r - magnitude3 * magnitude3);
		float num3 = Mathf.Asin(d3 * 0.5f / lhs2.magnitude) * 57.29578f * 2f;
		float num4 = -num3;
		float num5 = Vector3.Angle(lhs2, s.dirL);
		if (Vector3.Dot(s.u, Vector3.Cross(lhs2, s.dirL)) < 0f)
		{
			num5 = -num5;
		}
		float num6 = Vector3.Angle(lhs2, s.dirR);
		if (Vector3.Dot(s.u, Vector3.Cross(lhs2, s.dirR)) < 0f)
		{
			num6 = -num6;
		}
		if (!Any3D.ClampAngleRange(ref num4, ref num3, num5, num6))
		{
			return false;
		}
		float num7 = Vector3.Angle(lhs2, s.dirF);
		if (Vector3.Dot(s.u, Vector3.Cross(lhs2, s.dirF)) < 0f)
		{
			num7 = -num7;
		}
		float d4;
		if (Any3D.LEqualAngle(num5, num7) && Any3D.GEqualAngle(num6, num7))
		{
			d4 = num7;
		}
		else if (Any3D.GreaterAngle(num7, num6))
		{
			d4 = num6;
		}
		else
		{
			d4 = num5;
		}
		Vector3 b2 = -lhs2.normalized * d3;
		float num8 = Mathf.Abs(d4);
		float num9 = Mathf.Sin(num8 * 0.017453292f);
		num9 = Mathf.Clamp(magnitude2 * num9 / d3, 0f, 1f);
		num8 = 90f - num8 - Mathf.Acos(num9) * 57.29578f;
		if (d4 > 0f)
		{
			num8 = -num8;
		}
		posHit = a2 + Quaternion.AngleAxis(num8, b) * b2;
		if (Vector3.Distance(posHit, s.p) > s.d)
		{
			return false;
		}
		dirHit = (s.p - posHit).normalized;
		return Vector3.Dot(lhs, posHit - vector) <= 0f;
	}

	/// <summary>
	/// Flat test on the x/z plane using only the capsule start point; y and the end point are
	/// ignored.
	/// </summary>
	public static bool IsHitObstacle(UnityEngine.Vector2 s, float r, Capsule c)
	{
		bool result = false;
		if (Vector2.Distance(new Vector2(c.s.x, c.s.z), s) < c.r + r)
		{
			result = true;
		}
		return result;
	}

	public static void DrawLine(string id, Color col, Vector3 posS, Vector3 posE)
	{
		Lines single = Lines.single;
		if (single == null)
		{
			return;
		}
		single.Lock(id, col, 0.02f);
		single.Add(posS);
		// The end point is drawn at three times posE, not at posE.
		single.Add(posE * 3f);
		single.Unlock();
	}

	/// <summary>
	/// Shared attack state read by IsHit; it is set elsewhere before testing.
	/// </summary>
	public static int incBuff = -1;

	public static bool isRange = true;

	public static bool isSlash = true;

	private static float SMALL_NUM = 0.0001f;

	public static Capsule capsuleAtk;

	public static Slash slashAtk;
}
