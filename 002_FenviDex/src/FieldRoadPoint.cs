/*
 * Road marker; SetColor tints its renderer's shared material, skipping when the renderer or
 * material is missing.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class FieldRoadPoint : MonoBehaviour {
  public void SetColor(Color col) {
    if(GetComponent<Renderer>() == null) return;
    if(GetComponent<Renderer>().sharedMaterial == null) return;
    GetComponent<Renderer>().sharedMaterial.color = col;
  }
}
