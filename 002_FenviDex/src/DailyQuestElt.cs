/*
 * Fills one daily quest row from a quest definition and the player's progress record for it.
 * SetQuestInfo picks the step to show, writes the title, progress and description, builds the
 * reward icon from that step's rewards and rebinds both buttons. The reward button sends a claim
 * through GetReward, and the move button passes the step's goal, NPC and level limit to
 * PageStoryQuestList.MoveContent. Awake must run first, since every widget field is looked up
 * there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;
using FastBuf;


public class DailyQuestElt : MonoBehaviour {

    private ButtonEffect btnEffReward;
    private Button btnMove;
    private Button btnReward;
    private DynamicSlot rewardIcon;

    private Text textButton;
    private Text textDesc;
    private Text textReward;
    private Text textTitle;

    private Text textLiveness;

    private List<JClass.JRewardInfo> listRewardInfo = new List<JRewardInfo>();

    /// <summary>
    /// A quest ID of -1 marks an empty slot. Any other ID must have an entry in m_dictStep for the
    /// chosen step, because the goal, the rewards and the move target are all read from it.
    /// </summary>
    public void SetQuestInfo(JDictQuestInfo dict_info, JClass.JQuestInfo quest_info) {
        // For an empty slot, the row's own Image is tinted grey at half alpha and every child is
        // hidden, so no text, button or listener is touched.
        if (dict_info.m_sQuestID == -1) {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            for (int vI = 0; vI < transform.childCount; vI++)
                transform.GetChild(vI).gameObject.SetActive(false);
        }
        else {
            byte vStep = 1;
            int curStep = 0;
            int allStep = 1;
            bool complete = false;
            // With no progress record the defaults stand: step 1, 0 of 1, not complete. Otherwise
            // the quest counts as complete when m_byStep is more than one ahead of m_byRewardStep,
            // and the first unrewarded step is then shown. For example, step 3 with reward step 1
            // gives a difference of 2, so the quest is complete and step 2 is shown; step 2 with
            // reward step 1 is not complete and shows step 2.
            if (quest_info != null) {
                //Check Complete
                if (quest_info.m_byStep - quest_info.m_byRewardStep > 1) {
                    complete = true;
                    vStep = (byte)(quest_info.m_byRewardStep + 1);
                }
                else {
                    vStep = quest_info.m_byStep;
                }
            }

            // Counting quests show their count toward the step's goal; the others show 0/1.
            if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 16) {
                curStep = quest_info == null ? 0 : quest_info.m_nCurValue;
                // The goal comes from the shown step's definition. For other progress types
                // allStep stays 1 and curStep stays 0.
                allStep = dict_info.m_dictStep[vStep].m_nGoalValue1;
            }

            btnReward.gameObject.SetActive(complete);

            // The move button is shown exactly when the quest is not complete. SetButtonGrey then
            // sets the reward button's active flag again from this value, which gives the same
            // result as the line above.
            bool bShow = ShowMoveBtn(complete, dict_info);
            btnMove.gameObject.SetActive(bShow);
            SetButtonGrey(bShow);

            string vName = string.Empty;
            string vDesc = string.Empty;

            Info.GetQuestNameAndDesc(dict_info, vStep, allStep, ref vName, ref vDesc);

            textDesc.text = vDesc;
            string stepStr = string.Empty;
            // A complete quest shows a fixed label after its name; otherwise the current and goal
            // counts, for example 3 and 10, are formatted through UI0209.
            if (complete) {
                stepStr = STR.Get("UI0781");
            }
            else {
                stepStr = STR.Get("UI0209", curStep.ToString(), allStep.ToString());
            }

            textTitle.text = vName + stepStr;

            //显示奖励
            string str = string.Empty;
            // The field keeps the shown step's reward list, so GetReward can later check it
            // against the money caps.
            listRewardInfo = dict_info.m_dictStep[vStep].m_listRewardInfo;
            for (int vI = 0; vI < listRewardInfo.Count; vI++) {
                byte vType = listRewardInfo[vI].m_byRewardType;
                int vValue = listRewardInfo[vI].m_nRewardValue;

                // Entries of type 0 are skipped entirely and add neither text nor an icon.
                if (vType == 0)
                    continue;

                var tri = new JRewardInfo();
                tri.m_byRewardType = vType;
                tri.m_nRewardValue = 0;
                tri.m_sRewardID = listRewardInfo[vI].m_sRewardID;

                string strTemp = string.Empty;
                // The separator depends only on the list index, so every entry after index 0
                // starts with it.
                if (vType != 0 && vI > 0)
                    strTemp = ", ";
                strTemp += GetRewardName((EMoneyType)vType, tri.m_sRewardID);
                strTemp += " x ";
                strTemp += vValue.ToString();
                str += strTemp;

                // Only the first list entry sets the slot icon and the count text, and only when
                // its type is not 0. The copy tri carries a value of 0, so the count appears only
                // in textReward, for example as x5.
                if (vI == 0) {
                    rewardIcon.SetRewardInfo(tri, false);
                    textReward.text = "x" + vValue;
                }
            }

            rewardIcon.Optimize();
            rewardIcon.SetBtnEnable(false);

            // Listeners are cleared before adding, because repeated calls on the same row would
            // otherwise add one more handler per call. Each lambda captures this call's dict_info
            // and vStep.
            btnReward.onClick.RemoveAllListeners();
            btnReward.onClick.AddListener(() => { GetReward(dict_info.m_sQuestID); });
            btnMove.onClick.RemoveAllListeners();
            btnMove.onClick.AddListener(() => { PageStoryQuestList.MoveContent(dict_info.m_dictStep[vStep].m_nGoalValue1, (EQuestProgType)dict_info.m_byProgType, dict_info.m_sLimitLv, dict_info.m_dictStep[vStep].m_nNpcId); });
        }
    }


    public void SetTutoTag(int index) {
        btnReward.gameObject.AddComponent<TutorialTag>().SetTag("BtnDailyQuestReward" + index.ToString());
    }

    private void Awake() {
        Smart.BeginSearch(this);

        textTitle = Smart.CHILD<Text>("Title");
        textDesc = Smart.CHILD<Text>("Desc");

        textReward = Smart.CHILD<Text>("Reward");
        btnReward = Smart.CHILD<Button>("BtnReward");
        btnEffReward = Smart.CHILD<ButtonEffect>("BtnReward");
        textButton = Smart.CHILD<Text>("BtnReward/Text");
        btnMove = Smart.CHILD<Button>("BtnMove");

        rewardIcon = Smart.CHILD<DynamicSlot>("Slot");
        textLiveness = Smart.CHILD<Text>("Activity");
    }

    /// <summary>
    /// Sends a reward claim unless the row is an empty slot or Info.CheckMoneyMaxAmount returns
    /// true for the reward list last stored by SetQuestInfo.
    /// </summary>
    private void GetReward(short sQuestID) {
        if (sQuestID == -1)
            return;

        if (Info.CheckMoneyMaxAmount(listRewardInfo))
            return;

        FenviDex.JNetClient.Obj.QuestReward_REQ(sQuestID);
    }

    /// <summary>
    /// Enum values 2 to 9 go through the switch, which names unit pieces, items, item pieces and
    /// consumables from config, with the UI0044 string as a prefix for pieces. Values 52 to 71 use
    /// MoneyInfo. Every other value, a value from 2 to 9 with no case, or a missing config entry
    /// yields an empty string.
    /// </summary>
    private string GetRewardName(EMoneyType money, int sID) {
        string vName = string.Empty;
            
        if ((int)money > 1 && (int)money < 10) {
            switch (money) {
                case EMoneyType.eUnitPiece: {
                    var uInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(sID);
                    if(uInfo != null)
                        vName = STR.Get("UI0044") + STR.Get(uInfo.Name);
                    break;
                }
                case EMoneyType.eItem: {
                    var vInfo = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                    if (vInfo != null)
                        vName = STR.Get(vInfo.Name);
                    break;
                }
                case EMoneyType.eItemPiece: {
                    var vInfo3 = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                    if (vInfo3 != null)
                        vName = STR.Get("UI0044") + STR.Get(vInfo3.Name);
                    break;
                }
                case EMoneyType.eConsumeItem: {
                    var vInfo4 = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(sID);
                    if (vInfo4 != null)
                        vName = STR.Get(vInfo4.Name);
                    break;
                }
            }
        }
        else if ((int)money > 51 && (int)money < 72) {
            vName = MoneyInfo.GetTypeName(money);
        }

        return vName;
    }

    /// <summary>
    /// If the reward button is already active in the hierarchy it stays interactable; otherwise
    /// interactable follows bEnable. Its active flag is always set to the inverse of bEnable.
    /// </summary>
    private void SetButtonGrey(bool bEnable) {
        bool bState = btnReward.gameObject.activeInHierarchy ? true : bEnable;
        btnReward.gameObject.SetActive(!bEnable);
        btnReward.interactable = bState;
    }

    /// <summary>
    /// Returns true unless the quest is complete.
    /// </summary>
    private bool ShowMoveBtn(bool bComplete, JDictQuestInfo dict) {
        bool bResult = true;
        if (bComplete) {
            bResult = false;
        }
        return bResult;
    }
}
