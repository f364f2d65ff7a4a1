/*
 * Shows one selected hero (CurrentHeroInfo) with one of four tab panels visible. OpenHeroPageByTab
 * stores the requested hero uid and tab in statics; a live page applies them at once, otherwise
 * they wait until a page's Start calls ApplyOpenRequest, which picks the hero, shows the tab and
 * redraws. Awake builds the roster and the exp item rows before that, since the fallback hero is
 * the first roster entry. RefreshHero is the common redraw: it reloads the hero from Info by uid,
 * publishes it as Info.curSelViewUnitUID and redraws level, grade, exp items, skills, skill
 * points, name and fight power, and most result callbacks below just call it.
 */
using System;
using System.Collections.Generic;
using JClass;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hero page: the hero roster on the left, the selected hero's tabs (1 level, 2 skills, 3 equip,
/// 4 exclusive weapon) on the right. The network handlers report each finished hero action here;
/// the page refreshes the shown hero from Info and floats the fight power change.
/// </summary>
public class PageUnitInfo : PageTiny
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points here; OpenHeroPageByTab
    /// uses it to tell whether a page is live.
    /// </summary>
    public static PageUnitInfo obj = null;

    /// <summary>
    /// One upgrade material: reward type, config id and amount ("type|id|num").
    /// </summary>
    public class UpGradeCostModle
    {
        public int type;
        public int id;
        public int num;
    }

    /// <summary>
    /// The last open request, static so it outlives any page instance and is read by the next
    /// page's Start; the uid starts at -1 before any request.
    /// </summary>
    private static long s_openUnitUID = -1;
    private static long s_openPersonalID = -1;
    /// <summary>
    /// With no request made, the page opens on tab 1.
    /// </summary>
    private static int s_openTab = 1;

    /// <summary>
    /// Starts as an empty object rather than null, so ApplyOpenRequest can read its uid before any
    /// hero is chosen.
    /// </summary>
    public JUnitInfo CurrentHeroInfo = new JUnitInfo();
    /// <summary>
    /// Set by HeroLvUpCallBack and cleared when ExpAnimation's wait ends.
    /// </summary>
    public bool RunExpAnimation = false;
    public bool sendNext = false;
    public UnlockUnitElt SelectedUnlockUnitElt = null;

    /// <summary>
    /// Selection indices; -1 until a selection callback stores one.
    /// </summary>
    private int m_curIndex = -1;
    private int m_curTab = 1;
    private int m_selectedExpItem = -1;
    private int m_selectedSkill = -1;
    private int m_selectedEquipGrid = -1;
    private List<UnlockUnitElt> m_unlockElts = new List<UnlockUnitElt>();

    private Text m_txtName;
    private Text m_txtFightPower;
    private Text m_txtFloatPower;
    private Text m_txtSkillPt;
    private RectTransform m_rtHighLight;
    private GameObject m_objUpGradeInfo;
    private GameObject m_objWeaponControlUpEff;
    private GameObject m_objSkillTip;
    private Text m_txtSkillTip;
    /// <summary>
    /// Panels Tab1 to Tab4; element i is shown for tab i + 1.
    /// </summary>
    private GameObject[] m_objTabs = new GameObject[4];
    private Text m_txtLevel;
    private Text m_txtGrade;
    private Transform m_trHeroList;
    private Transform m_trExpItems;
    private Transform m_trSkills;
    private List<RoundUnitElt> m_heroElts = new List<RoundUnitElt>();
    private List<HeroLevelUpElt> m_expElts = new List<HeroLevelUpElt>();
    private List<SkillElt> m_skillElts = new List<SkillElt>();

    /// <summary>
    /// Opens the hero page on the hero unitUid at the given tab (1 level, 2 skills, 3 equip,
    /// 4 exclusive weapon), remembering personalId for the weapon tab.
    /// </summary>
    public static void OpenHeroPageByTab(long unitUid, long personalId, int tab)
    {
        // The request is stored before the page is added, so the new page finds it when its Start
        // runs.
        s_openUnitUID = unitUid;
        s_openPersonalID = personalId;
        s_openTab = tab;
        if (obj == null)
        {
            PageMgr.Add("PopupUnitInfo");
        }
        else
        {
            // A live page applies the request at once, switching hero and tab in place.
            obj.ApplyOpenRequest();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        m_txtName = Any.CHILD<Text>(transform, "HeroInfo/Name");
        m_txtFightPower = Any.CHILD<Text>(transform, "HeroInfo/FightPower");
        m_txtFloatPower = Any.CHILD<Text>(transform, "HeroInfo/FloatPower");
        m_txtSkillPt = Any.CHILD<Text>(transform, "Tab2/SkillPoint");
        m_rtHighLight = Any.CHILD<RectTransform>(transform, "HeroList/HighLight");
        m_objUpGradeInfo = FindObj("UpGradeInfo");
        m_objWeaponControlUpEff = FindObj("Tab4/ControlUpEff");
        m_objSkillTip = FindObj("Tab2/SkillTip");
        m_txtSkillTip = Any.CHILD<Text>(transform, "Tab2/SkillTip/Text");
        for (int i = 0; i < m_objTabs.Length; ++i)
        {
            m_objTabs[i] = FindObj("Tab" + (i + 1));
        }
        m_txtLevel = Any.CHILD<Text>(transform, "HeroInfo/Level");
        m_txtGrade = Any.CHILD<Text>(transform, "HeroInfo/Grade");
        m_trHeroList = transform.Find("HeroList/Content");
        m_trExpItems = transform.Find("Tab1/ExpItems");
        m_trSkills = transform.Find("Tab2/Skills");
        // The roster is built before Start's ApplyOpenRequest, which may fall back to its first
        // entry.
        InitHeroList();
        InitExpItems();
    }

    protected override void Start()
    {
        base.Start();
        ApplyOpenRequest();
    }

    /// <summary>
    /// The account's heroes (TeamRoundUnitElt), in the Unit rows' order; a click selects one.
    /// </summary>
    private void InitHeroList()
    {
        if (m_trHeroList == null)
        {
            return;
        }
        // The roster follows the config list's order; units Info does not hold are skipped, so
        // indices count only shown heroes.
        foreach (FastBuf.Unit_config cfg in ConfigMgr.getInstance().getList<FastBuf.Unit_config>())
        {
            JUnitInfo info = Info.GetUnitInfoByID((short)cfg.UnitID);
            if (info == null)
            {
                continue;
            }
            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("TeamRoundUnitElt"));
            // The name and SetUnitInfo both get the row's index in m_heroElts.
            go.name = "RoundUnitElt_" + m_heroElts.Count;
            go.transform.SetParent(m_trHeroList, false);
            RoundUnitElt elt = go.GetComponent<RoundUnitElt>();
            elt.SetUnitInfo(info, m_heroElts.Count);
            m_heroElts.Add(elt);
        }
    }

    /// <summary>
    /// The exp items (ConsumeItem rows of the potion type) fed to the hero by holding one down.
    /// </summary>
    private void InitExpItems()
    {
        if (m_trExpItems == null)
        {
            return;
        }
        foreach (FastBuf.ConsumeItem_config cfg in ConfigMgr.getInstance().getList<FastBuf.ConsumeItem_config>())
        {
            // Only potion-type consumables get a row.
            if (cfg.Type != (int)EConsumeItemType.ePotion)
            {
                continue;
            }
            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HeroLevelUpElt"));
            go.name = "ExpItem_" + m_expElts.Count;
            go.transform.SetParent(m_trExpItems, false);
            HeroLevelUpElt elt = go.GetComponent<HeroLevelUpElt>();
            elt.SetItem(cfg, m_expElts.Count);
            m_expElts.Add(elt);
        }
    }

    /// <summary>
    /// The hero's skills (SkillElt rows), those its level opens with their level-up buttons.
    /// </summary>
    private void RefreshSkills()
    {
        if (m_trSkills == null || CurrentHeroInfo == null)
        {
            return;
        }
        // A missing skill list becomes empty, which hides every existing row in the second loop.
        List<int> skills = ConfigMgrHelper.GetUnitSKill(ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>((short)CurrentHeroInfo.m_sUnitID)) ?? new List<int>();
        int skillCnt = ConfigMgrHelper.GetUnitSkillCountByExp((int)CurrentHeroInfo.m_nUnitExp);
        for (int i = 0; i < skills.Count; ++i)
        {
            // Rows are created on demand and reused for later heroes; for example, after a
            // four-skill hero a three-skill hero refreshes rows 0 to 2 and the second loop hides
            // row 3.
            if (i >= m_skillElts.Count)
            {
                GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("SkillElt"));
                go.name = "Skill_" + i;
                go.transform.SetParent(m_trSkills, false);
                m_skillElts.Add(go.GetComponent<SkillElt>());
            }
            // A skill without a stored level is shown at level 1.
            byte lv = CurrentHeroInfo.m_listSkillLv != null && i < CurrentHeroInfo.m_listSkillLv.Count ? CurrentHeroInfo.m_listSkillLv[i] : (byte)1;
            m_skillElts[i].gameObject.SetActive(true);
            m_skillElts[i].RefreshInfo((short)skills[i], lv, i, skillCnt);
        }
        for (int i = skills.Count; i < m_skillElts.Count; ++i)
        {
            m_skillElts[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The grade up of the current hero (its Unit row's Advanced level, Material and Currency).
    /// </summary>
    public void OnClickBtnUpGrade()
    {
        // The request is sent only when Info.CanUpgrade passes; nothing on the page changes here.
        if (CurrentHeroInfo != null && Info.CanUpgrade((short)CurrentHeroInfo.m_sUnitID, true))
        {
            FenviDex.JNetClient.Obj.HeroUpGrade_C2S((short)CurrentHeroInfo.m_sUnitID);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Returns null for a missing path, which is why every use of the result is null-checked.
    /// </summary>
    private GameObject FindObj(string path)
    {
        Transform tr = transform.Find(path);
        return tr != null ? tr.gameObject : null;
    }

    private void ApplyOpenRequest()
    {
        // A found hero replaces the current one; if none is found and no hero is shown yet (uid 0
        // or less) the first roster entry is used; otherwise the shown hero stays and only the tab
        // changes.
        JUnitInfo hero = Info.GetUnitInfo(s_openUnitUID);
        if (hero != null)
        {
            CurrentHeroInfo = hero;
        }
        else if (CurrentHeroInfo.m_nUnitUID <= 0 && m_heroElts.Count > 0)
        {
            CurrentHeroInfo = m_heroElts[0].UnitInfo;
        }
        SelectTab(s_openTab);
        RefreshHero();
    }

    private void SelectTab(int tab)
    {
        m_curTab = tab;
        for (int i = 0; i < m_objTabs.Length; ++i)
        {
            if (m_objTabs[i] != null)
            {
                // For tab 3 only Tab3 is shown; a tab outside 1 to 4 hides all four panels.
                m_objTabs[i].SetActive(i + 1 == tab);
            }
        }
    }

    /// <summary>
    /// Shows the current hero's name, level and fight power, reloaded from Info.
    /// </summary>
    private void RefreshHero()
    {
        if (CurrentHeroInfo == null)
        {
            return;
        }
        // Reloads by uid so results written into Info show; if the uid is not found the old object
        // stays.
        JUnitInfo fresh = Info.GetUnitInfo(CurrentHeroInfo.m_nUnitUID);
        if (fresh != null)
        {
            CurrentHeroInfo = fresh;
        }
        // SkillElt and UnitPromotion read the shown hero as Info.curSelViewUnitUID.
        Info.curSelViewUnitUID = CurrentHeroInfo.m_nUnitUID;
        if (m_txtLevel != null)
        {
            // Shown as level then raw exp, e.g. exp 1500 gives the level from GetUnitLv followed
            // by " (1500)".
            m_txtLevel.text = ConfigMgrHelper.GetUnitLv((int)CurrentHeroInfo.m_nUnitExp) + " (" + (int)CurrentHeroInfo.m_nUnitExp + ")";
        }
        if (m_txtGrade != null)
        {
            m_txtGrade.text = ((byte)CurrentHeroInfo.m_byUnitGrade).ToString();
        }
        // Exp item rows redraw with every hero change.
        foreach (HeroLevelUpElt elt in m_expElts)
        {
            elt.RefItemInfo();
        }
        RefreshSkills();
        RefreshSkillPt();
        if (m_txtName != null)
        {
            FastBuf.Unit_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>((short)CurrentHeroInfo.m_sUnitID);
            m_txtName.text = cfg != null ? STR.Get(cfg.Name) : string.Empty;
        }
        if (m_txtFightPower != null)
        {
            m_txtFightPower.text = CurrentHeroInfo.FightValue.ToString();
        }
    }

    /// <summary>
    /// A null hero is ignored; otherwise the given index is kept and the hero redrawn.
    /// </summary>
    public void HeroTabSelected(JUnitInfo heroInfo, int index, bool isRefData)
    {
        if (heroInfo == null)
        {
            return;
        }
        CurrentHeroInfo = heroInfo;
        m_curIndex = index;
        RefreshHero();
    }

    public void HighLightHeroElt(RectTransform rtElt)
    {
        if (m_rtHighLight == null || rtElt == null)
        {
            return;
        }
        // The highlight is moved under the clicked element and centred on its anchor, so it
        // follows that row when the list scrolls.
        m_rtHighLight.SetParent(rtElt, false);
        m_rtHighLight.anchoredPosition = Vector2.zero;
        m_rtHighLight.gameObject.SetActive(true);
    }

    public void SelectedExpItem(int itemIndex)
    {
        m_selectedExpItem = itemIndex;
    }

    /// <summary>
    /// After feeding one exp item: the hero's exp is now addedExp, lvUp levels were gained; the exp
    /// bar animates at factor speed while RunExpAnimation is set, then the hero is shown anew.
    /// </summary>
    public void HeroLvUpCallBack(int lvUp, float factor, int addedExp)
    {
        // The shown hero holds the exp fed so far, so the next item adds to it (and stops at the
        // cap); the reply sets the server's value.
        CurrentHeroInfo.m_nUnitExp = (UtilSys.JInt)addedExp;
        // Only the level text is updated now; the full redraw waits for ExpAnimation.
        if (m_txtLevel != null)
        {
            m_txtLevel.text = ConfigMgrHelper.GetUnitLv(addedExp) + " (" + addedExp + ")";
        }
        RunExpAnimation = true;
        // Each call starts its own timer, and each ends with its own RefreshHero.
        StartCoroutine(ExpAnimation(lvUp, factor));
    }

    private System.Collections.IEnumerator ExpAnimation(int lvUp, float factor)
    {
        // Each level gained takes 0.3 s, shortened by the speed factor.
        float time = 0.3f * Mathf.Max(1, lvUp) / Mathf.Max(0.1f, factor);
        // For example, 2 levels at factor 2 wait 0.3 * 2 / 2 = 0.3 s; no level gained still counts
        // as one, and a factor under 0.1 counts as 0.1, so one level waits at most 3 s.
        yield return new WaitForSeconds(time);
        RunExpAnimation = false;
        RefreshHero();
    }

    public void HeroSkillSelected(int skillIndex)
    {
        m_selectedSkill = skillIndex;
        // Picking a skill hides any open skill preview tip.
        ShowPreviewSkillDetailTip(false, 0);
    }

    public void ShowPreviewSkillDetailTip(bool show, int skillId)
    {
        if (m_objSkillTip == null)
        {
            return;
        }
        // The text is set only when showing; an unknown skill id leaves it empty.
        m_objSkillTip.SetActive(show);
        if (show && m_txtSkillTip != null)
        {
            FastBuf.UnitSkill_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.UnitSkill_config>(skillId);
            m_txtSkillTip.text = cfg != null ? STR.Get(cfg.Desc) : string.Empty;
        }
    }

    public void RefreshSkillPt()
    {
        if (m_txtSkillPt != null)
        {
            m_txtSkillPt.text = Info.jAccountInfo.m_nSkillPoint.ToString();
        }
    }

    public void RefreshSkillInfo(short configId, Dictionary<short, short> skills)
    {
        // The hero is redrawn only when the changed unit config is the one shown; skill points
        // belong to the account and are redrawn always.
        if (CurrentHeroInfo != null && CurrentHeroInfo.m_sUnitID == configId)
        {
            RefreshHero();
        }
        RefreshSkillPt();
    }

    public void EquipGridSelected(int gridIndex)
    {
        m_selectedEquipGrid = gridIndex;
    }

    public void OpenEquipInfoPage(GemInfoDisPlayType type, UnitEquipItem item, int gridIndex)
    {
        // The grid is recorded before PopupGemInfo opens.
        m_selectedEquipGrid = gridIndex;
        PageMgr.Add("PopupGemInfo");
    }

    public void ImplantEquipSucced(List<GemstoneUpdate> updates)
    {
        // Gem, equip and team results all redraw the hero from Info through RefreshHero.
        RefreshHero();
    }

    public void ImplantEquipSucced(int locationId, long gemstoneId, long replaceId)
    {
        RefreshHero();
    }

    public void UnloadGemSucced(int locationId, long gemstoneId)
    {
        RefreshHero();
    }

    public void EquipRecycleSucced()
    {
        RefreshHero();
    }

    public void RefEquipInBag()
    {
        RefreshHero();
    }

    public void ExploreUnitSucced(long unitUid, JUnitInfo unitInfo)
    {
        // The reply's unit replaces the shown one only when its uid matches; RefreshHero then
        // still prefers Info's copy if Info holds that uid.
        if (CurrentHeroInfo != null && CurrentHeroInfo.m_nUnitUID == unitUid && unitInfo != null)
        {
            CurrentHeroInfo = unitInfo;
        }
        RefreshHero();
    }

    public void ChangeFightTeamSuccess(short configId, short posIndex, bool isInterchange)
    {
        RefreshHero();
    }

    public void UpdateUnLockInfo()
    {
        // Only elements still under a parent rebuild their links, passing that parent in.
        foreach (UnlockUnitElt elt in m_unlockElts)
        {
            if (elt != null && elt.transform.parent != null)
            {
                elt.InitPreUnitLinks(elt.transform.parent);
            }
        }
    }

    /// <summary>
    /// The unlock elements whose unit is a prerequisite of unitTableID.
    /// </summary>
    public List<UnlockUnitElt> GetPreUnitElts(int unitTableID)
    {
        List<UnlockUnitElt> ret = new List<UnlockUnitElt>();
        List<ConfigMgrHelper.RecruitUnitParam> pre = ConfigMgrHelper.GetRecruitParams(unitTableID);
        foreach (UnlockUnitElt elt in m_unlockElts)
        {
            foreach (ConfigMgrHelper.RecruitUnitParam p in pre)
            {
                // An element is added once, at its first matching prerequisite, thanks to the
                // break.
                if (elt != null && elt.UnitTableID == p.param0)
                {
                    ret.Add(elt);
                    break;
                }
            }
        }
        return ret;
    }

    public void ShowUpGradeInfoPanle(bool show)
    {
        if (m_objUpGradeInfo != null)
        {
            m_objUpGradeInfo.SetActive(show);
        }
        // The hero is redrawn whether the panel opens or closes.
        RefreshHero();
    }

    /// <summary>
    /// Floats the fight power change ("+n" or "-n") over the fight power.
    /// </summary>
    public void FloatFightPower(int oldScore, int newScore)
    {
        // The redraw comes first, so the new fight power shows even when there is nothing to
        // float.
        RefreshHero();
        if (m_txtFloatPower == null || oldScore == newScore)
        {
            return;
        }
        int diff = newScore - oldScore;
        // For example 1200 to 1350 shows "+150"; 1350 to 1200 shows "-150", the sign coming from
        // ToString.
        m_txtFloatPower.text = (diff > 0 ? "+" : string.Empty) + diff.ToString();
        m_txtFloatPower.gameObject.SetActive(true);
        // Started and stopped by name, since StopCoroutine with a string stops only coroutines
        // started that way; the restart gives the newest float a full 1.5 s.
        StopCoroutine("HideFloatPower");
        StartCoroutine("HideFloatPower");
    }

    private System.Collections.IEnumerator HideFloatPower()
    {
        yield return new WaitForSeconds(1.5f);
        m_txtFloatPower.gameObject.SetActive(false);
    }

    public void ShowPersonalWeaponControlUpEffect(bool show)
    {
        if (m_objWeaponControlUpEff != null)
        {
            m_objWeaponControlUpEff.SetActive(show);
        }
    }

    public void ShowPersonWeaponInfo()
    {
        // Switches to the exclusive weapon panel and redraws.
        SelectTab(4);
        RefreshHero();
    }

    public void OnClickObjBagWeaponItem(PersonalEquip pe)
    {
        // A null item opens nothing.
        if (pe == null)
        {
            return;
        }
        PageMgr.Add("PopupPersonalWeaponInfo");
    }

    /// <summary>
    /// Opens the exclusive weapon strengthening of the current hero.
    /// </summary>
    public void RequestOnClickBtnPersonalStrenth()
    {
        PageMgr.Add("PopupExclusiveWeaponMain");
    }
}
