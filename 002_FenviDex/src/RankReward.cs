/*
 * Binds to a rank row's transform to show a rank label and up to four reward entries. Init must
 * run before Set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;

public class RankReward
{ 
  
    private Text m_txtRank; 
    private MoneyInfo[] m_rewards = new MoneyInfo[4]; 
     
    public void Init(Transform tr)
    {
        m_txtRank = Any.CHILD<Text>(tr, "Text");

        for (int i = 0; i < m_rewards.Length; ++i)
        {
            // Expects children named MoneyInfo1 to MoneyInfo4, and all of them start hidden.
            m_rewards[i] = Any.CHILD<MoneyInfo>(tr, "MoneyInfo" + (i + 1));
            m_rewards[i].gameObject.SetActive(false);
        }
    }

    public void Set(int nRank, List<JRewardInfo> listRewards)
    {
        m_txtRank.text = STR.Get("UI0474", nRank.ToString()); 

        // Rewards past the fourth and rewards of type eNone are skipped. Set never hides a slot,
        // so one shown by an earlier call stays visible.
        for (int i = 0; i < listRewards.Count; ++i)
        {
            if (i < m_rewards.Length && listRewards[i].m_eMoneyType != JClass.EMoneyType.eNone)
            {
                m_rewards[i].gameObject.SetActive(true);
                m_rewards[i].Set(listRewards[i]);
            }
        }
    }
}
