using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates colour from keys. Set blends the start key of the current segment with the next one and
/// writes the result to exactly one target: a CanvasGroup's alpha if present, else an Image's
/// colour, else a Text's colour.
/// </summary>
public class PageAniColor : PageAni
{
    [System.Serializable]
    public class ColorKey : PageAni.Key
    {
        public Color color = Color.white;
    }

    public PageAniColor.ColorKey[] key;

    private CanvasGroup alpha;

    private Image img;

    private Text txt;

    public override void Set(float elapsed)
    {
        float rate = GetRate(elapsed);
        Color color = key[last_idx].color;
        // At the last key there is no next one, so its colour is used unblended.
        if (last_idx < key.Length - 1)
        {
            color = color * (1f - rate) + key[last_idx + 1].color * rate;
        }
        if (alpha)
        {
            alpha.alpha = color.a;
        }
        else if ((bool)img)
        {
            img.color = color;
        }
        else if ((bool)txt)
        {
            txt.color = color;
        }
    }

    protected override void Awake()
    {
        // Registering first is harmless even when it destroys the component, because Unity removes
        // it only after the current frame.
        _register_key(key);
        img = GetComponent<Image>();
        txt = GetComponent<Text>();
        alpha = GetComponent<CanvasGroup>();
    }
}
