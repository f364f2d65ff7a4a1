using UnityEngine;

/// <summary>
/// A battle word popup ("word" instead of a number) shown over the hit position. It rises and
/// fades like a normal damage number, then goes back to the page's DAMAGEWORD pool.
/// </summary>
public class DamageWord : Damage
{
    [HideInInspector]
    public string word = string.Empty;

    private static float LIFE_TIME = 1.0f;
    private static float HALF_TIME = LIFE_TIME * 0.5f;

    public override void Init()
    {
        text.text = word;
        _init();
        DamageType = EnumDamage.DAMAGEWORD;
    }

    void Update()
    {
        float delta = Time.unscaledTime - timeToStart;

        // Rises up to 100 units along a quarter cosine, like DamageNor.
        float ve = 1f - Mathf.Cos(Mathf.Min(1f, delta) * Mathf.PI * 0.5f);
        RectTransform trans = (RectTransform)transform;
        trans.anchoredPosition = new Vector2(0, ve * 100);

        if (delta > HALF_TIME)
        {
            color.a = Mathf.Max(0f, 1f - (delta - HALF_TIME) / HALF_TIME);
            text.color = color;
        }
        if (delta > LIFE_TIME)
        {
            PoolDamageObj();
        }
    }
}
