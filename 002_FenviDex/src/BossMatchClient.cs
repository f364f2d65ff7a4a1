/*
 * Drives the team boss dungeon session over the match server: it sends login, reconnect and battle
 * start requests and handles the server's replies. Each request builder serializes into TaskBuff()
 * and sends with SendTaskMessage, and ProcessInit flags those four request events to block the UI.
 * Dispatch decodes each incoming message by its flag. The battle start notice stores loginKey for
 * ReConnectLogin and hands the battle server host and port to the application. The battle end
 * notice either shows a timeout box or leaves the dungeon five seconds after the result.
 */
using System.Collections.Generic;
using System.Linq;
using JEvtSys;
using JDict;
using JDRModel;
using UnityEngine;
using XNet.Libs.Net;

public class BossMatchClient : JDRMatchClient
{
    private bool bMemberLogin;

    #region Singleton
    /// <summary>
    /// Created on the first read of single and then reused for every later read.
    /// </summary>
    private static BossMatchClient _single = null;

    public BossMatchClient()
    {
        ProcessInit();
    }

    public static BossMatchClient single
    {
        get
        {
            if (_single == null)
            {
                _single = new BossMatchClient();
            }
            return _single;
        }
    }
    #endregion


    /// <summary>
    /// Adds the four boss request events to the base class's UI-blocking set after the base setup
    /// has run.
    /// </summary>
    protected override void ProcessInit()
    {
        base.ProcessInit();

        AddNeedBlockUIEvent(EEventID.eBoss_Login_C2S);
        AddNeedBlockUIEvent(EEventID.eBoss_ReLogin_C2S);
        AddNeedBlockUIEvent(EEventID.eBoss_TyrantBattleStart_C2S);
        AddNeedBlockUIEvent(EEventID.eBoss_KinghtBattleStart_C2S);
    }

    protected override void Login()
    {
        List<int> listUnit = new List<int>();
        // Empty team slots hold 0 or less and are skipped, so a team of [12, 0, 7] sends two unit
        // entries, the ones looked up for 12 and 7.
        for (int i = 0; i < Info.jAccountInfo.RealyFightTeam.Count; ++i)
        {
            if (Info.jAccountInfo.RealyFightTeam[i] > 0)
                listUnit.Add((int)Info.GetUnitEntry(Info.jAccountInfo.RealyFightTeam[i]));
        }

        Boss_Login_C2S ack = new Boss_Login_C2S();
        ack.info.units = listUnit;
        ack.AuthCode = (short)Info.jAccountInfo.m_sAuthCode;
        ack.bossType = (int)Type;

        JEventBuff buff = TaskBuff();
        ack.Serialize(buff);

        SendTaskMessage(buff, EEventID.eBoss_Login_C2S);
    }

    public override void ReConnectLogin()
    {
  
        Boss_ReLogin_C2S ack = new Boss_ReLogin_C2S();
        ack.LoginKey = loginKey;

        JEventBuff buff = TaskBuff();
        ack.Serialize(buff);

        SendTaskMessage(buff, EEventID.eBoss_ReLogin_C2S);
    }

    public void TyrantStartBattle(int difficulty)
    {
        Tyrant_BattleStart_C2S ack = new Tyrant_BattleStart_C2S();
        JEventBuff buff = TaskBuff();
        List<long> userList = new List<long>();
        // Every member of the player's own troop is listed by account id.
        foreach (var memberInfo in Info.mySelfTroopInfo.list)
        {
            userList.Add(memberInfo.AccountId);
        }
        JDRDebug.LogWarning("================================================TyrantStartBattle  : " + difficulty);
        ack.users = userList;
        // The type values 18 here and 17 in TrialStartBattle are sent as given; apart from them,
        // the two methods differ only in the message class, the event id and the difficulty field.
        ack.type = 18;
        ack.LogicId = Info.mySelfTroopInfo.TroopId;
        ack.difficulty = difficulty;

        ack.Serialize(buff);
        SendTaskMessage(buff, EEventID.eBoss_TyrantBattleStart_C2S);
    }

    public void TrialStartBattle()
    {
        Kinght_BattleStart_C2S ack = new Kinght_BattleStart_C2S();
        JEventBuff buff = TaskBuff();
        List<long> userList = new List<long>();
        foreach (var memberInfo in Info.mySelfTroopInfo.list)
        {
            userList.Add(memberInfo.AccountId);
        }
        ack.users = userList;
        ack.type = 17;
        ack.LogicId = Info.mySelfTroopInfo.TroopId;
        ack.Serialize(buff);
        SendTaskMessage(buff, EEventID.eBoss_KinghtBattleStart_C2S);
    }

    public override void Dispatch(Message message)
    {
        // The raw message bytes are copied into a fresh buffer, which each case then deserializes
        // from.
        JEventBuff buff = new JEventBuff();
        buff.m_listBuff = message.Content.ToList();
        GameDebug.Log("-------------BossMatchClient----------" + (EEventID)message.Flag);
        switch ((EEventID)message.Flag)
        {
            case EEventID.eBoss_Login_S2C:
                {

                    Boss_Login_S2C ack = new Boss_Login_S2C();
                    ack.Deserialize(buff);
                    // Acts on the team dungeon page only if it is open. A member who joined
                    // through chat and is not the captain gets the waiting popup once, because the
                    // flag is cleared before the popup opens.
                    if (PageTeamDungeon.obj != null)
                    {
                        PageTeamDungeon.obj.RequestFight();
                    }
                    if (Info.bLoginFromChat && !Info.IsCaptain())
                    {
                        Info.bLoginFromChat = false;
                        PageFormATeamFightWaiting waiting = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
                        waiting.SetTeamDetailInfo(Info.mySelfTroopInfo, 0);
                    }

                }
                break;
            case EEventID.eBoss_TyrantInfo_S2C:
                // Tyrant and trial info are applied only when the team dungeon page exists;
                // otherwise the decoded data is dropped.
                TyrantInfo_S2C tyrantInfo = new TyrantInfo_S2C();
                tyrantInfo.Deserialize(buff);
                if (PageTeamDungeon.obj)
                {
                    PageTeamDungeon.obj.SetTyrantTeamInfo(tyrantInfo.TyrantGroupId, tyrantInfo.attacktimes, tyrantInfo.statelist);
                }
                break;
            case EEventID.eBoss_KinghtInfo_S2C:
                KinghtInfo_S2C kinghtInfo = new KinghtInfo_S2C();
                kinghtInfo.Deserialize(buff);
                if (PageTeamDungeon.obj)
                {
                    PageTeamDungeon.obj.SetTrialTeamInfo(kinghtInfo.attacktimes, kinghtInfo.pOrder, kinghtInfo.sOrder);
                }
                break;
            case EEventID.eBoss_TyrantBattleStart_S2C:
            // Battle start and relogin replies need no handling here; the battle itself begins on
            // eBoss_BattleStart_NOT.
            case EEventID.eBoss_KinghtBattleStart_S2C:
                {

                    break;
                }
            case EEventID.eBoss_ReLogin_S2C:
                {

                    break;
                }
            //收到BossFightRoom通知 自身进入战斗循环
            case EEventID.eBoss_BattleStart_NOT:
                {

                    Boss_BattleStart_NOT ack = new Boss_BattleStart_NOT();
                    ack.Deserialize(buff);

                    // RemoteInfo is read as host:port, so for "host:7000" strSplit[0] is "host"
                    // and the port parses to 7000. A missing colon or a non-numeric port logs an
                    // error and returns before loginKey is stored.
                    string[] strSplit = ack.RemoteInfo.Split(':');
                    if (strSplit == null || strSplit.Length < 2)
                    {
                        Debug.LogError("Invalid IP_Port : " + ack.RemoteInfo);
                        return;
                    }

                    int iPort = 0;
                    if (!int.TryParse(strSplit[1], out iPort))
                    {
                        Debug.LogError("Invalid IP_Port : " + ack.RemoteInfo);
                        return;
                    }
                    //保存导师供断线重入使用
                    loginKey = ack.LoginKey;

                    // The battle starts only when no play page is open and the current gate is not
                    // RoomNotifyGate, so a notice arriving while a battle is already shown does
                    // not start it again.
                    if (null == JDRPagePlay.obj && !(XSingleton<JDRAppliaction>.S.Current is RoomNotifyGate))
                    {
                        Info.NewNetBattle = true;
                        Debug.Log("Receive IP_Port : " + ack.RemoteInfo + " RoomUID : " + ack.FightRoomId + "ack.DunId: " + ack.DunId);
                        XSingleton<JDRAppliaction>.S.PrepareBattle(strSplit[0], iPort, ack.DunId, ack.FightRoomId, ack.SessionKey, ack.LoginKey);
                        // The party type follows the dungeon Type: eKinght maps to the trial
                        // battle, and any other type to the tyrant battle.
                        Info.StartBattle(Type == EDunType.eKinght ? PartyType.TeamTrialBattle : PartyType.TeamTyrantBattle, null);
                    }

                    break;
                }
            case EEventID.eBoss_BattleNode_NOT:
                {

                    Boss_BattleNode_NOT ack = new Boss_BattleNode_NOT();
                    ack.Deserialize(buff);
                    // The reward popup is filled after 0.05 seconds, but money and items are added
                    // to the account at once.
                    CoroutineMgr.single.PerformAfterSeconds(0.05f, () =>
                    {
                        RewardEffectUI.SetRewardInfo(ack.dropinfo, ack.moneyinfo);
                    });

                    Info.jAccountInfo.InsertMoney(ack.moneyinfo);
                    Info.jAccountInfo.InsertItem(ack.dropinfo);
                    break;
                }
            case EEventID.eBoss_BattleEnd_NOT:
                {

                    // Any waiting page is closed and the loading page's callback is cleared before
                    // the result is handled.
                    if (null != PageWaiting.obj)
                    {
                        PageMgr.OperateWattingPage(false);
                    }
                    if (PageLoading.obj)
                    {
                        PageLoading.obj.callback_func = null;
                    }
                    Boss_BattleEnd_NOT ack = new Boss_BattleEnd_NOT();
                    ack.Deserialize(buff);

                    // Only the eKinght and eKingChallenge types send the push message, each with
                    // its own tag.
                    if (Type == EDunType.eKinght)
                    {
                        PushMgr.SetTDMsg(ack.FightState, "eKinght");
                    }
                    if (Type == EDunType.eKingChallenge)
                    {
                        PushMgr.SetTDMsg(ack.FightState, "eKingChallenge");
                    }
                    // On timeout a message box is shown with sorting order 99 and no auto close,
                    // and the method returns, so the delayed exit below is never scheduled.
                    if (ack.FightState == (int)EFightState.eTimeOut)
                    {
                        PageMsgBox page = PageMgr.AddMsgBox();
                        page.SetTitle(STR.Get("UI0000"));
                        page.SetConfirm(STR.Get("UI24248"), "load_battle_timeout", true);

                        page.auto_close = false;
                        page.gameObject.GetComponent<Canvas>().sortingOrder = 99;
                        return;

                    }

                    // The result title appears only while the play page exists and no title popup
                    // is open already.
                    if (null != JDRPagePlay.obj && null == PageTitle.obj)
                    {
                        PageTitle title = (PageTitle)PageMgr.Add("PopupTitle");
                        title.ShowTitle(EDunType.eNone, ack.iswin, false);
                    }

                    // After five seconds the gate is cleared, OnExit runs and the gate scene
                    // loads, in that order.
                    CoroutineMgr.single.PerformAfterSeconds(5f, () =>
                    {
                        XSingleton<JDRAppliaction>.S.ChangeGate(null);
                        OnExit();
                        PageMgr.LoadScene(PageMgr.GateScene);
                    });
                    break;
                }
            default:
                break;
        }
    }

    //是否已经连接战斗验证服务器
    public bool IsConnect()
    {
        // All three checks must pass: a client object, a live connection and isEngaged.
        if (null == Client)
            return false;
        if (!Client.IsConnect)
            return false;
        if (!isEngaged)
            return false;

        return true;
    }

    //连接后当前报的大小
    public int Received
    {
        get
        {
            // Reports 0 while no client exists.
            if (null == Client)
                return 0;
            return Client.ReceiveSize;
        }
    }

}
