/*
 * Plays a ping marker on a map tile, then destroys itself. StartPing moves the marker to the
 * tile's anchored position, records the tile size and starts a 2.6 s coroutine. The coroutine
 * sizes a tile highlight 4 units larger than the tile and cycles its color each frame. It also
 * resizes two rings through _set_round_size, the outer ring running 0.15 s ahead with a larger
 * middle size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class GuildWarSkillPing : MonoBehaviour
{
    static float MAX_RING = 800f;
    static float MID_RING = 70f;
    static float MIN_RING = 30f;
    static float TIME_SHIFT_EX = 0.15f;

    public Image imgRound;
    public Image imgRoundEx;
    public Image imgTile;

    Vector2 tile_size = Vector2.one;

    public void StartPing(RectTransform parent, byte byPosX, byte byPosY)
    {
        if (!parent) return;

        var rt = (RectTransform)transform;
        rt.anchoredPosition = parent.anchoredPosition;

        tile_size.x = parent.rect.height;
        tile_size.y = parent.rect.width;

        StartCoroutine(_animate());
    }

    System.Collections.IEnumerator _animate()
    {
        float elapsed = 0f;
        imgTile.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, tile_size.x + 4f);
        imgTile.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, tile_size.y + 4f);

        int idx = 0;
        while (elapsed < 2.6f)
        {
            elapsed = Mathf.Min(2.6f, elapsed + Time.unscaledDeltaTime);
            
            _set_round_size(elapsed, imgRound.rectTransform, MID_RING);
            _set_round_size(elapsed + TIME_SHIFT_EX, imgRoundEx.rectTransform, (MID_RING+20f));

            idx++;
            // idx runs 1, 2, 0, … so the highlight changes color every frame.
            if (idx > 2) idx = 0;

            if(idx == 0)
            {
                imgTile.color = new Color(0f, 0.25f, 0f, 1f);
            }
            else if(idx == 1)
            {
                imgTile.color = new Color(0f, 1f, 0f, 1f);
            }
            else if(idx == 2)
            {
                imgTile.color = new Color(1f, 1f, 1f, 1f);
            }
            yield return null;
        }

        Destroy(gameObject);
    }

    void _set_round_size(float elapsed, RectTransform rt, float mid_ring)
    {
        float w = 0f;
        // Three phases: from 0 to 0.4 s the ring shrinks from 800 to 30 with a sine ease-out; from
        // 0.4 to 2.4 s it pulses between 30 and mid_ring; from 2.4 to 2.6 s it shrinks to 0, and
        // any later time leaves w at 0.
        if (elapsed < 0.4f)
        {
            float rate = elapsed / 0.4f;
            rate = Mathf.Sin(rate * Mathf.PI * 0.5f);
            w = Mathf.Lerp(MAX_RING, MIN_RING, rate);
        }
        else if (elapsed < 2.4f)
        {
            // rate passes 1 after 0.8 s, so the cosine repeats: at 0.8 s rate is 1 and the ring is
            // mid_ring, at 1.2 s rate is 2 and it is back to 30.
            float rate = (elapsed - 0.4f) / 0.4f;
            rate = 0.5f - Mathf.Cos(rate * Mathf.PI) * 0.5f;
            w = Mathf.Lerp(MIN_RING, mid_ring, rate);
        }
        else if (elapsed < 2.6f)
        {
            float rate = (elapsed - 2.4f) / 0.2f;
            rate = 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);
            w = Mathf.Lerp(mid_ring, 0f, rate);
        }

        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, w);
    }
}
