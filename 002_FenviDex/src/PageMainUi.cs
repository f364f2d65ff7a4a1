/*
 * Drives the main in-game HUD. Awake binds UI children by path, and RefeshFuncElt lays out the
 * function buttons from MainUiFunClient_config into six containers. Each frame, Update compares
 * account level, experience, energy, portrait, nobility emblem and the experience-bonus marker
 * against cached values, redrawing only what changed, and fires periodic network checks. Button
 * commands go through OpenPopup into OpenPopupFromNet, which turns a command string into a page or
 * a network request. The static obj field exposes the live instance between OnEnable and
 * OnDestroy. Start also fills the chat preview, computes fly-in targets, and launches coroutines
 * for the first-login popups, queued new-function fly-ins and the opening CG.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using FastBuf;
using System.Linq;
using UnityEngine.Events;

/// <summary>
/// Needs a Canvas on the same GameObject and a fixed child hierarchy. Awake finds children by path
/// and dereferences many lookups directly, so a renamed or moved child in the prefab stops Awake
/// with an exception.
/// </summary>
public class PageMainUi : MonoBehaviour
{
    //==========Fields==========
    [HideInInspector]
    public static PageMainUi obj = null;

    /// <summary>
    /// 功能按钮类型
    /// </summary>
    private enum BtnFuncType
    {
        eTop = 1,	//上方按钮类型
        eMiddle = 2,//中间按钮类型
        eBottom = 3,//下方按钮类型
    }

    /// <summary>
    /// 功能按钮类型
    /// </summary>
    public enum FuncEltType
    {
        ETopHor = 1,
        ETopVir,
        EBottomHor,
        EBottonVir,
        ENav,
        EMoreFunc,
    }

    #region 主界面元素
    private Canvas canvas = null;

    private Image imgEyeOpen = null;
    private Image imgEyeClose = null;
    private Button btnEye = null;

    private Text textLv = null;
    //爵服
    private Image imageJazz = null;
    private Image accountPic = null;
    private Text textProperty = null;
    private Text m_txtWarPower = null;	//战斗力显示
    private Text textExp = null;
    private Image imgExpBar = null;
    private Text textEnargy = null;
    private Image imgEnargyBar = null;
    private Text textAccountName = null;
    /// <summary>
    /// Parent of the five chat rows; UpdateChat stacks the rows inside it and resizes it to their
    /// total height.
    /// </summary>
    private RectTransform rtScrollRect = null;          //滚动内容框
    private ScrollRect scrollRect = null;               //滚动框
    private bool isMidFuncOpen = false;                 //中间区域战斗功能区域是否打开标志
    private bool isRunOpenMidFuncLogic = false;         //中间区域战斗功能区域是否打开运行标志
    private float midOpenRate = 0f;                     //进度
    private int midRightGridElementNum = 0;        //中间右边区域可存放的按钮个数
    private bool isRunBottomFuncLogic = false;
    private bool isBottomFuncOpen = false;
    private float expBarWidth = 0f;
    private float enargyBarWidth = 0f;

    public NpcPanelController npcPanelControl = null;		//任务提醒
    private RectTransform rtImgBomShadow = null;
    private ImageRotationEffect stretchEffect = null;       //中间区域战斗功能区域背景图形状状态控制
    private bool isHideOtherPlayers = false;
    /// <summary>
    /// 中间切换滑动开关
    /// </summary>
    private RectTransform rtMindSwitch = null;

    private bool isOpenRiskerGroup = false;

    private int curDupId = 0;

    /// <summary>
    /// Filled in Awake from Obj_FuncContainer_1, _2, … until a name is missing, so list index i
    /// holds container i+1. Index 4 is the nav popup and index 5 the more-functions popup; both are
    /// toggled by commands and close buttons.
    /// </summary>
    private List<RectTransform> funcContainerList = new List<RectTransform>();
    /// <summary>
    /// Anchor of the first button per FuncEltType, indexed by type - 1. RefeshFuncElt offsets each
    /// later button from this point using the gap fields below.
    /// </summary>
    private Vector2[] funcStartVector2 = new Vector2[] {new Vector2(-231f, 9.5f), new Vector2(-9f, 110f),  new Vector2(175f, 3f), 
                                                        new Vector2(12.7f, -87.2f), new Vector2(-40.5f, 89f), new Vector2(167.5f, 8.5f)
                                                       };
    /// <summary>
    /// Buttons already placed per FuncEltType value, in slot order. RefeshFuncElt reuses entries by
    /// slot position, and the vertical top list treats entry 0 as the fixed button that never
    /// slides.
    /// </summary>
    private Dictionary<int, List<MainUiFunBtnElt>> funcEltDict = new Dictionary<int, List<MainUiFunBtnElt>>();
    /// <summary>
    /// Per-slot spacing in canvas units. The nav and more-functions grids share navFuncEltGapX/Y,
    /// and SetFuncContainerBgSize also uses navFuncEltGapY as the popup background's row height and
    /// column width.
    /// </summary>
    private float topFuncEltGapX = 74f;
    private float topFuncEltGapY = 85f;
    private float bottomFuncEltGapX = 80f;
    private float bottomFuncEltGapY = 89f;
    private float navFuncEltGapX = 74.5f;
    private float navFuncEltGapY = 85f;

    #region 待拆分
    //组队与匹配
    private Transform m_rtFormATeam = null;
    private Button m_btnGoForTeam = null;
    private Image m_imgBtnGoForTeam = null;
    private Button m_btnTeamMember_0 = null;
    private Button m_btnTeamMember_1 = null;
    private Text m_txtGoForTeam = null;
    private Transform m_trTeamMember_0 = null;
    private Transform m_trTeamMember_1 = null;
    private Image m_imgTeamMemberIcon_0 = null;
    private Image m_imgTeamMemberIcon_1 = null;
    private Image m_imgLeader_0 = null;
    private Image m_imgLeader_1 = null;
    private Transform m_trMatch = null;
    private Text m_txtTargetType = null;
    private Text m_txtMatch = null;
    private Button m_btnCancelMatch = null;
    private Text m_txtBtnCancelMatch = null;
    public FormATeamOperator formATeamOperator = null;
    public bool isFormATeamOperatorShow = false;
    private Image m_imgSelLeader = null;

    #endregion

    //上方竖排功能开关
    private Button _btnTopVirSwitch = null;
    private GameObject _objTopVirClose = null;
    private GameObject _objTopVirOpen = null;
    private ImageRotationEffect _btnTopVirSwitchEff = null;
    private bool _isRunTopVirFunLogic = false;
    private bool _isTopVirFunStrength = false;

    private Button _btnCloseNavFunc = null;
    private Button _btnCloseMoreFunc = null;
    private bool _isShowMoreFunc = false;
    private const int navRowNum = 3;
    private const int moreFuncRowNum = 6;

    //功能开放提示
    private Transform trTips = null;
    private Image imageTipIcon = null;
    private Text txtTipTitle = null;
    private Text txtTipConent = null;

    private GameObject m_goExperience = null;
    private GUIEffect gui_eff = null;
    #endregion

    /// <summary>
    /// Public static so other UI code can read the height offset without holding this instance.
    /// </summary>
    public static float bottomGap = 107.8f; //战斗按钮和底层区域的高度差距
    /// <summary>
    /// timeGap is per element: SetTopVirSwitch gives the switch a slide duration of count *
    /// timeGap, so three vertical buttons take 0.084 s.
    /// </summary>
    private float timeGap = 0.028f;//每次移动时间间隔
    private float timeMax = 0.2f;//移动时间
    private float minTime = 0.1f;//缓动时间最小值

    /// <summary>
    /// Static, so the first-login popup sequence in CheckShowAutoPopup runs once per process even
    /// if the HUD is rebuilt.
    /// </summary>
    public static bool showOnce = false;

    /// <summary>
    /// Static guard set once the guild-war message box has been shown; nothing in this class resets
    /// it, so the box appears at most once per process.
    /// </summary>
    private static bool showAutoPopupGuildWar = false;
    /// <summary>
    /// Last guild-war countdown seen by CheckGuildWar. A change from a positive value to zero or
    /// below is how the start of the war is detected.
    /// </summary>
    static public int guildWarRemainTime = 0;

    private Vector2 bottomStartPos = new Vector2(996.23f, -15.4f);//隐藏状态下的补运营按钮下标位置

    /// <summary>
    /// -1 is a sentinel that never equals a real value, so the first frame always draws every
    /// field. UpdateValue also uses it to skip the level-up side effects on that first fill.
    /// </summary>
    private int dimondValue = -1;
    private int accountLvValue = -1;
    private int unitValue = -1;
    private int expValue = -1;
    private int enargyValue = -1;
    private string chatValue = string.Empty;
    /// <summary>
    /// Raw experience total last drawn. It is checked before the heavier ratio lookup in UpdateExp.
    /// </summary>
    private int lastExp = -1;
    /// <summary>
    /// Tutorial tags held here are re-enabled by ResumeMidTutos and ResumeBottomTutos, and the
    /// lists are then emptied.
    /// </summary>
    private List<TutorialTag> m_listMidTutoBackUp = new List<TutorialTag>();			//中间区域的教学点
    private List<TutorialTag> m_listBottomTutoBackUp = new List<TutorialTag>();			//底部区域的教学点

    private List<FunOpenData> m_listFunOpenData = new List<FunOpenData>();

    /// <summary>
    /// Backing value for the write-only NobilityLv property; -1 forces the emblem to load on the
    /// first UpdateJazz.
    /// </summary>
    private int _NobilityLv = -1; 

    //==========Methods==========
    public bool NavFunctionVisible
    {
        get
        {
            // Index 4 is Obj_FuncContainer_5, the nav popup opened by "openNavFunction".
            return funcContainerList[4].gameObject.activeSelf;
        }
    }

    public bool MoreFunctionVisible
    {
        get
        {
            // Index 5 is Obj_FuncContainer_6, the more-functions popup opened by "openMoreFunc".
            return funcContainerList[5].gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 更新战斗力
    /// </summary>
    /// <returns></returns>
    public void RefreshWarPower()
    {
        // Reads the current battle-party score from the dictionary data. Callers must run after
        // Awake has bound m_txtWarPower.
        int iFightingPower = Info.Dict.GetBatttlePartyScore();
        m_txtWarPower.text = iFightingPower.ToString();
    }

    /// <summary>
    /// 开关上方菜单按钮
    /// </summary>
    /// <returns></returns>
    public void ShintTopVirElt()
    {
        // Ignored while a slide is running so two coroutines never drive the same buttons. It also
        // needs at least two vertical top buttons, because the first one stays in place and only
        // the rest move.
        if (!_isRunTopVirFunLogic && funcEltDict[2].Count > 1)
        {
            StartCoroutine(TopVirEltShintLogic());
        }
    }

    /// <summary>
    /// 功能按钮更新
    /// </summary>
    /// <returns></returns>
    public void RefMainUiFuncBtn()
    {
        RefeshFuncElt();
    }

    /// <summary>
    /// 购买体力
    /// </summary>
    /// <returns></returns>
    public void BuyPhysicalStrength()
    {
        // Gathers the values for the purchase prompt: purchases so far versus the VIP limit, the
        // cubic price for this purchase, and the fixed energy amount from the "BuyGogi" static
        // config, narrowed to short.
        byte byLeftCnt = Info.jAccountInfo.m_byBuyGogiCnt;
        byte byMaxCnt = Info.GetVIPCount(JDict.ERefreshBuyType.eBuyGogiCnt);
        string sCubicType = MoneyInfo.GetTypeName(JClass.EMoneyType.eCubic);
        int iCubic = Info.GetVIPRefreshPrice(JDict.ERefreshBuyType.eBuyGogiCnt);
        string sCubic = sCubicType + " " + iCubic.ToString();
        string sMoneyType = MoneyInfo.GetTypeName(JClass.EMoneyType.eGogi);
        short sMoney = (short)ConfigMgrHelper.GetOldStaticConfig("BuyGogi");
        string sMoneyUsed = sMoneyType + " " + sMoney.ToString();
        // The last argument reads as "left / max", for example "2 / 5" when two of five purchases
        // are used.
        string msg = STR.Get("UI0559", sCubic, sMoneyUsed, byLeftCnt.ToString() + " / " + byMaxCnt.ToString());
        // The box is opened through the comma-separated command syntax; the Yes button carries the
        // finish_buy_gogi command, and the No button only closes the box.
        PageMgr.obj.ExcuteCommand("+MsgBox,Title:UI0568,Text:" + msg + ",BtnYes:UI0003/finish_buy_gogi,BtnNo:UI0118");
    }

    public void OpenAccount()
    {
        //加入英雄界面
        PageMgr.Add("PopupEquipment");
    }

    public void OpenChat()
    {
        //加入查看聊天界面功能项
        OpenPopup("+PopupChat");
    }

    public void OpenPopup(string cmd)
    {
        // The nav popup is closed before any command, so picking an entry inside it also dismisses
        // it.
        if (funcContainerList[4].gameObject.activeSelf)
        {
            funcContainerList[4].gameObject.SetActive(false);
        }

        // An empty or null command only closes the nav popup.
        if (string.IsNullOrEmpty(cmd))
        {
            return;
        }
        // Only the text before the first comma becomes the command. It is stored in Info.strCmd,
        // where OpenPopupFromNet reads it, so that method can also be called from elsewhere after
        // setting Info.strCmd directly.
        string[] tempCmd = cmd.Split(',');
        Info.strCmd = tempCmd[0];
        OpenPopupFromNet();
    }

    public void OpenPopupFromNet()
    {
        // Known keys either add a page directly or send a request whose reply opens the page. For
        // example, "openFriend" only calls GetFriendInfos_C2S here.
        switch (Info.strCmd)
        {
            case "openEventList":
                PageEventList.bOpenFromAccrueConnect = false;
                FenviDex.JNetClient.Obj.EventList_REQ();
                break;
            case "openActivityOfNew":
                PageActivity.requestData = 1;
                FenviDex.JNetClient.Obj.RequestNewActivityList();
                break;
            case "openFriend":
                FenviDex.JNetClient.Obj.GetFriendInfos_C2S();
                break;
            case "openQuest":
                Info.bShowDailyQuest = false;
                PageMgr.Add("PopupStoryQuestList");
                break;
            case "openDailyQuest":
                PageMgr.Add("PopupDailyTask");
                break;
            case "openAltar":
                FenviDex.JNetClient.Obj.PremDimPullList_REQ();
                break;
            case "openGuild":
                FenviDex.JNetClient.Obj.GuildList_REQ();
                // Registers a one-off handler for ack 79 with the "open_guild" command, so the
                // guild page opens when the list reply arrives.
                CommandMgr.sharedMgr().AddAckCallBack(79, "open_guild", 0);
                break;
            case "openDailySign":
                FenviDex.JNetClient.Obj.RequestDailySignInfo();
                break;
            case "openPublicHouseGambling":
                CoroutineMgr.single.CombatLogin_REQ();
                break;
            case "openGem":
                PageMgr.Add("PopupGem");
                break;
            case "openSevenDayGift":
                FenviDex.JNetClient.Obj.GetSevenEventList_REQ(2);
                break;
            case "openNavFunction":
                funcContainerList[4].gameObject.SetActive(true);
                break;
            case "openRank":
                PageMgr.Add("PopupRankingList");
                break;
            case "openGuide":
                FenviDex.JNetClient.Obj.GetSevenEventList_REQ(2);
                break;
            // Matched on purpose so the key does not fall through to the generic command executor.
            case "openCommerce":
                //重阳节此功能关闭
                break;
            case "openMoreFunc":
                // The flag and the container's active state are kept equal; the
                // Btn_CloseContainer6 listener in Awake resets both.
                _isShowMoreFunc = true;
                funcContainerList[5].gameObject.SetActive(_isShowMoreFunc);
                break;
            case "openSetting":
                PageMgr.Add("PopupSystemOption");
                break;
            case "openRechargePanel":
                FenviDex.JNetClient.Obj.RequestGetChargeInfo_REQ();
                break;
            // Any other string is executed as a raw PageMgr command, for example "+PopupChat" from
            // OpenChat.
            default:
                PageMgr.obj.ExcuteCommand(Info.strCmd);
                break;
        }
    }

    public void CloseNavFunction(int flg = 1, bool show = false)
    {
        // flg selects the containers: 1 is the nav popup, 2 is the more-functions popup, 3 is
        // both, and any other value does nothing. show sets the active state of each selected one,
        // so CloseNavFunction(3, true) opens both.
        List<int> indexList = new List<int>();
        if (flg == 1 || flg == 3)
        {
            indexList.Add(4);
        }
        if (flg == 2 || flg == 3)
        {
            indexList.Add(5);
        }
        foreach(int index in indexList)
        {
            // Guards against being called before Awake has filled the list or after a container
            // was destroyed.
            if (funcContainerList.Count > index && funcContainerList[index] != null)
            {
                funcContainerList[index].gameObject.SetActive(show);
            }
        }
    }

    //=================================

    void OnEnable()
    {
        // Unity runs Awake before the first OnEnable, so the bound text fields exist here; the war
        // power is refreshed on every re-enable.
        RefreshWarPower();

        obj = this;

        //刷新开放功能数据
        UpDateOpenFunData();

        //检查组队功能显示
        SetFormATeamInfo();
    }

    void Awake()
    {
        // sortingOrder 20 sets where this canvas draws among other canvases that share the UI
        // camera.
        canvas = GetComponent<Canvas>();
        canvas.sortingOrder = 20;

        SetUICam();

        Transform trTemp = null;

        int funcCheckIndex = 1;
        // Collects Obj_FuncContainer_1, _2, … in order and stops at the first missing number; a
        // gap in the numbering drops every later container.
        while(true)
        {
            trTemp = transform.FindChild("Obj_FuncContainer_" + funcCheckIndex);
            if (trTemp == null)
            {
                break;
            }
            funcContainerList.Add(trTemp.GetComponent<RectTransform>());

            funcCheckIndex++;
        }

        // Each close button hides only its own popup. The more-functions one also resets
        // _isShowMoreFunc so the flag matches the container's visibility.
        _btnCloseNavFunc = transform.FindChild("Obj_FuncContainer_5/Btn_CloseContainer5").GetComponent<Button>();
        if (_btnCloseNavFunc != null)
        {
            _btnCloseNavFunc.onClick.AddListener(() => 
            { 
                funcContainerList[4].gameObject.SetActive(false);
            });
        }

        _btnCloseMoreFunc = transform.FindChild("Obj_FuncContainer_6/Btn_CloseContainer6").GetComponent<Button>();
        if (_btnCloseMoreFunc != null)
        {
            _btnCloseMoreFunc.onClick.AddListener(() =>
            {
                _isShowMoreFunc = false;
                funcContainerList[5].gameObject.SetActive(_isShowMoreFunc);
            });
        }


        #region 绑定元素
        trTemp = transform.FindChild("obj_account_container/img_account_bg/btn_account/img_level_bg/text_level");
        if (trTemp != null)
        {
            textLv = trTemp.GetComponent<Text>();
        }


        trTemp = transform.FindChild("obj_account_container/img_account_bg/btn_account/img_level_bg/ImgJazz");
        if (trTemp != null)
        {
            imageJazz = trTemp.GetComponent<Image>();
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/btn_account/img_frame/img_hero_icon");
        if (trTemp != null)
        {
            accountPic = trTemp.GetComponent<Image>();
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/obj_exp/text_exp");
        if (trTemp != null)
        {
            textExp = trTemp.GetComponent<Text>();
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/obj_fight_power/text_figth_power");
        if (trTemp != null)
        {
            m_txtWarPower = trTemp.GetComponent<Text>();
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/obj_strength/text_strength");
        if (trTemp != null)
        {
            textEnargy = trTemp.GetComponent<Text>();
        }

        // Full bar widths are captured once from the prefab layout. UpdateExp and the energy
        // display scale against them, so they must be read before any code resizes the bars.
        trTemp = transform.FindChild("obj_account_container/img_account_bg/obj_exp/img_exp_barBg/img_exp_bar");
        if (trTemp != null)
        {
            imgExpBar = trTemp.GetComponent<Image>();
            expBarWidth = imgExpBar.GetComponent<RectTransform>().rect.width;
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/obj_strength/img_strength_barBg/img_strength_bar");
        if (trTemp != null)
        {
            imgEnargyBar = trTemp.GetComponent<Image>();
            enargyBarWidth = imgEnargyBar.GetComponent<RectTransform>().rect.width;
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/btn_account/img_property_bg/text_property");
        if (trTemp != null)
        {
            textProperty = trTemp.GetComponent<Text>();
        }

        trTemp = transform.FindChild("obj_account_container/img_account_bg/obj_account_name/text_account_name");
        if (trTemp != null)
        {
            textAccountName = trTemp.GetComponent<Text>();
        }

        trTemp = transform.FindChild("bottom_mid_right_func/img_shadow");
        if (trTemp != null)
        {
            Image tmpImg = trTemp.GetComponent<Image>();
            rtImgBomShadow = tmpImg.GetComponent<RectTransform>();
            stretchEffect = rtImgBomShadow.GetComponent<ImageRotationEffect>();
        }

        trTemp = transform.FindChild("btn_hideOtherPlayers");
        if (trTemp != null)
        {
            btnEye = trTemp.GetComponent<Button>();
            // The eye button toggles other players on and off through HideOtherPlayers.
            btnEye.onClick.AddListener(() => { HideOtherPlayers(); });
        }

        trTemp = transform.FindChild("btn_hideOtherPlayers/img_open");
        if (trTemp != null)
        {
            imgEyeOpen = trTemp.GetComponent<Image>().GetComponent<Image>();
        }

        trTemp = transform.FindChild("btn_hideOtherPlayers/img_close");
        if (trTemp != null)
        {
            imgEyeClose = trTemp.GetComponent<Image>().GetComponent<Image>();
        }

        
        // The vertical top switch starts hidden in Awake; it is only positioned and shown by other
        // code.
        _btnTopVirSwitch = transform.FindChild("Obj_FuncContainer_2/Btn_Switch").GetComponent<Button>();
        if (_btnTopVirSwitch != null)
        {
            _btnTopVirSwitch.onClick.AddListener(() =>
            {
                ShintTopVirElt();
            });

            // Img_Close and Img_Open are kept mutually exclusive from _isTopVirFunStrength.
            _objTopVirClose = _btnTopVirSwitch.transform.FindChild("Img_Close").gameObject;
            _objTopVirOpen = _btnTopVirSwitch.transform.FindChild("Img_Open").gameObject;

            _btnTopVirSwitchEff = _btnTopVirSwitch.GetComponent<ImageRotationEffect>();
        }
        _btnTopVirSwitch.gameObject.SetActive(false);

        rtScrollRect = transform.FindChild("obj_chat/scrollGroup/scrollRect").GetComponent<RectTransform>();
        scrollRect = transform.FindChild("obj_chat/scrollGroup").GetComponent<ScrollRect>();

        npcPanelControl = transform.FindChild("obj_main_task").GetComponent<NpcPanelController>();

        //主线任务tips展示
        trTips = transform.FindChild("obj_func_tip");
        transform.FindChild("obj_func_tip").GetComponent<Button>().onClick.AddListener(() => { OnClickHideTips(); });
        imageTipIcon = transform.FindChild("obj_func_tip/image/image_func").GetComponent<Image>();
        txtTipTitle = transform.FindChild("obj_func_tip/image/text_title").GetComponent<Text>();
        txtTipConent = transform.FindChild("obj_func_tip/image/text_content").GetComponent<Text>();
        #endregion

        #region 待拆分
        //组队
        m_rtFormATeam = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info");
        m_btnGoForTeam = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_form_team/btn_func").GetComponent<Button>();
        m_imgBtnGoForTeam = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_form_team/btn_func").GetComponent<Image>();
        m_btnTeamMember_0 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_0/img_frame").GetComponent<Button>();
        m_btnTeamMember_1 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_1/img_frame").GetComponent<Button>();
        m_txtGoForTeam = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_form_team/text_func").GetComponent<Text>();
        m_trTeamMember_0 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_0").GetComponent<Transform>();
        m_trTeamMember_1 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_1").GetComponent<Transform>();
        m_imgTeamMemberIcon_0 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_0/img_frame/img_hero_icon").GetComponent<Image>();
        m_imgTeamMemberIcon_1 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_1/img_frame/img_hero_icon").GetComponent<Image>();
        m_imgLeader_0 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_0/img_leader").GetComponent<Image>();
        m_imgLeader_1 = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_member_1/img_leader").GetComponent<Image>();

        m_trMatch = transform.FindChild("obj_account_container/obj_formateam_info/obj_match");
        m_txtTargetType = transform.FindChild("obj_account_container/obj_formateam_info/obj_match/txt_target_type").GetComponent<Text>();
        m_txtMatch = transform.FindChild("obj_account_container/obj_formateam_info/obj_match/txt_match").GetComponent<Text>();
        m_btnCancelMatch = transform.FindChild("obj_account_container/obj_formateam_info/obj_match/btn_cancel_match").GetComponent<Button>();
        m_txtBtnCancelMatch = transform.FindChild("obj_account_container/obj_formateam_info/obj_match/btn_cancel_match/txt_cancel_match").GetComponent<Text>();
        m_imgSelLeader = transform.FindChild("obj_account_container/img_account_bg/btn_account/img_leader").GetComponent<Image>();
        m_txtBtnCancelMatch.text = STR.Get("UI0118");
        m_txtMatch.text = STR.Get("UI25635");
        // Cancelling only sends a request while a match is in progress; the argument true is
        // passed to AutoMatch_C2S with the current troop type.
        m_btnCancelMatch.onClick.AddListener(
        () =>
        {
            if (Info.mySelfTroopInfo.Matching)
            {
                FenviDex.JNetClient.Obj.AutoMatch_C2S(Info.mySelfTroopInfo.TroopType, true);
            }
        });

        m_txtGoForTeam.text = STR.Get("UI0792");

        // Slot 0 shows the first troop member whose AccountId differs from the local account.
        // loopCheck stays 0, so the loop takes the first such member, which is the same order
        // SetFormATeamInfo uses for icon 0.
        m_btnTeamMember_0.onClick.AddListener(()=>
        {
            if (Info.mySelfTroopInfo.list.Count > 0)
            {
                TroopMemberInfo memberInfo = null;
                int  loopCheck = 0;
                for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
                {
                    TroopMemberInfo nInfo = Info.mySelfTroopInfo.list[i];
                    if (nInfo != null && nInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        if (loopCheck == 0)
                        {
                            memberInfo = nInfo;
                            break;
                        }
                    }
                }
                OnClickFormATeamOperatorInfo(m_btnTeamMember_0.transform, memberInfo);
            }
        });

        // Slot 1 shows the second non-local member. loopCheck counts the non-local members already
        // passed: in the list [self, A, B], A leaves loopCheck at 1 and B is chosen.
        m_btnTeamMember_1.onClick.AddListener(()=>
        {
            if (Info.mySelfTroopInfo.list.Count > 0)
            {
                TroopMemberInfo memberInfo = null;
                int loopCheck = 0;
                for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
                {
                    TroopMemberInfo nInfo = Info.mySelfTroopInfo.list[i];
                    if (nInfo != null && nInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        if (loopCheck == 1)
                        {
                            memberInfo = nInfo;
                            break;
                        }
                        loopCheck++;
                    }
                }
                OnClickFormATeamOperatorInfo(m_btnTeamMember_1.transform, memberInfo);
            }
        });

        // With a troop, the button opens the operator panel for the local player's own entry.
        // Without one (empty list), it asks for troop list type 1 instead.
        m_btnGoForTeam.onClick.AddListener(() =>
        {
            if (Info.mySelfTroopInfo.list.Count > 0)
            {
                TroopMemberInfo memberInfo = null;
                foreach (TroopMemberInfo nInfo in Info.mySelfTroopInfo.list)
                {
                    if (nInfo != null && nInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
                    {
                        memberInfo = nInfo;
                        break;
                    }
                }
                OnClickFormATeamOperatorInfo(m_btnGoForTeam.transform, memberInfo);
            }
            else
            {
                PageFormATeam.GetTroopListByType(1);
            }
        });
        #endregion

        // The flutter close button advances the fly-in queue by hand. It only starts the current
        // element if none is already flying and that element is active, and isFlutterNewFunc
        // blocks repeat clicks until FuncFlutterEndCallBack clears it.
        rtFuncFlutter = transform.FindChild("Obj_FlutterFuncs").GetComponent<RectTransform>();
        btnCloseFlutter = transform.FindChild("Obj_FlutterFuncs/Btn_CloseFlutter").GetComponent<Button>();
        if (btnCloseFlutter != null)
        {
            btnCloseFlutter.onClick.AddListener(()=>
            {
                if (!isFlutterNewFunc)
                {
                    if (funcFlutterIndex < funcFlutterList.Count)
                    {
                        if (funcFlutterList[funcFlutterIndex].gameObject.activeSelf)
                        {
                            isFlutterNewFunc = true;
                            funcFlutterList[funcFlutterIndex].StartMoveElt();
                        }
                    }
                }
            });

            // Hidden until WaitToStartNewFuncFlutter has begun a fly-in sequence.
            btnCloseFlutter.gameObject.SetActive(false);
        }

        m_goExperience = transform.FindChild("obj_account_container/img_account_bg/obj_experience").gameObject;

		// The tip data is loaded before the team panel is first laid out.
		InitOpenFunData();
        SetFormATeamInfo();
    }

	/// <summary>
	/// 设组队方匹配信息
	/// </summary>
	public void SetFormATeamMatchInfo()
	{
		if (Info.mySelfTroopInfo != null)
		{
			// Matching state is pushed to PageGate only when mySelfTroopInfo is set.
			Troop_config troopConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Troop_config>(Info.mySelfTroopInfo.TroopType);
			// The target label changes only while matching and when the troop type has a config
			// entry; otherwise it keeps its last text, and the panel holding it is hidden when not
			// matching.
			if (troopConfig != null && Info.mySelfTroopInfo.Matching)
			{
                m_txtTargetType.text = STR.Get(troopConfig.Name);
			}
			
			//组队信息
			m_trMatch.gameObject.SetActive(Info.mySelfTroopInfo.Matching);
		}
        // Runs outside the block above, but with the same non-null check on mySelfTroopInfo.
        if (PageGate.obj != null && Info.mySelfTroopInfo != null)
        {
            PageGate.obj.SetTroopMatchingState(Info.mySelfTroopInfo.Matching);
        }
	}

    /// <summary>
	/// 设队伍信息
	/// </summary>
	public void SetFormATeamInfo()
	{
        // The team panel appears once the account reaches the level tied to limit-level id 39.
        // Below that level the panel and the own-leader mark are both hidden, and nothing else
        // here is updated.
        int limitIdOpenLevel = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId(39);

        m_rtFormATeam.gameObject.SetActive(Info.accountLv >= limitIdOpenLevel);
        // Match info is refreshed even when team play is still locked.
        SetFormATeamMatchInfo();

        //组队未开通
		if (Info.accountLv < limitIdOpenLevel)
		{
			m_imgSelLeader.gameObject.SetActive(false);
			return;
		}

		// memberCount includes the local player. One member (alone) shows no member slots, two
		// shows slot 0 only, three shows both, and a count above three shows neither.
		int memberCount = Info.mySelfTroopInfo != null ? Info.mySelfTroopInfo.list.Count : 0;
		m_trTeamMember_0.gameObject.SetActive(memberCount >= 2 && memberCount <= 3);
		m_trTeamMember_1.gameObject.SetActive(memberCount == 3);

        m_imgSelLeader.gameObject.SetActive(memberCount > 0);

        if (Info.mySelfTroopInfo == null || Info.mySelfTroopInfo.list.Count <= 0)
        {
            // The main team button shows the add sprite when there is no troop and the operator
            // sprite when there is one.
            ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_Add", m_imgBtnGoForTeam);
        }
        else
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_Operator", m_imgBtnGoForTeam);
        }

        // Icons are filled in list order from non-local members only, using k as the slot counter.
        // The local player's entry sets only the own-leader mark from IsCaption.
        if (m_trTeamMember_0.gameObject.activeSelf || m_trTeamMember_1.gameObject.activeSelf)
        {
            int k = 0;
            foreach (TroopMemberInfo troopMemberInfo in Info.mySelfTroopInfo.list)
            {
                if (troopMemberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                {
                    // A member whose UnitId has no Unit_config entry is logged and does not
                    // advance k, so the next valid member takes its slot.
                    Unit_config heroData = ConfigMgr.getInstance().getByEntry<Unit_config>(troopMemberInfo.UnitId);
                    if (heroData != null)
                    {
                        if (k == 0)
                        {
                            ContainerSys.TexContainer.single.SetSprite(heroData.Icon + "_R", m_imgTeamMemberIcon_0);
                            if (m_imgLeader_0 != null)
                            {
                                m_imgLeader_0.gameObject.SetActive(troopMemberInfo.IsCaption);
                            }
                        }
                        else if (k == 1)
                        {
                            ContainerSys.TexContainer.single.SetSprite(heroData.Icon + "_R", m_imgTeamMemberIcon_1);
                            if (m_imgLeader_1 != null)
                            {
                                m_imgLeader_1.gameObject.SetActive(troopMemberInfo.IsCaption);
                            }
                        }
                        k++;
                    }
                    else
                    {
                        GameDebug.LogError("This unitId is not exist! ___:" + troopMemberInfo.UnitId);
                    }
                }
                else
                {
                    m_imgSelLeader.gameObject.SetActive(troopMemberInfo.IsCaption);
                }
            }
        }
	}

    /// <summary>
    /// 设置队伍操作面板激活状态
    /// </summary>
    /// <param name="bShow"></param>
    public void SetOperatorState(bool bShow)
    {
        // The show flag changes even before the panel exists, so the next click in
        // OnClickFormATeamOperatorInfo toggles from this value.
        if (formATeamOperator != null)
        {
            formATeamOperator.gameObject.SetActive(bShow);
        }
        isFormATeamOperatorShow = bShow;
    }

    public void OnClickFormATeamOperatorInfo(Transform trParent, TroopMemberInfo memberInfo)
    {
        // One operator panel is shared by all three team buttons. It is created on first use and
        // later reparented to whichever button was clicked.
        if (formATeamOperator == null)
        {
            GameObject prefab = UIContainer.single.Get("obj_formateam_operator_item");
            GameObject tempObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefab);
            tempObj.name = "OperatorGo";
            RectTransform tempObjTrans = tempObj.transform as RectTransform;
            tempObjTrans.gameObject.SetActive(true);
            tempObjTrans.SetParent(trParent);
            UtilSys.JUtil.InitTransform(tempObjTrans);

            // Under a member frame the panel is scaled 1.25. Under the main team button it keeps
            // the scale set by InitTransform.
            if (trParent != m_btnGoForTeam.transform)
            {
                tempObjTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            }


            tempObjTrans.anchorMin = new Vector2(0.5f, 0.5f);
            tempObjTrans.anchorMax = new Vector2(0.5f, 0.5f);
            tempObjTrans.pivot = new Vector2(0, 1);
            // A top-left pivot at the parent's centre, 50 units down, hangs the panel below and to
            // the right of the clicked button.
            tempObjTrans.anchoredPosition = new Vector2(0f, -50f);

            formATeamOperator = tempObj.GetComponent<FormATeamOperator>();
        }
        else
        {
            RectTransform tempObjTrans = formATeamOperator.gameObject.transform as RectTransform;
            tempObjTrans.SetParent(trParent);
            UtilSys.JUtil.InitTransform(tempObjTrans);

            if (trParent != m_btnGoForTeam.transform)
            {
                tempObjTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            }

            tempObjTrans.anchorMin = new Vector2(0.5f, 0.5f);
            tempObjTrans.anchorMax = new Vector2(0.5f, 0.5f);
            tempObjTrans.pivot = new Vector2(0, 1); ;
            tempObjTrans.anchoredPosition = new Vector2(0f, -50f);
        }

        formATeamOperator.SetPlayerInfo(memberInfo);

        // The visibility toggle is shared, not per button. Clicking a second button while the
        // panel is open moves the panel there and hides it, and a further click shows it.
        SetOperatorState(!isFormATeamOperatorShow);
    }

    void Start()
    {
        // Buttons are laid out before InitFuncFlutterEndPosition runs, because the fly-in targets
        // read the positions of placed buttons.
        RefeshFuncElt();

        // The auto-popup sequence and the nickname need account data, so both are skipped when no
        // account is loaded.
        if (Info.jAccountInfo != null)
        {
            StartCoroutine(CheckShowAutoPopup());
            textAccountName.text = Info.jAccountInfo.m_strNick.ToString();
        }

        #region bottom area and tutorial
        RefreshWarPower();

        UpdateChat();
        UpDateOpenFunData();
        
        funcFlutterTargetPos = InitFuncFlutterEndPosition();
        ArrayList tableConfigList = ConfigMgr.getInstance().getList<static_var_config>();
        // Row 0 of static_var_config holds the global timings: fly-in duration, gap between
        // fly-ins, and pause before each one.
        funcFlutterTime = (tableConfigList[0] as static_var_config).NewFunctionTime;
        funcFlutterTimeGap = (tableConfigList[0] as static_var_config).MoreNewFunctionTime;
        funcStayTime = (tableConfigList[0] as static_var_config).NewFunctionWaitTime;

        FenviDex.JNetClient.Obj.QuestList_REQ();

        // Fly-ins queued before the HUD started are played here; level-ups during play queue them
        // through UpdateValue.
        if (NewFuncOpenFlutterList.Count > 0)
        {
            InitNewFuncFlutter();
        }

        ShowGCVedio();
        #endregion
    }

    /// <summary>
    /// Earliest Time.time at which a non-forced RefeshFuncElt may run again.
    /// </summary>
    float lastTime = 0f;
    void Update()
    {
        // Account fields are polled every frame; each Update* helper returns early when its cached
        // value still matches.
        UpdateAccountInfo();
        CheckUpdate();
    }

    private void OnDisable()
    {
        // Any queued or running fly-ins are finished off so their objects are destroyed and the
        // team panel visibility is settled.
        ClearAllFuncFlutter();
    }

    void OnDestroy()
    {
        // Clears the static reference so pages checking PageMainUi.obj do not reach a destroyed
        // HUD.
        if (null != obj)
        {
            obj = null;
        }
    }

    void SetUICam()
    {
        canvas.worldCamera = PageMgr.GetUICam();
    }

    /// <summary>
    /// 功能按钮更新方法
    /// </summary>
    void RefeshFuncElt(bool forceResh = true)
    {
        // Every call sets lastTime one second ahead, and only non-forced calls check it. For
        // example, a run at t = 10.0 makes a RefeshFuncElt(false) at 10.5 return at once, while a
        // forced call at 10.5 still runs.
        if (!forceResh && Time.time < lastTime)  //尽量不要频繁调该函数
        {
            return;
        }
        lastTime = Time.time + 1f;

        // An account level of -1 means account data is not ready yet, so no buttons are built.
        if (Info.accountLv == -1)
        {
            return;
        }
        ArrayList list = ConfigMgr.getInstance().getList<MainUiFunClient_config>();
        Dictionary<int, int> tempDict = new Dictionary<int, int>();
        // The main-task panel follows whether function type 15 is open.
        npcPanelControl.gameObject.SetActive(ConfigMgrHelper.IsFuncOpenByType(15));

        foreach (MainUiFunClient_config elt in list)
        {
            bool isFuncOpen = ConfigMgrHelper.IsFuncOpenByType(elt.LimitLevelId);
            // A row is skipped when CJState is 1. Limit id 40 is also skipped while locked, and
            // nav and more-function rows are skipped while locked. Other locked rows are still
            // placed.
            if (elt.CJState == 1 || (!isFuncOpen && elt.LimitLevelId == 40) 
                || (!isFuncOpen && (elt.Type == (int)(FuncEltType.ENav) || elt.Type == (int)(FuncEltType.EMoreFunc))))
            {
                continue;
            }
            int funcType = elt.Type;
            if (!tempDict.ContainsKey(funcType))
            {
                tempDict.Add(funcType, 0);
            }
            if (!funcEltDict.ContainsKey(funcType))
            {
                funcEltDict.Add(funcType, new List<MainUiFunBtnElt>());
            }

            int state = -1; //1.复用
            GameObject go = null;
            // tempDict holds the next slot number for each type; the post-increment compares the
            // list length with the slot before advancing. If the slot already holds the same
            // function id, nothing changes. If it holds another id, its object is reused and
            // reassigned; otherwise a new button is created.
            if (funcEltDict[funcType].Count > (tempDict[funcType])++)
            {
                MainUiFunBtnElt oldElt = funcEltDict[funcType][tempDict[funcType] - 1];
                if (oldElt.FuncId == elt.Id)
                {
                    continue;
                }
                go = oldElt.gameObject;
                state = 1;
            }
            if (go == null)
            {
                go = CreateFuncElt(elt.Type, tempDict[funcType]);
            }
            Vector2 anchor = Vector2.zero;
            // Buttons are laid out from the type's start position, with the slot number n =
            // tempDict[funcType] counting from 1.
            Vector2 startPos = funcStartVector2[funcType - 1];
            switch ((FuncEltType)funcType)
            {
                case FuncEltType.ETopHor:
                    // Horizontal top row: the 3rd button sits at x = -231 + 2 * 74 = -83.
                    anchor = new Vector2(startPos.x + (tempDict[funcType]-1)*topFuncEltGapX, startPos.y);
                    break;
                case FuncEltType.ETopVir:
                    // In the vertical top column, a row with limit id 47 is placed horizontally
                    // from the column's start, one gap per slot after the second. Slot 1 lands at
                    // -9 - 74 = -83. Other rows stack downward: slot 3 is at y = 110 - 2 * 85 =
                    // -60.
                    if (elt.LimitLevelId == 47)
                    {
                        anchor = new Vector2(startPos.x + (tempDict[funcType] - 2) * topFuncEltGapX, startPos.y);
                    }
                    else
                    {
                        anchor = new Vector2(startPos.x, startPos.y - (tempDict[funcType] - 1) * topFuncEltGapY);
                    }                    
                    break;
                case FuncEltType.EBottomHor:
                    // Bottom row grows leftward: slot 3 sits at x = 175 - 2 * 80 = 15.
                    anchor = new Vector2(startPos.x - (tempDict[funcType] - 1) * bottomFuncEltGapX, startPos.y);
                    break;
                case FuncEltType.EBottonVir:
                    // Bottom column grows upward: slot 2 sits at y = -87.2 + 89 = 1.8.
                    anchor = new Vector2(startPos.x, startPos.y + (tempDict[funcType] - 1) * bottomFuncEltGapY);
                    break;
                case FuncEltType.ENav:
                    int tempIndex = tempDict[funcType] - 1;
                    // Three-column grid filled left to right, then downward. Zero-based index 4 is
                    // column 1, row 1, at (-9 + 74.5, 110 - 85) = (65.5, 25).
                    anchor = new Vector2(startPos.x + tempIndex % 3 * navFuncEltGapX, startPos.y - tempIndex / 3 * navFuncEltGapY);
                    break;
                case FuncEltType.EMoreFunc:
                    int _index = tempDict[funcType] - 1;
                    // Six-column grid growing leftward, then downward. Index 7 is column 1, row 1,
                    // at (167.5 - 74.5, 8.5 - 85) = (93, -76.5).
                    anchor = new Vector2(startPos.x - _index % 6 * navFuncEltGapX, startPos.y - _index / 6 * navFuncEltGapY);
                    break;
            }

            go.GetComponent<RectTransform>().anchoredPosition = anchor;
            MainUiFunBtnElt btnFunc = go.GetComponent<MainUiFunBtnElt>();

            btnFunc.SetEltInfo(elt.Id, elt.Type);
            // Only newly created buttons are appended; reused ones are already at their slot in
            // the list.
            if (state == -1)
            {
                funcEltDict[funcType].Add(btnFunc);
            }
        }

        // After layout, the nav popup background is sized by rows and the more-functions popup
        // background by columns.
        SetFuncContainerBgSize(FuncEltType.ENav);
        SetFuncContainerBgSize(FuncEltType.EMoreFunc, 2);
    }

    private void SetFuncContainerBgSize(FuncEltType type, int dir = 1)
    {
        List<MainUiFunBtnElt> container = null;
        // dir 1 sizes the height from the row count, and dir 2 sizes the width from the column
        // count, with a 10-unit margin in both cases.
        int maxRowNum = (type == FuncEltType.ENav ? navRowNum : moreFuncRowNum);
        if (funcEltDict.TryGetValue((int)type, out container))
        {
            RectTransform rtBg = funcContainerList[(int)type - 1].FindChild("Img_Bg").GetComponent<RectTransform>();
            if (dir == 1)
            {
                // Rows round up: 7 nav buttons with 3 per row give 7 / 3 = 2 plus 1 for the
                // remainder, so 3 rows, and a height of 3 * 85 + 10 = 265.
                int allRowNum = container.Count % maxRowNum > 0 ? container.Count / maxRowNum + 1 : container.Count / maxRowNum;
                float bgHeight = allRowNum * navFuncEltGapY;
                rtBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bgHeight + 10);
            }
            else if (dir == 2)
            {
                // Columns cap at the row limit: 8 more-function buttons with a limit of 6 give 6 *
                // 85 + 10 = 520 wide, and 4 buttons give 350.
                int maxRowCount = container.Count > maxRowNum ? maxRowNum : container.Count;
                float bgWidth = maxRowCount * navFuncEltGapY;
                rtBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bgWidth + 10);
            }
        }
    }

    private void SetTopVirSwitch()
    {
        int index = (int)FuncEltType.ETopVir;
        // Needs at least one vertical top button, because both the last and the first entries are
        // read.
        int count = funcEltDict[index].Count;
        Vector2 lastFirnc = funcEltDict[index][count - 1].GetComponent<RectTransform>().anchoredPosition;
        // The switch sits 55 units under the last vertical button.
        _btnTopVirSwitch.GetComponent<RectTransform>().anchoredPosition = new Vector2(lastFirnc.x, lastFirnc.y - 55);

        // The slide distance runs from 55 under the first button to 55 under the lowest slot. With
        // three buttons starting at y 110, the end is 110 - 170 - 55 = -115 and the start 55, so
        // moveDis = -170.
        float maxVirFuncDis = (funcStartVector2[index-1].y - (count-1)*topFuncEltGapY) - 55;
        Vector2 startPos = funcEltDict[index][0].GetComponent<RectTransform>().anchoredPosition + new Vector2(0,-55);
        float moveDis = -Mathf.Abs(maxVirFuncDis - startPos.y);

        _btnTopVirSwitchEff.SetMoveInfo(_btnTopVirSwitch.gameObject, startPos, moveDis, MainUiFuncEltMoveDirection.EVir, (float)count * timeGap);

        _objTopVirClose.SetActive(_isTopVirFunStrength);
        _objTopVirOpen.SetActive(!_isTopVirFunStrength);
    }

    private void ResumeMidTutos()
    {
        foreach (TutorialTag tutos in m_listMidTutoBackUp)
        {
            // A tag is re-enabled only when it has a tag value other than "-1"; tags without one
            // stay disabled after being restored.
            tutos.enabled = (!string.IsNullOrEmpty(tutos.tag) && "-1" != tutos.tag);
        }
        m_listMidTutoBackUp.Clear();
    }

    private void ResumeBottomTutos()
    {
        foreach (TutorialTag tutos in m_listBottomTutoBackUp)
        {
            tutos.enabled = (!string.IsNullOrEmpty(tutos.tag) && "-1" != tutos.tag);
        }
        m_listBottomTutoBackUp.Clear();
    }

    private GameObject CreateFuncElt(int funcType, int index)
    {
        // A prefab instance is created and parented under the container for funcType, so funcType
        // must be 1 to 6. The object is named with its slot number.
        GameObject prefab = UIContainer.single.Get("MainUiFuncBtnElt");
        GameObject tempObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefab);
        if (tempObj == null)
        {
            return null;
        }
        tempObj.name = "func_elt_" + index;
        RectTransform rtObj = tempObj.GetComponent<RectTransform>();
        RectTransform rtContainer = funcContainerList[funcType - 1];

        rtObj.SetParent(rtContainer);
        UtilSys.JUtil.InitTransform(rtObj);
        // Anchors at the container's centre make the anchoredPosition values from funcStartVector2
        // relative to that centre.
        rtObj.anchorMax = new Vector2(0.5f, 0.5f);
        rtObj.anchorMin = new Vector2(0.5f, 0.5f);
        return tempObj;
    }

    private IEnumerator TopVirEltShintLogic()
    {
        bool isComplete = false;
        // Set before any yield so ShintTopVirElt rejects re-entry during the whole slide.
        _isRunTopVirFunLogic = true;

        // Bottom tutorial tags are restored only when the column is expanding, that is when it was
        // collapsed before the toggle.
        if (!_isTopVirFunStrength)
        {
            ResumeBottomTutos();
        }
        _isTopVirFunStrength = !_isTopVirFunStrength;
        _objTopVirClose.SetActive(_isTopVirFunStrength);
        _objTopVirOpen.SetActive(!_isTopVirFunStrength);
        int index = 0;
        // Every button after the first that is idle starts sliding toward the new state; buttons
        // still moving from an earlier slide are not restarted.
        foreach (MainUiFunBtnElt element in funcEltDict[2])
        {
            if (index++ == 0)
            {
                continue;
            }

            if (element.state == MainUiFunEltState.eNone)
            {
                element.RunMove(_isTopVirFunStrength);
            }
        }
        if (_btnTopVirSwitchEff != null)
        {
            _btnTopVirSwitchEff.StartMove(_isTopVirFunStrength);
        }
        // One frame passes so the buttons can leave eNone before completion is first checked.
        yield return null;
        while  (true)
        {
            isComplete = true;
            int nindex = 0;
            // Waits until all buttons except the first are idle again. A button that reports eEnd
            // is reset to eNone here, so finished buttons count as done on the same pass.
            foreach (MainUiFunBtnElt element in funcEltDict[2])
            {
                if (nindex++ == 0)
                {
                    continue;
                }
                if (element.state == MainUiFunEltState.eEnd)
                {
                    element.state = MainUiFunEltState.eNone;
                }
                if (element.state != MainUiFunEltState.eNone)
                {
                    isComplete = false;
                }
                nindex++;
            }
            if (isComplete)
            {
                int _index = 0;
                // Buttons are clickable only while the column is expanded, and only after every
                // slide has finished.
                foreach (MainUiFunBtnElt element in funcEltDict[2])
                {
                    if (_index++ == 0)
                    {
                        continue;
                    }
                    element.SetFuncBtnEnable(_isTopVirFunStrength);
                }
                // Clearing the flag lets the next ShintTopVirElt start a new slide.
                _isRunTopVirFunLogic = false;
                break;
            }
            yield return null;
        }
    }

    //判断功能按钮是否存在
    private GameObject IsFuncBtnExist(int checkId, List<GameObject> list)
    {
        // Returns the first GameObject whose MainUiFunBtnElt has the given FuncId. Objects without
        // that component are ignored, and null means no match.
        GameObject isExistBtn = null;
        foreach (GameObject element in list)
        {
            MainUiFunBtnElt btnElement = element.GetComponent<MainUiFunBtnElt>();
            if (btnElement == null)
            {
                continue;
            }

            if (btnElement.FuncId == checkId)
            {
                isExistBtn = element;
                break;
            }
        }

        return isExistBtn;
    }

    private void UpdateAccountInfo()
    {
        // Open-function data is refreshed before UpdateValue overwrites accountLvValue; afterwards
        // the level change could no longer be detected.
        if (accountLvValue != Info.accountLv)
        {
            UpDateOpenFunData();
        }
        // flg 3 marks the level field, so a real level change also runs the level-up hooks in
        // UpdateValue.
        UpdateValue(textLv, ref accountLvValue, Info.accountLv, 3);

        UpdateAccountPic(ref unitValue, Info.jAccountInfo.m_sUnitID);
        UpdateExp();
        UpdateEnargy();
        UpdateCurDunp();
        UpdateExpAddition();
        UpdateJazz();
    }
    int NobilityLv
    {
        set
        {
            // The emblem is looked up only when the level changes. The config row is found by the
            // account's current nobility level, and the sprite keeps its old image if no row
            // matches.
            if (_NobilityLv != value)
            {
                _NobilityLv = value;
                ArrayList list = ConfigMgr.getInstance().getList<Nobility_config>();
                Nobility_config item = list.Cast<Nobility_config>().ToList().Find((Nobility_config n) =>
                {
                    return n.NobilityLv == Info.jAccountInfo.m_iNobilityLv;
                });
                if (item != null)
                {
                    ContainerSys.TexContainer.single.SetSprite(item.Emblem, imageJazz);
                }
            }
        }
    }

    public void UpdateJazz()
    {
        NobilityLv = Info.jAccountInfo.m_iNobilityLv;
    }
    /// <summary>
    /// 经验加成倍率显示更新
    /// </summary>
    private void UpdateExpAddition()
    {
        int iHour = 0;
        float fExpRate = 0f;
        JCommonFunctions.Instance.GetExpTime(out iHour, out fExpRate);
        // The bonus marker is hidden when the world level is negative, the hour count is negative,
        // or a positive hour count has a rate of exactly 1. An hour count of 0 still shows it, and
        // so does 2 hours at rate 1.5.
        if (Info.jAccountInfo.m_WorldLevel < 0 || iHour < 0 || (iHour > 0 && fExpRate == 1))
        {
            m_goExperience.transform.gameObject.SetActive(false);
            return;
        }
        m_goExperience.transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示值挂钩
    /// </summary>
    /// <param name="text"></param>
    /// <param name="oldValue"></param>
    /// <param name="newValue"></param>
    private void UpdateValue(Text text, ref int oldValue, int newValue, int flg = -1)
    {
        // The compare uses the raw new value, so an unchanged value skips all formatting and the
        // level-up hooks.
        if (oldValue == newValue)
        {
            return;
        }
        if (newValue < 0)
        {
            newValue = 0;
        }
        string showStr = string.Empty;
        showStr = newValue.ToString();
        // Flags 1, 2 and 4 format the number through CommonFun.ChangeToNewShowValue; other flags
        // show it as plain digits.
        if (flg == 1 || flg == 2 || flg == 4)
        {
            showStr = CommonFun.ChangeToNewShowValue(newValue);
        }
        else if (flg == 3)
        {
            // A previous value of -1 means this is the first fill, so only a real change after
            // that, such as level 9 to 10, runs alarms, the daily task refresh, a forced button
            // relayout and any queued fly-ins.
            if (oldValue != -1)
            {
                AlarmIcon.CheckAlarms(JEvtSys.EEventID.eDefault); //升级的回调
                Info.jDailyTaskInfo.RefDailyTaskList();
                RefeshFuncElt();

                if (NewFuncOpenFlutterList.Count > 0)
                {
                    InitNewFuncFlutter();
                }
            }
        }
        text.text = showStr;
        oldValue = newValue;
    }

    private void UpdateAccountPic(ref int oldValue, int newValue)
    {
        if (oldValue == newValue)
        {
            return;
        }

        // The portrait comes from the leader sprite name, not from the unit id passed in. The unit
        // id only drives the change check and the property text.
        string spriteName = Info.GetLeaderSpriteName(true);
        ContainerSys.TexContainer.single.SetSprite(spriteName, accountPic);

        int specialStatus = ConfigMgr.getInstance().getByEntry<Unit_config>(newValue).SpecialStat;
        // The localization key is "UI2133" followed by SpecialStat + 1, so SpecialStat 0 reads key
        // "UI21331". The unit id must have a Unit_config entry.
        textProperty.text = STR.Get("UI2133" + (specialStatus + 1).ToString());
        
        oldValue = newValue;
    }

    private void UpdateExp()
    {
        // The raw total is compared first. The level-relative value is then compared separately,
        // so a total change that leaves the in-level experience the same redraws nothing.
        if (lastExp == Info.jAccountInfo.m_nExp)
        {
            return;
        }
        #region 显示与进度条

        int iLvExp, iExpMax;
        float showFloat = Info.GetAccountExpRatio(Info.jAccountInfo.m_nExp, out iLvExp, out iExpMax);

        #endregion

        #region 更新玩家经验
        if (iLvExp == expValue)
        {
            return;
        }

        expValue = iLvExp;
        if (expValue < 0)
        {
            expValue = 0;
        }
        // The bar width scales the captured full width by the ratio: with a 200-unit bar and a
        // ratio of 0.35, the bar becomes 70 wide. The label reads, for example, "350/1000".
        imgExpBar.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, expBarWidth * showFloat);
        textExp.text = expValue + "/" + iExpMax;
        #endregion

        lastExp = Info.jAccountInfo.m_nExp;
    }

    private void UpdateEnargy()
    {
        // The energy label is redrawn only when the current energy changes; negative values are
        // shown as 0.
        if (Info.jAccountInfo.m_sGogi == enargyValue)
        {
            return;
        }
        #region 刷新显示与进度条
        enargyValue = Info.jAccountInfo.m_sGogi;
        if (enargyValue < 0)
        {
            enargyValue = 0;
        }
        ArrayList tableConfigList = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
        FastBuf.static_var_config tableConfigValue = tableConfigList[0] as FastBuf.static_var_config;
        if (tableConfigValue != null)
        {
            // The configured energy maximum is read here, but the label shows only the current
            // value.
            short iEnargyMax = (short)tableConfigValue.StrengthUpLimit;

            textEnargy.text = enargyValue.ToString();
        }
        
        #endregion
    }

    public void UpdateChat()
    {
        RectTransform rectTrans = null;
        float totalHeight = 8f;
        // The latest lines are reversed so the order matches row 1 to row 5 below.
        List<Info.ChatContent> topList = Info.GetTopFiveContents();
        topList.Reverse();
        // Five rows are always laid out. Missing row objects are created from the ChatTextElt
        // prefab, and rows without a message get empty text but still take their height.
        for (int i = 1; i <= 5; i++)
        {
            if (i > rtScrollRect.childCount)
            {
                GameObject prefab = UIContainer.single.Get("ChatTextElt");
                GameObject tempObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefab);
                tempObj.name = "Text" + i;
                rectTrans = tempObj.transform as RectTransform;
                rectTrans.SetParent(rtScrollRect);
                UtilSys.JUtil.InitTransform(rectTrans);
            }
            else
            {
                rectTrans = rtScrollRect.GetChild(i - 1).GetComponent<RectTransform>();
            }
            Text textPanel = rectTrans.FindChild("Text").GetComponent<Text>();
            //点击功能处理
            Button btn = textPanel.gameObject.GetComponent<Button>();
            if (btn != null)
            {
                // Old click listeners are removed each refresh; this method adds no new one.
                btn.onClick.RemoveAllListeners();
            }
            string showText = string.Empty;
            if (topList.Count >= i)
            {
                Info.ChatContent contentInfo = topList[i - 1];
                showText = contentInfo.text;
                //特殊处理帮会和队伍邀请的提示信息
                if (contentInfo.type == Info.ChatTabType.Guild || contentInfo.type == Info.ChatTabType.Team)
                {
                    //0 帮会或者队伍名
                    //1 ChatTabType
                    //2 队伍ID
                    string[] tempArr = showText.Split('|');
                    showText = tempArr[0];
                }

                //===========
                String insertStr = string.Empty;
                // Each line gets a localized channel tag in its own colour, then the sender name
                // and a colon, then the message.
                switch (contentInfo.type)
                {
                    case Info.ChatTabType.System:
                        insertStr = "<color='#BD0202'>【" + STR.Get("UI25346") + "】</color>";
                        break;
                    case Info.ChatTabType.Normal:
                        insertStr = "<color='#AC1EF5'>【" + STR.Get("UI21550") + "】</color>";
                        break;
                    case Info.ChatTabType.Guild:
                        insertStr = "<color='#3490EE'>【" + STR.Get("UI0014") + "】</color>";
                        break;
                    case Info.ChatTabType.Team:
                        insertStr = "<color='#3CFF00'>【" + STR.Get("UI25347") + "】</color>";
                        break;
                    case Info.ChatTabType.Private:
                        insertStr = "<color='#FFF555'>【" + STR.Get("UI21708") + "】</color>";
                        break;
                }

                String nickStr = string.Empty;
                if (contentInfo.from == Info.FROM_SYSTEM)
                {
                    nickStr = STR.Get("UI21723") + ":";
                }
                else
                {
                    nickStr += contentInfo.nick;
                    nickStr += ":";
                }
                nickStr = "<color='#FECB00'>" + nickStr + "</color>";
                //大聊天内容更换
                showText = insertStr + nickStr + showText;
            }
            textPanel.text = showText;
            // Each row is sized to its text plus 10 units and placed under the previous one. With
            // the start of 8 and row heights of 20 and 30, row 1 sits at y -8 and row 2 at -38.
            textPanel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textPanel.preferredHeight + 10);

            rectTrans.anchoredPosition = new Vector2(0f, -totalHeight);
            totalHeight += textPanel.preferredHeight + 10;
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);
        // Three lines or fewer keep the view at the top. With more, the position is 1 - count / 5,
        // so 4 lines give 0.2 and 5 lines give 0.
        if (topList.Count <= 3)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }
        else
        {
            scrollRect.verticalNormalizedPosition = 1 - topList.Count / 5f;
        }
    }

    private void OnChatClickEvent(Info.ChatTabType type, string strParam)
    {
        GameDebug.Log("OnChatClickEvent" + type + " " + strParam);
        // A guild entry's parameter must be a numeric guild id, because long.Parse throws on
        // anything else.
        if (type == Info.ChatTabType.Guild)
        {
            //点击工会邀请
            long guildID = long.Parse(strParam);
            FenviDex.JNetClient.Obj.GuildTaskJoinTeam_C2S(guildID);
        }
        else if (type == Info.ChatTabType.Team)
        {
            //点击队伍邀请
            string[] tempArr = strParam.Split(',');
            // A team entry's parameter is "troopId,unitId". If the player is already in a troop,
            // only a system message is shown, with one key for the same troop and another for a
            // different one; otherwise a join request is sent.
            if (tempArr.Length > 1)
            {
                long troopID = long.Parse(tempArr[0]);
                int iUnitId = int.Parse(tempArr[1]);
                TroopInfo troopInfo = Info.mySelfTroopInfo;
                if (troopInfo != null && troopInfo.list.Count > 0)
                {
                    if (troopInfo.TroopId == troopID)
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI25525"));
                    }
                    else
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI25526"));
                    }
                }
                else
                {
                    //主动请求加入队伍
                    FenviDex.JNetClient.Obj.ApplyJoinTroop_C2S(troopID, iUnitId);
                }
            }
            else
            {
                GameDebug.LogError("Team chat is error!");
            }
        }
    }

    private void UpdateCurDunp()
    {
        // Once IsRiskerGroupOpen has found the explore group open, dungeon progress is no longer
        // tracked here.
        if (isOpenRiskerGroup)
        {
            return;
        }
        // curDupId is written only by IsRiskerGroupOpen. Until it matches, this path asks for a
        // non-forced relayout, which the one-second throttle in RefeshFuncElt limits.
        int tempCurDupId = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
        if (tempCurDupId == curDupId)
        {
            return;
        }
        RefeshFuncElt(false);
    }

    void CheckGuildWar()
    {
        if (showAutoPopupGuildWar)
        {
            return;
        }
        // A countdown that was positive last frame and is now zero or below marks the guild war as
        // started. The remaining time is stored afterwards for the next comparison.
        int remain = RemainTime.Get(RemainTime.EType.eGuildWarRemainTime);
        if (guildWarRemainTime > 0 && remain <= 0)
        {
            Info.isStartGuildWar = true;
        }
        if (Info.isStartGuildWar)
        {
            ShowMsgboxMoveGuildWar();
        }
        guildWarRemainTime = remain;
    }
    void CheckUpdate()
    {
        if (Info.jAccountInfo == null)
        {
            return;
        }

        // RemainTime.Check paces these polls, so the requests go out only when their repeat timers
        // allow.
        if (RemainTime.Check(RemainTime.EType.eRpeat_DynamicDataUpdate))
        {
            FenviDex.JNetClient.Obj.DynamicDataUpdate_REQ();
        }
        if (RemainTime.Check(RemainTime.EType.eRpeat_TopBarNewCheck))
        {
            FenviDex.JNetClient.Obj.TopbarNewCheck_REQ();
        }

        CheckGuildWar();
    }

    IEnumerator CheckShowAutoPopup()
    {
        // The sequence only runs inside the gate scene; otherwise it goes straight to the
        // guild-war check and marks the gate ready.
        if (PageGate.obj)
        {
            // Waits for the loading page to close before judging which dialogs are open.
            while (PageLoading.obj != null)
            {
                yield return null;
            }
            // If a talk box or message box is already open, the coroutine ends here. The guild-war
            // box and PageGate.Ready are then skipped for this run.
            if (PageTalkBox.obj != null || PageMsgBox.obj != null)
            {
                yield break;
            }

            // showOnce is static, so the notice wait and the warning box happen on the first pass
            // of the process only.
            if (!showOnce)
            {
                showOnce = true;

                while (PageNotice.obj != null)
                {
                    yield return null;
                }
                
                // The preference is saved before the box is shown, then the coroutine waits until
                // the box closes.
                if (Info.IsNeedNoticeNote4Warning)
                {
                    PlayerSettingAccount.SetInt("stop_notice_note4", 1, true);

                    PageMsgBox msg = PageMgr.AddMsgBox();
                    msg.SetTitle("UI0000");
                    msg.SetText("UI1043");
                    msg.SetBtnYes("UI1044", "back");

                    while (PageMsgBox.obj != null)
                    {
                        yield return null;
                    }
                }
            }
        }
        ShowMsgboxMoveGuildWar();

        // Set last, after every popup this method manages has been shown or skipped.
        PageGate.Ready = true;
    }

    void CheckFrontAd()
    {
    }

    void ShowMsgboxMoveGuildWar()
    {
        // The guild-war box needs the gate's auto popups to be finished, a started war, no earlier
        // box, and no open guild-war page.
        if (!PageGate.show_auto_popup_finish)
        {
            return;
        }
        if (!Info.isStartGuildWar)
        {
            return;
        }
        if (showAutoPopupGuildWar)
        {
            return;
        }

        if (PageGuildWar.obj)
        {
            return;
        }

        PageMsgBox msg = PageMgr.AddMsgBox();
        msg.SetTitle("UI0116");
        msg.SetText("UI1124");
        msg.SetBtnYes("UI0004", "move_guild");
        msg.SetBtnNo("UI0005", null);

        // Marked shown as soon as the box is added, so later calls from CheckGuildWar do nothing.
        showAutoPopupGuildWar = true;
        AlarmIcon.CheckAlarms(JEvtSys.EEventID.eDefault);//工会开启的回调
    }

    void HideOtherPlayers()
    {
        // Toggles visibility of other players; the two eye images stay mutually exclusive, and
        // PageGate must exist when the button is pressed.
        isHideOtherPlayers = !isHideOtherPlayers;

        imgEyeOpen.gameObject.SetActive(!isHideOtherPlayers);
        imgEyeClose.gameObject.SetActive(isHideOtherPlayers);

        PageGate.obj.ShowOthers(!isHideOtherPlayers);
    }

    public void ShowMainTaskPanelInfo()
    {
        if (npcPanelControl != null)
        {
            // A current main-line quest with QuestId -1 hides the task panel. A null quest still
            // shows the panel and passes null to ShowMainLineTaskInfo.
            if (QuestMgr.getInstance().CurMainLineQuest != null && QuestMgr.getInstance().CurMainLineQuest.QuestId == -1)
            {
                npcPanelControl.gameObject.SetActive(false);
                return;
            }
            npcPanelControl.gameObject.SetActive(true);
            npcPanelControl.ShowMainLineTaskInfo(QuestMgr.getInstance().CurMainLineQuest);
            npcPanelControl.SetQuestList();
        }
    }

    bool IsRiskerGroupOpen()
    {
        bool isOpen = false;
        // Stores the current dungeon id so UpdateCurDunp can compare against it.
        curDupId = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
        
        static_var_config globalConfig = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
        int unlickRiskerGroupLimitId = globalConfig.UnlockExploreBe;
        Dungeon_config dunLevelByLv = ConfigMgr.getInstance().getByEntry<Dungeon_config>(unlickRiskerGroupLimitId);
        if (dunLevelByLv != null)
        {
            bool curFuncIsOpen = ConfigMgrHelper.IsFuncOpenByType(16);
            // Open only when the current dungeon id is above the configured unlock id, that id has
            // a Dungeon_config entry, and function type 16 is open.
            isOpen = unlickRiskerGroupLimitId < curDupId && curFuncIsOpen;
        }
        // The cached result makes UpdateCurDunp stop once the group is open.
        isOpenRiskerGroup = isOpen;
        return isOpen;
    }

    //===========================================新手指引开放tips功能
    public class FunOpenData
    {
        /// <summary>
        /// Covers account levels from nStartlv up to but not including nEndLv, taken from
        /// RemindLevel and Level.
        /// </summary>
        public int nStartlv;
        public int nEndLv;
        public string sTipTitle;
        public string sTipContent;
        public string sIcon;
    }

    void InitOpenFunData()
    {
        ArrayList list = ConfigMgr.getInstance().getList<function_limitlevel_config>();
        foreach(function_limitlevel_config item in list)
        {
            if (item != null)
            {
                // Only rows with a positive RemindLevel produce tips, kept in config order.
                if (item.RemindLevel > 0)
                {
                    FunOpenData data = new FunOpenData();
                    data.nStartlv = item.RemindLevel;
                    data.nEndLv = item.Level;
                    data.sIcon = item.NormalPic;
                    data.sTipTitle = item.FunctionDes;
                    data.sTipContent = item.ConditionDes;
                    m_listFunOpenData.Add(data);
                }
            }
        }
    }


    void UpDateOpenFunData()
    {
        
    }

    FunOpenData getFunOpenData()
    {
        for (int i = 0; i < m_listFunOpenData.Count; i++)
        {
            FunOpenData data = m_listFunOpenData[i];
            // Returns the first tip whose range holds the account level. A row with RemindLevel 10
            // and Level 15 matches levels 10 to 14, and null means no tip applies.
            if (data.nStartlv <= Info.accountLv && Info.accountLv < data.nEndLv)
            {
                return data;
            }
        }
        return null;
    }

    private void OnClickFunOpen()
    {
        // The tip panel is shown even when no tip matches; in that case it keeps its previous
        // contents.
        trTips.gameObject.SetActive(true);
        FunOpenData data = getFunOpenData();
        if (data != null)
        {
            trTips.gameObject.SetActive(true);
            ContainerSys.TexContainer.single.SetSprite(data.sIcon, imageTipIcon);
            txtTipTitle.text = STR.Get(data.sTipTitle);
            txtTipConent.text = STR.Get(data.sTipContent);
        }
    }


    private void OnClickExclusive()
    {
        PageMgr.Add("PopupExclusiveWeaponMain");
    }

    private void OnClickHideTips()
    {
        trTips.gameObject.SetActive(false);
    }

    Vector3[] InitFuncFlutterEndPosition()
    {
        // Targets are converted into rtFuncFlutter's local space, the same space the fly-in
        // elements move in.
        Transform func_accBack = transform.FindChild("obj_account_container/img_account_bg/btn_account");//右上区域
        Vector3 accBackPos = rtFuncFlutter.InverseTransformPoint(func_accBack.position);

        // The first more-func button is used when one has been placed; otherwise the origin is used.
        Vector3 trMajorPos = Vector3.zero;
        List<MainUiFunBtnElt> moreFuncList = null;
        // Index 0 is the first more-functions button when one has been placed, otherwise the
        // origin.
        if (funcEltDict.TryGetValue((int)FuncEltType.EMoreFunc, out moreFuncList) && moreFuncList.Count > 0)
        {
            Transform trMajor = moreFuncList[0].transform;//中间区域
            trMajorPos = rtFuncFlutter.InverseTransformPoint(trMajor.position);
        }

        Transform trMatchBgCom = transform.FindChild("obj_account_container/obj_formateam_info/obj_team_info/obj_form_team/btn_func");//右上区域-组队入口
        Vector3 matchBgCompPos = rtFuncFlutter.InverseTransformPoint(trMatchBgCom.position);
        // Order matters: InitFuncFlutterEndPos reads entry FlyType - 1, so FlyType 2 flies to the
        // account button and FlyType 3 to the team button.
        return new Vector3[] { trMajorPos, accBackPos, matchBgCompPos };
    }

    Vector3 InitFuncFlutterEndPos(int flutterId)
    {
        NewFunctionUi_config flutterInfo = ConfigMgr.getInstance().getByEntry<NewFunctionUi_config>(flutterId);
        if (flutterInfo != null)
        {
            // Other fly types fly to the button placed for the config's PlaceID.
            if (flutterInfo.FlyType == 2 || flutterInfo.FlyType == 3)
            {
                return funcFlutterTargetPos[flutterInfo.FlyType - 1 ];
            }
            else
            {
                MainUiFunClient_config funcInfo = ConfigMgr.getInstance().getByEntry<MainUiFunClient_config>(flutterInfo.PlaceID);
                if (funcInfo != null)
                {
                    int funcId = funcInfo.Id;
                    int funcType = funcInfo.Type;
                    // Nav and more-function buttons sit inside popups that may be hidden. Their
                    // fly-ins are redirected to the button whose command opens that popup, looked
                    // up in the horizontal top row for the nav popup and in the bottom column for
                    // the more-functions popup.
                    if (funcInfo.Type == (int)FuncEltType.ENav || funcInfo.Type == (int)FuncEltType.EMoreFunc)
                    {
                        string funcCmd = null;
                        switch ((FuncEltType)funcInfo.Type)
                        {
                            case FuncEltType.ENav:
                                funcCmd = "openNavFunction";
                                funcType = (int)FuncEltType.ETopHor;
                                break;
                            case FuncEltType.EMoreFunc:
                                funcCmd = "openMoreFunc";
                                funcType = (int)FuncEltType.EBottonVir;
                                break;
                        }

                        ArrayList list = ConfigMgr.getInstance().getList<MainUiFunClient_config>();
                        foreach (MainUiFunClient_config elt in list)
                        {
                            if (elt.Cmd.Equals(funcCmd))
                            {
                                funcId = elt.Id;
                                break;
                            }
                        }
                    }

                    List<MainUiFunBtnElt> trList = null;
                    // The button is searched by function id among those placed for its type. If it
                    // is not placed, or its config is missing, the fly-in ends at the origin.
                    if (funcEltDict.TryGetValue(funcType, out trList))
                    {
                        foreach (MainUiFunBtnElt element in trList)
                        {
                            if (element.FuncId == funcId)
                            {
                                return rtFuncFlutter.InverseTransformPoint(element.transform.position);
                            }
                        }
                    }
                }
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Fly-in id whose arrival reveals the team panel, through SetFuncFlutterEndVisible.
    /// </summary>
    const short TeamFlutterId = 18;

    //------------------funFlutter
    private RectTransform rtFuncFlutter = null;
    private float funcFlutterTime = 0.5f;
    private float funcFlutterTimeGap = 0.5f;
    private float funcStayTime = 0.3f;
    /// <summary>
    /// Static queue of fly-in ids waiting for the next HUD that starts or levels up;
    /// WaitToStartNewFuncFlutter clears it once playback begins.
    /// </summary>
    public static List<short> NewFuncOpenFlutterList = new List<short>();   //点击时开启出流星的功能列表
    private bool runFuncFlutterLogic = false;
    private List<FuncFlutterElt> funcFlutterList = new List<FuncFlutterElt>();
    private Vector3[] funcFlutterTargetPos;
    private Button btnCloseFlutter = null;

    private int funcFlutterEndCount = 0;
    /// <summary>
    /// Position in funcFlutterList of the fly-in currently allowed to show or move; advanced by
    /// each end callback.
    /// </summary>
    private int funcFlutterIndex = 0;
    /// <summary>
    /// True while a fly-in started by the close button is moving, so further clicks are ignored.
    /// </summary>
    private bool isFlutterNewFunc = false;
    public void InitNewFuncFlutter()
    {
        // Elements are built now from the queue; the coroutine below delays playback until the
        // main scene is in focus.
        if (NewFuncOpenFlutterList.Count > 0)
        {
            FuncFlutterInit(NewFuncOpenFlutterList);
            StartCoroutine(WaitToStartNewFuncFlutter());
        }
    }

    private void FuncFlutterInit(List<short> flutterList)
    {
        if (flutterList == null || flutterList.Count <= 0)
            return;
        // Resets all progress counters, so a new batch starts from its first element.
        funcFlutterList.Clear();
        funcFlutterEndCount = 0;
        funcFlutterIndex = 0;
        isFlutterNewFunc = false;
        int flutterIndex = 0;
        foreach (short flutterId in flutterList)
        {
            NewFunctionUi_config flutterInfo = ConfigMgr.getInstance().getByEntry<NewFunctionUi_config>(flutterId);
            if (flutterInfo != null)
            {
                Vector3 endPos = InitFuncFlutterEndPos(flutterId);
                FuncFlutterElt func = CreateFuncFlutterElt((short)flutterInfo.Id, flutterIndex, funcFlutterTime, funcStayTime, endPos);
                funcFlutterList.Add(func);
            }
            // The counter advances even for ids without config, so object names can skip numbers.
            flutterIndex++;
        }
    }

    private FuncFlutterElt CreateFuncFlutterElt(short id, int index, float time, float stayTime, Vector3 endPos)
    {
        GameObject prefab = UIContainer.single.Get("FuncFlutterElt");
        GameObject tempObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefab);
        tempObj.name = "FuncFlutterElt_" + index;
        RectTransform rtObj = tempObj.GetComponent<RectTransform>();
        rtObj.SetParent(rtFuncFlutter);
        UtilSys.JUtil.InitTransform(rtObj);
        // Centre anchors and a zero position put every fly-in at the middle of rtFuncFlutter
        // before it moves toward endPos.
        rtObj.anchorMax = 0.5f * Vector2.one;
        rtObj.anchorMin = 0.5f * Vector2.one;
        Vector2 vec2 = Vector2.zero;
        rtObj.anchoredPosition = vec2;
        FuncFlutterElt funcElt = rtObj.GetComponent<FuncFlutterElt>();
        // FuncFlutterEndCallBack is handed over here so each element reports back when it
        // finishes.
        funcElt.SetFuncFlutterInfo(id, time, stayTime, FuncFlutterEndCallBack, endPos);
        return funcElt;
    }

    private IEnumerator newFuncStartFlutter()
    {
        runFuncFlutterLogic = true;
        int index = 0;
        // Starts one fly-in every pause-plus-gap seconds. rate starts at totalTime, so the first
        // fly-in starts on the first frame.
        float totalTime = funcStayTime + funcFlutterTimeGap;
        float rate = totalTime;
        while (index < funcFlutterList.Count)
        {
            rate += Time.unscaledDeltaTime;
            if (rate >= totalTime)
            {
                rate = 0f;
                FuncFlutterElt tempFuncFlutter = funcFlutterList[index];
                if (tempFuncFlutter != null)
                {
                    tempFuncFlutter.StartMoveElt();
                }
                index++;
            }            
            yield return null;
        }
        runFuncFlutterLogic = false;
        yield return null;
    }

    private IEnumerator StartNewFuncFlutter()
    {
        runFuncFlutterLogic = true;
        int index = 0;
        float totalTime = funcStayTime;
        float rate = totalTime;
        while (index < funcFlutterList.Count)
        {
            // Time accrues only when the previous element has finished and funcFlutterIndex has
            // caught up. Each element is therefore shown funcStayTime after the previous one ends,
            // and the close button then starts its move.
            if (index == funcFlutterIndex)
            {
                rate += Time.unscaledDeltaTime;
            }
            // The test is strictly greater, so even the first element waits for one frame's delta
            // before being shown.
            if (rate > totalTime)
            {
                rate = 0f;
                FuncFlutterElt tempFuncFlutter = funcFlutterList[index];
                if (tempFuncFlutter != null)
                {
                    tempFuncFlutter.ShowFlutterElt();
                }
                index++;
            }
            yield return null;
        }
        runFuncFlutterLogic = false;
        yield return null;
    }
    private void FuncFlutterEndCallBack(FuncFlutterElt elt)
    {
        // Counts every end, including the forced ones from ClearAllFuncFlutter.
        funcFlutterEndCount++;
        if (elt != null)
        {
            SetFuncFlutterEndVisible(elt.FuncFlutterId);
            GameObject obj = elt.gameObject;
            elt.SetEffVisable(false);
            elt.SetFirstEffVisable(false);
            obj.SetActive(false);
            // Each finished fly-in is destroyed here; funcFlutterList keeps the destroyed entries
            // until the next FuncFlutterInit.
            DestroyObject(obj);
        }
        // The close button is hidden once the number of ended fly-ins reaches the list size.
        if (funcFlutterEndCount >= funcFlutterList.Count)
        {
            btnCloseFlutter.gameObject.SetActive(false);
        }
        funcFlutterIndex++;
        // Moving on to the next index lets StartNewFuncFlutter's timer run for the following
        // element.
        isFlutterNewFunc = false;
    }

    private void ClearAllFuncFlutter()
    {
        if (funcFlutterList.Count > 0)
        {
            foreach (FuncFlutterElt flutter in funcFlutterList)
            {
                if (flutter != null)
                {
                    // Each fly-in is stopped and then passed through the normal end callback, so
                    // the team panel check and the destroy step still happen.
                    flutter.StopFlutterContinue();
                    FuncFlutterEndCallBack(flutter);
                }
            }
        }
    }

    private void SetFuncFlutterEndVisible(short funcFlutterId)
    {
        // The team panel is shown only when its own fly-in lands, and only if the account has
        // reached the level tied to limit-level id 39.
        if (funcFlutterId == TeamFlutterId)
        {
            int limitIdOpenLevel = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId(39);
            m_rtFormATeam.gameObject.SetActive(Info.accountLv >= limitIdOpenLevel);
        }
    }

    private IEnumerator WaitToStartNewFuncFlutter()
    {
        float rate = 0f;
        float totalTime = 0.5f;
        while (true)
        {
            // The 0.5-second delay counts only while the main scene has focus and no loading page
            // exists, measured in unscaled time.
            if (PageMgr.obj.IsFocusMainScene() && PageLoading.obj == null)
            {
                rate += Time.unscaledDeltaTime;
            }
            if (rate > totalTime)
            {
                // A new sequence is not started while one is still running, but the queue is
                // cleared and the close button shown either way.
                if (!runFuncFlutterLogic)
                {
                    StartCoroutine(StartNewFuncFlutter());
                }
                NewFuncOpenFlutterList.Clear();
                btnCloseFlutter.gameObject.SetActive(true);
                break;
            }
            yield return null;
        }

        yield return null;
    }
    //-------------------------gc vedio

    //播放GC动画,注意:只有新账号才能播放此动画
    private void ShowGCVedio()
    {
        // Played only for a new account, and PageMgr.IsHaveShowGc is set first so it is scheduled
        // once.
        if (PageMgr.IsNewAccount && !PageMgr.IsHaveShowGc)
        {
            PageMgr.IsHaveShowGc = true;
            ArrayList _config = ConfigMgr.getInstance().getList<static_var_config>();
            // The delay comes from row 0 of static_var_config.
            float totalTime = (_config[0] as static_var_config).CG_LagTime;
            StartCoroutine(WaittingToDoThing(StartShowGC, totalTime));
        }
    }

    private void StartShowGC()
    {
        // A missing "slideProgress" key reads as 0, so the slide page opens at slide 1 until a
        // progress of 1 or more is saved.
        int chapterProcess = PlayerPrefs.GetInt("slideProgress");
        if(chapterProcess < 1)
        {
            UIChangeBlack pageCg = (UIChangeBlack)(PageMgr.Add("PageChangeBlack"));
            pageCg.SlideID = 1;
        }    
    }

    private IEnumerator WaittingToDoThing(Action callBackAction, float totalTime)
    {
        float rate = 0f;
        while (true)
        {
            // Unscaled time keeps the wait running when Time.timeScale is 0; the callback fires
            // once the elapsed time reaches totalTime, which for 0 is the first frame.
            rate += Time.unscaledDeltaTime;
            if (rate >= totalTime)
            {
                if (callBackAction != null)
                {
                    callBackAction();
                }
                break;
            }
            yield return null;
        }

        yield return null;
    }
}
