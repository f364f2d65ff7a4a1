/*
 * Loads the activity dungeon reward table into a map keyed by dungeon ID. Each entry carries a
 * type and four reward slots. LoadData reads the single table, builds one entry per row and sets
 * success only after every row is stored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JDict
{
    public class JDicActDupGiftInfo
    {
        public short m_rewardId;
        public float m_rewardPoint;
    }

    public class JDictActDupRewardsInfo
    {
        public JDictActDupRewardsInfo()
        {
            // -1 remains wherever a row leaves out DunID or Type, because GetData leaves absent
            // fields untouched.
            m_dupId = -1;
            m_type = -1;
            m_rewards = null;
        }

        public short m_dupId;
        public short m_type;
        public JDicActDupGiftInfo[] m_rewards;
    }
    public class DictActiveDupReward : Dict
    {
        public Dictionary<short, JDictActDupRewardsInfo> m_dictActDupRewardsInfo = new Dictionary<short, JDictActDupRewardsInfo>();

        public DictActiveDupReward()
            : base()
        {}

        protected override int GetNumElement()
        {
            return m_dictActDupRewardsInfo.Count;
        }

        protected override System.Collections.IEnumerator LoadData()
        {
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();

            List<string> listFileName = new List<string>();
            listFileName.Add("xls.ActivityDupReward");

            if (!GetDictRowData(listFileName, ref dicRowData))
                yield break;

            foreach (var row in dicRowData[0])
            {
                JDictActDupRewardsInfo info = new JDictActDupRewardsInfo();
                GetData(row, "DunID",   ref info.m_dupId);
                GetData(row, "Type",    ref info.m_type);

                List<JDicActDupGiftInfo> listReward = new List<JDicActDupGiftInfo>();
                // Four slots are always created. A missing ClearRewardN or ClearLabyrinthPointN
                // column leaves that slot at 0.
                for (int i=0; i<4; i++)
                {
                    JDicActDupGiftInfo giftInfo = new JDicActDupGiftInfo();
                    GetData(row, "ClearReward" + (i+1),            ref giftInfo.m_rewardId);
                    GetData(row, "ClearLabyrinthPoint" + (i + 1),  ref giftInfo.m_rewardPoint);
                    listReward.Add(giftInfo);
                }
                info.m_rewards = listReward.ToArray();
                // Dictionary.Add throws on a repeated DunID, which ends the load with success
                // still false.
                m_dictActDupRewardsInfo.Add(info.m_dupId, info);
            }

            // YieldTick is called once after the loop, so the whole table is parsed within one
            // frame.
            if (YieldTick())
                yield return null;

            success = true;
        }
    }
}
