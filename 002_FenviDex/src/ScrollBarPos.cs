/*
 * Puts a ScrollRect's vertical scroll at the top or the bottom when asked and again each time the
 * object is enabled, keeping the last choice in pos.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBarPos : MonoBehaviour
{
    public enum EScrollBarPos
    {
        Top,
        Bottm
    }
    public  EScrollBarPos pos = EScrollBarPos.Top;

    private ScrollRect  scrollRect = null;
  
    /// <summary>
    /// Reuses the component already on the ScrollRect or adds one.
    /// </summary>
    public static ScrollBarPos Set(ScrollRect rect,EScrollBarPos pos)
    {
        ScrollBarPos barPos = rect.GetComponent<ScrollBarPos>();
        if (barPos == null)
            barPos = rect.gameObject.AddComponent<ScrollBarPos>();
        barPos.SetScrollBarPos(pos);
        return barPos;
    }

    public void SetScrollBarPos(EScrollBarPos pos)
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
            // With no ScrollRect found, it returns without storing pos.
            if (scrollRect == null)
                return;
        }
        
        this.pos = pos;
        if (pos == EScrollBarPos.Top)
            scrollRect.verticalNormalizedPosition = 1;
        else if (pos == EScrollBarPos.Bottm)
            scrollRect.verticalNormalizedPosition = 0;
    }

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    void OnEnable()
    {
        SetScrollBarPos(pos);
    }
}
