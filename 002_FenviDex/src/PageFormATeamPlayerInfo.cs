/*
 * Builds a popup of action buttons for one troop member. Awake collects the UI nodes and fills
 * typeToActionDic, which maps each FunBtnType, as an int, to its handler. SetPlayerInfo stores the
 * member, fills the head slot and the name, and calls InitData. InitData picks the button types
 * from three facts: whether this is the in-team view (bInModel), whether the member is the current
 * account, and whether the current account is captain of Info.mySelfTroopInfo. Each button is
 * labelled by GetNameByFunBtnType, and a click closes the page before running the mapped handler,
 * which mostly sends a request through FenviDex.JNetClient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using TalnoTec;
using UnityEngine.Events;
using Proto;
using UtilSys;

public class PageFormATeamPlayerInfo : PageTiny
{
    #region 枚举定义

    /// <summary>
    /// 功能按钮列表
    /// </summary>
    private enum FunBtnType
    {
        /// <summary>
        /// Values are stored as ints in m_funTypeList and as keys of typeToActionDic, and both
        /// sides cast the same enum. A new value also needs a case in GetNameByFunBtnType for a
        /// label and an entry in FormatActionData for a handler.
        /// </summary>
        GiveLeaderTo,//移交队长
        KickOut,//踢出队伍
        InventForReturn,//邀请重返（？）
        LeaveTeam,//退出队伍
        PlayerInfo,//玩家信息（查看队员信息？）
        AutoMatch,//自动匹配
        ReqInList,//申请入队列表
        InviteFriend,//邀请好友
        Manage,//管理界面
        Follow,//关注
        FollowCancel,//取关
        PrivateChat,//私聊
        AddFriend,//加好友
    }

    #endregion

    #region 成员定义

    public static PageFormATeamPlayerInfo obj = null;

    private GridLayoutGroup m_gridAllGoGroup = null;

    private Transform m_trHeadInfo = null;
    private DynamicSlot m_slotHead = null;
    private Text m_txtPlayerName = null;
    private Text m_txtPlayerTitle = null;
    private Text m_txtPlayerGuildName = null;//行会名字

    private Transform m_trFunInfo = null;
    private GridLayoutGroup m_gridLayoutGroup = null;
    /// <summary>
    /// The member passed to SetPlayerInfo. The handlers read its AccountId, NickName and IsCaption
    /// after the page has been closed.
    /// </summary>
    private TroopMemberInfo m_memberInfo = null;

    Dictionary<int, Action> typeToActionDic = new Dictionary<int, Action>();

    bool m_isInMode = false;//true表示我在队伍里面

    /// <summary>
    /// Button types chosen by the latest InitData, in display order; the list is cleared at the
    /// start of each call.
    /// </summary>
    List<int> m_funTypeList = new List<int>();
    /// <summary>
    /// InitData sets this to the number of types it added, from 1 to 5.
    /// </summary>
    int m_nFunCnt = 3;
    #endregion

    public PageFormATeamPlayerInfo()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        
        Smart.IN("obj_board");
        {
            m_gridAllGoGroup = Smart.CHILD<GridLayoutGroup>("obj_group_info");
            m_trHeadInfo = Smart.CHILD<Transform>("obj_group_info/obj_head_info");
            m_slotHead = Smart.CHILD<DynamicSlot>("obj_group_info/obj_head_info/slot_head");
            m_txtPlayerName = Smart.CHILD<Text>("obj_group_info/obj_head_info/txt_player_name");
            m_txtPlayerTitle = Smart.CHILD<Text>("obj_group_info/obj_head_info/txt_player_title");
            m_txtPlayerGuildName = Smart.CHILD<Text>("obj_group_info/obj_head_info/txt_player_guild_name");

            m_trFunInfo = Smart.CHILD<Transform>("obj_group_info/obj_fun_info");
            m_gridLayoutGroup = Smart.CHILD<GridLayoutGroup>("obj_group_info/obj_fun_info/obj_group");
        }
        Smart.OUT();

        // Filled once here, so the map exists before any button can be clicked.
        FormatActionData();
	 }

    protected override void Start()
    {
        base.Start();
	}

    /// <summary>
    /// 后加字段m_isInMode
    /// </summary>
    public void SetDataInfo()
    {
        if(m_isInMode)
        {

        }
        else
        {
        
        }
    }

    /// <summary>
    /// 后加一个参数，入股它为false，那么表示这个界面不是在队伍里面的界面。
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bInModel"></param>
    public void SetPlayerInfo(TroopMemberInfo info,bool bInModel = true)
    {
        m_memberInfo = info;
        InitData(info, bInModel);

        // UnitId and Level are narrowed to short for the head slot.
        m_slotHead.SetUnitID((short)info.UnitId, 0, 0);
        m_slotHead.SetUnitLv((short)info.Level);

        m_txtPlayerName.text = info.NickName;
        // The title and guild name are always blanked; only the nickname is shown.
        m_txtPlayerTitle.text = string.Empty;
        m_txtPlayerGuildName.text = string.Empty;

        SetBtnFunListInfo(info);
    }

    private void SetBtnFunListInfo(TroopMemberInfo info)
    {
    }

    /// <summary>
    /// Maps a button type to a text key and resolves it with STR.Get. InviteFriend uses UI25475,
    /// the same key PageFormATeamFriendList shows as its online-friend title. A value with no case
    /// passes an empty key.
    /// </summary>
    private string GetNameByFunBtnType(PageFormATeamPlayerInfo.FunBtnType type)
    {
        string strRet = string.Empty;
        switch(type)
        {
            case FunBtnType.GiveLeaderTo:
                strRet = "UI25743";
                break;
            case FunBtnType.KickOut:
                strRet = "UI25744";
                break;
            case FunBtnType.InventForReturn:
                strRet = "UI25745";
                break;
            case FunBtnType.LeaveTeam:
                strRet = "UI25746";
                break;
            case FunBtnType.PlayerInfo:
                strRet = "UI25747";
                break;
            case FunBtnType.AutoMatch:
                strRet = "UI25748";
                break;
            case FunBtnType.ReqInList:
                strRet = "UI25749";
                break;
            case FunBtnType.InviteFriend:
                strRet = "UI25475";
                break;
            case FunBtnType.Manage:
                strRet = "UI25751";
                break;
            case FunBtnType.Follow:
                strRet = "UI25752";
                break;
            case FunBtnType.FollowCancel:
                strRet = "UI25753";
                break;
            case FunBtnType.PrivateChat:
                strRet = "UI21718";
                break;
            case FunBtnType.AddFriend:
                strRet = "UI0347";
                break;
            default:
                strRet = string.Empty;
                break;
        }
        return STR.Get(strRet);
    }

    /// <summary>
    /// Registers a handler for each of the 13 FunBtnType values. Dictionary.Add throws on a
    /// repeated key, so this runs only once, from Awake.
    /// </summary>
    private void FormatActionData()
    {
        typeToActionDic.Add((int)FunBtnType.GiveLeaderTo, GiveLeaderTo);
        typeToActionDic.Add((int)FunBtnType.KickOut, KickOut);
        typeToActionDic.Add((int)FunBtnType.InventForReturn, InventForReturn);
        typeToActionDic.Add((int)FunBtnType.LeaveTeam, LeaveTeam);
        typeToActionDic.Add((int)FunBtnType.PlayerInfo, CheckPlayerInfo);
        typeToActionDic.Add((int)FunBtnType.AutoMatch, AutoMatch);
        typeToActionDic.Add((int)FunBtnType.ReqInList, ReqInList);
        typeToActionDic.Add((int)FunBtnType.InviteFriend, InviteFriend);
        typeToActionDic.Add((int)FunBtnType.Manage, Manage);
        typeToActionDic.Add((int)FunBtnType.Follow, Follow);
        typeToActionDic.Add((int)FunBtnType.FollowCancel, FollowCancel);
        typeToActionDic.Add((int)FunBtnType.PrivateChat, PrivateChat);
        typeToActionDic.Add((int)FunBtnType.AddFriend, AddFriend);
    }

    /// <summary>
    /// Returns null when the type has no entry, since TryGetValue sets the out value to its default
    /// on a miss.
    /// </summary>
    private Action GetActionByType(int type)
    {
        Action actionTemp = null;
        if(typeToActionDic.TryGetValue(type,out actionTemp))
        {
        }
        return actionTemp;
    }

    /// <summary>
    /// Rebuilds m_funTypeList and the grid buttons. In the in-team view, the current account gets
    /// only LeaveTeam. Another member gets GiveLeaderTo and KickOut if the account is captain, or
    /// PlayerInfo if not, followed by PrivateChat and AddFriend. Outside that view, a captain
    /// viewing themself gets AutoMatch, ReqInList, InviteFriend, LeaveTeam and Manage, and a
    /// non-captain gets LeaveTeam and PlayerInfo. Another member gets PlayerInfo, plus KickOut when
    /// the viewer is captain.
    /// </summary>
    public void InitData(TroopMemberInfo info,bool bInModel = true)
    {
        // A null member returns before the old buttons or the type list are touched.
        if (info == null)
            return;
        m_funTypeList.Clear();
        bool bIAmLeader = false;
        // Captain status comes from the account's own entry in Info.mySelfTroopInfo, not from
        // info.
        foreach(TroopMemberInfo member in Info.mySelfTroopInfo.list)
        {
            if(member.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                if(member.IsCaption == true)
                {
                    bIAmLeader = true;
                    break;
                }
            }
        }
        bool bIsMe = false;
        bIsMe = (info.AccountId == Info.jAccountInfo.m_nAccountUID);
        if (bInModel)
        {
            if(bIsMe)
            {
                if(bIAmLeader)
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
                // Example: a captain tapping another member in the team view gets four buttons,
                // objFunItem_0 to objFunItem_3, for GiveLeaderTo, KickOut, PrivateChat and
                // AddFriend.
                if(bIAmLeader)
                {
                    m_nFunCnt = 4;
                    m_funTypeList.Add((int)FunBtnType.GiveLeaderTo);
                    m_funTypeList.Add((int)FunBtnType.KickOut);
                }
                else
                {
                    m_nFunCnt = 3;
                    m_funTypeList.Add((int)FunBtnType.PlayerInfo);
                }
                m_funTypeList.Add((int)FunBtnType.PrivateChat);
                m_funTypeList.Add((int)FunBtnType.AddFriend);
            }
        }
        else
        {
            if(bIsMe)
            {
                if(bIAmLeader)
                {
                    m_nFunCnt = 5;
                    m_funTypeList.Add((int)FunBtnType.AutoMatch);
                    m_funTypeList.Add((int)FunBtnType.ReqInList);
                    m_funTypeList.Add((int)FunBtnType.InviteFriend);
                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
                    m_funTypeList.Add((int)FunBtnType.Manage);
                }
                else
                {
                    m_nFunCnt = 3;
                    m_funTypeList.Add((int)FunBtnType.LeaveTeam);
                    m_funTypeList.Add((int)FunBtnType.PlayerInfo);
                }
            }
            else
            {
                if(bIAmLeader)
                {
                    m_nFunCnt = 2;
                    m_funTypeList.Add((int)FunBtnType.PlayerInfo);
                    m_funTypeList.Add((int)FunBtnType.KickOut);
                }
                else
                {
                    m_nFunCnt = 1;
                    m_funTypeList.Add((int)FunBtnType.PlayerInfo);
                }
            }
        }

        // Buttons built by an earlier call are removed before the new ones are appended.
        for (int j = m_gridLayoutGroup.transform.childCount - 1; j >= 0; j--)
        {
            Transform trOld = m_gridLayoutGroup.transform.GetChild(j);
            // Only generated buttons carry this prefix; other children of the grid are kept.
            if (trOld.name.StartsWith("objFunItem_"))
            {
                trOld.gameObject.SetActive(false);
                Destroy(trOld.gameObject);
            }
        }
        for(int i = 0;i<m_funTypeList.Count;i++)
        {
            // Copied on each iteration so each click delegate captures its own type; the loop
            // variable i is shared across iterations.
            int typeTemp = m_funTypeList[i];
            GameObject objFunItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_playerdetail_funtype_item"));
            objFunItem.name = "objFunItem_" + i.ToString();
            RectTransform rectItem = (RectTransform)objFunItem.transform;
            rectItem.gameObject.SetActive(true);
            rectItem.SetParent(m_gridLayoutGroup.transform);
            rectItem.InitTransform();

            Text txtTemp = objFunItem.transform.FindChild("txt_funtype").GetComponent<Text>();
            if(txtTemp!=null)
            {
                txtTemp.text = GetNameByFunBtnType((FunBtnType)typeTemp);
            }
            Button btnTemp = objFunItem.GetComponent<Button>();
            if(btnTemp!=null)
            {
                btnTemp.onClick.RemoveAllListeners();
                btnTemp.onClick.AddListener(delegate
                {
                    OnClickFun(typeTemp);
                });
            }
        }

    }

    private void OnClickFun(int type)
    {
        GameDebug.Log("OnClickFun__:" + ((PageFormATeamPlayerInfo.FunBtnType)type).ToString());
        // The close command goes out before the mapped handler is invoked. The handlers use
        // m_memberInfo and Info rather than this page's widgets.
        OnClickClose();//不管怎样，点击按钮都关闭这个界面。
        GetActionByType(type).Invoke();
    }

    private void OnClickClose()
    {
        PageMgr.obj.ExcuteCommand("close_page");
        
    }

    //移交队长
    private void GiveLeaderTo()
    {
        GameDebug.Log("GiveLeaderTo");
        if(m_memberInfo!=null)
        {
            // Sends the target's AccountId together with the current troop's TroopId and
            // TroopType.
            FenviDex.JNetClient.Obj.HandOverCaption_C2S(m_memberInfo.AccountId, Info.mySelfTroopInfo.TroopId, Info.mySelfTroopInfo.TroopType);
        }
    }
    //踢出队伍
    private void KickOut()
    {
        GameDebug.Log("KickOut");
        if(m_memberInfo!=null)
        {
            FenviDex.JNetClient.Obj.KickTroop_C2S(m_memberInfo.AccountId, Info.mySelfTroopInfo.TroopId, Info.mySelfTroopInfo.TroopType);
        }
    }
    //邀请重返
    private void InventForReturn()
    {
        GameDebug.Log("InventForReturn");
    }
    //退出队伍
    private void LeaveTeam()
    {
        GameDebug.Log("LeaveTeam");
        // The request names only Info.mySelfTroopInfo.TroopId, not the member shown.
        FenviDex.JNetClient.Obj.ExitTroop_C2S(Info.mySelfTroopInfo.TroopId);
    }
    //查看信息
    private void CheckPlayerInfo()
    {
        GameDebug.Log("CheckPlayerInfo");
        if(m_memberInfo!=null)
        {
            FenviDex.JNetClient.Obj.GetFriendDetail_C2S(m_memberInfo.AccountId);
        }
    }
    //自动匹配
    private void AutoMatch()
    {
        GameDebug.Log("AutoMatch");
    }
    //申请列表（这个和好友列表拥有相同的界面）
    private void ReqInList()
    {
        GameDebug.Log("ReqInList");
        // ReqInList is offered only when the member shown is the current account and captain. In
        // that case this IsCaption check reads the viewer's own member entry.
        if(m_memberInfo!=null && m_memberInfo.IsCaption ==true)
        {
            FenviDex.JNetClient.Obj.GetApplyList_C2S(Info.mySelfTroopInfo.TroopId);
        }
    }

    //邀请好友，
    private void InviteFriend()
    {
        GameDebug.Log("InviteFriend");
        // Applies the same captain check as ReqInList; the online friend list is then requested
        // from the chat client.
        if(m_memberInfo!=null && m_memberInfo.IsCaption == true)
        {
            FenviDex.JDRChatClient.single.GetOnlineFriendList_REQ(0);
        }
    }
    //管理
    private void Manage()
    {
        GameDebug.Log("Manage");
        // Opens PopupFormATeamDetail, then removes this page through the static obj if that is
        // still set.
        PageOwnTeamDetal page = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
        if (obj != null)
        {
            PageMgr.RemoveTop(obj);
        }
    }
    //关注
    private void Follow()
    {
        GameDebug.Log("Follow");
    }
    //取关
    private void FollowCancel()
    {
        GameDebug.Log("FollowCancel");
    }
    //私聊
    private void PrivateChat()
    {
        GameDebug.Log("PrivateChat");
        // Opens a private chat addressed to the member's AccountId and NickName.
        CommonFun.OpenSmallChatOrPostUI(PagePostSend.EPageType.ePrivateChat, m_memberInfo.AccountId, m_memberInfo.NickName);
    }
    //加好友
    private void AddFriend()
    {
        GameDebug.Log("AddFriend");
        FenviDex.JNetClient.Obj.SendFriendRequest_C2S(m_memberInfo.AccountId);
    }
    

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared only while obj still refers to this instance; OnEnable assigns it again on every
        // enable.
        if (obj == this)
        {
            obj = null;
        }
    }

    private void OnEnable()
    {
        obj = this;
    }

}
