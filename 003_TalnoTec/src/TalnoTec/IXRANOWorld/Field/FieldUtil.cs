/*
 * Provides geometry helpers for moving on a field: Catmull-Rom splines over a closed loop of road
 * points, grid lookups for a cell index or an interpolated height, and road queries built on both.
 * The road queries map a grid cell to a road index through read_ref and adjust it with the
 * per-zone ranges in idx_zone. The Preset methods store spline coefficients in static fields that
 * every FromPreset call reads, so a preset must come before the evaluations that depend on it, and
 * any later preset replaces it.
 */
using CoreMath;
using EngineCore;
using System;


namespace TalnoTec.IXRANOWorld.Field
{
	public class FieldUtil
	{
		private static GVector2 preset_catmull2_c1;

		private static GVector2 preset_catmull2_c2;

		private static GVector2 preset_catmull2_c3;

		private static GVector2 preset_catmull2_c4;

		private static GVector3 preset_catmull3_c1;

		private static GVector3 preset_catmull3_c2;

		private static GVector3 preset_catmull3_c3;

		private static GVector3 preset_catmull3_c4;

		private static GVector3[] NOR = new GVector3[]
		{
			new GVector3(-0.05f, -0.05f,0),
			new GVector3(0.05f, -0.05f,0),
			new GVector3(-0.05f, 0.05f,0),
			new GVector3(0.05f, 0.05f,0)
		};

		private static int[] TR = new int[]
		{
			0,
			1,
			2,
			2,
			1,
			3
		};

		private static GVector2[] UV = new GVector2[]
		{
			new GVector2(0f, 1f),
			new GVector2(1f, 1f),
			new GVector2(0f, 0f),
			new GVector2(1f, 0f)
		};

		private static GVector3[] VB = new GVector3[]
		{
			GVector3.zero,
			GVector3.zero,
			GVector3.zero,
			GVector3.zero
		};

		private static float maxRedius = 3.40282347E+38f;

		/// <summary>
		/// Computes a uniform Catmull-Rom segment from v1 at rate 0 to v2 at rate 1, with v0 and v3
		/// shaping only the tangents, and evaluates it in Horner form. For the points 0, 1, 2, 3 on
		/// a line, rate 0.5 gives 1.5.
		/// </summary>
		public static GVector2 Catmull2(GVector2 v0, GVector2 v1, GVector2 v2, GVector2 v3, float rate)
		{
			GVector2 a = 1f * v1;
			GVector2 b = -0.5f * v0 + 0.5f * v2;
			GVector2 c = 1f * v0 + -2.5f * v1 + 2f * v2 + -0.5f * v3;
			GVector2 d = -0.5f * v0 + 1.5f * v1 + -1.5f * v2 + 0.5f * v3;
			return ((d * rate + c) * rate + b) * rate + a;
		}

		/// <summary>
		/// Evaluates the coefficients stored by the latest PresetCatmull2, so one segment can be
		/// sampled many times cheaply.
		/// </summary>
		public static GVector2 Catmull2FromPreset(float rate)
		{
			return ((FieldUtil.preset_catmull2_c4 * rate + FieldUtil.preset_catmull2_c3) * rate + FieldUtil.preset_catmull2_c2) * rate + FieldUtil.preset_catmull2_c1;
		}

		public static GVector3 Catmull3(GVector3 v0, GVector3 v1, GVector3 v2, GVector3 v3, float rate)
		{
			GVector3 a = 1f * v1;
			GVector3 b = -0.5f * v0 + 0.5f * v2;
			GVector3 c = 1f * v0 + -2.5f * v1 + 2f * v2 + -0.5f * v3;
			GVector3 d = -0.5f * v0 + 1.5f * v1 + -1.5f * v2 + 0.5f * v3;
			return ((d * rate + c) * rate + b) * rate + a;
		}

		public static GVector3 Catmull3FromPreset(float rate)
		{
			return ((FieldUtil.preset_catmull3_c4 * rate + FieldUtil.preset_catmull3_c3) * rate + FieldUtil.preset_catmull3_c2) * rate + FieldUtil.preset_catmull3_c1;
		}

		/// <summary>
		/// Returns the squared distance. The projection is clamped to the segment: for pt (3,1) on
		/// (0,0)-(2,0), t 1.5 becomes 1, the closest point is (2,0), and the result is 2.
		/// </summary>
		public static float DistancePointToSegment(GVector2 pt, GVector2 l0, GVector2 l1)
		{
			GVector2 seg = l1 - l0;
			float lenSq = seg.x * seg.x + seg.y * seg.y;
			float t = ((pt.x - l0.x) * seg.x + (pt.y - l0.y) * seg.y) / lenSq;
			if (t > 1f)
			{
				t = 1f;
			}
			else if (t < 0f)
			{
				t = 0f;
			}
			GVector2 closest = l0 + t * seg;
			GVector2 diff = closest - pt;
			return diff.x * diff.x + diff.y * diff.y;
		}

		public static void PresetCatmull2(GVector2 v0, GVector2 v1, GVector2 v2, GVector2 v3)
		{
			FieldUtil.preset_catmull2_c1 = 1f * v1;
			FieldUtil.preset_catmull2_c2 = -0.5f * v0 + 0.5f * v2;
			FieldUtil.preset_catmull2_c3 = 1f * v0 + -2.5f * v1 + 2f * v2 + -0.5f * v3;
			FieldUtil.preset_catmull2_c4 = -0.5f * v0 + 1.5f * v1 + -1.5f * v2 + 0.5f * v3;
		}

		public static void PresetCatmull3(GVector3 v0, GVector3 v1, GVector3 v2, GVector3 v3)
		{
			FieldUtil.preset_catmull3_c1 = 1f * v1;
			FieldUtil.preset_catmull3_c2 = -0.5f * v0 + 0.5f * v2;
			FieldUtil.preset_catmull3_c3 = 1f * v0 + -2.5f * v1 + 2f * v2 + -0.5f * v3;
			FieldUtil.preset_catmull3_c4 = -0.5f * v0 + 1.5f * v1 + -1.5f * v2 + 0.5f * v3;
		}

		/// <summary>
		/// Steps idx by add around the loop, wrapping once. It then moves idx out of the open index
		/// ranges of the zone. idx_zone holds four entries per zone, two start/end pairs, and a
		/// negative start means the pair is absent. The second pair is checked only when the first
		/// exists and does not contain idx.
		/// </summary>
		public static int _idx_by_zone(GVector2[] roads, int[] idx_zone, int zone, int idx, int add)
		{
			if (add != 0)
			{
				idx += add;
				if (idx < 0)
				{
					idx += roads.Length;
				}
				else if (idx >= roads.Length)
				{
					idx -= roads.Length;
				}
			}
			if (zone < 0)
			{
				return idx;
			}
			int baseIdx = zone * 4;
			if (idx_zone[baseIdx] >= 0)
			{
				int start = idx_zone[baseIdx];
				int end = idx_zone[baseIdx + 1];
				// A range whose end is below its start wraps past the loop end and is unrolled
				// here. With 10 roads, the range 8..2 becomes 8..12, and index 1 becomes 11.
				if (end < start)
				{
					if (idx < end)
					{
						idx += roads.Length;
					}
					end += roads.Length;
				}
				if (start < idx && idx < end)
				{
					if (add == 0)
					{
						// With no step, an inside index snaps to the nearer endpoint, and ties go
						// to end: 11 in 8..12 becomes 12, which wraps to 2. With a step, the index
						// jumps to the endpoint in the direction of the step.
						idx = ((idx - start < end - idx) ? start : end);
						if (idx >= roads.Length)
						{
							idx -= roads.Length;
						}
					}
					else
					{
						idx = ((add > 0) ? idx_zone[baseIdx + 1] : start);
					}
				}
				else if (idx_zone[baseIdx + 2] >= 0)
				{
					start = idx_zone[baseIdx + 2];
					end = idx_zone[baseIdx + 3];
					if (end < start)
					{
						if (idx < end)
						{
							idx += roads.Length;
						}
						end += roads.Length;
					}
					if (start < idx && idx < end)
					{
						if (add == 0)
						{
							idx = ((idx - start < end - idx) ? start : end);
							if (idx >= roads.Length)
							{
								idx -= roads.Length;
							}
						}
						else
						{
							idx = ((add > 0) ? idx_zone[baseIdx + 3] : start);
						}
					}
				}
			}
			return idx;
		}

		/// <summary>
		/// Scales the position by PART_IV, rounds it to a cell (Math.Round sends halves to even)
		/// and clamps it into the grid. Example: PART_IV 0.5, x 3.2, y 7 and sizeX 10 give cell
		/// (2,4), index 42.
		/// </summary>
		public static int POS2IDX_CLAMP(float PART_IV, int sizeX, int sizeY, float x, float y)
		{
			int ix = (int)Mathf.Clamp((float)Math.Round((double)(x * PART_IV)), 0f, (float)(sizeX - 1));
			int iy = (int)Mathf.Clamp((float)Math.Round((double)(y * PART_IV)), 0f, (float)(sizeY - 1));
			return iy * sizeX + ix;
		}

		public static bool CheckAtRoad(GVector2[] roads, int[] idx_zone, int[] read_ref, float PART_IV, int sizeX, int sizeY, int zone, GVector2 posNow, float radius, out GVector2 pushTo)
		{
			pushTo = GVector2.zero;
			int cell = FieldUtil.POS2IDX_CLAMP(PART_IV, sizeX, sizeY, posNow.x, posNow.y);
			if (cell < 0 || cell >= read_ref.Length)
			{
				return false;
			}
			int cur = FieldUtil._idx_by_zone(roads, idx_zone, zone, read_ref[cell], 0);
			int prev = FieldUtil._idx_by_zone(roads, idx_zone, zone, cur, -1);
			int next = FieldUtil._idx_by_zone(roads, idx_zone, zone, cur, 1);
			int next2 = FieldUtil._idx_by_zone(roads, idx_zone, zone, next, 1);
			GVector2 toPos = (posNow - roads[cur]).normalized;
			GVector2 dir = (roads[next] - roads[cur]).normalized;
			GVector2 toPrev = (roads[prev] - roads[cur]).normalized;
			// When the position leans toward prev rather than next, the window shifts back one
			// point so the fitted segment runs from prev to cur.
			if (GVector2.Dot(toPos, dir) < GVector2.Dot(toPos, toPrev))
			{
				next2 = next;
				next = cur;
				cur = prev;
				prev = FieldUtil._idx_by_zone(roads, idx_zone, zone, cur, -1);
			}
			FieldUtil.PresetCatmull2(roads[prev], roads[cur], roads[next], roads[next2]);
			float lo = 0f;
			float hi = 1f;
			// Each pass compares the curve at the two quarter points and keeps the half nearer
			// posNow, so 12 passes shrink the interval to 1/4096.
			for (int i = 0; i < 12; i++)
			{
				float step = (hi - lo) * 0.25f;
				float distLo = GVector2.Distance(posNow, FieldUtil.Catmull2FromPreset(lo + step));
				float distHi = GVector2.Distance(posNow, FieldUtil.Catmull2FromPreset(hi - step));
				if (distLo < distHi)
				{
					hi += (lo - hi) * 0.5f;
				}
				else
				{
					lo += (hi - lo) * 0.5f;
				}
			}
			GVector2 nearest = FieldUtil.Catmull2FromPreset((lo + hi) * 0.5f);
			dir = FieldUtil.Catmull2FromPreset(hi) - FieldUtil.Catmull2FromPreset(lo);
			// Crossing up with (dx,0,dy) gives (dy,0,-dx), so the tangent (1,0) yields the normal
			// (0,-1).
			GVector3 normal3 = GVector3.Cross(GVector3.up, new GVector3(dir.x, 0f, dir.y));
			dir.x = normal3.x;
			dir.y = normal3.z;
			dir.Normalize();
			float side = GVector2.Dot(dir, posNow - nearest);
			// side is the signed distance along the normal. Any value below radius, the far side
			// included, is pushed by radius - side: radius 1 and side 0.3 give 0.7.
			if (side < radius)
			{
				pushTo = dir * (radius - side);
				return true;
			}
			pushTo = GVector2.zero;
			return false;
		}

		/// <summary>
		/// Interpolates bilinearly over a row-major vertex grid. The cell index is floored and
		/// clamped, the fractions are clamped to 0..1, and the last column or row skips the missing
		/// neighbour. With PART_IV 1, x 0.25 and row heights 0 and 4, the result is 1.
		/// </summary>
		public static float GetHeight(float PART_IV, GVector3[] vertices, int sizeX, int sizeY, float x, float y)
		{
			float fx = x * PART_IV;
			float fy = y * PART_IV;
			int ix = (int)Mathf.Clamp((float)((int)Math.Floor((double)fx)), 0f, (float)(sizeX - 1));
			int iy = (int)Mathf.Clamp((float)((int)Math.Floor((double)fy)), 0f, (float)(sizeY - 1));
			float tx = Mathf.Clamp(fx - (float)ix, 0f, 1f);
			float ty = Mathf.Clamp(fy - (float)iy, 0f, 1f);
			int index = iy * sizeX + ix;
			float h = (vertices[index]).y;
			if (ix < sizeX - 1)
			{
				h = h * (1f - tx) + (vertices[index + 1]).y * tx;
			}
			if (iy < sizeY - 1)
			{
				index = (iy + 1) * sizeX + ix;
				float h2 = (vertices[index]).y;
				if (ix < sizeX - 1)
				{
					h2 = h2 * (1f - tx) + (vertices[index + 1]).y * tx;
				}
				h = h * (1f - ty) + h2 * ty;
			}
			return h;
		}

		/// <summary>
		/// Returns true for a zone with no first range. Otherwise the position must lie on the
		/// middle's side of both spline ends, and it must have a non-negative side value in
		/// CheckAtRoad with radius 0.
		/// </summary>
		public static bool CrossAtRoad(int[] idx_zone, GVector2[] roads, int[] read_ref, float PART_IV, int sizeX, int sizeY, int zone, GVector2 posNow)
		{
			int baseIdx = zone * 4;
			int start = idx_zone[baseIdx];
			if (start == -1)
			{
				return true;
			}
			int prev = FieldUtil._idx_by_zone(roads, idx_zone, zone, start, -1);
			// Stepping +1 from a range start lands inside the range, so the range end comes back
			// whenever the range spans more than one step.
			int next = FieldUtil._idx_by_zone(roads, idx_zone, zone, start, 1);
			int next2 = FieldUtil._idx_by_zone(roads, idx_zone, zone, next, 1);
			GVector2 mid = FieldUtil.Catmull2(roads[prev], roads[start], roads[next], roads[next2], 0.5f);
			GVector2 toPos = posNow - roads[start];
			GVector2 toMid = (mid - roads[start]).normalized;
			if (GVector2.Dot(toMid, toPos) < 0f)
			{
				return false;
			}
			toPos = posNow - roads[next];
			toMid = (mid - roads[next]).normalized;
			if (GVector2.Dot(toMid, toPos) < 0f)
			{
				return false;
			}
			GVector2 pushTo;
			return !FieldUtil.CheckAtRoad(roads, idx_zone, read_ref, PART_IV, sizeX, sizeY, zone, posNow, 0f, out pushTo);
		}

		/// <summary>
		/// Redirects the straight path from pos to final around the road loop. It finds the nearest
		/// road segment that crosses the ray. If the road comes before final, it walks the splines
		/// both ways to where the road turns back as seen from pos, then aims one unit off the
		/// turning point nearest final.
		/// </summary>
		public static GVector2 GetPointToFinal(GVector2[] roads, GVector2 pos, GVector2 final, float radius)
		{
			GVector2 dir = final - pos;
			float dist = dir.magnitude;
			dir.Normalize();
			GVector3 dir3 = new GVector3(dir.x, 0f, dir.y);
			int bestRoad = -1;
			float bestSq = 3.40282347E+38f;
			for (int i = 0; i < roads.Length; i++)
			{
				GVector2 segEnd = roads[FieldUtil._idx_road(roads, i + 1)] - pos;
				GVector2 segStart = roads[i] - pos;
				// The y of each cross product gives the side of the ray. A segment qualifies when
				// its start and end lie on opposite sides in this order and neither lies more than
				// 0.5 units behind pos.
				bool endLeft = GVector3.Cross(dir3, new GVector3(segEnd.x, 0f, segEnd.y)).y > 0f;
				bool startLeft = GVector3.Cross(dir3, new GVector3(segStart.x, 0f, segStart.y)).y > 0f;
				if (endLeft && !startLeft)
				{
					if (GVector2.Dot(dir, segEnd) >= -0.5 && GVector2.Dot(dir, segStart) >= -0.5)
					{
						float sqrMagnitude = (segEnd + segStart).sqrMagnitude;
						if (sqrMagnitude < bestSq)
						{
							bestSq = sqrMagnitude;
							bestRoad = i;
						}
					}
				}
			}
			if (bestRoad == -1)
			{
				return final;
			}
			FieldUtil.PresetCatmullRoad(roads, bestRoad);
			float bestRate = 0f;
			float bestDot = -1f;
			float bestDist = 0f;
			// Samples rates 0 to 0.95 and keeps the point most aligned with dir. If that point
			// lies beyond final, the road is not in the way.
			for (int j = 0; j < 20; j++)
			{
				float rate = (float)j * 0.05f;
				GVector2 point = FieldUtil.Catmull2FromPreset(rate);
				float dot = GVector2.Dot(dir, (point - pos).normalized);
				if (bestDot < dot)
				{
					bestDot = dot;
					bestRate = rate;
					bestDist = (point - pos).magnitude;
				}
			}
			if (bestDist > dist)
			{
				return final;
			}
			GVector2 toEnd = roads[FieldUtil._idx_road(roads, bestRoad + 1)] - pos;
			GVector2 toStart = roads[bestRoad] - pos;
			bool clockwise = GVector3.Cross(new GVector3(toStart.x, 0f, toStart.y), new GVector3(toEnd.x, 0f, toEnd.y)).y > 0f;
			int hitRoad = -1;
			float hitRate = 0f;
			float hitSq = 3.40282347E+38f;
			GVector2 hitPoint = GVector2.zero;
			GVector3 startDir = GVector3.zero;
			// Pass 0 walks forward and pass 1 walks backward. A walk stops on a sample more than
			// 120 degrees from the start direction, or where the sweep order of consecutive
			// samples reverses, and it records that sample if it is nearer final than the other
			// pass's sample.
			for (int k = 0; k < 2; k++)
			{
				int road = bestRoad;
				int stopRoad = (k == 0) ? FieldUtil._idx_road(roads, road - 1) : FieldUtil._idx_road(roads, road + 1);
				bool wantSide = (k == 0) ? (!clockwise) : clockwise;
				FieldUtil.PresetCatmullRoad(roads, road);
				if (k == 0)
				{
					startDir = Catmull2FromPreset(bestRate) - pos;
					startDir.z = startDir.y;
					startDir.y = 0f;
					startDir.Normalize();
				}
				bool first = true;
				float t = bestRate;
				GVector2 prev = GVector2.zero;
				while (road != stopRoad)
				{
					GVector2 pt = Catmull2FromPreset(t);
					if (first)
					{
						first = false;
					}
					else
					{
						toEnd = pt - pos;
						toStart = prev - pos;
						bool side = GVector3.Cross(new GVector3(toStart.x, 0f, toStart.y), new GVector3(toEnd.x, 0f, toEnd.y)).y > 0f;
						if (GVector2.Dot(new GVector2(startDir.x, startDir.z), (pt - pos).normalized) < -0.5f)
						{
							break;
						}
						if (side == wantSide)
						{
							float sq = (pt - final).sqrMagnitude;
							if (sq < hitSq)
							{
								hitRoad = road;
								hitRate = t;
								hitSq = sq;
								hitPoint = pt;
							}
							break;
						}
					}
					prev = pt;
					if (k == 0)
					{
						t += 0.05f;
						if (t >= 1f)
						{
							road = FieldUtil._idx_road(roads, road + 1);
							FieldUtil.PresetCatmullRoad(roads, road);
							t -= 1f;
						}
					}
					else
					{
						t -= 0.05f;
						if (t < 0f)
						{
							road = FieldUtil._idx_road(roads, road - 1);
							FieldUtil.PresetCatmullRoad(roads, road);
							t += 1f;
						}
					}
				}
			}
			if (hitRoad > -1)
			{
				float rateLo = Mathf.Max(0f, hitRate - 0.025f);
				float rateHi = Mathf.Min(1f, hitRate + 0.025f);
				FieldUtil.PresetCatmullRoad(roads, hitRoad);
				toStart = Catmull2FromPreset(rateHi) - Catmull2FromPreset(rateLo);
				// The cross product with down gives the unit vector (dy,0,-dx), which is the
				// CheckAtRoad normal, so the new target sits one unit from the hit point along it.
				GVector3 offset = GVector3.Cross(new GVector3(toStart.x, 0f, toStart.y), GVector3.down).normalized;
				final = hitPoint + new GVector2(offset.x, offset.z);
			}
			return final;
		}

		public static void PresetCatmullRoad(GVector2[] roads, int idx)
		{
			FieldUtil.PresetCatmull2(roads[FieldUtil._idx_road(roads, idx - 1)], roads[FieldUtil._idx_road(roads, idx)], roads[FieldUtil._idx_road(roads, idx + 1)], roads[FieldUtil._idx_road(roads, idx + 2)]);
		}

		/// <summary>
		/// Wraps by one loop length only: with 10 roads, -1 gives 9 and 10 gives 0.
		/// </summary>
		private static int _idx_road(GVector2[] roads, int idx)
		{
			if (idx < 0)
			{
				return idx + roads.Length;
			}
			if (idx > roads.Length - 1)
			{
				return idx - roads.Length;
			}
			return idx;
		}

		/// <summary>
		/// Holds the Catmull-Rom coefficients used above, with row 1 the constant term through row
		/// 4 the cubic term, and columns weighting v0 to v3.
		/// </summary>
		public static class Constants
		{
			public const float M11 = 0f;

			public const float M12 = 1f;

			public const float M13 = 0f;

			public const float M14 = 0f;

			public const float M21 = -0.5f;

			public const float M22 = 0f;

			public const float M23 = 0.5f;

			public const float M24 = 0f;

			public const float M31 = 1f;

			public const float M32 = -2.5f;

			public const float M33 = 2f;

			public const float M34 = -0.5f;

			public const float M41 = -0.5f;

			public const float M42 = 1.5f;

			public const float M43 = -1.5f;

			public const float M44 = 0.5f;
		}
	}
}
