/*
 * Fills one row of the guild dungeon rank-reward list from a DamageBonus_config entry. The row
 * shows the rank or rank range, a medal background for single ranks 1 to 3, and the rewards from
 * the entry's NorType. Awake finds the label, the background and six reward slots named
 * DynamicSlot1 to DynamicSlot6, and hides all six slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;


/// <summary>
/// 公会副本排行奖励条目
/// </summary>
public class GuildDunRankRewardElt : MonoBehaviour {
    private Text m_txtRankVal = null;
    private Image img_rankNumberBg = null;
    private DynamicSlot[] m_listRewards = new DynamicSlot[6];

    public void SetRewardConfig(FastBuf.DamageBonus_config cfg)
    {
        if(cfg == null)
        {
            GameDebug.LogError("Invalid Reward Config !!!");
            return;
        }

        string texname = "Dynamic_Rank_Number_Bg_4";
        // A single rank shows its number, and ranks 1 to 3 get their own medal background. A range
        // is shown as "MaxRank~MinRank" on the default background.
        if (cfg.MaxRank == cfg.MinRank)
        {
            m_txtRankVal.text = cfg.MinRank.ToString();
            if (cfg.MaxRank <= 3)
            {
                texname = "Dynamic_Rank_Number_Bg_" + cfg.MaxRank.ToString();
            }
        }
        else
        {
            m_txtRankVal.text = cfg.MaxRank.ToString() + "~" + cfg.MinRank.ToString();
        }
        ContainerSys.TexContainer.single.SetSprite(texname, img_rankNumberBg);

        List<JRewardInfo> rewards = Info.GetRewardsFromNorType(cfg.NorType);

        int rCount = rewards.Count;
        // Rewards are placed against the right end of the slots. With 2 rewards, idx is 6 − 2 = 4,
        // so slots 4 and 5 are filled. With 6 or more rewards, idx is 0 and only the first six are
        // shown.
        int idx = rCount < m_listRewards.Length ? m_listRewards.Length - rCount : 0;
        for (int i = 0; i < rCount && i < m_listRewards.Length; i++)
        {
            m_listRewards[idx + i].gameObject.SetActive(true);
            m_listRewards[idx + i].SetRewardInfo(rewards[i], false);
        }
    }

    protected void Awake()
    {
        m_txtRankVal = transform.FindChild("NamePlate/Value").GetComponent<Text>();
        for (int i = 0; i < m_listRewards.Length; i++)
        {
            m_listRewards[i] = transform.FindChild("DynamicSlot" + (i + 1).ToString()).GetComponent<DynamicSlot>();
            m_listRewards[i].gameObject.SetActive(false);
        }
        img_rankNumberBg = transform.FindChild("NamePlate").GetComponent<Image>();
    }
}
