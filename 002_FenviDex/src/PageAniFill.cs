/*
 * Animates an Image's fill amount between keyframes. It blends linearly from the key at last_idx
 * toward the next key by the base class's rate and holds the last key's value past the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageAniFill : PageAni
{
    [System.Serializable]
    public class FillKey : PageAni.Key
    {
        public float fill;
    }

    public FillKey[] key;

    // ------------------------------

    private Image img;

    public override void Set(float elapsed)
    {
        float rate = GetRate(elapsed);
        float from_value = key[last_idx].fill;
        if (last_idx < key.Length - 1)
        {
            // With fills 0.2 and 0.8 at rate 0.5, the result is 0.5.
            from_value = from_value * (1 - rate) + key[last_idx + 1].fill * rate;
        }
        img.fillAmount = from_value;
    }

    protected override void Awake()
    {
        _register_key(key);
        img = GetComponent<Image>();
    }
}
