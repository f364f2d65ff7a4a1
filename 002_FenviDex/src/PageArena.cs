/*
 * Drives the arena screen. Awake binds the widgets by walking the hierarchy with Smart.IN and
 * Smart.OUT, and Start hides the board and sends ArenaList_REQ. SetArenaInfo later fills rank,
 * points, play count, the player's three-slot team, up to three opponent panels and the cooldown,
 * then shows the board. nRemainTime is shared state: while it is positive, buying play counts and
 * refreshing opponents are blocked and only the cooldown reset can be bought. Update counts it
 * down once per real second and restores the refresh button when it hits zero. Purchase flows open
 * a message box first, and the Finish methods re-check cost before sending the request.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

public class PageArena : PageTiny
{
	/// <summary>
	/// Set in OnEnable; OnDestroy clears it only while it still points at this instance, so a newer
	/// page that took it over keeps its reference.
	/// </summary>
	public static PageArena obj;

	/// <summary>
	/// Awake adds exactly one DefenceInfo, and SetDefenceInfo only reads index 0.
	/// </summary>
	List<DefenceInfo> listDefence = new List<DefenceInfo>();
	/// <summary>
	/// Filled in Awake with the three panels PanelEnemy0 to PanelEnemy2, in that order.
	/// </summary>
	List<ArenaEnemyInfo> listEnemy	= new List<ArenaEnemyInfo>();
	public Text textResetNeedVal;
	Button btnRefresh;

	/// <summary>
	/// Assigned in SetArenaInfo; GetCurRank and GetDefenceTeamInfo read it, so they need that call
	/// to have happened first.
	/// </summary>
	JClass.JArenaMyInfo						jMyInfo;
	/// <summary>
	/// Holds the list passed to RefreshEnemyInfo, the same reference rather than a copy.
	/// ShowEnemyInfo, StartArena and GetEnemyTeamInfo index into it.
	/// </summary>
	List<JClass.JArenaOtherInfo>			listOtherInfo;

	/// <summary>
	/// Cooldown in whole seconds. Above zero it blocks BuyArenaPlayCnt and RefreshEnemy and is the
	/// only state in which BuyCoolTimeInit proceeds.
	/// </summary>
	int		nRemainTime;
	
	GameObject	objCoolTimeInfo;

	short	sCurPlayCnt;

	Text	textArenaPt			;
	Text	textBtnRefresh		;
	Text	textMyRank			;
	Text	textRemainCnt		;
	Text	textResetTime		;
	/// <summary>
	/// Realtime stamp of the last countdown tick, compared in Update.
	/// </summary>
	float	timeToRemainUpdate	;
	GameObject board;


	/// <summary>
	/// Rank thresholds counted by GetShowEnemyTeamCnt; each one strictly below an opponent's rank
	/// adds one hidden team.
	/// </summary>
	public static int[] HIDE_RANK = new int[] { 1, 50, 100 };

	/// <summary>
	/// Guards RefreshEnemy while CoolRefeshEnm runs; coolRefeshEnmMaxTime is that lock's length in
	/// unscaled seconds.
	/// </summary>
	private bool isCoolRefeshEnm = false;
	private float coolRefeshEnmMaxTime = 3f;



	#region PUBLIC
	/// <summary>
	/// Allowed only with no cooldown running. If the VIP level is too low, the VIP road is shown
	/// with the least VIP level that allows the purchase. Otherwise a confirm box shows the price,
	/// the plays gained and the bought count over the VIP maximum.
	/// </summary>
	public void BuyArenaPlayCnt() {
		if (0 < nRemainTime) {
			return;
		}

		if(false == Info.CanBuyArenaPlayCnt())
		{
			int nMinVIP = Info.GetLeastVIP(JDict.ERefreshBuyType.eBuyArenaPlayCnt);
			PageMgr.AddRoadToVIP(STR.Get("UI0547", nMinVIP.ToString()), nMinVIP);
			return;
		}

		byte byRemainCnt = Info.jAccountInfo.m_byBuyArenaPlayCnt;
		byte byMaxCnt = Info.GetVIPCount(JDict.ERefreshBuyType.eBuyArenaPlayCnt);
		string schCost = Info.GetVIPRefreshPrice(JDict.ERefreshBuyType.eBuyArenaPlayCnt, -1, 0).ToString();
		// The same "ArenaPaly" config key also serves as the maximum play count in
		// RefreshArenaPlayCnt and SetArenaInfo.
		string schValue = ((short)ConfigMgrHelper.GetOldStaticConfig("ArenaPaly")).ToString();
		string schRemainVal = byRemainCnt.ToString() + "/" + byMaxCnt.ToString();
		string strMsg = STR.Get("UI0206", schCost, schValue, schRemainVal);
		this.ExcuteCommand("+MsgBox,Title:UI0669,Text:" + strMsg
			+ ",BtnYes:UI0003/finish_buy_arena_play_cnt,BtnNo:UI0118");

	}
	
	/// <summary>
	/// Uses the opposite guard to BuyArenaPlayCnt: it returns unless a cooldown is running.
	/// </summary>
	public void BuyCoolTimeInit()
	{
		if (0 >= nRemainTime) {
			return;
		}
		if(false == Info.CanInitArenaCooldown())
		{
			int nMinVIP = (int)Info.byVIPForInitArena;
			PageMgr.AddRoadToVIP(STR.Get("UI0547", nMinVIP.ToString()), nMinVIP);
			return;
		}
		
		string	schCost		= ConfigMgrHelper.GetOldStaticConfig("ArenaCooltimeInitCubic").ToString();
		string	strMsg		= STR.Get("UI0205", schCost);

		this.ExcuteCommand("+MsgBox,Title:UI0116,Text:" + strMsg
			+ ",BtnYes:UI0003/finish_buy_cooltime_init,BtnNo:UI0118");
	}
	
	public void ChangeDefenceTeam()
	{
		PageMgr.Add("PopupUnitInfo");
	}

	/// <summary>
	/// Re-checks the VIP purchase count and the cubic price at confirm time, because both may have
	/// changed since the box opened. Only then is the request sent; the result arrives through
	/// other callbacks.
	/// </summary>
	public void FinishBuyArenaPlayCnt() {
		if(false == Info.CheckCountVIPRefresh(JDict.ERefreshBuyType.eBuyArenaPlayCnt, -1))
		{
			PageMgr.AddRoadToVIP("UI1093", -1);
			return;
		}
		if(Info.jAccountInfo.m_nCubic < Info.GetVIPRefreshPrice(JDict.ERefreshBuyType.eBuyArenaPlayCnt, -1, 0))
		{
			PageMgr.AddNotEnoughCubic();
			return;
		}


		FenviDex.JNetClient.Obj.ArenaPlayBuy_REQ();
	}
	
	/// <summary>
	/// Checks cubic only; the VIP gate was applied in BuyCoolTimeInit before the box opened.
	/// </summary>
	public void FinishBuyCoolTimeInit()
	{
		if(Info.jAccountInfo.m_nCubic < (int)ConfigMgrHelper.GetOldStaticConfig("ArenaCooltimeInitCubic"))
		{
			PageMgr.AddNotEnoughCubic();
			return;
		}


		FenviDex.JNetClient.Obj.ArenaCooltimeBuy_REQ();
	}

	public void OpenHelp()
	{
		PageMgr.AddHelp(EHelpType.eArena);
	}

	public void OpenRank()
	{
		FenviDex.JNetClient.Obj.ArenaRank_REQ();
	}

	public void OpenRecord()
	{
		FenviDex.JNetClient.Obj.ArenaRecord_REQ();
	}

	public void OpenShop()
	{
		var pageShop = (PageShop)PageMgr.Add("PopupShop");
		
		// Opens the shop popup already switched to the arena shop type.
		pageShop.SetType(JDict.EShopType.eShopArena, (byte)0);
	}


    /// <summary>
    /// Ignored during the match cooldown or while the refresh lock is active. It greys the button,
    /// sends the refresh request and starts the 3-second lock that re-enables the button.
    /// </summary>
    public void RefreshEnemy()
    {
        if (0 < nRemainTime)
        {
            return;
        }
        if (!isCoolRefeshEnm)
        {
            ChangeResfeshBtnState(false);
            FenviDex.JNetClient.Obj.ArenaRefresh_REQ();
            StartCoroutine(CoolRefeshEnm());

        }
    }


    /// <summary>
    /// Waits one frame, then accumulates Time.unscaledDeltaTime, so pausing with timeScale does not
    /// stall it. At 60 fps it finishes after about 180 frames.
    /// </summary>
    IEnumerator CoolRefeshEnm()
    {
        isCoolRefeshEnm = true;
        float curTime = 0f;
        bool isComplete = false;

        yield return null;

        while (true)
        {
            float delt = Time.unscaledDeltaTime;
            curTime = Mathf.Min(curTime + delt, coolRefeshEnmMaxTime);

            // Lifts the running total to at least 0.1 on the first counted frame.
            if (curTime < 0.1)
                curTime = 0.1f;

            // Exact float equality is reliable here because Mathf.Min returns coolRefeshEnmMaxTime
            // itself once the sum reaches it.
            if (curTime == coolRefeshEnmMaxTime)
            {
                isComplete = true;
            }

            if (isComplete)
            {
                isCoolRefeshEnm = false;
                ChangeResfeshBtnState(true);
                break;
            }

            yield return null;

        }
    }

	public void SetDefenceTeam() {
	}
	
	/// <summary>
	/// Indexes outside 0 to listOtherInfo.Count - 1 are ignored before the popup opens.
	/// </summary>
	public void ShowEnemyInfo(int nIdx) {
		if(0 > nIdx)
		{
			return;
		}
		if(nIdx >= listOtherInfo.Count)
		{
			return;
		}		
		var enemyTeam = (PageArenaEnemyTeam)PageMgr.Add("PopupArenaEnemyTeam");
		enemyTeam.SetInfo(listOtherInfo[nIdx]);
	}

	/// <summary>
	/// The play-count check runs only for a real UID; -1 skips it. With -1 no entry matches, so
	/// Info.jArenaEnemyInfo keeps whatever opponent it held before.
	/// </summary>
	public void StartArena(long nEnemyUID) {
		if (nEnemyUID != -1) {
			if(0 >= sCurPlayCnt)
			{
				PageMgr.AddSystemMessage(STR.Get("UI0212"), string.Empty, string.Empty, string.Empty);
				return;
			}
		}

		// Does not break, so if UIDs repeat the last match wins.
		foreach(var item in listOtherInfo)
		{
			if(item.m_nAccountUID == nEnemyUID)
			{
				Info.jArenaEnemyInfo = item;
			}
		}


		// Reads RealyFightTeam[0] to [2] directly, so that list needs at least three entries here.
		// SetDefenceInfo instead checks Count for each slot.
		JClass.JArenaTeamInfo defenceTeam = new JClass.JArenaTeamInfo();
		defenceTeam.m_nUnitUID1 = Info.jAccountInfo.RealyFightTeam[0];
		defenceTeam.m_nUnitUID2 = Info.jAccountInfo.RealyFightTeam[1];
		defenceTeam.m_nUnitUID3 = Info.jAccountInfo.RealyFightTeam[2];
		Dictionary<byte, JClass.JArenaTeamInfo> tempDefence = new Dictionary<byte, JClass.JArenaTeamInfo>();
		tempDefence[0] = defenceTeam;
		Dictionary<byte, JClass.JArenaTeamInfo> dictStartArena = new Dictionary<byte, JClass.JArenaTeamInfo>();
		foreach(var item in tempDefence)
		{
			JClass.JArenaTeamInfo dicItem = new JClass.JArenaTeamInfo();
			dicItem.m_nUnitUID1 = Info.GetUnitEntry(item.Value.m_nUnitUID1);
			dicItem.m_nUnitUID2 = Info.GetUnitEntry(item.Value.m_nUnitUID2);
			dicItem.m_nUnitUID3 = Info.GetUnitEntry(item.Value.m_nUnitUID3);
			// The single team, keyed 0 in tempDefence, is sent under key 1, and its unit UIDs are
			// converted through GetUnitEntry.
			dictStartArena.Add((byte)(item.Key + 1), dicItem);
		}
		PushMgr.SetTDMsg(1, "Areana");

		FenviDex.JNetClient.Obj.ArenaStart_REQ(Info.jArenaEnemyInfo.m_nAccountUID, dictStartArena);
	}
	#endregion

	#region PRIVATE
	void ChangeResfeshBtnState(bool isCanPress) {
		btnRefresh.enabled = isCanPress;
		btnRefresh.GetComponent<ButtonEffect>().enabled = isCanPress;
		// Disabling assigns a fresh grey-shader Material each time; enabling sets null to return
		// to the default material.
		btnRefresh.GetComponent<Image>().material = ((!isCanPress) ? new Material(Bundle.single.UiGreyShader) : null);
	}

	#endregion

	#region UI
	/// <summary>
	/// Each Smart.IN descends one level and each Smart.OUT climbs one, so the lookup paths depend
	/// on their exact pairing.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();

		#region 공통 프레임
		SetCommonFrameInfo(STR.Get("UI0013"), "Dynamic_MainBg_Fight", null, false, true);
		#endregion 공통 프레임


		Smart.BeginSearch(this);
		var boardObject = this.transform.FindChild("Board");
		this.board = boardObject.gameObject;
		
		Smart.IN("Board");
		Smart.IN("left");

		Smart.IN("DefenceInfo");
		Smart.IN("DefenceTeam");
		var item = new DefenceInfo();
		

		Smart.IN("arena_defence_hero_item0");
		var arena_defence_hero_item0 = new SingleDefenceInfo();
		arena_defence_hero_item0.slot = Smart.CHILD<DynamicSlot>("DynamicSlot");
		arena_defence_hero_item0.txt_pos_desc = Smart.CHILD<Text>("txt_pos_desc");
		arena_defence_hero_item0.txt_power = Smart.CHILD<Text>("txt_power");
		arena_defence_hero_item0.txt_power_desc = Smart.CHILD<Text>("txt_power_desc");
		Smart.OUT();
		Smart.IN("arena_defence_hero_item1");
		var arena_defence_hero_item1 = new SingleDefenceInfo();
		arena_defence_hero_item1.slot = Smart.CHILD<DynamicSlot>("DynamicSlot");
		arena_defence_hero_item1.txt_pos_desc = Smart.CHILD<Text>("txt_pos_desc");
		arena_defence_hero_item1.txt_power = Smart.CHILD<Text>("txt_power");
		arena_defence_hero_item1.txt_power_desc = Smart.CHILD<Text>("txt_power_desc");
		Smart.OUT();
		Smart.IN("arena_defence_hero_item2");
		var arena_defence_hero_item2 = new SingleDefenceInfo();
		arena_defence_hero_item2.slot = Smart.CHILD<DynamicSlot>("DynamicSlot");
		arena_defence_hero_item2.txt_pos_desc = Smart.CHILD<Text>("txt_pos_desc");
		arena_defence_hero_item2.txt_power = Smart.CHILD<Text>("txt_power");
		arena_defence_hero_item2.txt_power_desc = Smart.CHILD<Text>("txt_power_desc");


		arena_defence_hero_item0.slot.SetBtnEnable(false);
		arena_defence_hero_item1.slot.SetBtnEnable(false);
		arena_defence_hero_item2.slot.SetBtnEnable(false);

		item.arena_defence_hero_item0 = arena_defence_hero_item0;
		item.arena_defence_hero_item1 = arena_defence_hero_item1;
		item.arena_defence_hero_item2 = arena_defence_hero_item2;
		this.listDefence.Add(item);

		// These two OUT calls climb from arena_defence_hero_item2 and DefenceTeam back to
		// DefenceInfo, where TitleFrame and the record and team buttons are found.
		Smart.OUT();
		Smart.OUT();

		var titleA = Smart.CHILD<RectTransform>("TitleFrame");
		titleA.GetComponentInChildren<Text>().text = STR.Get("UI0406");

		var btnB = Smart.CHILD<Button>("BtnRecord");
		btnB.GetComponentInChildren<Text>().text = STR.Get("UI0199");

		var btnC = Smart.CHILD<Button>("BtnChangeTeam");
		btnC.GetComponentInChildren<Text>().text = STR.Get("UI24128");

		// Back in Board/left for the rank and point widgets. The OUT below returns to Board before
		// entering right.
		Smart.OUT();
		this.textMyRank = Smart.CHILD<Text>("MyRankVal");
		this.textArenaPt = Smart.CHILD<Text>("ArenaPoint/Value");

		Smart.CHILD<Text>("ArenaPoint/PointText").text = STR.Get("UI24130");
		Smart.CHILD<Text>("MyRankdesc").text = STR.Get("UI0430");

		var btnR = Smart.CHILD<Button>("BtnRank");
		btnR.GetComponentInChildren<Text>().text = STR.Get("UI24129");

		var btnS = Smart.CHILD<Button>("BtnShop");
		btnS.GetComponentInChildren<Text>().text = STR.Get("UI0023");
		
		Smart.OUT();

		Smart.IN("right");
		Smart.IN("TitleFrame");
		Smart.CHILD<Text>("MyRankDesc").text = STR.Get("UI24127");
		Smart.OUT();
		Smart.IN("EnemyInfo");
		for(int i = 0; i < 3; ++i) {
			Smart.IN("PanelEnemy" + i.ToString());
			var tempEnemy = new ArenaEnemyInfo();
			tempEnemy.slot = Smart.CHILD<DynamicSlot>("DynamicSlot");
			tempEnemy.nick = Smart.CHILD<Text>("Nick");
			tempEnemy.rank = Smart.CHILD<Text>("Rank");
			tempEnemy.atk = Smart.CHILD<Text>("Attak");
			tempEnemy.start = Smart.CHILD<Button>("BtnStart");
			// Placeholder handler. RefreshEnemyInfo removes it and binds the panel's real opponent
			// UID.
			tempEnemy.start.onClick.AddListener(() =>
			{
				StartArena(-1);
			});
			this.listEnemy.Add(tempEnemy);
			Smart.OUT();
		}
		Smart.OUT();

		this.btnRefresh = Smart.CHILD<Button>("BtnRefresh");
		this.textBtnRefresh = Smart.CHILD<Text>("BtnRefresh/Text");
		Smart.IN("RemainTimes");
		this.textRemainCnt = Smart.CHILD<Text>("RamainCntVal");
		Smart.CHILD<Text>("RamainCntDesc").text = STR.Get("UI0195");
		Smart.OUT();
		// Climbs from right back to Board, which is where CoolTimeInfo lives. The final two OUTs
		// return to the page root.
		Smart.OUT();

		this.objCoolTimeInfo = Smart.IN("CoolTimeInfo").gameObject;
		this.textResetTime = Smart.CHILD<Text>("ResetTime");
		Smart.OUT();
		Smart.OUT();
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		if(obj == this)
		{
			obj = null;
		}
	}

	/// <summary>
	/// The board stays hidden until SetArenaInfo fills it from the ArenaList_REQ response.
	/// </summary>
	protected override void Start ()
	{
		base.Start();
		this.board.SetActive(false);
		FenviDex.JNetClient.Obj.ArenaList_REQ();
		ContainerSys.MusicContainer.single.Play("thesorcerer");

		CheckArenaRank();
	}



	/// <summary>
	/// Non-positive ranks mean no record, so no popup. A numerically lower current top rank than
	/// the previous one opens the best-record popup.
	/// </summary>
	void CheckArenaRank()
	{
		if (Info.curArenaTopRank <= 0 || Info.preArenaTopRank <= 0)	
			return;
		if (Info.curArenaTopRank < Info.preArenaTopRank)	
		{
			var pageArenaBestRecord = (PageArenaBestRecord)PageMgr.Add("PopupArenaBestRecord");
			pageArenaBestRecord.SetInfo(PageArenaBestRecord.ERecordType.eArenaRank);
		}		
	}

	/// <summary>
	/// Ticks only after more than one real second has passed since the stamp, then re-stamps to
	/// now. Example: 125 shows 2:05 and becomes 2:04 about a second later.
	/// </summary>
	void Update()
	{
		if(0 < nRemainTime)
		{
			if(Time.realtimeSinceStartup > timeToRemainUpdate + 1.0F)
			{
				timeToRemainUpdate = Time.realtimeSinceStartup;
				--nRemainTime;

				RefreshCoolTime();
			}
		}
		else if(objCoolTimeInfo.activeSelf)
		{
			// Runs once when the countdown reaches zero, because deactivating the cooldown panel
			// stops this branch from matching again.
			RefreshBtnInfo();
			objCoolTimeInfo.SetActive(false);
			btnRefresh.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Redraws the defence slots on every enable, so team changes made elsewhere show up on return.
	/// </summary>
	void OnEnable()
	{
		PageArena.obj = this;
		SetDefenceInfo();
	}

	void RefreshBtnInfo()
	{
		// Clearing first keeps repeated calls from stacking duplicate RefreshEnemy handlers.
		btnRefresh.onClick.RemoveAllListeners();

		string schName = string.Empty;
		schName = "UI0191";

		// With no cooldown and no plays left, the button stays grey and has no listener. In every
		// other state it is live.
		if(0 >= this.nRemainTime && 0 == sCurPlayCnt)
		{
			this.btnRefresh.interactable = false;
			this.btnRefresh.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
		}	
		else
		{
			this.btnRefresh.interactable = true;
			this.btnRefresh.onClick.AddListener(() =>
			{
				RefreshEnemy();
			});
			this.btnRefresh.GetComponent<Image>().material = null;
		}

		this.textBtnRefresh.text = STR.Get(schName);
	}
	
	void RefreshCoolTime()
	{
		// Example: 125 seconds gives 2 minutes and "05" seconds, because the format pads seconds
		// to two digits.
		int nMinValue = nRemainTime / 60;
		int nSecValue = nRemainTime % 60;
		
		this.textResetTime.text = STR.Get("UI0196", nMinValue.ToString(), nSecValue.ToString("00"));
	}
	#endregion

	#region PAGE
	/// <summary>
	/// Each of the three slots shows unit, position label and battle score only when RealyFightTeam
	/// has that index with a UID above zero. Otherwise the slot is reset and its texts hidden.
	/// </summary>
	private void SetDefenceInfo()
	{
		if(Info.jAccountInfo.RealyFightTeam.Count > 0 && Info.jAccountInfo.RealyFightTeam[0] > 0)
		{
			JClass.JUnitInfo tempDefenceInfo = Info.GetUnitInfo(Info.jAccountInfo.RealyFightTeam[0], false);
			listDefence[0].arena_defence_hero_item0.txt_pos_desc.text = STR.Get("UI25551", "1");
			listDefence[0].arena_defence_hero_item0.txt_power.text = Info.Dict.GetUnitBattleScore(tempDefenceInfo).ToString();
			listDefence[0].arena_defence_hero_item0.txt_pos_desc.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item0.txt_power.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item0.txt_power_desc.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item0.slot.SetUnitUID(Info.jAccountInfo.RealyFightTeam[0]);
		}
		else
		{
			listDefence[0].arena_defence_hero_item0.slot.Init();
			listDefence[0].arena_defence_hero_item0.txt_pos_desc.gameObject.SetActive(false);
			listDefence[0].arena_defence_hero_item0.txt_power.gameObject.SetActive(false);
			listDefence[0].arena_defence_hero_item0.txt_power_desc.gameObject.SetActive(false);
		}
		
		if(Info.jAccountInfo.RealyFightTeam.Count > 1 && Info.jAccountInfo.RealyFightTeam[1] > 0)
		{
			JClass.JUnitInfo tempDefenceInfo = Info.GetUnitInfo(Info.jAccountInfo.RealyFightTeam[1], false);
			listDefence[0].arena_defence_hero_item1.txt_pos_desc.text = STR.Get("UI25551", "2");
			listDefence[0].arena_defence_hero_item1.txt_power.text = Info.Dict.GetUnitBattleScore(tempDefenceInfo).ToString();
			listDefence[0].arena_defence_hero_item1.txt_pos_desc.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item1.txt_power.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item1.txt_power_desc.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item1.slot.SetUnitUID(Info.jAccountInfo.RealyFightTeam[1]);
		}
		else
		{
			listDefence[0].arena_defence_hero_item1.slot.Init();
			listDefence[0].arena_defence_hero_item1.txt_pos_desc.gameObject.SetActive(false);
			listDefence[0].arena_defence_hero_item1.txt_power.gameObject.SetActive(false);
			listDefence[0].arena_defence_hero_item1.txt_power_desc.gameObject.SetActive(false);
		}
		
		if(Info.jAccountInfo.RealyFightTeam.Count > 2 && Info.jAccountInfo.RealyFightTeam[2] > 0)
		{
			JClass.JUnitInfo tempDefenceInfo = Info.GetUnitInfo(Info.jAccountInfo.RealyFightTeam[2], false);
			listDefence[0].arena_defence_hero_item2.txt_pos_desc.text = STR.Get("UI25551", "3");
			listDefence[0].arena_defence_hero_item2.txt_power.text = Info.Dict.GetUnitBattleScore(tempDefenceInfo).ToString();
			listDefence[0].arena_defence_hero_item2.txt_pos_desc.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item2.txt_power.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item2.txt_power_desc.gameObject.SetActive(true);
			listDefence[0].arena_defence_hero_item2.slot.SetUnitUID(Info.jAccountInfo.RealyFightTeam[2]);
		}
		else
		{
			listDefence[0].arena_defence_hero_item2.slot.Init();
			listDefence[0].arena_defence_hero_item2.txt_pos_desc.gameObject.SetActive(false);
			listDefence[0].arena_defence_hero_item2.txt_power.gameObject.SetActive(false);
			listDefence[0].arena_defence_hero_item2.txt_power_desc.gameObject.SetActive(false);
		}
	}
	
	public int GetCurRank()
	{
		return jMyInfo.m_nRank;
	}

	public Dictionary<byte, JClass.JArenaTeamInfo> GetDefenceTeamInfo()
	{
		return jMyInfo.m_dictArenaTeam;
	}
	
	/// <summary>
	/// Finds the opponent by UID and marks the team hidden when byTeam exceeds team count minus
	/// hidden count. Example: rank 30 hides 1 team, so with 3 teams only team 3 gets bShow true.
	/// bShow is untouched when no opponent matches. The result is null if the opponent or the team
	/// is absent.
	/// </summary>
	public List<JClass.JUnitInfo> GetEnemyTeamInfo(long nEnemyUID, byte byTeam, ref bool bShow)
	{
		LJFightUnitInfos	tempTeam = null;

		for (int i = 0; listOtherInfo.Count > i; ++i) {
			if(listOtherInfo[i].m_nAccountUID != nEnemyUID)
			{
				continue;
			}
			
			bShow = false;
			var nHideTeamCnt = GetShowEnemyTeamCnt(listOtherInfo[i].m_nRank);
			if(byTeam > listOtherInfo[i].m_dictUnitInfo.Count - nHideTeamCnt)
			{
				bShow = true;
			}
			listOtherInfo[i].m_dictUnitInfo.TryGetValue(byTeam, out tempTeam);
			break;
		}
		if(null == tempTeam)
		{
			return null;
		}
		return tempTeam.Units;
	}

	
	/// <summary>
	/// Example: rank 1 gives 0, rank 50 gives 1, rank 51 gives 2 and rank 101 gives 3.
	/// </summary>
	public byte GetShowEnemyTeamCnt(int nRank) {
		byte returnTeam = 0;
		for(int i = 0; i < HIDE_RANK.Length; ++i)
		{
			if(HIDE_RANK[i] < nRank)
			{
				returnTeam++;
			}
		}
		return returnTeam;
	}

	public void RefreshArenaPlayCnt(short sCurArenaPlay)
	{
		sCurPlayCnt	= sCurArenaPlay;
		this.textRemainCnt.text = sCurArenaPlay.ToString() + "/" + ConfigMgrHelper.GetOldStaticConfig("ArenaPaly").ToString();

		// Passing 0 also hides the cooldown panel and rebuilds the refresh button.
		RefreshCoolTimeInfo(0);
	}

	/// <summary>
	/// Shows either the cooldown panel or the refresh button, never both. timeToRemainUpdate is not
	/// re-stamped, so the first tick can come sooner than a full second.
	/// </summary>
	public void RefreshCoolTimeInfo(int nCoolTimeSec)
	{
		bool bCoolTimeEnable = 0 < nCoolTimeSec;

		objCoolTimeInfo.SetActive(bCoolTimeEnable);
		btnRefresh.gameObject.SetActive(!bCoolTimeEnable); // 쿨타임이 0초보다 크면 쿨타임 표시
		
		nRemainTime		= nCoolTimeSec;
		RefreshCoolTime();
		RefreshBtnInfo();
	}

	/// <summary>
	/// The argument is not read; SetDefenceInfo draws from the account's RealyFightTeam.
	/// </summary>
	public void RefreshDefenceInfo(Dictionary<byte, JClass.JArenaTeamInfo> dictArenaTeam) {
		SetDefenceInfo();
	}
	
	/// <summary>
	/// Panels past the list length are hidden. Each shown panel gets its opponent's unit, level,
	/// name and rank, plus its own index in slot.vals as a one-element float array.
	/// </summary>
	public void RefreshEnemyInfo(List<JClass.JArenaOtherInfo> listInfo) {		
		listOtherInfo = listInfo;
		for(int i = 0; i < listEnemy.Count; ++i)
		{
			if(listInfo.Count <= i)
			{
				listEnemy[i].slot.transform.parent.gameObject.SetActive(false);
				continue;
			}
			listEnemy[i].slot.transform.parent.gameObject.SetActive(true);
			float[] dummyRef = new float[1];
			dummyRef [0] = i;

			listEnemy[i].slot.slotType = DynamicSlot.ESlotType.ArenaEnemy;
			listEnemy[i].slot.SetUnitID(listInfo[i].m_sUnitID, 0, 0);
			listEnemy[i].slot.SetAccountLv(listInfo[i].m_nAccountExp);
			listEnemy[i].slot.vals = dummyRef;
			listEnemy[i].nick.text = listInfo[i].GetName();
			listEnemy[i].rank.text = listInfo[i].m_nRank.ToString();
            
			int dpsSum = 0;
			foreach(var unit in listInfo[i].m_dictUnitInfo)
			{
				foreach(var item in unit.Value.Units)
				{
					// A UID of -1 marks an empty unit position and adds no score.
					if(-1 == item.m_nUnitUID)
					{
						continue;
					}

                    dpsSum += Info.Dict.GetUnitBattleScore(item);
				}
			}
            // Gives the average score per team. Example: team totals of 3000 and 2000 over two
            // teams show 2500.
            dpsSum /= Mathf.CeilToInt((float)listInfo[i].m_dictUnitInfo.Count);
            listEnemy[i].atk.text = dpsSum.ToString();

			listEnemy[i].start.onClick.RemoveAllListeners();
			// Copying the UID into a loop-local variable gives each button handler its own
			// opponent.
			var nUID = listInfo[i].m_nAccountUID;
			listEnemy[i].start.onClick.AddListener(() =>
			{
				StartArena(nUID);
			});
		}
	}
	
	public void RefreshPoint()
	{
		this.textArenaPt.text = Info.jAccountInfo.m_nArenaPoint.ToString();
	}

	/// <summary>
	/// Main fill after the list response. It closes any loading page and re-stamps the tick time so
	/// the countdown starts fresh, and the board is shown only after every widget is filled.
	/// </summary>
	public void SetArenaInfo(JClass.JArenaMyInfo jArenaMyInfo, List<JClass.JArenaOtherInfo> listArenaOtherInfo, int nCooltimeSec, short sCurArenaPlay, byte byBuyArenaPlayCnt)
	{
		if(null != PageLoading.obj)
			PageLoading.obj.CompleteLoading();
		
		timeToRemainUpdate = Time.realtimeSinceStartup;
		sCurPlayCnt = sCurArenaPlay;
		jMyInfo = jArenaMyInfo;
		Info.jAccountInfo.m_byBuyArenaPlayCnt = byBuyArenaPlayCnt;


		this.textMyRank.text		= jMyInfo.m_nRank.ToString();
		this.textArenaPt.text		= Info.jAccountInfo.m_nArenaPoint.ToString();
		this.textRemainCnt.text		= sCurArenaPlay.ToString() + "/" + ConfigMgrHelper.GetOldStaticConfig("ArenaPaly").ToString();
		
		RefreshDefenceInfo(jMyInfo.m_dictArenaTeam);
		RefreshEnemyInfo(listArenaOtherInfo);
		
		// With plays at the maximum, the server cooldown is ignored and no countdown is shown.
		if(sCurArenaPlay == (short)ConfigMgrHelper.GetOldStaticConfig("ArenaPaly"))
			RefreshCoolTimeInfo(0);
		else
			RefreshCoolTimeInfo(nCooltimeSec);

		board.SetActive(true);
	}

	#endregion

	/// <summary>
	/// Widget bundle for the player's three team slots, built once in Awake.
	/// </summary>
	private class DefenceInfo
	{
		public SingleDefenceInfo arena_defence_hero_item0;
		public SingleDefenceInfo arena_defence_hero_item1;
		public SingleDefenceInfo arena_defence_hero_item2;
	}

	/// <summary>
	/// Widgets for one team slot, toggled together by SetDefenceInfo.
	/// </summary>
	private class SingleDefenceInfo
	{
		public DynamicSlot slot;
		public Text txt_pos_desc;
		public Text txt_power;
		public Text txt_power_desc;
	}

	/// <summary>
	/// Widgets for one opponent panel; start is rebound to that panel's opponent in
	/// RefreshEnemyInfo.
	/// </summary>
	private class ArenaEnemyInfo
	{
		public DynamicSlot slot;
		public Text nick;
		public Text rank;
		public Text atk;
		public Button start;
	}
}
