using UnityEngine;

/// <summary>
/// Gold pickup message shown over a world position. It keeps its colour, drifts upward, fades
/// out and goes back to the page's Msg pool.
/// </summary>
public class MsgGold : Damage
{
    private static float LIFE_TIME = 1.5f;
    private static float FADE_TIME = 0.5f;

    public override void Init()
    {
        _init();
        DamageType = EnumDamage.Msg;
    }

    public void SetText(string msg)
    {
        text.text = msg;
    }

    void Update()
    {
        float delta = Time.unscaledTime - timeToStart;

        RectTransform trans = (RectTransform)transform;
        trans.anchoredPosition = new Vector2(0, Mathf.Min(delta, LIFE_TIME) * 40f);

        // The last FADE_TIME seconds fade the text out.
        if (delta > LIFE_TIME - FADE_TIME)
        {
            color.a = Mathf.Clamp((LIFE_TIME - delta) / FADE_TIME, 0f, 1f);
            text.color = color;
        }
        if (delta > LIFE_TIME)
        {
            PoolDamageObj();
        }
    }
}
