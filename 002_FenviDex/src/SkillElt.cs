/*
 * Drives one skill row on a unit's skill page. RefreshInfo reads the skill config, the selected
 * unit and the level tables. From them it decides whether the row is unlocked, what the next level
 * costs and whether the two level-up buttons work, and it caches skillID, skillLv, nUnitLv and
 * nNeedGold. SkillLvUp0 and SkillLvUp1 check gold and unit level against those cached values
 * before sending a request, so RefreshInfo must run before any button press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FastBuf;

public class SkillElt : MonoBehaviour {

    bool bOnlyView = false;

    Image icon;
    Button[] btnLvUp = new Button[2];
    ButtonEffect[] btnLvUpEff = new ButtonEffect[2];
    /// <summary>
    /// Each button's text colour as set in the scene, kept so RefreshInfo can restore it after
    /// greying the button at max level.
    /// </summary>
    Color[] originalTextCol = new Color[2];

    Text[] buttonText = new Text[2];   // 버튼 글자
    Image[] disableList_Button = new Image[2];  // 버튼 이미지

    int nNeedGold;
    int nUnitLv;
    short skillID;
    byte skillLv;
    public List<MaskableGraphic> disableList;
    
    Text textGold;
    Text textName;
    Text textLevel;
    Text textOpenStep;

    void Awake() {

        textName = transform.FindChild("Name").GetComponent<Text>();
        textGold = transform.FindChild("GoldVal").GetComponent<Text>();
        textLevel = transform.FindChild("LV").GetComponent<Text>();
        textOpenStep = transform.FindChild("OpenStep").GetComponent<Text>();

        icon = transform.FindChild("back/SkillIcon").GetComponent<Image>();

        for (int i = 0; i < 2; i++) {
            btnLvUp[i] = transform.FindChild("BtnLvUp" + i).GetComponent<Button>();
            btnLvUpEff[i] = transform.FindChild("BtnLvUp" + i).GetComponent<ButtonEffect>();
            originalTextCol[i] = btnLvUp[i].GetComponentInChildren<Text>().color;

            buttonText[i] = btnLvUp[i].GetComponentInChildren<Text>();
            disableList_Button[i] = btnLvUp[i].GetComponentInChildren<Image>();
        }
    }

    
    /// <summary>
    /// Adds the tutorial tag to the first button only, and only once; later calls leave the
    /// existing tag alone.
    /// </summary>
    public void AddTutoTag(string tagstring) {
        if (btnLvUp[0].gameObject.GetComponent<TutorialTag>() != null)
            return;

        btnLvUp[0].gameObject.AddComponent<TutorialTag>().SetTag(tagstring, null);
    }
    

    public short GetSkillID() { return skillID; }
    public void SetSkillID(short id) { skillID = id; }

    /// <summary>
    /// Returns without touching the UI when sSkillID has no config. A row is unlocked when its
    /// index is below curSkillCnt and a unit is selected: nSkillIdx 2 with curSkillCnt 3 is
    /// unlocked, while 3 with 3 is locked and shows its open-step text instead of gold and buttons.
    /// </summary>
    public void RefreshInfo(short sSkillID, byte bySkillLv, int nSkillIdx, int curSkillCnt, bool showEffect = false) {

        UnitSkill_config skillCfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(sSkillID);
        if (skillCfg == null)
            return;

        // A curSelViewUnitUID of -1 means no unit is selected, so the row is view-only and unit
        // level is taken as 1. If the unit lookup returns null, nUnitLv keeps its earlier value.
        bOnlyView = Info.curSelViewUnitUID == -1;
        if (Info.curSelViewUnitUID != -1) {
            JClass.JUnitInfo ji = Info.GetUnitInfo(Info.curSelViewUnitUID);
            if (ji != null)
                nUnitLv = ConfigMgrHelper.GetUnitLv((int)ji.m_nUnitExp);
        } else {
            nUnitLv = 1;    // 세인트 뷰에서는 레벨 1로 표시
        }

        skillID = sSkillID;
        skillLv = bySkillLv;

        bool bEvolved = nSkillIdx < curSkillCnt && !bOnlyView;

        textGold.gameObject.SetActive(bEvolved);
        btnLvUp[0].gameObject.SetActive(bEvolved);
        btnLvUp[1].gameObject.SetActive(bEvolved);
        textOpenStep.gameObject.SetActive(!bEvolved);
        
		textLevel.text = STR.Get("UI0787", bySkillLv.ToString(), string.Empty);
        textOpenStep.text = STR.Get("UI21601");
        
        if (!bOnlyView) {
            
            ArrayList factorys = ConfigMgr.getInstance().getList<UnitLevel_config>();

            // Stops at the first level entry whose SkillCnt equals nSkillIdx + 1. Only when that
            // entry has SkillFrame 1 does the text name its level; otherwise the generic UI21601
            // text stays.
            for (int i = 0; i < factorys.Count; i++) {
                UnitLevel_config cfg = factorys[i] as UnitLevel_config;
                if (cfg.SkillCnt == nSkillIdx + 1) {
                    if (cfg.SkillFrame == 1) {  // 개화 시작 단계
                        textOpenStep.text = STR.Get("UI24131", cfg.Level.ToString());
                    }
                    break;
                }
            }
        }

        for (int i = 0; i < disableList.Count; i++) {
            disableList[i].color = bEvolved ? Color.white : Color.grey;
        }
        icon.material = (bOnlyView || bEvolved) ? null : new Material(Bundle.single.UiGreyShader);

        // Cost is looked up for the level above the current one and kept in nNeedGold for the gold
        // check in SkillLvUp.
        byte lv = (byte)(bySkillLv + 1);
        ConfigMgrHelper.GetSkillLevelUpInfo(lv, nSkillIdx, ref nNeedGold);


        ContainerSys.TexContainer.single.SetSprite(skillCfg.Icon, icon);

        textName.text = STR.Get(skillCfg.Name);
        textGold.text = nNeedGold.ToString();
        textGold.color = Color.white;

        Image imgGold = Any.CHILD<Image>(textGold.transform, "GoldIcon");
        imgGold.color = Color.white;

        if (bySkillLv >= ConfigMgrHelper.GetAccountMaxLevel()) {
            textGold.text = STR.Get("UI0790");
            textGold.color = Color.grey;
            imgGold.color = Color.grey;
        }

        // bEvolved now means the skill can still level: below the max the buttons keep their scene
        // colours, and at the max both are disabled and greyed. Locked rows skip this step because
        // their buttons are already hidden.
        if (bEvolved) {
            int lvCnt = ConfigMgrHelper.GetAccountMaxLevel();
            bEvolved = bySkillLv < lvCnt;

            for (int i = 0; i < 2; i++) {
                btnLvUp[i].enabled = bEvolved;
                btnLvUpEff[i].enabled = bEvolved;
                buttonText[i].color = bEvolved ? originalTextCol[i] : Color.grey;
                disableList_Button[i].color = bEvolved ? Color.white : Color.grey;
            }
        }

        if (showEffect) {
            Any3D.AddGUIEffect(transform.FindChild("effpoint"), "LvUpSkill", "LvUp", 1, false);
        }
        TooltipCreator.Add(this);
    }


    public void SkillLvUp0() { SkillLvUp(0); }
    public void SkillLvUp1() { SkillLvUp(1); }
    public void SkillLvUp(byte type) {
        if (skillID == 0)
            return;

        // Gold is checked before level, so a player short on both sees only the gold notice.
        if (Info.jAccountInfo.m_nGold < nNeedGold) {
            PageMgr.AddNotEnoughGold();
            return;
        }

        // Skill level may not reach the unit level: a level-10 unit with a level-10 skill gets
        // message UI21484.
        if (nUnitLv <= skillLv) {
            PageMgr.AddSystemMessage("UI21484");
            return;
        }

        FenviDex.JNetClient.Obj.SkillLevelUp_REQ(Info.curSelViewUnitUID, skillID, type);
    }
}
