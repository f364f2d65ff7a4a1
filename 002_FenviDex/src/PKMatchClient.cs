/*
 * Client for the PK match flow. It logs in or re-logs in with a stored login key, sends urge and
 * leave requests, and turns server replies from Dispatch into UI and battle steps. A start reply
 * stores the new login key and prepares the battle connection. A battle-end reply adds rewards and
 * shows the title and result pages. After a delay it clears the gate and exits through the shared
 * singleton rather than through the instance handling the message.
 */
using System.Linq;
using UnityEngine;
using XNet.Libs.Net;
using JDict;
using JClass;
using UtilSys;

public class PKMatchClient : JDRMatchClient
{
    private static PKMatchClient _single = null;
    /// <summary>
    /// Created lazily on first access, without locking. The delayed exits in Dispatch go through
    /// this instance.
    /// </summary>
    public static PKMatchClient single
    {
        get
        {
            if (_single == null)
            {
                _single = new PKMatchClient();
            }

            return _single;
        }
    }
    /// <summary>
    /// Sets Type to PK, then runs ProcessInit so the PK requests are registered as UI-blocking.
    /// </summary>
    public PKMatchClient()
    {
        Type = EDunType.PK;
        ProcessInit();
    }

    /// <summary>
    /// Sent as confirmKey on every Login. It stays empty unless a caller sets it first.
    /// </summary>
    public string ConfirmKey = string.Empty;

    /// <summary>
    /// Calls base first to keep its registrations, then adds the three PK request IDs.
    /// </summary>
    protected override void ProcessInit()
    {
        base.ProcessInit();

        AddNeedBlockUIEvent(JEvtSys.EEventID.ePKGetState_C2S);
        AddNeedBlockUIEvent(JEvtSys.EEventID.ePKSetTeam_C2S);
        AddNeedBlockUIEvent(JEvtSys.EEventID.ePKUrgeMatchState_C2S);
    }

    protected override void Login()
    {
        // The party is each RealyFightTeam entry's unit ID cast to short. loginKey is whatever the
        // last start reply stored.
        var req = new PKLogin_C2S() { PartyInfo = Info.jAccountInfo.RealyFightTeam.Select(t => (short)Info.GetUnitInfo(t, false).m_sUnitID).ToList(), AuthCode = (short)Info.jAccountInfo.m_sAuthCode, confirmKey=ConfirmKey ,LoginKey = loginKey};

        // Each request follows the same path: get a buffer from TaskBuff, serialize the request
        // into it, then send it tagged with its event ID.
        JEvtSys.JEventBuff buff = TaskBuff();
        req.Serialize(buff);
        SendTaskMessage(buff, JEvtSys.EEventID.ePKLogin_C2S);
    }

    public override void ReConnectLogin()
    {
        // Re-login sends only the stored loginKey, so it depends on an earlier start reply having
        // set it.
        var req = new Boss_ReLogin_C2S();
        req.LoginKey = loginKey;

        JEvtSys.JEventBuff buff = TaskBuff();
        req.Serialize(buff);
        SendTaskMessage(buff, JEvtSys.EEventID.eBoss_ReLogin_C2S);
    }

    public void ReqSetTeam()
    {

    }

    public void ReqUrgeMatchState()
    {
        var req = new PKUrgeMatchState_C2S();

        JEvtSys.JEventBuff buff = TaskBuff();
        req.Serialize(buff);
        SendTaskMessage(buff, JEvtSys.EEventID.ePKUrgeMatchState_C2S);
    }

    public void ReqLeave()
    {
        var req = new PKLeave_C2S();

        JEvtSys.JEventBuff buff = TaskBuff();
        req.Serialize(buff);
        SendTaskMessage(buff, JEvtSys.EEventID.ePKLeave_C2S);
    }

    public override void Dispatch(XNet.Libs.Net.Message message)
    {
        // The reply body is copied into one buffer, and the case chosen by Flag deserializes its
        // own message type from it.
        JEvtSys.JEventBuff buff = new JEvtSys.JEventBuff();
        buff.m_listBuff = message.Content.ToList();

        switch ((JEvtSys.EEventID)message.Flag)
        {
            case JEvtSys.EEventID.ePKSetTeam_S2C:
                {

                }
                break;
            case JEvtSys.EEventID.ePKUrgeMatchState_S2C:
                {
                    var ack = new PKUrgeMatchState_S2C();
                    ack.Deserialize(buff);
                        // The reply's fields are not read. Receiving it shows a notice, closes the
                        // matching page if it is open, and exits 0.2 s later.
                        PageMgr.AddSystemMessage(STR.Get("UI1055") + "," + STR.Get("UI21740"));
                        if (null != PageRaidMatching.obj)
                        {
                            PageMgr.RemoveTop(PageRaidMatching.obj);
                        }

                        CoroutineMgr.single.PerformAfterSeconds(0.2f, () =>
                        {
                            single.OnExit();
                        });
                }
                break;

            case JEvtSys.EEventID.ePKStart_S2C:
                {
                    var ack = new PKStart_S2C();
                    ack.Deserialize(buff);

                    Info.PKUsers = ack.UserList;

                    // A league of 0 is replaced by one derived from the matching info's score.
                    if (Info.lenusMachingInfo.m_byLeague == 0)
                    {
                        Info.lenusMachingInfo.m_byLeague = ConfigMgrHelper.GetLeagueIDByPoint(Info.lenusMachingInfo.m_nScore);
                    }

                    // RemoteIP is read as host:port. With no colon, Split gives one part and the
                    // reply is dropped after logging, before loginKey is updated.
                    string[] ipPort = ack.RemoteIP.Split(':');

                    if (ipPort == null || ipPort.Length < 2)
                    {
                        Debug.LogError("Invalid IP_Port : " + ack.RemoteIP);
                        return;
                    }

                    int port = 0;
                    if (!int.TryParse(ipPort[1], out port))
                    {
                        Debug.LogError("Invalid IP_Port : " + ack.RemoteIP);
                        return;
                    }

                    // Stored only after the address parsed, so a bad address leaves the previous
                    // key for ReConnectLogin.
                    loginKey = ack.LoginKey;
                    
                    // State 0 opens the opponent info popup. State 1, below, starts the battle
                    // directly, but only while no play page exists.
                    if(ack.state == 0)
                    {
                        PageLenusPVPUserInfo.BattleType = EDunType.PK;
                        PageMgr.Add("PopupLenusPVPUserInfo");
                    }

                    Info.NewNetBattle = true;
                    // With a play page already open nothing more happens. Otherwise the battle
                    // connection is prepared unless the current gate is already a RoomNotifyGate.
                    if (null == JDRPagePlay.obj)
                    {
                        if (!(XSingleton<JDRAppliaction>.S.Current is RoomNotifyGate))
                        {
                            Debug.Log("Receive IP_Port : " + ack.RemoteIP + " RoomUID : " + ack.roomUID);

                            XSingleton<JDRAppliaction>.S.PrepareBattle(ipPort[0], port, 7001, ack.roomUID, ack.RemoteLoginKey, ack.LoginKey);
                        }

                        if (ack.state == 1)
                        {
                            Info.StartBattle(PartyType.Lenus);
                        }
                    }
                    else
                    { }
                }
                break;
            case JEvtSys.EEventID.ePKLeave_S2C:
                {
                    break;
                }

            case JEvtSys.EEventID.ePKBattleEnd_S2C:
                {
                    var res = new PKBattleEnd_S2C();
                    res.Deserialize(buff);

                    // Result 3 shows a message box that stays open at sorting order 99 and
                    // returns. No money is added and no exit is scheduled.
                    if (res.result == 3)
                    {
                        var box = PageMgr.AddMsgBox();
                        box.SetTitle(STR.Get("UI0000"));
                        box.SetConfirm(STR.Get("UI24248"), "load_battle_timeout");
                        box.SetBtnNo(STR.Get("UI0018"), "load_battle_timeout");
                        box.auto_close = false;
                        box.GetComponent<Canvas>().sortingOrder = 99;
                        return;
                    }

                    if (null != PageWaiting.obj)
                    {
                        PageMgr.OperateWattingPage(false);
                    }

                    // Only result 1 is a win. Every other result that reaches here is shown as a
                    // loss.
                    bool bWin = (1 == res.result);

                    Info.jAccountInfo.InsertMoney(res.JMoneyInfos);    // 加钱

                    if (null != JDRPagePlay.obj)
                    {
                        // Runs after the title animation. It hides the play page info and opens
                        // the result popup with the whole reply.
                        System.Action evt_show_ended = () =>
                        {
                            if (null != JDRPagePlay.obj)
                            {
                                JDRPagePlay.obj.ShowAllInfo(false);
                            }

                            var res_result = (PageTeamLenusBattleResult)(PageMgr.Add("PopupTeamLenusBattleResult"));
                            res_result.isTest = false;
                            res_result.ShowResultPanel(res);
                        };

                        // With no title page, one is created carrying the callback. If a title
                        // page exists and has ended, the callback runs at once; otherwise it
                        // becomes the title's pending callback.
                        if (null == PageTitle.obj)
                        {
                            var title = (PageTitle)(PageMgr.Add("PopupTitle"));
                            title.ShowTitle(EDunType.eNone, bWin, false);
                            title.ShowEndCallBack = evt_show_ended;
                        }
                        else
                        {
                            if (PageTitle.obj.ShowEnded)
                            {
                                evt_show_ended();
                            }
                            else
                            {
                                PageTitle.obj.ShowEndCallBack = evt_show_ended;
                            }
                        }
                    }

                    // The delay is 0.2 s when no play page exists or the player quit manually, and
                    // 3 s otherwise. The gate is then cleared and the singleton exits.
                    CoroutineMgr.single.PerformAfterSeconds((null == JDRPagePlay.obj || JDRPagePlay.obj.quit_from_battle_manually) ? 0.2f : 3.0f, () =>
                    {
                        // 结束战斗
                        XSingleton<JDRAppliaction>.S.ChangeGate(null);
                        single.OnExit();
                    });
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Bytes received by the underlying client, or 0 when no client exists.
    /// </summary>
    public int Received
    {
        get
        {
            if (this.Client == null)
            {
                return 0;
            }
            else
            {
                return this.Client.ReceiveSize;
            }
        }
    }
}
