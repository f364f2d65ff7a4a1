using FastBuf;
using UnityEngine;
using UnityEngine.UI;


public class HelpRankRewardElt : HelpElt
{
    MoneyInfo[] moneyInfos = new MoneyInfo[4];
    GameObject empty;

    public override void SetInfo(Help_config info)
    {
        var rewards = new System.Collections.Generic.List<JClass.JRewardInfo>();

        switch ((EHelpType)Info.byHelpContent)
        {
            case EHelpType.eArena:
                // With no arena page the list stays empty, so every slot is hidden and the empty
                // marker is shown.
                if (null == PageArena.obj) break;
                rewards = ConfigMgrHelper.GetArenaRewards(PageArena.obj.GetCurRank());
                break;
            case EHelpType.eLenus:
                rewards = ConfigMgrHelper.GetRewardLenus(ConfigMgrHelper.GetLenusLeague(Info.lenusMyRankInfo.m_byLeague, (int)Info.lenusMyRankInfo.m_nRank));
                break;
            default:
                {
                    rtThis.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.0f);
                    gameObject.SetActive(false);
                    return;
                }
        }

        for (int i = 0; i < moneyInfos.Length; i++)
        {
           
            // Example: three rewards with values 5, 0 and 8 fill slots 1 and 3, and hide slot 2
            // and slot 4.
            if (i < rewards.Count && rewards[i].m_nRewardValue > 0)
            {
                moneyInfos[i].Set(rewards[i]);
               
            }
            else moneyInfos[i].gameObject.SetActive(false);

        }

        // Only an empty list shows the marker. A list whose values are all zero hides every slot
        // and leaves the marker off.
        if (rewards.Count <= 0)
        {
            empty.gameObject.SetActive(true);
        }
        
    }


    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        for (int i = 0; i < 4; i++) moneyInfos[i] = Smart.CHILD<MoneyInfo>("MoneyInfo" + (i + 1).ToString());

        empty = Smart.CHILD("empty").gameObject;
        empty.SetActive(false);
    }
}
