/*
 * Fills the personal weapon detail panel. It shows name, icon, quality frame, target unit,
 * attribute power and skill power, up to five attribute lines with optional range bars, and up to
 * eight skill slots. Awake caches the child widgets once in an EffectPanelModle. Each public Show
 * method picks a mode: plain, enhanced by a control level, or compared against another weapon. The
 * work then runs through FillPanelInfo, SetCurPersonWeaponAttrs and SetPersonalEquipSkillSolts.
 * Compare mode also toggles the score up and down markers, and range bars are attached as children
 * of each attribute text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;
using FenviDex;
using JClass;

public class obj_personal_weapon_info : MonoBehaviour
{

    /// <summary>
    /// Holds every widget the panel writes to, built once in InitPersonalWeapon so the Show methods
    /// need no Find lookups.
    /// </summary>
    protected class EffectPanelModle
    {
        //基础技能联动面板信息
        public GameObject trAtts;
        public GameObject trSkills;
        // 专属装备品质框
        public Image imgQualityFrame;
        //武器图标

        public Image imgIcon;
        //等级text
        public Text txtLv;
        //武器名称
        public Text txtName;
        //适配人物文字描述
        public Text txtForWhoDsc;
        //适配人物内容
        public Text txtForWhoValue;

        //战力文字部分
        public Text txtPowerDsc;
        //战力值
        public Text txtPowerValue;

        //绝技战力文字部分
        public Text txtSkillPowerDsc;
        //绝技战力值
        public Text txtSkillPowerValue;
        //武器面板
        public Transform trExclusiveWeapon;



        public Image img_bg_left;
        public Image img_is_new;
        public Image img_is_score_up;
        public Image img_is_score_down;

        //存储武器属性text
        public List<Text> attsTextList = new List<Text>();

        //存储技能信息
        public List<GameObject> skillObjList = new List<GameObject>();
    }

    /// <summary>
    /// Assigned in InitPersonalWeapon; every Show method reads it, so they depend on Awake having
    /// run first.
    /// </summary>
    protected EffectPanelModle effectPanelObj;

    #region Api  内部function
    public void Awake()
    {
        InitPersonalWeapon();

    }
    public void Start()
    {

    }

    public void OnEnable()
    {

    }
    public void OnDisable()
    {
    }

    public void OnDestroy()
    {

    }

    public void InitPersonalWeapon()
    {
        effectPanelObj = new EffectPanelModle();
        //主武器面板信息
        effectPanelObj.txtName = transform.Find("MainWeapon/TrDesc/Name").GetComponent<Text>();

        effectPanelObj.txtForWhoDsc = transform.Find("MainWeapon/TrDesc/ForWho").GetComponent<Text>();
        effectPanelObj.txtForWhoValue = transform.Find("MainWeapon/TrDesc/ForWho/value").GetComponent<Text>();

        effectPanelObj.txtPowerDsc = transform.Find("MainWeapon/TrDesc/Power").GetComponent<Text>();
        effectPanelObj.txtPowerValue = transform.Find("MainWeapon/TrDesc/Power/value").GetComponent<Text>();

        effectPanelObj.txtSkillPowerDsc = transform.Find("MainWeapon/TrDesc/SkillPower").GetComponent<Text>();
        effectPanelObj.txtSkillPowerValue = transform.Find("MainWeapon/TrDesc/SkillPower/value").GetComponent<Text>();

        effectPanelObj.imgIcon = transform.Find("MainWeapon/QualityFrame/Icon").GetComponent<Image>();
        effectPanelObj.txtLv = transform.Find("MainWeapon/QualityFrame/Icon/txtLv").GetComponent<Text>();
        effectPanelObj.imgQualityFrame = transform.Find("MainWeapon/QualityFrame").GetComponent<Image>();

        effectPanelObj.img_is_new = transform.Find("img_is_new").GetComponent<Image>();
        effectPanelObj.img_is_score_up = transform.Find("img_is_up").GetComponent<Image>();
        effectPanelObj.img_is_score_down = transform.Find("img_is_down").GetComponent<Image>();

        //武器属性面板
        effectPanelObj.trAtts = transform.Find("MainWeapon/TrAtts").gameObject;
        effectPanelObj.trSkills = transform.Find("MainWeapon/TrSkills").gameObject;
        // Five attribute texts, Attr0 to Attr4, in order. Index i is paired with pe.Attrs[i]
        // later, and texts beyond the weapon's attribute count are hidden.
        for (int i = 0; i < 5; i++)
        {
            Text t = effectPanelObj.trAtts.transform.Find("Attr" + i).GetComponent<Text>();
            if (t != null)
            {
                effectPanelObj.attsTextList.Add(t);
            }
        }

        // Eight skill slots, SkillElt0 to SkillElt7. Index i is paired with pe.Skills[i], and each
        // slot is later shown filled, shown empty or hidden.
        for (int j = 0; j < 8; j++)
        {
            GameObject obj = effectPanelObj.trSkills.transform.Find("SkillElt" + j).gameObject;
            if (obj != null)
            {
                effectPanelObj.skillObjList.Add(obj);
            }
        }
        effectPanelObj.img_bg_left = transform.Find("img_bg_left").GetComponent<Image>();

        // The left background and the level text start hidden, and no method in this class shows
        // them again.
        effectPanelObj.img_bg_left.gameObject.SetActive(false);
        effectPanelObj.txtLv.gameObject.SetActive(false);


    }

    /// <summary>
    /// Fills the header fields shared by every mode. controlLv reaches only the attribute score;
    /// the skill score is computed with 0. An enhancement level therefore changes the power value
    /// but never the skill power value.
    /// </summary>
    private void FillPanelInfo(PersonalEquip pe, int controlLv = 0)
    {
        if (pe == null)
        {
            return;
        }
        // Only pe is null-checked. The PerEquip_config for pe.EquipID and the Unit_config for its
        // UnitID must both exist, because their fields are read directly.
        PerEquip_config temp = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
        PerEquipColorInfo_config temp2 = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(temp.EquipEvo);
        Unit_config temp_prefix = ConfigMgr.getInstance().getByEntry<Unit_config>(temp.UnitID);
        // EquipEvo 1 selects quality frame sprite 0, EquipEvo 2 selects sprite 1, and so on.
        effectPanelObj.imgQualityFrame.GetComponent<UUISpriteSelector>().SetIndex(temp.EquipEvo - 1);
        ContainerSys.TexContainer.single.SetSprite(temp.Icon, effectPanelObj.imgIcon);
        effectPanelObj.txtName.text = STR.Get(temp.Name);

        effectPanelObj.txtForWhoDsc.text = STR.Get("UI21962");
        effectPanelObj.txtForWhoValue.text = STR.Get(temp_prefix.Prefixes);

        effectPanelObj.txtPowerDsc.text = STR.Get("UI24212");


        int personalTotalPower = Info.Dict.GetUnitPersonalEquipAttrsScore(pe, controlLv);
        effectPanelObj.txtPowerValue.text = personalTotalPower.ToString();
        effectPanelObj.txtSkillPowerDsc.text = STR.Get("UI0109");
        int pesKillTotalPower = Info.Dict.GetUnitPersonalEquipSkillScore(pe, 0);
        effectPanelObj.txtSkillPowerValue.text = pesKillTotalPower.ToString();
    }

    /// <summary>
    /// 通过武器数据展示武器特性
    /// </summary>
    /// <param name="pe">Pe.</param>
    public void ShowEffectPanel(PersonalEquip pe)
    {
        if (pe == null)
        {
            return;
        }
        // Plain mode: no enhancement bonus, since controlParm keeps its default of 1, but range
        // bars are drawn. The score markers are not touched, so they keep whatever an earlier
        // compare call set.
        this.FillPanelInfo(pe);

        this.SetCurPersonWeaponAttrs(pe, effectPanelObj.attsTextList, true);
        SetPersonalEquipSkillSolts(pe, effectPanelObj.skillObjList);
    }



    /// <summary>
    /// 武器改装界面展示改装之后的数据（带控制效果）
    /// </summary>
    /// <param name="pe">Pe.</param>
    public void ShowEffectPanelInPageUnitInfo(PersonalEquip pe, int peControlLv)
    {
        if (pe == null)
        {
            return;
        }
        // Returns before any widget changes if the level has no PerEquipEnhance_config, leaving
        // the panel's previous content.
        PerEquipEnhance_config temp = ConfigMgr.getInstance().getByEntry<PerEquipEnhance_config>(peControlLv);
        if (temp == null) {
            return;
        }
        this.FillPanelInfo(pe, peControlLv); 
         
        // EnhanceRatio becomes controlParm, so each attribute line gets a bonus suffix. Bars are
        // off, so AddPersonalAttrBarInfo is not called and no bar is added or cleared.
        this.SetCurPersonWeaponAttrs(pe, effectPanelObj.attsTextList, false, null, temp.EnhanceRatio);
        SetPersonalEquipSkillSolts(pe, effectPanelObj.skillObjList);
    }

    public void ShowEffectPanleWithCompareInPageUnitInfo(PersonalEquip comparePe, PersonalEquip curPe, int peControlLv)
    {
        if (curPe == null)
        {
            return;
        }
        // With no comparison weapon this falls back to the enhanced view. Otherwise it shows curPe
        // enhanced, hides both score markers and draws no bars.
        if (comparePe == null)
        {
            this.ShowEffectPanelInPageUnitInfo(curPe, peControlLv);
        }
        else
        {
            PerEquipEnhance_config temp = ConfigMgr.getInstance().getByEntry<PerEquipEnhance_config>(peControlLv);
            if (temp == null) {
                return;
            }
            this.FillPanelInfo(curPe, peControlLv);  
            effectPanelObj.img_is_score_down.gameObject.SetActive(false);
            effectPanelObj.img_is_score_up.gameObject.SetActive(false);
            this.SetCurPersonWeaponAttrs(curPe, effectPanelObj.attsTextList, false, null, temp.EnhanceRatio);
            SetPersonalEquipSkillSolts(curPe, effectPanelObj.skillObjList);
        }
    }

    /// <summary>
    /// 升级替换或装备界面特性with和解除装备界面比较
    /// </summary>
    /// <param name="comparePe">Compare pe.</param>
    /// <param name="curPe">Current pe.</param>
    public void ShowEffectPanleWithCompare(PersonalEquip comparePe, PersonalEquip curPe)
    {
        if (curPe == null)
        {
            return;
        }
        if (comparePe == null)
        {
            this.ShowEffectPanel(curPe);
        }
        else
        {

            this.FillPanelInfo(curPe);

            // Markers follow the total scores: 1200 now against 1000 before shows only the up
            // marker; equal totals hide both.
            int curScoreTotal = Info.Dict.GetUnitPersonalTotalEquipScore(curPe);
            int oldScoreTotal = Info.Dict.GetUnitPersonalTotalEquipScore(comparePe);
            if (curScoreTotal == oldScoreTotal)
            {
                effectPanelObj.img_is_score_down.gameObject.SetActive(false);
                effectPanelObj.img_is_score_up.gameObject.SetActive(false);
            }
            else
            {
                effectPanelObj.img_is_score_down.gameObject.SetActive(curScoreTotal < oldScoreTotal);
                effectPanelObj.img_is_score_up.gameObject.SetActive(curScoreTotal > oldScoreTotal);
            }

            // Passing comparePe lets each bar show whether its value rose compared with the
            // attribute at the same index in comparePe.
            this.SetCurPersonWeaponAttrs(curPe, effectPanelObj.attsTextList, true, comparePe);
            SetPersonalEquipSkillSolts(curPe, effectPanelObj.skillObjList);
        }
    }

    public void SetImgIsNew(bool isNew)
    {
        effectPanelObj.img_is_new.gameObject.SetActive(isNew);
    }

    public void HideEffectPanel()
    {

    }
    #endregion



    /// <summary>
    /// 设置装备属性,可增加比较
    /// </summary>
    /// <param name="pe">显示装备</param>
    /// <param name="txts">显示的text数据</param>
    /// <param name="isShowAttrBar">是否显示属性bar.</param>
    /// <param name="oldPe">显示老装备.</param>
    public void SetCurPersonWeaponAttrs(PersonalEquip pe, List<Text> txts, bool isShowAttrBar = false, PersonalEquip oldPe = null,float controlParm = 1f)
    {
        if(pe == null){
            return;
        }
        // The loop runs over the fixed text slots, not the attributes. Attributes beyond
        // txts.Count are not shown, and slots beyond attrsCount are hidden.
        int attrsCount = pe.Attrs.Count;

        for (int i = 0; i < txts.Count; i++)
        {
            if (i < attrsCount)
            {
                txts[i].text = STR.Get(ConfigMgrHelper.GetPersonalEquipAbilityName((LJAttrTypeEnum)(pe.Attrs[i].id))) + " " + pe.Attrs[i].value
                                +(controlParm<=1f?string.Empty:"<color='#16FF03FF'> + "+(int)System.Math.Ceiling((decimal)pe.Attrs[i].value*((decimal)controlParm-1m))+"</color>");
                if (isShowAttrBar)
                {
                    // Attributes are paired by index, not by id. Where oldPe has fewer attributes,
                    // the bar is drawn without a change marker.
                    if (oldPe == null || i >= oldPe.Attrs.Count)
                    {
                        AddPersonalAttrBarInfo(pe, txts[i], pe.Attrs[i]);
                    }
                    else
                    {
                        AddPersonalAttrBarInfo(pe, txts[i], pe.Attrs[i], oldPe.Attrs[i]);
                    }
                }
                txts[i].gameObject.SetActive(true);
            }
            else
            {
                txts[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 在特性文本下面添加对比进度条信息
    /// </summary>
    /// <param name="pe">Pe.</param>
    /// <param name="attrText">Attr text.</param>
    /// <param name="curPersonalAttr">Current personal attribute.</param>
    /// <param name="oldPersonaAttr">Old persona att.</param>
    public void AddPersonalAttrBarInfo(PersonalEquip pe, Text attrText, PersonalEquipAttr curPersonalAttr, PersonalEquipAttr oldPersonaAttr = null)
    {
        // ClearScroll on the text's transform runs before every early return below, so it runs
        // even when no new bar is added.
        PageMgr.ClearScroll(attrText.transform);
        if (pe == null)
        {
            return;
        }
        int attrsCount = pe.Attrs.Count;

        PerEquip_config config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);

        if (config == null)
        {
            return;
        }
        // Each entry in AddStatMin and AddStatMax parses to integers. Element 0 is matched against
        // the attribute id and element 2 is taken as the bound. An id found in neither list leaves
        // both bounds at 0.
        string minAttr = config.AddStatMin;
        string maxAttr = config.AddStatMax;
        List<string> minAttrsList = StrParser.ParseDecStringListEx(minAttr);
        List<string> maxAttrsList = StrParser.ParseDecStringListEx(maxAttr);
        int minValue = 0;
        int maxValue = 0;

        foreach (string attr in minAttrsList)
        {
            if (attr.Equals(string.Empty))
            {
                continue;
            }
            // Assumes each non-empty entry yields at least three integers; a shorter entry throws
            // on the index read.
            List<int> eachAtt = StrParser.ParseDecIntListEx(attr);
            if (curPersonalAttr.id == eachAtt[0])
            {
                minValue = eachAtt[2];
                break;
            }
        }

        foreach (string attr in maxAttrsList)
        {
            if (attr.Equals(string.Empty))
            {
                continue;
            }
            List<int> eachAtt = StrParser.ParseDecIntListEx(attr);
            if (curPersonalAttr.id == eachAtt[0])
            {
                maxValue = eachAtt[2];
                break;
            }
        }
        //不显示bar
        if (maxValue == minValue)
        {
            // Equal bounds mean no bar, including both 0 when the id is missing from both lists.
            return;
        }

        GameObject attrbar = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PersonalWeaponAtrrBarItem"));
        if (attrbar == null)
        {
            return;
        }
        // Anchor and pivot are the text's left middle, so the bar starts 160 units right of the
        // text's left edge whatever the text's width.
        float x = 160;
        RectTransform rt = attrbar.GetComponent<RectTransform>();
        rt.SetParent(attrText.transform);
        attrbar.name = "AttrBar";
        rt.anchorMax = new Vector2(0, 0.5f);
        rt.anchorMin = new Vector2(0, 0.5f);
        rt.pivot = new Vector2(0, 0.5f);
        rt.localPosition = Vector3.zero;
        rt.anchoredPosition = new Vector2(x, 0);
        rt.localScale = Vector3.one;
        // The fill ratio is value over maxValue with no minValue offset: value 60 with max 120
        // gives 0.5.
        float perBarData = (float)((float)curPersonalAttr.value / maxValue);
        attrbar.transform.GetComponent<PersonalWeaponAtrrBarItem>().SetBarInfo(perBarData, maxValue);
        if(oldPersonaAttr != null) {
            // The change marker only says whether the value rose; equal and lower values both pass
            // false.
            attrbar.transform.GetComponent<PersonalWeaponAtrrBarItem>().SetAttChangeImgIsShow(true, curPersonalAttr.value > oldPersonaAttr.value);
        }
    }


    /// <summary>
    /// 设置基础技能联动信息
    /// </summary>
    /// <param name="pe">Pe.</param>
    public void SetPersonalEquipSkillSolts(PersonalEquip pe, List<GameObject> soltList)
    {
        // An empty or null slot list hits the same log and return as a null weapon.
        if (pe == null || soltList==null || soltList.Count<=0 )
        {
            GameDebug.LogError("SetPersonalEquipSkillSolts  pe is null");
            return;
        }

        // Slots fall into three bands. Below Skills.Count a slot is filled with icon and tooltip,
        // up to MaxSkillCount it shows an empty frame, and the rest are hidden. With 2 skills and
        // MaxSkillCount 4, slots 0–1 are filled, 2–3 empty and 4–7 hidden.
        int curSkillCount = pe.Skills.Count;
        byte maxSkillCount = pe.MaxSkillCount;

        for (int i = 0; i < soltList.Count; i++)
        {
            if (i < curSkillCount)
            {
                PersonalEquipSikll skill = pe.Skills[i];
                UnitSkill_config skillInfo = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skill.id);
                if (skillInfo == null)
                {
                    GameDebug.LogError("skill id" + skill.id + "can not found");
                    // A skill id missing from config skips its slot, which keeps its previous
                    // icon, tooltip and visibility.
                    continue;
                }
                // TooltipCreator.Add is called again on every refresh of a filled slot. The other
                // two bands remove the component so empty and hidden slots carry no tooltip.
                TooltipCreator tooltip = TooltipCreator.Add(soltList[i].gameObject);
                tooltip.SetPersonalEquipSkillTipInfo(soltList[i], TooltipCreator.ToolTipType.TypePersonalEquipSkill, skill, Tooltip.AttachDir.Right);
                CommonFun.SetPersonalSkillFrameSp(skill.value, soltList[i].transform.Find("boxbg").GetComponent<Image>(), false);
                ContainerSys.TexContainer.single.SetSprite(skillInfo.Icon, soltList[i].transform.Find("SkillIcon").GetComponent<Image>());
                soltList[i].transform.Find("SkillIcon").GetComponent<Image>().gameObject.SetActive(true);
                soltList[i].gameObject.SetActive(true);
            }
            else if (i >= curSkillCount && i < maxSkillCount)
            {
                soltList[i].transform.Find("SkillIcon").GetComponent<Image>().gameObject.SetActive(false);
                CommonFun.SetPersonalSkillFrameSp(-1, soltList[i].transform.Find("boxbg").GetComponent<Image>(), true);
                soltList[i].gameObject.SetActive(true);
                TooltipCreator tooltip = soltList[i].transform.GetComponent<TooltipCreator>();
                if (tooltip != null)
                {
                    // DestroyImmediate removes the tooltip at once rather than at the end of the
                    // frame.
                    DestroyImmediate(tooltip);
                }
            }
            else
            {
                TooltipCreator tooltip = soltList[i].transform.GetComponent<TooltipCreator>();
                if (tooltip != null)
                {
                    DestroyImmediate(tooltip);
                }
                soltList[i].SetActive(false);
            }
        }
    }
}
