/*
 * Builds a pop-up list of action buttons for a selected troop member, a ranking entry or a
 * recommended guild, and sends the matching request when a button is clicked. One of InitData
 * (reached through SetPlayerInfo), InitDataRank or InitDataGuild fills m_funTypeList with button
 * types and fills the header panel. SetFunListInfo then instantiates one button per type and
 * resizes the background to fit. A click goes through OnClickFun, which closes the panel and runs
 * the handler that FormatActionData registered in Awake. Each handler reads whichever of
 * m_memberInfo, m_rankInfo or m_guildRecommonInfo the last Init call stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;
using FenviDex;

public class FormATeamOperator : MonoBehaviour
{
	private GridLayoutGroup m_gridAllGoGroup;
	private Transform m_trHeadInfo;
	private DynamicSlot m_slotHead;//头像
	private Text m_txtPlayerName;//名称
	private Text m_txtPlayerTitle;//职位
	private Text m_txtPlayerGuildName;//行会名称

	private Transform m_trFunInfo;
	/// <summary>
	/// Parent grid of the action buttons. Each Init call clears its children, and its cellSize and
	/// constraintCount drive the background size in SetFunListInfo.
	/// </summary>
	private GridLayoutGroup m_gridLayoutGroup;

	private Transform m_trGuildInfo;
	private Text m_guildName;
	private Text m_guildLeader;
	private Text m_guildLevel;
	private Text m_guildNum;


	//操作人物
	private TroopMemberInfo m_memberInfo;
	//------------------------
	private Dictionary<int, System.Action> typeToActionDic = new Dictionary<int, System.Action>();
	//列表
	private List<int> m_funTypeList = new List<int>();
	private int m_nFunCnt = 3;
	/// <summary>
	/// Background image that SetFunListInfo resizes from the button count; it is resized only when
	/// the child lookup in Awake found it.
	/// </summary>
	private Image m_imgFunBg;
	/// <summary>
	/// The int values of these types are stored in m_funTypeList, used as keys of typeToActionDic,
	/// and mapped to label keys by GetNameByFunBtnType.
	/// </summary>
	private enum FunBtnType
    {
		GiveLeaderTo = 0,	//移交队长
		KickOut,			//请出队伍
		InventForReturn,	//邀请归队
		LeaveTeam,			//离开队伍
		PlayerInfo,			//查看资料
		AutoMatch,			//自动匹配
		ReqInList,			//申请列表
		InviteFriend,		//邀请好友
		Manage,				//管理队伍
		CheckTeam,			//查看队伍
		Follow,				//跟随
		FollowCancel,		//取消跟随
		StartTeamFight,		//开始组队战斗
		AddFriend,			//加好友
		InventInGuild,		//邀请加入行会
		ReqInGuild,			//申请加入行会
		Chat1v1,			//密聊
        Message,			//系统消息
        ExWeapon,           //个人武装
		AddGuild,			//排行中加入行会
    };
	//------------------------
	private RankInfo m_rankInfo;
	/// <summary>
	/// Guild stored by InitDataGuild and read by SetGuildInfo and AddGuild.
	/// </summary>
	JClass.JGuildRecommendInfo m_guildRecommonInfo;
	//---------------------------
	private bool m_isInMode;//是否是联机入口的窗口显示
	/// <summary>
	/// Tells SetFunListInfo to add the header's height to the background. InitDataRank,
	/// InitDataGuild and the non-mode branch of InitData set it.
	/// </summary>
	private bool m_isShowPlayerHeadInfo;
	/// <summary>
	/// Same role for the guild layout; InitDataGuild is the only method that sets it true.
	/// </summary>
	private bool m_isShowGuildInfo;
	/// <summary>
	/// Resolves the UI parts by child path and fills the handler table, so both exist before any
	/// Init call made after Awake.
	/// </summary>
	void Awake()
	{	
		Smart.BeginSearch (this);

		m_gridAllGoGroup = Smart.CHILD<GridLayoutGroup>("obj_group_info");
		m_trHeadInfo = Smart.CHILD<Transform>("obj_group_info/obj_head_info");
		m_trGuildInfo = Smart.CHILD<Transform>("obj_group_info/obj_guild_info");
		m_slotHead = Smart.CHILD<DynamicSlot>("obj_group_info/obj_head_info/slot_head");
		m_txtPlayerName = Smart.CHILD<Text>("obj_group_info/obj_head_info/txt_player_name");
		m_txtPlayerTitle = Smart.CHILD<Text>("obj_group_info/obj_head_info/txt_player_title");
		m_txtPlayerGuildName = Smart.CHILD<Text>("obj_group_info/obj_head_info/txt_player_guild_name");
		
		m_trFunInfo = Smart.CHILD<Transform>("obj_group_info/obj_fun_info");
		m_gridLayoutGroup = Smart.CHILD<GridLayoutGroup>("obj_group_info/obj_fun_info/obj_group");
		m_imgFunBg = Smart.CHILD<Image>("img_bg");
		FormatActionData();
	}
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Stores the member before building, because InitData's guild check, the header and the
	/// handlers read m_memberInfo rather than the argument.
	/// </summary>
	public void SetPlayerInfo(TroopMemberInfo info)
	{
		m_memberInfo = info;
		InitData(info);
	}

	/// <summary>
	/// Each case picks a string key, which STR.Get turns into the button label.
	/// </summary>
	string GetNameByFunBtnType(FunBtnType type)
    {
		string funName = string.Empty;
		switch (type)
		{
			case FunBtnType.GiveLeaderTo:
				funName = "UI25743"; //移交队长
				break;
			case FunBtnType.KickOut:
				funName = "UI25744"; //请出队伍
				break;
			case FunBtnType.InventForReturn:
				funName = "UI25745"; //邀请归队
				break;
			case FunBtnType.LeaveTeam:
				funName = "UI25746"; //离开队伍
				break;
			case FunBtnType.PlayerInfo:
				funName = "UI25747"; //查看资料
				break;
			case FunBtnType.AutoMatch:
				funName = "UI25748"; //自动匹配
				break;
			case FunBtnType.ReqInList:
				funName = "UI25749"; //申请列表
				break;
			case FunBtnType.InviteFriend:
				funName = "UI25475"; //邀请好友
				break;
			case FunBtnType.Manage:
				funName = "UI25751"; //管理队伍
				break;
			case FunBtnType.CheckTeam:
				funName = "UI25761";
				break;
			case FunBtnType.Follow:
				funName = "UI25752"; //跟随 
				break;
			case FunBtnType.FollowCancel:
				funName = "UI25753"; //取消跟随
				break;
			case FunBtnType.StartTeamFight:
				funName = "UI25754"; //开始组队战斗
				break;
			case FunBtnType.AddFriend:
				funName = "UI0347";//加为好友
				break;
			case FunBtnType.InventInGuild:
				funName = "UI25755"; //邀请加入行会
				break;
			case FunBtnType.ReqInGuild:
				funName = "UI25756"; //申请加入行会
				break;
			case FunBtnType.Chat1v1:
				funName = "UI25757"; //密聊
				break;
			case FunBtnType.Message:
				funName = "UI25758"; //系统消息
				break;
            case FunBtnType.ExWeapon:
                funName = "UI25759";
                break;
			case FunBtnType.AddGuild:
				funName = "UI25760";//加入行会
				break;
			default:
				funName = string.Empty;
				break;
		} 
		return STR.Get(funName);
    }

	/// <summary>
	/// 格式化btn对应事件名称
	/// </summary>
	void FormatActionData()
    {
		// Cleared first so that a repeated call cannot make Dictionary.Add throw on a duplicate
		// key.
		typeToActionDic.Clear();
		// Every type that the three Init methods put in m_funTypeList has an entry here. A type
		// added to a list without an entry would make GetActionByType return null, and the call in
		// OnClickFun would then fail.
		typeToActionDic.Add((int)FunBtnType.GiveLeaderTo, GiveLeaderTo);
		typeToActionDic.Add((int)FunBtnType.KickOut, KickOut);
		typeToActionDic.Add((int)FunBtnType.InventForReturn, InventForReturn);
		typeToActionDic.Add((int)FunBtnType.LeaveTeam, LeaveTeam);
		typeToActionDic.Add((int)FunBtnType.PlayerInfo, CheckPlayerInfo);
		typeToActionDic.Add((int)FunBtnType.AutoMatch, AutoMatch);
		typeToActionDic.Add((int)FunBtnType.ReqInList, ReqInList);
		typeToActionDic.Add((int)FunBtnType.InviteFriend, InviteFriend);
		typeToActionDic.Add((int)FunBtnType.Manage, Manage);
		typeToActionDic.Add((int)FunBtnType.CheckTeam, CheckTeam);
		typeToActionDic.Add((int)FunBtnType.AddFriend, CheckAddFriend);
		typeToActionDic.Add((int)FunBtnType.ReqInGuild, ReqInGuild);
		typeToActionDic.Add((int)FunBtnType.Chat1v1, Chat1v1);
        typeToActionDic.Add((int)FunBtnType.ExWeapon, ExWeapon);
		typeToActionDic.Add((int)FunBtnType.AddGuild, AddGuild);
	}

	/// <summary>
	/// 根据FunBtnType 获取事件名称 缺省返回null
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	System.Action GetActionByType(int type)
    {
		System.Action action = null;
		// TryGetValue leaves action null for an unregistered type, and that null is returned as
		// is.
		if(typeToActionDic.TryGetValue(type,out action))
        {

        }
		return action;
    }

	/// <summary>
	/// 初始化队员 "查看资料，离开队伍，请出队伍"按钮
	/// </summary>
	/// <param name="info"></param>
	public void InitData(TroopMemberInfo info)
    {
		// The list and the old buttons are cleared before the null check, so a null member leaves
		// an empty panel.
		m_funTypeList.Clear();
		PageMgr.ClearScroll(m_gridLayoutGroup.transform);
		if (info == null)
		{
			return;
		}
		//是否队长
		bool bSelfIsTroopCapitan = false;
		// The local player counts as leader when its own account appears in the troop list with
		// IsCaption set.
		foreach (var item in Info.mySelfTroopInfo.list)
		{
			if (item.AccountId == Info.jAccountInfo.m_nAccountUID
				&& item.IsCaption == true)
			{
				bSelfIsTroopCapitan = true;
				break;
			}
		}
		bool bSelectedIsSelfPlayer = (info.AccountId == Info.jAccountInfo.m_nAccountUID);
		//选中为自身
		if(m_isInMode)
        {
            // In mode, the panel for the local player holds only LeaveTeam. For another member, a
            // leader gets three troop-control buttons and a non-leader gets none.
            if (bSelectedIsSelfPlayer)
            {
                if (bSelfIsTroopCapitan)
                {
                    m_nFunCnt = 1;
                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
                }
                else
                {
                    m_nFunCnt = 1;
                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
                }
            }
            else
            {
                if(bSelfIsTroopCapitan)//移交队长、请出队伍、邀请归队
                {
                    m_nFunCnt = 3;
					m_funTypeList.Add((int)FunBtnType.GiveLeaderTo);
					m_funTypeList.Add((int)FunBtnType.KickOut);
					m_funTypeList.Add((int)FunBtnType.InventForReturn);
                }
                else
                {
                    m_nFunCnt = 0;
				}
            }
        }
		else
        {
            // Outside mode, the header is shown only when the selected member is someone else.
            m_isShowPlayerHeadInfo = !bSelectedIsSelfPlayer;
            if (bSelectedIsSelfPlayer)//自动匹配、申请列表、邀请好友、离开队伍、管理队伍
            {
                if(bSelfIsTroopCapitan)
                {
                    m_nFunCnt = 5;

					// A leader looking at itself gets five buttons, and this order is the order
					// they appear in the grid.
					m_funTypeList.Add((int)FunBtnType.AutoMatch);
					m_funTypeList.Add((int)FunBtnType.ReqInList);
					m_funTypeList.Add((int)FunBtnType.InviteFriend);
                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
					m_funTypeList.Add((int)FunBtnType.Manage);
                }
                else
                {
                    m_nFunCnt = 4;

                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
					m_funTypeList.Add((int)FunBtnType.CheckTeam);
                }                
            }
            else//查看信息 踢出队伍 查看队伍 密聊 加好友 申请加入行会
            {
                // For another member, a leader gets view and kick, while a non-leader gets view,
                // leave and view-troop. Chat1v1, the guild request and AddFriend then follow for
                // both.
                if(bSelfIsTroopCapitan)
                {
                    m_funTypeList.Add((int)FunBtnType.PlayerInfo);
                    m_funTypeList.Add((int)FunBtnType.KickOut);
                }
                else
                {
                    m_funTypeList.Add((int)FunBtnType.PlayerInfo);
                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
					m_funTypeList.Add((int)FunBtnType.CheckTeam);
                }
                m_funTypeList.Add((int)FunBtnType.Chat1v1);
                bool bCanReqInGuild = false;  //玩家是否有行会
                bool bOtherHaveGuild = false; //目标玩家是否有行会
                bool bIsFriend = false; //是否为好友

                bCanReqInGuild = (Info.myGuild.guildUID == -1) ? true : false;
                // This reads m_memberInfo rather than info, so it must already hold the same
                // member, as SetPlayerInfo ensures.
                bOtherHaveGuild = string.IsNullOrEmpty(m_memberInfo.GuildName) ? false : true;

				// Offers "request to join guild" only when the target has a guild and the local player has none.
				if (bOtherHaveGuild)
                {
                    if (bCanReqInGuild)
                    {
                        m_funTypeList.Add((int)FunBtnType.ReqInGuild);
                    }
                }

                if (!bIsFriend)
                {
                    m_funTypeList.Add((int)FunBtnType.AddFriend);
                }
            }
        }

		// This path never uses the guild layout, so only the header flag can add height in
		// SetFunListInfo.
		m_isShowGuildInfo = false;
        SetHeadPlayerInfo(m_isShowPlayerHeadInfo);
        SetFunListInfo(m_funTypeList);
    }

	/// <summary>
	/// 初始化队员 页面
	/// </summary>
	/// <param name="rankInfo"></param>
	public void InitDataRank(RankInfo rankInfo, EnumRankListType type,bool isMyself,long accountUID)
	{
		m_funTypeList.Clear();
		PageMgr.ClearScroll(m_gridLayoutGroup.transform);
		if (rankInfo == null)
		{
			return;
		}
		m_rankInfo = rankInfo;
		// Builds a member record holding only account, name and level, so handlers that read
		// m_memberInfo, such as Chat1v1, have a target.
		TroopMemberInfo tempTroopInfo = new TroopMemberInfo();
		tempTroopInfo.AccountId = accountUID;
		tempTroopInfo.NickName = m_rankInfo.nickName;
		tempTroopInfo.Level = m_rankInfo.level;
		m_memberInfo = tempTroopInfo;
        // The equipment ranking always offers ExWeapon and adds AddFriend for other players. The
        // other lists offer AddFriend and Chat1v1 only for other players, so for the local player
        // the grid stays empty.
        if (type == EnumRankListType.PersonalEquipRank)
        {
            m_funTypeList.Add((int)FunBtnType.ExWeapon); //查看武装
            if (!isMyself) m_funTypeList.Add((int)FunBtnType.AddFriend);
        }
		else
		{
			if (!isMyself)
			{
				m_funTypeList.Add((int)FunBtnType.AddFriend);
				m_funTypeList.Add((int)FunBtnType.Chat1v1);
			}
		}
		m_isShowPlayerHeadInfo = true;
		m_isShowGuildInfo = false;
		SetHeadPlayerInfoRank(true);
		SetFunListInfo(m_funTypeList);
	}

	/// <summary>
	/// 初始化行会推荐页面
	/// </summary>
	/// <param name="guildRecommendInfo"></param>
	public void InitDataGuild(JClass.JGuildRecommendInfo guildRecommendInfo)
	{
		m_funTypeList.Clear();
		PageMgr.ClearScroll(m_gridLayoutGroup.transform);
		if (guildRecommendInfo == null)
		{
			return;
		}
		m_guildRecommonInfo = guildRecommendInfo;
		m_funTypeList.Add((int)FunBtnType.AddGuild);
		m_isShowPlayerHeadInfo = false;
		// SetGuildInfo shows the header panel, but the extra background height comes from the
		// guild flag here, so it is counted once.
		m_isShowGuildInfo = true;
		SetGuildInfo();
		SetFunListInfo(m_funTypeList);
	}

	/// <summary>
	/// 设置行会推荐信息
	/// </summary>
	void SetGuildInfo()
	{
		// Guild data reuses the player header. The slot shows the guild's unit, the name line
		// shows the guild name, and the other two lines show level and member count through format
		// keys. The separate guild panel stays hidden.
		m_trHeadInfo.gameObject.SetActive(true);
		m_trGuildInfo.gameObject.SetActive(false);
		m_slotHead.SetUnitID(m_guildRecommonInfo.m_sUnitID, 0);
		m_txtPlayerName.text = m_guildRecommonInfo.m_strGuildName;
		m_txtPlayerTitle.text = STR.Get("UI25344", m_guildRecommonInfo.m_byGuildLv.ToString());
		m_txtPlayerGuildName.text = STR.Get("UI25345", m_guildRecommonInfo.m_byUserCnt.ToString());
	}

	/// <summary>
	/// 设置功能列表
	/// </summary>
	/// <param name="funTypeList"></param>
	void SetFunListInfo(List<int> funTypeList)
	{
        // Creates one button per list entry, in list order, and names each button by its index.
        for (int funI = 0; funI < funTypeList.Count; funI++)
        {
            // Declared inside the loop so that each click lambda captures its own type and not the
            // last value.
            int typeTemp = funTypeList[funI];
            GameObject objFun = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_playerdetail_funtype_item"));
            objFun.name = "objFunItem_" + funI;
            RectTransform tranFun = objFun.transform as RectTransform;
            tranFun.gameObject.SetActive(true);
            tranFun.SetParent(m_gridLayoutGroup.transform);

            UtilSys.JUtil.InitTransform(tranFun);
            Text txt_funTitle = objFun.transform.FindChild("txt_funtype").GetComponent<Text>();
            if (txt_funTitle != null)
            {
                txt_funTitle.text = GetNameByFunBtnType((FunBtnType)typeTemp);
            }
            Button btnFun = objFun.GetComponent<Button>();
            if (btnFun != null)
            {
                // Old listeners are removed so the button runs only OnClickFun with its own type.
                btnFun.onClick.RemoveAllListeners();
                btnFun.onClick.AddListener(() =>
                {
                    OnClickFun(typeTemp);
                });
            }
        }
        float valueImgBgW = 0;
        float valueImgBgH = 0;
        
        // The row count is the button count divided by constraintCount, rounded up. Height is 25 +
        // rows × (cell height + 2) and width is constraintCount × (cell width + 19). For example,
        // 5 buttons, constraintCount 2 and a 160×50 cell give 3 rows, height 25 + 3 × 52 = 181 and
        // width 2 × 179 = 358.
        int xNum = Mathf.CeilToInt((float)funTypeList.Count / (float)m_gridLayoutGroup.constraintCount);
        float fCellSizeY = (float)(m_gridLayoutGroup.cellSize.y);
        float fCellSizeX = (float)(m_gridLayoutGroup.cellSize.x);
        valueImgBgH = 25 + (xNum * (fCellSizeY + 2));
        valueImgBgW = m_gridLayoutGroup.constraintCount * (fCellSizeX + 19);
        // When the header or the guild layout is shown, 119 is added, so the example height of 181
        // becomes 300.
        if (m_isShowPlayerHeadInfo) 
        {
            if (valueImgBgH == 0) valueImgBgH = 136;
            else valueImgBgH = valueImgBgH + 119;
        }
		if(m_isShowGuildInfo)
		{
			if (valueImgBgH == 0) valueImgBgH = 136;
			else valueImgBgH = valueImgBgH + 119;
		}
		if(m_imgFunBg!=null)
		{
			(m_imgFunBg.transform as RectTransform).sizeDelta = new Vector2(valueImgBgW,valueImgBgH);
		}
    }

    /// <summary>
    /// 设置头部状态
    /// </summary>
    /// <param name="bShow"></param>
    void SetHeadPlayerInfo(bool bShow)
	{
		// Shows or hides the header, always hides the guild panel, fills icon, level and name from
		// m_memberInfo, and clears the other two lines. It fills the fields even when bShow is
		// false.
		m_trHeadInfo.gameObject.SetActive(bShow);
		m_trGuildInfo.gameObject.SetActive(false);
		m_slotHead.SetUnitID((short)m_memberInfo.UnitId);
		m_slotHead.SetUnitLv((short)m_memberInfo.Level);
		m_txtPlayerName.text = m_memberInfo.NickName;
		m_txtPlayerTitle.text = string.Empty;
		m_txtPlayerGuildName.text = string.Empty;
	}

	/// <summary>
	/// 设置头部状态 ---排行榜入口
	/// </summary>
	/// <param name="bShow"></param>
	void SetHeadPlayerInfoRank(bool bShow)
	{
		// Same as SetHeadPlayerInfo but reads m_rankInfo, which InitDataRank sets before calling
		// it.
		m_trHeadInfo.gameObject.SetActive(bShow);
		m_trGuildInfo.gameObject.SetActive(false);
		m_slotHead.SetUnitID((short)m_rankInfo.unitid);
		m_slotHead.SetUnitLv((short)m_rankInfo.level);
		m_txtPlayerName.text = m_rankInfo.nickName;
		m_txtPlayerTitle.text = string.Empty;
		m_txtPlayerGuildName.text = string.Empty;
	}

	/// <summary>
	/// 点击btn逻辑
	/// </summary>
	/// <param name="type"></param>
	void OnClickFun(int type)
    {
		// The panel is closed before the handler runs, so a handler that opens a page, such as
		// Chat1v1, does so after the close.
		GameDebug.Log ("OnClickFun__:" + ((FunBtnType)type).ToString());
		OnClickClose ();
        GetActionByType(type)();
			
    }

	void OnClickClose()
	{
		// Closes only when the main UI page and its operator panel both exist.
		if (PageMainUi.obj != null && PageMainUi.obj.formATeamOperator != null)
		{
			PageMainUi.obj.SetOperatorState(false);
		}
	}

	public void OnClickCloseRank()
	{
		// Closes the ranking page's operator first, then the main UI one as well.
		if (PageRankingList.Obj != null && PageRankingList.Obj.formATeamOperator != null)
		{
			PageRankingList.Obj.SetOperatorState(false);
		}
		OnClickClose();
	}

	//移交队长
	void GiveLeaderTo()
	{
		GameDebug.Log ("GiveLeaderTo");
		// Sends the selected member's account together with the local troop's id and type.
		JNetClient.Obj.HandOverCaption_C2S (m_memberInfo.AccountId,Info.mySelfTroopInfo.TroopId,Info.mySelfTroopInfo.TroopType);
	}
	//请出队伍
	void KickOut()
	{
		GameDebug.Log ("KickOut");
		JNetClient.Obj.KickTroop_C2S (m_memberInfo.AccountId,Info.mySelfTroopInfo.TroopId,Info.mySelfTroopInfo.TroopType);
	}
	//邀请归队
	void InventForReturn()
	{
		GameDebug.Log ("InventForReturn");
	}
	//离开队伍
	void LeaveTeam()
	{
		GameDebug.Log ("LeaveTeam");
		// Leaves the local troop by its id; the selected member plays no part.
		JNetClient.Obj.ExitTroop_C2S (Info.mySelfTroopInfo.TroopId);
	}
	//查看资料
	void CheckPlayerInfo()
	{
		GameDebug.Log ("CheckPlayerInfo");
		JNetClient.Obj.GetFriendDetail_C2S (m_memberInfo.AccountId);
	}
	//自动匹配
	void AutoMatch()
	{
		GameDebug.Log ("AutoMatch");
		JNetClient.Obj.AutoMatch_C2S (Info.mySelfTroopInfo.TroopType, Info.mySelfTroopInfo.Matching); 
	}
	//申请列表
	void ReqInList()
	{
		GameDebug.Log ("ReqInList");
		JNetClient.Obj.GetApplyList_C2S(Info.mySelfTroopInfo.TroopId);
	}
	//邀请好友
	void InviteFriend()
	{
		GameDebug.Log ("InviteFriend");
        JDRChatClient.single.GetOnlineFriendList_REQ(0);
	}
	//管理队伍
	void Manage()
	{
		GameDebug.Log ("Manage");
		// Manage and CheckTeam send the same request.
		JNetClient.Obj.GetTroopInfo_C2S (true);
	}
	//查看队伍
	void CheckTeam()
	{
		GameDebug.Log ("CheckTeam");
		JNetClient.Obj.GetTroopInfo_C2S (true);
	}
	//跟随
	void Follow()
	{
		GameDebug.Log ("Follow");
	}
	//取消跟随
	void FollowCancel()
	{
		GameDebug.Log ("FollowCancel");
	}
	//开始组队战斗
	void StartTeamFight()
	{
		GameDebug.Log ("StartTeamFight");
		long nTargetAccountUID = 0;
		List<long> list = new List<long>();
		// Collects the account of every troop member except the local player for the fight
		// request.
		foreach (var item in Info.mySelfTroopInfo.list)
		{
            if (item.AccountId != Info.jAccountInfo.m_nAccountUID)
            {
                list.Add(item.AccountId);
            }
		}
        JDRChatClient.single.TroopRequestFight_REQ(list, Info.mySelfTroopInfo.TroopId, string.Empty, 27, -1);
	}
	//加好友
	void CheckAddFriend()
	{
		GameDebug.Log ("CheckAddFriend");
		// The target account comes from Info.i_otherAccountid, not from m_memberInfo.
		JNetClient.Obj.SendFriendRequest_C2S (Info.i_otherAccountid);
	}
	//邀请加入行会
	void CheckInventInGuild()
	{
		GameDebug.Log ("CheckInventInGuild");
	}
	//申请加入行会
	void ReqInGuild()
	{
		GameDebug.Log ("ReqInGuild");
		// Returns early when CommonFun's guild-feature check fails.
		if (!CommonFun.CheckFunLevelIsCanOpenWithTips((int)JClass.LJFunType.Guild))
		{
			return;
		}
		if (JNetClient.Obj != null && m_memberInfo != null)
		{
			// Passes -1 first and the member's account second; AddGuild passes the guild UID first
			// and -1 second.
			JNetClient.Obj.GuildJoinReq_REQ(-1, m_memberInfo.AccountId);
		}
	}

	//密聊  需要将目标 ID以及 名字带过去
	void Chat1v1()
	{
        // Opens the chat popup on the private tab and pre-fills the target. With no stored member,
        // it falls back to the ranking name with -1 as the id.
        PageChat pageChat = PageMgr.Add("PopupChat") as PageChat;
		Info.curChatTab = Info.ChatTabType.Private;
		if (m_memberInfo != null)
		{
			pageChat.SetInputText(m_memberInfo.AccountId, m_memberInfo.NickName);
		}
		else
		{
			pageChat.SetInputText(-1, m_rankInfo.nickName);
		}

	}

    //系统消息
    void Message()
    {

    }

    void ExWeapon()
    {
        // Uses the weapon info held in Info rather than m_rankInfo, and sends nothing when that
        // info is null.
        if (Info.m_rankPweaponInfo != null)
        {
            JNetClient.Obj.LookUpPersonalWeapon_REQ(Info.m_rankPweaponInfo.lAccountId, Info.m_rankPweaponInfo.UnitId);
        }
    }


	void AddGuild()
	{
		JNetClient.Obj.GuildJoinReq_REQ(m_guildRecommonInfo.m_nGuildUID,-1);
	}
}
