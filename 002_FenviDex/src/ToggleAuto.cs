/*
 * Shows the auto-battle toggle. SetAuto switches the sprite index and plays a success effect.
 * Update spins the effect image and pulses the shine alpha while the shine is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleAuto : MonoBehaviour
{
    /// <summary>
    /// 备用  今后可能改动
    /// </summary>
    public enum FightOperateMode : int
    {
        HAND = 0,
        AUTO,
        MAX
    }

    public UnityEngine.UI.Image img;
    public UnityEngine.UI.Image effect;
    public RectTransform rt;
    public UnityEngine.UI.Image shine;
    float elapsed = 0;
    const float yOff = 0;
    const float yOn = 0;

    UUISpriteSelector operateSprite;
    GUIEffect gui_eff;

    public void SetAuto(int value)
    {
        // The first call only caches the selector and plays no effect; every later call plays it.
        if (null == operateSprite)
        {
            operateSprite = this.GetComponent<UUISpriteSelector>();
        }
        else
        {
            PlaySucEff();
        }
        operateSprite.SetIndex(value);
    }

    void Update()
    {
        Vector2 postion = rt.anchoredPosition;
        if (!shine.enabled)
        {
            if (postion.y == yOff) return;
            postion.y = Mathf.Max(yOff, postion.y - Time.unscaledDeltaTime * 200);
        }
        else
        {//shine
            // elapsed grows at 0.5 per second and wraps at 0.5, so the effect turns from 0 to 180
            // degrees each second.
            elapsed += Time.unscaledDeltaTime * 0.5f;
            if (elapsed > 0.5f)
                elapsed -= 0.5f;
            this.effect.transform.eulerAngles = new Vector3(0, 0, 360 * elapsed);
            // The alpha completes two sine cycles for each wrap of elapsed. For example, at
            // elapsed 0.0625 the sine is 1 and the alpha is 1.
            float a = Mathf.Sin(elapsed * 3.1415927f * 8) * 0.5f + 0.5f;
            this.shine.color = new Color(1, 1, 1, a);
            if (postion.y < yOn)
            {
                postion.y = Mathf.Min(yOn, postion.y + Time.unscaledDeltaTime * 200);
            }
        }        
    }
    public void SetActive(bool bo)
    {
        rt.gameObject.SetActive(bo);
    }
    public void PlaySucEff()
    {
        // The GUIEffect is added once and reused.
        if (null == gui_eff)
        {
            gui_eff = rt.gameObject.AddComponent<GUIEffect>();
        }
        // Disabling and re-enabling the component restarts the effect on every call.
        gui_eff.enabled = false;
        gui_eff.eff = "AutoBattle";
        gui_eff.enabled = true;
    }
}
