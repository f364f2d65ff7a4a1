/*
 * Plays a four-second title intro: the camera pulls back, the out-glow colour pulses, every layer
 * fades after two seconds, and then the object deactivates itself. An elapsed value of -1 means
 * the intro starts next frame; that frame turns on the fire effects, starts the sound and writes
 * full alpha. Restart sets the flag again and reactivates the object. Awake saves the starting
 * logo, glow and dust alphas so that fades scale from them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 主界面标题
/// </summary>
public class MainTitle : MonoBehaviour
{
    static public MainTitle obj;
    public static float TOTAL_LENGTH = 4.000f;
    public static float CAM_FAST_LENGTH = 0.500f;
    public static float OUTGLOW_LENGTH = 2.000f;
    public static float FADE_OUT = 2f;
    public static float CAM_INIT_Z = -550f;
    public static float CAM_FAST_Z = -900f;
    public static float CAM_SLOW_Z = -1100f;
    public AudioClip fadein;
    public Transform trCam;
    public Renderer background;
    public Renderer fragment;    
    public Renderer logo;
    public Renderer glow;
    public Renderer dust;
    public Renderer outGlow;
    public GameObject objFire;
    public GameObject objFireDust;
    public GameObject objShadow;

    public Color outglow_start;
    public Color outglow_end;

    private float elapsed = -1f;

    private float alpha = 1f;

    private float logoAlpha = 0.5f;
    private float glowAlpha = 0.5f;
    private float dustAlpha = 0.5f;
    private bool m_bNeedWait = true;
    void Awake()
    {
        obj = this;
        {
            Color c = logo.material.GetColor("_TintColor");
            logoAlpha = c.a;
        }
        {
            Color c = glow.material.GetColor("_TintColor");
            glowAlpha = c.a;
        }
        {
            Color c = dust.material.GetColor("_TintColor");
            dustAlpha = c.a;
        }
    }
    void OnDestroy()
    {
        obj = null;
    }

    public void Restart()
    {
        this.elapsed = -1f;
        this.objFire.SetActive(false);
        this.objFireDust.SetActive(false);
        this.gameObject.SetActive(true);
    }

    void Update()
    {
        if (this.elapsed == -1f)
        {
            this.alpha = 1f;
            this.elapsed = 0f;
            this.objFire.SetActive(true);
            this.objFireDust.SetActive(true);
            this.StartCoroutine(this.PlaySound());
            this._update_alpha();
        }

        // The shadow is hidden from the second frame on, once elapsed is above zero.
        if (this.elapsed > 0f && this.objShadow.activeSelf)
        {
            this.objShadow.SetActive(false);
        }

        this.elapsed += Time.deltaTime;
        // alpha stays at 1 until FADE_OUT, then falls linearly to 0 at TOTAL_LENGTH; e.g. at 3 s
        // it is 0.5.
        if (this.elapsed > MainTitle.FADE_OUT)
        {
            this.alpha = Mathf.Lerp(1f, 0f, Mathf.Min(1f, (this.elapsed - MainTitle.FADE_OUT) / (MainTitle.TOTAL_LENGTH - MainTitle.FADE_OUT)));
        }

        this._update_cam();
        this._update_outglow();

        // Material alphas are rewritten only during the fade; before it they keep what the first
        // frame wrote.
        if (this.alpha < 1f)
        {
            this._update_alpha();
        }

        if (this.elapsed >= MainTitle.TOTAL_LENGTH)
        {
            this.gameObject.SetActive(false);
        }
    }

    IEnumerator PlaySound()
    {
        // Waits at least one frame, then until the fadein clip is assigned, and plays it once.
        yield return null;

        while (null == this.fadein)
        {
            yield return null;
        }

        AudioSource.PlayClipAtPoint(this.fadein, Vector3.zero, 2f);
    }

    void _update_cam()
    {
        // Camera z adds a fast move from -550 to -900 over 0.5 s and a slow extra -200 over 4 s,
        // ending at -1100. For example, at 1 s: -550 - 350 - 50 = -950.
        float slow = Mathf.Min(this.elapsed/MainTitle.TOTAL_LENGTH, 1f), 
              fast = Mathf.Min(this.elapsed/MainTitle.CAM_FAST_LENGTH, 1f);

        float slow_add = MainTitle.CAM_SLOW_Z - MainTitle.CAM_FAST_Z,
              fast_add = MainTitle.CAM_FAST_Z - MainTitle.CAM_INIT_Z;

        float camz = MainTitle.CAM_INIT_Z + slow_add*slow + fast_add*fast;

        this.trCam.localPosition = new Vector3(0f, 0f, camz);
    }

    void _update_outglow()
    {
        float factor = this.elapsed/MainTitle.OUTGLOW_LENGTH;
        // The colour swings between outglow_start and outglow_end on a 4-second sine, starting
        // halfway. Its alpha is 1 - cos(alpha·π/2), which is about 0.29 when alpha is 0.5.
        factor = Mathf.Sin(factor * Mathf.PI) * 0.5f + 0.5f;
        float alp = 1f - Mathf.Cos(this.alpha * Mathf.PI * 0.5f);
        Color c = Color.Lerp(this.outglow_start, this.outglow_end, factor);
        c.a = alp;
        this.outGlow.material.SetColor("_TintColor", c);
    }
    void _update_alpha()
    {
        // Background and fragment fade to half of alpha, glow and dust scale their saved alphas by
        // alpha, and the logo uses the eased value.
        float value = 1f - Mathf.Cos(this.alpha*Mathf.PI*0.5f);

        Color c = this.background.material.GetColor("_TintColor");
        c.a = this.alpha * 0.5f;
        this.background.material.SetColor("_TintColor", c);

        c = this.fragment.material.GetColor("_TintColor");
        c.a = this.alpha * 0.5f;
        this.fragment.material.SetColor("_TintColor", c);
        
        c = this.logo.material.GetColor("_TintColor");
        c.a = value * this.logoAlpha;
        this.logo.material.SetColor("_TintColor", c);

        c = this.glow.material.GetColor("_TintColor");
        c.a = this.alpha * this.glowAlpha;
        this.glow.material.SetColor("_TintColor", c);

        c = this.dust.material.GetColor("_TintColor");
        c.a = this.alpha * this.dustAlpha;
        this.dust.material.SetColor("_TintColor", c);
    }
}
