/*
 * Animates the child images Eff0 and Eff1 every frame: both pulse in scale from 1 to 1.1 as 1 +
 * 0.1·sin²(t), peaking at t = π/2. Meanwhile Eff0 turns clockwise in whole-degree steps at 4 per
 * unit of t and Eff1 turns counterclockwise at 8.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarEffect : MonoBehaviour
{
    float fTime;

    Image[] imgEffects = new Image[2];
    
    void Start()
    {
        imgEffects[0] = transform.FindChild("Eff0").GetComponent<Image>();
        imgEffects[1] = transform.FindChild("Eff1").GetComponent<Image>();
    }

    void Update()
    {
        fTime += Time.fixedDeltaTime;

        float fEffectScale0 = Mathf.Sin(fTime * 1.0f);
        fEffectScale0 = 1f + fEffectScale0 * fEffectScale0 * 0.1f;

        float fEffectScale1 = Mathf.Sin(fTime * 1.0f);
        fEffectScale1 = 1f + fEffectScale1 * fEffectScale1 * 0.1f;

        imgEffects[0].rectTransform.localScale = new Vector3(fEffectScale0, fEffectScale0, 1);
        imgEffects[1].rectTransform.localScale = new Vector3(fEffectScale1, fEffectScale1, 1);

        imgEffects[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(fTime * 4.0f));
        imgEffects[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(fTime * 8.0f));
    }
}
