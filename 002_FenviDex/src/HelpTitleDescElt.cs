/*
 * Appends the descriptions of successive help entries into one text block and grows the element to
 * fit the block.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;


public class HelpTitleDescElt:HelpElt
{
    private Text textTitle;

    private bool onMultiTextMerge;

    public override void SetInfo(Help_config info)
    {
        if(textTitle.text.Length > 0)
        {
            textTitle.text += "\n";
        }
        // This flag was set by the previous call. After an entry with EltType 5, the next entry
        // starts after a blank line.
        if(onMultiTextMerge)
        {
            textTitle.text += "\n";
        }
        textTitle.text += STR.Get(info.Desc);

        textTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textTitle.preferredHeight);
        textTitle.rectTransform.anchoredPosition = new Vector2(0.0f, -24.0f);

        // The text sits 24 units down, so adding 48 leaves equal top and bottom margins: a
        // 100-unit text gives a 148-unit element.
        rtThis.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textTitle.preferredHeight + 48.0f);

        onMultiTextMerge = info.EltType == 5;
    }

    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        textTitle = Smart.CHILD<Text>("Text");
        textTitle.text = string.Empty;
    }
}
