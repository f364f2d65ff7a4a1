/*
 * Fades a UI element's alpha up and down in a loop, and works on a CanvasGroup on the same object
 * if there is one, otherwise on its MaskableGraphic. Begin adds the component or reuses the
 * existing one, sets its range and speed, and enables it. End only disables it. Each enable
 * restarts the cycle from zero alpha, and Update drives the wave from unscaled time. Destroying
 * the component puts back the alpha or color that Awake read.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 应用闪烁
/// </summary>
public class AlphaFlicker : MonoBehaviour
{
    public float minAlpha = 0.0f;
    public float maxAlpha = 1.0f;

    public float maxRatio = 1f;

    public float speed = 1.0f;

    // 只在最顶层生效
    public bool work_only_focused = true;

    MaskableGraphic graphic;

    CanvasGroup group;

    Color originalCol;

    Page parentPage;

    float timer = 0.0f;

    bool first = true;

    /// <summary>
    /// Reusing an existing component means repeated calls only retune it. A null object returns
    /// null.
    /// </summary>
    public static AlphaFlicker Begin(GameObject obj, float minAlpha = 0.0f, float maxAlpha = 1.0f, float speed = 1.0f,float maxRatio=1)
    {
        if (obj == null) return null;
        var af = obj.GetComponent<AlphaFlicker>();
        if (af == null) af = obj.AddComponent<AlphaFlicker>();
        af.minAlpha = minAlpha;
        af.maxAlpha = maxAlpha;
        af.speed = speed;
        af.maxRatio = maxRatio;
        af.enabled = true;
        return af;
    }

    public static void End(GameObject obj)
    {
        if (obj == null) return;

        var af = obj.GetComponent<AlphaFlicker>();
        if (af != null) af.enabled=false;
    }

    void Awake()
    {
        group = GetComponent<CanvasGroup>();

        if (group)
        {
            // With a group, only the alpha is recorded, so OnDestroy restores just group.alpha.
            originalCol.a = group.alpha;
            return;
        }

        graphic = GetComponent<MaskableGraphic>();
         
        
        originalCol = graphic.color;
    }

    void OnDestroy()
    {
        if (group)
        {
            group.alpha = originalCol.a;
            return;
        }

        graphic.color = originalCol;
    }

    void OnEnable()
    {
        // Restarting the timer makes every enable begin at minAlpha, because sin(0) is 0.
        timer = 0.0f;

        if (group)
        {
            group.alpha = 0;
            return;
        }

        var col = originalCol;
        col.a = 0;
        graphic.color = col;
    }

    void Update()
    {
        // The parent page is looked up once, on the first Update, and then kept for the life of
        // the component.
        if (first)
        {
            parentPage = GetComponentInParent<Page>();
            first = false;
        }

        // Under a page that is not the focused one, the timer does not advance, so the wave pauses
        // and later resumes where it stopped.
        if (work_only_focused && parentPage != null && PageMgr.focused != parentPage) return;

        // Unscaled time keeps the flicker running while Time.timeScale is 0.
        timer += Time.unscaledDeltaTime;

        // The absolute sine repeats every 1/speed seconds. With speed 1, timer 0.5 gives
        // sin(π/2)=1, which is maxAlpha, and timer 1 gives 0, which is minAlpha again.
        float a = minAlpha + Mathf.Abs(Mathf.Sin(timer * Mathf.PI * speed)) * (maxAlpha - minAlpha);

        if (group)
        {
            group.alpha = a;
            return;
        }

        // A disabled graphic keeps its color untouched.
        if (graphic.enabled)
        {
            var col = graphic.color;
            col.a = a;
            graphic.color = col;
        }
    }
}
