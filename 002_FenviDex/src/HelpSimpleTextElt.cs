/*
 * Fills a description text from the help entry, passing the player's arena or Lenus rank as its
 * argument. It then sizes both the text and the element to fit.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;


public class HelpSimpleTextElt : HelpElt
{
    Text textDesc;

    public override void SetInfo(Help_config info)
    {
        // The value stays empty for other content types, or when no arena page exists.
        System.String value = string.Empty;

        switch ((EHelpType)Info.byHelpContent)
        {
            case EHelpType.eArena:
                if (PageArena.obj)
                    value = PageArena.obj.GetCurRank().ToString();
                break;
            case EHelpType.eLenus:
                value = Info.lenusMyRankInfo.m_nRank.ToString();
                break;
        }

        textDesc.text = STR.Get(info.Desc, value);

        textDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textDesc.preferredHeight + 16);

        // The 16-unit padding matches the height just given to the text.
        rtThis.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textDesc.preferredHeight + 16);

    }

    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        textDesc = Smart.CHILD<Text>("Text");
    }
}
