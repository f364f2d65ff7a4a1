/*
 * Client for the Lenus PVP match flow. It logs in with account, server and team, or asks for the
 * match state on reconnect, and handles match and finish replies in Dispatch. A match reply stores
 * the opponent info and new login key and prepares the battle connection. A finish reply updates
 * the player's rank info, shows the title and reward popups, and submits the score. After a delay
 * it clears the gate and exits the singleton. Rank fields are read for display before they are
 * overwritten, so the order of the finish steps matters.
 */
using System.Linq;
using UnityEngine;
using Proto;
using XNet.Libs.Net;
using JDict;
using JClass;
using UtilSys;

public class PVPMatchClient : JDRMatchClient
{
    private static PVPMatchClient _single = null;
    public static PVPMatchClient single
    {
        get
        {
            if (_single == null)
            {
                _single = new PVPMatchClient();
            }

            return _single;
        }
    }
    /// <summary>
    /// Sets Type to Lenus, then ProcessInit registers the state request as UI-blocking.
    /// </summary>
    public PVPMatchClient()
    {
        Type = EDunType.Lenus;
        ProcessInit();
    }

    protected override void ProcessInit()
    {
        base.ProcessInit();

        AddNeedBlockUIEvent(JEvtSys.EEventID.eP2P_PVP_Request_State);
    }

    protected override void Login()
    {
        var req = new LJPVPLogin_C2S();
        req.AccountId = Info.jAccountInfo.m_nAccountUID;
        req.ServerId = Info._nSelectServerID;
        // Each team entry's unit ID passes through short before being widened to long for
        // UnitUIds.
        req.UnitUIds = Info.jAccountInfo.RealyFightTeam.Select(t => (long)(short)Info.GetUnitInfo(t, false).m_sUnitID).ToList();
        req.AuthCode = (short)Info.jAccountInfo.m_sAuthCode;
        req.LoginKey = loginKey;

        JEvtSys.JEventBuff buff = TaskBuff();
        req.Serialize(buff);
        SendTaskMessage(buff, JEvtSys.EEventID.eP2P_PVPMatchStart_REQ);
    }

    public override void ReConnectLogin()
    {
       // On reconnect it asks for the match state with the account UID and stored loginKey instead
       // of logging in again.
       var req = new LJPVPRequestState_C2S();
       req.AccountId = Info.jAccountInfo.m_nAccountUID;
       req.LoginKey = loginKey;

       JEvtSys.JEventBuff buff = TaskBuff();
       req.Serialize(buff);
       SendTaskMessage(buff, JEvtSys.EEventID.eP2P_PVP_Request_State);
    }

	public override void Dispatch(XNet.Libs.Net.Message message)
	{
        JEvtSys.JEventBuff buff = new JEvtSys.JEventBuff();
        buff.m_listBuff = message.Content.ToList();

		switch ((JEvtSys.EEventID)message.Flag) 
		{
            case JEvtSys.EEventID.eP2P_PVPMatchStart_ACK:
                {
                    var ack = new LJPVPMatchResult_S2C();
                    ack.Deserialize(buff);

                    // The opponent info is replaced as a whole. The finish case later reads its
                    // unit ID, nick, level and streak for the reward popup.
                    Info.lenusMachingInfo = ack.oppoUserInfo;

                    if (Info.lenusMachingInfo.m_byLeague == 0)
                    {
                        Info.lenusMachingInfo.m_byLeague = ConfigMgrHelper.GetLeagueIDByPoint(Info.lenusMachingInfo.m_nScore);
                    }

                    // A RemoteIP with no colon or a non-numeric port is logged, and the reply is
                    // dropped before loginKey changes.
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

                    loginKey = ack.LoginKey;
                    
                    // State 0 only marks the matching page complete, and only if that page is
                    // open.
                    if(ack.state == 0)
                    {
                        if (null != PageLenusMatching.obj)
                        {
                            PageLenusMatching.obj.complete_matching = true;
                        }
                    }
                    // PrepareBattle runs only when no play page exists and the current gate is not
                    // already a RoomNotifyGate. State 1 also starts the battle at once.
                    if (null == JDRPagePlay.obj)
                    {
                        if (!(XSingleton<JDRAppliaction>.S.Current is RoomNotifyGate))
                        {
                            Debug.Log("Receive IP_Port : " + ack.RemoteIP + " RoomUID : " + ack.roomUID);

                            XSingleton<JDRAppliaction>.S.PrepareBattle(ipPort[0], port, 7000, ack.roomUID, ack.RemoteLoginKey, ack.LoginKey);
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

            case JEvtSys.EEventID.eP2P_PVPFinish_ACK:
                {

                    // The waiting page closes and the loading callback is cleared before parsing,
                    // so both happen even for state 3.
                    if (null != PageWaiting.obj)
                    {
                        PageMgr.OperateWattingPage(false);
                    }
                    if(PageLoading.obj)
                    {
                        PageLoading.obj.callback_func = null;
                    }

                    var ack = new LJPVPFinish_S2C();
                    ack.Deserialize(buff);

                    PushMgr.SetTDMsg(ack.state, "PVP");

                    // State 3 shows a persistent message box at sorting order 99 and returns. Rank
                    // info, score submission and the delayed exit are left untouched.
                    if (ack.state == 3)
                    {
                        var box = PageMgr.AddMsgBox();
                        box.SetTitle(STR.Get("UI0000"));
                        box.SetConfirm(STR.Get("UI24248"), "load_battle_timeout", true);
                        box.auto_close = false;
                        box.GetComponent<Canvas>().sortingOrder = 99;
                        return;
                    }

                    int bonus_score = 0;
                    bool bWin = ack.state == 1 ? true : false;
                    if (bWin)
                    {
                        // The streak is read before it changes below. For example, a streak of 7
                        // gives min(7, 5) = 5, and a loss gives 0.
                        bonus_score = Mathf.Min((int)Info.lenusMyRankInfo.m_byStreakWin, 5);
                    }
                    else
                    {
                        bonus_score = 0;
                    }

                    // nScore is the new total, so the shown change is its difference from the previous score.
                    int add_score = ack.nScore - (int)Info.lenusMyRankInfo.m_nScore;

                    GameDebug.Log("[PVP] <color='#00ff00'>Finish Recv..</color> " + (bWin ? "Win" : "Lose") + " ack.OtherAddScore : " + ack.OtherAddScore);

                    // These writes must follow the add_score and bonus reads above. A win
                    // increments the streak, and any loss resets it to 0.
                    Info.lenusMyRankInfo.m_byLeague = ack.byLeague;
                    Info.lenusMyRankInfo.m_nScore = ack.nScore;
                    if (bWin)
                        Info.lenusMyRankInfo.m_byStreakWin++;
                    else
                        Info.lenusMyRankInfo.m_byStreakWin = 0;

                    if (null != JDRPagePlay.obj)
                    {
                        // Runs once the title animation has ended. It uses add_score, bonus_score,
                        // bWin and ack captured from above.
                        System.Action evt_show_ended = () =>
                        {
                            var pvpDetail = (PageBattleTitleNew)(PageMgr.Add("PopupBattleTitleNew"));

                            JClass.JUnitInfo unitInfo = new JClass.JUnitInfo();
                            // A fresh unit info carrying only the opponent's unit ID, passed to
                            // the popup.
                            unitInfo.m_sUnitID = (UtilSys.JShort)Info.lenusMachingInfo.m_UnitId;

                            // The opponent's change is OtherAddScore negated on a win and kept on
                            // a loss. The opponent's streak bonus, capped at 5, shows only when
                            // the player lost.
                            pvpDetail.SetLenusRewardEx(
                                    bWin,
                                    Info.GetCurrentLeaderInfo(),
                                    add_score,
                                    bonus_score,
                                    Info.jAccountInfo.m_strNick,
                                    unitInfo,
                                    (bWin ? -1 : 1) * ack.OtherAddScore,
                                    bWin ? 0 :Mathf.Min((int)Info.lenusMachingInfo.m_byStreakWin, 5),
                                    Info.lenusMachingInfo.m_strNick,
                                    Info.lenusMachingInfo.m_sAccountLv,
                                    ack.jMoneyInfos
                                    );
                            // 检查是否升级
                            bool bLevelUp = false;
                            // Looks at rewards of type 60. It compares the level from the current
                            // exp with the level from GetCalcMaxAmount applied to the reward
                            // value, and stops at the first rise.
                            for (int i = 0; (i < ack.jMoneyInfos.Count) && (!bLevelUp); i++)
                            {
                                if (ack.jMoneyInfos[i].m_byRewardType == 60)
                                {
                                    int calcExp = Info.jAccountInfo.GetCalcMaxAmount(EMoneyType.eExp,
                                                                                                ack.jMoneyInfos[i].m_nRewardValue);
                                    int oldLv = ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp);
                                    int newLv = ConfigMgrHelper.GetAccountLv(calcExp);
                                    if (oldLv < newLv)
                                    {
                                        bLevelUp = true;
                                        break;
                                    }
                                }
                            }

                            // Only sets a flag for the level-up page; nothing is shown here.
                            if (bLevelUp)
                            {
                                PageLevelUp.showLevelUpPage = true;
                            }
                        };

                        // With no title page, one is created with the callback. If one exists and
                        // has ended, the callback runs now; otherwise it becomes the pending
                        // callback.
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
                    else
                    {
                    }

                    // The new total is submitted whether or not a play page exists.
                    Info.SubmitScoreLeaderBoard(ack.nScore);

                    // The delay is 0.2 s with no play page or after a manual quit, and 3 s
                    // otherwise. The gate is then cleared and the singleton exits.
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
