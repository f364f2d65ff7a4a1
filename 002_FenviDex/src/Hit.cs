/*
 * Runs collision tests between an attack shape and a target Capsule, returning a hit point and a
 * direction from the hit toward the attacker, or zero and up on a miss. IsHit reads static state:
 * slashAtk when isSlash is set (the default), otherwise capsuleAtk, so the matching field must be
 * assigned first. A slash fan is tested against the target's two end spheres and its cylinder
 * body, and the candidate nearest the slash origin wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Hit
{
	public static bool IsHit(Capsule c, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		if (Hit.isSlash)
		{
			return Hit.IsHitSlashCapsule(Hit.slashAtk, c, out posHit, out dirHit);
		}
		return Hit.IsHitCapsules(Hit.capsuleAtk, c, out posHit, out dirHit);
	}

	/// <summary>
	/// Finds the closest points of the two segments as parameters t and t2, each held in 0..1 by
	/// clamping its numerator to its denominator. A denominator below SMALL_NUM marks near-parallel
	/// axes and fixes t at 0. Example: attack (0,0,0)-(2,0,0) against target (1,1,-1)-(1,1,1) gives
	/// t = t2 = 0.5 and gap (0,-1,0). That is a hit when the radii sum to at least 1, at (1,0.5,0)
	/// with direction (0,-1,0).
	/// </summary>
	public static bool IsHitCapsules(Capsule atk, Capsule tar, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		posHit = Vector3.zero;
		dirHit = Vector3.up;
		Vector3 vector = atk.e - atk.s;
		Vector3 tarAxis = tar.e - tar.s;
		Vector3 rhs = atk.s - tar.s;
		float atkAxisLenSq = Vector3.Dot(vector, vector);
		float axisDot = Vector3.Dot(vector, tarAxis);
		float tarAxisLenSq = Vector3.Dot(tarAxis, tarAxis);
		float atkDotOffset = Vector3.Dot(vector, rhs);
		float tarDotOffset = Vector3.Dot(tarAxis, rhs);
		float denom = atkAxisLenSq * tarAxisLenSq - axisDot * axisDot;
		float atkNumer;
		float atkDenom = denom;
		float tarNumer;
		float tarDenom = denom;
		if (denom < Hit.SMALL_NUM)
		{
			atkNumer = 0f;
			atkDenom = 1f;
			tarNumer = tarDotOffset;
			tarDenom = tarAxisLenSq;
		}
		else
		{
			atkNumer = axisDot * tarDotOffset - tarAxisLenSq * atkDotOffset;
			tarNumer = atkAxisLenSq * tarDotOffset - axisDot * atkDotOffset;
			if (atkNumer < 0f)
			{
				atkNumer = 0f;
				tarNumer = tarDotOffset;
				tarDenom = tarAxisLenSq;
			}
			else if (atkNumer > atkDenom)
			{
				atkNumer = atkDenom;
				tarNumer = tarDotOffset + axisDot;
				tarDenom = tarAxisLenSq;
			}
		}
		// A target parameter outside 0..1 is pinned to that end, and t is recomputed against the
		// pinned point and clamped again.
		if (tarNumer < 0.0)
		{
			tarNumer = 0f;
			if (-atkDotOffset < 0f)
			{
				atkNumer = 0f;
			}
			else if (-atkDotOffset > atkAxisLenSq)
			{
				atkNumer = atkDenom;
			}
			else
			{
				atkNumer = -atkDotOffset;
				atkDenom = atkAxisLenSq;
			}
		}
		else if (tarNumer > tarDenom)
		{
			tarNumer = tarDenom;
			if (-atkDotOffset + axisDot < 0f)
			{
				atkNumer = 0f;
			}
			else if (-atkDotOffset + axisDot > atkAxisLenSq)
			{
				atkNumer = atkDenom;
			}
			else
			{
				atkNumer = -atkDotOffset + axisDot;
				atkDenom = atkAxisLenSq;
			}
		}
		// Numerators within SMALL_NUM of zero give 0, so a zero-length target axis yields t2 = 0
		// rather than 0/0.
		float t = (Mathf.Abs(atkNumer) < Hit.SMALL_NUM) ? 0f : (atkNumer / atkDenom);
		float t2 = (Mathf.Abs(tarNumer) < Hit.SMALL_NUM) ? 0f : (tarNumer / tarDenom);
		Vector3 a = rhs + t * vector - t2 * tarAxis;
		float d = atk.r + tar.r;
		if (a.sqrMagnitude > d * d)
		{
			return false;
		}
		// The hit point lies midway between the two closest points.
		posHit = tar.s + t2 * tarAxis + a * 0.5f;
		dirHit = a.normalized;
		return true;
	}

	public static bool IsHitSlashCapsule(Slash s, Capsule c, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		List<UnityEngine.Vector3> list = new List<UnityEngine.Vector3>();
		List<UnityEngine.Vector3> hitDirs = new List<UnityEngine.Vector3>();
		Vector3 a = Vector3.zero;
		Vector3 item = Vector3.up;
		if (Hit.IsHitSlashSphere(s, c, true, out a, out item))
		{
			list.Add(a);
			hitDirs.Add(item);
		}
		if (Hit.IsHitSlashSphere(s, c, false, out a, out item))
		{
			list.Add(a);
			hitDirs.Add(item);
		}
		if (Hit.IsHitSlashCylinder(s, c, out a, out item))
		{
			list.Add(a);
			hitDirs.Add(item);
		}
		if (list.Count == 0)
		{
			posHit = Vector3.zero;
			dirHit = Vector3.up;
			return false;
		}
		float nearestSqrDist = float.MaxValue;
		for (int i = 0; i < list.Count; i++)
		{
			float sqrMagnitude = (list[i] - s.p).sqrMagnitude;
			if (sqrMagnitude < nearestSqrDist)
			{
				nearestSqrDist = sqrMagnitude;
				a = list[i];
				item = hitDirs[i];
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
		float lowAngle;
		float highAngle;
		float d = 0f;
		Vector3 lhs = c.s - s.p;
		float axisDot = Vector3.Dot(s.u, c.u);
		Vector3 normalized = c.u.normalized;
		// Here the slash normal is nearly perpendicular to the capsule axis. The axis is left
		// unnormalized, so the threshold scales with capsule length. In this case the plane cuts
		// the cylinder along a strip parallel to the axis.
		if (Mathf.Abs(axisDot) < Hit.SMALL_NUM)
		{
			Vector3 vector = s.p - c.s;
			if (Vector3.Dot(s.dirF, vector) >= 0f)
			{
				return false;
			}
			// The vector a runs from the axis to the origin. Its part along s.u is the plane's
			// offset from the axis and must be below r. a4 is the surface point at that offset on
			// the origin's side; for example, r = 1 and an offset of 0.6 give a half-width f of
			// 0.8.
			Vector3 a = vector - Vector3.Dot(normalized, vector) * normalized;
			float planeOffset = Vector3.Dot(s.u, a);
			float planeDist = Mathf.Abs(planeOffset);
			if (planeDist >= c.r)
			{
				return false;
			}
			Vector3 a2 = a - planeOffset * s.u;
			Vector3 a3 = a - a2;
			float f = Mathf.Sqrt(c.r * c.r - planeDist * planeDist);
			Vector3 a4 = a2.normalized * f + a3.normalized * planeDist;
			Vector3 toSurface = -(a - a4);
			float magnitude = toSurface.magnitude;
			if (magnitude > s.dirF.magnitude)
			{
				return false;
			}
			Vector3 v = c.s + a4 - s.p;
			Vector3 spanEnd = v + c.u;
			// v and spanEnd reach from the origin to the strip at the capsule's two ends, swapped
			// so their signed angles around s.u run from low to high. A false result from
			// ClampAngleRange against ±a is a miss.
			if (Vector3.Dot(Vector3.Cross(c.u, s.u), s.dirF) < 0f)
			{
				Vector3 swapTemp = v;
				v = spanEnd;
				spanEnd = swapTemp;
			}
			lowAngle = Vector3.Angle(s.dirF, v);
			if (Vector3.Dot(Vector3.Cross(s.dirF, v), s.u) < 0f)
			{
				lowAngle = -lowAngle;
			}
			highAngle = Vector3.Angle(s.dirF, spanEnd);
			if (Vector3.Dot(Vector3.Cross(s.dirF, spanEnd), s.u) < 0f)
			{
				highAngle = -highAngle;
			}
			float angle = Vector3.Angle(s.dirF, s.dirL);
			if (!Any3D.ClampAngleRange(ref lowAngle, ref highAngle, -angle, angle))
			{
				return false;
			}
			toSurface.Normalize();
			// d stays 0 when the span straddles dirF; otherwise it is the bound nearer dirF.
			// Dividing the perpendicular distance by the cosine toward b gives the ray length to
			// the strip.
			if (lowAngle * highAngle > 0f)
			{
				d = ((lowAngle > 0f) ? lowAngle : highAngle);
			}
			Vector3 b = Quaternion.AngleAxis(d, s.u) * s.dirF;
			float hitDist = magnitude / Vector3.Dot(toSurface, b);
			posHit = s.p + b * hitDist;
			dirHit = (s.p - posHit).normalized;
			return true;
		}
		else
		{
			// Otherwise the work is done in the cross-section across the axis. b2 is the foot of
			// the perpendicular from the origin to the axis line, and the body is a circle of
			// radius r around it.
			float planeNumer = -Vector3.Dot(s.u, lhs);
			Vector3 b2 = c.s + normalized * Vector3.Dot(normalized, s.p - c.s);
			Vector3 toAxisFoot = b2 - s.p;
			float axisDist = toAxisFoot.magnitude;
			// The span half-width is 2·asin(r / (2·distance)) in degrees; r = 1 at distance 2
			// gives about 29.
			float coverMaxAngle = Mathf.Asin(c.r * 0.5f / toAxisFoot.magnitude) * 57.29578f * 2f;
			float coverMinAngle = -coverMaxAngle;
			Vector3 leftEdgeFlat = s.dirL - normalized * Vector3.Dot(normalized, s.dirL);
			Vector3 rightEdgeFlat = s.dirR - normalized * Vector3.Dot(normalized, s.dirR);
			// The edges are flattened into the cross-section and swapped when the axis opposes
			// s.u, so their signed angles about the axis keep their order.
			if (Vector3.Dot(c.u, s.u) < 0f)
			{
				Vector3 swapTemp = leftEdgeFlat;
				leftEdgeFlat = rightEdgeFlat;
				rightEdgeFlat = swapTemp;
			}
			// From inside the cylinder, the aim is the flattened forward direction. From outside,
			// it is the forward angle when that lies between the edges, otherwise the edge it
			// passed.
			bool insideCylinder = axisDist < c.r;
			if (insideCylinder)
			{
				Vector3 a5 = -s.dirF - normalized * Vector3.Dot(normalized, -s.dirF);
				d = Vector3.Angle(toAxisFoot, -a5);
				if (Vector3.Dot(normalized, Vector3.Cross(toAxisFoot, -a5)) < 0f)
				{
					d = -d;
				}
			}
			else
			{
				lowAngle = Vector3.Angle(toAxisFoot, leftEdgeFlat);
				if (Vector3.Dot(normalized, Vector3.Cross(toAxisFoot, leftEdgeFlat)) < 0f)
				{
					lowAngle = -lowAngle;
				}
				highAngle = Vector3.Angle(toAxisFoot, rightEdgeFlat);
				if (Vector3.Dot(normalized, Vector3.Cross(toAxisFoot, rightEdgeFlat)) < 0f)
				{
					highAngle = -highAngle;
				}
				if (!Any3D.ClampAngleRange(ref coverMinAngle, ref coverMaxAngle, lowAngle, highAngle))
				{
					return false;
				}
				Vector3 a6 = s.dirF - normalized * Vector3.Dot(normalized, s.dirF);
				float forwardAngle = Vector3.Angle(toAxisFoot, a6);
				if (Vector3.Dot(normalized, Vector3.Cross(toAxisFoot, a6)) < 0f)
				{
					forwardAngle = -forwardAngle;
				}
				if (Any3D.LEqualAngle(lowAngle, forwardAngle) && Any3D.GEqualAngle(highAngle, forwardAngle))
				{
					d = forwardAngle;
				}
				else if (Any3D.GreaterAngle(forwardAngle, highAngle))
				{
					d = highAngle;
				}
				else
				{
					d = lowAngle;
				}
			}
			// This solves the triangle formed by the origin, the axis point and the surface point.
			// Aiming d off the line to the axis meets the circle asin(distance·sin d / r) − d
			// degrees round from the point facing the origin, so d = 0 gives that facing point.
			// Clamping the ratio to 0..1 keeps Acos defined.
			Vector3 v2 = -toAxisFoot.normalized * c.r;
			float d2 = Mathf.Abs(d);
			float sinRatio = Mathf.Sin(d2 * 0.017453292f);
			sinRatio = Mathf.Clamp(axisDist * sinRatio / c.r, 0f, 1f);
			d2 = 90f - d2 - Mathf.Acos(sinRatio) * 57.29578f;
			if (d > 0f)
			{
				d2 = -d2;
			}
			posHit = b2 + Quaternion.AngleAxis(d2, normalized) * v2;
			axisDot = Vector3.Dot(s.u, normalized);
			lhs = posHit - s.p;
			planeNumer = -Vector3.Dot(s.u, lhs);
			if (Mathf.Abs(axisDot) < Hit.SMALL_NUM)
			{
				GameDebug.LogError("Something Wrong!!");
				return false;
			}
			// The point slides along the axis into the slash plane, and must then be within reach
			// and between the capsule's ends.
			float d3 = planeNumer / axisDot;
			posHit += d3 * normalized;
			if (Vector3.Distance(posHit, s.p) > s.d)
			{
				return false;
			}
			if (Vector3.Dot(c.u, posHit - c.s) < 0f || Vector3.Dot(-c.u, posHit - c.e) < 0f)
			{
				return false;
			}
			dirHit = (s.p - posHit).normalized;
			// From inside, the direction is reversed to point away from the origin.
			if (insideCylinder)
			{
				dirHit = -dirHit;
			}
			return true;
		}
	}

	/// <summary>
	/// Tests the end sphere at s when isBottom, otherwise at e. A hit counts only on the half
	/// beyond the cylinder, which the final dot product with lhs checks.
	/// </summary>
	public static bool IsHitSlashSphere(Slash s, Capsule c, bool isBottom, out UnityEngine.Vector3 posHit, out UnityEngine.Vector3 dirHit)
	{
		posHit = Vector3.zero;
		dirHit = Vector3.up;
		Vector3 vector = isBottom ? c.s : c.e;
		Vector3 lhs = isBottom ? c.u : (-c.u);
		Vector3 lhs2 = vector - s.p;
		float magnitude = lhs2.magnitude;
		// With the origin inside the sphere, the hit is where the ray backward along −dirF leaves
		// it: the projection onto that ray plus the half-chord.
		if (magnitude < c.r)
		{
			dirHit = -s.dirF.normalized;
			float projLen = Vector3.Dot(dirHit, lhs2);
			Vector3 a = s.p + projLen * dirHit;
			float distToCenter = Vector3.Distance(a, vector);
			float d = Mathf.Sqrt(c.r * c.r - distToCenter * distToCenter);
			float d2 = d + projLen;
			posHit = s.p + dirHit * d2;
			return Vector3.Dot(posHit - vector, lhs) <= 0f;
		}
		// Otherwise the slash plane cuts the sphere in a circle at a2 with radius d3, and the
		// cylinder's aim-and-triangle method is run about b, the plane normal turned to match s.u.
		// For example, r = 1 with the plane 0.6 from the centre gives d3 = 0.8.
		Vector3 b = s.u * Vector3.Dot(s.u, s.p - vector);
		Vector3 a2 = vector + b;
		lhs2 = a2 - s.p;
		float centerDist = lhs2.magnitude;
		// Misses early when the reach is shorter than centerDist − r.
		if (s.d < centerDist - c.r)
		{
			return false;
		}
		float planeDist = b.magnitude;
		b.Normalize();
		if (Vector3.Dot(s.u, b) < 0f)
		{
			b = -b;
		}
		if (planeDist >= c.r)
		{
			return false;
		}
		float d3 = Mathf.Sqrt(c.r * c.r - planeDist * planeDist);
		float coverMaxAngle = Mathf.Asin(d3 * 0.5f / lhs2.magnitude) * 57.29578f * 2f;
		float coverMinAngle = -coverMaxAngle;
		float leftAngle = Vector3.Angle(lhs2, s.dirL);
		if (Vector3.Dot(s.u, Vector3.Cross(lhs2, s.dirL)) < 0f)
		{
			leftAngle = -leftAngle;
		}
		float rightAngle = Vector3.Angle(lhs2, s.dirR);
		if (Vector3.Dot(s.u, Vector3.Cross(lhs2, s.dirR)) < 0f)
		{
			rightAngle = -rightAngle;
		}
		if (!Any3D.ClampAngleRange(ref coverMinAngle, ref coverMaxAngle, leftAngle, rightAngle))
		{
			return false;
		}
		float forwardAngle = Vector3.Angle(lhs2, s.dirF);
		if (Vector3.Dot(s.u, Vector3.Cross(lhs2, s.dirF)) < 0f)
		{
			forwardAngle = -forwardAngle;
		}
		float d4;
		if (Any3D.LEqualAngle(leftAngle, forwardAngle) && Any3D.GEqualAngle(rightAngle, forwardAngle))
		{
			d4 = forwardAngle;
		}
		else if (Any3D.GreaterAngle(forwardAngle, rightAngle))
		{
			d4 = rightAngle;
		}
		else
		{
			d4 = leftAngle;
		}
		Vector3 b2 = -lhs2.normalized * d3;
		float rotAngle = Mathf.Abs(d4);
		float sinRatio = Mathf.Sin(rotAngle * 0.017453292f);
		sinRatio = Mathf.Clamp(centerDist * sinRatio / d3, 0f, 1f);
		rotAngle = 90f - rotAngle - Mathf.Acos(sinRatio) * 57.29578f;
		if (d4 > 0f)
		{
			rotAngle = -rotAngle;
		}
		posHit = a2 + Quaternion.AngleAxis(rotAngle, b) * b2;
		if (Vector3.Distance(posHit, s.p) > s.d)
		{
			return false;
		}
		dirHit = (s.p - posHit).normalized;
		return Vector3.Dot(lhs, posHit - vector) <= 0f;
	}

	public static bool IsHitObstacle(UnityEngine.Vector2 s, float r, Capsule c)
	{
		bool result = false;
		// Only the capsule start is used, flattened to XZ; touching means the centre distance is
		// strictly below the summed radii.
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
		single.Add(posE * 3f);
		single.Unlock();
	}

	public static int incBuff = -1;

	public static bool isRange = true;

	public static bool isSlash = true;

	private static float SMALL_NUM = 0.0001f;

	public static Capsule capsuleAtk;

	public static Slash slashAtk;
}
