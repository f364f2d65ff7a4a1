/*
 * Holds inspector-set flare, rim and sky colours, skybox material, far clip.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class FieldLight : MonoBehaviour {
  public Flare flare;
  public Color rim, sky;
  public Material use_sky_box;
  public float FarClipPlane;
}
