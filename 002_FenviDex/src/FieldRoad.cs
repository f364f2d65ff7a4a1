/*
 * Draws and edits a closed road loop stored as 2D points in grid.roads. Init attaches a red
 * LineRenderer and calls RefreshLine, which traces the loop as Catmull-Rom segments. It also keeps
 * one billboard marker child per point, yellow and 4× larger when its index appears in
 * grid.idx_zone. Point2Road goes the other way, copying moved markers back into grid.roads and
 * redrawing the line.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class FieldRoad : MonoBehaviour {
  /// <summary>
  /// Samples per segment; 5 points give 5 × 12 + 1 = 61 line vertices, the last repeating roads[0]
  /// to close the loop.
  /// </summary>
  static int PER_PART = 12;
  [HideInInspector]
  public FieldGrid grid;
  [HideInInspector]
  public LineRenderer line;
  [HideInInspector]
  public Transform[] trPt;

  /// <summary>
  /// idx indexes roads directly, so it must be 0..Length-1; only its neighbours wrap.
  /// </summary>
  public Vector2 GetInterplated(int idx, float rate) {
    Vector2 v0, v1, v2, v3;
    v0 = grid.roads[_smart_idx(idx-1)];
    v1 = grid.roads[idx];
    v2 = grid.roads[_smart_idx(idx+1)];
    v3 = grid.roads[_smart_idx(idx+2)];
    return FieldUtil.Catmull2(v0, v1, v2, v3, rate);
  }
  
  public void Init(FieldGrid gridTo) {
    grid = gridTo;
    var sh = new Material(Shader.Find("Field/SimpleColoring"));
    
    line = gameObject.GetComponent<LineRenderer>();
    if(line == null) line = gameObject.AddComponent<LineRenderer>();
    line.useWorldSpace = true;
    line.sharedMaterial = sh;
    line.sharedMaterial.color = Color.red;
    line.SetWidth(0.025f, 0.025f);
    
    RefreshLine();
  }

  /// <summary>
  /// Assumes trPt is no longer than grid.roads, as _refresh_point leaves it; only the line is
  /// redrawn, so marker styling is unchanged.
  /// </summary>
  public void Point2Road() {
    if(trPt == null || grid == null) return;
    for(int i = 0, nLen = trPt.Length; i < nLen; i++) {
      var v = grid.GetVector3(trPt[i].localPosition);
      trPt[i].localPosition = v;

      grid.roads[i] = new Vector2(v.x, v.z);
    }
    _refresh_line();
  }
  
  public void RefreshLine() {
    _refresh_line();
    _refresh_point();
  }

  private void _refresh_line() {
    if(line == null) return;
    int nVertexCnt = grid.roads.Length * PER_PART + 1;
    line.SetVertexCount(nVertexCnt);
  
    int nIdx = 0;
    for(int i = 0; i < grid.roads.Length; i++) {
      Vector2 v0, v1, v2, v3;
      v0 = grid.roads[_smart_idx(i-1)];
      v1 = grid.roads[i];
      v2 = grid.roads[_smart_idx(i+1)];
      v3 = grid.roads[_smart_idx(i+2)];
      for(int j = 0; j < PER_PART; j++) {
        float rate = j / (float)PER_PART;
        var v = FieldUtil.Catmull2(v0, v1, v2, v3, rate);
        line.SetPosition(nIdx, grid.GetVector3(v));
        nIdx++;
      }
    }
    line.SetPosition(nIdx, grid.GetVector3(grid.roads[0]));
  }
  
  /// <summary>
  /// Grows or shrinks trPt to one marker per road point, then restyles, repositions and renames
  /// every marker, e.g. index 7 as "007".
  /// </summary>
  private void _refresh_point() {
    int numOld = trPt == null ? 0 : trPt.Length,
        numNew = grid.roads.Length;
    if(numNew > numOld) {
      Transform[] trNew = new Transform[numNew];
      for(int i = 0; i < numOld; i++) {
        trNew[i] = trPt[i];
      }
      var shMesh = Shader.Find("Field/SimpleBillboard");
      for(int i = numOld; i < numNew; i++) {
        GameObject go = new GameObject(i.ToString("000"));
        go.transform.parent = this.transform;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<FieldRoadPoint>();
        var mf = go.AddComponent<MeshFilter>();
        mf.sharedMesh = FieldUtil.MakeBillboardMesh();
        var mr = go.AddComponent<MeshRenderer>();
        // Each marker gets its own material so recolouring one leaves the others; the mesh is the
        // shared cached billboard.
        mr.sharedMaterial = new Material(shMesh);
        mr.sharedMaterial.mainTexture = grid.tex_point;
        mr.sharedMaterial.color = Color.red;
        trNew[i] = go.transform;
      }
      trPt = trNew;
    }
    else if(numNew < numOld) {
      Transform[] trNew = new Transform[numNew];
      for(int i = 0; i < numNew; i++) {
        trNew[i] = trPt[i];
      }
      for(int i = numNew; i < numOld; i++) {
        UnityEngine.Object.DestroyImmediate(trPt[i].gameObject);
      }
      trPt = trNew;
    }

    for(int i = 0; i < numNew; i++) {
      bool bZone = false;
      foreach(var idx in grid.idx_zone) {
        if(idx == i) {
          bZone = true;
          break;
        }
      }
      trPt[i].GetComponent<Renderer>().sharedMaterial.color = bZone ? Color.yellow : Color.red;
      trPt[i].localScale = Vector3.one * (bZone ? 4.0f : 1.0f);
      trPt[i].localPosition = grid.GetVector3(grid.roads[i]);
      trPt[i].name = i.ToString("000");
    }
  }

  /// <summary>
  /// Wraps one loop length only: -1 → Length-1 and Length → 0, enough for the offsets −1..+2 used
  /// here.
  /// </summary>
  private int _smart_idx(int idx) {
    if(idx < 0) {
      idx += grid.roads.Length;
    }
    else if(idx > grid.roads.Length-1) {
      idx -= grid.roads.Length;
    }
    return idx;
  }
}
