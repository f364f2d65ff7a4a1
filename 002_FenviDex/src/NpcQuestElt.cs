/*
 * Shows one quest's title in an NPC's quest list and, on click, routes to where the quest is done.
 * SetQuestInfo picks which step to describe from the player's progress, and OnClick later reads
 * the stored dictionary entry to choose an action by the quest's progress type.
 */
using FastBuf;
using JClass;
using UnityEngine.UI;

public class NpcQuestElt : UnityEngine.MonoBehaviour
{
    private Text textTitle;

    private JDictQuestInfo dict_info;

    private LJQuestInfo quest_info;

    /// <summary>
    /// Chooses step b: with no progress it is 1; when at least two steps are done past the last
    /// reward it is the first unrewarded step; otherwise the current step, with 0 raised to 1. For
    /// example, Step 5 and RewardStep 2 give 3, Step 3 and RewardStep 2 also give 3, Step 0 gives
    /// 1.
    /// </summary>
    public void SetQuestInfo(JDictQuestInfo dict_info, LJQuestInfo quest_info)
    {
        this.dict_info = dict_info;
        this.quest_info = quest_info;
        byte b = 1;
        int num = 0;
        int goalValue = 1;
        bool hasUnclaimedSteps = false;
        if (quest_info != null)
        {
            if (quest_info.Step - quest_info.RewardStep > 1)
            {
                hasUnclaimedSteps = true;
                b = (byte)(quest_info.RewardStep + 1);
            }
            else
            {
                b = (byte)quest_info.Step;
                if (b == 0)
                {
                    b = 1;
                }
            }
        }
        // Only progress type 1 reads a goal value from step b, so m_dictStep must hold that step;
        // other types keep goalValue 1.
        if (dict_info.m_byProgType == 1)
        {
            goalValue = dict_info.m_dictStep[b].m_nGoalValue1;
        }
        string text = string.Empty;
        string questDesc = string.Empty;
        // Both name and description are produced, but only the name is shown.
        Info.GetQuestNameAndDesc(dict_info, b, goalValue, ref text, ref questDesc);
        textTitle.text = text;
    }

    /// <summary>
    /// Awake finds the title through Smart after BeginSearch on this component, and requires a
    /// Button on the same object.
    /// </summary>
    private void Awake()
    {
        Smart.BeginSearch(this);
        textTitle = Smart.CHILD<Text>("txt_title");
        Button component = base.transform.GetComponent<Button>();
        component.onClick.AddListener(delegate
        {
            OnClick();
        });
    }

    /// <summary>
    /// Uses m_byStep from the dictionary entry for the goal value, not the step chosen in
    /// SetQuestInfo. Guide and NPC-talk quests first check the level limit and show a message with
    /// the required level when the account is below it; the other listed types call
    /// AotuRoadOrOpenFun with a fixed id, and types not listed do nothing.
    /// </summary>
    public void OnClick()
    {
        EQuestProgType eQuestProgType = (EQuestProgType)dict_info.m_byProgType;
        int val = dict_info.m_dictStep[dict_info.m_byStep].m_nGoalValue1;
        int sLimitLv = dict_info.m_sLimitLv;
        switch (eQuestProgType)
        {
            case EQuestProgType.eQuest_Guide:
                if (sLimitLv > Info.accountLv)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI24051", sLimitLv.ToString()));
                }
                else
                {
                    PageMgr.RemoveTop();
                    // For a guide quest the goal value is the talk id, narrowed to short.
                    PageMgr.StartTalkBox((short)val);
                }
                break;
            case EQuestProgType.eQuest_Arena_Count:
                CommonFun.AotuRoadOrOpenFun(true, 9);
                break;
            case EQuestProgType.eQuest_Lenus_Count:
                CommonFun.AotuRoadOrOpenFun(true, 8);
                break;
            case EQuestProgType.eQuest_Dun_Count:
            case EQuestProgType.eQuest_Dun_Clear:
                CommonFun.AotuRoadOrOpenFun(true, 32);
                break;
            case EQuestProgType.eQuest_NobilityDonate:
                CommonFun.AotuRoadOrOpenFun(false, 18);
                break;
            case EQuestProgType.eQuest_GuildTask:
                CommonFun.AotuRoadOrOpenFun(true, 12);
                break;
            case EQuestProgType.eQuest_GuildDonate:
                CommonFun.AotuRoadOrOpenFun(true, 12);
                break;
            case EQuestProgType.eQuest_Npc_Talk:
                if (sLimitLv > Info.accountLv)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI24051", sLimitLv.ToString()));
                }
                else if (PageMainUi.obj != null && PageMainUi.obj.npcPanelControl != null)
                {
                    PageMgr.RemoveTop();
                    PageMainUi.obj.npcPanelControl.OnClickBtnMainLineTask();
                }
                break;
        }
    }
}
