/*
 * Runs a tabbed popup for exclusive weapons with four panels: forging and recycling bag gear,
 * rebuilding a weapon's attributes, heritage, and smelt. Heritage and smelt each take a source
 * weapon and a target weapon. Awake caches every widget into one holder object per panel and wires
 * the buttons; SetTabToggleType activates one panel and rebuilds its contents. Player actions
 * check balances and send requests through JNetClient, and the Update...ACK methods take the reply
 * objects, play a UI effect, update account data and repaint. Selection lives in fields such as
 * curPersonalEquip and the cur...FromPE/ToPE pairs, and the static Obj points at the live
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JClass;
using FenviDex;
using FastBuf;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class PopupExclusiveWeaponMain : PageTiny
{
    /// <summary>
    /// OnClickTabToggle casts a plain int to this enum, so tab toggles must pass 0 to 3 in this
    /// order. The numbering differs from EffectPanelType: TypeSmelt is 2 here but TypeHeritage is 1
    /// there.
    /// </summary>
    public enum TabToggleType
    {
        TypeForge = 0,
        TypeReBuild = 1,
        TypeSmelt = 2,
        TypeHeritage = 3,
    }

    /// <summary>
    /// ShowEffectPanel has raycast setup only for TypeReBuild, TypeHeritage and TypeSmelt.
    /// TypePeRank and TypeAdaPe reach its default branch, which keeps whatever raycast and button
    /// state the panel had before.
    /// </summary>
    public enum EffectPanelType
    {
        TypeReBuild = 0,
        TypeHeritage = 1,
        TypeSmelt = 2,
        TypePeRank = 3,
        TypeAdaPe = 4,
    }

    /// <summary>
    /// These values are compared with Gem_config.GemEvo when filtering the forge bag.
    /// SetEquipForgeQualityBtnState uses the value minus one as a sprite index, so TypeWhite = 1
    /// selects sprite 0 and TypePurple = 4 selects sprite 3.
    /// </summary>
    public enum TabToggleEquipForgeQualityType
    {
        //白
        TypeWhite = 1,
        //绿
        TypeGreen = 2,
        //蓝
        TypeBlue = 3,
        //紫
        TypePurple = 4,
    }

    /// <summary>
    /// OnClickRebuild casts the value to int for BuildPersonalWeapon_REQ, and
    /// OnClickReBuildCostToggle casts an int back to this enum. The cost toggles must therefore
    /// pass 1 for gold and 2 for diamond, or OnClickRebuild logs an error in its default branch.
    /// </summary>
    protected enum ConsumeType
    {
        ConsumeGold = 1,   //金币
        ConsumeDiamond = 2,//钻石
    }

    /// <summary>
    /// Awake fills these widget references for the forge tab; they come from fixed child paths
    /// under the EquipForge root.
    /// </summary>
    protected class GameobjectEquipForge
    {
        public Button BtnReSolve = null;
        public MoneyInfo GetMoney; //可获得的金钱
        public MoneyInfo OwnMoney; //当前拥有的金钱

        //物品背包
        public ScrollRect srBagView = null;
        public GridLayoutGroup gridBagContent = null;

        // 锻造列表
        public ScrollRect srForgeListView = null;
        public GridLayoutGroup gridForgeListContent = null;

        //分类toggle;
        public Transform trObjTabs = null;
        public ToggleGroup obj_tab_group;
        public Toggle tab_TogWhite = null;
        public Toggle tab_TogGreen = null;
        public Toggle tab_TogBlue = null;
        public Toggle tab_TogPurple = null;

        //筛选按钮;
        public Button BtnSelectQuality = null;
        public Button BtnOneKeyReSolve = null;


        //展示选择的装备
        public BagItemEqip obj_selecteditem_equip = null;  //右侧面板上的装备信息展示
    }

    /// <summary>
    /// Holds the widgets of the rebuild tab. After Awake, attsTextList holds up to five attribute
    /// rows and skillObjList up to eight skill slots. FillCurPersonWeaponInfoBase and
    /// SetCurPersonWeaponAttrs write into these rows.
    /// </summary>
    protected class GamobjectRebuild
    {
        public Button btnReBuildSave;
        public Button btnReBuildCancel;
        public Button btnReBuild;
        public Toggle togGold;
        public Toggle togDiamond;

        public Transform TrCostTap;
        public Text txtGoldCost;
        public Text txtDiamondCost;

        public GameObject trAtts;
        public GameObject trSkills;
        public Text txt_empty_desc;
        public Transform trDescTitle;
        public Transform trMainWeapon;
        public MoneyInfo OwnMoney;
        public Button BtnBag;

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
        public Image img_is_new;
        public Image img_is_score_up;
        public Image img_is_score_down;

        public ScrollRect srBagView;
        public GridLayoutGroup gridLgContent;
        public List<Text> attsTextList = new List<Text>();
        public List<GameObject> skillObjList = new List<GameObject>();

        public Transform TrUiEffect;
    }

    /// <summary>
    /// Holds the heritage widgets as two mirrored sides: "from" (source) and "to" (target). Each
    /// side has an icon, a frame, an add sign and up to eight skill slots. HandleAddWeapon fills a
    /// side and ShowHeritagePanel resets an empty side.
    /// </summary>
    protected class GameobjectHeritage
    {
        public Text txt_dsc;
        public Image img_from_Icon;
        public Image img_to_Icon;
        public GameObject obj_from_fram;
        public GameObject obj_to_fram;
        public Image img_from_add;
        public Image img_to_add;
        public Transform trSkillTo;
        public Transform trSkillFrom;
        public Button btn_heritage;
        public Text txt_cost;
        public Text txt_tip_desc;
        public GameObject DimandObj;
        public Text txt_lv;
        public Transform TrUiEffect;

        public List<GameObject> fromSkillList = new List<GameObject>();
        public List<GameObject> toSkillList = new List<GameObject>();
    }

    /// <summary>
    /// Has the same layout as the heritage holder, so HandleAddWeapon, ShowSmeltPanel and
    /// SetSmeltCostInfo can treat the smelt tab the same way as heritage, using the smelt cost and
    /// currency instead.
    /// </summary>
    protected class GameobjectSmelt
    {
        public Text txt_dsc;
        public Image img_from_Icon;
        public Image img_to_Icon;
        public GameObject obj_from_fram;
        public GameObject obj_to_fram;
        public Image img_from_add;
        public Image img_to_add;
        public Transform trSkillTo;
        public Transform trSkillFrom;
        public Button btn_smelt;
        public Text txt_cost;
        public Text txt_tip_desc;
        public GameObject DimandObj;
        public Text txt_lv;
        public Transform TrUiEffect;

        public List<GameObject> fromSkillList = new List<GameObject>();
        public List<GameObject> toSkillList = new List<GameObject>();
    }

    /// <summary>
    /// Holds the widgets of the single-weapon preview that ShowEffectPanel fills. The layout
    /// matches the rebuild tab's MainWeapon subtree, so the fill code repeats
    /// FillCurPersonWeaponInfoBase, except that it also shows the level text.
    /// </summary>
    protected class EffectPanelModle
    {
        public Text txtName;
        public Text txtForWhoDsc;
        public Text txtForWhoValue;
        public Text txtPowerDsc;
        public Text txtPowerValue;
        public Text txtSkillPowerDsc;
        public Text txtSkillPowerValue;
        public GameObject trAtts;
        public GameObject trSkills;
        public Transform trExclusiveWeapon;
        public Image imgQualityFrame;
        public Image imgIcon;
        public Text txtLv;
        public List<Text> attsTextList = new List<Text>();
        public List<GameObject> skillObjList = new List<GameObject>();
        public Image img_bg_left;

    }

    /// <summary>
    /// Awake and OnEnable set this to the instance and OnDestroy clears it. UpdateOnEquipForge_ACK
    /// checks it before touching any widget.
    /// </summary>
    public static PopupExclusiveWeaponMain Obj = null;

    /// <summary>
    /// Awake looks up children by path under these roots, so each one must be assigned before Awake
    /// runs, or the first Find on it throws.
    /// </summary>
    public GameObject EquipForge;
    public GameObject Rebuild;
    public GameObject Heritage;
    public GameObject Smelt;
    public GameObject EffectPanel;

    //功能开放判定
    protected Toggle toggleForge;
    protected Toggle toggleReBuild;
    protected Toggle toggleHeritage;
    protected Toggle toggleSmelt;
    protected EffectPanelModle effectPanelObj;
    protected GamobjectRebuild mReBuildObjects;
    protected GameobjectHeritage mHeritageObjects;
    protected GameobjectSmelt mSmeltObjects;
    protected GameobjectEquipForge mEquipForgeObjects;
    /// <summary>
    /// OnClickWeaponItem moves the current item into lastSelectWeaponItem before picking the new
    /// one, so the old item can be deselected.
    /// </summary>
    protected GameObject curSelectWeaponItem = null;
    protected GameObject lastSelectWeaponItem = null;
    /// <summary>
    /// Bag weapons kept by InitWeaponItemList's filter. Its order matches the first peList.Count
    /// entries of weaponItemList, and the rest of that list are empty placeholders.
    /// </summary>
    protected List<PersonalEquip> peList = new List<PersonalEquip>();
    /// <summary>
    /// The weapon shown in the rebuild tab. During a rebuild preview it holds the server's new
    /// result while rebuildOldPe holds the previous one.
    /// </summary>
    protected PersonalEquip curPersonalEquip = null;
    /// <summary>
    /// showRebuildEffect sets this pair. OnClickRebuildCancel restores curPersonalEquip from
    /// rebuildOldPe, and UpdateBuildPersonalEquipConfirm_ACK clears both.
    /// </summary>
    protected PersonalEquip rebuildOldPe;
    protected PersonalEquip rebuildNewPe;
    /// <summary>
    /// SetRebuildWeaponCostInfo writes these from config and OnClickRebuild compares the balances
    /// with them. They stay -1 until a weapon's cost has been read.
    /// </summary>
    protected int curGoldCostNeed = -1;
    protected int curDymandCostNeed = -1;
    /// <summary>
    /// SetHeritageCostInfo and SetSmeltCostInfo fill these from the target weapon's config: the
    /// first parsed number is the currency type and the second is the amount.
    /// </summary>
    protected int curHeritageCost = -1;
    protected int curHeritageCostType = -1;
    protected int curSmeltCost = -1;
    protected int curSmeltCostType = -1;
    protected ConsumeType curConsumeType = ConsumeType.ConsumeGold;
    /// <summary>
    /// Start overrides this initial value with TypeForge. OnEnable uses the field to decide whether
    /// to repaint the rebuild tab, and ShowHelp uses it to pick a guide.
    /// </summary>
    public TabToggleType curTabType = TabToggleType.TypeReBuild;
    /// <summary>
    /// Template cloned once per rebuild bag slot by InitWeaponItemList.
    /// </summary>
    public GameObject ExclusiveWeaponIconEltItem;
    protected List<GameObject> weaponItemList = new List<GameObject>();


    /// <summary>
    /// RefreshSelectedEquipForgeForReSolve adds and removes entries in both lists together, so
    /// there the last entry of each is the most recent click. SetEquipForgeQualityTabToggleType
    /// fills only the item list.
    /// </summary>
    public List<UnitEquipItem> selectedEquipForgeList = new List<UnitEquipItem>();
    public List<SmithyForgeBagFillSlot> selectedEquipForgeSlotList = new List<SmithyForgeBagFillSlot>();
    /// <summary>
    /// True while a rebuild result waits for save or cancel. OnClickRebuild returns early while it
    /// is set. FillCurPersonWeaponInfoBase uses it to swap the rebuild button and cost tab for the
    /// save and cancel buttons.
    /// </summary>
    protected bool isNeedSaveRebuildWeaponShow = false;


    protected PersonalEquip curReBuidPE;
    /// <summary>
    /// The source and target weapons picked for heritage and smelt. SetTabToggleType nulls both
    /// members of a pair when its tab opens, and a successful operation clears the source.
    /// </summary>
    protected PersonalEquip curHeritageFromPE;
    protected PersonalEquip curHeritageToPE;
    protected PersonalEquip curSmeltFromPE;
    protected PersonalEquip curSmeltToPE;

    /// <summary>
    /// Help overlays for the heritage and smelt tabs. ShowHelp shows them, and clicking an overlay
    /// hides it again.
    /// </summary>
    private GameObject m_objHeritageGuide = null;
    private GameObject m_objSmeltGuide = null;

    protected override void Awake()
    {
        base.Awake();

        // The tab toggles are looked up by fixed hierarchy paths. Renaming a node in the prefab
        // makes Find return null and GetComponent throw here.
        toggleForge = transform.Find("obj_tab/obj_tab_group/tab_ToggleForge").GetComponent<Toggle>();
        toggleReBuild = transform.Find("obj_tab/obj_tab_group/tab_ToggleRebuild").GetComponent<Toggle>();
        toggleHeritage = transform.Find("obj_tab/obj_tab_group/tab_ToggleHeritage").GetComponent<Toggle>();
        toggleSmelt = transform.Find("obj_tab/obj_tab_group/tab_ToggleSmelt").GetComponent<Toggle>();

        mEquipForgeObjects = new GameobjectEquipForge();
        mEquipForgeObjects.BtnReSolve = EquipForge.transform.Find("ForgeBagPanel/BtnReSolve").GetComponent<Button>();
        mEquipForgeObjects.srBagView = EquipForge.transform.Find("ForgeBagPanel/WeaponBag").GetComponent<ScrollRect>();
        mEquipForgeObjects.gridBagContent = EquipForge.transform.Find("ForgeBagPanel/WeaponBag/BagView/Viewport/Content").GetComponent<GridLayoutGroup>();
        mEquipForgeObjects.srForgeListView = EquipForge.transform.Find("ForgePanel/BagView").GetComponent<ScrollRect>();
        mEquipForgeObjects.gridForgeListContent = EquipForge.transform.Find("ForgePanel/BagView/Viewport/Content").GetComponent<GridLayoutGroup>();

        //筛选品质;
        mEquipForgeObjects.trObjTabs = EquipForge.transform.Find("ForgeBagPanel/objTabs").GetComponent<Transform>();
        mEquipForgeObjects.obj_tab_group = EquipForge.transform.Find("ForgeBagPanel/objTabs/obj_tab_group").GetComponent<ToggleGroup>();
        mEquipForgeObjects.tab_TogWhite= EquipForge.transform.Find("ForgeBagPanel/objTabs/obj_tab_group/tab_TogWhite").GetComponent<Toggle>();
        mEquipForgeObjects.tab_TogGreen = EquipForge.transform.Find("ForgeBagPanel/objTabs/obj_tab_group/tab_TogGreen").GetComponent<Toggle>();
        mEquipForgeObjects.tab_TogBlue = EquipForge.transform.Find("ForgeBagPanel/objTabs/obj_tab_group/tab_TogBlue").GetComponent<Toggle>();
        mEquipForgeObjects.tab_TogPurple = EquipForge.transform.Find("ForgeBagPanel/objTabs/obj_tab_group/tab_TogPurple").GetComponent<Toggle>();
        mEquipForgeObjects.BtnOneKeyReSolve= EquipForge.transform.Find("ForgeBagPanel/BtnOneKeyReSolve").GetComponent<Button>();
        mEquipForgeObjects.BtnSelectQuality = EquipForge.transform.Find("ForgeBagPanel/BtnSelectQuality").GetComponent<Button>();
   
        mEquipForgeObjects.obj_selecteditem_equip = EquipForge.transform.Find("ForgePanel/obj_selecteditem_equip").GetComponent<BagItemEqip>();
        mEquipForgeObjects.GetMoney = EquipForge.transform.Find("ForgeBagPanel/GetMoney").GetComponent<MoneyInfo>();
        mEquipForgeObjects.OwnMoney = EquipForge.transform.Find("ForgePanel/OwnMoney").GetComponent<MoneyInfo>();
        // Each forge button forwards to a method of this page. The quality button's handler has an
        // empty body, so clicking it has no effect from this class.
        mEquipForgeObjects.BtnReSolve.onClick.AddListener(delegate ()
        {
            this.OnClickEquipForgeResolve();
        });
        mEquipForgeObjects.BtnOneKeyReSolve.onClick.AddListener(delegate ()
        {
            this.OnClickEquipForgeOneKeyResolve();
        });
        mEquipForgeObjects.BtnSelectQuality.onClick.AddListener(delegate ()
        {
            this.OnClickEquipForgeSelectQuality();
        });



        mReBuildObjects = new GamobjectRebuild();
        // Sets the frame with no help callback. OnClickTabToggle later passes ShowHelp only when
        // the heritage or smelt tab is chosen.
        SetCommonFrameInfo(STR.Get("UI0248"), "Dynamic_MainBg_Hero", null, true, true);
        mReBuildObjects.trDescTitle = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc");
        mReBuildObjects.trMainWeapon = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon");
        mReBuildObjects.txtName = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/Name").GetComponent<Text>();
        mReBuildObjects.txtForWhoDsc = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/ForWho").GetComponent<Text>();
        mReBuildObjects.txtForWhoValue = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/ForWho/value").GetComponent<Text>();
        mReBuildObjects.txtPowerDsc = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/Power").GetComponent<Text>();
        mReBuildObjects.txtPowerValue = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/Power/value").GetComponent<Text>();
        mReBuildObjects.txt_empty_desc = Rebuild.transform.Find("BuildWeaponInfo/txt_empty_desc").GetComponent<Text>();
        mReBuildObjects.txtSkillPowerValue = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/SkillPower/value").GetComponent<Text>();
        mReBuildObjects.txtSkillPowerDsc = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrDesc/SkillPower").GetComponent<Text>();
        mReBuildObjects.trQualityFrame = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame");
        mReBuildObjects.imgIcon = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame/Icon").GetComponent<Image>();
        mReBuildObjects.txtLv = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame/Icon/txtLv").GetComponent<Text>();
        mReBuildObjects.imgQualityFrame = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/QualityFrame").GetComponent<Image>();
        mReBuildObjects.btnReBuild = Rebuild.transform.Find("BuildWeaponInfo/RebuildButton").GetComponent<Button>();
        mReBuildObjects.btnReBuildSave = Rebuild.transform.Find("BuildWeaponInfo/BtnSave").GetComponent<Button>();
        mReBuildObjects.btnReBuildCancel = Rebuild.transform.Find("BuildWeaponInfo/BtnCancel").GetComponent<Button>();
        mReBuildObjects.img_is_new = Rebuild.transform.Find("BuildWeaponInfo/img_is_new").GetComponent<Image>();
        mReBuildObjects.img_is_score_up = Rebuild.transform.Find("BuildWeaponInfo/img_is_up").GetComponent<Image>();
        mReBuildObjects.img_is_score_down = Rebuild.transform.Find("BuildWeaponInfo/img_is_down").GetComponent<Image>();
        mReBuildObjects.BtnBag = Rebuild.transform.Find("BagPanel/BtnBag").GetComponent<Button>();
        mReBuildObjects.OwnMoney = Rebuild.transform.Find("BagPanel/OwnMoney").GetComponent<MoneyInfo>();
        mReBuildObjects.trAtts = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrAtts").gameObject;
        mReBuildObjects.trSkills = Rebuild.transform.Find("BuildWeaponInfo/MainWeapon/TrSkills").gameObject;
        mReBuildObjects.TrUiEffect = Rebuild.transform.Find("UiEffect");
        // Collects rows Attr0 to Attr4. SetCurPersonWeaponAttrs shows as many rows as the weapon
        // has attributes and hides the rest.
        for (int i = 0; i < 5; i++)
        {
            Text txt = mReBuildObjects.trAtts.transform.Find("Attr" + i).GetComponent<Text>();
            if (txt != null)
            {
                mReBuildObjects.attsTextList.Add(txt);
            }
        }
        // Collects skill slots SkillElt0 to SkillElt7. SetPersonalEquipSkillSolts splits them into
        // filled, empty-but-available and hidden slots.
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = mReBuildObjects.trSkills.transform.Find("SkillElt" + i).gameObject;
            if (obj != null)
            {
                mReBuildObjects.skillObjList.Add(obj);
            }
        }
        // Each cost toggle has a child named "cost" that SetRebuildWeaponCostInfo writes the price
        // into.
        mReBuildObjects.TrCostTap = Rebuild.transform.Find("BuildWeaponInfo/CostTab");
        mReBuildObjects.togDiamond = Rebuild.transform.Find("BuildWeaponInfo/CostTab/ToggleDiamond").GetComponent<Toggle>();
        mReBuildObjects.txtDiamondCost = mReBuildObjects.togDiamond.transform.Find("cost").GetComponent<Text>();
        mReBuildObjects.togGold = Rebuild.transform.Find("BuildWeaponInfo/CostTab/ToggleGold").GetComponent<Toggle>();
        mReBuildObjects.txtGoldCost = mReBuildObjects.togGold.transform.Find("cost").GetComponent<Text>();
        mReBuildObjects.gridLgContent = Rebuild.transform.Find("BagPanel/WeaponBag/BagView/Viewport/Content").GetComponent<GridLayoutGroup>();
        mReBuildObjects.srBagView = Rebuild.transform.Find("BagPanel/WeaponBag/BagView").GetComponent<ScrollRect>();



        mHeritageObjects = new GameobjectHeritage();
        mHeritageObjects.btn_heritage = Heritage.transform.Find("HeritageButton").GetComponent<Button>();
        mHeritageObjects.txt_cost = Heritage.transform.Find("Diamond/CostText").GetComponent<Text>();
        mHeritageObjects.obj_from_fram = Heritage.transform.Find("FromWeapon/Frame").gameObject;
        mHeritageObjects.img_from_Icon = Heritage.transform.Find("FromWeapon/Frame/Icon").GetComponent<Image>();
        mHeritageObjects.img_from_add = Heritage.transform.Find("FromWeapon/Frame/img_add").gameObject.GetComponent<Image>();
        mHeritageObjects.txt_lv = Heritage.transform.Find("FromWeapon/Frame/Icon/txt_lv").GetComponent<Text>();
        mHeritageObjects.txt_tip_desc = Heritage.transform.Find("txt_tip_desc").GetComponent<Text>();
        mHeritageObjects.DimandObj = Heritage.transform.Find("Diamond").gameObject;
        mHeritageObjects.obj_to_fram = Heritage.transform.Find("ToWeapon/Frame").gameObject;
        mHeritageObjects.img_to_Icon = Heritage.transform.Find("ToWeapon/Frame/Icon").GetComponent<Image>();
        mHeritageObjects.img_to_add = Heritage.transform.Find("ToWeapon/Frame/img_add").GetComponent<Image>();
        mHeritageObjects.trSkillFrom = Heritage.transform.Find("FromWeapon/TrSkills");
        mHeritageObjects.trSkillTo = Heritage.transform.Find("ToWeapon/TrSkills");
        mHeritageObjects.TrUiEffect = Heritage.transform.Find("UiEffect");
        // Each side gets the same eight slot names, so the from and to lists are index-aligned.
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = Heritage.transform.Find("FromWeapon/TrSkills/SkillElt" + i).gameObject;
            if (obj != null)
            {
                mHeritageObjects.fromSkillList.Add(obj);
            }
        }
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = Heritage.transform.Find("ToWeapon/TrSkills/SkillElt" + i).gameObject;
            if (obj != null)
            {
                mHeritageObjects.toSkillList.Add(obj);
            }
        }


        // The smelt tab uses the same child paths as heritage, only under the Smelt root.
        mSmeltObjects = new GameobjectSmelt();
        mSmeltObjects.btn_smelt = Smelt.transform.Find("SmeltButton").GetComponent<Button>();
        mSmeltObjects.txt_cost = Smelt.transform.Find("Diamond/CostText").GetComponent<Text>();
        mSmeltObjects.obj_from_fram = Smelt.transform.Find("FromWeapon/Frame").gameObject;
        mSmeltObjects.img_from_Icon = Smelt.transform.Find("FromWeapon/Frame/Icon").GetComponent<Image>();
        mSmeltObjects.img_from_add = Smelt.transform.Find("FromWeapon/Frame/img_add").gameObject.GetComponent<Image>();
        mSmeltObjects.txt_lv = Smelt.transform.Find("FromWeapon/Frame/Icon/txt_lv").GetComponent<Text>();
        mSmeltObjects.txt_tip_desc = Smelt.transform.Find("txt_tip_desc").GetComponent<Text>();
        mSmeltObjects.DimandObj = Smelt.transform.Find("Diamond").gameObject;
        mSmeltObjects.obj_to_fram = Smelt.transform.Find("ToWeapon/Frame").gameObject;
        mSmeltObjects.img_to_Icon = Smelt.transform.Find("ToWeapon/Frame/Icon").GetComponent<Image>();
        mSmeltObjects.img_to_add = Smelt.transform.Find("ToWeapon/Frame/img_add").GetComponent<Image>();
        mSmeltObjects.trSkillFrom = Smelt.transform.Find("FromWeapon/TrSkills");
        mSmeltObjects.trSkillTo = Smelt.transform.Find("ToWeapon/TrSkills");
        mSmeltObjects.TrUiEffect = Smelt.transform.Find("UiEffect");
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = Smelt.transform.Find("FromWeapon/TrSkills/SkillElt" + i).gameObject;
            if (obj != null)
            {
                mSmeltObjects.fromSkillList.Add(obj);
            }
        }
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = Smelt.transform.Find("ToWeapon/TrSkills/SkillElt" + i).gameObject;
            if (obj != null)
            {
                mSmeltObjects.toSkillList.Add(obj);
            }
        }


        // The paths mirror the rebuild tab's MainWeapon subtree, with no BuildWeaponInfo prefix.
        effectPanelObj = new EffectPanelModle();
        effectPanelObj.txtName = EffectPanel.transform.Find("MainWeapon/TrDesc/Name").GetComponent<Text>();
        effectPanelObj.txtForWhoDsc = EffectPanel.transform.Find("MainWeapon/TrDesc/ForWho").GetComponent<Text>();
        effectPanelObj.txtForWhoValue = EffectPanel.transform.Find("MainWeapon/TrDesc/ForWho/value").GetComponent<Text>();
        effectPanelObj.txtPowerDsc = EffectPanel.transform.Find("MainWeapon/TrDesc/Power").GetComponent<Text>();
        effectPanelObj.txtPowerValue = EffectPanel.transform.Find("MainWeapon/TrDesc/Power/value").GetComponent<Text>();
        effectPanelObj.txtSkillPowerDsc = EffectPanel.transform.Find("MainWeapon/TrDesc/SkillPower").GetComponent<Text>();
        effectPanelObj.txtSkillPowerValue = EffectPanel.transform.Find("MainWeapon/TrDesc/SkillPower/value").GetComponent<Text>();
        effectPanelObj.imgIcon = EffectPanel.transform.Find("MainWeapon/QualityFrame/Icon").GetComponent<Image>();
        effectPanelObj.txtLv = EffectPanel.transform.Find("MainWeapon/QualityFrame/Icon/txtLv").GetComponent<Text>();
        effectPanelObj.imgQualityFrame = EffectPanel.transform.Find("MainWeapon/QualityFrame").GetComponent<Image>();
        effectPanelObj.trAtts = EffectPanel.transform.Find("MainWeapon/TrAtts").gameObject;
        effectPanelObj.trSkills = EffectPanel.transform.Find("MainWeapon/TrSkills").gameObject;
        for (int i = 0; i < 5; i++)
        {
            Text txt = effectPanelObj.trAtts.transform.Find("Attr" + i).GetComponent<Text>();
            if (txt != null)
            {
                effectPanelObj.attsTextList.Add(txt);
            }
        }
        for (int i = 0; i < 8; i++)
        {
            GameObject obj = effectPanelObj.trSkills.transform.Find("SkillElt" + i).gameObject;
            if (obj != null)
            {
                effectPanelObj.skillObjList.Add(obj);
            }
        }
        effectPanelObj.img_bg_left= EffectPanel.transform.Find("img_bg_left").GetComponent<Image>();
        // Clicking the panel's own button hides it. ShowEffectPanel makes that button
        // non-interactable for rebuild previews, so those are closed only through save, cancel, a
        // tab switch or OnDisable.
        EffectPanel.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            HideEffectPanel();
        });


        // The rebuild handlers check their own preconditions, such as the pending-preview flag and
        // a selected weapon, so clicks never reach the network unchecked.
        mReBuildObjects.btnReBuild.onClick.AddListener(delegate ()
        {
            OnClickRebuild();
        });
        mReBuildObjects.btnReBuildSave.onClick.AddListener(delegate ()
        {
            OnClickRebuildSave();
        });
        mReBuildObjects.btnReBuildCancel.onClick.AddListener(delegate ()
        {
            OnClickRebuildCancel();
        });
        mReBuildObjects.BtnBag.onClick.AddListener(delegate ()
        {
            OnClickRebuildBtnBag();
        });


        mHeritageObjects.btn_heritage.onClick.AddListener(delegate ()
        {
            OnClickHeritage();
        });

        mSmeltObjects.btn_smelt.onClick.AddListener(delegate ()
        {
            OnClickSmelt();
        });


        // The guide plates start in whatever state the prefab gives them. Their own button hides
        // them, so one tap anywhere on a plate closes it.
        m_objHeritageGuide = transform.FindChild("GuidePlateHeritage").gameObject;
        m_objSmeltGuide = transform.FindChild("GuidePlateSmelt").gameObject;

        m_objHeritageGuide.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            this.m_objHeritageGuide.SetActive(false);
         });
        m_objSmeltGuide.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            this.m_objSmeltGuide.SetActive(false);
        });

        // The static reference is set only after every cached lookup above has succeeded, so code
        // reading Obj never finds a half-built page.
        Obj = this;

    }


    /// <summary>
    /// Always opens on the forge tab. The tab toggles' visibility is then set from the
    /// function-open checks, after the panel has been built.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        curTabType = TabToggleType.TypeForge;
        SetTabToggleType(TabToggleType.TypeForge);
        SetTabIsOpenShow();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        Obj = null;
    }
    /// <summary>
    /// Re-applies the open checks, because functions may unlock while the page is hidden. It
    /// repaints the rebuild tab only if that tab was last active.
    /// </summary>
    public void OnEnable()
    {
        Obj = this;
        SetTabIsOpenShow();
        if (curTabType == TabToggleType.TypeReBuild)
        {
            FillCurPersonWeaponInfo();
        }
    }
    /// <summary>
    /// Drops the pending-preview flag and closes the preview. rebuildOldPe and rebuildNewPe are
    /// left as they are, so a later cancel does nothing because it first checks the flag.
    /// </summary>
    public void OnDisable()
    {
        isNeedSaveRebuildWeaponShow = false;
        HideEffectPanel();
    }

    /// <summary>
    /// Rebuilds the rebuild-tab bag. It keeps bag weapons whose unit config's Per0 differs from
    /// their EquipID, then creates max(count + 12, 30) slots. With 5 weapons that is 30 slots, 25
    /// of them empty; with 25 weapons it is 37 slots.
    /// </summary>
    public void InitWeaponItemList()
    {
        List<PersonalEquip> tPeList = Info.jAccountInfo.m_jExclusiveBag.GetAll(false);
        peList.Clear();

        foreach (PersonalEquip pe in tPeList)
        {
            PerEquip_config perCon = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
            Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(perCon.UnitID);

            if (perCon != null && unitConfig != null && unitConfig.Per0 != pe.EquipID)
            {
                peList.Add(pe);
            }
        }

        int initItemNum = peList.Count;
        int maxItemNum = initItemNum + 12;

        if (maxItemNum < 30)
        {
            maxItemNum = 30;
        }

        // Slots below initItemNum get a weapon from peList at the same index, and the rest get
        // FillData(null, true) as placeholders. Every slot is tagged TypeReBuild so its clicks are
        // routed to this tab.
        for (int i = 0; i < maxItemNum; i++)
        {
            GameObject weaponImageObj = GameObject.Instantiate(ExclusiveWeaponIconEltItem);
            weaponImageObj.transform.SetParent(mReBuildObjects.gridLgContent.transform);
            weaponImageObj.name = "WeaponItem" + i;
            weaponImageObj.transform.localPosition = Vector3.zero;
            weaponImageObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ExclusiveWeaponItem weaponItem = weaponImageObj.GetComponent<ExclusiveWeaponItem>();
            if (i < initItemNum)
            {
                weaponItem.FillData(peList[i], false);
            }
            else
            {
                weaponItem.FillData(null, true);
            }
            weaponItem.curType = ExclusiveWeaponItem.ItemHandleType.TypeReBuild;
            weaponItemList.Add(weaponImageObj);
        }
        // Sizes the content height from the slot count, six per row and 90 units per row. For 37
        // slots, 37 / 6 gives 6, CeilToInt keeps 6 and fitWidth becomes 5, so the height is 450.
        // The content is then scrolled back to the top.
        int fitWidth = Mathf.CeilToInt(maxItemNum / 6) - 1;
        mReBuildObjects.gridLgContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fitWidth * 90);
        mReBuildObjects.gridLgContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Selects the first filtered weapon and highlights its slot, found by matching equipUid to the
    /// weapon Id. With an empty peList it returns early and curPersonalEquip keeps its previous
    /// value, which ShowReBuildPanel then displays.
    /// </summary>
    public void SetDefautItemInfo()
    {
        if (peList == null || peList.Count <= 0)
        {
            return;
        }
        curPersonalEquip = peList[0];

        if (weaponItemList != null && weaponItemList.Count > 0)
        {
            curSelectWeaponItem = weaponItemList.Find(o => { return o.GetComponent<ExclusiveWeaponItem>().equipUid == curPersonalEquip.Id; });
            curSelectWeaponItem.GetComponent<ExclusiveWeaponItem>().SetSelect(true);
        }
    }

    /// <summary>
    /// The order matters: the clear step empties peList and the slots, the init step refills both,
    /// and only then can the default selection look up a slot for peList[0].
    /// </summary>
    public void RefreshWeaponItemList()
    {
        ClearOldWeaponItemList();
        InitWeaponItemList();
        SetDefautItemInfo();
    }

    /// <summary>
    /// Uses DestroyImmediate because Destroy defers removal to the end of the frame. With Destroy,
    /// childCount would not drop and the while loop would never end.
    /// </summary>
    public void ClearOldWeaponItemList()
    {
        peList.Clear();
        weaponItemList.Clear();
        if (mReBuildObjects.gridLgContent == null)
        {
            return;
        }
        while (mReBuildObjects.gridLgContent.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(mReBuildObjects.gridLgContent.transform.GetChild(0).gameObject);
        }
    }

    public void RefreshSortWeaponListData()
    {

    }

    /// <summary>
    /// Places a weapon into one of the four heritage or smelt slots. It shows the weapon's icon,
    /// sets the frame sprite to EquipEvo - 1 (so evo 1 uses sprite 0), hides the add sign, fills
    /// the skill slots and recomputes the cost. The TypeReBuild case does nothing.
    /// </summary>
    public void HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType type, PersonalEquip pe)
    {
        if (pe == null)
        {
            GameDebug.LogError("HandleAddWeapon  PersonalEquip is null");
            return;
        }
        PerEquip_config perCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
        PerEquipColorInfo_config peColorInfo = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(perCfg.EquipEvo);
        switch (type)
        {
            case ExclusiveWeaponItem.ItemHandleType.TypeReBuild:
                {

                }
                break;
            // The cost is recomputed after the slot field is stored, so SetSmeltCostInfo sees both
            // the new target and any earlier source.
            case ExclusiveWeaponItem.ItemHandleType.TypeSmeltTo:
                {
                    curSmeltToPE = pe;
                    ContainerSys.TexContainer.single.SetSprite(perCfg.Icon, mSmeltObjects.img_to_Icon);
                    mSmeltObjects.obj_to_fram.GetComponent<UUISpriteSelector>().SetIndex(perCfg.EquipEvo - 1);
                    mSmeltObjects.obj_to_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 255);
                    mSmeltObjects.img_to_Icon.gameObject.SetActive(true);
                    mSmeltObjects.img_to_add.gameObject.SetActive(false);
                    SetPersonalEquipSkillSolts(curSmeltToPE, mSmeltObjects.toSkillList);
                    SetSmeltCostInfo();
                    mSmeltObjects.trSkillTo.gameObject.SetActive(true);
                }
                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeSmeltFrom:
                {
                    curSmeltFromPE = pe;
                    ContainerSys.TexContainer.single.SetSprite(perCfg.Icon, mSmeltObjects.img_from_Icon);
                    mSmeltObjects.obj_from_fram.GetComponent<UUISpriteSelector>().SetIndex(perCfg.EquipEvo - 1);
                    mSmeltObjects.obj_from_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 255);
                    mSmeltObjects.img_from_Icon.gameObject.SetActive(true);
                    mSmeltObjects.img_from_add.gameObject.SetActive(false);
                    SetPersonalEquipSkillSolts(curSmeltFromPE, mSmeltObjects.fromSkillList);
                    SetSmeltCostInfo();
                    mSmeltObjects.trSkillFrom.gameObject.SetActive(true);
                }
                break;
            case ExclusiveWeaponItem.ItemHandleType.TypeInheritageTo:
                {
                    curHeritageToPE = pe;
                    ContainerSys.TexContainer.single.SetSprite(perCfg.Icon, mHeritageObjects.img_to_Icon);
                    mHeritageObjects.obj_to_fram.GetComponent<UUISpriteSelector>().SetIndex(perCfg.EquipEvo - 1);
                    mHeritageObjects.obj_to_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 255);
                    mHeritageObjects.img_to_Icon.gameObject.SetActive(true);
                    mHeritageObjects.img_to_add.gameObject.SetActive(false);
                    SetPersonalEquipSkillSolts(curHeritageToPE, mHeritageObjects.toSkillList);
                    SetHeritageCostInfo();
                    mHeritageObjects.trSkillTo.gameObject.SetActive(true);
                }
                break;
            // The heritage cases mirror the smelt ones but write the heritage fields and call
            // SetHeritageCostInfo, which reads the price from the target weapon only.
            case ExclusiveWeaponItem.ItemHandleType.TypeInheritageFrom:
                {
                    curHeritageFromPE = pe;
                    ContainerSys.TexContainer.single.SetSprite(perCfg.Icon, mHeritageObjects.img_from_Icon);
                    mHeritageObjects.obj_from_fram.GetComponent<UUISpriteSelector>().SetIndex(perCfg.EquipEvo - 1);
                    mHeritageObjects.obj_from_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 255);
                    mHeritageObjects.img_from_Icon.gameObject.SetActive(true);
                    mHeritageObjects.img_from_add.gameObject.SetActive(false);
                    SetPersonalEquipSkillSolts(curHeritageFromPE, mHeritageObjects.fromSkillList);
                    SetHeritageCostInfo();
                    mHeritageObjects.trSkillFrom.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Creates one forge entry per GemMake_config row, in config list order, and fills it by
    /// GemMakeID. A second pass then tags the forge button of the entry whose forgeId is 3 with the
    /// tutorial tag "doForgeItem1".
    /// </summary>
    public void InitEquipForgeRightData() //初始化锻造视图数据
    {
        ArrayList configList = ConfigMgr.getInstance().getList<GemMake_config>();
        for (int i = 0; i < configList.Count; i++)
        {
            GameObject doForgeObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("SmithyEquipForgeItem"));
            doForgeObj.transform.SetParent(mEquipForgeObjects.gridForgeListContent.transform);
            doForgeObj.name = "doForgeItem" + i;
            doForgeObj.transform.localScale = Vector3.one;
            doForgeObj.transform.localPosition = Vector3.zero;
            SmithyEquipForgeItem item = doForgeObj.transform.GetComponent<SmithyEquipForgeItem>();
            GemMake_config gmCfg = (GemMake_config)configList[i];
            item.FillData(gmCfg.GemMakeID);
 
        }

        // This runs as a separate pass over all children after they are created, so it also sees
        // any entries left under the grid before this call. RefreshEquipListForgeBag destroys
        // those first.
        foreach (Transform tran in mEquipForgeObjects.gridForgeListContent.transform)
        {

            SmithyEquipForgeItem item = tran.GetComponent<SmithyEquipForgeItem>();
            if (item.forgeId == 3)
            {
                Transform Forgebtn = tran.transform.Find("BtnForge");
                TutorialTag TTag = Forgebtn.gameObject.AddComponent<TutorialTag>();
                if (TTag != null)
                {
                    TTag.SetTag("doForgeItem1", null);
                }

            }
        }
    }

    /// <summary>
    /// Builds the forge bag from the account's bag list, which is sorted in place. Slots number
    /// max(count + 12, 30), but items with no Gem_config or with GainType 0 are skipped without a
    /// slot. With 40 items, 3 of them skipped, 52 indices produce 49 slots, and names keep the
    /// original index.
    /// </summary>
    public void InitEquipForgeBagData() //初始化装备锻造背包信息
    {
        List<UnitEquipItem> ueList = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
        ueList.Sort(new Comparison<UnitEquipItem>(CommonFun.SortUnitEquipItem));
        int initCapacity = ueList.Count;
        int maxCapacity = initCapacity + 12;
        if (maxCapacity < 30)
        {
            maxCapacity = 30;
        }
        for (int i = 0; i < maxCapacity; i++)
        {
            GameObject eqipObject = null;
            if (i < initCapacity)
            {
                UnitEquipItem ue = ueList[i];
                Gem_config gConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(ue.ConfigId);
                if (gConfig == null)
                {
                    continue;
                }
                if (gConfig.GainType == 0)//过滤无法合成的装备
                {
                    continue;
                }
                eqipObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("SmithyForgeBagFillSlot"));
                eqipObject.transform.SetParent(mEquipForgeObjects.gridBagContent.transform);
                eqipObject.transform.localPosition = Vector3.zero;
                eqipObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                eqipObject.name = "forgeItem" + i;
                SmithyForgeBagFillSlot fillSlot = eqipObject.GetComponent<SmithyForgeBagFillSlot>();
                fillSlot.FillData(ue);
            }
            else
            {
                eqipObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("SmithyForgeBagEmptySlot"));
                eqipObject.transform.SetParent(mEquipForgeObjects.gridBagContent.transform);
                eqipObject.name = "forgeItem" + i;
                eqipObject.transform.localPosition = Vector3.zero;
                eqipObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            }
        }
        // Uses the same six-per-row, 90-unit sizing as the rebuild bag. The button state is
        // refreshed afterwards because the selection may have changed while the bag was rebuilt.
        int fitWidth = Mathf.CeilToInt(maxCapacity / 6) - 1;
        mEquipForgeObjects.gridBagContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fitWidth * 90);
        mEquipForgeObjects.gridBagContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        RefreshResolveBtnState();
    }

    /// <summary>
    /// Empties the grid with DestroyImmediate, for the same childCount reason as
    /// ClearOldWeaponItemList, before refilling it.
    /// </summary>
    public void RefreshEquipForgeBag()
    {
        if (mEquipForgeObjects.gridBagContent == null)
        {
            return;
        }
        while (mEquipForgeObjects.gridBagContent.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(mEquipForgeObjects.gridBagContent.transform.GetChild(0).gameObject);
        }
        InitEquipForgeBagData();//初始化背包数据
    }

    /// <summary>
    /// Shows details for the last entry of selectedEquipForgeList, which is the latest click when
    /// selections come from RefreshSelectedEquipForgeForReSolve. With nothing selected it hides the
    /// detail view.
    /// </summary>
    public void FillEquipForgeRightInfo()
    {
        if (selectedEquipForgeList.Count <= 0)
        {
            mEquipForgeObjects.obj_selecteditem_equip.gameObject.SetActive(false);
            return;
        }
        UnitEquipItem ues = selectedEquipForgeList[selectedEquipForgeList.Count - 1];
        mEquipForgeObjects.obj_selecteditem_equip.SetEquipItemInfo(DynamicSlot.ESlotType.EquipItemInfo, ues.ConfigId, 1, ues.UnioId);
        mEquipForgeObjects.obj_selecteditem_equip.SetShowAutonState(false);
        mEquipForgeObjects.obj_selecteditem_equip.gameObject.SetActive(true);
    }


    /// <summary>
    /// Replaces the selection with every bag item whose GemEvo equals the given quality. The slot
    /// list is left empty, so no slot highlight colors change. It then refreshes the button, money
    /// and detail views, updates the filter button sprite and closes the quality tabs.
    /// </summary>
    public void SetEquipForgeQualityTabToggleType(int type) //品质类型分类筛选数据显示
    {
        //清除选中的数据
        selectedEquipForgeList.Clear();
        selectedEquipForgeSlotList.Clear();
        foreach (UnitEquipItem ue in Info.jNewUnitEquipItem.UnitEquipItemsInBag)
        {
            Gem_config gConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(ue.ConfigId);
            if (gConfig.GemEvo == type)
            {
                selectedEquipForgeList.Add(ue);
            }

        }
        RefreshResolveBtnState();
        RefreshEquipForgeReSolveGetMoney();
        FillEquipForgeRightInfo();
        SetEquipForgeQualityBtnState(type);
        mEquipForgeObjects.trObjTabs.gameObject.SetActive(false);
    }

    public void SetEquipForgeQualityBtnState(int type)
    {
        mEquipForgeObjects.BtnSelectQuality.GetComponentInChildren<UUISpriteSelector>().SetIndex(type - 1);
    }


    /// <summary>
    /// Destroys every entry in the forge list and recreates them from config. Both passes in
    /// InitEquipForgeRightData then see only fresh entries.
    /// </summary>
    public void RefreshEquipListForgeBag()
    {
        while (mEquipForgeObjects.gridForgeListContent.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(mEquipForgeObjects.gridForgeListContent.transform.GetChild(0).gameObject);
        }
        InitEquipForgeRightData();
    }

    /// <summary>
    /// Toggles an item by UnioId: if selected, it and its slot are removed; otherwise both are
    /// added. The newest remaining slot turns green and the others white. After clicking A then B,
    /// B is green; clicking B again removes it and A turns green. The removed slot is not recolored
    /// here.
    /// </summary>
    public void RefreshSelectedEquipForgeForReSolve(UnitEquipItem ueItem, SmithyForgeBagFillSlot slot)
    {

        bool containsItem = false;
        for (int i = 0; i < selectedEquipForgeList.Count; i++)
        {
            if (ueItem.UnioId == selectedEquipForgeList[i].UnioId)
            {
                containsItem = true;
                selectedEquipForgeList.Remove(selectedEquipForgeList[i]);
                selectedEquipForgeSlotList.Remove(slot);
                break;
            }
        }
        if (!containsItem)
        {
            selectedEquipForgeList.Add(ueItem);
            selectedEquipForgeSlotList.Add(slot);
        }

        RefreshResolveBtnState();
        RefreshEquipForgeReSolveGetMoney();

        if (selectedEquipForgeSlotList != null && selectedEquipForgeSlotList.Count > 0)
        {
            selectedEquipForgeSlotList[selectedEquipForgeSlotList.Count - 1].SetSelectImagColor(Color.green);//最近点击的选中属性改变成绿色
        }

        for (int i = 0; i < selectedEquipForgeSlotList.Count - 1; i++)
        {
            selectedEquipForgeSlotList[i].SetSelectImagColor(Color.white);
        }
            FillEquipForgeRightInfo();
    }

    /// <summary>
    /// With an empty selection the resolve button is disabled and given a grey material. A
    /// non-empty selection removes the material so the button keeps its normal look.
    /// </summary>
    public void RefreshResolveBtnState()
    {
        if (selectedEquipForgeList == null || selectedEquipForgeList.Count <= 0)
        {
            mEquipForgeObjects.BtnReSolve.interactable = false;
            mEquipForgeObjects.BtnReSolve.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
        }
        else
        {
            mEquipForgeObjects.BtnReSolve.interactable = true;
            mEquipForgeObjects.BtnReSolve.GetComponent<Image>().material = null;
        }


    }

    /// <summary>
    /// Empties both selection lists, then refreshes the money, button and detail views so none of
    /// them keep showing the old selection.
    /// </summary>
    public void ClearSelectedEquipForgeForReSolve()
    {
        if (selectedEquipForgeList != null)
        {
            selectedEquipForgeList.Clear();
            selectedEquipForgeSlotList.Clear();
            RefreshEquipForgeReSolveGetMoney();
            RefreshResolveBtnState();
            FillEquipForgeRightInfo();
        }

    }

    /// <summary>
    /// The obtainable-money display is hidden on every call, whatever the current selection.
    /// </summary>
    public void RefreshEquipForgeReSolveGetMoney()
    {
        mEquipForgeObjects.GetMoney.gameObject.SetActive(false);
    }



    /// <summary>
    /// Switches tabs from an int sent by the tab toggle. Any open preview closes first. Only
    /// heritage and smelt get ShowHelp as the frame's help callback; the other tabs pass null.
    /// </summary>
    public void OnClickTabToggle(int type)
    {
        TabToggleType tabType = (TabToggleType)type;
        curTabType = tabType;
        HideEffectPanel();
        SetTabToggleType(tabType);
        if (tabType == TabToggleType.TypeHeritage||tabType == TabToggleType.TypeSmelt)
        {
            SetCommonFrameInfo(STR.Get("UI0248"), "Dynamic_MainBg_Hero", ShowHelp, true, true);
        }
        else
        {
            SetCommonFrameInfo(STR.Get("UI0248"), "Dynamic_MainBg_Hero", null, true, true);
        }
    }

    /// <summary>
    /// Records only the chosen currency. The price labels and toggle state are set elsewhere, in
    /// SetRebuildWeaponCostInfo.
    /// </summary>
    public void OnClickReBuildCostToggle(int type)
    {
        curConsumeType = (ConsumeType)type;
    }
    public void OnClickRebuildBtnBag()
    {
        PageAllItemBag page = (PageAllItemBag)PageMgr.Add("PopupAllItemBag");
        page.InitData(PageAllItemBag.EBagTabType.eExclusiveWeapon);
    }


    /// <summary>
    /// Sends the save request for the current weapon and re-enables the rebuild button at once. The
    /// pending flag and the old/new pair are cleared only when UpdateBuildPersonalEquipConfirm_ACK
    /// arrives.
    /// </summary>
    public void OnClickRebuildSave()
    {
        if (curPersonalEquip == null)
        {
            return;
        }
        JNetClient.Obj.BuildPersonalEquipConfirm_REQ(curPersonalEquip.Id, true);
        mReBuildObjects.btnReBuild.interactable = true;
    }

    /// <summary>
    /// Acts only during a pending preview with both weapons known. It restores the old weapon
    /// locally, without sending a request, clears the pair and flag, repaints and closes the
    /// preview.
    /// </summary>
    public void OnClickRebuildCancel()
    {
        if (isNeedSaveRebuildWeaponShow == false)
        {
            return;
        }
        if (rebuildNewPe == null || rebuildOldPe == null)
        {
            GameDebug.Log("OnClickRebuildCancel  pe is null");
            return;
        }
        curPersonalEquip = rebuildOldPe;
        rebuildNewPe = null;
        rebuildOldPe = null;
        isNeedSaveRebuildWeaponShow = false;
        FillCurPersonWeaponInfo();
        mReBuildObjects.btnReBuild.interactable = true;
        HideEffectPanel();
    }

    /// <summary>
    /// Ignored while a preview waits for a decision. If gold is short, a message box offers a
    /// command that ExcutePersonalFromCmd answers by switching to the diamond toggle. If diamonds
    /// are short, a system message is shown. An unknown cost type is logged and the request is
    /// still sent.
    /// </summary>
    public void OnClickRebuild()
    {
        if (isNeedSaveRebuildWeaponShow == true)
        {
            return;
        }
        if (curPersonalEquip == null)
        {
            GameDebug.LogError("OnClickRebuild   curPersonalEquip is null");
            return;
        }
        switch (curConsumeType)
        {
            case ConsumeType.ConsumeGold:
                {
                    if (Info.jAccountInfo.ExclusiveGold < curGoldCostNeed)
                    {
                        PageMsgBox msgBox = (PageMsgBox)PageMgr.Add("MsgBox");
                        msgBox.SetTitle("UI0116");
                        msgBox.SetText(STR.Get("UI24231"));
                        msgBox.SetBtnYes("UI21327", "personalweapon_rebuild_consumegold_less_yes");
                        msgBox.SetBtnNo("UI0118", "close_page");
                        return;
                    }
                }
                break;
            case ConsumeType.ConsumeDiamond:
                {
                    if (Info.jAccountInfo.m_nCubic < curDymandCostNeed)
                    {
                        PageMgr.AddSystemMessage("UI0179");
                        return;
                    }
                }
                break;
            default:
                GameDebug.LogError("OnClickRebuild   curConsumeType value is error");
                break;
        }

        JNetClient.Obj.BuildPersonalWeapon_REQ(curPersonalEquip.Id, (int)curConsumeType);
    }

    /// <summary>
    /// Checks run in order: source chosen, target chosen, then DragonCoin balance against
    /// curHeritageCost. Passing all three opens a confirmation box, and the request itself is sent
    /// from ExcutePersonalFromCmd on "personalweapon_heritage_yes".
    /// </summary>
    public void OnClickHeritage()
    {
            if (curHeritageFromPE == null)
            {
                PageMgr.AddSystemMessage(STR.Get("UI24232"));
                return;
            }
            if (curHeritageToPE == null)
            {
                PageMgr.AddSystemMessage(STR.Get("UI24233"));
                return;
            }
            if (Info.jAccountInfo.m_nDragonCoin < curHeritageCost)
            {
                PageMgr.AddSystemMessage("UI24254");
                return;
            }
            PageMsgBox msgBox = (PageMsgBox)PageMgr.Add("MsgBox");
            msgBox.SetTitle("UI0116");
            msgBox.SetText(STR.Get("UI24234"));
            msgBox.SetBtnYes("UI21327", "personalweapon_heritage_yes");
            msgBox.SetBtnNo("UI0118", "close_page");

    }

    /// <summary>
    /// Checks the target before the source, the reverse of heritage. The balance is read for the
    /// currency type parsed from config. The request waits for the "personalweapon_smelt_yes"
    /// command.
    /// </summary>
    public void OnClickSmelt()
    {
        if (curSmeltToPE == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24235"));
            return;
        }
        if (curSmeltFromPE == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24236"));
            return;
        }
        if (Info.jAccountInfo.GetMoneyVal((EMoneyType)curSmeltCostType) < curSmeltCost)
        {
            PageMgr.AddSystemMessage("UI0046"); //提示钱不足
            return;
        }

        PageMsgBox msgBox = (PageMsgBox)PageMgr.Add("MsgBox");
        msgBox.SetTitle("UI0116");
        msgBox.SetText(STR.Get("UI24237"));
        msgBox.SetBtnYes("UI21327", "personalweapon_smelt_yes");
        msgBox.SetBtnNo("UI0118", "close_page");
    }

    /// <summary>
    /// Opens the picker aimed at the heritage source slot. It relies on PageMgr.Add having set
    /// PopupExclusiveWeaponSelectPanel.obj. When a target is chosen, that target is excluded from
    /// the picker so one weapon cannot fill both sides; otherwise peNotShowList is not cleared
    /// here.
    /// </summary>
    public void OnClickInheritageFromAdd()
    {
        GameDebug.Log("OnClickInheritageFromAdd");
        PageMgr.Add("PopupExclusiveWeaponSelectPanel");
        PopupExclusiveWeaponSelectPanel.obj.curTargetSlotType = ExclusiveWeaponItem.ItemHandleType.TypeInheritageFrom;

        if (curHeritageToPE != null)
        {
            PopupExclusiveWeaponSelectPanel.obj.peNotShowList.Clear();
            PopupExclusiveWeaponSelectPanel.obj.AddNotShowPersonalEquipList(curHeritageToPE);
        }

        PopupExclusiveWeaponSelectPanel.obj.ShowWeaponSelectPanel();
    }

    /// <summary>
    /// Mirror of the source picker: it aims at the target slot and excludes the chosen source, if
    /// any.
    /// </summary>
    public void OnClickInheritageToAdd()
    {
        GameDebug.Log("OnClickInheritageToAdd");
        PageMgr.Add("PopupExclusiveWeaponSelectPanel");
        PopupExclusiveWeaponSelectPanel.obj.curTargetSlotType = ExclusiveWeaponItem.ItemHandleType.TypeInheritageTo;
        if (curHeritageFromPE != null)
        {
            PopupExclusiveWeaponSelectPanel.obj.peNotShowList.Clear();
            PopupExclusiveWeaponSelectPanel.obj.AddNotShowPersonalEquipList(curHeritageFromPE);
        }
        PopupExclusiveWeaponSelectPanel.obj.ShowWeaponSelectPanel();
    }

    /// <summary>
    /// Smelt source picker; it excludes the current smelt target so the same weapon cannot be
    /// chosen twice.
    /// </summary>
    public void OnClickSmeltFromAdd()
    {
        GameDebug.Log("OnClickSmeltFromAdd");
        PageMgr.Add("PopupExclusiveWeaponSelectPanel");
        PopupExclusiveWeaponSelectPanel.obj.curTargetSlotType = ExclusiveWeaponItem.ItemHandleType.TypeSmeltFrom;
        if (curSmeltToPE != null)
        {
            PopupExclusiveWeaponSelectPanel.obj.peNotShowList.Clear();
            PopupExclusiveWeaponSelectPanel.obj.AddNotShowPersonalEquipList(curSmeltToPE);
        }
        PopupExclusiveWeaponSelectPanel.obj.ShowWeaponSelectPanel();
    }

    /// <summary>
    /// Smelt target picker; it excludes the current smelt source.
    /// </summary>
    public void OnClickSmeltToAdd()
    {
        GameDebug.Log("OnClickSmeltToAdd");
        PageMgr.Add("PopupExclusiveWeaponSelectPanel");
        PopupExclusiveWeaponSelectPanel.obj.curTargetSlotType = ExclusiveWeaponItem.ItemHandleType.TypeSmeltTo;
        if (curSmeltFromPE != null)
        {
            PopupExclusiveWeaponSelectPanel.obj.peNotShowList.Clear();
            PopupExclusiveWeaponSelectPanel.obj.AddNotShowPersonalEquipList(curSmeltFromPE);
        }
        PopupExclusiveWeaponSelectPanel.obj.ShowWeaponSelectPanel();
    }

    /// <summary>
    /// Updates the selection from a weapon id. The slot is found by equipUid and the weapon data
    /// from the exclusive bag. The previous slot is deselected before the new one is highlighted,
    /// and the rebuild view repaints only while that tab is active.
    /// </summary>
    public void OnClickWeaponItem(long weaponLongUID)
    {
        lastSelectWeaponItem = curSelectWeaponItem;
        curSelectWeaponItem = weaponItemList.Find(o => { return o.GetComponent<ExclusiveWeaponItem>().equipUid == weaponLongUID; });
        curPersonalEquip = Info.jAccountInfo.m_jExclusiveBag.FindEquip(weaponLongUID);
        if (lastSelectWeaponItem != null)
        {
            lastSelectWeaponItem.GetComponent<ExclusiveWeaponItem>().SetSelect(false);
        }
        if (curSelectWeaponItem != null)
        {
            curSelectWeaponItem.GetComponent<ExclusiveWeaponItem>().SetSelect(true);
        }


        if (curTabType == TabToggleType.TypeReBuild)
        {
            FillCurPersonWeaponInfo();
        }
    }

    /// <summary>
    /// Sends one recycle request carrying the UnioId of every selected item. The bag refresh
    /// depends on the server's reply handling.
    /// </summary>
    public void OnClickEquipForgeResolve()
    {
        if (selectedEquipForgeList == null || selectedEquipForgeList.Count <= 0)
        {
            return;
        }
        List<long> ueItems = new List<long>();
        foreach (UnitEquipItem ue in selectedEquipForgeList)
        {
            ueItems.Add(ue.UnioId);
        }
      
        JNetClient.Obj.RequestGemRecycle(ueItems);
    }

    public void OnClickEquipForgeOneKeyResolve()
    {
        PageMgr.Add("PopupEquipForgeFastResolve");
    }

    public void OnClickEquipForgeSelectQuality()
    {

    }

    /// <summary>
    /// Recolors the tab labels first, then activates exactly one of the four panels. Opening
    /// heritage or smelt nulls both selections before drawing, so those tabs always start empty.
    /// Opening rebuild drops any pending preview without a cancel.
    /// </summary>
    public void SetTabToggleType(TabToggleType type)
    {
        SetTabNameColorInfo();
        switch (type)
        {
            case TabToggleType.TypeForge:
                EquipForge.gameObject.SetActive(true);
                Rebuild.gameObject.SetActive(false);
                Heritage.gameObject.SetActive(false);
                Smelt.gameObject.SetActive(false);
                ShowEquipForgePanel();
                break;
            case TabToggleType.TypeReBuild:
                isNeedSaveRebuildWeaponShow = false;
                Rebuild.gameObject.SetActive(true);
                Heritage.gameObject.SetActive(false);
                Smelt.gameObject.SetActive(false);
                EquipForge.gameObject.SetActive(false);
                ShowReBuildPanel();
                break;
            case TabToggleType.TypeHeritage:
                Rebuild.gameObject.SetActive(false);
                Heritage.gameObject.SetActive(true);
                Smelt.gameObject.SetActive(false);
                EquipForge.gameObject.SetActive(false);
                curHeritageFromPE = null;
                curHeritageToPE = null;
                ShowHeritagePanel();
                break;
            case TabToggleType.TypeSmelt:
                Rebuild.gameObject.SetActive(false);
                Heritage.gameObject.SetActive(false);
                Smelt.gameObject.SetActive(true);
                EquipForge.gameObject.SetActive(false);
                curSmeltFromPE = null;
                curSmeltToPE = null;
                ShowSmeltPanel();
                break;
            default:
                break;
        }
    }

    void SetTabNameColorInfo()
    {
        SetTabNameColor(this.toggleForge);
        SetTabNameColor(this.toggleReBuild);
        SetTabNameColor(this.toggleHeritage);
        SetTabNameColor(this.toggleSmelt);
    }

    /// <summary>
    /// The label color follows the toggle's isOn through Info.ToggleTextColor, so it must run after
    /// the toggle group has changed state.
    /// </summary>
    void SetTabNameColor(Toggle toggle)
    {
        toggle.GetComponentInChildren<Text>().color = Info.ToggleTextColor(toggle.isOn);
    }

    /// <summary>
    /// Full forge refresh, including the recipe list. ShowEquipForgePanelExceptForgeList skips the
    /// recipe list and is used after a forge reply, so the recipe entries are not recreated.
    /// </summary>
    public void ShowEquipForgePanel()
    {
        RefreshEquipForgeBag();
        RefreshEquipListForgeBag();
        ClearSelectedEquipForgeForReSolve();
        RefreshEquipForgeReSolveGetMoney();
        FillEquipForgeRightInfo();
        mEquipForgeObjects.OwnMoney.gameObject.SetActive(false);
    }
    public void ShowEquipForgePanelExceptForgeList()
    {
        RefreshEquipForgeBag();
        ClearSelectedEquipForgeForReSolve();
        RefreshEquipForgeReSolveGetMoney();
        FillEquipForgeRightInfo();
        mEquipForgeObjects.OwnMoney.gameObject.SetActive(false);
    }
    /// <summary>
    /// Rebuilds the bag and default selection before painting, so the view shows peList[0] when the
    /// bag has weapons.
    /// </summary>
    public void ShowReBuildPanel()
    {
        RefreshWeaponItemList();
        isNeedSaveRebuildWeaponShow = false;
        FillCurPersonWeaponInfo();

    }

    /// <summary>
    /// Paints the rebuild header. A null weapon gives the empty-state text with every detail
    /// hidden. Otherwise the pending flag decides the controls: rebuild button and cost tab when it
    /// is false; save, cancel and the new marker when it is true. The level text stays hidden, and
    /// the scores come from Info.Dict with a second argument of 0.
    /// </summary>
    public void FillCurPersonWeaponInfoBase()
    {
        if (curPersonalEquip == null)
        {
            mReBuildObjects.txt_empty_desc.text = STR.Get("UI24230");
            mReBuildObjects.txt_empty_desc.gameObject.SetActive(true);
            mReBuildObjects.trMainWeapon.gameObject.SetActive(false);
            mReBuildObjects.trAtts.gameObject.SetActive(false);
            mReBuildObjects.trSkills.gameObject.SetActive(false);
            mReBuildObjects.btnReBuild.gameObject.SetActive(false);
            mReBuildObjects.TrCostTap.gameObject.SetActive(false);
            mReBuildObjects.trQualityFrame.gameObject.SetActive(false);
            mReBuildObjects.trDescTitle.gameObject.SetActive(false);
            mReBuildObjects.btnReBuildSave.gameObject.SetActive(false);
            mReBuildObjects.btnReBuildCancel.gameObject.SetActive(false);
            mReBuildObjects.img_is_new.gameObject.SetActive(false);
            GameDebug.Log("curPersonalEquip is null");
            return;
        }
        mReBuildObjects.txt_empty_desc.gameObject.SetActive(false);
        mReBuildObjects.trMainWeapon.gameObject.SetActive(true);
        mReBuildObjects.trAtts.gameObject.SetActive(true);
        mReBuildObjects.trSkills.gameObject.SetActive(true);
        mReBuildObjects.btnReBuild.gameObject.SetActive(!isNeedSaveRebuildWeaponShow);
        mReBuildObjects.btnReBuild.interactable = !isNeedSaveRebuildWeaponShow;
        mReBuildObjects.TrCostTap.gameObject.SetActive(!isNeedSaveRebuildWeaponShow);
        mReBuildObjects.trQualityFrame.gameObject.SetActive(true);
        mReBuildObjects.trDescTitle.gameObject.SetActive(true);
        mReBuildObjects.btnReBuildSave.gameObject.SetActive(isNeedSaveRebuildWeaponShow);
        mReBuildObjects.btnReBuildCancel.gameObject.SetActive(isNeedSaveRebuildWeaponShow);
        mReBuildObjects.img_is_new.gameObject.SetActive(isNeedSaveRebuildWeaponShow);

        PerEquip_config peCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(curPersonalEquip.EquipID);
        PerEquipColorInfo_config peClrCfg = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(peCfg.EquipEvo);
        Unit_config uCfg = ConfigMgr.getInstance().getByEntry<Unit_config>(peCfg.UnitID);

        mReBuildObjects.imgQualityFrame.GetComponent<UUISpriteSelector>().SetIndex(peCfg.EquipEvo-1);
        ContainerSys.TexContainer.single.SetSprite(peCfg.Icon, mReBuildObjects.imgIcon);
        mReBuildObjects.txtLv.gameObject.SetActive(false);
        mReBuildObjects.txtName.text = STR.Get(peCfg.Name);
        mReBuildObjects.txtForWhoDsc.text = STR.Get("UI21962");
        mReBuildObjects.txtForWhoValue.text = STR.Get(uCfg.Prefixes);
        mReBuildObjects.txtPowerDsc.text = STR.Get("UI24212");
        int attrScore = Info.Dict.GetUnitPersonalEquipAttrsScore(curPersonalEquip,0);
        mReBuildObjects.txtPowerValue.text = attrScore.ToString();
        mReBuildObjects.txtSkillPowerDsc.text = STR.Get("UI0109");
        int skillScore = Info.Dict.GetUnitPersonalEquipSkillScore(curPersonalEquip,0);
        mReBuildObjects.txtSkillPowerValue.text = skillScore.ToString();

        // The owned-money box always shows ExclusiveGold, even when diamonds are the chosen
        // currency.
        mReBuildObjects.OwnMoney.transform.Find("txt_money").GetComponent<Text>().text = Info.jAccountInfo.ExclusiveGold.ToString();
        mReBuildObjects.OwnMoney.transform.Find("txt_spend_title").GetComponent<Text>().text = STR.Get("UI21562");

    }

    /// <summary>
    /// Standard repaint: header, no up/down markers, attributes without comparison, skills, then
    /// prices.
    /// </summary>
    public void FillCurPersonWeaponInfo()
    {
        FillCurPersonWeaponInfoBase();
        mReBuildObjects.img_is_score_down.gameObject.SetActive(false);
        mReBuildObjects.img_is_score_up.gameObject.SetActive(false);
        SetCurPersonWeaponAttrs(curPersonalEquip, mReBuildObjects.attsTextList, true, null);
        SetPersonalEquipSkillSolts(curPersonalEquip, mReBuildObjects.skillObjList);
        SetRebuildWeaponCostInfo();
    }

    /// <summary>
    /// Used while a preview is pending. It repaints the header, attributes compared with comparePe,
    /// and skills, but not prices. A null comparePe falls back to the standard repaint, and a null
    /// current weapon does nothing.
    /// </summary>
    public void FillCurPersonWeaponInfoWithCompare(PersonalEquip comparePe)
    {
        if (curPersonalEquip == null)
        {
            return;
        }
        if (comparePe == null)
        {
            FillCurPersonWeaponInfo();
        }
        else
        {
            FillCurPersonWeaponInfoBase();
            SetCurPersonWeaponAttrs(curPersonalEquip, mReBuildObjects.attsTextList, true, comparePe);
            SetPersonalEquipSkillSolts(curPersonalEquip, mReBuildObjects.skillObjList);
        }
    }

    /// <summary>
    /// Syncs the currency toggles to curConsumeType, then reads the weapon's RecastConsume and
    /// RecastGold, each a '|'-separated integer list, into the two price fields and their labels.
    /// </summary>
    public void SetRebuildWeaponCostInfo()
    {
        if (curPersonalEquip == null)
        {
            return;
        }

        switch (curConsumeType)
        {

            case ConsumeType.ConsumeGold:
                mReBuildObjects.togGold.isOn = true;
                break;
            case ConsumeType.ConsumeDiamond:
                mReBuildObjects.togDiamond.isOn = true;
                break;
            default:
                break;
        }


        PerEquip_config peCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(curPersonalEquip.EquipID);
        string consumeStr = peCfg.RecastConsume;
        string consumeGstr = peCfg.RecastGold;
        List<int> diamondConsumeList = StrParser.ParseDecIntListEx(consumeStr, -1, '|');
        List<int> goldConsumeList = StrParser.ParseDecIntListEx(consumeGstr, -1, '|');

        curDymandCostNeed = goldConsumeList[1];
        curGoldCostNeed = diamondConsumeList[2];

        mReBuildObjects.txtGoldCost.text = curGoldCostNeed.ToString();
        mReBuildObjects.txtDiamondCost.text = curDymandCostNeed.ToString();

    }


    /// <summary>
    /// Row i shows attribute i's name and "+value"; rows past the attribute count are hidden. A
    /// weapon with three attributes shows rows 0 to 2 and hides rows 3 and 4. When comparing,
    /// comparePe.Attrs is read at the same index, so it needs at least as many attributes as pe.
    /// </summary>
    public void SetCurPersonWeaponAttrs(PersonalEquip pe, List<Text> txts, bool isShowAttrBar = false, PersonalEquip comparePe = null)
    {
        if (pe == null)
        {
            return;
        }
        int peAttrsNum = pe.Attrs.Count;
        for (int i = 0; i < txts.Count; i++)
        {
            if (i < peAttrsNum)
            {
                txts[i].text = STR.Get(ConfigMgrHelper.GetPersonalEquipAbilityName((LJAttrTypeEnum)pe.Attrs[i].id)) + "+" + pe.Attrs[i].value;
                if (isShowAttrBar)
                {
                    if (comparePe == null)
                    {

                        AddPersonalAttrBarInfo(pe, txts[i], pe.Attrs[i]);
                    }
                    else
                    {
                        AddPersonalAttrBarInfo(pe, txts[i], pe.Attrs[i], comparePe.Attrs[i]);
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
    /// Draws a range bar after an attribute row. PageMgr.ClearScroll runs on the row first, even on
    /// early returns. AddStatMin and AddStatMax are '_'-separated entries of '|'-separated ints,
    /// where field 0 is the attribute id and field 2 the bound.
    /// </summary>
    public void AddPersonalAttrBarInfo(PersonalEquip pe, Text attrText, PersonalEquipAttr curPersonalAttr, PersonalEquipAttr oldPersonaAttr = null)
    {
        PageMgr.ClearScroll(attrText.transform);
        if (pe == null)
        {
            return;
        }
        int peAttrsNum = pe.Attrs.Count;
        PerEquip_config peCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
        if (peCfg == null)
        {
            return;
        }
        string mainStr = peCfg.AddStatMin;
        string minorStr = peCfg.AddStatMax;
        List<string> majorAttrList = StrParser.ParseDecStringListEx(mainStr, '_');
        List<string> minorAttrList = StrParser.ParseDecStringListEx(minorStr, '_');

        int curAttrMinVal = 0;//当前属性的最小值
        int curAttrMaxVal = 0;//当前属性的最大值
        foreach (string mStr in majorAttrList)
        {
            if (mStr.Equals(string.Empty))
            {
                continue;
            }
            List<int> tAttrList = StrParser.ParseDecIntListEx(mStr, -1, '|');
            if (curPersonalAttr.id == tAttrList[0])
            {
                curAttrMinVal = tAttrList[2];
                break;
            }
        }
        foreach (string mStr in minorAttrList)
        {
            if (mStr.Equals(string.Empty))
            {
                continue;
            }
            List<int> tAttrList = StrParser.ParseDecIntListEx(mStr, -1, '|');
            if (curPersonalAttr.id == tAttrList[0])
            {
                curAttrMaxVal = tAttrList[2];
                break;
            }
        }
        // With no matching entry both bounds stay 0 and are equal, so attributes without a defined
        // range get no bar.
        if (curAttrMaxVal == curAttrMinVal)
        {
            return;
        }

        GameObject barGameObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PersonalWeaponAtrrBarItem"));
        if (barGameObj == null)
        {
            return;
        }
        // The bar is anchored to the row's left middle and placed 160 units in, so it sits after
        // the attribute text.
        float xOffset = 160f;
        RectTransform rectTransform = barGameObj.GetComponent<RectTransform>();
        rectTransform.SetParent(attrText.transform);
        barGameObj.name = "AttrBar";
        rectTransform.anchorMax = new Vector2(0, 0.5f);
        rectTransform.anchorMin = new Vector2(0, 0.5f);
        rectTransform.pivot = new Vector2(0f, 0.5f);
        rectTransform.localPosition = Vector3.zero;
        rectTransform.anchoredPosition = new Vector2(xOffset, 0);
        rectTransform.localScale = Vector3.one;
        //赋值
        float perCent = (float)curPersonalAttr.value / (float)curAttrMaxVal;
        barGameObj.transform.GetComponent<PersonalWeaponAtrrBarItem>().SetBarInfo(perCent, curAttrMaxVal);

        if (oldPersonaAttr != null)
        {
            barGameObj.transform.GetComponent<PersonalWeaponAtrrBarItem>().SetAttChangeImgIsShow(true, curPersonalAttr.value > oldPersonaAttr.value);
        }
    }
    /// <summary>
    /// Splits the slots into three ranges. Below Skills.Count, a slot shows the skill's icon, a
    /// frame chosen by skill.value and a tooltip. Between that and MaxSkillCount, it shows an empty
    /// frame and loses its tooltip. Above, it is hidden. With 2 skills, max 4 and 8 slots: slots
    /// 0-1 are filled, 2-3 empty and 4-7 hidden.
    /// </summary>
    public void SetPersonalEquipSkillSolts(PersonalEquip pe, List<GameObject> soltList)
    {
        if (pe == null || soltList == null || soltList.Count <= 0)
        {
            return;
        }
        int skillsNum = pe.Skills.Count;
        byte maxSkillsNum = pe.MaxSkillCount;
        for (int i = 0; i < soltList.Count; i++)
        {
            if (i < skillsNum)
            {
                PersonalEquipSikll skill = pe.Skills[i];
                UnitSkill_config skillCfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skill.id);
                // A skill id with no config is logged and skipped, so that slot keeps whatever it
                // showed before.
                if (skillCfg == null)
                {
                    GameDebug.LogError("skill id" + skill.id + "can not found");
                    continue;
                }
                TooltipCreator tooltip = TooltipCreator.Add(soltList[i].gameObject);
                tooltip.SetPersonalEquipSkillTipInfo(soltList[i], TooltipCreator.ToolTipType.TypePersonalEquipSkill, skill, Tooltip.AttachDir.Right);
                CommonFun.SetPersonalSkillFrameSp(skill.value, soltList[i].transform.Find("boxbg").GetComponent<Image>(), false);
                Image icon = soltList[i].transform.Find("SkillIcon").GetComponent<Image>();
                ContainerSys.TexContainer.single.SetSprite(skillCfg.Icon, icon);
                icon.gameObject.SetActive(true);
                soltList[i].gameObject.SetActive(true);
            }
            else if (i >= skillsNum && i < maxSkillsNum)
            {
                soltList[i].transform.Find("SkillIcon").GetComponent<Image>().gameObject.SetActive(false);
                CommonFun.SetPersonalSkillFrameSp(-1, soltList[i].transform.Find("boxbg").GetComponent<Image>(), true);
                soltList[i].gameObject.SetActive(true);
                TooltipCreator tooltip = soltList[i].transform.GetComponent<TooltipCreator>();
                if (tooltip != null)
                {
                    GameObject.DestroyImmediate(tooltip);
                }
            }
            else
            {
                TooltipCreator tooltip = soltList[i].transform.GetComponent<TooltipCreator>();
                if (tooltip != null)
                {
                    GameObject.DestroyImmediate(tooltip);
                }
                soltList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws both heritage sides. A selected weapon goes through HandleAddWeapon. An empty side
    /// gets a frame color with zero alpha, a hidden icon and skills, and a visible add sign.
    /// </summary>
    public void ShowHeritagePanel()
    {
        if (curHeritageFromPE != null)
        {
            HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType.TypeInheritageFrom, curHeritageFromPE);
        }
        else
        {
            mHeritageObjects.obj_from_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
            mHeritageObjects.img_from_Icon.gameObject.SetActive(false);
            mHeritageObjects.img_from_add.gameObject.SetActive(true);
            mHeritageObjects.trSkillFrom.gameObject.SetActive(false);
        }
        if (curHeritageToPE != null)
        {
            HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType.TypeInheritageTo, curHeritageToPE);
        }
        else
        {
            mHeritageObjects.obj_to_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
            mHeritageObjects.img_to_Icon.gameObject.SetActive(false);
            mHeritageObjects.img_to_add.gameObject.SetActive(true);
            mHeritageObjects.trSkillTo.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same redraw for smelt. After a successful smelt the source side is empty and the target
    /// shows the result.
    /// </summary>
    public void ShowSmeltPanel()
    {
        if (curSmeltFromPE != null)
        {
            HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType.TypeSmeltFrom, curSmeltFromPE);
        }
        else
        {
            mSmeltObjects.obj_from_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
            mSmeltObjects.img_from_Icon.gameObject.SetActive(false);
            mSmeltObjects.img_from_add.gameObject.SetActive(true);
            mSmeltObjects.trSkillFrom.gameObject.SetActive(false);
        }
        if (curSmeltToPE != null)
        {
            HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType.TypeSmeltTo, curSmeltToPE);
        }
        else
        {
            mSmeltObjects.obj_to_fram.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
            mSmeltObjects.img_to_Icon.gameObject.SetActive(false);
            mSmeltObjects.img_to_add.gameObject.SetActive(true);
            mSmeltObjects.trSkillTo.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Shows a prompt until both sides are chosen, checking the target first. With both chosen, the
    /// price comes from the target's InheritConsume: index 0 is the type and index 1 the amount.
    /// Only the amount is displayed.
    /// </summary>
    public void SetHeritageCostInfo()
    {
        if (curHeritageToPE == null)
        {
            mHeritageObjects.txt_tip_desc.text = STR.Get("UI24238");
            mHeritageObjects.txt_tip_desc.gameObject.SetActive(true);
            mHeritageObjects.DimandObj.SetActive(false);
            return;
        }
        if (curHeritageFromPE == null)
        {
            mHeritageObjects.txt_tip_desc.text = STR.Get("UI24239");
            mHeritageObjects.txt_tip_desc.gameObject.SetActive(true);
            mHeritageObjects.DimandObj.SetActive(false);
            return;
        }
        PerEquip_config peCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(curHeritageToPE.EquipID);
        if (peCfg == null)
        {
            GameDebug.LogError("SetHeritageCostInfo Equip_config is null ");
            return;
        }
        List<int> CostList = StrParser.ParseDecIntListEx(peCfg.InheritConsume, -1, '|');
        curHeritageCostType = CostList[0];
        curHeritageCost = CostList[1];
        mHeritageObjects.txt_cost.text = curHeritageCost.ToString();
        mHeritageObjects.txt_tip_desc.gameObject.SetActive(false);
        mHeritageObjects.DimandObj.SetActive(true);
    }

    /// <summary>
    /// Works like the heritage version but reads SmeltConsume. It also swaps the currency icon to
    /// match the parsed type, through MoneyInfo.GetIconName.
    /// </summary>
    public void SetSmeltCostInfo()
    {
        if (curSmeltToPE == null)
        {
            mSmeltObjects.txt_tip_desc.text = STR.Get("UI24240");
            mSmeltObjects.txt_tip_desc.gameObject.SetActive(true);
            mSmeltObjects.DimandObj.SetActive(false);
            return;
        }
        if (curSmeltFromPE == null)
        {
            mSmeltObjects.txt_tip_desc.text = STR.Get("UI24241");
            mSmeltObjects.txt_tip_desc.gameObject.SetActive(true);
            mSmeltObjects.DimandObj.SetActive(false);
            return;
        }
        PerEquip_config peCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(curSmeltToPE.EquipID);
        if (peCfg == null)
        {
            GameDebug.LogError("SetSmeltCostInfo Equip_config is null ");
            return;
        }
        List<int> CostList = StrParser.ParseDecIntListEx(peCfg.SmeltConsume, -1, '|');
        curSmeltCostType = CostList[0];
        curSmeltCost = CostList[1];

        ContainerSys.TexContainer.single.SetSprite(MoneyInfo.GetIconName((EMoneyType)curSmeltCostType, -1), mSmeltObjects.DimandObj.GetComponent<Image>());
        mSmeltObjects.txt_cost.text = curSmeltCost.ToString();
        mSmeltObjects.txt_tip_desc.gameObject.SetActive(false);
        mSmeltObjects.DimandObj.SetActive(true);
    }

    /// <summary>
    /// Handles the yes-button commands of this page's message boxes. The gold-shortage command only
    /// switches to the diamond toggle and does not start a rebuild. The heritage and smelt commands
    /// send requests built from the current source and target Ids.
    /// </summary>
    public void ExcutePersonalFromCmd(string cmd)
    {
        if (cmd.Equals("personalweapon_rebuild_consumegold_less_yes"))
        {
            mReBuildObjects.togDiamond.isOn = true;
        }
        else if (cmd.Equals("personalweapon_heritage_yes"))
        {
            JNetClient.Obj.InheritagePersonalWeapon_REQ(curHeritageFromPE.Id, curHeritageToPE.Id);
        }
        else if (cmd.Equals("personalweapon_smelt_yes"))
        {
            JNetClient.Obj.SmeltPersonalWeapon_REQ(curSmeltFromPE.Id, curSmeltToPE.Id);
        }
    }

    /// <summary>
    /// For a rebuild preview, the panel's own image and button ignore clicks and img_bg_left
    /// catches raycasts, so a tap does not close it. Heritage and smelt previews close on tap. The
    /// fields are then filled from pe's config, including the level text.
    /// </summary>
    public void ShowEffectPanel(PersonalEquip pe, EffectPanelType type)
    {
        if (EffectPanel == null || pe == null)
        {
            return;
        }
        switch (type)
        {
            case EffectPanelType.TypeReBuild:
                EffectPanel.GetComponent<Image>().raycastTarget = false;
                EffectPanel.GetComponent<Button>().interactable = false;
                effectPanelObj.img_bg_left.raycastTarget = true;
                break;
            case EffectPanelType.TypeHeritage:
            case EffectPanelType.TypeSmelt:
                EffectPanel.GetComponent<Image>().raycastTarget = true;
                EffectPanel.GetComponent<Button>().interactable = true;
                effectPanelObj.img_bg_left.raycastTarget = false;
                break;
            default:
                break;
        }

        PerEquip_config peCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);
        PerEquipColorInfo_config peClrCfg = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(peCfg.EquipEvo);
        Unit_config uCfg = ConfigMgr.getInstance().getByEntry<Unit_config>(peCfg.UnitID);

        effectPanelObj.imgQualityFrame.GetComponent<UUISpriteSelector>().SetIndex(peCfg.EquipEvo - 1);
        ContainerSys.TexContainer.single.SetSprite(peCfg.Icon, effectPanelObj.imgIcon);
        effectPanelObj.txtLv.text = peCfg.Lv.ToString();
        effectPanelObj.txtName.text = STR.Get(peCfg.Name);
        effectPanelObj.txtForWhoDsc.text = STR.Get("UI21962");
        effectPanelObj.txtForWhoValue.text = STR.Get(uCfg.Prefixes);
        effectPanelObj.txtPowerDsc.text = STR.Get("UI24212");
        int attrScore = Info.Dict.GetUnitPersonalEquipAttrsScore(pe, 0);
        effectPanelObj.txtPowerValue.text = attrScore.ToString();
        effectPanelObj.txtSkillPowerDsc.text = STR.Get("UI0109");
        int skillScore = Info.Dict.GetUnitPersonalEquipSkillScore(pe, 0);
        effectPanelObj.txtSkillPowerValue.text = skillScore.ToString();

        SetCurPersonWeaponAttrs(pe, effectPanelObj.attsTextList, true, null);
        SetPersonalEquipSkillSolts(pe, effectPanelObj.skillObjList);
        EffectPanel.SetActive(true);
    }

    void ShowEffectPanleSetCam()
    {
        Camera uiCam = PageMgr.GetUICam();
        if (uiCam != null)
        {
            UnityStandardAssets.ImageEffects.BlurOptimized bc = uiCam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            if (bc != null)
            {
                bc.enabled = true;
                bc.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                bc.downsample = 1;
                bc.blurSize = 4f;
                bc.blurIterations = 3;
            }
            else
            {
                bc = uiCam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                bc.enabled = true;
                bc.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                bc.downsample = 1;
                bc.blurSize = 4f;
                bc.blurIterations = 3;
            }
        }
    }
    /// <summary>
    /// Turns off the UI camera's blur. If the component is missing it is added in a disabled state,
    /// so later lookups on the camera find it.
    /// </summary>
    public void HideEffectPanleSetCam()
    {
        Camera uiCam = PageMgr.GetUICam();
        if (uiCam != null)
        {
            UnityStandardAssets.ImageEffects.BlurOptimized bc = uiCam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            if (bc != null)
            {
                bc.enabled = false;
            }
            else
            {
                bc = uiCam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                bc.enabled = false;
            }
        }
    }

    /// <summary>
    /// Safe to call when already hidden; it only deactivates the panel root.
    /// </summary>
    public void HideEffectPanel()
    {
        if (EffectPanel != null)
        {
            EffectPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Locks the rebuild button before the effect starts, so no second rebuild can be sent while
    /// the result is animating. The coroutine runs on CoroutineMgr.single rather than on this
    /// component.
    /// </summary>
    public void UpdateOnBuild_ACK(BuildPersonalEquip_S2C ret)
    {
        mReBuildObjects.btnReBuild.interactable = false;
        CoroutineMgr.single.StartCoroutine(showRebuildEffect(ret));
    }

    /// <summary>
    /// Refreshes the city character's weapon only for weapons bound to a unit (UnitID &gt; 0) whose
    /// unit UID is the first entry of RealyFightTeam, and only while PageGate exists.
    /// </summary>
    public void RefreshChangeCityPalyerWeapon(PersonalEquip pe)
    {
        if (pe.UnitID <= 0)
        {
            return;
        }
        long curUid = Info.GetUnitUID((short)pe.UnitID);
        if (curUid == Info.jAccountInfo.RealyFightTeam[0] && PageGate.obj != null)
        {
            PageGate.obj.ChangeCityPalyerWeapon();
        }
    }

    /// <summary>
    /// Opens a separate info popup and relies on PageMgr.Add having set PopupPersonalWeaponInfo.obj
    /// before ShowEffectPanle is called.
    /// </summary>
    public void ShowNewWeaponEffect(PersonalEquip pe, EffectPanelType type)
    {
        PageMgr.Add("PopupPersonalWeaponInfo");
        PopupPersonalWeaponInfo.obj.ShowEffectPanle(pe, type, true);
    }

    /// <summary>
    /// Adopts the weapon returned by the server as the current one, updates the bag copy, repaints,
    /// refreshes the city weapon if needed, and clears the preview pair.
    /// </summary>
    public void UpdateBuildPersonalEquipConfirm_ACK(BuildPersonalEquipConfirm_S2C ret)
    {
        //请求数据后刷新视图

        curPersonalEquip = ret.equipInfo;
        isNeedSaveRebuildWeaponShow = false;
        HideEffectPanel();
        //刷新attr属性
        Info.jAccountInfo.m_jExclusiveBag.RefreshPersonalEquip(curPersonalEquip);
        FillCurPersonWeaponInfo();
        //刷新depo显示
        RefreshChangeCityPalyerWeapon(ret.equipInfo);
        rebuildNewPe = null;
        rebuildOldPe = null;
    }

    public void UpdateOnInheritage_ACK(InheritPersonalEquip_S2C ret)
    {
        CoroutineMgr.single.StartCoroutine(showHeritageEffect(ret));
    }
    public void UpdateOnSmelt_ACK(SmeltPersonalEquip_S2C ret)
    {
        CoroutineMgr.single.StartCoroutine(showSmeltdEffect(ret));
    }
    /// <summary>
    /// Money is inserted before the Obj check, so balances update even when no instance is live.
    /// The new bag item is built from the reply and its Gem_config. The bag is repainted without
    /// recreating the recipe list, and a drop effect is played.
    /// </summary>
    public void UpdateOnEquipForge_ACK(GemstoneMake_S2C respons) //可能会瞬间收到多个锻造回调，暂时不做长时间异步管理，以防出现错乱影响体验
    {
        Info.jAccountInfo.InsertMoney(respons.MoneyInfo, true);
        if (Obj != null)
        {

            Gem_config gConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(respons.GemstoneInfo.ConfigId);
            if (gConfig != null)
            {
                UnitEquipItem ue = new UnitEquipItem(respons.GemstoneInfo.Id, (short)gConfig.GemID, respons.GemstoneInfo.SaleCoolTime, ConfigMgrHelper.GetGemsMainPropertyToList(gConfig.GemID),
                                               respons.GemstoneInfo.AttrInfos, (UnitEquipItemType)gConfig.GemType, (short)gConfig.GemLv);
                Info.jNewUnitEquipItem.UnitEquipItemsInBag.Add(ue);
                ShowEquipForgePanelExceptForgeList();

                PageMgr.obj.AddDropItemEffect(ue);
            }
        }
    }

    /// <summary>
    /// Shows each tab toggle only when its function is open. curTabType is left unchanged even when
    /// its tab becomes hidden.
    /// </summary>
    public void SetTabIsOpenShow()
    {
        toggleForge.gameObject.SetActive(ConfigMgrHelper.IsFuncOpenByType(EOpenFuncType.Forge));
        toggleHeritage.gameObject.SetActive(ConfigMgrHelper.IsFuncOpenByType(EOpenFuncType.WeaponHeritage));
        toggleSmelt.gameObject.SetActive(ConfigMgrHelper.IsFuncOpenByType(EOpenFuncType.WeaponSmelt));
        toggleReBuild.gameObject.SetActive(ConfigMgrHelper.IsFuncOpenByType(EOpenFuncType.WeaponRecast));
	}

    /// <summary>
    /// Polls each frame until the UI camera is enabled, then plays the effect. It keeps the old
    /// weapon and shows the new one, and after 0.5 s deducts gold (goldType 1) or diamonds
    /// (goldType 2). It then sets the pending flag and shows the new weapon compared with the old,
    /// with the old one in a preview.
    /// </summary>
    public IEnumerator showRebuildEffect(BuildPersonalEquip_S2C ret)
    {
        while (PageMgr.GetUICam().enabled != true)
        {
            yield return null;
        }
        AddRebuildGuiEffect();
        rebuildOldPe = curPersonalEquip;
        curPersonalEquip = ret.equipInfo;
        rebuildNewPe = ret.equipInfo;
        yield return new WaitForSeconds(0.5f);
        mReBuildObjects.TrUiEffect.gameObject.SetActive(false);
        switch (ret.goldType)
        {
            case 1: //predefine值 消耗金币
                {
                    JConsumeItemInfo cosumeInfo = ConfigMgrHelper.BageItemDetailToJconsumeItemInfo(ret.consumeGodGold);
                    Info.jAccountInfo.SetExclusiveGoldTotal(cosumeInfo);
                }
                break;
            case 2://predefine值 消耗钻石
                {
                    Info.jAccountInfo.InsertMoney(ret.consumCubic, false);
                }
                break;
            default:
                GameDebug.LogError("goldType error" + ret.goldType);
                break;
        }
        isNeedSaveRebuildWeaponShow = true;
        FillCurPersonWeaponInfoWithCompare(rebuildOldPe);
        ShowEffectPanel(rebuildOldPe, EffectPanelType.TypeReBuild);
        yield return null;
    }

    /// <summary>
    /// After a one-second effect, the target takes the reply's weapon, the source is cleared and
    /// removed from the bag by idFrom, and the money reply is applied. The panel is then redrawn,
    /// the result popup opened and the city weapon refreshed.
    /// </summary>
    public IEnumerator showSmeltdEffect(SmeltPersonalEquip_S2C ret)
    {
        while (PageMgr.GetUICam().enabled != true)
        {
            yield return null;
        }
        AddSmeltGuiEffect();
        yield return new WaitForSeconds(1f);
        curSmeltToPE = ret.equipInfo;
        curSmeltFromPE = null;
        Info.jAccountInfo.InsertMoney(ret.consumCubic, false);
        Info.jAccountInfo.m_jExclusiveBag.RemoveEquip(ret.idFrom);
        Info.jAccountInfo.m_jExclusiveBag.RefreshPersonalEquip(ret.equipInfo);
        ShowSmeltPanel();
        mSmeltObjects.TrUiEffect.gameObject.SetActive(false);

        HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType.TypeSmeltTo, ret.equipInfo);
        ShowNewWeaponEffect(ret.equipInfo, EffectPanelType.TypeSmelt);
        RefreshChangeCityPalyerWeapon(ret.equipInfo);
        yield return null;
    }
    /// <summary>
    /// Same sequence as smelt, applied to the heritage fields and effect.
    /// </summary>
    public IEnumerator showHeritageEffect(InheritPersonalEquip_S2C ret)
    {
        while (PageMgr.GetUICam().enabled != true)
        {
            yield return null;
        }
        AddHeritageGuiEffect();
        yield return new WaitForSeconds(1f);
        curHeritageToPE = ret.equipInfo;
        curHeritageFromPE = null;
        Info.jAccountInfo.InsertMoney(ret.consumCubic, false);
        Info.jAccountInfo.m_jExclusiveBag.RemoveEquip(ret.idFrom);
        Info.jAccountInfo.m_jExclusiveBag.RefreshPersonalEquip(ret.equipInfo);
        ShowHeritagePanel();
        mHeritageObjects.TrUiEffect.gameObject.SetActive(false);

        HandleAddWeapon(ExclusiveWeaponItem.ItemHandleType.TypeInheritageTo, ret.equipInfo);
        ShowNewWeaponEffect(ret.equipInfo, EffectPanelType.TypeHeritage);
        RefreshChangeCityPalyerWeapon(ret.equipInfo);
        yield return null;
    }

    //重铸特效添加函数
    GUIEffect effRebuild;
    /// <summary>
    /// Sets enabled to false before assigning eff and back to true after, so the component goes
    /// through a fresh enable on every call, even if it was already enabled.
    /// </summary>
    public void AddRebuildGuiEffect()
    {
        mReBuildObjects.TrUiEffect.gameObject.SetActive(true);
        if (effRebuild == null)
        {
            effRebuild = mReBuildObjects.TrUiEffect.gameObject.AddComponent<GUIEffect>();
        }
        effRebuild.sound = "reward";
        effRebuild.volume = 1.4f;
        effRebuild.enabled = false;
        effRebuild.eff = "ExclusiveChongzhu";
        effRebuild.enabled = true;

    }
    /// <summary>
    /// Lazily created heritage effect component, reused across calls like effRebuild.
    /// </summary>
    GUIEffect effHeritage;
    //传承特效添加函数
    public void AddHeritageGuiEffect()
    {
        mHeritageObjects.TrUiEffect.gameObject.SetActive(true);
        if (effHeritage == null)
        {
            effHeritage = mHeritageObjects.TrUiEffect.gameObject.AddComponent<GUIEffect>();
        }
        effHeritage.sound = "reward";
        effHeritage.volume = 1.4f;
        effHeritage.enabled = false;
        effHeritage.eff = "ExclusiveChuancheng";
        effHeritage.enabled = true;

    }
    /// <summary>
    /// Lazily created smelt effect component; it uses the same enable cycle as the other two.
    /// </summary>
    GUIEffect effSmelt;
    //融练特效添加函数
    public void AddSmeltGuiEffect()
    {
        mSmeltObjects.TrUiEffect.gameObject.SetActive(true);
        if (effSmelt == null)
        {
            effSmelt = mSmeltObjects.TrUiEffect.gameObject.AddComponent<GUIEffect>();
        }
        effSmelt.sound = "reward";
        effSmelt.volume = 1.4f;
        effSmelt.enabled = false;
        effSmelt.eff = "ExclusiveRonglian";
        effSmelt.enabled = true;
    }

    /// <summary>
    /// The frame receives this callback only for heritage and smelt, but the switch still checks
    /// curTabType, so other tabs do nothing.
    /// </summary>
    protected void ShowHelp()
    {
        switch (curTabType)
        {
            case TabToggleType.TypeHeritage:
                m_objHeritageGuide.SetActive(true);
                break;
            case TabToggleType.TypeSmelt:
                m_objSmeltGuide.SetActive(true);
                break;
            default:
                break;
        }
    }
}
