/*
 * Animates a graphic's colour toward a target over unscaled time and keeps the CanvasGroup's alpha
 * equal to the colour's alpha. Once the colour matches the target, Update turns the component off
 * and, if asked, deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIColorAnim : MonoBehaviour {
    public bool complete { get { return targetColor == graphic.color; } }
    MaskableGraphic graphic;
    CanvasGroup group;

    Color startColor;
    Color targetColor;

    float timeLength;
    float timer = 0;
    bool autoDeactivate = false;

    public void ChangeColor(Color target, float time = 0, bool deactivate = false)
    {
        // A page's Awake may change the colour before this one's Awake has run.
        if (graphic == null) Awake();
        startColor = graphic.color;
        targetColor = target;
        timeLength = time;
        timer = 0;
        autoDeactivate = deactivate;

        enabled = true;
        // A time of zero or less applies the colour at once; the next Update sees the match and
        // disables the component.
        if (time <= 0)
        {
            graphic.color = targetColor;
            if (group)
                group.alpha = graphic.color.a;
        }
    }

    public void FadeIn(float time)
    {
        ChangeColor(new Color(graphic.color.r, graphic.color.g, graphic.color.b, 1f), time);
    }

    public void FadeOut(float time)
    {
        ChangeColor(new Color(graphic.color.r, graphic.color.g, graphic.color.b, 0f), time);
    }


    void Awake()
    {
        graphic = GetComponent<MaskableGraphic>();
        group = GetComponent<CanvasGroup>();
        targetColor = graphic.color;
        if (group)
            group.alpha = graphic.color.a;
    }

    void Update()
    {
        if (targetColor == graphic.color)
        {
            enabled = false;
            if (autoDeactivate)
                gameObject.SetActive(false);
            return;
        }

        timer += Time.unscaledDeltaTime;
        // Example: with time 2, after 1 s t is 0.5, halfway between start and target. At t 1 Lerp
        // returns the target exactly, which ends the animation.
        float t = Mathf.Min(1f, timer / timeLength);

        graphic.color = Color.Lerp(startColor, targetColor, t);
        if (group)
            group.alpha = graphic.color.a;
    }
}
