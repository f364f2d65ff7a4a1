/*
 * Shows the player's current arena or Lenus rank number. Any other content type collapses the
 * element to zero height and hides it.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;


public class HelpRankTextElt : HelpElt
{
    Text textRank;

    public override void SetInfo(Help_config info)
    {
        switch ((EHelpType)Info.byHelpContent)
        {
            case EHelpType.eArena:
                // Unity's object truth test also treats a destroyed page as absent, and the text
                // is then left unchanged.
                if (PageArena.obj)
                    textRank.text = PageArena.obj.GetCurRank().ToString();
                break;
            case EHelpType.eLenus:
                textRank.text = Info.lenusMyRankInfo.m_nRank.ToString();
                break;
            default:
                {
                    rtThis.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.0f);
                    gameObject.SetActive(false);
                }
                break;
        }

    }


    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        textRank = Smart.CHILD<Text>("Rank");
    }
}
