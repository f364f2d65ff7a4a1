/*
 * Client for the 3V3 team match server, reached through a lazily created singleton. The
 * constructor sets the match type and marks the login, match and reconnect requests as
 * UI-blocking. Login sends the account, server and auth code. The login reply stores the login
 * key, which ReConnectLogin later sends back. Dispatch copies each incoming message into a buffer
 * and routes it by flag to a Receive handler, and those handlers move the UI from the waiting page
 * through matching, pre-combat or battle to the result popup.
 */
using UnityEngine;

using System;


using JEvtSys;
using FenviDex;
using JDict;
using System.Linq;
using XNet.Libs.Net;



using XNet.Libs.Utility;
using XNet.Libs;
using FastBuf;
using TalnoTec.IXRANOWorld.Elements;

/// <summary>
/// Normal client
/// </summary>
public class TeamLenusMatchClient : JDRMatchClient
{
    /// <summary>
    /// Created on the first read of single and reused after that.
    /// </summary>
    private static TeamLenusMatchClient _single = null;
    public TeamLenusMatchClient()
    {
        //init
        Type = EDunType.PVP3V3;

        // Runs after Type is set, so base setup sees the 3V3 type.
        ProcessInit();
    }

    public static TeamLenusMatchClient single
    {
        get
        {
            if ( _single == null )
                _single = new TeamLenusMatchClient();

            return _single;
        }
    }

    public override void ReConnectLogin()
    {
        LJPVPRequestState_C2S res = new LJPVPRequestState_C2S();
        res.AccountId = Info.jAccountInfo.m_nAccountUID;
        // loginKey holds the key from the last login reply; before any reply it is whatever the
        // base class holds.
        res.LoginKey = loginKey;
        JEventBuff buff = TaskBuff();
        res.Serialize( buff );
        SendTaskMessage( buff, EEventID.eP2P_PVP_Request_State );
    }

    public override void Dispatch( XNet.Libs.Net.Message message )
    {
        JEventBuff buff = new JEventBuff();
        // The message payload is copied into the buffer's list for deserializing; flags not listed
        // below are ignored.
        buff.m_listBuff = message.Content.ToList();
        switch ( ( EEventID ) message.Flag )
        {
            case EEventID.e3V3_Login_S2C:
                Receive_LJ3V3_Login_S2C( buff );
                break;
            case EEventID.e3V3_Match_S2C:
                Receive_LJ3V3_Match_S2C( buff );
                break;
            case EEventID.e3V3_FightStart_NOT:
                Receive_LJ3V3_FightStart_NOT( buff );
                break;
            case EEventID.e3V3_FightEnd_NOT:
                Receive_LJ3V3_FightEnd_NOT( buff );
                break;
                
            default:
                break;
        }
    }

    protected override void ProcessInit()
    {
        //Sted Event to be blocked
        base.ProcessInit();
        AddNeedBlockUIEvent( EEventID.e3V3_Login_C2S );
        AddNeedBlockUIEvent( EEventID.e3V3_Match_C2S );
        AddNeedBlockUIEvent( EEventID.eP2P_PVP_Request_State );
    }

    /// <summary>
    /// 登录
    /// </summary>
    protected override void Login()
    {
        LJ3V3_Login_C2S res = new LJ3V3_Login_C2S();
        res.AccountId = Info.jAccountInfo.m_nAccountUID;
        res.ServerId = Info._nSelectServerID;
        // The auth code is narrowed to short to fit the request field.
        res.AuthCode = ( short ) Info.jAccountInfo.m_sAuthCode;
        JEventBuff buff = TaskBuff();
        res.Serialize( buff );
        SendTaskMessage( buff, EEventID.e3V3_Login_C2S );
    }

    /// <summary>
    /// 返回登陆
    /// </summary>
    /// <param name="newBuff"></param>
    public void Receive_LJ3V3_Login_S2C( JEventBuff newBuff )
    {
        GameDebug.Log( "ReceiveBossLogin_S2C" );
        LJ3V3_Login_S2C res = new LJ3V3_Login_S2C();
        res.Deserialize( newBuff );

        // The key is kept both in the page manager and in this client, where ReConnectLogin reads
        // it.
        PageTeamLenusManager.single.LoginKey = res.LoginKey;
        this.loginKey = res.LoginKey;

        // Troop state is requested only when the chat client exists and the player is in a troop
        // with an ID of 0 or more and at least one member.
        if (JChatClient.Obj != null && Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.TroopId >= 0
          && Info.mySelfTroopInfo.list.Count > 0)
        {
            JDRChatClient.single.GetTroopAllState_REQ(Info.mySelfTroopInfo.TroopId);//战队状态更新
        }
    }

    public void Request_LJ3V3_Match_C2S()
    {

        GameDebug.Log("Request_LJ3V3_Match_C2S");
        LJ3V3_Match_C2S res = new LJ3V3_Match_C2S();
        res.AccountId = Info.jAccountInfo.m_nAccountUID;
        // Needs Info.mySelfTroopInfo to be set.
        res.troopId = Info.mySelfTroopInfo.TroopId;
        JEventBuff buff = TaskBuff();
        res.Serialize(buff);
        SendTaskMessage(buff, EEventID.e3V3_Match_C2S);
    }

    /// <summary>
    /// 战队加入匹配
    /// </summary>
    /// <param name="newBuff"></param>
    public void Receive_LJ3V3_Match_S2C(JEventBuff newBuff)
    {
        GameDebug.Log("Receive_LJ3V3_Match_S2C");
        LJ3V3_Match_S2C res = new LJ3V3_Match_S2C();
        res.Deserialize(newBuff);

        // The waiting page is removed before the matching popup opens, so both are not on screen
        // at once.
        if (null != PageFormATeamFightWaiting.obj)
        {
            PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
        }

        PageMgr.Add("PopupTeamLenusMatching");
    }

    public void Receive_LJ3V3_FightStart_NOT(JEventBuff newBuff)
    {
        GameDebug.Log("LJ3V3_FightStart_NOT");
        LJ3V3_FightStart_NOT res = new LJ3V3_FightStart_NOT();
        res.Deserialize(newBuff);
        PageTeamLenusManager.single.SetFightStartData(res);
        // State 0 ends matching and opens pre-combat. Any other state starts the battle, but only
        // while no play page exists, so a repeated notice does not start a second battle.
        if (res.state == 0)
        {
            PageTeamLenusMatching.obj.complete_matching = true;
            PageTeamLenusManager.single.OpenTeamLenusCombatPre();
        }
        else
        {
            if (null == JDRPagePlay.obj)
            {
                Info.StartBattle(PartyType.TeamLenus, null);
            }
        }
    }

    public void Receive_LJ3V3_FightEnd_NOT(JEventBuff newBuff)
    {
        GameDebug.Log("Receive_LJ3V3_FightEnd_NOT");
        LJ3V3_FightEnd_NOT res = new LJ3V3_FightEnd_NOT();
        res.Deserialize(newBuff);
        PushMgr.SetTDMsg(res.FightState, "3V3");
        // FightState 3 only shows a message box, placed above other canvases by sortingOrder 99,
        // and skips the result flow.
        if (res.FightState == 3)
        {
            PageMsgBox msgBox = PageMgr.AddMsgBox();
            msgBox.SetTitle(STR.Get("UI0000"));
            msgBox.SetConfirm(STR.Get("UI24248"), "load_battle_timeout", false);
            msgBox.SetBtnNo(STR.Get("UI0018"), "load_battle_timeout");
            msgBox.auto_close = false;
            msgBox.GetComponent<Canvas>().sortingOrder = 99;
            return;
        }

        if (null != PageWaiting.obj)
        {
            PageMgr.OperateWattingPage(false);
        }
        
        GameDebug.Log("Recv Receive_LJ3V3_FightEnd_NOT ping : ");
        bool isWin = res.isWin;
        if (null != JDRPagePlay.obj)
        {
            // The result popup waits for the title animation. It runs now if the title has already
            // ended; otherwise it becomes the title's end callback, and a title is created if none
            // is open.
            System.Action act = () =>
            {
                if (null != JDRPagePlay.obj)
                {
                    JDRPagePlay.obj.ShowAllInfo(false);
                }

                PageTeamLenusBattleResult teamLenusBattle = (PageTeamLenusBattleResult)PageMgr.Add("PopupTeamLenusBattleResult");
                teamLenusBattle.isTest = false;
                teamLenusBattle.ShowResultPanel(res);
                JLog.WHITE("Receive_LJ3V3_FightEnd_NOT");
                return;
            };

            if (PageTitle.obj == null)
            {
                PageTitle title = (PageTitle)PageMgr.Add("PopupTitle");
                title.ShowTitle(EDunType.eNone, isWin, false);
                title.ShowEndCallBack = act;
            }
            else
            {
                if (PageTitle.obj.ShowEnded)
                {
                    act.Invoke();
                }
                else
                {
                    PageTitle.obj.ShowEndCallBack = act;
                }
            }
        }
    }

    public bool IsConnect()
    {
        // Connected needs a client, a live connection and isEngaged all true.
        if (Client == null || Client.IsConnect == false || isEngaged == false)
            return false;

        return true;
    }
    /// <summary>
    /// bytes
    /// </summary>
    public int Received
    {
        get
        {
            // Byte count from the client, or 0 when there is no client.
            if ( Client == null )
                return 0;
           return Client.ReceiveSize;
        }
    }
}; //class
