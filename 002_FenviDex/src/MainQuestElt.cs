/*
 * Renders one quest entry in the main UI and routes a click on it to the matching action.
 * SetQuestInfo picks the step to show, builds the title and description with a progress suffix,
 * resizes the background to fit the text, and keeps both quest records for OnClick. OnClick reads
 * those records, so it depends on SetQuestInfo having run first. Awake finds the child widgets and
 * wires the background button to OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class MainQuestElt : MonoBehaviour {

    Text      textTitle;
    Text      textContent;
    RectTransform rtBg;

	JDictQuestInfo dict_info;
	LJQuestInfo quest_info;

    /// <summary>
    /// This is the height last applied to the background, kept so a list can stack entries.
    /// </summary>
    float eltHeight;
    GameObject objAlarm;
	
	public void SetQuestInfo(JDictQuestInfo dict_info,LJQuestInfo quest_info)
	{
		this.dict_info = dict_info;
		this.quest_info = quest_info;

		// With no quest record, the entry shows step 1 with progress 0/1.
		byte nGoalStep = 1;
		int curVal = 0; 
		int goalVal = 1;
        bool isOverComplete = false;

		if (quest_info != null) 
        {
			// When Step runs more than one ahead of RewardStep, the shown step is the one after
			// the last rewarded step and the entry is flagged. For example, Step 4 with RewardStep
			// 2 shows step 3.
			if (quest_info.Step - quest_info.RewardStep > 1) 
            {
				isOverComplete = true;
				nGoalStep = (byte)((int)quest_info.RewardStep + 1);
			} else {
				nGoalStep = (byte)((int)quest_info.Step);
				// Step 0 is shown as step 1.
				if (nGoalStep == 0) nGoalStep = 1;
			}
		}

		// 类型 任务类型
		if (dict_info.m_byProgType == 1)
            goalVal = dict_info.m_dictStep[nGoalStep].m_nGoalValue1; // 通过副本任务
		else if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 16) // 随机任务
        {
            if (isOverComplete)
            {
                // A flagged random quest shows its progress as full, with the current value equal
                // to the goal.
                curVal = goalVal = dict_info.m_dictStep[nGoalStep].m_nGoalValue1; // 任务结束它
            }
            else
            {
                curVal = (quest_info == null) ? 0 : quest_info.CurValue;
                goalVal = dict_info.m_dictStep[nGoalStep].m_nGoalValue1;
            }

			// Random quests also publish the tutorial text of the shown step through TaskDataMgr.
			TaskDataMgr.strTutoDesc = dict_info.m_dictStep[nGoalStep].m_strTutorial;
		}

		string cond = string.Empty;
		if (isOverComplete) cond = "<color=#ffcc00>"+STR.Get("UI0781")+"</color>"; // （前置任务完成）

		string strTitle = string.Empty;
		string strContent = string.Empty;
		// Quest types other than 1 and 10 to 16 pass a goal value of 1.
		Info.GetQuestNameAndDesc(dict_info,nGoalStep,goalVal,ref strTitle,ref strContent);
		textTitle.text = strTitle;
        textContent.text = strContent + cond;

		if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 16)
        {
            // While the random-quest UI flag is set, the whole description is replaced by the
            // prompt, without the condition text or any counter.
            if (TaskDataMgr.bOpenRandomQuestUI)
            {
                textContent.text = STR.Get("UI25434"); // "打开[00FFFF]随机任务界面[-]以确认任务"
            }
            else if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 14)
            {
                textContent.text = textContent.text + "<color=#ffcc00>(" + curVal + "/" + goalVal + ")</color>";
            }
            else if (dict_info.m_byProgType == 15)
            {
                // A guildUID of -1 means the player has no guild, so the counter shows 0.
                if (Info.myGuild.guildUID != -1)
                {
                    textContent.text = textContent.text + "<color=#ffcc00>(" + Info.myGuild.todayDonatePt + "/" + goalVal + ")</color>";
                }
                else
                {
                    textContent.text = textContent.text + "<color=#ffcc00>(" + 0 + "/" + goalVal + ")</color>";
                }
            }
            else if (dict_info.m_byProgType == 16)
            {
                // Type 16 reads quest_info directly, and shows 0 when quest_info is null, as the
                // branches above allow.
                textContent.text = textContent.text + "<color=#ffcc00>(" + ((quest_info == null) ? 0 : quest_info.CurValue) + "/" + goalVal + ")</color>";
            }
            else
            {
                textContent.text = textContent.text;
            }
		}
        // The background grows to fit both text blocks plus 14 units of spacing, so long
        // descriptions make the entry taller.
        eltHeight = textTitle.preferredHeight + textContent.preferredHeight + 14/* 间距*/;
        rtBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, eltHeight);
    
        // The alarm image is shown only for the quest with id 2.
        objAlarm.SetActive(quest_info != null && quest_info.QuestId == 2);
	}

    public float getEltHeight()
    {
        return eltHeight;
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        textTitle   = Smart.CHILD<Text>("txt_title");
        textContent = Smart.CHILD<Text>("txt_content");
        rtBg        = Smart.CHILD<RectTransform>("Img_Bg");
        Button btn = rtBg.GetComponent<Button>();
        btn.onClick.AddListener(delegate()
        {
            OnClick();
        });

        objAlarm = Smart.CHILD("Img_Alarm").gameObject;
    }

	public void OnClick()
	{
		// Any navigation already under way is stopped before a new action starts.
		if (PageGate.obj != null && PageGate.obj.CurPlayer != null && PageGate.obj.CurPlayer.DoingNav == true) 
			PageGate.obj.CurPlayer.Stop();
		EQuestProgType nProgType = (EQuestProgType)(dict_info.m_byProgType);
		// The click always targets the step after the last rewarded one, RewardStep + 1, whatever
		// step the display chose.
		int goalVal = (dict_info.m_dictStep [(byte)(quest_info.RewardStep + 1)].m_nGoalValue1);
		int nGoalNpcId = (dict_info.m_dictStep [(byte)(quest_info.RewardStep + 1)].m_nNpcId);
		int limitLv = dict_info.m_sLimitLv;

        int nFunIndex = -1;

        switch (nProgType)
        {
        case EQuestProgType.eQuest_Dun_Clear:
            CommonFun.AotuRoadOrOpenFun(true, 32); // 跑图副本

            return;
        case EQuestProgType.eQuest_Npc_Talk:
            {
                // A quest above the account's level shows a message with the required level and
                // does nothing else.
                if (limitLv > Info.accountLv)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI24051", limitLv.ToString()));
                    return;
                }

                if (PageMainUi.obj != null && PageMainUi.obj.npcPanelControl != null)
                {
                    PageMainUi.obj.npcPanelControl.OnClickBtnMainLineTask();
                }
            }
            return;

        case EQuestProgType.eQuest_Guide:
            {
                if (limitLv > Info.accountLv)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI24051", limitLv.ToString()));
                    return;
                }

                // When rewards are pending, the click asks the server for the reward of the next
                // step instead of navigating.
                if (quest_info.Step - quest_info.RewardStep > 1)
                {
                    FenviDex.JNetClient.Obj.GetQuestReward_REQ(quest_info.QuestId, quest_info.RewardStep + 1, 1);
                    return;
                }

                // An NPC goal with a config leads to that NPC's function type. Without an NPC, the
                // goal value is used as a talk-box id and the quest-guide flag is set.
                if (nGoalNpcId > 0)
                {
                    Npcbase_config npc_cfg = ConfigMgr.getInstance().getByEntry<Npcbase_config>(nGoalNpcId);

                    if (npc_cfg != null)
                    {
                        CommonFun.AotuRoadOrOpenFun(true, npc_cfg.FuncType);
                    }
                }
                else
                {
                    Info.b_iseQuestGuide = true;
                    PageMgr.StartTalkBox((short)goalVal);
                }
            }
            return;

        case EQuestProgType.eQuest_Dun_Count:
            {
                nFunIndex = 32;
            }
            break;
        case EQuestProgType.eQuest_Lenus_Count:
            {
                nFunIndex = 8;
            }
            break;
        case EQuestProgType.eQuest_Arena_Count:
            {
                nFunIndex = 9;
            }
            break;
        case EQuestProgType.eQuest_GuildTask:
            {
                nFunIndex = 12;
            }
            break;
        case EQuestProgType.eQuest_GuildDonate:
            {
                nFunIndex = 12;
            }
            break;
        case EQuestProgType.eQuest_NobilityDonate:
            {
                nFunIndex = 18;
            }
            break;
        default:
            break;
        }

        // Count quests map to a function index. The function's level config decides the route: a
        // nonzero NpcId means auto-navigation. A missing config does nothing.
        if (nFunIndex != -1)
        {
            function_limitlevel_config cfg = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(nFunIndex);
            if (cfg != null)
            {
                OnRandomQuest(cfg.NpcId != 0, nFunIndex);
            }
        }
	}

    void OnRandomQuest(bool isAutoRoad, int nFunId)
    {
        // While the random-quest UI flag is set, a click opens the tutorial popup instead of
        // navigating.
        if (TaskDataMgr.bOpenRandomQuestUI)
        {
            PageMgr.Add("PopupRandomQuestTutorial");
            return;
        }

        // 이동 후 행동
        CommonFun.AotuRoadOrOpenFun(isAutoRoad, nFunId);
    }
}
