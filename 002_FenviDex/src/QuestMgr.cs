/*
 * A lazily created single instance that, when constructed, builds two tables from the Quest_config
 * rows: m_dictQuest for every quest and m_mainLineDicQuest for major quests only. Both are keyed
 * by quest ID and hold per-step data with parsed reward lists. SortList takes the player's quest
 * progress from the caller and fills listQuestInfo with the quests to show; on the way it may send
 * reward or guide-finish requests, and it finally sorts the list by progress type. The guide
 * checks and lookups then read listQuestInfo, so they see only what the last SortList call left
 * there. CheckRandomQuestExist reads randomQuest, which only SortList sets, so SortList must run
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JClass;
using FenviDex;
using ContainerSys;
using FastBuf;
using XNet.Libs.Utility;
using System;

public class QuestMgr
{
    /// <summary>
    /// Created by the first getInstance call; nothing shown here clears it.
    /// </summary>
    private static QuestMgr Singleton = null;

    public Dictionary<short, JDictQuestInfo> m_dictQuest = new Dictionary<short, JDictQuestInfo>();
    public Dictionary<short, JDictQuestInfo> m_mainLineDicQuest = new Dictionary<short, JDictQuestInfo>();
    /// <summary>
    /// Starts as an empty record; IsHaveMainQuest and SortList compare its QuestId against table
    /// entries.
    /// </summary>
    public LJQuestInfo CurMainLineQuest = new LJQuestInfo();
    public JDictQuestInfo CurMainLineJDicQuestInfo = new JDictQuestInfo();
    /// <summary>
    /// Pairs each table entry with the player's progress record; it is cleared and rebuilt on each
    /// SortList call.
    /// </summary>
    public List<KeyValuePair<JDictQuestInfo, LJQuestInfo>> listQuestInfo = new List<KeyValuePair<JDictQuestInfo, LJQuestInfo>>();

    /// <summary>
    /// Used as the loop variable of GetMainlineQuest; LoadData declares a local with the same name
    /// that hides this field.
    /// </summary>
    private JDictQuestInfo jInfo;

    /// <summary>
    /// LoadData runs before GetMainlineQuest, and each reads the config list on its own, so the two
    /// tables hold separate JDictQuestInfo objects.
    /// </summary>
    private QuestMgr()
    {
        LoadData();
        GetMainlineQuest();
    }
    
    public static QuestMgr getInstance()
    {
        if (Singleton == null)
        {
            Singleton = new QuestMgr();
        }
        return Singleton;
    }
    
    public static void Reset()
    {
    }
    
    /// <summary>
    /// Merges rows by quest ID. The first row for an ID sets the major flag, type, level limit and
    /// m_byStep, and each later row only adds a step. For example, rows (ID 5, step 1) and (ID 5,
    /// step 2) give one entry with two steps, and m_byStep stays 1. QuestID is cast to short and
    /// QuestStep to byte before use as keys.
    /// </summary>
    void LoadData()
    {
        ArrayList config_data = ConfigMgr.getInstance().getList<Quest_config>();
        foreach (Quest_config pb in config_data)
        {
            JDictQuestInfo jInfo = null;
            if (m_dictQuest.TryGetValue((short)pb.QuestID, out jInfo))
            {
                if (jInfo.m_bMajorQuest != pb.IsMajorQuest)
                {
                    // A row whose major flag or type disagrees with the first row for that ID is
                    // skipped, and loading goes on with the next row.
                    continue;
                }
                
                if (jInfo.m_byProgType != pb.QuestType)
                {
                    continue;
                }
            }
            else
            {
                jInfo = new JDictQuestInfo();
                jInfo.m_sQuestID = (short)pb.QuestID;
                jInfo.m_bMajorQuest = pb.IsMajorQuest;
                jInfo.m_byProgType = (byte)pb.QuestType;
                jInfo.m_sLimitLv = (short)pb.LimitLv;
                jInfo.m_byStep = (byte)pb.QuestStep;

                m_dictQuest.Add((short)pb.QuestID, jInfo);
            }
            
            // A repeated step for the same quest skips just that row.
            if (jInfo.m_dictStep.ContainsKey((byte)pb.QuestStep))
            {
                continue;
            }
            
            JDictQuestStepInfo jstepInfo = new JDictQuestStepInfo();
            jstepInfo.m_nStep = (byte)pb.QuestStep;
            jstepInfo.m_strQuestName = pb.QuestName;
            jstepInfo.m_strQuestDesc = pb.QuestDesc;

            jstepInfo.m_nGoalValue1 = pb.Condition;
            jstepInfo.m_nGoalValue2 = pb.AddCondition;
            jstepInfo.m_nPreCondition = pb.QuestCondition;
            jstepInfo.m_nPreValue = pb.ConditionValue;
            jstepInfo.m_strTag = pb.Tag;
            jstepInfo.m_nNpcId = pb.RelateNpcId;
            jstepInfo.m_strTutorial = pb.OpenDesc;
            jstepInfo.m_LimitLv = pb.LimitLv;
            
            // Entries are split on '_' and their fields on '|'. When RewardsType is 1, fields 1 to
            // 3 are read, so "a|2|100|5" yields (2, 100, 5); otherwise fields 0 to 2 are read.
            // Entries with too few fields, such as the single "" left by an empty string, are
            // skipped. A non-numeric field throws FormatException and ToByte above 255 throws
            // OverflowException, either of which ends the whole load.
            string[] RewardOne = pb.RewardsOne.Split('_');
            foreach (string rItem in RewardOne)
            {
                if (pb.RewardsType == 1)
                {
                    string[] one = rItem.Split('|');
                    if (one.Length >= 4)
                    {
                        jstepInfo.m_listRewardInfo.Add(new JRewardInfo(System.Convert.ToByte(one[1]),
                                                                       System.Convert.ToInt32(one[2]),
                                                                       System.Convert.ToInt32(one[3])));
                    }
                }
                else
                {
                    string[] one = rItem.Split('|');
                    if (one.Length >= 3)
                    {
                        jstepInfo.m_listRewardInfo.Add(new JRewardInfo(System.Convert.ToByte(one[0]),
                                                                       System.Convert.ToInt32(one[1]),
                                                                       System.Convert.ToInt32(one[2])));
                    }
                }
            }

            // RewardsTwo always reads fields 0 to 2, whatever RewardsType is.
            string[] RewardTwo = pb.RewardsTwo.Split('_');
            foreach (string rItem in RewardTwo)
            {
                string[] one = rItem.Split('|');
                if (one.Length >= 3)
                {
                    JRewardInfo temp = new JRewardInfo(System.Convert.ToByte(one[0]),
                                                       System.Convert.ToInt32(one[1]),
                                                       System.Convert.ToInt32(one[2]));
                    // A RewardsTwo entry is appended once, unless a reward with the same type and
                    // ID is already in the list.
                    bool bSame = false;
                    // The search covers the whole list built so far, so a pair repeated inside
                    // RewardsTwo itself is also added only once.
                    for (int i = 0; i < jstepInfo.m_listRewardInfo.Count; i++)
                    {
                        JRewardInfo lastReward = jstepInfo.m_listRewardInfo[i];
                        if (lastReward.m_byRewardType == temp.m_byRewardType && lastReward.m_sRewardID == temp.m_sRewardID)
                        {
                            bSame = true;
                            break;
                        }
                    }
                    if (!bSame)
                    {
                        jstepInfo.m_listRewardInfo.Add(temp);
                    }
                }
            }
            // The ContainsKey check above guarantees this Add does not throw.
            jInfo.m_dictStep.Add((byte)pb.QuestStep, jstepInfo);
        }
    }
    /// <summary>
    /// Rebuilds the major quests into their own table, using the shared jInfo field. Here
    /// RewardsOne is read as in LoadData, skipping the first field when RewardsType is 1.
    /// </summary>
    void GetMainlineQuest()
    {
        ArrayList config_data = ConfigMgr.getInstance().getList<Quest_config>();
        foreach (Quest_config pb in config_data)
        {
            // Only major rows reach this table, so, unlike LoadData, there is no major-flag
            // comparison here.
            if (!pb.IsMajorQuest)
            {
                continue;
            }
            // TryGetValue writes into the shared field; a miss sets it to null before the else
            // branch replaces it.
            if (m_mainLineDicQuest.TryGetValue((short)pb.QuestID, out jInfo))
            {
                if (jInfo.m_byProgType != pb.QuestType)
                {
                    continue;
                }
            }
            else
            {
                jInfo = new JDictQuestInfo();
                jInfo.m_sQuestID = (short)pb.QuestID;
                jInfo.m_bMajorQuest = pb.IsMajorQuest;
                jInfo.m_byProgType = (byte)pb.QuestType;
                jInfo.m_sLimitLv = (short)pb.LimitLv;
                jInfo.m_byStep = (byte)pb.QuestStep;

                m_mainLineDicQuest.Add((short)pb.QuestID, jInfo);
            }
            if (jInfo.m_dictStep.ContainsKey((byte)pb.QuestStep))
            {
                continue;
            }

            JDictQuestStepInfo jstepInfo = new JDictQuestStepInfo();
            jstepInfo.m_nStep = (byte)pb.QuestStep;
            jstepInfo.m_strQuestName = pb.QuestName;
            jstepInfo.m_strQuestDesc = pb.QuestDesc;

            jstepInfo.m_nGoalValue1 = pb.Condition;
            jstepInfo.m_nGoalValue2 = pb.AddCondition;
            jstepInfo.m_nPreCondition = pb.QuestCondition;
            jstepInfo.m_nPreValue = pb.ConditionValue;
            jstepInfo.m_strTag = pb.Tag;
            jstepInfo.m_nNpcId = pb.RelateNpcId;
            jstepInfo.m_strTutorial = pb.OpenDesc;
            jstepInfo.m_LimitLv = pb.LimitLv;

            string[] RewardOne = pb.RewardsOne.Split('_');
            foreach (string rItem in RewardOne)
            {
                string[] one = rItem.Split('|');
                // nFirst moves the read window and the required field count together: with
                // RewardsType 1, "a|3|200|1" needs 4 fields and yields (3, 200, 1); otherwise 3
                // fields are enough, starting at field 0.
                int nFirst = pb.RewardsType == 1 ? 1 : 0;
                if (one.Length >= 3 + nFirst)
                {
                    jstepInfo.m_listRewardInfo.Add(new JRewardInfo(System.Convert.ToByte(one[nFirst]),
                        System.Convert.ToInt32(one[nFirst + 1]),
                        System.Convert.ToInt32(one[nFirst + 2])));
                }
            }

            string[] RewardTwo = pb.RewardsTwo.Split('_');
            foreach (string rItem in RewardTwo)
            {
                string[] one = rItem.Split('|');
                if (one.Length >= 3)
                {
                    JRewardInfo temp = new JRewardInfo(System.Convert.ToByte(one[0]),
                        System.Convert.ToInt32(one[1]),
                        System.Convert.ToInt32(one[2]));
                    bool bSame = false;
                    for (int i = 0; i < jstepInfo.m_listRewardInfo.Count; i++)
                    {
                        JRewardInfo lastReward = jstepInfo.m_listRewardInfo[i];
                        if (lastReward.m_byRewardType == temp.m_byRewardType && lastReward.m_sRewardID == temp.m_sRewardID)
                        {
                            bSame = true;
                            break;
                        }
                    }
                    if (!bSame)
                    {
                        jstepInfo.m_listRewardInfo.Add(temp);
                    }
                }
            }
            jInfo.m_dictStep.Add((byte)pb.QuestStep, jstepInfo);
        }
    }

    /// <summary>
    /// Returns true only when the current main quest is ID 2, appears in listQuestInfo with a
    /// progress record, has a config entry, and is at most one step ahead of its claimed reward.
    /// For example, Step 2 with RewardStep 1 gives true, and Step 3 with RewardStep 1 gives false.
    /// Any other main quest ID gives false.
    /// </summary>
    public bool IsHaveMainQuest()
    {
        foreach (var dictPair in getInstance().listQuestInfo)
        {
            JDictQuestInfo dicInfo = dictPair.Key;
            LJQuestInfo ljInfo = dictPair.Value;
            if (CurMainLineQuest.QuestId == dicInfo.m_sQuestID)
            {
                // The fetched row is used only as a check that a config entry exists.
                Quest_config pb = ConfigMgr.getInstance().getByEntry<Quest_config>(CurMainLineQuest.QuestId);
                if (ljInfo != null && pb != null && CurMainLineQuest.QuestId == 2) //新手引导任务 两步完成前不开放
                {
                    return ljInfo.Step - ljInfo.RewardStep > 1 ? false : true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns null when the ID is not in m_dictQuest.
    /// </summary>
    public JDictQuestInfo GetQuestInfo(short sQuestID)
    {
        JDictQuestInfo questInfo;
        m_dictQuest.TryGetValue(sQuestID, out questInfo);
        return questInfo;
    }

    //根据随机任务类型检查当前是否存在该类型的随机任务
    public bool CheckRandomQuestExist(EQuestProgType type)
    {
        // True only when randomQuest's ID is in the table and its progress type equals type; an
        // unknown ID gives false.
        JDictQuestInfo questInfo;
        m_dictQuest.TryGetValue((short)randomQuest.QuestId, out questInfo);
        if(questInfo != null)
            return questInfo.m_byProgType == (int)type;

        return false;
    }

    //对2维表中查询到的任务数据，筛选或更新i具体任务信息
    LJQuestInfo randomQuest = null;
    public void SortList(List<LJQuestInfo> dictList, LJQuestInfo randomQuestInfo)
    {
        randomQuest = randomQuestInfo;
        listQuestInfo.Clear();
        foreach (KeyValuePair<short, JDictQuestInfo> kv in getInstance().m_dictQuest)
        {
            // Quests above the account level are left out, except the current main-line quest,
            // which is always considered.
            if (kv.Value.m_sLimitLv > Info.accountLv && getInstance().CurMainLineQuest.QuestId != kv.Value.m_sQuestID)
            {
                continue;
            }
            LJQuestInfo item = new LJQuestInfo();
            bool isAdd = false;
            // When several progress records share the quest ID, item ends as the last one checked.
            // A record whose RewardStep equals the table's step count is fully rewarded, so the
            // quest is skipped: with 3 steps, RewardStep 3 drops the quest, while RewardStep 2
            // keeps it. With no matching record, item stays a new, empty record.
            for (int i = 0; i < dictList.Count; i++)
            {
                if (kv.Key == dictList[i].QuestId)
                {
                    item = dictList[i];
                    if (kv.Value.m_dictStep.Count == item.RewardStep)
                    {
                        isAdd = true;
                        break;
                    }
                }
            }
            if (isAdd) continue;

            // Any entry whose progress type is 10 or more is handled only through randomQuestInfo,
            // which must not be null when such an entry is reached. Entries in that range with any
            // other ID are never listed.
            if (kv.Value.m_byProgType >= nOnSkillUpQuestId)
            {
                if (randomQuestInfo.QuestId == kv.Key)
                {
                    // When progress is more than one step past the claimed reward, the reward for
                    // the next step is requested instead of listing the quest: Step 4 with
                    // RewardStep 2 requests step 3. Otherwise the quest is listed only while
                    // unclaimed steps remain.
                    if (randomQuestInfo.Step - randomQuestInfo.RewardStep > 1)
                    {
                        JNetClient.Obj.GetQuestReward_REQ(randomQuestInfo.QuestId, randomQuestInfo.RewardStep + 1, 1);
                    }
                    else if (kv.Value.m_dictStep.Count > randomQuestInfo.RewardStep)
                    {
                        listQuestInfo.Add(new KeyValuePair<JDictQuestInfo, LJQuestInfo>(kv.Value, randomQuestInfo));
                    }
                }
                continue;
            }
            KeyValuePair<JDictQuestInfo, LJQuestInfo> temp = new KeyValuePair<JDictQuestInfo, LJQuestInfo>(kv.Value, item);
            listQuestInfo.Add(temp);

            // Runs only when TaskDataMgr.nQuestType is 0 and the quest is at most one step ahead
            // of its reward. Quests 10, 11 and 15 pass step 1's first goal value to their check,
            // so step 1 must exist or the indexer throws KeyNotFoundException.
            if (TaskDataMgr.nQuestType == 0 && item.Step - item.RewardStep <= 1)
            {
                if (kv.Key == nOnSkillUpQuestId)
                {
                    CheckOnSkillUp(kv.Value.m_dictStep[(byte)1].m_nGoalValue1);
                }
                if (kv.Key == nOnEquipQuestId)
                {
                    CheckOnEquiped(kv.Value.m_dictStep[(byte)1].m_nGoalValue1);
                }
                else if (kv.Key == nOnJoinGuildQuestId)
                {
                    CheckOnJoinGuild(kv.Value.m_dictStep[(byte)1].m_nGoalValue1);
                }
            }
        }
        // Sorts in ascending progress type, with a null key counted as 0. List.Sort is not stable,
        // so entries of the same type may change order.
        listQuestInfo.Sort((x, y) =>
        {
            int xType = 0;
            if (x.Key != null)
                xType = x.Key.m_byProgType;
            int yType = 0;
            if (y.Key != null)
                yType = y.Key.m_byProgType;
            if (xType - yType < 0)
                return -1;
            else if (xType - yType > 0)
                return 1;
            else
                return 0;
        });
    }
    /// <summary>
    /// Looks for the first death-type quest whose next unclaimed step has a second goal value of
    /// exactly "group|index"; group 3 with index 7 matches "3|7". On a match, it sets
    /// Info.s_qgGroupID to -100, sends the finish request with that step's first goal value, and
    /// stops.
    /// </summary>
    public void CheckGuideQuestFinish(int nGroupId, int curIndex)//检查当前GroupId，Index是否和引导任务匹配，如有则完成
    {
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> kv in listQuestInfo)
        {
            JDictQuestInfo dInfo = kv.Key;
            if (dInfo.m_byProgType == (int)EQuestProgType.EQPT_DEATH)
            {
                byte nStep = (byte)(kv.Value.RewardStep + 1);
                JDictQuestStepInfo stepInfo;
                dInfo.m_dictStep.TryGetValue(nStep, out stepInfo);
                if (stepInfo != null && stepInfo.m_nGoalValue2 == nGroupId + "|" + curIndex)
                {
                    GameDebug.Log("CheckGuideQuestFinish-----" + nGroupId + " " + curIndex);
                    Info.s_qgGroupID = -100;
                    JNetClient.Obj.QuestGuideFinish_REQ((int)EQuestProgType.EQPT_DEATH, dInfo.m_dictStep[(byte)(kv.Value.RewardStep + 1)].m_nGoalValue1);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Matches on the first '|' field only, so a step goal of "3|7" matches group 3 whatever the
    /// index is. A quest with no next unclaimed step is ignored.
    /// </summary>
    public bool CheckGuideQuestExist(int nGroupId)//false则当前没有引导战斗任务在接，true则有
    {
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> kv in listQuestInfo)
        {
            JDictQuestInfo dInfo = kv.Key;
            if (dInfo.m_byProgType == (int)EQuestProgType.EQPT_DEATH)
            {
                byte nStep = (byte)(kv.Value.RewardStep + 1);
                JDictQuestStepInfo stepInfo;
                dInfo.m_dictStep.TryGetValue(nStep, out stepInfo);
                if (stepInfo != null)
                {
                    string[] temp = stepInfo.m_nGoalValue2.Split('|');
                    if (temp.Length > 0 && nGroupId.ToString() == temp[0])
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the progress of the first quest of type eType whose next unclaimed step's first goal
    /// value equals TaskDataMgr.nQuestGuideId, or null if none does. The step indexer throws
    /// KeyNotFoundException when a quest of that type has no step RewardStep + 1, for example once
    /// all of its steps are rewarded.
    /// </summary>
    public LJQuestInfo GetGuideQuestInfo(EQuestProgType eType)
    {
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> kv in listQuestInfo)
        {
            JDictQuestInfo dInfo = kv.Key;
            LJQuestInfo lInfo = kv.Value;
            if (dInfo.m_byProgType == (int)eType)
            {
                if (dInfo.m_dictStep[(byte)(lInfo.RewardStep + 1)].m_nGoalValue1 == TaskDataMgr.nQuestGuideId)
                {
                    return lInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sends one finish request and sets bDelayDrawReward as soon as any unit has at least one
    /// equipped item; with none, it does nothing.
    /// </summary>
    public void CheckOnEquiped(int nGroupId)
    {
        foreach (JClass.JUnitInfo item in Info.jAccountInfo.m_dictUnit.Values)
        {
            Dictionary<short, UnitEquipItem> dic = Info.jNewUnitEquipItem.GetUnitEquipedItems((short)item.m_sUnitID);
            if (dic != null && dic.Count > 0)
            {
                JNetClient.Obj.QuestGuideFinish_REQ((int)EQuestProgType.EQPT_DEATH, nGroupId); TaskDataMgr.bDelayDrawReward = true; return;
            }
        }
    }
    /// <summary>
    /// Any skill level above 1 on any unit counts, and it sends the request once and returns.
    /// </summary>
    public void CheckOnSkillUp(int nGroupId)
    {
        foreach (JClass.JUnitInfo item in Info.jAccountInfo.m_dictUnit.Values)
        {
            for (int i = 0; i < item.m_listSkillLv.Count; i++)
            {
                if (item.m_listSkillLv[i] > 1)
                {
                    JNetClient.Obj.QuestGuideFinish_REQ((int)EQuestProgType.EQPT_DEATH, nGroupId); TaskDataMgr.bDelayDrawReward = true; return;
                }
            }
        }
    }
    /// <summary>
    /// Any guildUID other than -1 is treated as having joined a guild.
    /// </summary>
    public void CheckOnJoinGuild(int nGroupId)
    {
        if (Info.myGuild.guildUID != -1)
        {
            JNetClient.Obj.QuestGuideFinish_REQ((int)EQuestProgType.EQPT_DEATH, nGroupId); TaskDataMgr.bDelayDrawReward = true; return;
        }
    }

    /// <summary>
    /// Compared with quest IDs in SortList; this one is also the threshold that SortList compares
    /// against progress types.
    /// </summary>
    private const int nOnSkillUpQuestId = 10;

    private const int nOnEquipQuestId = 11;

    private const int nOnJoinGuildQuestId = 15;
}
