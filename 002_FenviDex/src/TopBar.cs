/*
 * Keeps a top-bar canvas in step with the player's account: each frame Update copies gold, cubic,
 * stamina, VIP step, level, experience and the leader portrait from Info.jAccountInfo into the
 * bar, and most labels are rewritten only when a cached last value changes. The single instance is
 * published through the static obj in Awake and cleared in OnDestroy. Button handlers turn menu
 * choices into page names, PageMgr commands or JNetClient requests. Two coroutines animate a
 * slide-out side menu and a bottom button fan. A flag lets only one run of each go at a time, and
 * the level-gated button lists they move are rebuilt whenever the account level changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so outside callers must check it for null
	/// before use.
	/// </summary>
	public static TopBar obj = null;
	/// <summary>
	/// Horizontal step between visible children of rtAnotherButtons in RefreshButtonPos.
	/// </summary>
	float ANOTHER_BUTTONS_GAP_X = 96;
	/// <summary>
	/// Vertical slot height per side-menu item; item i rests at -89 - funGap - (120 + funGap) * i
	/// once its animation settles.
	/// </summary>
	const float posYGap = 120;
	/// <summary>
	/// Upper cap for an item's posY through Mathf.Min, so a sliding item never goes above -20.
	/// </summary>
	const float posYMin = -20;
	/// <summary>
	/// Scales how far an item is pushed by rateMoving: posY shifts by -320 * (rateMoving - 1), so
	/// rateMoving 1.1 lowers it by 32 and rateMoving 0 would raise it by 320 before the -20 cap.
	/// </summary>
	const float posYMoving = 320;
	const float posYShow = 89;
	/// <summary>
	/// Overshoot size: rateMoving peaks at 1 + 0.1 before settling back to 1.
	/// </summary>
	const float rateOverMoving = 0.1f;
	const float scaleMax = 1.1f;
	const float scaleMin = 0.8f;
	/// <summary>
	/// Delay between the starts of successive items' slide-in, in seconds of rateShow.
	/// </summary>
	const float timeGap = 0.04f;
	/// <summary>
	/// Floor that rateShow jumps to on the first opening frame, so the first item already shows
	/// some progress.
	/// </summary>
	const float timeMin = 0.1f;
	/// <summary>
	/// Time one item takes to go from rateSlidein 0 to 1.
	/// </summary>
	const float timeShow = 0.2f;

	/// <summary>
	/// Remaining guild war time from the previous _check_guild_war call; a drop from a positive
	/// value to zero or below is read as the war starting.
	/// </summary>
	public static int prev_guild_war_remain_time;
	/// <summary>
	/// Static, so once the guild war message box has been shown it is not shown again by any TopBar
	/// instance.
	/// </summary>
	static bool show_auto_popup_guild_war = false;
	static bool showOnce = false;

	public RectTransform bottomButtonList;
	public Button btnBack;
	public Button btnChatting;
	public Button btnSystemOption;
	public Button btnMail;
	RectTransform rtTopBarShodow;
	public GameObject chatBalloon;
	public CanvasGroup groupRecentChat;
	public Button[] menuList;
	public GameObject objBtnCarnival, objBtnGooglePlay, objBtnEvent;
	[HideInInspector]
	public float rateShow = 0.0f;
	public RectTransform rtAccount;
	public RectTransform rtAnotherButtons;
	public RectTransform rtMenu;
	public RectTransform rtMoneyPart;
	public Image shadow;
	/// <summary>
	/// Full height of the side-menu shadow, and also the total height that funGap divides among the
	/// items.
	/// </summary>
	const float menuShodowHeight = 651;
	public Image topShadow;
	public TextFit textRecentChat;
	public RectTransform RtMoneyPartMain;
	public RectTransform RtMoneyPartNormal;
	public GameObject[] BomMenuHorList;
	public GameObject[] BomMenuVerList;
	public GameObject BtnSwitch;


	/// <summary>
	/// True while BomMenuLogic runs; BomMenuVisible ignores calls until it clears.
	/// </summary>
	bool isBomMove = false;
	/// <summary>
	/// Target state of the bottom fan, flipped at the start of each BomMenuLogic run and read by
	/// RefeshBomFuntion.
	/// </summary>
	bool isBomMenuOn = false;
	/// <summary>
	/// Bottom fan progress from 0 to bomMoveMaxTime.
	/// </summary>
	float bomRate = 0;
	/// <summary>
	/// Used only by BomMenuLogic; UpdateMenu declares its own local of the same name.
	/// </summary>
	bool isComplete = false;
	/// <summary>
	/// Horizontal spacing of bottom buttons; the vertical column uses bomGap + 18 = 122.
	/// </summary>
	float bomGap = 104;
	/// <summary>
	/// Z rotation of BtnSwitch in degrees when the fan is fully open.
	/// </summary>
	readonly float maxRotation = 90;
	readonly float bomMoveMaxTime = 0.2f;
	readonly float bomTimeMin = 0.1f;
	/// <summary>
	/// Collapsed positions. Button i of each list is offset from here by (i + 1) spacings when
	/// fully open.
	/// </summary>
	readonly Vector2 HorHidePos = new Vector2(-160,58);
	readonly Vector2 VirHidePos = new Vector2(-173.90f,47.2f);	

	Text accountLvText;

	Canvas canvas;

	Text cashText;

	/// <summary>
	/// Last popup type opened through OpenPopup, used to skip reopening the same one from the quick
	/// menu.
	/// </summary>
	EMenuType eCurMenuType;

	/// <summary>
	/// realtimeSinceStartup at which the recent-chat banner must be fully faded out.
	/// </summary>
	float endChatTime = 0.0f;

	Text goldText;

	Image leaderUnitFace;

	public bool showing = false;

	Text staminaChargeText;

	Text staminaText;
	Text vipText;

	GameObject m_goMenu;

	/// <summary>
	/// Level-unlocked entries of menuList in order; UpdateMenu lays them out by index.
	/// </summary>
	List<GameObject> topMenuList = new List<GameObject>();
	List<GameObject> bomObjMenuHorList = new List<GameObject>();
	List<GameObject> bomObjMenuVerList = new List<GameObject>();

	#region Live Update

	/// <summary>
	/// Starting at -1 forces the first Update to write every label, including a real value of 0,
	/// and makes a positive level trigger RefeshFuntion once.
	/// </summary>
	int accountLastValue = -1;
	int cashLastValue = -1;
	int goldLastValue = -1;
	int staminaLastValue = -1;
    short unitIDLastValue = -1;
    int vipLastValue = -1;
	Text accountNameText;
    RectTransform expGauge;

    private Text mainGoldText;
    private Text mainCashText;    
    private Text mainStaminaText;
    private Text mainStaminaChargeText;

	#endregion

	/// <summary>
	/// Target state of the side menu, flipped at the start of UpdateMenu; other methods call
	/// MenuVisible while it is true to close the menu.
	/// </summary>
	private bool btnSwitchIsOn;
	private Image imgSwitchOn;
	private Image imgSwitchOff;
    NpcPanelController npcPanelControl;
	/// <summary>
	/// PopupDunInfo gets its own close command, and any other focused page gets the generic back
	/// command. An open side menu is then toggled closed.
	/// </summary>
	public void Back()
	{
		GameDebug.Log("PageMgr.focused.name___________;"+PageMgr.focused.name);
		if("PopupDunInfo" == PageMgr.focused.name)
		{
			PageMgr.obj.ExcuteCommand("close_duninfo");
		}
		else
		{
			PageMgr.obj.ExcuteCommand ("back");
		}
		if (btnSwitchIsOn)
		{
			MenuVisible(); 
		}
	} 

	/// <summary>
	/// Shows a confirmation box with the cubic price, the amount of gogi gained and purchases used
	/// over the VIP limit. It is requested as a comma-separated command string whose Yes button is
	/// bound to finish_buy_gogi.
	/// </summary>
	public void BuyGogi()
	{
		byte curBuyGogiCnt 	= Info.jAccountInfo.m_byBuyGogiCnt;
		byte countLimit 	= Info.GetVIPCount(JDict.ERefreshBuyType.eBuyGogiCnt);
		string consume 		= MoneyInfo.GetTypeName(JClass.EMoneyType.eCubic, -1) + " " + Info.GetVIPRefreshPrice(JDict.ERefreshBuyType.eBuyGogiCnt, -1, 0);
		string acquisition	= MoneyInfo.GetTypeName(JClass.EMoneyType.eGogi, -1) + " " + ((short)ConfigMgrHelper.GetOldStaticConfig("BuyGogi"));
		string text 		= STR.Get("UI0559", consume, acquisition,curBuyGogiCnt.ToString() + " / " + countLimit.ToString());

		PageMgr.obj.ExcuteCommand ("+MsgBox,Title:UI0568," + "Text:" + text + ",BtnYes:UI0003/finish_buy_gogi,BtnNo:UI0118");
	}

	public void BuyGold()
	{
		PageMgr.Add ("BuyGold");
	}

	public void ExcuteCommand (string cmd)
	{ 
		PageMgr.obj.ExcuteCommand (cmd);
	} 

	/// <summary>
	/// Checks run in order: purchases left for the VIP step (otherwise the road-to-VIP page opens),
	/// enough cubic for the price, then whether the bought amount would pass the gogi maximum. The
	/// request goes out only when all three pass.
	/// </summary>
	public void FinishBuyGogi()
	{
		if (!Info.CheckCountVIPRefresh (JDict.ERefreshBuyType.eBuyGogiCnt, -1))
		{
			PageMgr.AddRoadToVIP("UI1093", -1);
			return;
		}
		if (Info.jAccountInfo.m_nCubic < Info.GetVIPRefreshPrice (JDict.ERefreshBuyType.eBuyGogiCnt, -1, 0))
		{
			PageMgr.AddNotEnoughCubic();
			return;
		}
		if (Info.CheckMoneyMaxAmount(JClass.EMoneyType.eGogi, -1, (short)ConfigMgrHelper.GetOldStaticConfig("BuyGogi")))
			return;
		FenviDex.JNetClient.Obj.GogiBuy_REQ ();
	}

	public void FinishBuyGold( short buyCount)
	{
		FenviDex.JNetClient.Obj.GoldBuy_REQ (buyCount);
	}

    /// <summary>
    /// A call made while an animation is running is dropped, so the toggle does not happen.
    /// </summary>
    public void MenuVisible()
    {
        if ((!showing))
            StartCoroutine(UpdateMenu());
    }
    /// <summary>
    /// Cases that return straight from the switch (carnival, event list, accrued connect, friend)
    /// neither close the side menu nor touch eCurMenuType. eNotUse and any unlisted value leave
    /// text empty and fall through to the "working" command.
    /// </summary>
    public void OpenPopup(int nType)
    {
        EMenuType type = (EMenuType)nType;
        string text = string.Empty;
        bool keepCurMenuType = false;
        switch (type)
        {
            case EMenuType.eUnit:
                text = "PopupUnitList";
                break;

            case EMenuType.eInven:
                text = "PopupEquipment";
                break;

            case EMenuType.ePiece:
                text = "PopupInven";
                Info.bShowPieceInven = true;
                break;

            case EMenuType.eQuest:
                text = "PopupQuestList";
                // Quest and daily mission open the same page and differ only in
                // Info.bShowDailyQuest.
                Info.bShowDailyQuest = false;
                break;

            case EMenuType.eDailyMission:
                text = "PopupQuestList";
                Info.bShowDailyQuest = true;
                break;

            case EMenuType.ePost:
                text = "PopupPostList";
                break;

            case EMenuType.eAttend:
                text = "PopupAttend";
                break;

            case EMenuType.eSetting:
                text = "PopupSystemOption";
                // Settings, chat, cash shop and first pay keep eCurMenuType unchanged, so they
                // never count as the current menu in the quick-menu check below.
                keepCurMenuType = true;
                break;

            case EMenuType.eRest:
                text = "PopupRestPoint";
                break;

            case EMenuType.eAccount:
                text = "PopupEquipment";
                break;

            case EMenuType.eCarnival:
                PageMgr.Add("PopupSevenDay");
                return;

            case EMenuType.eChatting:
                text = "PopupChat";
                keepCurMenuType = true;
                break;
            case EMenuType.eCashShop:
                text = "PopupVIP";
                keepCurMenuType = true;
                break;
            case EMenuType.eFirstPay:
                text = "PopupEventFirstPay";
                keepCurMenuType = true;
                break;
            case EMenuType.eEventList:
                // Both event entries send the same request; the static flag records which entry
                // point was used.
                PageEventList.bOpenFromAccrueConnect = false;
                FenviDex.JNetClient.Obj.EventList_REQ();
                return;
            case EMenuType.eAccrueConnect:
                PageEventList.bOpenFromAccrueConnect = true;
                FenviDex.JNetClient.Obj.EventList_REQ();
                return;
			case EMenuType.monsterChallenge:
				text = "popupActiveFunction";
				break;
            case EMenuType.eFriend:
                FenviDex.JNetClient.Obj.GetFriendInfos_C2S();
                return;
			default:
				break;
        }
        if (string.Empty != text)
        {
            // The side menu is closed before the duplicate checks, so it closes even when no page
            // is opened.
            if (btnSwitchIsOn)
            {
                this.MenuVisible();
            }
            // Reopening the type that is already current from a quick-menu page does nothing.
            if (PageMgr.focused.from_quickmenu && (this.eCurMenuType == type))
            {
                return;
            }
            if (!keepCurMenuType)
            {
                this.eCurMenuType = type;
            }
            // An existing chat page is not opened a second time.
            if((null != PageChat.obj) && text == "PopupChat")
            {
                return;
            }
            // The new page is handed to BackgroundCapture.BlurFading right after it is added.
            Page page = PageMgr.Add(text);
            BackgroundCapture.BlurFading(page);
        }
        else
        {
            PageMgr.obj.ExcuteCommand("working");
        }
    }
    /// <summary>
    /// Shows or hides the event buttons from account state, then packs the active children of
    /// rtAnotherButtons left to right with no gaps. For example, three active children get x = 48,
    /// 144 and 240 at y = -48.
    /// </summary>
    public void RefreshButtonPos()
    {
        if (null != Info.jAccountInfo)
        {
            this.UpdateButtonShow(true);            
            objBtnCarnival.SetActive(Info.bCarnivalOpen);
            objBtnEvent.SetActive(Info.IsAuthServer());
            int cheatLevel = (int)(ConfigMgr.getInstance().getByEntry<FastBuf.function_limitlevel_config>(12).Level);
           
        }
        int activeCount = 0;
        for (int i = 0; i < rtAnotherButtons.childCount; i++)
        {
            RectTransform child = (RectTransform)rtAnotherButtons.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.anchoredPosition = new Vector2(48f + (activeCount * ANOTHER_BUTTONS_GAP_X), -48f);
                activeCount++;
            }
        }
    }
    public void SetUICam()
    {
        canvas.worldCamera = PageMgr.GetUICam();
    }
    /// <summary>
    /// Ignored while a chat page exists. Text is cut to 27 characters plus "...". It stays up for
    /// max(3, 1 + length / 10) seconds, so a 30-character result lasts 4 s and a 10-character one
    /// lasts 3 s; Update does the fading.
    /// </summary>
    public void ShowChattingAlarm(Info.ChatFrom from ,string text)
    {
        if (PageChat.obj != null)
            return;
        if (text.Length > 27)
            text = text.Substring(0, 27) + "...";
        textRecentChat.SetText(text);
        endChatTime = Time.realtimeSinceStartup + Mathf.Max(3.0f, 1.0f + text.Length / 10.0f);
    }
    public void ShowTeamInivationAlarm(string text)
    {
        if (PageChat.obj != null)
            return;
        if (text.Length > 27)
            text = text.Substring(0, 27) + "...";
        textRecentChat.SetText(text);
        float t = Mathf.Max(3.0f, 1.0f + text.Length / 10.0f);
        endChatTime = Time.realtimeSinceStartup + t;
        // Same banner logic as ShowChattingAlarm. It also registers a PopupChat load callback with
        // the team-invitation tab command for the same duration t.
        CommandMgr.sharedMgr().AddPageLoadCallBack("PopupChat", "change_tab_to_team_invitation", t);
    }
    public void ShowPKInivationAlarm(string text)
    {
        if (PageChat.obj != null)
            return;
        if (text.Length > 27)
            text = text.Substring(0, 27) + "...";
        textRecentChat.SetText(text);
        float t = Mathf.Max(3.0f, 1.0f + text.Length / 10.0f);
        endChatTime = Time.realtimeSinceStartup + t;
        // Same as the team variant, but the callback switches to the PK invitation tab.
        CommandMgr.sharedMgr().AddPageLoadCallBack("PopupChat", "change_tab_to_pk_invitation", t);
    }

    public void ShowGooglaLeaderBoard()
    {
    }

    public void ShowGoogleAchieve()
    {
    }

	/// <summary>
	/// Forces the visibility pass before relaying out the buttons, because RefreshButtonPos packs
	/// only children that are already active.
	/// </summary>
	public void UpdateNewCheck()
	{
		UpdateButtonShow (true);
		RefreshButtonPos ();
	}

	void _check_front_ad()
	{
	}

	/// <summary>
	/// Runs each frame from Update. The previous time is stored after the comparison, so the
	/// positive-to-zero edge is seen only once. After the box has been shown, the early return also
	/// stops prev_guild_war_remain_time from updating.
	/// </summary>
	void _check_guild_war()
	{
		if (show_auto_popup_guild_war)
			return;
		int nCur = RemainTime.Get (RemainTime.EType.eGuildWarRemainTime);
		if (prev_guild_war_remain_time > 0 && nCur <= 0)
			Info.isStartGuildWar = true;
		if (Info.isStartGuildWar)
			_show_msgbox_move_guild_war ();
		prev_guild_war_remain_time = nCur;
	}

	/// <summary>
	/// The box appears only after the gate's automatic popups have finished, once the war has
	/// started, and when no guild war page is open. The static flag then blocks it from appearing
	/// again.
	/// </summary>
	void _show_msgbox_move_guild_war()
	{
		if( !PageGate.show_auto_popup_finish )
			return;
		if (!Info.isStartGuildWar)
			return;
		if (show_auto_popup_guild_war)
			return;
		if (null != PageGuildWar.obj)
			return;

		PageMsgBox msgbox = PageMgr.AddMsgBox ();
		msgbox.SetTitle ("UI0116");
		msgbox.SetText ("UI1124");
		msgbox.SetBtnYes ("UI0004", "move_guild");
		msgbox.SetBtnNo ("UI0005");
        show_auto_popup_guild_war = true;
        AlarmIcon.CheckAlarms(JEvtSys.EEventID.eDefault);

	}




    private void Awake()
    {
        obj = this;
        canvas = GetComponent<Canvas>();
		// Sorting order 20 draws this canvas above canvases with a lower order.
		canvas.sortingOrder = 20;
        SetUICam();

        // Screens narrower than Info.RATIO1610 scale by width (0), and others scale by height (1).
        var RES = GetComponent<CanvasScaler>();
		float RATIO = (float)Screen.width / (float)Screen.height;
		if (RATIO < Info.RATIO1610)
            RES.matchWidthOrHeight = 0.0f;
        else
            RES.matchWidthOrHeight = 1.0f;

		// Every Smart.CHILD lookup below names a child path, so renaming objects in the hierarchy
		// breaks these references.
		Smart.BeginSearch (this);
		rtTopBarShodow = Smart.CHILD<RectTransform> ("TopShadow");

		goldText = Smart.CHILD<Text> ("MoneyPart/Gold/Text");
		cashText = Smart.CHILD<Text> ("MoneyPart/Cash/Text");
		staminaText = Smart.CHILD<Text> ("MoneyPart/Stamina/Text");
		staminaChargeText = Smart.CHILD<Text> ("MoneyPart/StaminaCharge/Text");

		mainGoldText = Smart.CHILD<Text> ("MoneyPartMain/Gold/Text");
		mainCashText = Smart.CHILD<Text> ("MoneyPartMain/Cash/Text");
		mainStaminaText = Smart.CHILD<Text> ("MoneyPartMain/Stamina/Text");
		mainStaminaChargeText = Smart.CHILD<Text> ("MoneyPartMain/StaminaCharge/Text");

		accountLvText = Smart.CHILD<Text> ("Account/Level/Text");
		leaderUnitFace = Smart.CHILD<Image> ("Account/Icon/Image");
		vipText = Smart.CHILD<Text> ("Account/VIP/Text");
		accountNameText = Smart.CHILD<Text>("Account/AccountName");
		expGauge = Smart.CHILD<RectTransform>("Account/ExpbarBg/ExpBar");

		imgSwitchOn = Smart.CHILD<Image>("Menu/BtnSlide/On");
		imgSwitchOff = Smart.CHILD<Image>("Menu/BtnSlide/Off");

        m_goMenu = Smart.CHILD<Transform>("Menu").gameObject;

		// Both the normal and the main-scene stamina displays get a gogi tooltip.
		Transform staminaTooltip = Smart.CHILD("MoneyPart/Stamina");
		TooltipCreator.Add (JClass.EMoneyType.eGogi, staminaTooltip);

		Transform staminaTooltip2 = Smart.CHILD("MoneyPartMain/Stamina");
		TooltipCreator.Add (JClass.EMoneyType.eGogi, staminaTooltip2);

		// Placeholders only; the -1 last values make the first Update overwrite them.
		goldText.text = "0";
		cashText.text = "0";
		staminaText.text = "<color='#3Bffff'>0</color>/0";
		// The stamina charge labels are hidden here, and nothing in this class shows them again.
		staminaChargeText.transform.parent.gameObject.SetActive (false);

		mainGoldText.text = "0";
		mainCashText.text = "0";
		mainStaminaText.text = "0/0";
		mainStaminaChargeText.transform.parent.gameObject.SetActive (false);

		groupRecentChat.alpha = 0;
		groupRecentChat.gameObject.SetActive (false);
		textRecentChat.SetText (string.Empty);
		// The VIP label exists only when Info.IsAuthServer is true.
		vipText.gameObject.SetActive (Info.IsAuthServer ());

        npcPanelControl = Smart.CHILD<NpcPanelController>("obj_main_task");
        ShowMainTaskPanelInfo();
    }
    public void ShowMainTaskPanelInfo()
    {
    }
   

	/// <summary>
	/// Formats with group separators and an optional title prefix; for example, VIP step 3 with
	/// title "V " becomes "V 3". For vipText, a value of 0 or less gives an empty label. The cache
	/// is updated only when the text changes.
	/// </summary>
	void CheckChangeAndUpdate(Text text, ref int oldValue, int newValue, string textTitle)
	{
		if (oldValue == newValue)
			return;

		string s;
		if (textTitle != null && string.IsNullOrEmpty (textTitle) == false)
			s = textTitle + newValue.ToString ("n0");
		else
			s = newValue.ToString ("n0");

		if (vipText == text && newValue <= 0)
			s = string.Empty;

		text.text = s;
		oldValue = newValue;
	}

	/// <summary>
	/// -1 selects the int overload's "no maximum" path, not the titled one.
	/// </summary>
	void CheckChangeAndUpdate(Text text, ref int oldValue, int newValue)
	{
		CheckChangeAndUpdate (text, ref oldValue, newValue, -1);
	}

	/// <summary>
	/// Negatives are clamped to 0 before the change test, so a later -5 after 0 changes nothing.
	/// With a maximum the label becomes colour-marked "current/max", gold goes through
	/// CommonFun.ChangeToNewShowValue, and the rest use group separators.
	/// </summary>
	void CheckChangeAndUpdate(Text text, ref int oldValue, int newValue, int maxValue)
	{
		if (newValue < 0)
			newValue = 0;

		if (oldValue == newValue)
			return;

		string s = newValue.ToString("n0");
		if (maxValue != -1) {
			s = "<color='#3Bffff'>" + newValue + "</color>/" + maxValue;
		} else if (goldText == text) {
			s = CommonFun.ChangeToNewShowValue(newValue);
		}
		text.text = s;
		oldValue = newValue;
	}

	/// <summary>
	/// A change of unit id only triggers the refresh. The sprite name comes from
	/// Info.GetLeaderSpriteName and is always applied to leaderUnitFace.
	/// </summary>
	void CheckChangeAndUpdate(Image img, ref short oldValue, short newValue)
	{
		if (oldValue == newValue)
			return;

		string s = Info.GetLeaderSpriteName (true);
		ContainerSys.TexContainer.single.SetSprite (s, leaderUnitFace);
		
		oldValue = newValue;
	}

	void OnDestroy()
	{
		obj = null;
	}

	void Start()
	{
        RefreshButtonPos();
    }

    void Update()
    {
        if (null != Info.jAccountInfo)
        {
            CheckChangeAndUpdate(goldText, ref goldLastValue, Info.jAccountInfo.m_nGold);
            CheckChangeAndUpdate(cashText, ref cashLastValue, Info.jAccountInfo.m_nCubic);
            // The maximum comes from the MaxGogi config cast to short, so the stamina label reads
            // current over maximum.
            CheckChangeAndUpdate(staminaText, ref staminaLastValue, Info.jAccountInfo.m_sGogi, (short)ConfigMgrHelper.GetOldStaticConfig("MaxGogi"));
                   
	        // The main-scene labels copy the normal labels' finished text, so both always share
	        // one format.
	        if(mainGoldText.text != goldText.text)
		       mainGoldText.text = goldText.text;

	        if(mainCashText.text != cashText.text)
		       mainCashText.text = cashText.text;

	        if(mainStaminaText.text != staminaText.text)
		       mainStaminaText.text = staminaText.text;
          
	        // This must run before the level label update at the end of this block, which
	        // overwrites accountLastValue; with the order swapped, the level change would never be
	        // seen and the button lists would not be rebuilt.
	        int accountLv = Info.accountLv;
	        if (accountLv > 0 && accountLv != accountLastValue)
		        RefeshFuntion();

	        int exp, maxexp;
	        float rateExp = Info.GetAccountExpRatio(Info.jAccountInfo.m_nExp, out exp, out maxexp);
	        // The bar width is the parent width times the ratio; for example, a 200-wide parent at
	        // ratio 0.25 gives 50.
	        float w = ((RectTransform)expGauge.parent).rect.width * rateExp;
	        expGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);

	        accountNameText.text = Info.jAccountInfo.m_strNick.ToString();
	        CheckChangeAndUpdate(vipText, ref vipLastValue, Info.jAccountInfo.m_byVIPStep, STR.Get("UI21218") + " ");
	        CheckChangeAndUpdate(accountLvText, ref accountLastValue, accountLv);
	        CheckChangeAndUpdate(leaderUnitFace, ref unitIDLastValue, Info.jAccountInfo.m_sUnitID);
        }

        // Non-forced, so layout changes only when the back-button state flips.
        UpdateButtonShow(false);

        
        if (PageMgr.obj.IsFocusMainScene())
            npcPanelControl.gameObject.SetActive(true);
        else
            npcPanelControl.gameObject.SetActive(false);

        // RemainTime.Check acts as a repeating timer that paces these server requests. The
        // new-check request is skipped once Info.bCarnivalAchieve is set.
        if( RemainTime.Check(RemainTime.EType.eRpeat_DynamicDataUpdate) ) 
			FenviDex.JNetClient.Obj.DynamicDataUpdate_REQ();
		
		if (RemainTime.Check (RemainTime.EType.eRpeat_TopBarNewCheck)) {
			if( !Info.bCarnivalAchieve )
				FenviDex.JNetClient.Obj.TopbarNewCheck_REQ();
		}

		// Banner states: hidden while the chat button is hidden. It fades in over 0.33 s until
		// 0.33 s before endChatTime, fades out over the last 0.33 s, then is deactivated. For
		// example, with endChatTime 3 s ahead it is fully visible after about 0.33 s and fades
		// between 2.67 s and 3 s.
		if (groupRecentChat.gameObject.activeSelf && !btnChatting.gameObject.activeSelf)
			groupRecentChat.gameObject.SetActive (false);
		else if (Time.realtimeSinceStartup < endChatTime - 0.330f)
		{
			if (groupRecentChat.gameObject.activeSelf == false)
			{
				groupRecentChat.gameObject.SetActive(true);
				groupRecentChat.alpha = 0;
			}

			if (groupRecentChat.alpha < 1.0f)
				groupRecentChat.alpha = Mathf.Min (1.0f, groupRecentChat.alpha + Time.unscaledDeltaTime /0.33f);
		}
		else if (Time.realtimeSinceStartup < endChatTime)
		{
			if (groupRecentChat.alpha > 0.0f)
				groupRecentChat.alpha = Mathf.Max (0.0f, groupRecentChat.alpha - Time.unscaledDeltaTime /0.33f);
		}
		else if (groupRecentChat.gameObject.activeSelf)
			groupRecentChat.gameObject.SetActive (false);

		_check_guild_war ();


	}

	/// <summary>
	/// The back button and the main-screen widgets (extra buttons, bottom list, account, main money
	/// part, menu) are mutually exclusive, while the normal money part follows the back button.
	/// Showing the back button also closes an open side menu.
	/// </summary>
	void UpdateButtonShow(bool force)
	{
		bool bShowBack = PageMgr.CheckShowBackButton();
		if (force || btnBack.gameObject.activeSelf != bShowBack)
		{
			rtAnotherButtons.gameObject.SetActive (!bShowBack);
			bottomButtonList.gameObject.SetActive (!bShowBack);
			rtAccount.gameObject.SetActive (!bShowBack);
			btnBack.gameObject.SetActive (bShowBack);

			RtMoneyPartMain.gameObject.SetActive (!bShowBack);
            m_goMenu.gameObject.SetActive( !bShowBack );

			RtMoneyPartNormal.gameObject.SetActive (bShowBack);

			if (bShowBack)
			{
				if (btnSwitchIsOn)
					MenuVisible ();
			}
		}
	}

	/// <summary>
	/// Flips the target state and switches images, waits one frame, then advances rateShow each
	/// frame until it reaches the end. maxRate = 0.04 * (n - 1) + 0.2, so 5 items open in 0.36 s
	/// and close 2.5 times faster, in 0.144 s.
	/// </summary>
	IEnumerator UpdateMenu()
	{
        showing = true;
   
		btnSwitchIsOn = !btnSwitchIsOn;
		imgSwitchOn.gameObject.SetActive(btnSwitchIsOn);
		imgSwitchOff.gameObject.SetActive(!btnSwitchIsOn);
		yield return null;
		float maxRate = timeGap * (topMenuList.Count - 1 )+ timeShow;

		// Spare height split into n + 1 equal gaps. For example, with 4 items and a 51-high shadow
		// rect, funGap = (651 - 480 - 51) / 5 = 24.
		float funGap = (menuShodowHeight - (topMenuList.Count * posYGap) - rtTopBarShodow.rect.height) / (topMenuList.Count + 1);
		bool isComplete = false;
		while (true)
		{
			float delta = Time.unscaledDeltaTime;
			if (btnSwitchIsOn)
			{
				rateShow = Mathf.Min(maxRate, rateShow + delta);
				if (rateShow < timeMin )
					rateShow = timeMin;
				// Exact equality holds because Mathf.Min returns maxRate itself once it is
				// reached.
				if (rateShow == maxRate)
					isComplete = true;
			}
			else
			{
				rateShow = Mathf.Max(0.0f, rateShow - (delta * 2.5f));
				if (rateShow == 0)
					isComplete = true;
			}
			if (rateShow == 0 && shadow.gameObject.activeSelf)
				shadow.gameObject.SetActive(false);
			if (rateShow > 0 && shadow.gameObject.activeSelf == false)
				shadow.gameObject.SetActive(true);

			// The shadow reaches full size at maxRate / 1.2. Its height eases along a quarter
			// sine, while its alpha is linear.
			float rateShadow = Mathf.Min(1.0f, rateShow / maxRate * 1.2f);
			float rateShadowDec = Mathf.Sin(rateShadow * Mathf.PI * 0.5f);

			RectTransform rtShadow = (RectTransform)shadow.transform;
			rtShadow.sizeDelta = new Vector2(135.0f, menuShodowHeight * rateShadowDec);
			shadow.color = new Color(1, 1, 1, rateShadow);

			for (int i = 0; i < topMenuList.Count; i++)
			{
				// Item i starts 0.04 * i later and takes 0.2; for example, rateShow 0.14 gives
				// item 1 (0.14 - 0.04) / 0.2 = 0.5.
				float rateSlidein = Mathf.Clamp((rateShow - timeGap * i) / timeShow, 0.0f, 1.0f);
					// Up to 0.6 it rises along a quarter sine to 1.1, then a half cosine brings it
					// back from 1.1 to 1.0 at 1, which produces the overshoot.
					float rateMoving = rateSlidein < 0.6f ?
					Mathf.Sin(rateSlidein / 0.6f * Mathf.PI * 0.5f) *scaleMax //1.1
					:1.0f + ((Mathf.Cos((rateSlidein - 0.6f) / 0.4f * Mathf.PI ) + 1.0f) * rateOverMoving * 0.5f);

					// Below 0.8 it grows from 0.8 to 1.1, then eases back to 1.0 at 1. Y scale is
					// 2 - X, so an X of 1.1 pairs with a Y of 0.9 as a squash.
					float rateScaleX = rateSlidein < scaleMin ? scaleMin + Mathf.Sin(rateSlidein / scaleMin * Mathf.PI * 0.5f)*0.3f //0.8
					:1.0f + ((Mathf.Cos((rateSlidein - scaleMin) / timeShow * Mathf.PI * 1.0f) + 1.0f) * (scaleMax - 1.0f) * 0.5f);

				RectTransform rtMenu = (RectTransform)topMenuList[i].transform;
				// With funGap 24, item 0 settles at -113. Early frames, where rateMoving is near
				// 0, would push it up by 320, but the -20 cap holds it there.
				float posY = Mathf.Min(posYMin, (-89.0f - funGap) - ((posYGap + funGap) * i) - posYMoving * (rateMoving - 1.0f));
				rtMenu.localScale = new Vector3(rateScaleX, 2.0f - rateScaleX, 1);
				rtMenu.anchoredPosition = new Vector2(
					-14,
					posY
				);

				
				// An item is active only while its own slide has started.
				if (rateSlidein == 0 && topMenuList[i].gameObject.activeSelf)
					topMenuList[i].gameObject.SetActive(false);
				if (rateSlidein > 0 && !topMenuList[i].gameObject.activeSelf)
					topMenuList[i].gameObject.SetActive(true);
			}
			if (isComplete)
				break;
			yield return null;
		}

		showing = false;
	}


	/// <summary>
	/// Rebuilds the level-gated lists first, then snaps the bottom fan to its open layout.
	/// </summary>
	private void RefeshFuntion()
	{		
		FunctionOpen();
		RefeshBomFuntion();
	}
	/// <summary>
	/// Only while the fan is open, each button is placed at its fully open spot. The counter is
	/// incremented before use, so button k gets k spacings, matching (i + 1) in BomMenuLogic.
	/// </summary>
	private void RefeshBomFuntion()
	{
		if (isBomMenuOn)
		{
            int i = 0;
            foreach (GameObject goMenu in bomObjMenuVerList)
			{
				i++;
                RectTransform rectTransform = goMenu.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(VirHidePos.x, VirHidePos.y + (i * (bomGap + 18)));
                goMenu.SetActive(true);
			}

            i = 0;
			foreach (GameObject goMenu in bomObjMenuHorList)
			{
				i++;
				RectTransform rectTransform = goMenu.GetComponent<RectTransform>();
				rectTransform.anchoredPosition = new Vector2(HorHidePos.x - (i * bomGap), HorHidePos.y);
				goMenu.SetActive(true);
			}				
		}		
	}
	private void FunctionOpen()
	{
		BottomMenuOpen();
		MenuFunctionOpen();
	}

	/// <summary>
	/// Buttons below their unlock level are deactivated and left out. Unlocked ones are listed but
	/// keep their current active state, which UpdateMenu sets during its animation.
	/// </summary>
	private void MenuFunctionOpen()
	{
		if (menuList == null || menuList.Length <= 0)
			return;
		topMenuList.Clear();
		foreach (Button btn in menuList)
		{
		  var bUse = IsOpenFunction(btn.gameObject);
             
		  if (bUse == false)
		   {
				btn.gameObject.SetActive(false);
                continue;
			}

		  topMenuList.Add(btn.gameObject);

		}
	}

	/// <summary>
	/// Same level filter applied to both bottom lists, which are cleared first so repeated calls do
	/// not add duplicates.
	/// </summary>
	private void BottomMenuOpen()
	{
		if (BomMenuHorList == null || BomMenuHorList.Length <= 0)
			return;
	    bomObjMenuHorList.Clear();
		foreach (GameObject goMenu in BomMenuHorList)
		{ 
			var bUse = IsOpenFunction(goMenu);
		
			if (bUse == false)
			{
				goMenu.SetActive(false);
				continue;
			}

			bomObjMenuHorList.Add(goMenu);
		}


		bomObjMenuVerList.Clear();
		foreach (GameObject goMenu in BomMenuVerList)
		{
			var bUse = IsOpenFunction(goMenu);

			if (bUse == false)
			{
				goMenu.SetActive(false);
				continue;
			}

			bomObjMenuVerList.Add(goMenu);
		}
	}

	/// <summary>
	/// Null gives false. The object must carry MainUIBtnPoint. Type None or a missing config entry
	/// counts as open; otherwise the level must reach the config level, so level 9 against a config
	/// of 10 is locked.
	/// </summary>
	private bool IsOpenFunction(GameObject obj)
	{
		if(null == obj)
		{
			return false;
		}

		var useValue = true;
		var myfuntype = obj.GetComponent<MainUIBtnPoint>().FunType;		
		if(myfuntype != JClass.LJFunType.None)
		{
			var levelConfig = ConfigMgr.getInstance().getByEntry<FastBuf.function_limitlevel_config>((int)myfuntype);
            if (levelConfig != null && (Info.accountLv < levelConfig.Level))
            {
                useValue = false;
            }
        }

		return useValue;
	}

	/// <summary>
	/// Calls made while the fan is still moving are ignored.
	/// </summary>
	public void BomMenuVisible()
	{
		if ((!isBomMove))
		    StartCoroutine(BomMenuLogic());
		
	}

	/// <summary>
	/// Opening floors bomRate at 0.1 and ends at 0.2; closing runs at 1x speed down to 0. For
	/// example, at bomRate 0.15, rateShadow = 0.9, the eased value is sin(0.45π) ≈ 0.988, and the
	/// rotation is about 88.9 degrees.
	/// </summary>
	IEnumerator BomMenuLogic()
	{
		isComplete = false;
        isBomMove = true;
		isBomMenuOn = !isBomMenuOn;
		yield return null;

		while( true )
		{
			float delta = Time.unscaledDeltaTime;
			if (isBomMenuOn)
			{
                bomRate = Mathf.Min(bomMoveMaxTime, bomRate + delta);
                if (bomRate < bomTimeMin)
                    bomRate = bomTimeMin;
				if (bomRate == bomMoveMaxTime)
					isComplete = true;
			}
			else
			{
                bomRate = Mathf.Max(0.0f, bomRate - delta);
				if (bomRate == 0)
					isComplete = true;
			}

			float rateShadow = Mathf.Min(1.0f, bomRate / bomMoveMaxTime * 1.2f);
			float rateShadowDec = Mathf.Sin(rateShadow * Mathf.PI * 0.5f);


            float rotation = Mathf.Min(maxRotation * rateShadowDec, maxRotation);
            BtnSwitch.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
            
			int i = 0;
            foreach (var testBtn in bomObjMenuHorList)
            {
                if (testBtn == null)
                    continue;
                // Horizontal button i slides left by (i + 1) * 104 times the eased rate.
                float moving = ((i + 1) * bomGap) * rateShadowDec;
                RectTransform rectTransform = testBtn.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(HorHidePos.x - moving, HorHidePos.y);
                if (isBomMenuOn)
                {
                    // Buttons appear as soon as they start moving out, and are hidden only once
                    // fully collapsed.
                    if (rateShadowDec > 0 && testBtn.activeSelf == false)
						testBtn.SetActive(true);
                }
                else
                {
                    if (rateShadowDec <= 0 && testBtn.activeSelf == true)
						testBtn.SetActive(false);
                }
                ++i;
            }

			i = 0;
			foreach (var testBtn in bomObjMenuVerList)
			{
				if (testBtn == null)
					continue;
                // Vertical buttons rise by (i + 1) * 122 times the eased rate.
                float moving = ((i + 1) * (bomGap + 18)) * rateShadowDec;
				RectTransform rectTransform = testBtn.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(VirHidePos.x, VirHidePos.y + moving);
				if (isBomMenuOn)
				{
					if (rateShadowDec > 0 && testBtn.activeSelf == false)
						testBtn.SetActive(true);
				}
				else
				{
					if (rateShadowDec <= 0 && testBtn.activeSelf == true)
						testBtn.SetActive(false);
				}
				++i;
			}

			// isBomMove clears only on the final frame, which re-enables BomMenuVisible.
			if (isComplete)
            {
                isBomMove = false;
                break;
            }
			else
			{
				yield return null;
			}
		}
	}

    /// <summary>
    /// OpenPopup casts an int to this enum, so member order fixes the numbers the buttons pass.
    /// eNotUse (3) reaches the default case, and reordering members changes which popup each button
    /// opens.
    /// </summary>
    public enum EMenuType
    {
        eUnit,              //유닛
        eInven,             //인벤
        ePiece,             //조각
        eNotUse,
        eQuest,             //퀘스트
        eDailyMission,      //일일미션(monster challenge)
        ePost,              //우편
        eAttend,            //출석
        eSetting,           //설정
        eRest,              //휴식
        eEventList,           //이벤트
        eAccount,           //계정패치
        eCarnival,            //버튼1(이벤트창)
        eChatting,          //버튼2(채팅창)
        eCashShop,          //VIP
        eFirstPay,
        eAccrueConnect,
		monsterChallenge,
        eFriend,
    }
}
