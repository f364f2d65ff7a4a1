/*
 * Sets this object's Image sprite on Awake to the entry at the localized sprite index. An index
 * past the array's end falls back to entry 1, or to entry 0 when there is a single sprite.
 */
using UnityEngine;

public class LocalizeSprite : MonoBehaviour {
    public Sprite[] sprites;
    private void Awake()
    {

        if (sprites != null && sprites.Length>0)
        {
            if (Localization.Singleton.LocalSpriteIndex < sprites.Length)
            {
                transform.GetComponent<UnityEngine.UI.Image>().sprite = sprites[Localization.Singleton.LocalSpriteIndex];
            }else
            {
                transform.GetComponent<UnityEngine.UI.Image>().sprite = sprites[sprites.Length > 1 ? 1 : 0];
            }
        }
    }
}
