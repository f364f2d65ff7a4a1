/*
 * Animates one emoticon sprite flying from the sender's slot to the receiver's slot. Create copies
 * the "EmoticonFly" template under PageMgr.obj and calls Init, which loads the face sprite and
 * stores both positions, with each slot size packed into the z of start and end. Start then runs
 * the phases in unscaled time: grow in with a fade, rest, fly while resizing, then hide with a
 * sound and effect, and destroy one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EmoticonFly : MonoBehaviour
{
    /// <summary>
    /// Multipliers of a slot size: the icon appears at 2x and settles at 1.2x.
    /// </summary>
    static float SIZE_S = 2f;
    static float SIZE_E = 1.2f;
    static float FIRST_SPD = 2f; // 1m에 0.5초
    static float REST_TIME = 1f; // 시작후 대기 시간
    static float SECOND_SPD = 3f; // 1m에 0.33초

    [HideInInspector]
    public Vector3 start;
    [HideInInspector]
    public Vector3 end;
    [HideInInspector]
    public float pos_z;

    IEnumerator Start()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();

        ContainerSys.SoundContainer.single.Play("reward", 1.4f, false);

        float elapsed = 0f;
        // elapsed grows by 2 per second, so this phase takes about 0.5 s. Alpha reaches 1 halfway
        // through, at elapsed 0.5.
        while(elapsed < 1f)
        {
            elapsed += FIRST_SPD * Time.unscaledDeltaTime;
            _set_size(elapsed);
            cg.alpha = Mathf.Min(1f, elapsed * 2f);
            yield return null;
        }

        elapsed = 0f;
        cg.alpha = 1f;
        while (elapsed < REST_TIME)
        {
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }
        elapsed = 0f;
        // About 0.33 s at 3 per second. Passing elapsed + 1 sends _set_size into its second
        // branch.
        while(elapsed < 1f)
        {
            elapsed += SECOND_SPD * Time.unscaledDeltaTime;
            _set_pos(elapsed);
            _set_size(elapsed + 1f);
            yield return null;
        }

        cg.alpha = 0f;
        ContainerSys.SoundContainer.single.Play("flash", 1.4f, true);
        Any3D.AddGUIEffect(transform, "btnpressround", string.Empty, 1.0f, false);

        yield return new WaitForSeconds(1f);

        Destroy(gameObject);
    }

    void Init(Emoticon.FACE face, Vector3 posS, Vector3 posE, float sizeS, float sizeE )
    {
        // If the sprite for this face cannot be set, the object is destroyed and nothing is
        // placed.
        if (ContainerSys.TexContainer.single.SetSprite("EMT_" + face.ToString(), GetComponent<Image>()) == false)
        {
            Destroy(gameObject);
            return;
        }

        transform.localScale = Vector3.one;

        start = new Vector3(posS.x, posS.y, sizeS);
        end = new Vector3(posE.x, posE.y, sizeE);
        pos_z = posS.z;

        // Places the icon at the sender at 2x size before its first frame.
        _set_pos(0f);
        _set_size(0f);
    }

    public static void Create(Emoticon.FACE face, Vector3 posS, Vector3 posE, float sizeS, float sizeE )
    {
        GameObject uiOrigin = UIContainer.single.Get("EmoticonFly");
        GameObject ui = ContainerSys.ContainerMonitor.Instantiate<GameObject>(uiOrigin);
        ui.name = "EmoticonFly";
        ui.transform.SetParent(PageMgr.obj.transform);

        EmoticonFly fly = ui.GetComponent<EmoticonFly>();
        fly.Init(face, posS, posE, sizeS, sizeE);
    }

    /// <summary>
    /// Ease-in along the path: rate 0.5 gives 1 - cos 45° ≈ 0.29 of the way. The z from Lerp is
    /// overwritten with pos_z.
    /// </summary>
    void _set_pos(float rate)
    {
        float rateDec = 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);
        Vector3 posPerson = Vector3.Lerp(start, end, rateDec);
        posPerson.z = pos_z;
        transform.position = posPerson;
    }

    /// <summary>
    /// From 0 to 1, eases out from 2x to 1.2x of the start size. From 1 to 2, eases in from 1.2x of
    /// the start size to 1.2x of the end size. With sizes 100 and 80, that is 200, then 120, then
    /// 96.
    /// </summary>
    void _set_size(float rate)
    {
        // The last frame of the flight can push elapsed + 1 past 2, so it is clamped.
        rate = Mathf.Min(2f, rate);
        RectTransform tr = (RectTransform)transform;

        float size;
        if (rate < 1f)
        {
            float rateDec = Mathf.Sin(rate * Mathf.PI * 0.5f);
            size = Mathf.Lerp(start.z * SIZE_S, start.z * SIZE_E, rateDec);
            tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
            tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
            return;
        }
        rate--;

        float rateDecB = 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);
        size = Mathf.Lerp(start.z * SIZE_E, end.z * SIZE_E, rateDecB);
        tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
        tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
    }

}
