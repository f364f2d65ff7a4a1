/*
 * Keeps a text, its background and a set of linked UI elements sized and placed to follow the
 * text's preferred width. Awake records the designer-set text width, background width and each
 * linked element's starting anchored position. Update polls the text every frame. When the string
 * changes, the text is widened to its preferred width plus padding, and the linked elements and
 * the background are shifted or grown by the same difference. Every change is measured from the
 * recorded originals, not from the previous state, so repeated updates do not add up.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FastBuf;

public class FlexibleTextFitBgElt : MonoBehaviour {

    public List<RectTransform> listRePosElt = new List<RectTransform>();       //相关的联动UI
    public RectTransform rtChangeBg;           //变化的BG
    public Text textChange;                    //变化的Text
    public bool isLeftAlgin = false;           //是否是左对齐

    private List<Vector2> listPosElt = new List<Vector2>();    //初始位置
    private float textWidth = 0;               //文本宽度
    private float changeBgWidth = 0;           //变化BG的宽度
    private string strChangeText;

    void Awake()
    {
        //存储位置信息
        foreach (RectTransform rtElt in listRePosElt)
        {
            if (rtElt != null)
            {
                // Positions are stored only for non-null entries.
                listPosElt.Add(new Vector2(rtElt.anchoredPosition.x, rtElt.anchoredPosition.y));
            }
        }

        if (textChange)
        {
            textWidth = textChange.GetComponent<RectTransform>().rect.width;
        }
        if (rtChangeBg)
        {
            changeBgWidth = rtChangeBg.rect.width;
        }
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (textChange != null)
        {
            // Passing the text's own current value lets the comparison below detect edits that
            // other code makes directly to textChange.text.
            UptateTextContent(textChange.text);
        }
    }

    //更新文本
    void UptateTextContent(string str_text)
    {
        // strChangeText starts as null, so the first Update with any non-null text runs a layout
        // pass.
        if (str_text == strChangeText)
        {
            return;
        }
        textChange.text = str_text;
        strChangeText = str_text;
        UpdateEltChange();
    }

    //更新变化
    void UpdateEltChange()
    {
        // The text gets 6 units of padding beyond its preferred width.
        float daltaWidth = 6;
        // Example: original width 100 and preferred width 120 give 120 + 6 - 100 = 26, so the text
        // becomes 126 wide and each element moves 26.
        float widthChange = textChange.preferredWidth + daltaWidth - textWidth;
        // The difference equals the padding exactly when the preferred width matches the original
        // width, and nothing is resized in that case.
        if (widthChange == daltaWidth)
        {
            return; //长度没有变化
        }
        textChange.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textChange.preferredWidth + daltaWidth); //文本宽度设置

        //相关位置调整
        int index = 0;
        foreach (RectTransform rtElt in listRePosElt)
        {
            if (rtElt != null && index < listPosElt.Count)
            {
                Vector2 vRePosition = Vector2.zero;
                if (isLeftAlgin)
                {
                    // With left alignment the text grows to the right, so linked elements move
                    // right; otherwise they move left by the same amount.
                    vRePosition = listPosElt[index] + new Vector2(widthChange, 0); //左对齐加widthchange
                }
                else
                {
                    vRePosition = listPosElt[index] - new Vector2(widthChange, 0); //右对齐减widthchange
                }
                rtElt.anchoredPosition = vRePosition;
            }

            ++index;
        }

        if (rtChangeBg != null)
        {
            // The background grows from its original width, so with the example above a 200-wide
            // background becomes 226.
            rtChangeBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, changeBgWidth + widthChange);     //Bg宽度调整
        }
    }
}
