/*
 * Fills a help row with the reward lists for ranks one to three of the arena or Lenus mode. Awake
 * binds three RankReward helpers to child objects. SetInfo runs the base setup, then set_info, and
 * collapses and hides the row when set_info returns false.
 */
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;


public class HelpRankListElt:HelpElt
{
    RankReward[] rankReward = new RankReward[3];

    public override void SetInfo(Help_config info)
    {
        base.SetInfo(info);
        if (!set_info(info))
        {
            // The height is set to zero before deactivating, so the layout leaves no gap where the
            // row was.
            rtThis.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.0f);
            gameObject.SetActive(false);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        for (int i = 0; i < rankReward.Length; i++)
        {
            rankReward[i] = new RankReward();
            // The children are named RankReward1 to RankReward3, so index 0 shows rank 1.
            rankReward[i].Init(Smart.CHILD("RankReward" + (i + 1).ToString()));
        }
        
    }


    bool set_info(Help_config info)
    {
        // The switch reads the inherited Info, not the info argument. Any other content type falls
        // through and returns true, leaving the slots unfilled.
        switch ((EHelpType)Info.byHelpContent)
        {
            case EHelpType.eArena:
                {
                    if (PageArena.obj == null) return false;
                    for (int rank = 1; rank <= 3; rank++)
                    {
                        List<JClass.JRewardInfo> rewards = ConfigMgrHelper.GetArenaRewards(rank);
                        rankReward[rank - 1].Set(rank, rewards);
                    }

                }
                break;
            case EHelpType.eLenus:
                {
                    for (int rank = 1; rank <= 3; rank++)
                    {
                        List<JClass.JRewardInfo> rewards = ConfigMgrHelper.GetRewardLenus(ConfigMgrHelper.GetLenusLeague(13, rank));
                        rankReward[rank - 1].Set(rank, rewards);
                    }
                }
                break;
        }
        return true;
    }
}
