using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scroll list whose elements swell toward the middle of the view, like a fish-eye lens. The
/// owner clears it with StartAdd, hands each element to AddScrollElt and calls FinishAdd, which
/// lays the elements out one after another along the scroll direction; every frame each element is
/// scaled from maxScale at the centre of the view down to minScale at its edge.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class JDRFishEyeScrollControl : MonoBehaviour
{
    public float spacing = 0f;
    public float minScale = 0.8f;
    public float maxScale = 1f;

    private ScrollRect scroll;
    private readonly List<RectTransform> elts = new List<RectTransform>();

    void Awake()
    {
        scroll = GetComponent<ScrollRect>();
    }

    /// <summary>
    /// Destroys the elements of the previous fill.
    /// </summary>
    public void StartAdd()
    {
        if (scroll == null) scroll = GetComponent<ScrollRect>();
        foreach (RectTransform rt in elts)
        {
            if (rt != null) Destroy(rt.gameObject);
        }
        elts.Clear();
    }

    public void AddScrollElt(RectTransform rt)
    {
        if (scroll == null) scroll = GetComponent<ScrollRect>();
        rt.SetParent(scroll.content, false);
        rt.localScale = Vector3.one;
        elts.Add(rt);
    }

    /// <summary>
    /// Places the elements and sizes the content to hold them. With recreation the content goes
    /// back to its start; with resetPos the scroll position goes back to the first element.
    /// </summary>
    public void FinishAdd(bool recreation, bool resetPos)
    {
        if (scroll == null) scroll = GetComponent<ScrollRect>();
        RectTransform content = scroll.content;
        bool horizontal = scroll.horizontal;
        float pos = 0f;
        foreach (RectTransform rt in elts)
        {
            Vector2 size = rt.rect.size;
            rt.anchorMin = rt.anchorMax = horizontal ? new Vector2(0f, 0.5f) : new Vector2(0.5f, 1f);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchoredPosition = horizontal ? new Vector2(pos + size.x * 0.5f, 0f) : new Vector2(0f, -(pos + size.y * 0.5f));
            pos += (horizontal ? size.x : size.y) + spacing;
        }
        if (elts.Count > 0) pos -= spacing;
        Vector2 sd = content.sizeDelta;
        if (horizontal) sd.x = pos; else sd.y = pos;
        content.sizeDelta = sd;
        if (recreation) content.anchoredPosition = Vector2.zero;
        if (resetPos) scroll.normalizedPosition = horizontal ? new Vector2(0f, scroll.normalizedPosition.y) : new Vector2(scroll.normalizedPosition.x, 1f);
        _scaleElts();
    }

    void LateUpdate()
    {
        _scaleElts();
    }

    private void _scaleElts()
    {
        if (scroll == null) return;
        RectTransform view = scroll.viewport != null ? scroll.viewport : (RectTransform)scroll.transform;
        Vector3 centre = view.TransformPoint(view.rect.center);
        float half = (scroll.horizontal ? view.rect.width : view.rect.height) * 0.5f;
        if (half <= 0f) return;
        foreach (RectTransform rt in elts)
        {
            if (rt == null) continue;
            Vector3 local = view.InverseTransformPoint(rt.position) - view.InverseTransformPoint(centre);
            float dist = Mathf.Abs(scroll.horizontal ? local.x : local.y) / half;
            float s = Mathf.Lerp(maxScale, minScale, Mathf.Clamp01(dist));
            rt.localScale = new Vector3(s, s, 1f);
        }
    }
}
