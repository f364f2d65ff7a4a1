/*
 * Shows one quest row. SetQuestInfo works out which step to display from the player's progress,
 * picks an icon by progress type and sets the title. OnClick hands the stored quest to
 * PageStoryQuestList, and RefreshSelected toggles the highlight.
 */
using UtilSys;
using UnityEngine;
using UnityEngine.UI;

public class StoryQuestElt : MonoBehaviour {

    private Text textTitle;
    private Image imgSelected,
                    imgCompleted,
                    imgType;

    private JDictQuestInfo dict_info;
    private LJQuestInfo quest_info;

    void Awake() {
        Smart.BeginSearch(this);
        textTitle = Smart.CHILD<Text>("title");
        imgSelected = Smart.CHILD<Image>("img_select");
        imgCompleted = Smart.CHILD<Image>("img_complete");
        imgType = Smart.CHILD<Image>("icon");
    }

    public void SetQuestInfo(JDictQuestInfo dict_info, LJQuestInfo quest_info) {
        this.dict_info = dict_info;
        this.quest_info = quest_info;

        byte byCurStep = 1;
        int nQuestVal = 0;
        int nGoalVal = 1;
        bool bCompleted = false;

        if (quest_info != null) {
            // Being more than one step past the last rewarded step counts as completed: Step 5
            // with RewardStep 3 shows step 4 as done. Otherwise the current step is used, with 0
            // raised to 1, and null progress shows step 1.
            if (quest_info.Step - quest_info.RewardStep > 1) {
                bCompleted = true;
                byCurStep = (byte)(quest_info.RewardStep + 1);
            } else {
                byCurStep = (byte)quest_info.Step;
                if (byCurStep == 0)
                    byCurStep = 1;
            }
        }

        // Only stage-clear quests read a goal from the step table, which must contain byCurStep.
        // Other types keep a goal of 1, and outside types 4 and 10–16 the icon sprite is left as
        // it was.
        if (dict_info.m_byProgType == 1) {   // 스테이지 클리어
            nGoalVal = dict_info.m_dictStep[byCurStep].m_nGoalValue1;
        }else if(dict_info.m_byProgType == 4) // 가이드 
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_Task_Guide_tag", imgType);
        }
        else if (dict_info.m_byProgType >= 10 && dict_info.m_byProgType <= 16)  // 일일 퀘스트
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_Task_Daily", imgType);  
        }
        imgCompleted.enabled = bCompleted;

        string questTitle = string.Empty;
        string questDesc = string.Empty;
        Info.GetQuestNameAndDesc(dict_info, byCurStep, nGoalVal, ref questTitle, ref questDesc);

        textTitle.text = questTitle;
    }

    public void OnClick() {
        if (dict_info != null && dict_info.m_sQuestID != -1) {
            PageStoryQuestList.obj.RefreshQuestInfo(dict_info, quest_info);
        }
    }

    public void RefreshSelected(int questId) {
        bool isSelected = dict_info.m_sQuestID == questId;

        imgSelected.enabled = isSelected;
        textTitle.color = Color.white;
    }
}
