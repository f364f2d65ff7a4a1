/*
 * Shows a popup page that lists equips from the account's exclusive bag as a grid of icon cells,
 * lets the player pick one, draws its details in a side panel and hands the pick to
 * PopupExclusiveWeaponMain. ShowWeaponSelectPanel drives each rebuild in order: it destroys the
 * old cells, reads the bag according to curTargetSlotType and drops equips in peNotShowList or
 * failing the config checks. It then sorts the rest by the active sort mode, clones and fills one
 * cell per entry plus placeholders, selects the first entry and draws its details. Clicking a cell
 * moves the selection and redraws the details, while choosing a sort tab stores the mode and
 * rebuilds. The static obj field points at the live instance from Awake or OnEnable until
 * OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class PopupExclusiveWeaponSelectPanel : PageTiny
{
    /// <summary>
    /// Awake and every OnEnable assign this handle to the current panel, and OnDestroy sets it back
    /// to null; OnDisable leaves it unchanged.
    /// </summary>
    public static PopupExclusiveWeaponSelectPanel obj = null;


    /// <summary>
    /// Holds the UI references that Awake looks up once by child path; the rest of the class
    /// reaches the detail panel, sort tabs and bag grid only through this object.
    /// </summary>
    protected class GamobjectWeapon
    {
        public Button btnPush;
        public Transform trBuildWeaponInfo;
        public GameObject trAtts;
        public GameObject trSkills;
        public Text txt_empty_desc;
        public Transform trDescTitle;
        public Transform trMainWeapon;
        public Image imgQualityFrame;
        public Image imgIcon;
        public Transform trQualityFrame;
        public Text txtLv;
        public Text txtName;
        public Text txtForWhoDsc;
        public Text txtForWhoValue;
        public Text txtPowerDsc;
        public Text txtPowerValue;
        public Text txtSkillPowerDsc;
        public Text txtSkillPowerValue;

        /// <summary>
        /// Filled in Awake from the children Attr0 to Attr4 under TrAtts, in that order;
        /// SetCurPersonWeaponAttrs pairs text i with attribute i.
        /// </summary>
        public List<Text> attsTextList = new List<Text>();
        /// <summary>
        /// Filled from SkillElt0 to SkillElt7 under TrSkills; SetPersonalEquipSkillSolts treats
        /// index i as skill slot i.
        /// </summary>
        public List<GameObject> skillObjList = new List<GameObject>();

        public ScrollRect srBagView;
        public GridLayoutGroup gridLgContent;
        public Transform trObjTabs;
        public ToggleGroup obj_tab_group;
        public Toggle tab_ToggleHero;
        public Toggle tab_ToggleQuality;
        public Toggle tab_TogglePower;
        public Toggle tab_ToggleSkillSlotNum;
        public Toggle tab_ToggleSkillNum;
        public Text txt_sort_desc;
        public Button btnSort;
    }

    /// <summary>
    /// The values 0 to 4 follow declaration order, which OnClickTabToggle relies on when it casts
    /// its int argument.
    /// </summary>
    public enum TabToggleSortType
    {
        ToggleHero = 0,
        ToggleQuality,
        TogglePower,
        ToggleSkillSlotNum,
        ToggleSkillNum,
    }

    /// <summary>
    /// Chooses which bag list FilterPeListBeforeInit reads and which action OnClickBtnPush takes,
    /// and is copied to every cell, so it must hold the wanted type before ShowWeaponSelectPanel
    /// runs.
    /// </summary>
    public ExclusiveWeaponItem.ItemHandleType curTargetSlotType;

    protected GamobjectWeapon weaponObjects;

    /// <summary>
    /// Read by SortPeListByTabType and SetSortDesc; changed through OnClickTabToggle and reset to
    /// ToggleHero in Start.
    /// </summary>
    protected TabToggleSortType curTabSortType = TabToggleSortType.ToggleHero;

    /// <summary>
    /// Cloned once per grid cell in InitWeaponItemList; each clone must carry an
    /// ExclusiveWeaponItem component, which is fetched and filled right after cloning.
    /// </summary>
    public GameObject ExclusiveWeaponIconEltItem;

    /// <summary>
    /// The equip shown in the detail panel and handed over by OnClickBtnPush; null makes
    /// FillCurPersonWeaponInfo show the empty text instead.
    /// </summary>
    protected PersonalEquip curPersonalEquip = null;
    protected GameObject curSelectWeaponItem = null;
    /// <summary>
    /// Kept so OnClickWeaponItem can clear the highlight of the previously chosen cell.
    /// </summary>
    protected GameObject lastSelectWeaponItem = null;
    /// <summary>
    /// Equips dropped from the list on every rebuild; filled through AddNotShowPersonalEquipList.
    /// </summary>
    public List<PersonalEquip> peNotShowList = new List<PersonalEquip>();
    /// <summary>
    /// Tracks whether the sort tab panel is open; OnClickBtnSort flips it and SetTabToggleType
    /// closes it.
    /// </summary>
    protected bool isShowObjTabs = false;

    /// <summary>
    /// Entries that passed the filter, in display order once sorted; entry i is filled into grid
    /// cell i.
    /// </summary>
    protected List<PeronalSortModle> peSortModleList = new List<PeronalSortModle>();
    /// <summary>
    /// Every cloned cell in grid order, placeholders included, so lookups by equipUid search all of
    /// them.
    /// </summary>
    protected List<GameObject> weaponItemList = new List<GameObject>();

    /// <summary>
    /// Caches per equip the configs and score that the sort comparisons read, so they are looked up
    /// once per rebuild rather than on every comparison.
    /// </summary>
    public class PeronalSortModle
    {
        public PersonalEquip personalWeapon;
        public FastBuf.PerEquip_config pw_cfg;
        public FastBuf.Unit_config unit_cfg;
        /// <summary>
        /// FilterPeListBeforeInit sets this from the total equip score before the entry is added to
        /// the list.
        /// </summary>
        public int pwPower = -1;
    }

    /// <summary>
    /// Every path looked up here must exist in the prefab, because the Find results are
    /// dereferenced directly.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        weaponObjects = new GamobjectWeapon();
        SetCommonFrameInfo(STR.Get("UI25619"), "Dynamic_MainBg_Hero");
        weaponObjects.trObjTabs = transform.Find("Contents/objTabs");
        weaponObjects.obj_tab_group = transform.Find("Contents/objTabs/obj_tab_group").GetComponent<ToggleGroup>();
        weaponObjects.tab_ToggleHero = weaponObjects.obj_tab_group.transform.Find("tab_ToggleHero").GetComponent<Toggle>();
        weaponObjects.tab_ToggleQuality = weaponObjects.obj_tab_group.transform.Find("tab_ToggleQuality").GetComponent<Toggle>();
        weaponObjects.tab_TogglePower = weaponObjects.obj_tab_group.transform.Find("tab_TogglePower").GetComponent<Toggle>();
        weaponObjects.tab_ToggleSkillSlotNum = weaponObjects.obj_tab_group.transform.Find("tab_ToggleSkillSlotNum").GetComponent<Toggle>();
        weaponObjects.tab_ToggleSkillNum = weaponObjects.obj_tab_group.transform.Find("tab_ToggleSkillNum").GetComponent<Toggle>();
        weaponObjects.txt_sort_desc = transform.Find("Contents/img_sort_bg/txt_sort_desc").GetComponent<Text>();

        weaponObjects.trBuildWeaponInfo = transform.Find("Contents/BuildWeaponInfo");
        weaponObjects.trDescTitle = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc");
        weaponObjects.trMainWeapon = transform.Find("Contents/BuildWeaponInfo/MainWeapon");
        weaponObjects.txtName = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/Name").GetComponent<Text>();
        weaponObjects.txtForWhoDsc = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/ForWho").GetComponent<Text>();
        weaponObjects.txtForWhoValue = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/ForWho/value").GetComponent<Text>();
        weaponObjects.txtPowerDsc = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/Power").GetComponent<Text>();
        weaponObjects.txtPowerValue = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/Power/value").GetComponent<Text>();

        weaponObjects.txtSkillPowerValue = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/SkillPower/value").GetComponent<Text>();
        weaponObjects.txtSkillPowerDsc = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrDesc/SkillPower").GetComponent<Text>();
        weaponObjects.txt_empty_desc = transform.Find("Contents/BuildWeaponInfo/txt_empty_desc").GetComponent<Text>();
        weaponObjects.trQualityFrame = transform.Find("Contents/BuildWeaponInfo/MainWeapon/QualityFrame");
        weaponObjects.imgIcon = transform.Find("Contents/BuildWeaponInfo/MainWeapon/QualityFrame/Icon").GetComponent<Image>();
        weaponObjects.txtLv = transform.Find("Contents/BuildWeaponInfo/MainWeapon/QualityFrame/Icon/txtLv").GetComponent<Text>();
        weaponObjects.imgQualityFrame = transform.Find("Contents/BuildWeaponInfo/MainWeapon/QualityFrame").GetComponent<Image>();

        weaponObjects.btnPush = transform.Find("Contents/BuildWeaponInfo/BtnPush").GetComponent<Button>();
        weaponObjects.btnPush.onClick.AddListener(() =>
        {
            OnClickBtnPush();
        });

        weaponObjects.btnSort = transform.Find("Contents/BtnSort").GetComponent<Button>();
        weaponObjects.btnSort.onClick.AddListener(() =>
        {
            OnClickBtnSort();
        });


        weaponObjects.trAtts = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrAtts").gameObject;
        weaponObjects.trSkills = transform.Find("Contents/BuildWeaponInfo/MainWeapon/TrSkills").gameObject;

        // A found child without a Text component is skipped, so the list can end up shorter than
        // five.
        for (int i = 0; i < 5; i++)
        {
            Text txt = weaponObjects.trAtts.transform.Find("Attr" + i).GetComponent<Text>();
            if (txt != null)
            {
                weaponObjects.attsTextList.Add(txt);
            }
        }

        for (int i = 0; i < 8; i++)
        {
            GameObject skillObj = weaponObjects.trSkills.transform.Find("SkillElt" + i).gameObject;
            if (skillObj != null)
            {
                weaponObjects.skillObjList.Add(skillObj);
            }
        }

        weaponObjects.gridLgContent = transform.Find("Contents/BagPanel/WeaponBag/BagView/Viewport/Content").GetComponent<GridLayoutGroup>();
        weaponObjects.srBagView = transform.Find("Contents/BagPanel/WeaponBag/BagView").GetComponent<ScrollRect>();

        // Assigned last, so obj is published only after every reference above has been set.
        PopupExclusiveWeaponSelectPanel.obj = this;
    }
    protected override void Start()
    {
        base.Start();
        // Starts in hero order with the tab panel closed and the sort caption matching.
        curTabSortType = TabToggleSortType.ToggleHero;
        SetTabToggleType(TabToggleSortType.ToggleHero);
        SetSortDesc();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        PopupExclusiveWeaponSelectPanel.obj = null;
    }
    public void OnEnable()
    {
        PopupExclusiveWeaponSelectPanel.obj = this;
    }

    public void OnDisable()
    {
        
    }

    /// <summary>
    /// Appends one cell per sorted entry plus placeholders; it does not remove existing cells,
    /// which is why RefreshWeaponItemList clears first.
    /// </summary>
    public void InitWeaponItemList()
    {
        FilterPeListBeforeInit();
        SortPeListByTabType();
        int count = peSortModleList.Count;
        // Keeps at least 24 spare cells and never fewer than 56 in total: 10 entries give 34,
        // raised to 56, while 40 entries give 64.
        int totalObjCount = count + 24;
        if (totalObjCount < 56)
        {
            totalObjCount = 56;
        }

        for (int i = 0; i < totalObjCount; i++)
        {
            GameObject weaponObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(ExclusiveWeaponIconEltItem);
            weaponObj.transform.SetParent(weaponObjects.gridLgContent.transform);
            weaponObj.name = "WeaponItem" + i;
            weaponObj.transform.localPosition = Vector3.zero;
            weaponObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            ExclusiveWeaponItem weaponItemInfo = weaponObj.GetComponent<ExclusiveWeaponItem>();
            // Cells past the sorted entries get FillData(null, true) instead of an equip.
            if (i < count)
            {
                weaponItemInfo.FillData(peSortModleList[i].personalWeapon, false);
            }
            else
            {
                weaponItemInfo.FillData(null, true);
            }
            weaponItemInfo.curType = curTargetSlotType;
            weaponItemList.Add(weaponObj);
        }
        // totalObjCount / 8 is integer division done before the cast, so 60 cells give 7, then 6
        // after subtracting one, and the height set below is 85 * 6 = 510.
        int lineNum = Mathf.CeilToInt((float)(totalObjCount / 8)) -1 ;

        weaponObjects.gridLgContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 85*lineNum);
        // Puts the content back at its anchored origin so a rebuild does not keep the old scroll
        // offset.
        weaponObjects.gridLgContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

    }

    //拿到背包里的personalWeapon列表之后，需要进行过滤和排序，以便界面显示
    public void FilterPeListBeforeInit()
    {
        // Stays empty for a slot type with no case below, so the panel then lists nothing.
        List<PersonalEquip> tPersonList = new List<PersonalEquip>();
        switch (curTargetSlotType)
        {
            // ReBuild, SmeltTo and InheritageTo read GetAll(false); SmeltFrom and InheritageFrom
            // read GetAll(true).
            case ExclusiveWeaponItem.ItemHandleType.TypeReBuild:
                tPersonList = Info.jAccountInfo.m_jExclusiveBag.GetAll(false);
                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeSmeltTo:
                tPersonList = Info.jAccountInfo.m_jExclusiveBag.GetAll(false);
                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeSmeltFrom:
                tPersonList = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);

                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeInheritageTo:
                tPersonList = Info.jAccountInfo.m_jExclusiveBag.GetAll(false);

                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeInheritageFrom:
                tPersonList = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);

                break;
            default:
                break;
        }

        //从tPersonList当中去掉peNotShowList里的personalEquip
        foreach (PersonalEquip pe in peNotShowList)
        {
            // Matching goes through List.Contains and Remove, which compare with PersonalEquip's
            // Equals, and Remove drops only the first match.
            if (tPersonList.Contains(pe))
            {
                tPersonList.Remove(pe);
            }
        }

        // Rebuilt from scratch each call, so entries from an earlier slot type or filter never
        // remain.
        peSortModleList.Clear();
        foreach (PersonalEquip pe in tPersonList)
        {
            FastBuf.PerEquip_config pw_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(pe.EquipID);
            // The unit lookup is skipped when the equip config is missing, so a missing config of
            // either kind drops the equip below.
            FastBuf.Unit_config unitInfo = pw_cfg != null ? ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(pw_cfg.UnitID) : null;
            // Keeps an equip only when both configs exist and the unit's Per0 differs from the
            // equip's EquipID.
            if (pw_cfg != null && unitInfo != null && unitInfo.Per0 != pe.EquipID)
            {
                PeronalSortModle ptModle = new PeronalSortModle();
                ptModle.personalWeapon = pe;
                // The sort uses this total score, while the detail panel shows the attribute and
                // skill scores separately.
                ptModle.pwPower = Info.Dict.GetUnitPersonalTotalEquipScore(pe, 0);
                ptModle.pw_cfg = pw_cfg;
                // Same lookup as unitInfo above, stored on the entry for the sort.
                ptModle.unit_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(pw_cfg.UnitID);
                peSortModleList.Add(ptModle);
            }
        }
    }
    /// <summary>
    /// Sorts peSortModleList in place, after FilterPeListBeforeInit and before cells are filled.
    /// Each comparer sums CompareTo results weighted by powers of two and negates the total, so
    /// larger values come first. When each result is -1, 0 or 1, the heaviest differing field
    /// decides, since the lighter weights add up to less than the next one (1+2+...+32 = 63 &lt;
    /// 64). List.Sort is unstable, so entries tied on every field can swap between rebuilds.
    /// </summary>
    public void SortPeListByTabType()
    {
        switch (curTabSortType)
        {
            case TabToggleSortType.ToggleHero:
                // Hero order, heaviest first: unit Rare, UnitID ascending (that term is
                // subtracted), Lv, EquipEvo, pwPower, skill count, MaxSkillCount. Example: an
                // entry with higher Rare, equal UnitID and lower on all the rest sums
                // 64-16-8-4-2-1 = 33, negated to -33, so it still comes first.
                peSortModleList.Sort(delegate (PeronalSortModle peModle_01, PeronalSortModle peModle_02) { return (-1)*(
                ((peModle_01.personalWeapon.MaxSkillCount.CompareTo(peModle_02.personalWeapon.MaxSkillCount)))  
               + ((peModle_01.personalWeapon.Skills.Count.CompareTo(peModle_02.personalWeapon.Skills.Count)) *2)
               + ((peModle_01.pwPower.CompareTo(peModle_02.pwPower)) * 4)
               + ((peModle_01.pw_cfg.EquipEvo.CompareTo(peModle_02.pw_cfg.EquipEvo)) * 8)
               + ((peModle_01.pw_cfg.Lv.CompareTo(peModle_02.pw_cfg.Lv)) * 16)
               - ((peModle_01.unit_cfg.UnitID.CompareTo(peModle_02.unit_cfg.UnitID)) * 32 )
               + ((peModle_01.unit_cfg.Rare.CompareTo(peModle_02.unit_cfg.Rare)) * 64 )) ; });

                break;
            case TabToggleSortType.ToggleQuality:
                // Quality order: EquipEvo, then unit Rare, UnitID ascending, Lv, pwPower, skill
                // count and MaxSkillCount.
                peSortModleList.Sort(delegate (PeronalSortModle peModle_01, PeronalSortModle peModle_02) { return (-1) * (
                              (int)(peModle_01.personalWeapon.MaxSkillCount.CompareTo(peModle_02.personalWeapon.MaxSkillCount)) 
                             + ((int)(peModle_01.personalWeapon.Skills.Count.CompareTo(peModle_02.personalWeapon.Skills.Count)) * 2)
                             + ((int)(peModle_01.pwPower.CompareTo(peModle_02.pwPower)) * 4)
                             + ((int)(peModle_01.pw_cfg.Lv.CompareTo(peModle_02.pw_cfg.Lv)) * 8)

                             - ((int)(peModle_01.unit_cfg.UnitID.CompareTo(peModle_02.unit_cfg.UnitID)) * 16)
                             + ((int)(peModle_01.unit_cfg.Rare.CompareTo(peModle_02.unit_cfg.Rare)) * 32)
                             + ((int)(peModle_01.pw_cfg.EquipEvo.CompareTo(peModle_02.pw_cfg.EquipEvo))*64)); });

                break;
            case TabToggleSortType.TogglePower:
                // Power order: pwPower, then unit Rare, UnitID ascending, Lv, EquipEvo, skill
                // count and MaxSkillCount.
                peSortModleList.Sort(delegate (PeronalSortModle peModle_01, PeronalSortModle peModle_02) { return (-1) * (
                          ((int)(peModle_01.personalWeapon.MaxSkillCount.CompareTo(peModle_02.personalWeapon.MaxSkillCount)) )
                         + ((int)(peModle_01.personalWeapon.Skills.Count.CompareTo(peModle_02.personalWeapon.Skills.Count))*2)
                         + ((int)(peModle_01.pw_cfg.EquipEvo.CompareTo(peModle_02.pw_cfg.EquipEvo))*4)
                         + ((int)(peModle_01.pw_cfg.Lv.CompareTo(peModle_02.pw_cfg.Lv)) * 8)
                         - ((int)(peModle_01.unit_cfg.UnitID.CompareTo(peModle_02.unit_cfg.UnitID))*16)
                         + ((int)(peModle_01.unit_cfg.Rare.CompareTo(peModle_02.unit_cfg.Rare))*32)
                         + ((int)(peModle_01.pwPower.CompareTo(peModle_02.pwPower))*64)) ; });

                break;
            case TabToggleSortType.ToggleSkillSlotNum:
                // The MaxSkillCount term sits outside the negated bracket with weight 128 and is
                // subtracted, so it also sorts descending and outranks all others: MaxSkillCount,
                // then Rare, UnitID ascending, Lv, EquipEvo, pwPower and skill count.
                peSortModleList.Sort(delegate (PeronalSortModle peModle_01, PeronalSortModle peModle_02) { return (-1) * (
                            ((int)(peModle_01.personalWeapon.Skills.Count.CompareTo(peModle_02.personalWeapon.Skills.Count))*2)
                              + ((int)(peModle_01.pwPower.CompareTo(peModle_02.pwPower))*4)
                             + ((int)(peModle_01.pw_cfg.EquipEvo.CompareTo(peModle_02.pw_cfg.EquipEvo)) * 8)
                             + ((int)(peModle_01.pw_cfg.Lv.CompareTo(peModle_02.pw_cfg.Lv))*16)
                              - ((int)(peModle_01.unit_cfg.UnitID.CompareTo(peModle_02.unit_cfg.UnitID))*32)
                              + ((int)(peModle_01.unit_cfg.Rare.CompareTo(peModle_02.unit_cfg.Rare))*64))
                              - ((int)peModle_01.personalWeapon.MaxSkillCount.CompareTo(peModle_02.personalWeapon.MaxSkillCount))*128; });

                break;
            case TabToggleSortType.ToggleSkillNum:
                // Skill-count order: Skills.Count with weight 64, then unit Rare, UnitID
                // ascending, Lv, EquipEvo, pwPower and MaxSkillCount.
                peSortModleList.Sort(delegate (PeronalSortModle peModle_01, PeronalSortModle peModle_02) { return (-1) * (
                              ((int)(peModle_01.personalWeapon.MaxSkillCount.CompareTo(peModle_02.personalWeapon.MaxSkillCount)) )
                             + ((int)(peModle_01.personalWeapon.Skills.Count.CompareTo(peModle_02.personalWeapon.Skills.Count)) *64)
                             + ((int)(peModle_01.pwPower.CompareTo(peModle_02.pwPower)) * 2)
                             + ((int)(peModle_01.pw_cfg.EquipEvo.CompareTo(peModle_02.pw_cfg.EquipEvo)) * 4)
                             + ((int)(peModle_01.pw_cfg.Lv.CompareTo(peModle_02.pw_cfg.Lv))*8)

                             - ((int)(peModle_01.unit_cfg.UnitID.CompareTo(peModle_02.unit_cfg.UnitID)) * 16)
                             + ((int)(peModle_01.unit_cfg.Rare.CompareTo(peModle_02.unit_cfg.Rare)) * 32)); });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Selects and highlights the cell of the first sorted entry after a rebuild but does not draw
    /// the details, which ShowWeaponSelectPanel does next. With no entries it returns early and
    /// curPersonalEquip keeps whatever it held before.
    /// </summary>
    public void SetDefautItemInfo()
    {
        if (peSortModleList == null || peSortModleList.Count <= 0)
        {
            return ;
        }
        curPersonalEquip = peSortModleList[0].personalWeapon;
        if (weaponItemList != null && weaponItemList.Count > 0)
        {
            // Entry 0 was filled into the first cell, and this search finds that cell by matching
            // equipUid against the equip Id.
            curSelectWeaponItem = weaponItemList.Find(o => o.GetComponent<ExclusiveWeaponItem>().equipUid == curPersonalEquip.Id);
            curSelectWeaponItem.GetComponent<ExclusiveWeaponItem>().SetSelect(true);
        }

    }
    /// <summary>
    /// Clearing must come first so the new cells are not mixed with old ones, and the default
    /// selection needs the freshly built weaponItemList.
    /// </summary>
    public void RefreshWeaponItemList()
    {
        ClearOldWeaponItemList();
        InitWeaponItemList();
        SetDefautItemInfo();
    }
    /// <summary>
    /// Empties both lists and then destroys every child of the grid content.
    /// </summary>
    public void ClearOldWeaponItemList()
    {
        peSortModleList.Clear();
        weaponItemList.Clear();
        if (weaponObjects.gridLgContent == null)
            return;
        while (weaponObjects.gridLgContent.transform.childCount > 0)
        {
            // DestroyImmediate removes the child at once, so childCount drops and the loop ends;
            // Object.Destroy is deferred to the end of the frame and would leave GetChild(0) the
            // same object on each pass.
            UnityEngine.Object.DestroyImmediate(weaponObjects.gridLgContent.transform.GetChild(0).gameObject);
        }
    }
    /// <summary>
    /// Moves the highlight to the cell whose equipUid matches, takes the equip from the bag by that
    /// uid and redraws the details. Clicking the selected cell again clears and then restores the
    /// same highlight, so it stays selected.
    /// </summary>
    public void OnClickWeaponItem(long weaponLongUID)
    {
        lastSelectWeaponItem = curSelectWeaponItem;
        curSelectWeaponItem = weaponItemList.Find(o => o.GetComponent<ExclusiveWeaponItem>().equipUid == weaponLongUID);
        curPersonalEquip = Info.jAccountInfo.m_jExclusiveBag.FindEquip(weaponLongUID);


        if (lastSelectWeaponItem != null)
        {
            lastSelectWeaponItem.GetComponent<ExclusiveWeaponItem>().SetSelect(false);
        }

        if (curSelectWeaponItem != null)
        {
            curSelectWeaponItem.GetComponent<ExclusiveWeaponItem>().SetSelect(true);
        }

        FillCurPersonWeaponInfo();
    }
    //根据选择的专属武器填充右侧界面信息

    public void FillCurPersonWeaponInfo()
    {
        if (curPersonalEquip == null)
        {
            weaponObjects.txt_empty_desc.text = STR.Get("UI24230");
            weaponObjects.txt_empty_desc.gameObject.SetActive(true);
            weaponObjects.trMainWeapon.gameObject.SetActive(false);
            weaponObjects.trAtts.gameObject.SetActive(false);
            weaponObjects.trSkills.gameObject.SetActive(false);
            weaponObjects.btnPush.gameObject.SetActive(false);
            weaponObjects.trQualityFrame.gameObject.SetActive(false);
            weaponObjects.trDescTitle.gameObject.SetActive(false);
            GameDebug.Log("curPersonalEquip is null");
            return;
        }
        else
        {
            weaponObjects.txt_empty_desc.gameObject.SetActive(false);
            weaponObjects.trMainWeapon.gameObject.SetActive(true);
            weaponObjects.trAtts.gameObject.SetActive(true);
            weaponObjects.trSkills.gameObject.SetActive(true);
            weaponObjects.btnPush.gameObject.SetActive(true);
            weaponObjects.trQualityFrame.gameObject.SetActive(true);
            weaponObjects.trDescTitle.gameObject.SetActive(true);
        }

        // Expects config entries for the equip and its unit; equips that reached the list already
        // passed these lookups in FilterPeListBeforeInit.
        FastBuf.PerEquip_config personEquipCfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(curPersonalEquip.EquipID);
        FastBuf.PerEquipColorInfo_config perEquipColorInfo = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquipColorInfo_config>(personEquipCfg.EquipEvo);

        FastBuf.Unit_config personUnitInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(personEquipCfg.UnitID);

        // The sprite index is EquipEvo minus one, so EquipEvo 3 selects sprite 2.
        weaponObjects.imgQualityFrame.GetComponent<UUISpriteSelector>().SetIndex(personEquipCfg.EquipEvo - 1);
        ContainerSys.TexContainer.single.SetSprite(personEquipCfg.Icon, weaponObjects.imgIcon);
        weaponObjects.txtLv.gameObject.SetActive(false);

        weaponObjects.txtName.text = STR.Get(personEquipCfg.Name);
        weaponObjects.txtForWhoDsc.text = STR.Get("UI21962");
        weaponObjects.txtForWhoValue.text = STR.Get(personUnitInfo.Prefixes);
        weaponObjects.txtPowerDsc.text = STR.Get("UI24212");
        // This value is only the attribute score and the one below only the skill score, unlike
        // the total score used for sorting.
        int powerAttrValue = Info.Dict.GetUnitPersonalEquipAttrsScore(curPersonalEquip, 0);
        weaponObjects.txtPowerValue.text = powerAttrValue.ToString();

        weaponObjects.txtSkillPowerDsc.text = STR.Get("UI0109");
        int powerSkillValue = Info.Dict.GetUnitPersonalEquipSkillScore(curPersonalEquip, 0);
        weaponObjects.txtSkillPowerValue.text = powerSkillValue.ToString();
        // Passing true adds a range bar beside each shown attribute.
        SetCurPersonWeaponAttrs(curPersonalEquip, weaponObjects.attsTextList, true);
        SetPersonalEquipSkillSolts(curPersonalEquip, weaponObjects.skillObjList);
    }

    /// <summary>
    /// Writes attribute i into text i as its name, "+" and the value, and hides the remaining
    /// texts: three attributes on five texts fill texts 0 to 2 and hide 3 and 4. Attributes beyond
    /// the text count are not shown, and a null equip leaves the texts unchanged.
    /// </summary>
    public void SetCurPersonWeaponAttrs(PersonalEquip pe, List<Text> txts,bool isShowAttrBar =false)
    {
        if (pe == null)
        {
            return;
        }
        int attrNum = pe.Attrs.Count;
        for (int i = 0; i < txts.Count; i++)
        {
            if (i < attrNum)
            {
                txts[i].text = STR.Get(ConfigMgrHelper.GetPersonalEquipAbilityName((JClass.LJAttrTypeEnum)pe.Attrs[i].id)) + "+" + pe.Attrs[i].value;
                if (isShowAttrBar == true)
                {
                    AddPersonalAttrBarInfo(pe, txts[i], pe.Attrs[i]);
                }
                txts[i].gameObject.SetActive(true);
            }
            else
            {
                txts[i].gameObject.SetActive(false);
            }
        }
    }

    //根据随机范围计算一个长度当作比例
    public void AddPersonalAttrBarInfo(PersonalEquip pe, Text attrText, PersonalEquipAttr curPersonalAttr)
    {
        // Adds a bar to the attribute text showing its value against the maximum from the equip
        // config. ClearScroll on the text runs before any early return, so it happens even when no
        // new bar is added.
        PageMgr.ClearScroll(attrText.transform);
        if (pe == null)
        {
            return;
        }
        int attrNum = pe.Attrs.Count;

        FastBuf.PerEquip_config pe_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(pe.EquipID);
        if (pe_cfg == null)
        {
            return;
        }

        //把策划给的字符串转换成容器ConfigStr
        string randomMinStr = pe_cfg.AddStatMin;
        string randomMaxStr = pe_cfg.AddStatMax;
        // Each '_' piece is one attribute's range split again on '|'; the first number is matched
        // against the attribute id and the third is the bound. Example: a max string
        // "3|1|50_5|1|80" gives 80 for attribute id 5. Empty pieces are skipped.
        List<string> minStrList = StrParser.ParseDecStringListEx(randomMinStr, '_');
        List<string> maxStrList = StrParser.ParseDecStringListEx(randomMaxStr, '_');

        //得到当前选择的专属武器的第i条属性
        int minValue = 0;
        int maxValue = 0;
        foreach (string str in minStrList)
        {
            if (str.Equals(string.Empty))
            {
                continue;
            }
            List<int> tList = StrParser.ParseDecIntListEx(str, -1, '|');
            if (curPersonalAttr.id == tList[0])
            {
                minValue = tList[2];
                break;
            }
        }

        foreach (string str in maxStrList)
        {
            if (str.Equals(string.Empty))
            {
                continue;
            }
            List<int> tList = StrParser.ParseDecIntListEx(str, -1, '|');
            if (curPersonalAttr.id == tList[0])
            {
                maxValue = tList[2];
                break;
            }
        }

        float attrBarLenth = 160;
        // When the id is missing from both strings both bounds stay 0, so this also returns
        // without a bar; only a range with differing bounds gets one.
        if (maxValue == minValue)
        {
            return;
        }

        GameObject weaponAttrBarObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PersonalWeaponAtrrBarItem"));
        if (weaponAttrBarObj == null)
        {
            return;
        }

        RectTransform weaponAttrRt = weaponAttrBarObj.GetComponent<RectTransform>();
        weaponAttrRt.SetParent(attrText.transform);
        weaponAttrBarObj.name = "AttrBar";
        // Anchor and pivot at the left middle of the text put the bar's left edge 160 units right
        // of the text's left edge, vertically centred.
        weaponAttrRt.anchorMax = new Vector2(0f, 0.5f);
        weaponAttrRt.anchorMin = new Vector2(0f, 0.5f);
        weaponAttrRt.pivot = new Vector2(0f, 0.5f);
        weaponAttrRt.localPosition = Vector3.zero;
        weaponAttrRt.anchoredPosition = new Vector2(attrBarLenth, 0f);
        weaponAttrRt.localScale = Vector3.one;

        // Only the maximum sets the fill, while the minimum served only for the equality check
        // above. Example: value 40 with max 80 gives 0.5.
        float weaponPercentage = (curPersonalAttr.value / (float)maxValue);

        weaponAttrBarObj.transform.GetComponent<PersonalWeaponAtrrBarItem>().SetBarInfo(weaponPercentage, maxValue);
    }


    /// <summary>
    /// Below the skill count a slot gets its skill icon, frame and a tooltip; below MaxSkillCount
    /// it gets an empty frame; beyond that it is hidden. Example: 2 skills, MaxSkillCount 4 and 8
    /// slots give slots 0-1 filled, 2-3 empty frames and 4-7 hidden.
    /// </summary>
    public void SetPersonalEquipSkillSolts(PersonalEquip pe,List<GameObject> soltList)
    {
        if (pe == null || soltList == null || soltList.Count <= 0 )
        {
            GameDebug.LogError("SetPersonalEquipSkillSolts  pe is null");
            return;
        }
        int personalSkillNum = pe.Skills.Count;
        byte personalMaxSkillNum = pe.MaxSkillCount;

        for (int i = 0; i < soltList.Count; i++)
        {
            if (i < personalSkillNum)
            {
                //填充星空孔上有的技能图标信息
                PersonalEquipSikll pe_skill = pe.Skills[i];
                FastBuf.UnitSkill_config skillData = ConfigMgr.getInstance().getByEntry<FastBuf.UnitSkill_config>(pe_skill.id);
                // A skill id missing from config logs an error and skips the slot, leaving its
                // objects as they were.
                if (skillData == null)
                {
                    GameDebug.LogError("skill id" + pe_skill.id + "can not found");
                    continue;
                }
                TooltipCreator skillTooltip = TooltipCreator.Add(soltList[i].gameObject);

                skillTooltip.SetPersonalEquipSkillTipInfo(soltList[i], TooltipCreator.ToolTipType.TypePersonalEquipSkill, pe_skill, Tooltip.AttachDir.Right);
                CommonFun.SetPersonalSkillFrameSp(pe_skill.value, soltList[i].transform.Find("boxbg").GetComponent<Image>(), false);

                Image imgSkillFrame = soltList[i].transform.Find("SkillIcon").GetComponent<Image>();
                ContainerSys.TexContainer.single.SetSprite(skillData.Icon, imgSkillFrame);
                imgSkillFrame.gameObject.SetActive(true);
                soltList[i].gameObject.SetActive(true);
            }
            else if (i >= personalSkillNum && i < personalMaxSkillNum)
            {
                GameObject skillObj = soltList[i].transform.Find("SkillIcon").gameObject;
                skillObj.SetActive(false);
                CommonFun.SetPersonalSkillFrameSp(-1, soltList[i].transform.Find("boxbg").GetComponent<Image>(), true);
                soltList[i].gameObject.SetActive(true);
                // Removes a TooltipCreator added when an earlier weapon filled this slot, so an
                // empty slot carries no skill tooltip.
                TooltipCreator skillToolTip = soltList[i].transform.GetComponent<TooltipCreator>();
                if (skillToolTip != null)
                {
                    UnityEngine.Object.DestroyImmediate(skillToolTip);
                }
            }
            else
            {
                // Same removal for a hidden slot before it is deactivated.
                TooltipCreator skillToolTip = soltList[i].transform.GetComponent<TooltipCreator>();
                if (skillToolTip != null)
                {
                    UnityEngine.Object.DestroyImmediate(skillToolTip);
                }
                soltList[i].SetActive(false);
            }
        }


    }

    /// <summary>
    /// Entry point for showing or refreshing: rebuilds the list, selects the first entry and draws
    /// the details from curPersonalEquip.
    /// </summary>
    public void ShowWeaponSelectPanel()
    {   
        RefreshWeaponItemList();
        FillCurPersonWeaponInfo();
    }


    void SetTabNameColorInfo()
    {
        SetTabNameColor(weaponObjects.tab_ToggleHero);
        SetTabNameColor(weaponObjects.tab_TogglePower);
        SetTabNameColor(weaponObjects.tab_ToggleQuality);
        SetTabNameColor(weaponObjects.tab_ToggleSkillNum);
        SetTabNameColor(weaponObjects.tab_ToggleSkillSlotNum);
    }
    void SetTabNameColor(Toggle toggle)
    {
    }
    /// <summary>
    /// Stores the mode first because SetSortDesc inside SetTabToggleType and the sort inside
    /// ShowWeaponSelectPanel both read curTabSortType; the int must be 0 to 4 to match a sort case.
    /// </summary>
    public void OnClickTabToggle(int type)
    {
        TabToggleSortType new_type = (TabToggleSortType)type;
        curTabSortType = new_type;
        SetTabToggleType(new_type);
        ShowWeaponSelectPanel();
    }
    /// <summary>
    /// Refreshes the sort caption from curTabSortType and closes the tab panel.
    /// </summary>
    public void SetTabToggleType(TabToggleSortType type)
    {
        SetTabNameColorInfo();
        SetSortDesc();
        isShowObjTabs = false;
        weaponObjects.trObjTabs.gameObject.SetActive(false);
    }

    /// <summary>
    /// An undefined mode matches no case and leaves the caption text as it was.
    /// </summary>
    public void SetSortDesc()
    {
        switch(curTabSortType)
        {
            case TabToggleSortType.ToggleHero:
                weaponObjects.txt_sort_desc.text = STR.Get("UI25613");
                break;
            case TabToggleSortType.ToggleQuality:
                weaponObjects.txt_sort_desc.text = STR.Get("UI25615");

                break;
            case TabToggleSortType.TogglePower:
                weaponObjects.txt_sort_desc.text = STR.Get("UI25616");

                break;
            case TabToggleSortType.ToggleSkillSlotNum:
                weaponObjects.txt_sort_desc.text = STR.Get("UI25617");

                break;
            case TabToggleSortType.ToggleSkillNum:
                weaponObjects.txt_sort_desc.text = STR.Get("UI25618");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Does nothing without a selection. For the smelt and inheritance slot types it closes this
    /// page and passes the slot type and equip to PopupExclusiveWeaponMain.Obj.HandleAddWeapon;
    /// TypeReBuild has no case here and does nothing.
    /// </summary>
    public void OnClickBtnPush()
    {
        if (curPersonalEquip == null)
        {
            return;
        }

        switch(curTargetSlotType)
        {
            case ExclusiveWeaponItem.ItemHandleType.TypeSmeltTo:
                PageMgr.RemoveTop(this);
                PopupExclusiveWeaponMain.Obj.HandleAddWeapon(curTargetSlotType, curPersonalEquip);

                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeSmeltFrom:
                PageMgr.RemoveTop(this);
                PopupExclusiveWeaponMain.Obj.HandleAddWeapon(curTargetSlotType, curPersonalEquip);

                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeInheritageTo:
                PageMgr.RemoveTop(this);
                PopupExclusiveWeaponMain.Obj.HandleAddWeapon(curTargetSlotType, curPersonalEquip);

                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeInheritageFrom:
                PageMgr.RemoveTop(this);
                PopupExclusiveWeaponMain.Obj.HandleAddWeapon(curTargetSlotType, curPersonalEquip);

                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Opens or closes the tab panel on each click; SetTabToggleType also closes it once a mode is
    /// chosen.
    /// </summary>
    public void OnClickBtnSort()
    {
        isShowObjTabs = !isShowObjTabs;
        weaponObjects.trObjTabs.gameObject.SetActive(isShowObjTabs);
        SetTabNameColorInfo();
    }

    /// <summary>
    /// Adds the equip unless an entry with the same Id is already present. This class never removes
    /// entries, so a listed equip stays out of every later rebuild; the change shows only on the
    /// next rebuild.
    /// </summary>
    public void AddNotShowPersonalEquipList(PersonalEquip _pe)
    {
        bool bIsNewPe = true;
        foreach (PersonalEquip pe in peNotShowList)
        {
            if (pe.Id == _pe.Id)
            {
                bIsNewPe = false;
            }
        }
        if (bIsNewPe)
        {
            peNotShowList.Add(_pe);
        }
    }
}
