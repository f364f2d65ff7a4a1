/*
 * Runs the guild-war lobby page. On Start it sends a login request for the selected server.
 * SetInfo then takes the login data: the own and enemy guild results, the war state, the remaining
 * time, the player's role and the join flag. It redraws the record list, the match panel and the
 * role icon from that data. Update polls RemainTime every frame during the prepare and finish
 * states and moves the state on when a countdown reaches zero. RefreshState turns each state into
 * visible buttons, labels and popups. Two tabs share one scroll area: records for the contribute
 * tab, and role elements for the position tab, which RefreshPositionList lays out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using ContainerSys;
using FastBuf;
using JClass;

public class PageGuildWar : PageMgr
{
    #region enum
    /// <summary>
    /// Values match the int that ChangeTab receives, so 0 is the contribute tab and 1 is the
    /// position tab.
    /// </summary>
    enum EGuildWarTabType
    {
        eContribute = 0,
        ePosition = 1,
    };
    #endregion // enum 

    /// <summary>
    /// ExcuteCommand sets this to true while handling "back", before it shuts down the guild
    /// connection.
    /// </summary>
    public static bool call_back_scene = false;

    /// <summary>
    /// OnEnable sets this handle to the enabled page, and OnDestroy clears it only if it still
    /// points at this instance. The buff popups use it to check war state and join status.
    /// </summary>
    public static PageGuildWar obj;

    public Image imgJob;
    /// <summary>
    /// Index 0 shows the own guild's mark and index 1 the enemy's; RefreshMatchInfo picks each mark
    /// from the config for that guild's level.
    /// </summary>
    public Image[] imgGuildMark = new Image[2];
    public GameObject objBtnBuffInfo;
    public GameObject objBtnMatch;
    public GameObject objBtnMatchCancel;
    public GameObject objBtnSetParty;
    public GameObject objCount;
    public GameObject objCountBack;
    public GameObject objEmptyEnemy;
    public GameObject objEmptyListDesc;
    public GameObject objEnemyIcon;
    /// <summary>
    /// RefreshState shows these only while the state is eMatching.
    /// </summary>
    public GameObject[] objFindEnemy;
    public GameObject objTabPosition;
    /// <summary>
    /// RefreshRemainTime sizes its width from remaining time divided by startTime.
    /// </summary>
    public RectTransform rtRemainTimeGauge;
    /// <summary>
    /// Content of the shared scroll view. Both list builders destroy its children and then set its
    /// height to fit the new elements.
    /// </summary>
    public RectTransform rtScrollRect;
    public ScrollRect scrollRect;
    public DynamicSlot[] slotParty = new DynamicSlot[3];
    public Text textCount;
    public Text textEmptyEnemy;
    public Text textJob;
    public Text textRamainTime;
    public Text textState;
    /// <summary>
    /// Slot 0 holds the enemy name, 1 the win/draw/loss line and 2 the m_sDBIdx text. In the finish
    /// state, RefreshRemainTime overwrites slot 1 with the cooldown text.
    /// </summary>
    public Text[] textEnemyInfo = new Text[3];
    public Text[] textGuildInfo = new Text[3];    

    // privates
    private bool bJoinWar = false;
    /// <summary>
    /// Latched to true once the prepare countdown drops below 600 seconds or the match info is
    /// shown in eWar. After that, CheckJustBeforeStart blocks buff donations and RefreshState grays
    /// the buff and party buttons.
    /// </summary>
    private bool bJustBeforeStart = false;
    /// <summary>
    /// Copied from Info.myGuild.isMaster in SetInfo. It gates the match buttons, the position tab,
    /// job-icon updates in ChangePosition and the finish-state countdown.
    /// </summary>
    private bool bMaster = false;
    private JDict.EGWarstate eCurState = JDict.EGWarstate.eNone;
    private EGuildWarTabType eCurTab = EGuildWarTabType.eContribute;
    private string enemyGuildName = string.Empty;
    private List<JGWarRecord> listRecord = new List<JGWarRecord>();
    /// <summary>
    /// Position elements currently in the scroll area. ClearList empties it, and ChangePosition and
    /// FindCommander search it.
    /// </summary>
    private List<GuildWarPositionElt> listWarPosition = new List<GuildWarPositionElt>();
    private JGWarResultInfo jEnemyInfo = null;
    private JGWarResultInfo jOwnerInfo = null;    
    /// <summary>
    /// Full length in seconds of the current countdown, used as the gauge denominator. SetInfo
    /// derives it from cooldown hours or from start minutes.
    /// </summary>
    private int startTime = 0;
    
    // base-functions

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
        {
            obj = null;
        }
    }

    protected override void Start()
    {
        base.Start();

        MusicContainer.single.Play("thesorcerer");

        // The page stays unfilled until SetInfo supplies the war data.
        FenviDex.JGuildClient.Obj.GWarLogin_REQ(Info._nSelectServerID);     // [길드] 공성전 접속
    }

    protected override void Update()
    {
        base.Update();

        // A negative remain means no timer is set, so nothing is drawn. When remain reaches 0 the
        // state switches to eWar, and the next frame no longer enters this branch.
        if (eCurState == JDict.EGWarstate.ePrepareWar)
        {
            int remain = RemainTime.Get(RemainTime.EType.eGuildWarRemainTime);
            if (remain < 0)
            {
                return;
            }
            if (remain == 0)
            {
                RefreshState(JDict.EGWarstate.eWar);
            }
            RefreshRemainTime(remain);
        }
        else if (eCurState == JDict.EGWarstate.eFinishWar)
        {
            int remain = RemainTime.Get(RemainTime.EType.eGuildWarFinishRemainTime);
            if (remain < 0)
            {
                return;
            }
            // Only the master sees the post-war cooldown run down. When it reaches zero the state
            // returns to eNone, which shows the match button again.
            if (!bMaster)
            {
                return;
            }
            if (remain == 0)
            {
                RefreshState(JDict.EGWarstate.eNone);
            }
            RefreshRemainTime(remain);
        }
    }

    void OnEnable()
    {
        // Overwrites the handle without checking it, unlike PageGuildWarBuff, which only claims a
        // free handle.
        obj = this;
    }

    // privates
    private void _refresh_job(byte byJob)
    {
        if(byJob == 0)                                // 0(없음) 값이 들어온다면 1을 출력하자.
        {
            byJob = 1;
        }

        // Values outside the three roles leave the label and icon unchanged.
        switch((JDict.EGWarJob)byJob)
        {
            case JDict.EGWarJob.eCommander:
                textJob.text = STR.Get("UI0745");
                TexContainer.single.SetSprite("IconMiniGrow", imgJob);
                break;
            case JDict.EGWarJob.eSoldier:
                textJob.text = STR.Get("UI0747");
                TexContainer.single.SetSprite("IconMiniNormal", imgJob);
                break;
            case JDict.EGWarJob.eScout:
                textJob.text = STR.Get("UI0746");
                TexContainer.single.SetSprite("IconMiniScout", imgJob);
                break;
        }
    }
    private void ClearList()
    {
        listWarPosition.Clear();
        // Destroy only takes effect at the end of the frame, so childCount and the child indices
        // stay stable during this loop.
        for (int i = 0; i < rtScrollRect.childCount; ++i)
        {
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
    }

    private void RefreshMatchInfo()
    {
        // If no config exists for a level, that guild's mark keeps its previous sprite.
        GuildLv_config guildInfoConfig = ConfigMgrHelper.GetGuildInfoByLv(jOwnerInfo.m_byGuildLv);
        if (null != guildInfoConfig)
            TexContainer.single.SetSprite(guildInfoConfig.GuildMark, imgGuildMark[0]);

        guildInfoConfig = ConfigMgrHelper.GetGuildInfoByLv(jEnemyInfo.m_byGuildLv);
        if (null != guildInfoConfig)
            TexContainer.single.SetSprite(guildInfoConfig.GuildMark, imgGuildMark[1]);

        enemyGuildName = jEnemyInfo.m_strGuildName;
        textGuildInfo[0].text = jOwnerInfo.m_strGuildName;       
        textEnemyInfo[0].text = enemyGuildName;

        string strValue = STR.Get("UI0736", jOwnerInfo.m_sWin.ToString()) + " ";
        strValue += STR.Get("UI0737", jOwnerInfo.m_sDraw.ToString()) + " ";
        strValue += STR.Get("UI0738", jOwnerInfo.m_sLose.ToString());
        textGuildInfo[1].text = strValue;

        strValue = STR.Get("UI0736", jEnemyInfo.m_sWin.ToString()) + " ";
        strValue += STR.Get("UI0737", jEnemyInfo.m_sDraw.ToString()) + " ";
        strValue += STR.Get("UI0738", jEnemyInfo.m_sLose.ToString());
        textEnemyInfo[1].text = strValue;

        textGuildInfo[2].text = STR.Get("UI1112", jOwnerInfo.m_sDBIdx.ToString());
        textEnemyInfo[2].text = STR.Get("UI1112", jEnemyInfo.m_sDBIdx.ToString());

        RefreshPartyInfo();

        // The gauge gets the countdown that matches the state; every other state gets 0. eWar also
        // latches bJustBeforeStart, so buff donations are blocked once the war has begun.
        if (eCurState == JDict.EGWarstate.ePrepareWar)
            RefreshRemainTime(RemainTime.Get(RemainTime.EType.eGuildWarRemainTime));

        else if (eCurState == JDict.EGWarstate.eFinishWar)
            RefreshRemainTime(RemainTime.Get(RemainTime.EType.eGuildWarFinishRemainTime));
        else
        {
            if (eCurState == JDict.EGWarstate.eWar && !bJustBeforeStart)
                bJustBeforeStart = true;
            RefreshRemainTime(0);
        }

        // Re-applies the current state so visibility matches the fresh data. In eWar this can also
        // raise a popup or the countdown.
        RefreshState(eCurState);
    }
    private void RefreshRecordList()
    {
        ClearList();

        // The empty-list hint shows only when there are no records.
        objEmptyListDesc.SetActive(listRecord.Count <= 0);

        // Each element is anchored top-centre at y = -100 - i*(height+5). With a height of 60,
        // elements sit at -100, -165 and -230. fWholeSize ends at -230-100 = -330, so the content
        // height becomes 330. With no records it stays 0.
        float fStartY = 100f;
        float fWholeSize = 0f;
        for (int i = 0; i < listRecord.Count; ++i)
        {
            GameObject objElt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildWarContributeElt"));
            objElt.name = "Elt" + i.ToString();

            GuildWarContributeElt winner = objElt.GetComponent<GuildWarContributeElt>();
            winner.SetInfo(listRecord[i]);

            RectTransform rtElt = (RectTransform)objElt.transform;
            rtElt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(rtElt);
            float offsetX = 10f;
            float offsetY = -fStartY - i * (rtElt.rect.height + 5f);
            rtElt.anchorMin = new Vector2(0.5f, 1.0f);
            rtElt.anchorMax = new Vector2(0.5f, 1.0f);
            rtElt.anchoredPosition = new Vector2(offsetX, offsetY);

            fWholeSize = rtElt.anchoredPosition.y - fStartY;
        }

        // The offset is negated because the elements run downward. Scrolling resets to the top.
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fWholeSize);
        scrollRect.verticalNormalizedPosition = 1f;
    }
    private void RefreshRemainTime(int remain)
    {
        string strText = Info.TimeToString(remain, 3, false);
        strText += " " + STR.Get("UI0176");
        float fRemainTimeGagueSize = 0f;

        if (eCurState == JDict.EGWarstate.eFinishWar)
        {
            // Under 60 seconds the time text is replaced by the UI0175 string with argument "1".
            if (remain < 60)
                strText = STR.Get("UI0175", "1");

            // Update calls this every frame, so the text is only assigned when it differs.
            if (textEnemyInfo[1].text != strText)
                textEnemyInfo[1].text = strText;
        }

        if (eCurState == JDict.EGWarstate.ePrepareWar)
        {
            // 600 seconds before the start, the page latches bJustBeforeStart.
            if (remain < 600)
            {
                if (!bJustBeforeStart)
                    bJustBeforeStart = true;

                if (remain < 60)
                    strText = STR.Get("UI0175", "1");
            }

            if (textRamainTime.text != strText)
                textRamainTime.text = strText;
        }

        float fWholeSize = 0f;
        if (eCurState == JDict.EGWarstate.eFinishWar || eCurState == JDict.EGWarstate.ePrepareWar)
        {
            // The ratio is clamped to 1, so a remain larger than startTime fills the gauge. For
            // example, remain 1800 with startTime 3600 gives 0.5. Other states leave the ratio at
            // 0.
            fWholeSize = Mathf.Min((float)remain / (float)startTime, 1f);
        }
        // Width is ratio times parent width minus twice the gauge's x offset, which leaves equal
        // margins. For example, parent 400, x 5 and ratio 0.5 give 200-10 = 190.
        fRemainTimeGagueSize = (fWholeSize * ((RectTransform)rtRemainTimeGauge.parent).rect.width) - (rtRemainTimeGauge.anchoredPosition.x * 2f);
        rtRemainTimeGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fRemainTimeGagueSize);
    }
    private void ShowCountDown()
    {
        CountDown countDown = (CountDown)PageMgr.Add("CountDown");
        countDown.SetCount(3);
    }

    public void CallHelpPopup()
    {
        PageMgr.AddHelp(EHelpType.eGuildWar);
    }
    /// <summary>
    /// Removes the top page first. The element whose UID matches gets the new role. If
    /// nFindCommanderUID is not -1, that element is set back to soldier, so the previous commander
    /// loses the role. The job icon here changes only for a master.
    /// </summary>
    public void ChangePosition(long nAccountUID, byte byPosition, int nFindCommanderUID)
    {
        PageMgr.RemoveTop();

        if (bMaster)
            _refresh_job(byPosition);

        for (int i = 0; i < listWarPosition.Count; ++i)
        {
            if (listWarPosition[i].GetUID() == nAccountUID)
                listWarPosition[i].RefreshPosition((JDict.EGWarJob)byPosition);
            if (nFindCommanderUID != -1 && listWarPosition[i].GetUID() == nFindCommanderUID)
                listWarPosition[i].RefreshPosition(JDict.EGWarJob.eSoldier);
        }
    }
    public void ChangeTab(int nType)
    {
        EGuildWarTabType type = (EGuildWarTabType)nType;
        // A repeated click on the current tab does nothing.
        if (eCurTab == type)
        {
            // 중복 클릭
            return;
        }

        eCurTab = type;
        switch (eCurTab)
        {
        case EGuildWarTabType.eContribute:
            // The contribute tab redraws from the cached records without asking the server.
            RefreshRecordList();
            break;
        case EGuildWarTabType.ePosition:
            FenviDex.JNetClient.Obj.GWarJobList_REQ();
            break;
        }
    }
    /// <summary>
    /// Shows the system message and returns true once the latch is set; callers such as
    /// PageGuildWarBuff stop when it returns true.
    /// </summary>
    public bool CheckJustBeforeStart()
    {
        if (bJustBeforeStart)
            PageMgr.AddSystemMessage("UI0764", string.Empty, string.Empty, string.Empty);
        return bJustBeforeStart;
    }
    public override void ExcuteCommand(string cmd)
    {
        if (cmd == "back")
        {
            // Sets the flag and shuts down the guild connection, then lets the base class handle
            // the command.
            call_back_scene = true;

            if (FenviDex.JGuildClient.Obj != null)
                FenviDex.JGuildClient.Obj.Shutdown("Client Shutown Connect");
        }

        base.ExcuteCommand(cmd);
    }
    /// <summary>
    /// Writes the UID of the first commander found through the ref argument and returns its nick.
    /// If there is no commander, it returns an empty string and leaves nAccountUID untouched.
    /// </summary>
    public string FindCommander(ref long nAccountUID)
    {
        string strName = string.Empty;
        for (int i = 0; i < listWarPosition.Count; ++i)
        {
            if (!listWarPosition[i].IsCommander())
                continue;

            strName = listWarPosition[i].GetNick();
            nAccountUID = listWarPosition[i].GetUID();
            break;
        }
        return strName;
    }
    public void FindMatch(bool bFind)
    {
        // true opens the match-request popup. false asks for confirmation, where Yes runs
        // "guild_war_match_cancel" and No carries no command.
        if (bFind)
            PageMgr.Add("PopupRequestGuildWarMatch");

        else
        {
            PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
            pageMsgBox.SetTitle("UI0116");
            pageMsgBox.SetText("UI0801");
            pageMsgBox.SetBtnYes(STR.Get("UI0004"), "guild_war_match_cancel");
            pageMsgBox.SetBtnNo(STR.Get("UI0005"), null);
        }
    }
    public JDict.EGWarstate GetCurState()
    {
        return eCurState;
    }
    public int GetOwnerGuildUID()
    {
        // Returns -1 until SetInfo has stored the owner info.
        if (jOwnerInfo == null)
            return -1;

        return jOwnerInfo.m_nGuildUID;
    }
    public void GuildWarStart()
    {
        // Closes any open waiting page, then opens a fresh one whose timeout runs ">Guild", and
        // then sends the battle-join request.
        if (null != PageWaiting.obj)
            PageMgr.OperateWattingPage(false);

        PageWaiting pageWaiting = PageMgr.OperateWattingPage(true);
        pageWaiting.timeout_cmd = ">Guild";
        FenviDex.JGuildClient.Obj.GWarBattleJoin_REQ();
    }
    public bool IsJoinState()
    {
        return bJoinWar;
    }
    public void OpenPageSetParty()
    {
        Info.OpenPageSetParty(PartyType.GuildWar);   // 아무메세지 필요없이 편성페이지로 Pushing
    }
    public void RefreshPartyInfo()
    {
        // Without team info it logs and leaves the slots as they were.
        if (Info.guildwarTeamInfo == null)
        {
            GameDebug.LogError("'Info.lenusTeamInfo' is null!");
            return;
        }

        slotParty[0].SetUnitUID(Info.guildwarTeamInfo.m_nUnitUID1);
        slotParty[1].SetUnitUID(Info.guildwarTeamInfo.m_nUnitUID2);
        slotParty[2].SetUnitUID(Info.guildwarTeamInfo.m_nUnitUID3);                
        for (int i = 0; i < slotParty.Length; ++i)
        {
            // Slot buttons are disabled, so the party is shown read-only here.
            slotParty[i].SetBtnEnable(false);
        }
    }
    /// <summary>
    /// Uses the same layout as the record list but starts at 80. Each element is kept in
    /// listWarPosition so ChangePosition and FindCommander can find it. With a height of 50,
    /// elements sit at -80, -135 and -190.
    /// </summary>
    public void RefreshPositionList(List<JGWarJobInfo> listInfo)
    {
        ClearList();

        objEmptyListDesc.SetActive(false);

        float fStartY = 80f;
        float fWholeSize = 0.0f;
        for (int i = 0; i < listInfo.Count; ++i)
        {   
            GameObject objElt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildWarPositionElt"));
            objElt.name = "Elt" + i.ToString();

            GuildWarPositionElt element = objElt.GetComponent<GuildWarPositionElt>();
            element.SetInfo(listInfo[i]);
            listWarPosition.Add(element);

            RectTransform rtElt = (RectTransform)objElt.transform;
            rtElt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(rtElt);
            float offsetX = 10f;
            float offsetY = -fStartY - i * (rtElt.rect.height + 5f);            
            rtElt.anchorMin = new Vector2(0.5f, 1.0f);
            rtElt.anchorMax = new Vector2(0.5f, 1.0f);
            rtElt.anchoredPosition = new Vector2(offsetX, offsetY);

            fWholeSize = rtElt.anchoredPosition.y - fStartY;
        }

        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fWholeSize);
        scrollRect.verticalNormalizedPosition = 1f;
    }
    /// <summary>
    /// eCurState is set first, so the early return below still changes the state.
    /// </summary>
    public void RefreshState(JDict.EGWarstate state)
    {
        eCurState = state;
        string strState = string.Empty;
        switch (state)
        {
            case JDict.EGWarstate.eNone:
            case JDict.EGWarstate.eFinishWar:
                strState = "UI0741";
                break;
            case JDict.EGWarstate.eMatching:
                strState = "UI0742";
                break;
            case JDict.EGWarstate.ePrepareWar:
                strState = "UI1118";
                break;            
            case JDict.EGWarstate.eWar:
                // If the party has an empty slot, a message box runs ">Guild" and the method
                // returns before any label or button below is updated. Otherwise the 3-second
                // countdown starts.
                if (bJoinWar)
                {
                    Info.partyList.SetCurPartyType(PartyType.GuildWar);
                    if (Info.partyList.existEmptySlot)
                    {
                        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
                        pageMsgBox.SetTitle("UI0116");
                        pageMsgBox.SetText("UI1103");
                        pageMsgBox.SetBtnYes("UI0003", ">Guild");
                        return;
                    }
                    ShowCountDown();
                }
                else
                {
                    // Not joined: a message box runs ">Guild", and the visibility updates still
                    // follow.
                    PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
                    pageMsgBox.SetTitle("UI0116");
                    pageMsgBox.SetText("UI1091");
                    pageMsgBox.SetBtnYes("UI0003", ">Guild");
                }
                
                break;
        }

        textState.text = STR.Get(strState);
        // During the finish state a master sees the UI0765 text instead of UI0743.
        textEmptyEnemy.text = eCurState == JDict.EGWarstate.eFinishWar && bMaster ? STR.Get("UI0765") : STR.Get("UI0743");

        objEnemyIcon.SetActive(state == JDict.EGWarstate.ePrepareWar || state == JDict.EGWarstate.eWar);
        objEmptyEnemy.SetActive(state == JDict.EGWarstate.eFinishWar || state == JDict.EGWarstate.eNone );
        objBtnMatchCancel.SetActive(bMaster && state == JDict.EGWarstate.eMatching);
        objBtnMatch.SetActive(bMaster && state == JDict.EGWarstate.eNone );
        objTabPosition.SetActive(bMaster);
        for (int i = 0; i < objFindEnemy.Length; ++i)
        {
            objFindEnemy[i].SetActive(state == JDict.EGWarstate.eMatching);
        }

        textEmptyEnemy.gameObject.SetActive(objEmptyEnemy.activeSelf && !(state == JDict.EGWarstate.ePrepareWar));
        textRamainTime.gameObject.SetActive(state == JDict.EGWarstate.ePrepareWar);

        // Once latched, the buff and party buttons are grayed on every refresh.
        if (bJustBeforeStart)
        {
            Info.ChangeGray(objBtnBuffInfo.transform);
            Info.ChangeGray(objBtnSetParty.transform);
        }
    }
    /// <summary>
    /// The order matters: bMaster and eCurState must be set before RefreshMatchInfo reads them.
    /// jOwnerInfo and jEnemyInfo must be non-null, because RefreshMatchInfo reads their fields
    /// directly.
    /// </summary>
    public void SetInfo(List<JGWarRecord> listGWarRecord, JGWarResultInfo jMyGWarResult, JGWarResultInfo jOtherGWarResult,
        JDict.EGWarstate byGWarState, int nGWarStartTime, int nGWarRemainTime, byte byJob, bool bJoin)
    {
        if (PageLoading.obj != null)
            PageLoading.obj.CompleteLoading();

        bMaster = Info.myGuild.isMaster;
        bJoinWar = bJoin;
        eCurState = byGWarState;

        // For the finish state, the cooldown is in hours: 2 hours gives 7200 seconds. Otherwise
        // the start time is in minutes: 30 gives 1800 seconds.
        if (byGWarState == JDict.EGWarstate.eFinishWar)
            startTime = (int)ConfigMgrHelper.GetOldStaticConfig("GuildWarCooltimeHour") * 60 * 60;

        else
            startTime = nGWarStartTime * 60;

        // The remain value goes to the timer matching the state that Update polls. The prepare
        // value is also handed to TopBar.
        if (byGWarState == JDict.EGWarstate.ePrepareWar)
        {
            RemainTime.Set(RemainTime.EType.eGuildWarRemainTime, nGWarRemainTime);
            TopBar.prev_guild_war_remain_time = nGWarRemainTime;
        }

        else if(byGWarState == JDict.EGWarstate.eFinishWar)            
            RemainTime.Set(RemainTime.EType.eGuildWarFinishRemainTime, nGWarRemainTime);
        
        jOwnerInfo = jMyGWarResult;
        jEnemyInfo = jOtherGWarResult;
        listRecord = listGWarRecord;  
        RefreshRecordList();
        RefreshMatchInfo();

        _refresh_job(byJob);

        Info.GuildWarManager.SetBasicInfo(jMyGWarResult, jOtherGWarResult);
    }   
}
