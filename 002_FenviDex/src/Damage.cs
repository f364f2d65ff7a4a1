/*
 * Shows floating combat numbers on a UI canvas. Callers set the public fields, then call Init.
 * Init writes the text and anchors the element at the viewport point of posWorld. It also records
 * the unscaled start time that each subclass's Update uses to animate scale, position and alpha.
 * When the animation ends, PoolDamageObj deactivates the object and queues it under its DamageType
 * in the active play page's DamagePool for reuse.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Damage : MonoBehaviour {

  [HideInInspector]
  public bool                add_minus   = false;

  [HideInInspector]
  public bool                add_plus    = false;

  /// <summary>
  /// When set, the number is replaced by a fixed text and the sign flags are ignored.
  /// </summary>
  [HideInInspector]
  public bool                avoid       = false;

  [HideInInspector]
  public Color               color       = Color.white;

  [HideInInspector]
  public bool                immune      = false;

  [HideInInspector]
  public float               ScaleRevise = 1f;

  [HideInInspector]
  public bool                pierce      = false;
  [HideInInspector]
  public Vector3             posWorld;

  [HideInInspector]
  public bool                rival       = false;

  protected Outline          outline;

  protected Vector3          posView;

  protected UnityEngine.UI.TextGradient           text;

  /// <summary>
  /// Unscaled time recorded by _init; if Camera.main is null, _init returns early and the value
  /// from the previous use stays.
  /// </summary>
  protected float            timeToStart = 0;

  /// <summary>
  /// Pool key, set by each subclass's Init after base.Init.
  /// </summary>
  protected EnumDamage              DamageType;

  [HideInInspector]
  int dmg = 0;
  protected float scaleEnd = 0.6f;
  /// <summary>
  /// Start and end of the scale lerp in the subclass Update methods; DamageCri replaces both.
  /// </summary>
  protected float scaleStart = 1.1f;

  public int Dmg {
    get { return dmg; }
    set { dmg = value; }
  }

  /// <summary>
  /// Example: Dmg 120 with add_minus and rival gives "-120&lt;". Dmg of 0 or less without avoid
  /// leaves the text unchanged.
  /// </summary>
  virtual public void Init() {

    if (avoid)
    {
      text.text = "M";
    }
    else if(Dmg > 0)
    {
			string strTemp = Dmg + "";
			if(add_plus)
			{
				strTemp = "+" + strTemp;
			}
			else if(add_minus)
			{
				strTemp = "-" + strTemp;
			}

			text.text = strTemp;
			if(rival)
			{
				text.text = strTemp + "<";
			}
    }

    _init();
  }
  protected void _init() {
    if (null == UnityEngine.Camera.main)
      return;

    // The viewport point, 0 to 1 on each axis, is used as both anchors, so a zero anchoredPosition
    // places the element at that fraction of the parent's size.
    posView = UnityEngine.Camera.main.WorldToViewportPoint(posWorld);

    RectTransform rt    = (RectTransform)transform;
    rt.anchorMin        = posView;
    rt.anchorMax        = posView;
    rt.anchoredPosition = Vector2.zero;
    rt.localScale       = Vector3.one * scaleStart * GetScaleRate();
    rt.anchoredPosition3D = new Vector3(rt.anchoredPosition3D.x, rt.anchoredPosition3D.y, 0f);

    text.color     = color;
    timeToStart    = Time.unscaledTime;
  }

  void Awake() {
    // TextGradient and Outline are looked up on the same GameObject.
    text    = GetComponent<UnityEngine.UI.TextGradient>();
    outline = GetComponent<Outline>();
  }

  public float GetScaleRate() {
    return ScaleRevise;
  }
  /// <summary>
  /// PagePlay takes priority over JDRPagePlay; with neither present the object is only deactivated.
  /// Queues are created on first use per DamageType.
  /// </summary>
  protected void PoolDamageObj() {
    gameObject.SetActive(false);

    if ( PagePlay.obj != null ) {
      if ( !PagePlay.obj.DamagePool.ContainsKey( DamageType ) )
        PagePlay.obj.DamagePool[DamageType] = new Queue();
      PagePlay.obj.DamagePool[DamageType].Enqueue( this.gameObject );
    }
    else if ( null != JDRPagePlay.obj ) {
      if ( !JDRPagePlay.obj.DamagePool.ContainsKey(DamageType) )
        JDRPagePlay.obj.DamagePool[DamageType] = new Queue();
      JDRPagePlay.obj.DamagePool[DamageType].Enqueue(this.gameObject);
    }
  }
}


public class DamageCri : Damage {

  private Text textB;
  private Text textG;
  private static float LIFE_TIME = 0.7f;

  private Text textR;
  private float wave = 1;

  public override void Init() {
    base.Init();

    // The main text starts fully transparent and is faded in by Update.
    color.a = 0;
    text.color = color;

    textR = Any.CHILD<Text>(transform, "DamageR");
    textG = Any.CHILD<Text>(transform, "DamageG");
    textB = Any.CHILD<Text>(transform, "DamageB");
    textR.text = text.text;
    textG.text = text.text;
    textB.text = text.text;

    scaleStart = 1.2f * GetScaleRate();
    scaleEnd   = 0.8f;
    wave       = 1;
    DamageType = EnumDamage.DAMAGECRI;
  }
  void Update() {
    // Age is capped at LIFE_TIME, so every later step sees at most 0.7.
    float delta = Mathf.Min(LIFE_TIME, Time.unscaledTime - timeToStart);
    RectTransform trans = (RectTransform)transform;
    // Ease-in curve; at the 0.7 cap it gives 1 - cos(0.35π) ≈ 0.55, so the scale goes only about
    // halfway to scaleEnd.
    float scale = 1f - Mathf.Cos(delta * 0.5f * Mathf.PI);
    trans.localScale = Vector3.one * Mathf.Lerp(scaleStart * GetScaleRate(), scaleEnd * GetScaleRate(), scale);

    if ( wave > 0 ) {

      // An option value of 1 turns intensity off; any other value turns it on.
      bool intensity = (Info.optionInfo.Get(JOptionInfo.EOptionType.IntensityBattleScreen) == 1) ? false : true;
      // Jitter strength falls from 1 to 0 over the first 0.5 s and is halved when intensity is on.
      wave = Mathf.Max(0, 1f - delta * 2);
      if (intensity)
      {
          wave *= 0.5f;
      }
      trans = (RectTransform)textR.transform;
      if (intensity == false)
      {
        trans.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-30f, 30f) * wave);
      }
      float fAngle = Mathf.PI * UnityEngine.Random.Range(0.0f, 2.0f);
      // Random offset radius up to wave * 40; e.g. at delta 0.25 with intensity off, wave is 0.5
      // and the radius is at most 20.
      float ran = UnityEngine.Random.Range(0.0f, wave * 40.0f);
      Vector2 vPos = new Vector2(Mathf.Cos(fAngle) * ran, Mathf.Sin(fAngle) * ran);
      Vector3 vScale = Vector3.one * UnityEngine.Random.Range(1, 1 + wave);
      trans.anchoredPosition = vPos;
      trans.localScale = vScale;

      // With intensity on, the green and blue copies reuse the red copy's offset and scale;
      // otherwise each gets its own random values.
      if (intensity)
      {
        trans = (RectTransform)textG.transform;
        trans.anchoredPosition = vPos;
        trans.localScale = vScale;
        trans = (RectTransform)textB.transform;
        trans.anchoredPosition = vPos;
        trans.localScale = vScale;
      }
      else
      {
        trans = (RectTransform)textG.transform;
        fAngle = Mathf.PI * UnityEngine.Random.Range(0.0f, 2.0f);
        ran = UnityEngine.Random.Range(0.0f, wave * 40.0f);
        trans.anchoredPosition = new Vector2(Mathf.Cos(fAngle) * ran, Mathf.Sin(fAngle) * ran);
        trans.localScale = Vector3.one * UnityEngine.Random.Range(1, 1 + wave);
        trans = (RectTransform)textB.transform;
        fAngle = Mathf.PI * UnityEngine.Random.Range(0.0f, 2.0f);
        ran = UnityEngine.Random.Range(0.0f, wave * 40.0f);
        trans.anchoredPosition = new Vector2(Mathf.Cos(fAngle) * ran, Mathf.Sin(fAngle) * ran);
        trans.localScale = Vector3.one * UnityEngine.Random.Range(1, 1 + wave);
      }
    }
    if ( delta > 0.25f ) {
      // The glow copies fade after 0.25 s: alpha 0.5 at 0.5 s and 0.1 at the 0.7 cap.
      float alpha = Mathf.Min(1f, (delta-0.25f) * 2); alpha = 1f - alpha;
      Color glowcol = new Color(1f,1f,1f,alpha);
      textR.color = glowcol;
      textG.color = glowcol;
      textB.color = glowcol;
    }

    // (1 - delta) * 2.5 clamped to [0, 1]: it stays 1 up to 0.6 s and is 0.75 at 0.7 s.
    color.a    = Mathf.Clamp((1f - delta) * 2.5f, 0, 1);
    text.color = color;
    text.m_BottomColor = new Color(1f, 1f, 1f, color.a);

    // At end of life the transform is removed from the page's critical-damage list before pooling.
    if (delta >= LIFE_TIME) {
      gameObject.SetActive(false);
      if (PagePlay.obj != null)
        PagePlay.obj.RemoveCriticalDamage(transform);
      if (JDRPagePlay.obj != null)
          JDRPagePlay.obj.RemoveCriticalDamage(transform);

      PoolDamageObj();
    }
  }
}
public class DamageNor : Damage {
  private Text glow = null;

  private static float GLOW_TIME = 0.2f;
  private Outline outline_glow = null;
  private static float LIFE_TIME = 0.7f;
  /// <summary>
  /// 0.35 s, the point where the alpha fade begins.
  /// </summary>
  private static float HALF_TIME = LIFE_TIME * 0.5f;
  private static float SCALE_TIME = 0.4f;

  public override void Init() {
    base.Init();

    glow = Any.CHILD<Text>(transform, "Glow");
    if ( glow != null ) {
      glow.gameObject.SetActive( true );
      glow.text = text.text;
      outline_glow = glow.GetComponent<Outline>();
      // The glow outline starts at 16 units and shrinks to 0 with the glow alpha in Update.
      outline_glow.effectDistance = Vector2.one * 16;
    }

    // Only a positive z is reset to 0.
    if (transform.localPosition.z > 0)
    {
      transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
    }

    DamageType = EnumDamage.DAMAGE;
  }
  void Update() {
    float delta = Time.unscaledTime - timeToStart;

    // Rises by up to 100 units along an ease-in curve; at 0.7 s it is about 55 units.
    float ve = 1f - Mathf.Cos(delta * Mathf.PI * 0.5f);
    RectTransform trans = (RectTransform)transform;
    trans.anchoredPosition = new Vector2(0, ve * 100);

    // Scale eases from start to end over the first 0.4 s and then holds.
    float scale = Mathf.Min(1f, delta / SCALE_TIME);
    scale = 1f - Mathf.Cos(scale * 0.5f * Mathf.PI);
    trans.localScale = Vector3.one *
      Mathf.Lerp(scaleStart * GetScaleRate(), scaleEnd * GetScaleRate(), scale);

    if ( glow != null && glow.gameObject.activeSelf ) {
      // At 0.1 s the glow alpha is 0.5, the glow outline is 8 units and the main outline alpha is
      // 0.25; the glow is hidden at 0.2 s.
      float per = Mathf.Min(1f, delta / GLOW_TIME);
      float alpha = 1f - per;
      glow.color = new Color(1f,1f,1f,alpha);
      outline.effectColor = new Color(0,0,0, per * 0.5f);
      outline_glow.effectDistance = Vector2.one * 16 * alpha;
      if ( per >= 1f )
        glow.gameObject.SetActive( false );
    }

    if ( delta > HALF_TIME ) {
      // Alpha falls from 1 at 0.35 s to 0 at 0.7 s; e.g. 0.5 at 0.525 s.
      color.a    = 1f - (delta - HALF_TIME) / (HALF_TIME);
      text.color = color;
      text.m_BottomColor = new Color(1f, 1f, 1f, color.a);
    }
    if ( delta > LIFE_TIME ) {
       // PoolDamageObj deactivates the object, so Update stops and it is queued once.
       PoolDamageObj();
    }
  }
}
