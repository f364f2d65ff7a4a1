/*
 * Rotates the object about Z to an angle in degrees, blended linearly between keys and held at the
 * last key once past it; any X or Y rotation is replaced.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageAniRot : PageAni
{
    [System.Serializable]
    public class RotKey : PageAni.Key
    {
        public float angle;
    }

    public RotKey[] key;

    // ------------------------------

    public override void Set(float elapsed)
    {
        float rate = GetRate(elapsed);
        float from_value = key[last_idx].angle;
        if (last_idx < key.Length - 1)
        {
            from_value = from_value * (1 - rate) + key[last_idx + 1].angle * rate;
        }

        transform.localRotation = Quaternion.Euler(0, 0, from_value);
    }

    protected override void Awake()
    {
        _register_key(key);
    }
}
