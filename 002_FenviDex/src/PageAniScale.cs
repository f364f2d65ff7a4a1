/*
 * Sets local X and Y scale from keys blended linearly toward the next key, holding the final key
 * at the end; Z scale is always forced to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageAniScale : PageAni
{
    [System.Serializable]
    public class ScaleKey : PageAni.Key
    {
        public Vector2 scale;
    }

    public ScaleKey[] key;

    // ------------------------------

    public override void Set(float elapsed)
    {
        float rate = GetRate(elapsed);
        Vector2 from_value = key[last_idx].scale;
        if (last_idx < key.Length - 1)
        {
            from_value = from_value * (1 - rate) + key[last_idx + 1].scale * rate;
        }

        transform.localScale = new Vector3(from_value.x, from_value.y, 1);
    }

    protected override void Awake()
    {
        _register_key(key);
    }
}
