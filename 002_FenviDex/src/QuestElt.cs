/*
 * Fills one quest row from a quest definition and optional progress. It works out which step to
 * show and whether a reward can be claimed, sets the title, description and progress texts, builds
 * a reward summary and wires the reward and move buttons. Awake caches the child widgets through
 * Smart, so SetQuestInfo must be called after Awake. A definition with quest ID -1 greys the row
 * and hides all its children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using JClass;

// 编辑该单元.
public class QuestElt : MonoBehaviour
{
	Text textTitle;
	Text textProgCnt;
	Text textDesc;
	Text textReward;
	Button btnReward;
	ButtonEffect btnEffReward;
    Text textButton;
    RawImage imgButtonIcon;
	Button btnMove;
	DynamicSlot rewardIcon;
    Text textLiveness;
    List<JClass.JRewardInfo> listRewardInfo = new List<JClass.JRewardInfo>();

    public void SetQuestInfo(JDictQuestInfo dict_info, JClass.JQuestInfo quest_info)
	{
		if (dict_info.m_sQuestID == -1)
		{
			GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
			return;
		}		

		byte step = 1;
		int count = 0;
		int cur_count = 1;
		bool bComplete = false;
		// When progress is more than one step past the last rewarded step, the next unrewarded
		// step is shown as complete. Example: step 5 with reward step 3 shows step 4 with the
		// reward button. Step 4 with reward step 3 shows step 4 in progress. Without progress
		// info, step 1 is shown.
		if (quest_info != null)
		{
			if (quest_info.m_byStep - quest_info.m_byRewardStep > 1)
			{
				bComplete = true;
				step = (byte)(quest_info.m_byRewardStep + 1);
			}
			else
			{
				step = quest_info.m_byStep;
			}
		}

		// Counting quests show their count toward the step's goal; the others show 0/1.
		if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 16)
		{
			// Without progress info the count is 0, and the goal comes from the chosen step.
			count = quest_info == null ? 0 : quest_info.m_nCurValue;
			cur_count = dict_info.m_dictStep[step].m_nGoalValue1;
		}
		
		btnReward.gameObject.SetActive(bComplete);

		bool bMoveBtn = ShowMoveBtn(bComplete, dict_info);

		btnMove.gameObject.SetActive(bMoveBtn);
		SetButtonGrey(bMoveBtn);
		
		string strName = string.Empty;
		string strDesc = string.Empty;
		Info.GetQuestNameAndDesc(dict_info, step, cur_count, ref strName, ref strDesc);
		textTitle.text = strName;
		textDesc.text = strDesc;

		if (bComplete)
		{
			textProgCnt.text = STR.Get("UI0781");
		}
		else
		{
			textProgCnt.text = STR.Get("UI0209", count.ToString(), cur_count.ToString());
		}

		string strReward = string.Empty;
		listRewardInfo = dict_info.m_dictStep[step].m_listRewardInfo;
		
		// Entries of type 0 are skipped. Whether a comma goes first depends on the entry's index,
		// not on how many names were already added. Only entry 0 sets the slot icon.
		for (int i = 0; i < listRewardInfo.Count; i++)
		{
			byte money = listRewardInfo[i].m_byRewardType;
			int val = listRewardInfo[i].m_nRewardValue;
			
			if (money == 0)
			{
				continue;
			}
			
			JClass.JRewardInfo info = new JClass.JRewardInfo();
			info.m_byRewardType = money;
			info.m_nRewardValue = val;
			info.m_sRewardID = listRewardInfo[i].m_sRewardID;

			string oneReward = string.Empty;
			if(money != 0 && i > 0) oneReward = ", ";
			oneReward += GetRewardName((EMoneyType)money, info.m_sRewardID);
			oneReward += " x ";
			oneReward += val.ToString();
			
			strReward += oneReward;

			if (i == 0) rewardIcon.SetRewardInfo(info, false);
		}
		rewardIcon.Optimize();
		rewardIcon.SetBtnEnable(false);
        textReward.text = strReward;
        
        // Old listeners are removed so a reused row does not also fire handlers from an earlier
        // quest. The new handlers capture this call's dict_info and step.
        btnReward.onClick.RemoveAllListeners();
		btnReward.onClick.AddListener(() => { GetReward(dict_info.m_sQuestID); });
		btnMove.onClick.RemoveAllListeners();
		btnMove.onClick.AddListener(() => { PageStoryQuestList.MoveContent(dict_info.m_dictStep[step].m_nGoalValue1, (EQuestProgType)dict_info.m_byProgType, dict_info.m_sLimitLv, dict_info.m_dictStep[step].m_nNpcId); });
	}
	
	private void Awake()
	{
		Smart.BeginSearch(this);

		textTitle = Smart.CHILD<Text>("Title");
		textProgCnt = Smart.CHILD<Text>("ProgCnt");
		textDesc = Smart.CHILD<Text>("Desc");
		textReward = Smart.CHILD<Text>("Reward");
		btnReward = Smart.CHILD<Button>("BtnReward");
		btnEffReward = Smart.CHILD<ButtonEffect>("BtnReward");
        textButton = Smart.CHILD<Text>("BtnReward/Text");
        imgButtonIcon = Smart.CHILD<RawImage>("BtnReward/Icon");
		btnMove = Smart.CHILD<Button>("BtnMove");

		rewardIcon = Smart.CHILD<DynamicSlot>("Slot");
        textLiveness = Smart.CHILD<Text>("Activity");
    }

    // 获取任务奖励.
	private void GetReward(short sQuestID)
	{
		if (sQuestID == -1)
		{
			return;
		}

		if (Info.CheckMoneyMaxAmount(listRewardInfo))
		{
			return;
		}
		FenviDex.JNetClient.Obj.QuestReward_REQ(sQuestID);
	}

	/// <summary>
	/// Types 2 to 9 are named from their config; unit and item pieces get the UI0044 prefix, and
	/// only the four listed types produce a name. Types 52 to 71 are named through MoneyInfo. Any
	/// other type gives an empty string.
	/// </summary>
	private string GetRewardName(EMoneyType money, int sID)
	{
		string strName = string.Empty;
		if ((int)money > 1 && (int)money < 10)
		{
			switch (money)
			{
				case JClass.EMoneyType.eUnitPiece:
					FastBuf.Unit_config unit_config = ConfigMgrHelper.GetUnitOrMonsterInfo(sID);
					if (unit_config != null)
					{
						strName = STR.Get("UI0044") + STR.Get(unit_config.Name);
					}
					break;
				case JClass.EMoneyType.eItem:
					FastBuf.Item_config item = ConfigMgr.getInstance().getByEntry<FastBuf.Item_config>(sID);
					if (item != null)
					{
						strName = STR.Get(item.Name);
					}
					break;
				case JClass.EMoneyType.eItemPiece:
					FastBuf.Item_config item1 = ConfigMgr.getInstance().getByEntry<FastBuf.Item_config>(sID);
					if (item1 != null)
					{
						strName = STR.Get("UI0044") + STR.Get(item1.Name);
					}
					break;
				case JClass.EMoneyType.eConsumeItem:
					FastBuf.ConsumeItem_config item2 = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(sID);
					if (item2 != null)
					{
						strName = STR.Get(item2.Name);
					}
					break;
			}
		}
		else if ((int)money > 51 && (int)money < 72)
		{
			strName = MoneyInfo.GetTypeName(money, -1);
		}
		return strName;
	}

	// 置灰.
	private void SetButtonGrey(bool bEnable)
	{
		// bactive is true whenever the reward button is active in the hierarchy; otherwise it
		// follows bEnable. When it is false, a new grey material and grey tints are applied. The
		// reward button is then made active only when bEnable is false.
		bool bactive = btnReward.gameObject.activeInHierarchy ? true : bEnable;

		btnReward.enabled = btnEffReward.enabled = bactive;
		btnReward.gameObject.SetActive(!bEnable);

		btnReward.image.material = bactive ? null : new Material(Bundle.single.UiGreyShader);
        textButton.color = bactive ? Color.white : Color.gray;
        imgButtonIcon.color = bactive ? Color.white : Color.gray;
        imgButtonIcon.material = bactive ? null : new Material(Bundle.single.UiGreyShader);
    }
	
	private bool ShowMoveBtn(bool bComplete, JDictQuestInfo dict)
	{
		// Returns true for any input.
		bool bMoveBtn = true;
		
		return bMoveBtn;
	}
}
