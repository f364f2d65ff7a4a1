/*
 * Shakes the object. Position and scale noise strengths are each blended linearly between keys. A
 * positive position noise adds an offset of exactly that length in a random direction in the XY
 * plane. A positive scale noise multiplies the scale by a random factor between 1 minus and 1 plus
 * the noise. Both are applied on top of the current transform, so the effects build up across
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageAniQuake : PageAni
{
    [System.Serializable]
    public class QuakeKey : PageAni.Key
    {
        public float posNoise;
        public float scaleNoise;
    }

    public QuakeKey[] key;

    // ------------------------------

    public override void Set(float elapsed)
    {
        // pos
        {
            float rate = GetRate(elapsed);
            float from_value = key[last_idx].posNoise;
            if (last_idx < key.Length - 1)
            {
                from_value = from_value * (1 - rate) + key[last_idx + 1].posNoise * rate;
            }

            // Zero or negative noise leaves the position alone.
            if (from_value > 0f)
            {
                float angle = Random.Range(0f, 360f);
                Vector3 anchoredPosition = Quaternion.Euler(0, 0, angle) * (Vector3.up * from_value);
                transform.localPosition = transform.localPosition + anchoredPosition;
            }
        } 
        // scale
        {
            float rate = GetRate(elapsed);
            float from_value = key[last_idx].scaleNoise;
            if (last_idx < key.Length - 1)
            {
                from_value = from_value * (1 - rate) + key[last_idx + 1].scaleNoise * rate;
            }

            if (from_value > 0f)
            {
                // 计算vibration参数
                float scale = Random.Range(-from_value, from_value) + 1.0f;
                transform.localScale = transform.localScale * scale;
            }
        }
        
    }

    protected override void Awake()
    {
        _register_key(key);
    }
}
