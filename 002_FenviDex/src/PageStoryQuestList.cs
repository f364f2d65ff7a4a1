/*
 * Quest list page: shows one StoryQuestElt per quest from QuestMgr, a detail panel for the
 * selected quest, and buttons that either send the player toward the quest goal or ask the server
 * for the reward. OnEnable asks the server for the quest list, and SetList rebuilds the elements
 * from QuestMgr and picks a first selection. RefreshQuestInfo fills the detail panel through
 * SetQuestInfo and tells every element which quest is selected. The statics obj, sCurQuestId and
 * bCurQuestExist survive list rebuilds.
 */
using System;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ToolExtands;
using ContainerSys;
using JClass;
using UtilSys;

public class PageStoryQuestList : PageTiny
{
	/// <summary>
	/// The page instance that is currently enabled. OnEnable sets it, and OnDestroy clears it only
	/// if it still points to that instance.
	/// </summary>
	public static PageStoryQuestList obj;
	public static bool isCanReward;

	public RectTransform rtScrollRect;
	public ScrollRect scrollRect;
	public Text textEmpty;

	/// <summary>
	/// A fixed element in the layout that is reused for the current main-line quest instead of
	/// being instantiated.
	/// </summary>
	private StoryQuestElt mainElt;
	private List<StoryQuestElt> listElt = new List<StoryQuestElt>();
	/// <summary>
	/// Rewards of the step that SetQuestInfo showed last. GetReward checks these against the money
	/// cap.
	/// </summary>
	private List<JRewardInfo> listRewardInfo = new List<JRewardInfo>();
	private Transform obj_drop;
	/// <summary>
	/// Pending reselect. When bCurQuestExist is set, SetList refreshes the detail panel for the
	/// quest whose id is sCurQuestId, then resets both, so each request is used once.
	/// </summary>
	private static bool bCurQuestExist = false;
	private static short sCurQuestId = -1;

	private Button btnMove;
	private Button btnReward;
	private Text textDesc;
	private Text textProgCnt;
	private Text textReward;
	private Text textTitle;
	private RectTransform rtDropScrollRect;
	private ScrollRect dropScrollRect;

	public void SetList()
	{
		// Empties the element list and destroys the old scroll children before the rebuild.
		listElt.Clear();
		ClearList();

		float eltHeight = rtScrollRect.rect.height * 0.5f + 42;
		float curPosY = 0;

		int idx = 0;

		StoryQuestElt firstElt = null;

		foreach (var pair in QuestMgr.getInstance().listQuestInfo)
		{
			var dict_info = pair.Key;
			var info = pair.Value;

			// The current main-line quest goes into mainElt and is shown in the detail panel at
			// once. It also becomes the first selection, even if other elements were added before
			// it.
			if (QuestMgr.getInstance().CurMainLineQuest.QuestId == dict_info.m_sQuestID)
			{
				mainElt.SetQuestInfo(dict_info, info);
				listElt.Add(mainElt);
				RefreshQuestInfo(dict_info, info);
				firstElt = mainElt;
				continue;
			}

			// Other major quests are left out of the list.
			if (dict_info.m_bMajorQuest)
			{
				continue;
			}

			// The name uses idx before it is incremented and the tag uses it after, so the first
			// list element is named Elt0 but tagged StoryQuestElt1.
			var obj = ContainerMonitor.Instantiate(UIContainer.single.Get("StoryQuestElt"));
			obj.name = "Elt" + idx;

			StoryQuestElt elt = obj.GetComponent<StoryQuestElt>();
			elt.SetQuestInfo(dict_info, info);

			var rt = obj.transform as RectTransform;

			rt.SetParent(rtScrollRect);
			JUtil.InitTransform(rt);

            idx++;

			TutorialTag tag = obj.AddComponent<TutorialTag>();
			
			tag.SetTag("StoryQuestElt" + idx.ToString());
			
			listElt.Add(elt);

			if (bCurQuestExist && dict_info.m_sQuestID == sCurQuestId)
			{
				RefreshQuestInfo(dict_info, info);
			}

			if (firstElt == null)
			{
				firstElt = elt;
			}
		}

		// Clears the pending reselect whether or not a matching quest was found.
		bCurQuestExist = false;
		sCurQuestId = -1;

		rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -curPosY);
		scrollRect.verticalNormalizedPosition = 1.0f;

		// firstElt is the main-line element if one was found, otherwise the first non-major quest.
		// With no quests, no click is made.
		if (firstElt != null) 
		{
			firstElt.OnClick();
		}
	}

	protected override void Awake()
    {
		base.Awake();

		// The page title and the tutorial tag depend on whether the daily quest view is shown.
		string strFrameID = Info.bShowDailyQuest ? "UI0031" : "UI0030";
		SetCommonFrameInfo(STR.Get(strFrameID), "default", null, true, true);

		if (Info.bShowDailyQuest) 
		{
			gameObject.AddComponent<TutorialTag>().SetTag("PageQuestDaily");
		}

		textEmpty.gameObject.SetActive(false);

		Smart.BeginSearch(this);
		{
			// The CHILD paths after IN are relative to Board/Info. After OUT, the obj_main path
			// again starts from Board.
			Smart.IN("Board/Info");       
			textTitle           = Smart.CHILD<Text>("txt_title");
			textProgCnt         = Smart.CHILD<Text>("procnt");
			textDesc            = Smart.CHILD<Text>("txt_desc");
			btnReward           = Smart.CHILD<Button>("btn_draw");
			btnMove             = Smart.CHILD<Button>("btn_go");
			rtDropScrollRect    = Smart.CHILD<RectTransform>("obj_drop/scrollGroup/scrollRect/Content");          
			dropScrollRect      = Smart.CHILD<ScrollRect>("obj_drop/scrollGroup");      
			obj_drop            = Smart.CHILD<Transform>("obj_drop");       
			Smart.OUT();
			mainElt             = Smart.CHILD<StoryQuestElt>("Board/obj_main");
		}
		Smart.EndSearch();        
    }

    protected override void OnDestroy()
    {
		base.OnDestroy();

        if (obj == this)
        {
            obj = null;
        }
    }

	private void ClearList()
	{
		for (int i = 0; i < rtScrollRect.childCount; i++)
		{
			UnityEngine.Object.Destroy(rtScrollRect.GetChild(i).gameObject);
		}

		rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
	}

	private void OnEnable()
	{
		// A fresh instance, or one taking over from another page, requests the quest list.
		// Re-enabling the page that is already obj sends no request.
		if (obj != this)
		{
			FenviDex.JNetClient.Obj.QuestList_REQ();
		}

		obj = this;  
	}

	public void SetQuestInfo(JDictQuestInfo dict_info, LJQuestInfo quest_info)
	{
		// Shown step, progress and completion default to step 1 at 0/1, which is what a quest with
		// no progress data displays.
		byte view_step = 1;
		int nowValue = 0;
        int maxValue = 1;
        bool bComp = false;

		if (quest_info != null)
		{
			// A gap of more than one between Step and RewardStep means the next unclaimed step is
			// done. Example: Step 3 with RewardStep 1 gives bComp and view_step 2, while Step 2
			// with RewardStep 1 shows step 2 still in progress. Step 0 is shown as step 1.
			if (quest_info.Step - quest_info.RewardStep > 1)
			{
				bComp = true;
				view_step = (byte)(quest_info.RewardStep + 1);
			}
			else
			{
				view_step = (byte)quest_info.Step;

				if (view_step == 0)
				{
					view_step = 1;
				}
			}
		}

		// Progress types 10 to 15 count toward the step's first goal value, so a completed one
		// shows goal/goal, for example 20/20. All other types show 1/1 when complete and 0/1
		// otherwise.
		if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 15)
		{
			if (bComp)
			{
				nowValue = maxValue = dict_info.m_dictStep[view_step].m_nGoalValue1;
			}
			else
			{
				nowValue = quest_info == null ? 0 : quest_info.CurValue;
				maxValue = dict_info.m_dictStep[view_step].m_nGoalValue1;
			}
		}
		else
		{
			if (bComp)
			{
				nowValue = maxValue = 1;
			}
			else
			{
				nowValue = 0;
				maxValue = 1;
			}
		}

		// The reward button appears only for a completed step and the move button only for an
		// unfinished one.
		btnReward.gameObject.SetActive(bComp);
		bool bEnable = ShowMoveBtn(bComp, dict_info);
		btnMove.gameObject.SetActive(bEnable);
		SetButtonGrey(bEnable);
		obj_drop.gameObject.SetActive(true);

		string strQuestName = string.Empty;
		string strQuestDesc = string.Empty;
		Info.GetQuestNameAndDesc(dict_info, view_step, maxValue, ref strQuestName, ref strQuestDesc);

		textTitle.text = strQuestName;
		
		string str = default(string);
		
		if (bComp)
		{
			str = "<color=#ffcc00>" + STR.Get("UI0781") + "</color>";
		}
		else if (dict_info.m_byProgType == (byte)EQuestProgType.eQuest_GuildTask)
		{
            // Without a guild (guildUID of -1), guild task progress is shown as 0 whatever the
            // stored value.
            if (Info.myGuild.guildUID != -1)
            {
			    str = "<color=#ffcc00>" + STR.Get("UI0209", nowValue.ToString(), maxValue.ToString()) + "</color>";
            }
            else
            {
			    str = "<color=#ffcc00>" + STR.Get("UI0209", "0", maxValue.ToString()) + "</color>";
            }
		}
		else if (dict_info.m_byProgType == (byte)EQuestProgType.eQuest_GuildDonate)
		{
			str = "<color=#ffcc00>" + STR.Get("UI0209", quest_info == null ? "0" : quest_info.CurValue.ToString(), maxValue.ToString()) + "</color>";
		}
		else
		{
			str = "<color=#ffcc00>" + STR.Get("UI0209", nowValue.ToString(), maxValue.ToString()) + "</color>";
		}

		textDesc.text = strQuestDesc + " " + str;

		int nStepLv = 0;

		// Looks up the level requirement for the shown step in Quest_config. If no row matches it
		// stays 0, so no red level warning is shown.
		foreach (Quest_config it in ConfigMgr.getInstance().getList<Quest_config>())
		{
			if (it.QuestID == dict_info.m_sQuestID && it.QuestStep == view_step)
			{
				nStepLv = it.LimitLv;
				break;
			}
		}

		if (Info.accountLv >= nStepLv)
		{
			textProgCnt.text = string.Empty;
		}
		else
		{
			textProgCnt.text = "<color=#ff0000>(" + STR.Get("UI21513", nStepLv.ToString()) + ")</color>";
		}

		//보상
		listRewardInfo = dict_info.m_dictStep[view_step].m_listRewardInfo;
		
		// Removes the reward slots of the previously shown quest.
		for (int i = 0; i < rtDropScrollRect.childCount; i++)
		{
			UnityEngine.Object.Destroy(rtDropScrollRect.GetChild(i).gameObject);
		}

		for (int i = 0; i < listRewardInfo.Count; i++)
		{
            byte bRewardType = listRewardInfo[i].m_byRewardType;
            int nRewardKey = listRewardInfo[i].m_nRewardValue;
            
            // Entries with reward type 0 get no slot.
            if (bRewardType == 0) 
            {
                continue;
            }

            JRewardInfo ajDrop = new JRewardInfo();
            ajDrop.m_byRewardType = bRewardType;
            ajDrop.m_nRewardValue = nRewardKey;
            ajDrop.m_sRewardID = listRewardInfo[i].m_sRewardID;

            var obj = ContainerMonitor.Instantiate(UIContainer.single.Get("StoryQuestItem"));
            obj.name = "Reward_" + i;

            var rt = obj.transform as RectTransform;

		    rt.SetParent(rtDropScrollRect);
		    JUtil.InitTransform(rt);

            DynamicSlot slot = rt.FindChild<DynamicSlot>("Image");
            slot.SetRewardInfo(ajDrop, false);
            slot.SetBtnEnable(false);
            slot.Optimize();
		}

		// Old listeners are removed first so repeated calls don't stack handlers. Each closure
		// captures the dict_info and view_step of this call.
		btnReward.onClick.RemoveAllListeners();
		btnReward.onClick.AddListener(delegate() { GetReward(dict_info.m_sQuestID, view_step); });

		btnMove.onClick.RemoveAllListeners();
		btnMove.onClick.AddListener(delegate() 
		{ 
			MoveContent(
				dict_info.m_dictStep[view_step].m_nGoalValue1, 
				(EQuestProgType)dict_info.m_byProgType, dict_info.m_sLimitLv, 
				dict_info.m_dictStep[view_step].m_nNpcId
			); 
		});        
	}

	/// <summary>
	/// Returns the opposite of bComplete. The quest data is not consulted.
	/// </summary>
	private bool ShowMoveBtn(bool bComplete, JDictQuestInfo dict)
	{
		bool bShow = true;

		if (bComplete)
		{
			bShow = false;
		}

		return bShow;	
	}
	
	/// <summary>
	/// Shows the reward button exactly when the move button is hidden. The button stays clickable
	/// if it was already active in the hierarchy; otherwise its clickability follows bEnable.
	/// </summary>
	private void SetButtonGrey(bool bEnable)
	{
		bool bReward = btnReward.gameObject.activeInHierarchy ? true : bEnable;

		btnReward.gameObject.SetActive(!bEnable);
		btnReward.interactable = bReward;
	}

	private void GetReward(short sQuestID, int nStep)
	{
        // Stops on an id of -1 or when the money cap check reports true. Otherwise it stores the
        // id for SetList's reselect check and asks the server for this step's reward.
        if (sQuestID == -1)
        {
            return;
        }

		if (Info.CheckMoneyMaxAmount(listRewardInfo))
		{
			return;
		}

		sCurQuestId = sQuestID;
		FenviDex.JNetClient.Obj.GetQuestReward_REQ(sQuestID, nStep, 1);
	}

	public static void MoveContent(int id, EQuestProgType type, int nLv, int nNpcId)
	{
		// Any automatic navigation in progress is stopped before the player is sent somewhere
		// else.
		if (PageGate.obj != null && PageGate.obj.CurPlayer != null && PageGate.obj.CurPlayer.DoingNav)
		{
			PageGate.obj.CurPlayer.Stop();
		}

		// Picks how to reach the goal from the progress type. Types not listed here only stop
		// navigation.
		switch (type)
		{
		case EQuestProgType.eQuest_Dun_Clear:
			CommonFun.AotuRoadOrOpenFun(true, 32);
			break;

		case EQuestProgType.eQuest_Dun_Count:
			OnRandomQuest(true, 32);
			break;

		case EQuestProgType.eQuest_Npc_Talk:
			// If the account is below the quest's level limit, a message with the required level
			// is shown and the page stays open.
			if (nLv > Info.accountLv)
			{
				PageMgr.AddSystemMessage(STR.Get("UI24051", nLv.ToString()));
				break;
			}
			PageMgr.RemoveTop();
			if (PageMainUi.obj != null && PageMainUi.obj.npcPanelControl != null)
			{
				PageMainUi.obj.npcPanelControl.OnClickBtnMainLineTask();
			}
			break;
		case EQuestProgType.eQuest_Guide:
			if( nLv > Info.accountLv )
			{
				PageMgr.AddSystemMessage(STR.Get("UI24051", nLv.ToString()));
				break;
			}
			PageMgr.RemoveTop();
			// If an NPC is set, its config decides which function to open. If not, a talk box
			// starts with the step's first goal value as its id.
			if(nNpcId > 0)
			{
				var npcbaseData = ConfigMgr.getInstance().getByEntry<Npcbase_config>(nNpcId);
				if(npcbaseData != null)
				{
					CommonFun.AotuRoadOrOpenFun( true,npcbaseData.FuncType);
				}
			}
			else
			{
				Info.b_iseQuestGuide = true;
				PageMgr.StartTalkBox((short)id, -1, false, string.Empty, null);
			}
			break;

		case EQuestProgType.eQuest_Lenus_Count:
			OnRandomQuest(true,8);
			break;

		case EQuestProgType.eQuest_Arena_Count:
			OnRandomQuest(true,9);
			break;
		case EQuestProgType.eQuest_GuildTask:
		case EQuestProgType.eQuest_GuildDonate:
			OnRandomQuest(true,12);
			break;
        case EQuestProgType.eQuest_NobilityDonate:
            OnRandomQuest(false,18);
            break;
		}
	}
	/// <summary>
	/// While the random quest tutorial is pending, the top page is closed and the tutorial popup
	/// opens instead of the requested function.
	/// </summary>
	private static void OnRandomQuest(bool isAutoRoad, int nFunId)
	{
		if(TaskDataMgr.bOpenRandomQuestUI)
		{
			PageMgr.RemoveTop();
			PageMgr.Add("PopupRandomQuestTutorial");
		}
		else
		{
			CommonFun.AotuRoadOrOpenFun(isAutoRoad, nFunId);
		}
	}

	/// <summary>
	/// Fills the detail panel first, then lets each element compare its quest against the selected
	/// id.
	/// </summary>
	public void RefreshQuestInfo(JDictQuestInfo dict_info, LJQuestInfo quest_info)
	{
		SetQuestInfo(dict_info, quest_info);

		for (int i = 0; i < listElt.Count; i++)
		{
			listElt[i].RefreshSelected(dict_info.m_sQuestID);
		}
	}
}
