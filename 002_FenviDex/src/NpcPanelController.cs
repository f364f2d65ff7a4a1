/*
 * Drives a quest panel. Awake finds the main-quest button, its title and description texts, the
 * quest-list button and the scroll content, then wires both buttons. ShowMainLineTaskInfo must run
 * before the main-quest button does anything, because it sets curMainlineConfig, which the click
 * handler, TaskCallBack and StartTalkQuest all read. A click either claims the reward or walks the
 * player to the quest NPC. On arrival TaskCallBack opens the dungeon flow or starts the quest
 * dialogue, depending on the NPC function and quest type. SetQuestList rebuilds the scrolling list
 * of accepted quests, sorted by progress type and filtered by main-line and level rules.
 */
using UtilSys;
using FastBuf;
using JDict;
using ContainerSys;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class NpcPanelController : MonoBehaviour
{
    #region 任务引导按钮
    //玩家主线任务引导按钮
    Button m_btnClickMainLineTask;
    //主线任务名字
    Text m_txtMainLineTaskName;
    //主线任务描述
    Text m_txtMainLineTaskDesc;
    //当前的主线任务
    Quest_config curMainlineConfig = null;
    //玩家任务引导按钮
    Button m_btnClickTask;
    #endregion
    //任务列表引用
    RectTransform rtScrollRect;
    ScrollRect scrollRect;

    private void Awake()
    {
        // Each named child must exist under this transform. FindChild returns null for a missing
        // one, and the GetComponent call on it then throws, so Awake stops before any listener is
        // wired.
        m_btnClickMainLineTask = transform.FindChild("btn_main_task").GetComponent<Button>();
        m_txtMainLineTaskName = transform.FindChild("txt_main_task_title").GetComponent<Text>();
        m_txtMainLineTaskDesc = transform.FindChild("txt_main_task_desc").GetComponent<Text>();

        //任务按钮
        m_btnClickTask = transform.FindChild("btn_open_task").GetComponent<Button>();
        rtScrollRect = transform.FindChild("scroll_group/scroll_rect").GetComponent<RectTransform>();
        scrollRect = transform.FindChild("scroll_group").GetComponent<ScrollRect>();
        // Adding listeners is not idempotent, so a second InitEvent call would make each click
        // fire its handler twice.
        InitEvent();
    }
    void InitEvent()
    {
        //主线任务引导
        m_btnClickMainLineTask.onClick.AddListener(delegate ()
        {
            OnClickBtnMainLineTask();
        });

        //玩家任务点击按钮
        m_btnClickTask.onClick.AddListener(delegate ()
        {
            OnClickOpenTask();
        });
    }

    //获取主线任务静态表数据
    private Quest_config GetMainlineTaskQuestConfig()
    {
        // Returns the first matching config, or null. For progress type 1, QuestID and step must
        // both match, except that a current step of 0 takes the first entry with the right
        // QuestID. For any other progress type, only the stored step is compared.
        Quest_config mQuest = null;
        var all = ConfigMgr.getInstance().getList<Quest_config>();
        foreach (Quest_config mIten in all)
        {
            if (QuestMgr.getInstance().CurMainLineJDicQuestInfo.m_byProgType == 1)
            {
                if (mIten.QuestID == QuestMgr.getInstance().CurMainLineQuest.QuestId)
                {
                    if (QuestMgr.getInstance().CurMainLineQuest.Step == 0)
                    {
                        mQuest = mIten;
                        break;
                    }
                    else if (mIten.QuestStep == QuestMgr.getInstance().CurMainLineQuest.Step)
                    {
                        mQuest = mIten;
                        break;
                    }
                }
            }
            else
            {
                int curQuestStep = QuestMgr.getInstance().CurMainLineJDicQuestInfo.m_byStep;
                if (mIten.QuestStep == curQuestStep)
                {
                    mQuest = mIten;
                    break;
                }
            }
        }
        return mQuest;
    }

    /// <summary>
    /// 点击当前主线任务
    /// 1. 点击领取
    /// 2. 没达成任务条件，移动到任务NPC处
    /// </summary>
    public void OnClickBtnMainLineTask()
    {
        // curMainlineConfig stays null until ShowMainLineTaskInfo finds a matching entry, so the
        // button does nothing before that.
        if (curMainlineConfig == null)
            return;
        // A claimable reward takes priority: the request goes out and the method returns without
        // walking to the NPC.
        if (TaskDataMgr.CheckQuestIsCanGetReward())
        {
            TaskDataMgr.IsAutoGetMainLineReward = true;
            int questStep = QuestMgr.getInstance().CurMainLineQuest.Step;
            // The request pairs the config's QuestID with the live step from QuestMgr, not with
            // curMainlineConfig.QuestStep.
            FenviDex.JNetClient.Obj.GetQuestReward_REQ(curMainlineConfig.QuestID, questStep, (byte)1);
            return;
        }
        Vector3 targetPos = new Vector3(0, 0, 0);
        Npcbase_config npc = ConfigMgr.getInstance().getByEntry<Npcbase_config>(curMainlineConfig.RelateNpcId);
        if (npc == null)
            return;
        targetPos = new Vector3(npc.PosX, npc.PosY, npc.PosZ);
        // TaskCallBack is passed as the arrival callback, so the follow-up runs only once
        // MovePlayer reports the destination reached.
        UnityEngine.Object.FindObjectOfType<PageGate>().MovePlayer(targetPos, new DestReachedCallBack((TaskCallBack)));
    }

    /// <summary>
    /// 点击打开任务界面
    /// </summary>
    private void OnClickOpenTask()
    {
        PageMgr.Add("PopupStoryQuestList");
    }

    //任务回调
    void TaskCallBack()
    {
        Npcbase_config task = ConfigMgr.getInstance().getByEntry<Npcbase_config>(curMainlineConfig.RelateNpcId);
        if (task != null)
        {
            // Dungeon NPCs open the dungeon flow only for quest type 1; other quest types do
            // nothing here.
            if (task.FuncType == (int)ENPCFType.eDungeon)
            {
                if (curMainlineConfig.QuestType == 1)
                {
                    OpenDup();
                }
            }
            else if (task.FuncType == (int)ENPCFType.EXIT)
            {
                // While a story camera is already running, only the player state is refreshed and
                // no new dialogue starts.
                if (PageGate.obj != null && PageGate.obj.GetCameraDoing())
                {
                    //如果已经处于剧情镜头下，则更新一下玩家状态
                    PageGate.obj.RenewCheckPlayerStateData();
                    return;
                }
                if (curMainlineConfig.QuestType == 3)
                {
                    // Dialogue starts only while the step held by QuestMgr still equals the
                    // config's step.
                    if (QuestMgr.getInstance().CurMainLineJDicQuestInfo.m_byStep == curMainlineConfig.QuestStep)
                    {
                        StartTalkQuest();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 寻找相应npc进行对话
    /// </summary>
    void StartTalkQuest()
    {
        if (PageUnitInfo.obj != null)
        {
            // RemoveTop pops whichever page is on top; the PageUnitInfo check only decides whether
            // to pop.
            PageMgr.RemoveTop();
        }
        if (PageGate.obj != null)
        {
            Npcbase_config npc = ConfigMgr.getInstance().getByEntry<Npcbase_config>(curMainlineConfig.RelateNpcId);
            if (npc != null)
            {
                Info.bQuestTalk = true;
                Info.QuestStep = curMainlineConfig.QuestStep;
                PageGate.obj.OnTriggerTalkCamera(npc);
            }
        }

        // This runs even when PageGate.obj or the NPC is missing. A depth of -2 makes the UI
        // camera render before cameras with higher depth. The talk box then opens with Condition
        // cast to short, and the guide-finish request is sent.
        Camera uiCamera = PageMgr.GetUICam();
        uiCamera.depth = -2;
        PageMgr.StartTalkBox((short)curMainlineConfig.Condition, -1, false, string.Empty);
        FenviDex.JNetClient.Obj.QuestGuideFinish_REQ(curMainlineConfig.QuestType, curMainlineConfig.Condition);
    }

    //打开副本
    void OpenDup()
    {
        // Acts only when the zone-select page is not open; otherwise nothing happens.
        if (PageSelectZone.obj == null)
        {
            CommonFun.AotuRoadOrOpenFun(true, (int)JClass.LJFunType.Dup);
            return;
        }
    }
    /// <summary>
    /// 检查当前副本是否需要提升账号等级
    /// </summary>
    /// <param name="openLv"></param>
    /// <returns></returns>
    bool CheckCurMainQuestDunIsPlayable(ref int openLv)
    {
        // Returns false with openLv untouched when no main-line config matches the current quest
        // ID and step. Otherwise Condition is read as a dungeon entry and its chapter's ReqLevel
        // is compared with the account level. A missing dungeon or chapter leaves the result true.
        // Example: ReqLevel 20 with accountLv 15 sets openLv to 20 and returns false.
        bool checkOk = true;
        Quest_config mQuest = null;
        List<Quest_config> mQuestList = TaskDataMgr.GetAllMainLineTask();
        foreach (Quest_config mIten in mQuestList)
        {
            if (mIten.QuestID == QuestMgr.getInstance().CurMainLineQuest.QuestId && mIten.QuestStep == QuestMgr.getInstance().CurMainLineQuest.Step)
            {
                mQuest = mIten;
                break;
            }
        }
        if (mQuest == null)
        {
            checkOk = false;
            return checkOk;
        }
        short curDun = (short)mQuest.Condition;
        Dungeon_config dunc = ConfigMgr.getInstance().getByEntry<Dungeon_config>(curDun);
        if (dunc != null)
        {
            Chapter_config chc = ConfigMgr.getInstance().getByEntry<Chapter_config>((int)dunc.ChapterID);
            if (chc != null)
            {
                int reqLV = chc.ReqLevel;
                if (Info.accountLv < reqLV)
                {
                    openLv = reqLV;
                    checkOk = false;
                }
            }
        }
        return checkOk;
    }
    /// <summary>
    /// 显示主线任务信息
    /// </summary>
    public void ShowMainLineTaskInfo(LJQuestInfo CurMainLineQuest)
    {
        try
        {
            if (CurMainLineQuest == null)
            {
                GameDebug.Log("CurMainLineQuest is null !!!!");
                return;
            }
            List<Quest_config> mAllMainTask = TaskDataMgr.GetAllMainLineTask();
            foreach (Quest_config mIten in mAllMainTask)
            {
                // The quest ID comes from the argument, but the step comes from QuestMgr's
                // dictionary info. The first match sets both this panel's config and
                // TaskDataMgr.CurMainLineTask. With no match, the previous config stays.
                if (mIten.QuestID == CurMainLineQuest.QuestId && mIten.QuestStep == QuestMgr.getInstance().CurMainLineJDicQuestInfo.m_byStep)
                {
                    curMainlineConfig = mIten;
                    TaskDataMgr.CurMainLineTask = mIten;
                    break;
                }
            }
            // If curMainlineConfig is still null here, this access throws and the empty catch ends
            // the method without touching the NPC.
            Npcbase_config npc = ConfigMgr.getInstance().getByEntry<Npcbase_config>(curMainlineConfig.RelateNpcId);
            if (npc != null && PageGate.obj != null)
            {
                // An existing quest NPC with a live GameObject is reused: it is shown and reset to
                // the normal animation. Its head info is shown only while the unit-info page is
                // closed.
                if (PageGate.obj.QuestNpcs.ContainsKey(npc.ID) && PageGate.obj.QuestNpcs[npc.ID].GoNpc != null)
                {
                    PageGate.obj.QuestNpcs[npc.ID].GoNpc.SetActive(true);
                    PageGate.obj.QuestNpcs[npc.ID].PlayAnimation(NpcCreator.AniType.normal);
                    if (PageUnitInfo.obj == null)
                    {
                        PageGate.obj.QuestNpcs[npc.ID].ShowHeadInfo(true);
                    }
                }
                else
                {
                    Unit_config uc = ConfigMgrHelper.GetUnitOrMonsterInfo(npc.card_entry);
                    Vector3 pos = new Vector3(npc.PosX, npc.PosY, npc.PosZ);
                    // Stores the new NpcCreator under npc.ID, replacing any entry whose GoNpc was
                    // null.
                    PageGate.obj.QuestNpcs[npc.ID] = new NpcCreator(npc.card_entry, uc.Res, npc.cardQuality, pos, STR.Get(npc.Name), npc.Axis, 1, string.Empty, npc, "QuestNPC");
                }
            }
        }
        catch
        {
        }
    }
    #region 刷新任务列表
    /// <summary>
    /// 添加这个玩家已经接受了的任务列表
    /// </summary>
    public void SetQuestList()
    {
        if (rtScrollRect == null)
            return;
        ClearList();
        float acHeight = 0.0f;
        int count = 0;
        float fBuffer = 20.0f;
        float yCenter = 0.0f;
        //按储存顺序为0,1,2,3,4的规则进行排序
        KeyValuePair<JDictQuestInfo, LJQuestInfo>[] newArray = QuestMgr.getInstance().listQuestInfo.ToArray();
        for (int i = 0; i < newArray.Length; i++)
        {
            JDictQuestInfo infoA = newArray[i].Key;
            byte typeA = infoA.m_byProgType == 4 ? (byte)100 : (byte)infoA.m_byProgType;
            for (int j = i + 1; j < newArray.Length; j++)
            {
                JDictQuestInfo infoB = newArray[j].Key;
                byte typeB = infoB.m_byProgType == 4 ? (byte)100 : (byte)infoB.m_byProgType;
                if (typeA > typeB)
                {
                    KeyValuePair<JDictQuestInfo, LJQuestInfo> temp = newArray[i];
                    newArray[i] = newArray[j];
                    newArray[j] = temp;
                    // After a swap, position i holds the element from j, so its type becomes the
                    // comparison value for the rest of the inner loop.
                    infoA = infoB;
                    typeA = typeB;
                }
            }
        }
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> pair in newArray)
        {
            JDictQuestInfo _questInfo = pair.Key;
            LJQuestInfo _playerInfo = pair.Value;
            //获取当前玩家已到达副本
            int dunEntry = Info.GetCurrentDungeon(EDunType.eDunNomal);
            // Among major quests, only the current main-line one is listed.
            if (_questInfo.m_bMajorQuest)
            {
                if (QuestMgr.getInstance().CurMainLineQuest.QuestId != _questInfo.m_sQuestID)
                {
                    continue;
                }
            }
            //可接取任务
            if (_questInfo.m_dictStep.ContainsKey((byte)_playerInfo.Step))
            {
                // A quest whose current step demands a higher account level is hidden; a missing
                // or null step passes.
                JDictQuestStepInfo _step = _questInfo.m_dictStep[(byte)_playerInfo.Step];
                if (_step != null)
                {
                    int lv = _step.m_LimitLv;
                    if (Info.accountLv < lv)
                    {
                        continue;
                    }
                }
            }
            GameObject go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("MainQuestElt"));
            go.name = "Elt" + count;
            // The first element gets a tutorial tag when the top adventure dungeon ID is -1 or 5,
            // with a different tag name for each.
            if (count == 0 && Info.jAccountInfo.m_sTopAdvDunID == -1)
            {
                GameObject obj = go.transform.FindChild("Img_Bg").gameObject;
                TutorialTag TagScript = obj.AddComponent<TutorialTag>();
                if (TagScript != null)
                {
                    TagScript.SetTag("MainQuestElt_1");
                }
            }
            if (Info.jAccountInfo.m_sTopAdvDunID == 5 && count == 0)
            {
                GameObject obj = go.transform.FindChild("Img_Bg").gameObject;
                TutorialTag TagScript = obj.AddComponent<TutorialTag>();
                if (TagScript != null)
                {
                    TagScript.SetTag("MainQuestElt_5");
                }
            }
            MainQuestElt mqe = go.GetComponent<MainQuestElt>();
            mqe.SetQuestInfo(_questInfo, _playerInfo);
            RectTransform transEquip = (RectTransform)go.transform;
            //装载和规格调整
            transEquip.SetParent(rtScrollRect);
            transEquip.InitTransform();
            float x = -124;
            transEquip.anchorMin = new Vector2(0.5f, 1);
            transEquip.anchorMax = new Vector2(0.5f, 1); ;
            transEquip.anchoredPosition = new Vector2(x, yCenter);
            // Each next element starts its height minus 5 below the previous one, so neighbours
            // overlap by 5. Example: heights of 100 place elements at 0, -95 and -190.
            yCenter -= mqe.getEltHeight() - 5;
            
            // acHeight ends as the bottom edge of the last element: -190 - 100 = -290 in the
            // example, so the content becomes 290 + 20 = 310 tall. With nothing listed, it is 20
            // tall.
            acHeight = transEquip.anchoredPosition.y - mqe.getEltHeight();
            count++;
        }
        
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -acHeight + fBuffer);
    }
    void ClearList()
    {
        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // during this loop.
        for (int i = 0; i < rtScrollRect.childCount; i++)
        {
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    }
    #endregion
}
