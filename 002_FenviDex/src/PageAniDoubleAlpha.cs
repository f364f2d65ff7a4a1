using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates the top and bottom alpha of a TextGradient separately. Each key holds both alphas; Set
/// lerps each between the current key and the next with the eased rate, then writes them into the
/// text colour and into m_BottomColor. The red, green and blue channels of both colours are kept as
/// they were.
/// </summary>
public class PageAniDoubleAlpha : PageAni
{
    [System.Serializable]
    public class DoubleAlphaKey : PageAni.Key
    {
        public float alpha = 1f;

        public float alpha_bottom = 1f;
    }

    public PageAniDoubleAlpha.DoubleAlphaKey[] key;

    private TextGradient txt;

    public override void Set(float elapsed)
    {
        float rate = GetRate(elapsed);
        float topAlpha = key[last_idx].alpha;
        float bottomAlpha = key[last_idx].alpha_bottom;
        if (last_idx < key.Length - 1)
        {
            topAlpha = Mathf.Lerp(topAlpha, key[last_idx + 1].alpha, rate);
            bottomAlpha = Mathf.Lerp(bottomAlpha, key[last_idx + 1].alpha_bottom, rate);
        }
        // Without a TextGradient on the same object the computed alphas are simply dropped.
        if ((bool)txt)
        {
            Color color = txt.color;
            color.a = topAlpha;
            txt.color = color;
            color = txt.m_BottomColor;
            color.a = bottomAlpha;
            txt.m_BottomColor = color;
        }
    }

    protected override void Awake()
    {
        _register_key(key);
        txt = GetComponent<TextGradient>();
    }
}
