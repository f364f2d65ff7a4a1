/*
 * Static geometry helpers for the field, built on Catmull-Rom curves through four control points
 * on a closed road loop. Curves are evaluated either directly or from coefficients stored by
 * PresetCatmull2/3. Those stored coefficients are one static set, so CheckAtRoad, GetPointToFinal
 * and PresetCatmullRoad each overwrite what the previous caller left. idx_zone holds four ints per
 * zone, two index ranges with a negative start meaning unused, and _idx_by_zone keeps indices out
 * of them. Around these sit grid lookups, bilinear heights, pushing a walker off one side of the
 * road or out of obstacle capsules, and choosing a detour point.
 */
using UnityEngine;
using System;

public partial class FieldUtil {

  /// <summary>
  /// Catmull-Rom basis with tension 0.5. The curve is c1 + c2·t + c3·t² + c4·t³ with c1 = v1, so it
  /// passes v1 at t = 0. Summing all four rows cancels v0, v1 and v3 and leaves v2 at t = 1.
  /// </summary>
  public static class Constants {
    public const float M11 = 0, M12 = 1, M13 =    0, M14 =    0;
    public const float M21 = -0.5f, M22 = 0, M23 = 0.5f, M24 = 0;
    public const float M31 = 1, M32 = -2.5f, M33 = 2, M34 = -0.5f;
    public const float M41 = -0.5f, M42 = 1.5f, M43 = -1.5f, M44 = 0.5f;
  }

  /// <summary>
  /// Written by PresetCatmull2/3 and read by the FromPreset methods; they stay zero until the first
  /// preset call.
  /// </summary>
  static Vector2 preset_catmull2_c1;
  static Vector2 preset_catmull2_c2;
  static Vector2 preset_catmull2_c3;
  static Vector2 preset_catmull2_c4;
  static Vector3 preset_catmull3_c1;
  static Vector3 preset_catmull3_c2;
  static Vector3 preset_catmull3_c3;
  static Vector3 preset_catmull3_c4;
  
  /// <summary>
  /// Builds the same coefficients PresetCatmull2 stores, then evaluates by Horner's rule, ((c4·t +
  /// c3)·t + c2)·t + c1.
  /// </summary>
  public static Vector2 Catmull2(Vector2 v0, Vector2 v1, Vector2 v2, Vector2 v3, float rate) {
    var c1 = (Constants.M12 * v1);
    var c2 = (Constants.M21 * v0 + Constants.M23 * v2);
    var c3 = (Constants.M31 * v0 + Constants.M32 * v1 + Constants.M33 * v2 + Constants.M34 * v3);
    var c4 = (Constants.M41 * v0 + Constants.M42 * v1 + Constants.M43 * v2 + Constants.M44 * v3);
    
    return ((c4 * rate + c3) * rate + c2) * rate + c1;
  }

  /// <summary>
  /// Valid only after PresetCatmull2; lets a search sample many rates on one segment without
  /// rebuilding coefficients.
  /// </summary>
  public static Vector2 Catmull2FromPreset(float rate) {
    return ((preset_catmull2_c4 * rate + preset_catmull2_c3) * rate + preset_catmull2_c2) * rate + preset_catmull2_c1;
  }

  public static Vector3 Catmull3(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float rate) {
    var c1 = (Constants.M12 * v1);
    var c2 = (Constants.M21 * v0 + Constants.M23 * v2);
    var c3 = (Constants.M31 * v0 + Constants.M32 * v1 + Constants.M33 * v2 + Constants.M34 * v3);
    var c4 = (Constants.M41 * v0 + Constants.M42 * v1 + Constants.M43 * v2 + Constants.M44 * v3);
    
    return ((c4 * rate + c3) * rate + c2) * rate + c1;
  }

  public static Vector3 Catmull3FromPreset(float rate) {
    return ((preset_catmull3_c4 * rate + preset_catmull3_c3) * rate + preset_catmull3_c2) * rate + preset_catmull3_c1;
  }
  
  // l0: segment의 처음, l1: 마지막
  public static float DistancePointToSegment(Vector2 pt, Vector2 l0, Vector2 l1) {
    // Returns the squared distance. t is clamped to the segment: l0 (0,0), l1 (2,0), pt (3,1)
    // gives t = 1.5 → 1, closest point (2,0), result 2.
    var lineVec = l1 - l0;
    var sqrLen_Line = lineVec.x * lineVec.x + lineVec.y * lineVec.y;
    float t = ((pt.x - l0.x) * lineVec.x + (pt.y - l0.y) * lineVec.y) / sqrLen_Line;
    if(t > 1) t = 1;
    else if(t < 0) t = 0;

    var closestPoint = l0 + t * lineVec;

    var vLen = closestPoint - pt;
    float dist = vLen.x * vLen.x + vLen.y * vLen.y;
    return dist;
  }

  /// <summary>
  /// All four vertices sit at the origin; the ±0.05 corner offsets are carried in the normals
  /// instead.
  /// </summary>
  static UnityEngine.Vector3[] NOR = new UnityEngine.Vector3[4] {
    new Vector3(-0.05f, -0.05f, 0),
    new Vector3(0.05f, -0.05f, 0),
    new Vector3(-0.05f, 0.05f, 0),
    new Vector3(0.05f, 0.05f, 0),
  };
  static int[] TR = new int[6] { 0, 1, 2, 2, 1, 3 };
  static Vector2[] UV = new Vector2[4] {
    new Vector2(0, 1),
    new Vector2(1, 1),
    new Vector2(0, 0),
    new Vector2(1, 0),
  };
  static Vector3[] VB = new Vector3[4] {
    Vector3.zero,
    Vector3.zero,
    Vector3.zero,
    Vector3.zero,
  };
  static Mesh mesh = null;
  
  /// <summary>
  /// Built once and cached; every caller receives the same Mesh object, so changing it changes
  /// every marker using it.
  /// </summary>
  public static Mesh MakeBillboardMesh() {
    if(mesh != null) return mesh;
    mesh = new Mesh();

    mesh.vertices = VB;
    mesh.normals = NOR;
    mesh.uv = UV;
    mesh.triangles = TR;

    mesh.RecalculateBounds();
    mesh.name = "Point";
    return mesh;
  }
  
  public static void PresetCatmull2(Vector2 v0, Vector2 v1, Vector2 v2, Vector2 v3) {
    preset_catmull2_c1 = (Constants.M12 * v1);
    preset_catmull2_c2 = (Constants.M21 * v0 + Constants.M23 * v2);
    preset_catmull2_c3 = (Constants.M31 * v0 + Constants.M32 * v1 + Constants.M33 * v2 + Constants.M34 * v3);
    preset_catmull2_c4 = (Constants.M41 * v0 + Constants.M42 * v1 + Constants.M43 * v2 + Constants.M44 * v3);
  }

  public static void PresetCatmull3(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3) {
    preset_catmull3_c1 = (Constants.M12 * v1);
    preset_catmull3_c2 = (Constants.M21 * v0 + Constants.M23 * v2);
    preset_catmull3_c3 = (Constants.M31 * v0 + Constants.M32 * v1 + Constants.M33 * v2 + Constants.M34 * v3);
    preset_catmull3_c4 = (Constants.M41 * v0 + Constants.M42 * v1 + Constants.M43 * v2 + Constants.M44 * v3);
  }
  
  /// <summary>
  /// Moves idx by add, wrapping once around the loop. Then, for zone ≥ 0, it keeps idx out of the
  /// zone's ranges: an index strictly inside snaps to the nearer end when add is 0, or jumps to the
  /// end in the direction of travel. Example with 10 points and a wrapping range 8..2: idx 1
  /// becomes 11 against end 12. That is inside, 1 from 12 and 3 from 8, so it snaps to 12 − 10 = 2.
  /// </summary>
  public static int _idx_by_zone(Vector2[] roads, int[] idx_zone, int zone, int idx, int add) {
    if(add != 0) {
      idx += add;
      if(idx < 0) idx += roads.Length;
      else if(idx >= roads.Length) idx -= roads.Length;
    }
    if(zone < 0) return idx;
    
    // Per zone: start and end of the first range, then of the second; the second is checked only
    // when idx is not inside the first.
    int i = zone * 4;
    if(idx_zone[i+0] >= 0) {
      int tag = idx_zone[i+0], tag2 = idx_zone[i+1];
      // A range whose end is below its start wraps past the last point; end and idx are lifted by
      // Length so the strict comparison works on one line.
      if(tag2 < tag) {
        if(idx < tag2) idx += roads.Length;
        tag2 += roads.Length;
      }
      if(tag < idx && idx < tag2) {
        if(add == 0) {
          idx = idx - tag < tag2 - idx ? tag : tag2;
          if(idx >= roads.Length) idx -= roads.Length;
        }
        else {
          idx = add > 0 ? idx_zone[i+1] : tag;
        }
      }
      else if(idx_zone[i+2] >= 0) {
        tag = idx_zone[i+2];
        tag2 = idx_zone[i+3];
        if(tag2 < tag) {
          if(idx < tag2) idx += roads.Length;
          tag2 += roads.Length;
        }
        if(tag < idx && idx < tag2) {
          if(add == 0) {
            idx = idx - tag < tag2 - idx ? tag : tag2;
            if(idx >= roads.Length) idx -= roads.Length;
          }
          else {
            idx = add > 0 ? idx_zone[i+3] : tag;
          }
        }
      }
    }
    
    return idx;
  }
  
  /// <summary>
  /// Nearest grid cell, stored row by row. With PART_IV 2, sizeX 10, x 3.3, y 1.2: round(6.6) = 7
  /// and round(2.4) = 2, giving index 27. Math.Round sends halves to even.
  /// </summary>
  public static int POS2IDX_CLAMP(float PART_IV, int sizeX, int sizeY, float x, float y) {
    int idX = (int)(Mathf.Clamp((float)Math.Round(x * PART_IV), 0, sizeX-1));
    int idY = (int)(Mathf.Clamp((float)Math.Round(y * PART_IV), 0, sizeY-1));
    return idY * sizeX + idX;
  }
  
  /// <summary>
  /// Looks up the nearest road point for posNow in read_ref and picks the curve segment posNow lies
  /// beside. When posNow is closer than radius on the kept side of the road, pushTo gets the shove
  /// back to that distance.
  /// </summary>
  public static bool CheckAtRoad(Vector2[] roads, int[] idx_zone, int[] read_ref, float PART_IV, int sizeX, int sizeY, int zone, Vector2 posNow, float radius, out Vector2 pushTo) {
    pushTo = Vector2.zero;

    int idGrid = POS2IDX_CLAMP(PART_IV, sizeX, sizeY, posNow.x, posNow.y);
    if(idGrid < 0 || idGrid >= read_ref.Length) {
      return false;
    }
    int idx = read_ref[idGrid];
    idx = _idx_by_zone(roads, idx_zone, zone, idx, 0);

    int idx0 = _idx_by_zone(roads, idx_zone, zone, idx, -1);
    int idx1 = _idx_by_zone(roads, idx_zone, zone, idx, 1);
    int idx2 = _idx_by_zone(roads, idx_zone, zone, idx1, 1);

    var vInfo = (posNow - roads[idx]).normalized;
    var vInfoNext = (roads[idx1] - roads[idx]).normalized;
    var vInfoPrev = (roads[idx0] - roads[idx]).normalized;
    var dotNext = Vector2.Dot(vInfo, vInfoNext);
    var dotPrev = Vector2.Dot(vInfo, vInfoPrev);
    
    // When posNow leans toward the previous point more than the next, the window moves back one,
    // so the segment searched is idx0→idx.
    if(dotNext < dotPrev) {
      idx2 = idx1;
      idx1 = idx;
      idx = idx0;
      idx0 = _idx_by_zone(roads, idx_zone, zone, idx, -1);
    }

    PresetCatmull2(roads[idx0], roads[idx], roads[idx1], roads[idx2]);
    
    float low = 0, hig = 1, mid, dLow, dHig;
    // Each round compares the curve points a quarter in from either end and keeps the half nearer
    // posNow; 12 rounds shrink 0..1 to width 1/4096.
    for(int i = 0; i < 12; i++) {
      mid = (hig - low) * 0.25f;
      dLow = Vector2.Distance(posNow, Catmull2FromPreset(low + mid));
      dHig = Vector2.Distance(posNow, Catmull2FromPreset(hig - mid));
      if(dLow < dHig) {
        hig = hig + (low - hig) * 0.5f;
      }
      else {
        low = low + (hig - low) * 0.5f;
      }
    }
    var ptNear = Catmull2FromPreset((low + hig) * 0.5f);
    var vPushTo = Catmull2FromPreset(hig) - Catmull2FromPreset(low);
    // Cross(up, (tx,0,tz)) = (tz,0,−tx), so the 2D normal is (tz, −tx) and vNorm is posNow's
    // signed distance along it.
    var vPushToVec = Vector3.Cross(Vector3.up, new Vector3(vPushTo.x, 0, vPushTo.y));
    vPushTo.x = vPushToVec.x;
    vPushTo.y = vPushToVec.z;
    vPushTo.Normalize();
    
    var vNorm = Vector2.Dot(vPushTo, posNow - ptNear);
    
    // Example: radius 0.5 and vNorm 0.2 give a push of 0.3 along the normal. With radius 0, as
    // CrossAtRoad passes, only points on the negative side return true.
    if(vNorm < radius) {
      pushTo = vPushTo * (radius - vNorm);
      return true;
    }
    else {
      pushTo = Vector2.zero;
      return false;
    }
  }
  
  /// <summary>
  /// Bilinear height over a row-major vertex grid, using a single row or column at the far edges.
  /// With PART_IV 1, x 2.25, y 0.5, vertices 2 and 3 of each row blend 0.75/0.25, then the two rows
  /// 0.5/0.5.
  /// </summary>
  public static float GetHeight(float PART_IV, Vector3[] vertices, int sizeX, int sizeY, float x, float y) {
    float fX = x * PART_IV;
    float fY = y * PART_IV;
    int idX = Mathf.Clamp((int)Math.Floor(fX), 0, sizeX-1);
    int idY = Mathf.Clamp((int)Math.Floor(fY), 0, sizeY-1);
    float rX = Mathf.Clamp((fX - idX), 0, 1);
    float rY = Mathf.Clamp((fY - idY), 0, 1);
    
    int idx = idY * sizeX + idX;
    float height = vertices[idx].y;
    if(idX < sizeX-1) {
      height = height * (1-rX) + vertices[idx+1].y * (rX);
    }
    if(idY < sizeY-1) {
      idx = (idY+1) * sizeX + idX;
      float so = vertices[idx].y;
      if(idX < sizeX-1) {
        so = so * (1-rX) + vertices[idx+1].y * rX;
      }
      height = height * (1-rY) + so * rY;
    }
    return height;
  }

  /// <summary>
  /// Treats pushTo as the target and tests each object in World.single.listGameObj in turn. The
  /// first hit returns true with pushTo moved out of the capsule. life takes each tested object's
  /// Life, so it ends holding the last one tested.
  /// </summary>
  public static bool CheckAtObstacle(Vector3 posNow, float radius, ref Vector2 pushTo, ref int life) {
    Vector3 vDir;
    vDir = new Vector3(pushTo.x, 0, pushTo.y) - posNow;
    vDir.y = 0;
    vDir.Normalize();
    
    //search neighbor
    for(int i = 0; i < World.single.listGameObj.Count; i++) {
      Capsule cap = World.single.listGameObj[i].GetCapsule();

      life = World.single.listGameObj[i].Life;
      obsIdx = 0;
      
      CheckHitObstacle(vDir, posNow, pushTo, cap, ref pushTo, radius);
      if (obsIdx != 0)
      {
        if (obsIdx == -1)
        {
          GameDebug.LogWarning("===== can not cross obstacle!");
          return true;
        }
        return true;
      }

    }

    return false;
  }
  
  /// <summary>
  /// Uses the zone's first range: idx is its start, and one step forward through _idx_by_zone lands
  /// on its end. Returns true when the zone has no range. Otherwise it returns true only when
  /// posNow lies between both ends, judged toward the curve's midpoint, and on the non-negative
  /// side of the road.
  /// </summary>
  public static bool CrossAtRoad(int[] idx_zone, Vector2[] roads, int[] read_ref, float PART_IV, int sizeX, int sizeY, int zone, Vector2 posNow) {
    int i = zone * 4;
    int idx = idx_zone[i+0];
    if(idx == -1) {
      return true;
    }
    int idx0 = _idx_by_zone(roads, idx_zone, zone, idx, -1);
    int idx1 = _idx_by_zone(roads, idx_zone, zone, idx, 1);
    int idx2 = _idx_by_zone(roads, idx_zone, zone, idx1, 1);
    
    var vMid = Catmull2(roads[idx0], roads[idx], roads[idx1], roads[idx2], 0.5f);
    var vPosVec = posNow - roads[idx];
    var vMidVec = (vMid - roads[idx]).normalized;
    var dot = Vector2.Dot(vMidVec, vPosVec);
    if(dot < 0) {
      return false;
    }
    vPosVec = posNow - roads[idx1];
    vMidVec = (vMid - roads[idx1]).normalized;
    dot = Vector2.Dot(vMidVec, vPosVec);
    if(dot < 0) {
      return false;
    }
    
    Vector2 pushTo;
    return CheckAtRoad(roads, idx_zone, read_ref, PART_IV, sizeX, sizeY, zone, posNow, 0, out pushTo) == false;
  }

  static float maxRedius = float.MaxValue;
  /// <summary>
  /// Result of the last CheckHitObstacle call, cleared by CheckAtObstacle before each test.
  /// </summary>
  public static int obsIdx = 0;

  /// <summary>
  /// Keeps a walker of the given radius, going from posNow along vDir to target, out of the
  /// obstacle cap (seen from above). When the target comes closer to the capsule's axis than the
  /// two radii, pushTo is moved out to that distance, straight away from the axis, and obsIdx is
  /// 1; when the walker already stands inside, it cannot cross and obsIdx is -1; else obsIdx stays
  /// 0 and pushTo keeps target.
  /// </summary>
  static void CheckHitObstacle(Vector3 vDir, Vector3 posNow, Vector2 target, Capsule cap, ref Vector2 pushTo, float radius) {
    Vector2 s = new Vector2(cap.s.x, cap.s.z);
    Vector2 e = new Vector2(cap.e.x, cap.e.z);
    float reach = cap.r + radius;

    Vector2 now = new Vector2(posNow.x, posNow.z);
    if ((now - _closest_on_segment(s, e, now)).magnitude < reach) {
      // Only blocked when walking further in; walking out is let through.
      Vector2 away = now - _closest_on_segment(s, e, now);
      if (Vector2.Dot(away, new Vector2(vDir.x, vDir.z)) < 0f) {
        obsIdx = -1;
        pushTo = now;
      }
      return;
    }

    Vector2 closest = _closest_on_segment(s, e, target);
    Vector2 off = target - closest;
    if (off.magnitude >= reach) {
      return;
    }
    if (off.sqrMagnitude < 0.000001f) {
      // Aimed at the axis itself: back out the way the walker came.
      off = -new Vector2(vDir.x, vDir.z);
    }
    // Example: reach 1.5, closest axis point (0,0), target (0.3,0.4) at distance 0.5 gives pushTo
    // (0.9,1.2).
    pushTo = closest + off.normalized * reach;
    obsIdx = 1;
  }

  /// <summary>
  /// A segment shorter than 0.001 counts as the point a.
  /// </summary>
  static Vector2 _closest_on_segment(Vector2 a, Vector2 b, Vector2 p) {
    Vector2 ab = b - a;
    float len = ab.sqrMagnitude;
    if (len < 0.000001f) {
      return a;
    }
    float t = Mathf.Clamp(Vector2.Dot(p - a, ab) / len, 0f, 1f);
    return a + ab * t;
  }
  /// <summary>
  /// Picks where to head when walking from pos toward final. It finds the road segment crossing the
  /// travel line closest to pos, and returns final if the curve there lies beyond final. Otherwise
  /// it walks the curve both ways until, seen from pos, the curve's sweep reverses. It takes the
  /// reversal point nearer final and shifts it one unit along the same (tz, −tx) normal CheckAtRoad
  /// uses.
  /// </summary>
  public static Vector2 GetPointToFinal(Vector2[] roads, Vector2 pos, Vector2 final, float radius) {
    var vBack = final - pos;
    var lenBack = vBack.magnitude;
    vBack.Normalize();
    
    var dBack = new Vector3(vBack.x, 0, vBack.y);
    
    Vector2 vII, vJJ;
    int tagA = -1;
    float ormMin = float.MaxValue;
    for(int i = 0; i < roads.Length; i++) {
      vII = roads[_idx_road(roads, i+1)] - pos;
      vJJ = roads[i] - pos;
      var bII = Vector3.Cross(dBack, new Vector3(vII.x, 0, vII.y)).y > 0;
      var bJJ = Vector3.Cross(dBack, new Vector3(vJJ.x, 0, vJJ.y)).y > 0;
      // Keeps only segments crossing the line through pos along vBack in one orientation:
      // roads[i+1] on the positive-cross side, roads[i] not.
      if(bII == false || bJJ == true) {
        continue;
      }
      // vII and vJJ are unnormalized, so this drops segments with an end more than 0.5 units
      // behind pos along the travel direction.
      if(Vector2.Dot(vBack, vII) < -0.5 || Vector2.Dot(vBack, vJJ) < -0.5) {
        continue;
      }
      
      // vII + vJJ is twice the vector from pos to the chord midpoint, so the smallest picks the
      // crossing nearest pos.
      var orm = (vII + vJJ).sqrMagnitude;
      if(orm < ormMin) {
        ormMin = orm;
        tagA = i;
      }
    }
    if(tagA == -1) {
      return final;
    }

    PresetCatmullRoad(roads, tagA);
    float tagRateBest = 0;
    float valBest = -1;
    float distBest = 0;
    for(int step = 0; step < 20; step++) {
      float fRate = step * 0.05f;
      var vDot = Catmull2FromPreset(fRate);
      var dot = Vector2.Dot(vBack, (vDot - pos).normalized);
      if(valBest < dot) {
        valBest = dot;
        tagRateBest = fRate;
        distBest = (vDot - pos).magnitude;
      }
    }
    if(distBest > lenBack) {
      return final;
    }
    
    vII = roads[_idx_road(roads, tagA + 1)] - pos;
    vJJ = roads[tagA] - pos;
    // Backward steps reverse each pair's orientation, so bCross is the opposite of bStart forward
    // and bStart itself backward; both walks stop where the sweep reverses.
    var bStart = Vector3.Cross(new Vector3(vJJ.x, 0, vJJ.y), new Vector3(vII.x, 0, vII.y)).y > 0;
    
    int tagBest = -1;
    float dBest = 0;
    float ormBest = float.MaxValue;
    Vector2 vPosBest = Vector2.zero;
    Vector3 vNorm0 = Vector3.zero;
    for(int direction = 0; direction < 2; direction++) {
      int tagCur = tagA;
      int tagEnd = direction == 0
        ? _idx_road(roads, tagCur - 1)
        : _idx_road(roads, tagCur + 1)
      ;
      bool bCross = direction == 0 ? !bStart : bStart;
      PresetCatmullRoad(roads, tagCur);
      if(direction == 0) {
        vNorm0 = Catmull2FromPreset(tagRateBest) - pos;
        vNorm0.z = vNorm0.y;
        vNorm0.y = 0;
        vNorm0.Normalize();
      }
      bool bSkip = true;
      float fRate = tagRateBest;
      Vector2 vPosPrev = Vector2.zero;
      // Each walk can go almost the whole loop, stopping one segment short of tagA, and fRate
      // rolls into the next or previous segment in 0.05 steps.
      while(tagCur != tagEnd) {
        var vPosNow = Catmull2FromPreset(fRate);
        if(bSkip) bSkip = false;
        else {
          vII = vPosNow - pos;
          vJJ = vPosPrev - pos;
          var bToFinal = Vector3.Cross(new Vector3(vJJ.x, 0, vJJ.y), new Vector3(vII.x, 0, vII.y)).y > 0;
          // Stops once a sample is more than 120° from vNorm0 as seen from pos.
          if(Vector2.Dot(new Vector2(vNorm0.x, vNorm0.z), (vPosNow - pos).normalized) < -0.5f) {
            break;
          }
          if(bToFinal == bCross) {
            var orm = (vPosNow - final).sqrMagnitude;
            if(orm < ormBest) {
              tagBest = tagCur;
              dBest = fRate;
              ormBest = orm;
              vPosBest = vPosNow;
            }
            break;
          }
        }
        vPosPrev = vPosNow;
        if(direction == 0) {
          fRate += 0.05f;
          if(fRate >= 1) {
            tagCur = _idx_road(roads, tagCur + 1);
            PresetCatmullRoad(roads, tagCur);
            fRate--;
          }
        }
        else {
          fRate -= 0.05f;
          if(fRate < 0) {
            tagCur = _idx_road(roads, tagCur - 1);
            PresetCatmullRoad(roads, tagCur);
            fRate++;
          }
        }
      }
    }
    if(tagBest > -1) {
      var fLeft = Mathf.Max(0, dBest - 0.025f);
      var fRight = Mathf.Min(1, dBest + 0.025f);
      PresetCatmullRoad(roads, tagBest);
      vII = Catmull2FromPreset(fRight) - Catmull2FromPreset(fLeft);
      var vNorm = Vector3.Cross(new Vector3(vII.x, 0, vII.y), Vector3.down).normalized;
      final = vPosBest + new Vector2(vNorm.x, vNorm.z);
    }
    return final;
  }
  
  public static void PresetCatmullRoad(Vector2[] roads, int idx) {
    PresetCatmull2(roads[_idx_road(roads, idx-1)], roads[_idx_road(roads, idx)], roads[_idx_road(roads, idx+1)], roads[_idx_road(roads, idx+2)]);
  }

  /// <summary>
  /// Valid for idx in −Length..2·Length−1.
  /// </summary>
  private static int _idx_road(Vector2[] roads, int idx) {
    if(idx < 0) return idx + roads.Length;
    if(idx > roads.Length-1) return idx - roads.Length;
    return idx;
  }
}
