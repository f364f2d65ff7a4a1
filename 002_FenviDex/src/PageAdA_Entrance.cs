/*
 * Serves as the entry page that connects AdventureBossClient on start when it is not already
 * connected, then routes its two buttons. One opens the room list and sends a first list request
 * and a ping; the other opens PageAdA_Common in distribute mode. Routing needs a fight team that
 * exists and holds at least three members. Room entry by invitation waits in a coroutine until
 * other code flags the boss client's init as ready. A pending end-of-fight reward in Info is shown
 * one second after start and then cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UtilSys;

public class PageAdA_Entrance : Page
{
    public static PageAdA_Entrance obj;
    /// <summary>
    /// bossClient是否准备好了，对应EnterPageResp协议中初始化数据已经开始的那帧
    /// </summary>
    public bool isInvitedToAdaRoomBossClientInitReady = false;
    /// <summary>
    /// Raised only by SetTeamReady; _EnterNextPage polls it each frame.
    /// </summary>
    bool m_bTeamReady = false;

    Button[] m_btnFunc = new Button[2];


    #region 

    /// <summary>
    /// Clears the top break and registers cmd to run when this page loads, with no delay, before
    /// the page is added.
    /// </summary>
    public static void FinishEnterRoom(string cmd)
    {
        CommonFun.RemoveTopBreak();
        CommandMgr.sharedMgr().AddPageLoadCallBack("PageAdA_Entrance", cmd, 0.0f);
        PageMgr.Add("PageAdA_Entrance");
    }

    public override void ExcuteCommand(string cmd)
    {
        // "close_page" both pops the top page and exits the boss client; every other command goes
        // to Page's own handling.
        if (cmd.Equals("close_page"))
        {
            PageMgr.RemoveTop();
            AdventureBossClient.single.OnExit();
        }
        else
        {
            base.ExcuteCommand(cmd);
        }
    }


    public void TryEnterRoom(string nRoomUID)
    {
        // Reset before waiting so a ready flag left over from an earlier entry cannot let this
        // request go out early.
        isInvitedToAdaRoomBossClientInitReady = false;
        StartCoroutine(_TryEnterRoom(nRoomUID));       
    }

    IEnumerator _TryEnterRoom(string nRoomUID)
    {
        // Polls once per frame with no timeout, so the request is sent only after other code sets
        // the flag to true.
        while(isInvitedToAdaRoomBossClientInitReady==false)
        {
            yield return null;
        }
        AdventureBossClient.single.Request_AdventureRoomEnter_C2S(Info.jAccountInfo.m_strNick, nRoomUID); 
    }

    public override void OnLeaveTop()
    {
        ShutDownBossClient();
    }
    #endregion

    public void SetTeamReady()
    {
        // The waiting page is closed only when one exists.
        if (null != PageWaiting.obj) { PageMgr.OperateWattingPage(false); }
        m_bTeamReady = true;
    }

   


    #region Mono
    protected void ShutDownBossClient()
    {
        CoroutineMgr.single.ShutDownServer(FenviDex.JBossClient.Obj);
    }


   

    protected override void Start()
    {
        base.Start();

        Debug.Log("-------------PageAdA_Enterance  AdventureBossClient connect Start !!!!!");
        if (!AdventureBossClient.single.IsConnect())
        {

            Debug.Log("-------------PageAdA_Enterance  AdventureBossClient.single.Connect ");
            AdventureBossClient.single.Connect();
        }
        else
        {
            Debug.Log("-------------PageAdA_Enterance   AdventureBossClient.single.Login");
        }
        Debug.Log("-------------PageAdA_Enterance  AdventureBossClient connect End !!!!!");

        StartShowAdventureRooEndRetInfo();

    }


    void OnClickEnter(AdAShowType type)
    {
        // A null team only reports an error, while a team of fewer than three also opens
        // PopupUnitInfo so it can be changed.
        if (Info.jAccountInfo.RealyFightTeam == null)
        {
            PageMgr.AddSystemMessage("出战阵容错误！", string.Empty, string.Empty, string.Empty);
            return;
        }
        if (Info.jAccountInfo.RealyFightTeam.Count < 3)
        {
            PageMgr.AddSystemMessage("出战阵容不满足三人！", string.Empty, string.Empty, string.Empty);
            PageMgr.Add("PopupUnitInfo");
            return;
        }

        EnterNextPage(type);
    }

    IEnumerator _EnterNextPage(AdAShowType type)
    {
        while (m_bTeamReady == false)
        {
            yield return null;
        }

        EnterNextPage(type);
    }

    void EnterNextPage(AdAShowType type)
    {
        switch (type)
        {
            // The page is added first, then page index 0 is requested using PageAdA_RoomList's
            // static reward type and priority, which keep their values between visits.
            case AdAShowType.RoomList:
                PageMgr.Add("PageAdA_RoomList");
                AdventureBossClient.single.Request_AdventureRoomList_C2S(
                    (byte)Info.GetRoomRewardMoneyType(PageAdA_RoomList.m_eRewardType),
                    (byte)PageAdA_RoomList.m_ePriority,
                    0,
                    Info.StaticConfig.MaxAdARoomCountPerPage);
                // Measures the ping and reports it to the server, cast to int, from the callback.
                AdventureBossClient.single.GetPing(ping => AdventureBossClient.single.Request_AdventureRoomPing_C2S((int)ping));
                break;
            case AdAShowType.Distribute:
                // ShowType is static and is set before the page is added, so it already holds
                // Distribute when the page is created.
                PageAdA_Common.ShowType = AdAShowType.Distribute;
                var common = PageMgr.Add("PageAdA_Common") as PageAdA_Common;
                break;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21792"), "Dynamic_MainBg_Fight", null, true, true);

        // Button i is bound to AdAShowType cast from i, so buttons 0 and 1 map to the enum values
        // 0 and 1.
        for (int i = 0; i < m_btnFunc.Length; i++)
        {
            m_btnFunc[i] = this.transform.FindChild("obj_board/btn_fun_" + i + "/bt_img_role_0").GetComponent<Button>();
            AdAShowType type = (AdAShowType)i;  //在Lambda表达式中这样做，让每个Lambda使用自己的一个捕获副本。 
            m_btnFunc[i].onClick.AddListener(() => OnClickEnter(type));
        }

        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        obj = null;
    }

    private void OnEnable()
    {
        for (int i = 0; i < m_btnFunc.Length; i++)
        {
            m_btnFunc[i].enabled = true;
        }

        obj = this;
    }
    #endregion

    #region 发奖

    void StartShowAdventureRooEndRetInfo()
    {
        //服务端有数据
        if (Info.adventureRooEndRet == null)
        {
            return;
        }

        // Only FightState 1 shows the reward; any other value leaves Info.adventureRooEndRet in
        // place.
        bool bShow = (Info.adventureRooEndRet.FightState == 1);
        if (bShow == false)
        {
            return;
        }

        StartCoroutine(ShowAdventureRooEndRetInfoDelay());
    }

    public void ShowAdventureRooEndRetInfo()
    {
        // Needs adventureRooEndRet to be set; clearing it afterwards means a later start finds
        // null and shows nothing again.
        RewardEffectUI.SetRewardInfo(Info.adventureRooEndRet.dropReward, Info.adventureRooEndRet.rewardOtherMoney, -1);
        Info.adventureRooEndRet = null;
    }

    IEnumerator ShowAdventureRooEndRetInfoDelay()
    {
        yield return new WaitForSeconds(1f);

        ShowAdventureRooEndRetInfo();

        yield return null;
    }
    #endregion


}
