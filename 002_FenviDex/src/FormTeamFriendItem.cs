/*
 * Drives one row of the team friend list: either an online friend the player can invite, or a
 * player applying to join the troop. Awake wires the two buttons by the list page's current
 * friendType. SetFriendInfo or SetFreindReqIn fills the row and records the mode that Update
 * checks. Invite times are kept per account in a shared table in Info. The click handler uses this
 * table to refuse repeats, and Update uses it to switch the confirm button's label and image state
 * while an invite is recent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Proto;
using FastBuf;
using System;



public class FormTeamFriendItem : MonoBehaviour 
{
	private Button m_btnCancel;
	private Button m_btnConfirm;
	private Image m_imgBtnConfirm;
	private ButtonEffect m_btnEffectConfirm ;
	private DynamicSlot m_slot;
	//姓名
	private Text m_txtPlayerName;
	//行会
	private Text m_txtPlayerGuildName;
	//职位
	private Text m_txtPlayerPos;
	private Text m_txtBtnCancelName;
	private Text m_txtBtnConfirmName;
	public TroopApplyInfo troopApplyInfo;
    public LJFriendInfo ljFriendInfo;

    /// <summary>
    /// 最近一次发送邀请的时间
    /// </summary>
    DateTime lastInviteDateTime;
    /// <summary>
    /// Set by the two Set methods; Update does its work only in OnLine mode.
    /// </summary>
    PageFormATeamFriendList.FriendType curFriendType = PageFormATeamFriendList.FriendType.ReqIn;
    /// <summary>
    /// Seconds accumulated by Update; the cooldown check starts once this reaches m_fCDInterval.
    /// </summary>
    float m_fTimeCheck;
    float m_fCDInterval = 1.0f;
    /// <summary>
    /// Cooldown in seconds compared in Update; the click handler compares against its own 5.
    /// </summary>
    float m_cdTime = 5.0f;
	/// <summary>
	/// Reads the list page's friendType at creation, so that page and its type must be set before
	/// rows are instantiated. Listeners are added once per row.
	/// </summary>
	void Awake () {
		m_btnCancel = Any.CHILD<Button>(transform,"btn_unaccept");
		m_btnConfirm = Any.CHILD<Button>(transform,"btn_req_or_accept");
		m_imgBtnConfirm = Any.CHILD<Image>(transform, "btn_req_or_accept");
		m_btnEffectConfirm = Any.CHILD<ButtonEffect>(transform, "btn_req_or_accept");
		m_slot = Any.CHILD<DynamicSlot>(transform,"slot_item");
		m_txtPlayerName = Any.CHILD<Text>(transform,"txt_player_name");
		m_txtPlayerGuildName = Any.CHILD<Text>(transform,"txt_player_guild");
		m_txtPlayerPos = Any.CHILD<Text>(transform,"txt_player_title");
		m_txtBtnCancelName = Any.CHILD<Text>(transform,"btn_unaccept/txt_unaccept");
		m_txtBtnConfirmName = Any.CHILD<Text>(transform,"btn_req_or_accept/txt_req_or_accept");
		InitEvent(PageFormATeamFriendList.obj.friendType);
	}


	/// <summary>
	/// Only OnLine and ReqIn get listeners; any other type leaves both buttons without handlers.
	/// </summary>
	private void InitEvent (PageFormATeamFriendList.FriendType type)
	{
		switch (type)
		{
		case PageFormATeamFriendList.FriendType.OnLine:
			m_btnCancel.onClick.AddListener(()=>OnClickBtnCancelForInvent());
            m_btnConfirm.onClick.AddListener(() => OnClickBtnConfirmForInvent());
		    break;
		case PageFormATeamFriendList.FriendType.ReqIn:
            m_btnCancel.onClick.AddListener(() => OnClickBtnCancelForCancelReq());
            m_btnConfirm.onClick.AddListener(() => OnClickBtnConfirmForAcceptReq());
			break;
		}
	}


	void OnClickBtnCancelForCancelReq()
	{
		GameDebug.Log("OnClickBtnCancelForCancelReq");
		// Both ReqIn handlers read troopApplyInfo, which SetFreindReqIn sets.
		FenviDex.JNetClient.Obj.RefuseApply_C2S(troopApplyInfo.AccountId);
	}

	void OnClickBtnConfirmForAcceptReq()
	{
		GameDebug.Log("OnClickBtnConfirmForAcceptReq");
		FenviDex.JNetClient.Obj.AgreeApply_C2S(troopApplyInfo.AccountId);
	}

    //组队邀请好友
	void OnClickBtnConfirmForInvent()
	{
		GameDebug.Log("OnClickBtnConfirmForInvent");
		bool bInTeam = false;
		// A friend already in the local troop gets a message instead of an invite.
		foreach (var item in Info.mySelfTroopInfo.list)
		{
			if (item!=null && item.AccountId == ljFriendInfo.AccountId)
			{
				bInTeam = true;
				break;
			}
		}
		if(!bInTeam)
        {
            //发送队伍邀请
            //邀请有时间间隔
            DateTime lastInviteDateTime;
            // Keyed by friend account. If the time t is stored, a click at t+3 s is refused, and a
            // click at t+6 s stores the new time and continues. A first invite adds the entry.
            if(Info.troopInviteFriendUIDToTimeDic.TryGetValue(ljFriendInfo.AccountId, out lastInviteDateTime))
            {
                double inviteTimeInterval = (TimeMgr.getInstance().ServerDateTime - lastInviteDateTime).TotalSeconds;
                if(inviteTimeInterval <= 5)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI25499"), string.Empty, string.Empty, string.Empty);
                    return;
                }
                else
                {
                    Info.troopInviteFriendUIDToTimeDic[ljFriendInfo.AccountId] = TimeMgr.getInstance().ServerDateTime;
                }
            }
            else
            {
                Info.troopInviteFriendUIDToTimeDic.Add(ljFriendInfo.AccountId, TimeMgr.getInstance().ServerDateTime);
            }
            // The time has already been stored at this point, so an invite refused for level still
            // starts the cooldown.
            if(ljFriendInfo.Level < Info.mySelfTroopInfo.MinLevel || ljFriendInfo.Level > Info.mySelfTroopInfo.MaxLevel)
            {
                PageMgr.AddSystemMessage(STR.Get("UI25597"), string.Empty, string.Empty, string.Empty);
                return;
            }
            // The invite text puts the local nickname and the friend's name into a localized
            // template.
            string sendInviteContent = string.Format(STR.Get("UI25468"), Info.jAccountInfo.m_strNick, ljFriendInfo.CharName);
            FenviDex.JDRChatClient.single.TroopInvite_REQ(ljFriendInfo.AccountId,
				    Info.mySelfTroopInfo.TroopId,
				    Info.mySelfTroopInfo.TroopType,sendInviteContent);   
		}
		else
		{
			PageMgr.AddSystemMessage(STR.Get("UI25469"), string.Empty, string.Empty, string.Empty);
		}
	}
	void OnClickBtnCancelForInvent()
	{
		GameDebug.Log("OnClickBtnCancelForInvent");
	}


	/// <summary>
	/// ReqIn differs from OnLine only in the confirm label; any other type gets the OnLine labels.
	/// </summary>
	public void SetFriendType(PageFormATeamFriendList.FriendType type)
	{
		string strCancel = string.Empty;
		string strConfirm = string.Empty;
		switch (type)
		{
		case PageFormATeamFriendList.FriendType.OnLine:
			strCancel = STR.Get("UI21205");
			strConfirm = STR.Get("UI21415");
			break;
		case PageFormATeamFriendList.FriendType.ReqIn:
			strCancel = STR.Get("UI21205");
			strConfirm = STR.Get("UI0911");
			break;
		default:
			strCancel = STR.Get("UI21205");
			strConfirm = STR.Get("UI21415");
			break;
		}
		m_txtBtnCancelName.text = strCancel;
		m_txtBtnConfirmName.text = strConfirm;
	}

    void Update()
    {
        // Needs ljFriendInfo, so SetFriendInfo must have run. The elapsed time is cut to whole
        // seconds, so 5.9 s counts as 5, which is not over m_cdTime, and the row keeps the
        // cooldown state until 6 s.
        if (curFriendType == PageFormATeamFriendList.FriendType.OnLine)
        {
            m_fTimeCheck += Time.deltaTime;
            if (m_fTimeCheck >= m_fCDInterval)
            {
                if (Info.troopInviteFriendUIDToTimeDic.TryGetValue(ljFriendInfo.AccountId, out lastInviteDateTime))
                {
                    int nCurrIntervalTime = (int)(TimeMgr.getInstance().ServerDateTime - lastInviteDateTime).TotalSeconds;
                    if (nCurrIntervalTime > m_cdTime)
                    {
                        // Text is written only when it differs, so frames do not reassign the same
                        // label.
                        if (m_txtBtnConfirmName.text != STR.Get("UI21415"))
                        {
                            m_txtBtnConfirmName.text = STR.Get("UI21415");
                        }
                        CommonFun.SetImageStateBase(m_imgBtnConfirm, true, m_btnEffectConfirm);
                    }
                    else
                    {
                        if (m_txtBtnConfirmName.text != STR.Get("UI21416"))
                        {
                            m_txtBtnConfirmName.text = STR.Get("UI21416");
                        }
                        CommonFun.SetImageStateBase(m_imgBtnConfirm, false, m_btnEffectConfirm);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Online friends use IconId for the slot and hide the cancel button.
	/// </summary>
	public void SetFriendInfo(LJFriendInfo info, PageFormATeamFriendList.FriendType friendType)
	{
        curFriendType = friendType;
        ljFriendInfo = info;
        SetPlayerDetail((short)info.IconId,
        (short)info.Level,
        info.CharName,
        info.GuildName,
        string.Empty,
        info.NobilityLv,
        false);
	}

	/// <summary>
	/// Applicants use UnitId for the slot and show the cancel button.
	/// </summary>
	public void SetFreindReqIn(TroopApplyInfo info,PageFormATeamFriendList.FriendType friendType)
	{
        curFriendType = friendType;
        troopApplyInfo = info;
		SetPlayerDetail((short)info.UnitId, 
		                (short)info.Level, 
		                info.NickName, 
		                info.GuildName, 
		                string.Empty,
                        info.NobilityLv,
		                true);
	}

	void SetPlayerDetail(short unitId,short lv,string nickName,string guildName,string playerTitle,int nobilityLv,bool isShowCancelBtn = true)
	{
		m_slot.SetUnitID(unitId);
		m_slot.SetUnitLv(lv);
		m_txtPlayerName.text = nickName;
		m_txtPlayerGuildName.text = guildName;
		m_txtPlayerPos.text = playerTitle;
		m_btnCancel.gameObject.SetActive(isShowCancelBtn);
        //贵族名
        string nobilityName = string.Empty;
        // The first Nobility_config row whose level matches supplies the name for the position
        // line; with no match, the name stays empty. The result replaces the playerTitle written
        // above.
        ArrayList allNobilityConfig = ConfigMgr.getInstance().getList<Nobility_config>();
        foreach (Nobility_config item in allNobilityConfig)
        {
            if (item.NobilityLv == nobilityLv)
            {
                nobilityName = item.Name;
                break;
            }
        }
		m_txtPlayerPos.text = STR.Get(nobilityName);
	}

}
