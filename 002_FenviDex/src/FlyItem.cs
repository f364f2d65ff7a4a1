/*
 * Fly subclass exposing inspector values for size limits, a reduce rate, horizontal and vertical
 * speeds and gravity; accItem is one static int shared by every instance.
 */
using UnityEngine;
using System.Collections;

public class FlyItem : Fly
{
  public static int accItem = 0;
  public Vector3 MAX_SIZE = new Vector3(1.5f, 1.5f, 1.5f);
  public Vector3 MIN_SIZE = new Vector3(0.5f, 0.6f, 0.5f);
  public float REDUCE = -3.0f;
  public float SPD_H = 3.0f;
  public float SPD_V = 4.0f;
  public float GRAVITY = -20.0f;

  Vector3 dir;
  FieldGrid grid;
  float spd_h;
  float spd_v;

  public void Fire(Vector3 pos, Vector3 euler)
  {
  }

  protected override void _arrival()
  {
  }

  void Awake()
  {
  }

  IEnumerator FlyBox()
  {
    yield return null;
  }

  void LateUpdate()
  {
  }
}
