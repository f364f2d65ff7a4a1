/*
 * Resizes UI around a Text label to fit its content. When parentFrame is set, that frame is sized
 * to the text's preferred size plus parentFrameDelta. Otherwise, when horizontal overflow is on,
 * the label's own rect width is set to its preferred width. SetText, Awake and Start each trigger
 * Fit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFit : MonoBehaviour
{
    Text text;

    string str_by_fit;
    bool textChanged = false;
    string strText = string.Empty;

    public RectTransform parentFrame;
    /// <summary>
    /// A component of -1 turns sizing off on that axis; the same -1 sentinel in minSize means no
    /// minimum.
    /// </summary>
    public Vector2 parentFrameDelta = Vector2.one * -1;
    public Vector2 minSize = Vector2.one * -1;
    
    public string GetText()
    {
        return text.text;
    }

    public void SetColor(Color col)
    {
        if (text != null)
            text.color = col;
    }

    public void SetText(string str)
    {
        if (null != text)
        {
            text.text = str;
            Fit();
        }
        else
        {
            // Awake has not run yet, so the string is kept and applied there.
            strText = str;
            textChanged = true;
        }
    }

    void Awake()
    {
        text = this.GetComponent<Text>();
        if (text == null)
        {
            GameDebug.LogError("Can not found '" + name + "' at TextFit");
            Destroy(this);
            return;
        }

        /////////////==Error==//////////////
        if ((parentFrame == null || parentFrame == this.transform) &&
            (text.horizontalOverflow != HorizontalWrapMode.Overflow || text.verticalOverflow != VerticalWrapMode.Overflow))
        {
            GameDebug.LogError("TextFit(" + name + ") use only overfloaw!!!");
            Destroy(this);
            return;
        }
        if (textChanged)
        {
            text.text = strText;
            Fit();
        }
    }
    void Fit()
    {
        if (parentFrame != null)
        {
            // For example, a preferred width of 80 with a delta of 20 gives 100, and a minSize.x
            // of 120 raises that to 120.
            if (parentFrameDelta.x != -1)
            {
                float preferWidth = text.preferredWidth;
                //指定大小时不能取大于  指定大小的值
                if (text.horizontalOverflow == HorizontalWrapMode.Wrap)
                {
                    RectTransform textRect = text.GetComponent<RectTransform>();
                    if (preferWidth > textRect.rect.width)
                    {
                        preferWidth = textRect.rect.width;
                    }
                }
                float SizeX = preferWidth + parentFrameDelta.x;
                if (minSize.x != -1 && minSize.x > SizeX)
                    SizeX = minSize.x;
                parentFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, SizeX);
            }
            if (parentFrameDelta.y != -1)
            {
                float prefereHeight = text.preferredHeight;
                //指定大小时不能取大于  指定大小的值
                if (text.verticalOverflow == VerticalWrapMode.Truncate)
                {
                    RectTransform textRect = text.GetComponent<RectTransform>();
                    if (prefereHeight > textRect.rect.height)
                    {
                        prefereHeight = textRect.rect.height;
                    }
                }
                float SizeY = prefereHeight + parentFrameDelta.y;
                if (minSize.y != -1 && minSize.y > SizeY)
                    SizeY = minSize.y;
                parentFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, SizeY);
            }
        }
        else if (text.horizontalOverflow == HorizontalWrapMode.Overflow)
        {
            RectTransform rt = this.transform as RectTransform;
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.text.preferredWidth);
        }
        str_by_fit = text.text;
    }

    void Start()
    {        
        Fit();
    }

}
