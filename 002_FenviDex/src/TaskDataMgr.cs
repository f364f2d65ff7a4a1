/*
 * Holds static main-line quest state and works out which main-line quest and step the player is
 * on. SortMainLineQuestList takes the server's quest progress list, drops main-line quests whose
 * every step is rewarded, picks the lowest remaining quest id, may switch to that quest's
 * precondition quest, and writes the result into QuestMgr's current main-line fields. It then
 * checks the stored server list through CheckQuestIsCanGetReward, may send a reward request
 * through GetReward, and refreshes the main UI panel. The remaining methods read the quest and NPC
 * config tables.
 */
using UnityEngine;
using System.Collections.Generic;
using FastBuf;

public class TaskDataMgr
{
    static int CurMainLineTaskId = -1;
    /// <summary>
    /// Only read in this class: an empty RewardsTwo lets SortMainLineQuestList send the reward
    /// request automatically.
    /// </summary>
    public static Quest_config CurMainLineTask = new Quest_config();
    /// <summary>
    /// Replaced by reference on each SortMainLineQuestList call; CheckQuestIsCanGetReward scans
    /// whatever list was stored last.
    /// </summary>
    public static List<LJQuestInfo> ServerDataDictList = new List<LJQuestInfo>();
    public static bool IsAutoGetMainLineReward = false;
    public static bool bCanGetDrawReward = false;
    /// <summary>
    /// When this is 3, SortMainLineQuestList skips one automatic reward request and resets it to 0.
    /// </summary>
    public static int nQuestType = 0;
    public static int nQuestGuideId = 0;
    public static bool bOpenRandomQuestUI = false;
    public static string strTutoDesc = string.Empty;
    public static bool bDelayDrawReward = false;

    /// <summary>
    /// 主线任务排序
    /// </summary>
    static List<KeyValuePair<JDictQuestInfo, LJQuestInfo>> listMainLineQuestInfo = new List<KeyValuePair<JDictQuestInfo, LJQuestInfo>>();
    public TaskDataMgr()
    {

    }

    /// <summary>
    /// Resolves quest to RelateNpcId to NPC config position; if the quest lookup yields null the
    /// NPC lookup runs with id -1, and when no NPC is found hadFind is false and the origin is
    /// returned.
    /// </summary>
    public static Vector3 GetMainLineTaskNpcPosById(int taskId, out bool hadFind)
    {
        Vector3 pos = new Vector3(0, 0, 0);
       
        int npcId = -1;
        Quest_config sceneData = ConfigMgr.getInstance().getByEntry<Quest_config>(taskId);
        if (sceneData != null)
        {
            npcId = sceneData.RelateNpcId;
        }
        Npcbase_config data = ConfigMgr.getInstance().getByEntry<Npcbase_config>(npcId);
        if (data != null)
        {
            hadFind = true;
            pos = new Vector3(data.PosX, data.PosY, data.PosZ);
        }
        else
        {
            hadFind = false;
        }
        return pos;
    }

    /// <summary>
    /// Builds a new list on each call holding the config entries flagged IsMajorQuest, in the order
    /// getList yields them.
    /// </summary>
    public static List<Quest_config> GetAllMainLineTask()
    {
        List<Quest_config> list = new List<Quest_config>();
        var it = ConfigMgr.getInstance().getList<Quest_config>();
        foreach (Quest_config Factor in it)
        {
            if (Factor.IsMajorQuest == true)
            {
                list.Add(Factor);
            }
        }
        return list;
    }

    public static void SortMainLineQuestList(List<LJQuestInfo> TaskInfos)
    {
        //主线任务，现在任务单个，任务之间有先后顺序，完成一个任务，才能进行下一个任务
        listMainLineQuestInfo.Clear();

        ServerDataDictList = TaskInfos;

        // 主线任务字典
        foreach (KeyValuePair<short, JDictQuestInfo> pair in QuestMgr.getInstance().m_mainLineDicQuest)
        {
            LJQuestInfo info = new LJQuestInfo();
            bool bFinished = false;
            // A quest counts as finished when its step count equals the server RewardStep, e.g. 3
            // steps with RewardStep 3 is skipped; a quest with no server entry keeps a fresh
            // default LJQuestInfo.
            for (int i = 0; i < TaskInfos.Count; i++)
            {
                if (pair.Key == TaskInfos[i].QuestId)
                {
                    info = TaskInfos[i];
                    if (pair.Value.m_dictStep.Count == info.RewardStep)
                    {
                        bFinished = true;
                    }
                }
            }
            if (bFinished)
            {
                continue;
            }
            var infos = new KeyValuePair<JDictQuestInfo, LJQuestInfo>(pair.Value, info);
            listMainLineQuestInfo.Add(infos);
        }
        // Orders by pending steps (Step minus RewardStep) descending, so Step 4 RewardStep 1 (3)
        // comes before Step 2 RewardStep 1 (1); this order decides which entry later loops meet
        // first.
        listMainLineQuestInfo.Sort((x, y) =>
        {
            int nInfoxSubtract = 0;
            if (x.Value != null)
            {
                nInfoxSubtract = x.Value.Step - x.Value.RewardStep;
            }
              
            int nInfoySubtract = 0;
            if (y.Value != null)
            {
                nInfoySubtract = y.Value.Step - y.Value.RewardStep;
            }
            if (nInfoxSubtract > nInfoySubtract)
            {
                return -1;
            }
            if (nInfoxSubtract < nInfoySubtract)
            {
                return 1;
            }
            return 0;
        });

        // Takes the smallest quest id among unfinished quests regardless of the sort order; it
        // stays -1 if none remain.
        short mainLineTaskId = -1;
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> pair in listMainLineQuestInfo)
        {
            if (mainLineTaskId == -1)
            {
                mainLineTaskId = pair.Key.m_sQuestID;
            }
            else
            {
                if (mainLineTaskId > pair.Key.m_sQuestID)
                {
                    mainLineTaskId = pair.Key.m_sQuestID;
                }
            }
        }

        int nStep = -1;
        int nCurValue = -1;
        int nRewardStep = 0;
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> pair in listMainLineQuestInfo)
        {
            if (pair.Key.m_sQuestID == mainLineTaskId)
            {
                if (pair.Value == null)
                {
                    nStep = 1;
                    nCurValue = 1;
                    nRewardStep = 0;
                    break;
                }

                bool ffff = false;
                nCurValue = pair.Value.CurValue;
                // 如果可以领取奖励
                if (pair.Value.Step - pair.Value.RewardStep > 1)
                {
                    nStep = pair.Value.RewardStep + 1;
                    nRewardStep = pair.Value.RewardStep;
                    ffff = true;
                }
                else
                {
                    nStep = pair.Value.Step;
                    nRewardStep = pair.Value.RewardStep;
                }
                int nPreCondition = 0;
                int nPreValue = 0;
                // Step 0 has no entry of its own, so step 1's precondition is used; larger step
                // numbers are clamped to the last defined step before the lookup.
                if (nStep == 0)
                {
                    nPreCondition = pair.Key.m_dictStep[1].m_nPreCondition;
                    nPreValue = pair.Key.m_dictStep[1].m_nPreValue;
                }
                else
                {
                    int nStepSub = 1;
                    if (ffff)
                    {
                        nStepSub = nStep;
                    }
                    else
                    {
                        nStepSub = pair.Value.Step;
                    }
                    if (nStepSub > pair.Key.m_dictStep.Count)
                    {
                        nStepSub = pair.Key.m_dictStep.Count;
                    }
                    nPreCondition = pair.Key.m_dictStep[(byte)nStepSub].m_nPreCondition;
                    nPreValue = pair.Key.m_dictStep[(byte)nStepSub].m_nPreValue;
                }
               
                bool isQuestPreConditionNotSetted = false;
                // -1 means this step has no precondition quest, so the chosen quest becomes
                // current directly.
                if (nPreCondition != -1)
                {
                    foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> pairSecnod in listMainLineQuestInfo)
                    {
                        JDictQuestInfo itemSecond = pairSecnod.Key;
                        LJQuestInfo itemSecnodInfo = pairSecnod.Value;
                        // Only unfinished quests are in this list; if the precondition quest was
                        // dropped as fully rewarded, no match occurs and CurMainLineJDicQuestInfo
                        // keeps its previous value.
                        if (itemSecond.m_sQuestID == nPreCondition)
                        {
                            if (itemSecnodInfo == null)
                            {
                                nStep = 1;
                                nCurValue = 1;
                                nRewardStep = 0;
                                break;
                            }
                            else
                            {
                                if (itemSecnodInfo.Step - itemSecnodInfo.RewardStep > 1)
                                {
                                    nStep = itemSecnodInfo.RewardStep + 1;
                                    nRewardStep = itemSecnodInfo.RewardStep;
                                }
                                else
                                {
                                    // With exactly one step pending beyond step 1 and nPreValue
                                    // equal to its RewardStep, e.g. Step 3 RewardStep 2 nPreValue
                                    // 2, the originally chosen quest stays current.
                                    if (itemSecnodInfo.Step > 1 && itemSecnodInfo.Step - itemSecnodInfo.RewardStep == 1)
                                    {
                                        if (nPreValue == itemSecnodInfo.RewardStep)
                                        {
                                            isQuestPreConditionNotSetted = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        nStep = itemSecnodInfo.Step;
                                        nRewardStep = itemSecnodInfo.RewardStep;
                                    }
                                }
                                // Otherwise the precondition quest takes over: its id, progress
                                // value and next reward step become the current main-line quest.
                                nCurValue = itemSecnodInfo.CurValue;
                                mainLineTaskId = itemSecond.m_sQuestID;
                                itemSecond.m_byStep = (byte)(itemSecnodInfo.RewardStep + 1);
                                QuestMgr.getInstance().CurMainLineJDicQuestInfo = itemSecond;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    QuestMgr.getInstance().CurMainLineJDicQuestInfo = pair.Key;
                }

                if (isQuestPreConditionNotSetted)
                {
                    QuestMgr.getInstance().CurMainLineJDicQuestInfo = pair.Key;
                }

                break;
            }
        }

        // A fresh LJQuestInfo is stored so QuestMgr reflects the computed quest id, step, reward
        // step and progress rather than the raw server entry.
        LJQuestInfo info1 = new LJQuestInfo();
        info1.QuestId = mainLineTaskId;
        info1.Step = (byte)nStep;
        info1.RewardStep = (byte)nRewardStep;
        info1.CurValue = nCurValue;
        QuestMgr.getInstance().CurMainLineQuest = info1;
        // The automatic claim uses CurMainLineJDicQuestInfo's id, which may differ from
        // mainLineTaskId when the precondition search found no match.
        if (CheckQuestIsCanGetReward())
        {
            if (nQuestType != 3)
            {
                if (string.IsNullOrEmpty(CurMainLineTask.RewardsTwo))
                {
                    GetReward(QuestMgr.getInstance().CurMainLineJDicQuestInfo.m_sQuestID, nStep);
                }
            }
            else
            {
                nQuestType = 0;
            }
        }

        // The UI is refreshed only when the main page instance exists.
        if (PageMainUi.obj != null)
        {
            PageMainUi.obj.ShowMainTaskPanelInfo();
        }
    }

    /// <summary>
    /// Finds the first server entry for the current main-line quest id; true only when more than
    /// one step separates Step from RewardStep, and false when no entry matches.
    /// </summary>
    public static bool CheckQuestIsCanGetReward()
    {
        bool isCan = false;
        foreach (LJQuestInfo info in ServerDataDictList)
        {
            if (QuestMgr.getInstance().CurMainLineQuest.QuestId == info.QuestId)
            {
                if (info.Step - info.RewardStep > 1)
                {
                    isCan = true;
                }
                else
                {
                    isCan = false;
                }
                break;
            }
        }
        return isCan;
    }

    /// <summary>
    /// Quest id -1 means no quest was chosen, so nothing is sent.
    /// </summary>
    public static void GetReward(short sQuestID, int nStep)
    {
        if (sQuestID == -1)
            return;

        FenviDex.JNetClient.Obj.GetQuestReward_REQ(sQuestID, nStep, 1);
    }
}
