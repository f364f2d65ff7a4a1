/*
 * Moves a RectTransform's anchored position between keyframe positions. Each axis blends linearly
 * from the key at last_idx toward the next, and the final key holds at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageAniPos : PageAni
{
    [System.Serializable]
    public class PosKey : PageAni.Key
    {
        public Vector2 pos;
    }

    public PosKey[] key;

    // ------------------------------

    public override void Set(float elapsed)
    {
        float rate = GetRate(elapsed);
        Vector2 from_value = key[last_idx].pos;
        if (last_idx < key.Length - 1)
        {
            from_value = from_value * (1 - rate) + key[last_idx + 1].pos * rate;
        }

        // The cast throws unless the object is a UI element with a RectTransform.
        RectTransform rt = (RectTransform)transform;
        rt.anchoredPosition = new Vector2(from_value.x, from_value.y);
    }

    protected override void Awake()
    {
        _register_key(key);
    }
}
