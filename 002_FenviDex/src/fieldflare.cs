/*
 * Places a flare child object on the border of the camera's view, in the direction of a light
 * point, while the camera is close to a light position. Activate must run first: it stores the
 * camera, picks the child named after the Flare value and sizes the view rectangle. Generate then
 * arms a light for ALIVE seconds. Each Update measures the camera's distance to the hole, shows or
 * hides the child, and projects the gen point onto the rectangle's border, scaling depth and reach
 * by closeness. Once life runs out, the rest countdown respawns a light ahead of the main hero.
 */
using UnityEngine;

public class FieldFlare : MonoBehaviour
{
  static float ALIVE = 2.0f;
  static float MAX_FROM_HOLE = 5.0f;

  static Vector3 DEFAULT_GEN = new Vector3(MAX_FROM_HOLE, 0.0f, -MAX_FROM_HOLE);

  /// <summary>
  /// Set in Awake and cleared in OnDestroy, so other code can reach the single live instance.
  /// </summary>
  public static FieldFlare obj;

  FieldCamera cam;
  Vector2     cam_rect = Vector2.zero;
  float       edge_angle = 45.0f;
  float       life;
  Vector3     lightGen;   

  Vector3     lightHole;
  GameObject  objFlare;
  float       rest;
  bool        weak;

  public void Activate(Flare f)
  {
    if (f == Flare.Max)
      return;

    if (!World.single || !World.cam)
    {
      GameDebug.LogError("Can not create flare");
      return;
    }

    cam = World.cam;
    // In these world types, weak caps the closeness-based depth boost at 0.7 instead of 1.0.
    weak = (World.single.eWorldType == World.Type.Abyss) ||
           (World.single.eWorldType == World.Type.Arena) ||
           (World.single.eWorldType == World.Type.PVP)   ||
           (World.single.eWorldType == World.Type.MineRob)||
           (World.single.eWorldType == World.Type.PK)    ||
           (World.single.eWorldType == World.Type.Combat);

    gameObject.SetActive(true);

    // The last child whose name equals the enum name wins; with no match, objFlare keeps its
    // earlier value.
    foreach (Transform chTrans in transform)
    {
      if (chTrans.name == f.ToString())
        objFlare = chTrans.gameObject;
    }

    _make_cam_rect();
  } 

  public void Generate(Vector3 hole)
  {
    Generate(hole, hole + DEFAULT_GEN);
  }

  public void Generate(Vector3 hole, Vector3 gen)
  {
    // Below shadow quality 2 nothing is armed, so life stays at or below zero.
    if (Info.QualityOfShadow < 2)
      return;
    
    life      = ALIVE;
    lightHole = hole;
    lightGen  = gen;
  }

  void _make_cam_rect()
  {
    // cam_rect holds the half-width and half-height of the view at unit depth, and edge_angle is
    // the angle from up to a screen corner.
    float ang = Camera.main.fieldOfView * (0.5f*Mathf.Deg2Rad);

    cam_rect.y = Mathf.Tan(ang);
    cam_rect.x = cam_rect.y * Camera.main.aspect;

    edge_angle = Mathf.Atan(cam_rect.x / cam_rect.y) * Mathf.Rad2Deg;
  }

  void Awake()
  {
    obj = this;
  }

  void OnDestroy()
  {
    obj = null;
  }

  void Update()
  {
    if (life <= 0.0f)
    {
      // While no light is armed, rest counts down; only the close-range visible path refills it,
      // to 4 seconds.
      rest -= Time.unscaledDeltaTime;
      if (rest <= 0.0f  &&  World.mainHero)
      {
        Vector3 n = cam.transform.localPosition
                  + World.mainHero.transform.TransformDirection(Vector3.forward) * MAX_FROM_HOLE;
        
        // The default offset puts the gen point 5 units along +x and 5 along -z from n.
        Generate(n);
      }
      
      return;        
    }

    // d measures distance in units of MAX_FROM_HOLE, and the flare shows only while it is below 1.
    float d = Vector3.Distance(cam.transform.localPosition, lightHole)
            / MAX_FROM_HOLE;

    if (objFlare.gameObject.activeSelf)
    {
      if (d >= 1.0f)
      {
        objFlare.SetActive(false);
      }
    }
    else
    {
      if (d < 1.0f)
      {
        objFlare.SetActive(true);
      }
      else
      {
        // Life drains only while the flare is hidden and the camera is out of range.
        life -= Time.unscaledDeltaTime;
      }
    }

    if (objFlare.gameObject.activeSelf)
    {
      // Leaves at least one second of life to drain after the flare hides.
      life = Mathf.Max(1.0f, life);
      Vector3 up = cam.transform.TransformDirection(Vector3.up);
      Vector3 fw = cam.transform.TransformDirection(Vector3.forward);

      // Removing the forward part leaves gen's direction within the view plane; Vector3.Angle is
      // unsigned, so negative selects the left side.
      Vector3 pos = lightGen - cam.transform.localPosition;
      // forward component
      float fc = Vector3.Dot(fw, pos);
      // third component (verticaled value)
      Vector3 tc = pos - fw * fc;

      float global_angle = Vector3.Angle(up, tc);

      Vector3 vt = Vector3.zero;

      bool upside = global_angle < edge_angle;
      bool downside = global_angle > (180.0f - edge_angle);
      bool negative = Vector3.Dot(Vector3.Cross(up, tc), fw) > 0.0f;
      float a = global_angle * Mathf.Deg2Rad;
      vt.x = Mathf.Sin(a);
      vt.y = Mathf.Cos(a);

      // Edge hit: within edge_angle of camera up or down the ray meets the top or bottom edge at
      // height cam_rect.y, else a side edge at cam_rect.x. At 60° FOV and 16:9, cam_rect is about
      // (1.03, 0.58) and edge_angle about 61°.
      if (upside || downside)
      {
        vt.x *= cam_rect.y / Mathf.Abs(vt.y);
        vt.y = (upside) ? (cam_rect.y) : (-cam_rect.y);
      }
      else
      {
        vt.y *= cam_rect.x / Mathf.Abs(vt.x);
        vt.x = cam_rect.x;
      }

      if (negative)
        vt.x = -vt.x;

      // For example, d = 0.2 gives sin(0.4π) ≈ 0.95, so z ≈ 1.45 (1.17 when weak) and the push
      // factor is 1 + 0.45·0.6 ≈ 1.27.
      float sca = Mathf.Max(0.0f, 1.0f - d);
      sca = Mathf.Sin(sca * Mathf.PI * 0.5f);

      vt.z = 0.5f + sca*((weak) ? (0.7f) : (1.0f));

      if (sca > 0.5f)
      {
        //  개별적으로 입자에 순간적으로 커지는 것을 막으려고 *2.
        rest = ALIVE * 2.0f;

        float add = 1.0f + (sca - 0.5f) * 0.6f;
        vt.x *= add;
        vt.y *= add;
      }

      transform.localPosition = vt;
    }
  }
}
