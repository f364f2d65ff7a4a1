/*
 * Base for pickups that appear after a delay and are collected by proximity. InitFly shows only
 * SpawnEff at pos and records the start time. Subclasses call _update_fly every frame; once
 * arrival seconds pass, it swaps the effect for GetObj. When the main hero comes within
 * arrivalDistance, _arrival sets arrival_event and hides both, stopping _update_fly.
 */
using UnityEngine;

public class Fly : MonoBehaviour
{
  protected float arrival = 1.0f;
  /// <summary>
  /// Starts true so _update_fly does nothing before InitFly.
  /// </summary>
  protected bool arrival_event = true;

  protected float arrivalDistance = 1.0f;
  protected float timeToFire;
  public GameObject SpawnEff;
  public GameObject GetObj;

  protected virtual void _arrival()
  {
    arrival_event = true;
    GetObj.SetActive(false);
    SpawnEff.SetActive(false);
  }

  protected virtual void UpdateDistance()
  {
    if (World.mainHero && GetObj)
    {
      float dis = (World.mainHero.transform.position - GetObj.transform.position).magnitude;
      if (dis <= arrivalDistance)
      {
        _arrival();
      }
    }
  }

  protected void _update_fly()
  {
    if (arrival_event == true) return;
    float spanTime = Time.timeSinceLevelLoad - timeToFire;
    if (spanTime > arrival)
    {
      SpawnEff.SetActive(false);
      GetObj.SetActive(true);
    }
  }

  protected void InitFly(Vector3 pos, float arrivalTo)
  {
    arrival_event = false;
    SpawnEff.transform.localPosition = pos;
    GetObj.transform.localPosition = pos;
    Vector3 eul = new Vector3(0, 0, Random.Range(0.0f, 360.0f));
    SpawnEff.transform.localEulerAngles = eul;

    SpawnEff.SetActive(true);
    GetObj.SetActive(false);
    arrival = arrivalTo;
    timeToFire = Time.timeSinceLevelLoad;
  }
}
