/*
 * Runs a ranking screen with seven tabs, keyed by the list types personal equip, level, nobility,
 * guild, Lenus, 3V3 and tower. Each list tab resets the paging fields in the shared static Info,
 * clears the rows and requests ranks 1 to 10. InitPerWeaponData, InitPerWeapon and InitData take a
 * page of entries plus the player's own rank and entry. They add one row per entry, spaced 73
 * units apart, and move Info.i_rankStart forward by 10. For equips, the top three are first shown
 * as 3D models on a camera rig, and OnClickDetailRank switches to the plain list. The field index
 * numbers rows across pages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;
using System;
using System.Linq.Expressions;
using FastBuf;
using System.Linq;
using ContainerSys;
using UtilSys;

public class PageRankingList : PageTiny
{
    /// <summary>
    /// Static handle to the page. OnEnable sets it and OnDestroy clears it.
    /// </summary>
    public static PageRankingList Obj;
    private GameObject go_BtnGroupFrist;
    private GameObject go_BtnGroupSecond;
    /// <summary>
    /// Text of the seven top tabs, in this order: 0 weapon, 1 level, 2 jazz, 3 guild, 4 Lenus, 5
    /// 3V3, 6 tower. ChangeTabTextColor uses the same numbers.
    /// </summary>
    private Text[] textTabFrist = new Text[7];
    private List<RankingHeroElt> rankingHeroElts = new List<RankingHeroElt>();
    private GameObject go_objLevel;
    /// <summary>
    /// Hero toggles built once under the weapon tab's second group. Their count sets how far the
    /// six lower tabs move when that group unfolds or folds.
    /// </summary>
    private List<GameObject> heroElts = new List<GameObject>();
    /// <summary>
    /// Row objects tracked for SetALLImageBc. Clearing this list does not destroy the rows; tab
    /// handlers destroy them through go_objLevel's children.
    /// </summary>
    private List<GameObject> connentElts = new List<GameObject>();
    private Toggle m_btnWeapon;
    private Toggle m_btnLevel;
    private Toggle m_btnJazz;
    private Toggle m_btnGuild;
    private Toggle m_btnLenus;
    private Toggle m_btn3V3;
    private Toggle m_btnTowerDun;
    private RectTransform trScrollRect;
    private RectTransform contentScrollRect;
    private ScrollRect m_scrollRect;
    /// <summary>
    /// Counts weapon tab selections. An even count means the next selection unfolds the hero group,
    /// an odd count means it folds it. The other tabs reset it to 0.
    /// </summary>
    private int iClick;
    /// <summary>
    /// Heights of the list content and of the tab column, read in Awake before anything is added.
    /// Resets restore these values.
    /// </summary>
    private float f_cScrollY;
    private float f_cHeroScrollY;
    private bool is_Frist = true;
    /// <summary>
    /// Set to true when a reply brings no entries, or when the equip podium has nothing to show.
    /// Set to false whenever a tab is selected.
    /// </summary>
    public bool is_Drag = false;
    /// <summary>
    /// Camera rig that holds the podium models. It is built by InitHeroCamera and destroyed by
    /// DestroyheroCheckAcrion or Close.
    /// </summary>
    private HeroCheckCameraAction _heroCheckAcrion;
    private Camera _cameraHeroCheck;
    Collider _heroCollider = null;
    private GameObject _objHeroParent;
    public bool is_showModel = true;
    private GameObject go_objExWeapon;
    private List<Text> attsTextList = new List<Text>();
    private List<GameObject> skillObjList = new List<GameObject>();
    /// <summary>
    /// Equip entries from the latest page. The three podium click handlers look up ranks 1 to 3
    /// here.
    /// </summary>
    public List<RankListPerEquip> rankListPerEquips = new List<RankListPerEquip>();
    /// <summary>
    /// Header rows, indexed 0 level, 1 jazz, 2 guild, 3 shared by Lenus and 3V3, 4 weapon, 5 tower,
    /// following the ChangeTitle calls in the handlers.
    /// </summary>
    private GameObject[] goTitles = new GameObject[6];
    private Text m_txtCurrentRank;
    private const float soundVolume = 1.6f;   //声音音量大小

    //技能以及属性
    private GameObject trAtts;
    private GameObject trSkills;
    private Text txt_empty_desc;
    private Transform trDescTitle;
    private Transform trLine;

    private Image imgQualityFrame;
    private Image imgIcon;
    private Transform trQualityFrame;
    private Text txtLv;
    private Text txtName;
    private Text txtForWhoDsc;
    private Text txtForWhoValue;
    private Text txtPowerDsc;
    private Text txtPowerValue;
    private Scrollbar mScrollbar;
    /// <summary>
    /// Value of index right after the last page was laid out, which is the last row's number plus
    /// one. The operator panel code compares Info.i_Rank against it.
    /// </summary>
    private int itemCount;
    /// <summary>
    /// Created on first use by OnClickFormATeamOperatorInfo and reused afterwards.
    /// isFormATeamOperatorShow mirrors its visibility.
    /// </summary>
    public FormATeamOperator formATeamOperator = null;
    public bool isFormATeamOperatorShow = false;
    private GameObject go_TabItemSelectSmall;
    //自己数据
    private GameObject go_oneself;
    private GameObject go_oneselfData;
    private DynamicSlot slotFace;
    private Text m_txtRankOneSelf;
    private Image m_imgJazzOneSelf;
    private Text m_txtNameOneSelf;
    private Text m_txtlvValueOneSelf;
    private Text m_txtGuildOneSelf;
    /// <summary>
    /// The player's own entry from the latest equip reply and the latest common reply.
    /// SetOneSelfData reads one of them, depending on the list type.
    /// </summary>
    private RankListPerEquip m_rankEquipOneSelf;
    private RankListCommon m_rankCommonOneSelf;
    /// <summary>
    /// The player's own rank from the latest reply. -1 shows the placeholder text in place of the
    /// data row.
    /// </summary>
    private int m_myRank = 0;
    /// <summary>
    /// Number given to the next row created. It continues across pages and goes back to 1 only when
    /// a list tab clears the rows.
    /// </summary>
    public int index = 1;
    /// <summary>
    /// The page opens on the equip list. Info is set to PersonalEquipRank starting at rank 1 before
    /// InitStart sends the first request, because the request reads i_rankStart.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        SetCommonFrameInfo(STR.Get("UI25333"), "default", null, false, true);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.PersonalEquipRank;
        InitStart();
        // Queued through PerformAfterSeconds with zero delay rather than set right away. It puts
        // the tab column at its top, where verticalNormalizedPosition is 1.
        PerformAfterSeconds(0, () =>
        {
            base.transform.FindChild("obj_board/Scroll_Hero").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        });

        // The frame title and money display are refreshed only when the common page frame child
        // has a PageFrameController.
        PageFrameController pf = transform.FindChild("obj_common_pageframe").GetComponent<PageFrameController>();
        if(pf != null)
        {
            pf.SetFrameInfo(STR.Get("UI25333"));
            pf.FreshAllMoneyInfo(true);
        }

    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    private void OnEnable()
    {
        Obj = this;
    }

    /// <summary>
    /// Puts back the shared Info fields this page changes (rank start, selected unit, other
    /// account, rank info, rank parent and rank). It also turns PageGate's head info and clipper
    /// back on, which Awake turned off.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Obj != null)
        {
            Obj = null;
        }
        Info.i_rankStart = 1;
        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(true);
            PageGate.obj.ShowCliper(true);
        }
        Info.i_otherAccountid = -1;
        Info.i_rankStart = 1;
        Info.i_selectUnitID = -1;
        Info.m_rankPweaponInfo = null;
        Info.go_rankParent = null;
        Info.i_Rank = -1;
        Info.i_otherAccountid = -1;
    }

    /// <summary>
    /// Destroys the model rig if there is one and brings back the extended common frame that
    /// InitPerWeaponData hides. The field is left set. Unity's overloaded == reports a destroyed
    /// object as null, so InitHeroCamera's test then builds a new rig.
    /// </summary>
    private void DestroyheroCheckAcrion()
    {
        if (_heroCheckAcrion != null)
        {
            Destroy(_heroCheckAcrion.gameObject);
        }
        ShowConmonFrameExtend(true);
    }

    /// <summary>
    /// Finds every widget by fixed path under this page. It also hides PageGate's head info and
    /// clipper for as long as the page exists.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        go_BtnGroupFrist = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist").gameObject;
        go_BtnGroupSecond = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnWeapon/BtnGroupSecond").gameObject;
        m_btnWeapon = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnWeapon").GetComponent<Toggle>();
        m_btnLevel = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnLevel").GetComponent<Toggle>();
        m_btnJazz = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnJazz").GetComponent<Toggle>();
        m_btnGuild = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnGuild").GetComponent<Toggle>();
        m_btnLenus = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnLenus").GetComponent<Toggle>();
        m_btn3V3 = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/Btn3V3").GetComponent<Toggle>();
        m_btnTowerDun = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnTowerDun").GetComponent<Toggle>();
        trScrollRect = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content").GetComponent<RectTransform>();

        textTabFrist[0] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnWeapon/Text").GetComponent<Text>();
        textTabFrist[1] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnLevel/Text").GetComponent<Text>();
        textTabFrist[2] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnJazz/Text").GetComponent<Text>();
        textTabFrist[3] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnGuild/Text").GetComponent<Text>();
        textTabFrist[4] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnLenus/Text").GetComponent<Text>();
        textTabFrist[5] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/Btn3V3/Text").GetComponent<Text>();
        textTabFrist[6] = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/BtnGroupFrist/BtnTowerDun/Text").GetComponent<Text>();
        //左侧状态栏 content
        go_objLevel = base.transform.FindChild("obj_board/Scroll_contents/Viewport/Content/obj_Conent").gameObject;
        m_scrollRect = base.transform.FindChild("obj_board/Scroll_contents").GetComponent<ScrollRect>();
        contentScrollRect = base.transform.FindChild("obj_board/Scroll_contents/Viewport/Content").GetComponent<RectTransform>();
        go_objExWeapon = base.transform.FindChild("obj_board/obj_exWeapon").gameObject;

        m_txtCurrentRank = base.transform.FindChild("obj_board/Oneself/txt_currentRank").GetComponent<Text>();
        mScrollbar = base.transform.FindChild("obj_board/Scrollbar").GetComponent<Scrollbar>();

        go_TabItemSelectSmall = base.transform.FindChild("obj_board/Scroll_Hero/Viewport/Content/TabItemSelectSmall").gameObject;

        // 标题栏
        goTitles[0] = base.transform.FindChild("obj_board/HeadTitle/LevelTitle").gameObject;
        goTitles[1] = base.transform.FindChild("obj_board/HeadTitle/JazzTitle").gameObject;
        goTitles[2] = base.transform.FindChild("obj_board/HeadTitle/GuildTitle").gameObject;
        goTitles[3] = base.transform.FindChild("obj_board/HeadTitle/3V3Title").gameObject;
        goTitles[4] = base.transform.FindChild("obj_board/HeadTitle/WeaponTitle").gameObject;
        goTitles[5] = base.transform.FindChild("obj_board/HeadTitle/TowerDunTitle").gameObject;


        //右侧数据
        go_oneself = base.transform.FindChild("obj_board/Oneself").gameObject;
        go_oneselfData = base.transform.FindChild("obj_board/Oneself/DataGo").gameObject;
        m_txtRankOneSelf = base.transform.FindChild("obj_board/Oneself/DataGo/txt_rank").GetComponent<Text>();
        m_imgJazzOneSelf = base.transform.FindChild("obj_board/Oneself/DataGo/img_jazz").GetComponent<Image>();
        m_txtNameOneSelf = base.transform.FindChild("obj_board/Oneself/DataGo/txt_Name").GetComponent<Text>();
        m_txtlvValueOneSelf = base.transform.FindChild("obj_board/Oneself/DataGo/txt_lvValue").GetComponent<Text>();
        m_txtGuildOneSelf = base.transform.FindChild("obj_board/Oneself/DataGo/txt_guild").GetComponent<Text>();
        //tabScrollRect
        f_cScrollY = contentScrollRect.sizeDelta.y;
        f_cHeroScrollY = trScrollRect.sizeDelta.y;

        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(false);
            PageGate.obj.ShowCliper(false);
        }
    }

    /// <summary>
    /// Unity calls a toggle handler on both on and off changes; returning when the toggle is off
    /// limits this to selection. Unlike the other tabs, this handler sends no request. It only sets
    /// Info to the equip list from rank 1 and unfolds or folds the hero group, depending on iClick.
    /// </summary>
    public void ClickWeapon()
    {
        if (!m_btnWeapon.isOn)
        {
            return;
        }

        is_Drag = false;
        SetOperatorState();
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.PersonalEquipRank;

        ChangeTabTextColor(0);
        // Unfold. The first time, a hero toggle is built for each Unit_config with IsShow set, and
        // CreateRheroElt grows the column for each one. Later unfolds reuse the toggles, deselect
        // them and grow the column by (toggle height + 10) per hero, plus 20. Example: 12 heroes
        // 48 units high add 12 × 58 + 20 = 716. Either way, the six lower tabs then move down by i
        // rows.
        if (iClick % 2 == 0)
        {
            int i = 0;
            if (heroElts.Count > 0)
            {
                i = heroElts.Count;
                trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, trScrollRect.rect.height + (heroElts[0].GetComponent<RectTransform>().rect.height + 10) * i + 20);
                foreach (GameObject go in heroElts)
                {
                    go.transform.GetComponent<Toggle>().isOn = false;
                }
            }
            else
            {
                var listUnit = ConfigMgr.getInstance().getList<Unit_config>().Cast<Unit_config>().ToList().Where(u => u.IsShow == true);
                foreach (Unit_config u in listUnit)
                {
                    CreateRheroElt(u, i);
                    i++;
                }
                trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, trScrollRect.rect.height + 20);
            }

            UpdatePosition(m_btnLevel, i);
            UpdatePosition(m_btnJazz, i);
            UpdatePosition(m_btnGuild, i);
            UpdatePosition(m_btnLenus, i);
            UpdatePosition(m_btn3V3, i);
            UpdatePosition(m_btnTowerDun, i);
            go_BtnGroupSecond.gameObject.SetActive(true);
            // The small selection marker is shown again only while a hero is selected. InitStart
            // sets i_selectUnitID to 1 and every list tab sets it to -1.
            if (Info.i_selectUnitID >= 0)
            {
                OpenTabItemSelectSmall(true);
            }
        }
        else
        {
            // Fold. The marker is hidden, and WeaponFold moves the lower tabs back and restores
            // the column height.
            OpenTabItemSelectSmall(false);
            WeaponFold();
        }
        iClick++;
    }

    public void OpenTabItemSelectSmall(bool isShow = true) {
        go_TabItemSelectSmall.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Requests the first equip page, covering ranks i_rankStart to i_rankStart + 9 (1 to 10 on
    /// open). It passes 1 as the second argument, the same value it stores in i_selectUnitID.
    /// </summary>
    public void InitStart()
    {
        Info.i_selectUnitID = 1;
        FenviDex.JNetClient.Obj.GetPerEquipRankList_REQ(EnumRankListType.PersonalEquipRank, 1, Info.i_rankStart, Info.i_rankStart + 9);
    }
    /// <summary>
    /// Handles an equip page in podium view. The list is hidden, the podium and model rig are
    /// shown, and for ranks 1 to 3 the matching ex_item_N card is filled and a model is placed for
    /// it. A rank missing from the page hides its card. An empty page sets is_Drag, hides the
    /// podium and tears down the rig. The player's own rank and entry are stored for
    /// OnClickDetailRank.
    /// </summary>
    public void InitPerWeaponData(int iRankListType, int myRank, RankListPerEquip myData, List<RankListPerEquip> lRankListPerEquips)
    {
        rankListPerEquips = lRankListPerEquips;

        m_myRank = myRank;
        m_rankEquipOneSelf = myData;
        m_scrollRect.gameObject.SetActive(false);
        ShowConmonFrameExtend(false);
        go_objExWeapon.gameObject.SetActive(true);
        InitHeroCamera();
        go_oneself.SetActive(false);
        if (rankListPerEquips.Count > 0)
        {
            // i runs from 1 to 3. It is the rank searched for, the card's name suffix and the
            // podium position given to RefHeroCamera.
            for (int i = 1; i < 4; i++)
            {
                RankListPerEquip rpe = lRankListPerEquips.Find(p => p.iRank == i);
                GameObject go = go_objExWeapon.transform.FindChild("ex_item_" + i).gameObject;
                if (rpe != null)
                {
                    if (go != null)
                    {
                        Text t_rank = go.transform.FindChild("img_rank/txt_num").GetComponent<Text>();
                        Text t_sNickName = go.transform.FindChild("txt_Name").GetComponent<Text>();
                        Text t_power = go.transform.FindChild("img_power/txt_num").GetComponent<Text>();
                        go.SetActive(true);
                        t_rank.text = rpe.iRank.ToString();
                        t_sNickName.text = rpe.sNickName;
                        t_power.text = rpe.perEquipScore.ToString();

                        // The model shows the entry's unit with its equip, score and grade, placed
                        // at podium slot i.
                        RefHeroCamera(rpe.UnitId, rpe.perEquipID, rpe.perEquipScore, i, rpe.UnitGrade);
                    }
                }
                else
                {
                    if (go != null)
                    {
                        go.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            is_Drag = true;
            go_objExWeapon.gameObject.SetActive(false);
            DestroyheroCheckAcrion();
        }

    }

    /// <summary>
    /// Always shows the own-rank area. A rank of -1 shows the placeholder text and hides the data
    /// row; any other rank fills the data row for the given list type.
    /// </summary>
    private void SetCurrentRankText(EnumRankListType erType)
    {
        go_oneself.SetActive(true);
        if (m_myRank == -1)
        {
            m_txtCurrentRank.gameObject.SetActive(true);
            go_oneselfData.SetActive(false);
            m_txtCurrentRank.text = STR.Get("UI25331", "200");
        }
        else
        {
            m_txtCurrentRank.gameObject.SetActive(false);
            go_oneselfData.SetActive(true);
            SetOneSelfData(erType);
        }
    }

    /// <summary>
    /// Fills the player's row. The face slot always shows the account's own unit with its button
    /// turned off. The value and last columns differ by list type: equip gives score and online
    /// status; level gives score and guild name; 3V3, Lenus and tower give score and level;
    /// nobility gives emblem and title; guild gives guild name, nickname and score. If the stored
    /// entry is null, only the rank number changes.
    /// </summary>
    private void SetOneSelfData(EnumRankListType erType)
    {
        slotFace = base.transform.FindChild("obj_board/Oneself/DataGo/slot_icon").GetComponent<DynamicSlot>();
        slotFace.SetUnitID(Info.jAccountInfo.m_sUnitID, 0, 0);
        slotFace.SetBtnEnable(false);
        switch (erType)
        {
            case EnumRankListType.PersonalEquipRank:
                {
                    m_txtRankOneSelf.text = m_myRank.ToString();
                    if (m_rankEquipOneSelf != null)
                    {
                        m_txtNameOneSelf.text = m_rankEquipOneSelf.sNickName;
                        m_txtlvValueOneSelf.text = m_rankEquipOneSelf.perEquipScore.ToString();
                        m_imgJazzOneSelf.gameObject.SetActive(false);
                        m_txtGuildOneSelf.gameObject.SetActive(true);

                        // Chooses between two localized strings depending on whether the entry's
                        // owner is online.
                        m_txtGuildOneSelf.text = m_rankEquipOneSelf.IsOnline ? STR.Get("UI25644") : STR.Get("UI25446");
                    }
                }
                break;
            case EnumRankListType.LevelRank:
                {
                    m_txtRankOneSelf.text = m_myRank.ToString();
                    if (m_rankCommonOneSelf != null)
                    {
                        m_txtNameOneSelf.text = m_rankCommonOneSelf.sNickName;
                        m_txtlvValueOneSelf.text = m_rankCommonOneSelf.lScore.ToString();
                        m_imgJazzOneSelf.gameObject.SetActive(false);
                        m_txtGuildOneSelf.gameObject.SetActive(true);

                        m_txtGuildOneSelf.text = m_rankCommonOneSelf.GuildName.ToString();
                    }
                }
                break;
            case EnumRankListType.Rank3V3:
            case EnumRankListType.LenusRank:
            case EnumRankListType.TowerDun:
                {
                    m_txtRankOneSelf.text = m_myRank.ToString();
                    if (m_rankCommonOneSelf != null)
                    {
                        m_txtNameOneSelf.text = m_rankCommonOneSelf.sNickName;
                        m_txtlvValueOneSelf.text = m_rankCommonOneSelf.lScore.ToString();
                        m_imgJazzOneSelf.gameObject.SetActive(false);
                        m_txtGuildOneSelf.gameObject.SetActive(true);

                        m_txtGuildOneSelf.text = m_rankCommonOneSelf.level.ToString();
                    }
                }
                break;
            case EnumRankListType.NobilityRank:
                {
                    m_txtRankOneSelf.text = m_myRank.ToString();
                    if (m_rankCommonOneSelf != null)
                    {
                        m_txtNameOneSelf.text = m_rankCommonOneSelf.sNickName;
                        m_imgJazzOneSelf.gameObject.SetActive(true);
                        m_txtGuildOneSelf.gameObject.SetActive(false);

                        var nobility = ConfigMgr.getInstance().getList<Nobility_config>();
                        // The nobility level is carried in lScore and matched against
                        // Nobility_config.NobilityLv. With no match, the emblem and value text
                        // keep what they showed before.
                        Nobility_config no = nobility.Cast<Nobility_config>().ToList().Find(n => n.NobilityLv == m_rankCommonOneSelf.lScore);
                        if (no != null)
                        {
                            ContainerSys.TexContainer.single.SetSprite(no.Emblem, m_imgJazzOneSelf);
                            m_txtlvValueOneSelf.text = STR.Get(no.Name);
                        }
                    }
                }
                break;
            case EnumRankListType.GuildRank:
                {
                    m_txtRankOneSelf.text = m_myRank.ToString();
                    if (m_rankCommonOneSelf != null)
                    {
                        m_txtNameOneSelf.text = m_rankCommonOneSelf.GuildName;
                        m_txtlvValueOneSelf.text = m_rankCommonOneSelf.sNickName;
                        m_imgJazzOneSelf.gameObject.SetActive(false);
                        m_txtGuildOneSelf.gameObject.SetActive(true);

                        m_txtGuildOneSelf.text = m_rankCommonOneSelf.lScore.ToString();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Adds one equip page to the list without changing the view, numbering rows on from index.
    /// connentElts is cleared first, so it then holds only this page's rows. An empty page sets
    /// is_Drag and returns before any row is created, leaving i_rankStart unchanged. Example: a
    /// first page of 10 entries leaves index at 11, itemCount at 11 and i_rankStart at 11.
    /// </summary>
    public void InitPerWeapon(int iRankListType, int myRank, RankListPerEquip myData, List<RankListPerEquip> lRankListPerEquips)
    {
        SetOperatorState();
        rankListPerEquips = lRankListPerEquips;
        m_rankEquipOneSelf = myData;
        m_myRank = myRank;
        if (rankListPerEquips.Count <= 0)
        {
            is_Drag = true;
            return;
        }
        connentElts.Clear();
        foreach (RankListPerEquip item in rankListPerEquips)
        {
            CreatePerWeaponItem(index, item);
            index++;
        }

        itemCount = index;
        Info.i_rankStart += 10;

    }
    /// <summary>
    /// Switches from the podium to the list. It restores the content height, resets the scrollbar,
    /// destroys the existing rows and the rig, and shows the weapon header. It then lays out the
    /// stored equip entries from index onwards, shows the own-rank row and moves i_rankStart
    /// forward by 10.
    /// </summary>
    public void OnClickDetailRank()
    {
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        SetScrollBarValue();
        SetActiveByWeapon();
        DestroyheroCheckAcrion();
        ChangeTitle(4);

        foreach (RankListPerEquip item in rankListPerEquips)
        {
            CreatePerWeaponItem(index, item);
            index++;
        }
        SetCurrentRankText(EnumRankListType.PersonalEquipRank);
        Info.i_rankStart += 10;
    }

    /// <summary>
    /// Hides the podium and shows the list. Every row under go_objLevel is destroyed; Unity removes
    /// them at the end of the frame.
    /// </summary>
    public void SetActiveByWeapon()
    {
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Row n is placed at y = -(n - 1) × 73 with centred anchors. The content grows to n × 73
    /// whenever that is taller than its current height. Example: row 12 sits at y = -803 and needs
    /// a height of 876. The content only ever grows here; the tab handlers shrink it back to
    /// f_cScrollY. The object name uses the entry's own iRank, while the position uses index.
    /// </summary>
    private void CreatePerWeaponItem(int index, RankListPerEquip item)
    {
        var str = "RankExWeaponlElt";
        GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get(str));
        go.name = str + item.iRank;
        connentElts.Add(go);

        RectTransform rtf = go.GetComponent<RectTransform>();
        rtf.SetParent(go_objLevel.transform);
        JUtil.InitTransform(rtf);

        rtf.anchorMax = 0.5f * Vector2.one;
        rtf.anchorMin = 0.5f * Vector2.one;
        Vector2 vt = new Vector2(0, (index - 1) * -73);
        rtf.anchoredPosition = vt;
        if (-(index * -73) > contentScrollRect.rect.height)
        {
            contentScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -(index * -73));
        }

        PageRankExWeaponlElt per = rtf.GetComponent<PageRankExWeaponlElt>();
        if (per != null)
        {
            per.InitItem(item);
        }
    }

    /// <summary>
    /// Builds the rig from the obj_Hero_Pos_Rank prefab the first time, then caches its action,
    /// camera and collider. The collider is moved to a fixed local offset. Every call then runs
    /// DestroyGoHeroRank(false) on the rig, before InitPerWeaponData places new models.
    /// </summary>
    private void InitHeroCamera()
    {
        //获得拥有摄像头的节点
        if (_heroCheckAcrion == null)
        {
            var go = UIContainer.single.Get("obj_Hero_Pos_Rank");
            GameObject goHeroModel = ContainerMonitor.Instantiate(go);
            goHeroModel.name = "obj_hero_check_rank";
            _heroCheckAcrion = goHeroModel.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
            _heroCollider = goHeroModel.transform.FindChild("Collider").GetComponent<Collider>();
            _heroCollider.GetComponent<Transform>().localPosition = new Vector3(3f, 1.75f, 0f);
            
            if (_heroCheckAcrion == null)
            {
                HeroCheckCameraAction[] a = FindObjectsOfType<HeroCheckCameraAction>();
                foreach (HeroCheckCameraAction u in a)
                {
                    if (u.gameObject.name == "obj_Hero_Pos_Rank")
                    {
                        _heroCheckAcrion = u;
                        _cameraHeroCheck = u.CameraCheckHero;
                        break;
                    }
                }
            }
        }
        _heroCheckAcrion.DestroyGoHeroRank(false);
    }

    /// <summary>
    /// Creates the model for one podium position. If RankHeroPos_config has an entry for the unit,
    /// the model is placed at that entry's coordinates for position 1, 2 or 3, and position 1 is
    /// scaled by 1.3. The particle scale is 0.65 times the final x scale. Example: a configured
    /// scale of 2 at position 1 gives 2.6, with particles at 1.69. A unit id of -1 creates nothing.
    /// Without a config entry the model stays where it was created.
    /// </summary>
    public void RefHeroCamera(int unitid, int perEquipID, int perEquipScore, int pos, int UnitGrade)
    {
        if (unitid != -1)
        {
            GameObject _objHeroParent = _heroCheckAcrion.CreatHeroWithPersonalEquipRank(unitid, perEquipID, perEquipScore, pos, UnitGrade, false);
            //查表初始化transform
            RankHeroPos_config hero_p = ConfigMgr.getInstance().getByEntry<RankHeroPos_config>(unitid);
            if (hero_p != null)
            {
                _objHeroParent.transform.localRotation = Quaternion.identity;
                if (pos == 1)
                {
                    _objHeroParent.transform.localPosition = new Vector3(hero_p.x1, hero_p.y1, hero_p.z1);
                    _objHeroParent.transform.localScale = new Vector3(hero_p.Scale * 1.3f, hero_p.Scale * 1.3f, hero_p.Scale * 1.3f);
                }
                else if (pos == 2)
                {
                    _objHeroParent.transform.localPosition = new Vector3(hero_p.x2, hero_p.y2, hero_p.z2);
                    _objHeroParent.transform.localScale = new Vector3(hero_p.Scale, hero_p.Scale, hero_p.Scale);
                }
                else if (pos == 3)
                {
                    _objHeroParent.transform.localPosition = new Vector3(hero_p.x3, hero_p.y3, hero_p.z3);
                    _objHeroParent.transform.localScale = new Vector3(hero_p.Scale, hero_p.Scale, hero_p.Scale);
                }
                CommonFun.SetUnitRoleParticleScale(_objHeroParent, _objHeroParent.transform.localScale.x * 0.65f);
            }
        }
    }


    private void OnClickBtnHero(int index)
    {
    }

    /// <summary>
    /// Reverses the unfold. It hides the hero group, moves the six lower tabs back up by the hero
    /// count, restores the column height and puts the column at its top. If no hero toggles exist,
    /// it only hides the group.
    /// </summary>
    private void WeaponFold()
    {
        go_BtnGroupSecond.gameObject.SetActive(false);
        if (heroElts.Count > 0)
        {
            UpdatePosition(m_btnLevel, heroElts.Count, false);
            UpdatePosition(m_btnJazz, heroElts.Count, false);
            UpdatePosition(m_btnGuild, heroElts.Count, false);
            UpdatePosition(m_btnLenus, heroElts.Count, false);
            UpdatePosition(m_btn3V3, heroElts.Count, false);
            UpdatePosition(m_btnTowerDun, heroElts.Count, false);

            trScrollRect.sizeDelta = new Vector2(0, f_cHeroScrollY);
            Vector2 vt = new Vector2(0, 0);
            trScrollRect.GetComponent<RectTransform>().anchoredPosition = vt;
        }
    }
    /// <summary>
    /// The five list tabs follow the same sequence. Ignore the off event, reset row numbering, the
    /// header and the scrollbar, close the operator panel and the rig, and reset paging in Info.
    /// Then destroy the old rows, restore the content height, fold the weapon group if it is open,
    /// highlight this tab, clear the selected unit, and request ranks 1 to 10.
    /// </summary>
    public void ClickLevel()
    {
        if (!m_btnLevel.isOn)
        {
            return;
        }
        connentElts.Clear();
        // Resetting before the request means the reply's rows are numbered from 1.
        index = 1;
        ChangeTitle(0);

        SetScrollBarValue();
        SetOperatorState();
        DestroyheroCheckAcrion();
        is_Drag = false;
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.LevelRank;
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        if (go_BtnGroupSecond.gameObject.activeSelf)
        {
            WeaponFold();
        }
        
        ChangeTabTextColor(1);
        // Setting this to 0 makes the next weapon selection see an even count and unfold the hero
        // group.
        iClick = 0;
        OpenTabItemSelectSmall(false);

        Info.i_selectUnitID = -1;
        // The range is read from Info after the reset, so the request covers ranks 1 to 10.
        FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);
    }
    /// <summary>
    /// Same sequence as ClickLevel for the nobility list, with header 1 and tab text 2.
    /// </summary>
    public void ClickJazz()
    {
        if (!m_btnJazz.isOn)
        {
            return;
        }

        connentElts.Clear();
        index = 1;
        ChangeTitle(1);
        SetScrollBarValue();
        SetOperatorState();
        DestroyheroCheckAcrion();
        is_Drag = false;
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.NobilityRank;
        if (go_BtnGroupSecond.gameObject.activeSelf)
        {
            WeaponFold();
        }
       
        ChangeTabTextColor(2);
        iClick = 0;
        OpenTabItemSelectSmall(false);

        Info.i_selectUnitID = -1;
        FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);
    }

    /// <summary>
    /// Same sequence as ClickLevel for the guild list, with header 2 and tab text 3. With this
    /// type, the operator panel is filled from guild info.
    /// </summary>
    public void ClickGuild()
    {

        if (!m_btnGuild.isOn)
        {
            return;
        }

        connentElts.Clear();
        index = 1;
        ChangeTitle(2);
        SetScrollBarValue();
        SetOperatorState();
        DestroyheroCheckAcrion();
        is_Drag = false;
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.GuildRank;
        if (go_BtnGroupSecond.gameObject.activeSelf)
        {
            WeaponFold();
        }
        
        ChangeTabTextColor(3);
        iClick = 0;
        OpenTabItemSelectSmall(false);

        Info.i_selectUnitID = -1;
        FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);
    }

    /// <summary>
    /// Same sequence as ClickLevel for the Lenus list. It uses header 3, which it shares with 3V3,
    /// and tab text 4.
    /// </summary>
    public void ClickLenus()
    {
        if (!m_btnLenus.isOn)
        {
            return;
        }

        connentElts.Clear();
        index = 1;
        ChangeTitle(3);
        SetScrollBarValue();
        SetOperatorState();
        DestroyheroCheckAcrion();
        is_Drag = false;
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.LenusRank;
        if (go_BtnGroupSecond.gameObject.activeSelf)
        {
            WeaponFold();
        }
        ChangeTabTextColor(4);
        iClick = 0;
        OpenTabItemSelectSmall(false);

        Info.i_selectUnitID = -1;
        FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);

    }

    /// <summary>
    /// Same sequence as ClickLevel for the 3V3 list, with header 3 and tab text 5.
    /// </summary>
    public void Click3V3()
    {
        if (!m_btn3V3.isOn)
        {
            return;
        }

        connentElts.Clear();
        index = 1;
        ChangeTitle(3);
        SetScrollBarValue();
        SetOperatorState();
        DestroyheroCheckAcrion();
        is_Drag = false;
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.Rank3V3;
        if (go_BtnGroupSecond.gameObject.activeSelf)
        {
            WeaponFold();
        }
        ChangeTabTextColor(5);
        iClick = 0;
        OpenTabItemSelectSmall(false);

        Info.i_selectUnitID = -1;
        FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);
    }

    /// <summary>
    /// Same sequence as ClickLevel for the tower list, with header 5 and tab text 6.
    /// </summary>
    public void ClickTowerDun()
    {
        if (!m_btnTowerDun.isOn)
        {
            return;
        }

        connentElts.Clear();
        index = 1;
        ChangeTitle(5);
        SetScrollBarValue();
        SetOperatorState();
        DestroyheroCheckAcrion();
        is_Drag = false;
        go_objExWeapon.gameObject.SetActive(false);
        m_scrollRect.gameObject.SetActive(true);
        foreach (Transform t in go_objLevel.transform)
        {
            Destroy(t.gameObject);
        }
        contentScrollRect.sizeDelta = new Vector2(0, f_cScrollY);
        Info.i_rankStart = 1;
        Info.e_rankType = EnumRankListType.TowerDun;
        if (go_BtnGroupSecond.gameObject.activeSelf)
        {
            WeaponFold();
        }
        ChangeTabTextColor(6);
        iClick = 0;
        OpenTabItemSelectSmall(false);

        Info.i_selectUnitID = -1;
        FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);
    }

    /// <summary>
    /// Handles a common rank page. An empty page sets is_Drag and moves i_rankStart back by 10, for
    /// example from 11 to 1. It then shows the own-rank area with the rank it received, while the
    /// stored own entry stays as it was. Otherwise the rows are created first, and only then are
    /// the rank and own entry stored and the own-rank area filled.
    /// </summary>
    public void InitData(int iRankListType, int myRank, RankListCommon myData, List<RankListCommon> lRankListCommon)
    {
        if (lRankListCommon.Count <= 0)
        {
            is_Drag = true;
            Info.i_rankStart -= 10;
            m_myRank = myRank;
            SetCurrentRankText((EnumRankListType)iRankListType);
            return;
        }
        InitItem(lRankListCommon, (EnumRankListType)iRankListType);
        m_myRank = myRank;

        m_rankCommonOneSelf = myData;
        SetCurrentRankText((EnumRankListType)iRankListType);
    }

    /// <summary>
    /// Creates a row for each entry, numbering on from index, then records itemCount and moves
    /// i_rankStart forward by 10. Example: a first page of 10 leaves index, itemCount and
    /// i_rankStart at 11.
    /// </summary>
    public void InitItem(List<RankListCommon> lRankListCommon, EnumRankListType erType)
    {
        foreach (RankListCommon item in lRankListCommon)
        {
            CreateLevelItem(index, item, erType);
            index++;
        }

        itemCount = index;
        Info.i_rankStart += 10;
    }

    /// <summary>
    /// Picks the row prefab by list type; 3V3, Lenus and tower share one. The row is then placed as
    /// in CreatePerWeaponItem, and the matching row component is initialised. GetComponent returns
    /// null when the prefab lacks that component, so such a row is left unfilled.
    /// </summary>
    private void CreateLevelItem(int index, RankListCommon item, EnumRankListType rlType)
    {
        string type = string.Empty;
        switch (rlType)
        {
            case EnumRankListType.LevelRank:
                {
                    type = "RankLevelElt";
                }
                break;
            case EnumRankListType.NobilityRank:
                {
                    type = "RankjazzlElt";
                }
                break;
            case EnumRankListType.GuildRank:
                {
                    type = "RankguildlElt";
                }
                break;
            case EnumRankListType.Rank3V3:
            case EnumRankListType.LenusRank:
            case EnumRankListType.TowerDun:
                {
                    type = "Rank3v3Elt";
                }
                break;
        }
        // The entry's rank is overwritten with its position in the list, so the row and its object
        // name show the running number rather than the received value.
        item.iRank = index;
        GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get(type));
        go.name = type + item.iRank;
        connentElts.Add(go);

        RectTransform rtf = go.GetComponent<RectTransform>();
        rtf.SetParent(go_objLevel.transform);
        JUtil.InitTransform(rtf);

        rtf.anchorMax = 0.5f * Vector2.one;
        rtf.anchorMin = 0.5f * Vector2.one;
        Vector2 vt = new Vector2(0, (index - 1) * -73);
        rtf.anchoredPosition = vt;
        if (-(index * -73) > contentScrollRect.rect.height)
        {
            contentScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -(index * -73));
        }
        switch (rlType)
        {
            case EnumRankListType.LevelRank:
                {
                    PageRankLevelElt per = rtf.GetComponent<PageRankLevelElt>();
                    if (per != null)
                    {
                        per.InitItem(item);
                    }
                }
                break;
            case EnumRankListType.NobilityRank:
                {
                    PageRankjazzlElt per = rtf.GetComponent<PageRankjazzlElt>();
                    if (per != null)
                    {
                        per.InitItem(item);
                    }
                }
                break;
            case EnumRankListType.GuildRank:
                {
                    PageRankguildlElt per = rtf.GetComponent<PageRankguildlElt>();
                    if (per != null)
                    {
                        per.InitItem(item);
                    }
                }
                break;
            case EnumRankListType.Rank3V3:
            case EnumRankListType.LenusRank:
            case EnumRankListType.TowerDun:
                {
                    PageRank3v3Elt per = rtf.GetComponent<PageRank3v3Elt>();
                    if (per != null)
                    {
                        per.InitItem(item);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Colours tab `type` as selected and the other six as unselected. type must be 0 to 6 to match
    /// one tab.
    /// </summary>
    private void ChangeTabTextColor(int type)
    {
        for (int i = 0; i < 7; i++)
        {
            textTabFrist[i].color = Info.ToggleTextColor(i == type ? true : false);
        }
    }

    /// <summary>
    /// Shows only the header at index and hides the rest. An index outside 0 to 5 hides all six.
    /// </summary>
    public void ChangeTitle(int index)
    {
        for (int n = 0; n < 6; n++)
        {
            goTitles[n].SetActive((n == index) ? true : false);
        }
    }

    /// <summary>
    /// Moves a tab vertically by 5 plus 58 per hero. Opening moves it down by that amount and
    /// closing moves it back up by the same amount, so an open and a close with the same index
    /// cancel out. Example: index 4 moves it 5 + 4 × 58 = 237 units.
    /// </summary>
    private void UpdatePosition(Toggle btn, int index, bool isOpen = true)
    {
        float y = isOpen ? btn.transform.GetComponent<RectTransform>().anchoredPosition.y + (-5f) + index * -58 : btn.transform.GetComponent<RectTransform>().anchoredPosition.y - (-5f) - index * -58;
        btn.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(btn.transform.GetComponent<RectTransform>().anchoredPosition.x, y);
    }

    /// <summary>
    /// Builds one hero toggle inside the weapon group and joins it to the group's ToggleGroup. It
    /// is placed at y = index × -58, and the tab column grows by its height plus 10. An x scale of
    /// -1 mirrors it horizontally.
    /// </summary>
    private void CreateRheroElt(Unit_config unit, int index)
    {
        var str = "RankingHeroElt";
        GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get(str));
        go.name = str + unit.UnitID;
        Toggle toggle = go.GetComponent<Toggle>();
        toggle.group = go_BtnGroupSecond.GetComponent<ToggleGroup>();

        RectTransform rtf = go.GetComponent<RectTransform>();
        rtf.SetParent(go_BtnGroupSecond.transform);

        rtf.localPosition = Vector3.zero;
        rtf.localRotation = Quaternion.identity;
        rtf.localScale = new Vector3(-1, 1, 1);

        rtf.anchorMax = 0.5f * Vector2.one;
        rtf.anchorMin = 0.5f * Vector2.one;
        Vector2 vt = new Vector2(0, index * -58);
        rtf.anchoredPosition = vt;
        heroElts.Add(go);
        trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, trScrollRect.rect.height + ((rtf.rect.height + 10)));

        RankingHeroElt rankingHeroElt = rtf.GetComponent<RankingHeroElt>();
        if (rankingHeroElt != null)
        {
            rankingHeroElt.SetHeroInfo(unit);
        }
    }


    /// <summary>
    /// Requests the detailed equip view of whoever holds rank 1 on the latest equip page. Nothing
    /// happens if that rank is not on the page.
    /// </summary>
    public void OnClickHero1()
    {
        if (rankListPerEquips.Count > 0)
        {
            RankListPerEquip rpe = rankListPerEquips.Find(e => e.iRank == 1);
            if (rpe != null)
            {
                FenviDex.JNetClient.Obj.LookUpPersonalWeapon_REQ(rpe.lAccountId, rpe.UnitId);
            }
        }
    }

    /// <summary>
    /// Same as OnClickHero1, for rank 2.
    /// </summary>
    public void OnClickHero2()
    {
        if (rankListPerEquips.Count > 0)
        {
            RankListPerEquip rpe = rankListPerEquips.Find(e => e.iRank == 2);
            if (rpe != null)
            {
                FenviDex.JNetClient.Obj.LookUpPersonalWeapon_REQ(rpe.lAccountId, rpe.UnitId);
            }
        }
    }

    /// <summary>
    /// Same as OnClickHero1, for rank 3.
    /// </summary>
    public void OnClickHero3()
    {
        if (rankListPerEquips.Count > 0)
        {
            RankListPerEquip rpe = rankListPerEquips.Find(e => e.iRank == 3);
            if (rpe != null)
            {
                FenviDex.JNetClient.Obj.LookUpPersonalWeapon_REQ(rpe.lAccountId, rpe.UnitId);
            }
        }
    }


    /// <summary>
    /// 组队操作台
    /// </summary>
    public void OnClickFormATeamOperatorInfo(RankInfo rankInfo = null,JGuildRecommendInfo guildInfo = null)
    {
        // The panel is created the first time and reused afterwards. It is attached to this page
        // with its top-left pivot at (-130, 147) from the centre. On the guild list it is filled
        // from guild info; on other lists from rank info, together with whether the chosen account
        // is the player's own. The last call flips its visibility, so a shown panel hides and a
        // hidden one shows.
        Transform parent = base.transform;
        if (formATeamOperator == null)
        {
            GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_formateam_operator_item"));
            go.name = "OperatorGo";
            RectTransform rect = (RectTransform)go.transform;
            rect.gameObject.SetActive(true);
            rect.SetParent(parent);
            JUtil.InitTransform(rect);
            float py = 0;
            if ((Info.i_Rank == itemCount || Info.i_Rank == (itemCount - 1) || Info.i_Rank == itemCount - 2) && Info.i_Rank >= 8)
            {
                py = contentScrollRect.sizeDelta.y / 2 - ((Info.i_Rank - 1) * 73) - 40 + rect.sizeDelta.y - 50;
            }
            else
            {
                py = contentScrollRect.sizeDelta.y / 2 - ((Info.i_Rank - 1) * 73) - 50;
            }
            Vector2 vt = new Vector2(-130, 147);
            rect.anchoredPosition = vt;
            rect.anchorMin = new Vector2(0.5f, 0.5f);
            rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.pivot = new Vector2(0, 1f);
            formATeamOperator = go.GetComponent<FormATeamOperator>();
        }
        else
        {
            RectTransform rect = (RectTransform)formATeamOperator.gameObject.transform;
            rect.SetParent(parent);
            JUtil.InitTransform(rect);
            float py = 0;
            if ((Info.i_Rank == itemCount || Info.i_Rank == (itemCount - 1) || Info.i_Rank == itemCount - 2) && Info.i_Rank >= 8)
            {
                py = contentScrollRect.sizeDelta.y / 2 - ((Info.i_Rank - 1) * 73) - 40 + rect.sizeDelta.y - 50;
            }
            else
            {
                py = contentScrollRect.sizeDelta.y / 2 - ((Info.i_Rank - 1) * 73) - 50;
            }
            Vector2 vt = new Vector2(-130, 147);
            rect.anchoredPosition = vt;
            rect.anchorMin = new Vector2(0.5f, 0.5f);
            rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.pivot = new Vector2(0, 1f);
        }
        if (Info.e_rankType == EnumRankListType.GuildRank)
        {
            formATeamOperator.InitDataGuild(guildInfo);
        }
        else
        {
            formATeamOperator.InitDataRank(rankInfo, Info.e_rankType, Info.i_otherAccountid == Info.jAccountInfo.m_nAccountUID, Info.i_otherAccountid);
        }
        SetOperatorState(!isFormATeamOperatorShow);
    }

    /// <summary>
    /// Sets the panel's visibility and the flag together. The flag changes even when no panel has
    /// been created yet.
    /// </summary>
    public void SetOperatorState(bool bShow)
    {
        if (formATeamOperator != null)
        {
            formATeamOperator.gameObject.SetActive(bShow);
        }
        isFormATeamOperatorShow = bShow;
    }

    /// <summary>
    /// Hides the panel if it is shown and returns whether it was shown. Every tab handler calls
    /// this to close the panel before switching.
    /// </summary>
    public bool SetOperatorState()
    {
        bool isOpen = false;
        if (formATeamOperator != null && isFormATeamOperatorShow)
        {
            isOpen = true;
            formATeamOperator.gameObject.SetActive(false);
            isFormATeamOperatorShow = false;
        }
        return isOpen;
    }

    /// <summary>
    /// Clears the selection on every tracked row. The row component is chosen by the current
    /// Info.e_rankType, and rows without that component are skipped.
    /// </summary>
    public void SetALLImageBc()
    {
        foreach (var item in connentElts)
        {
            switch (Info.e_rankType)
            {
                case EnumRankListType.PersonalEquipRank:
                    {
                        if (item != null)
                        {
                            PageRankExWeaponlElt pr = item.transform.GetComponent<PageRankExWeaponlElt>();
                            if (pr != null)
                            {
                                pr.SetSelState(false);
                            }
                        }
                    }
                    break;
                case EnumRankListType.GuildRank:
                    {
                        if (item != null)
                        {
                            PageRankguildlElt pr = item.transform.GetComponent<PageRankguildlElt>();
                            if (pr != null)
                            {
                                pr.SetSelState(false);
                            }
                        }
                    }
                    break;
                case EnumRankListType.LevelRank:
                    {
                        if (item != null)
                        {
                            PageRankLevelElt pr = item.transform.GetComponent<PageRankLevelElt>();
                            if (pr != null)
                            {
                                pr.SetSelState(false);
                            }
                        }
                    }
                    break;
                case EnumRankListType.NobilityRank:
                    {
                        if (item != null)
                        {
                            PageRankjazzlElt pr = item.transform.GetComponent<PageRankjazzlElt>();
                            if (pr != null)
                            {
                                pr.SetSelState(false);
                            }
                        }
                    }
                    break;
                case EnumRankListType.Rank3V3:
                case EnumRankListType.LenusRank:
                case EnumRankListType.TowerDun:
                    {
                        if (item != null)
                        {
                            PageRank3v3Elt pr = item.transform.GetComponent<PageRank3v3Elt>();
                            if (pr != null)
                            {
                                pr.SetSelState(false);
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the scrollbar to value 1. Tab switches and the detail view call this.
    /// </summary>
    public void SetScrollBarValue()
    {
        if (mScrollbar != null)
        {
            mScrollbar.value = 1;
        }
    }

    /// <summary>
    /// Destroys the model rig before PageMgr removes the page.
    /// </summary>
    public void Close()
    {
        if (_heroCheckAcrion != null)
        {
            Destroy(_heroCheckAcrion.gameObject);
        }
        PageMgr.RemoveTop(this);
    }
}
