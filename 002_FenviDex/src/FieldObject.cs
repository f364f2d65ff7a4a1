/*
 * Keeps an object's height above the FieldGrid ground in edit mode only: CalcHeightFromPos records
 * the offset, and RefreshPos reapplies it after the ground changes. Both return while playing.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class FieldObject : MonoBehaviour {
  [HideInInspector]
  public float heightFromGr;

  public void CalcHeightFromPos(FieldGrid grid) {
    if(Application.isPlaying) return;
    var vPos = transform.localPosition;
    heightFromGr = vPos.y - grid.GetHeight(vPos);
  }
  
  public void RefreshPos(FieldGrid grid) {
    if(Application.isPlaying) return;
    var vPos = transform.localPosition;
    vPos.y = grid.GetHeight(vPos) + heightFromGr;
    transform.localPosition = vPos;
  }
}
