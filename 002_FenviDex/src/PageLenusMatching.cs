/*
 * Runs the matchmaking wait for a Lenus PVP battle as a coroutine and opens the Lenus opponent
 * info popup once a match is found. It derives a timeout from the player's league and, on the old
 * network path, connects the P2P client first. It then polls complete_matching every frame until
 * it turns true or the timeout passes, in which case MatchFailed reports UI0418. SetUIInfoText
 * adds Lenus status texts after the base class has handled the state.
 */
using ContainerSys;
using FastBuf;
using JClass;
using JDict;
using FenviDex;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class PageLenusMatching : PageMatching
{
    public static PageLenusMatching obj;
    protected override IEnumerator Matching()
    {
        JLog.P2P("<color='ffffff'>[P2P] Try Connect server..</color>");
        MusicContainer.single.Play("universaloblivionmatching", false);

        // A league of 0 means none is stored, so the league is derived from the score instead.
        byte byRankingGrade = Info.lenusMyRankInfo.m_byLeague;
        if (byRankingGrade == 0)
            byRankingGrade = ConfigMgrHelper.GetLeagueIDByPoint(Info.lenusMyRankInfo.m_nScore);

        // Allows 10 seconds per league grade, capped at 120, plus 5: grade 3 gives 35 seconds and
        // grade 15 gives 125. Each wait below then allows 10 seconds more.
        int limitSec = (short)Mathf.Min(120, byRankingGrade * 10) + 5;

        if (!Info.NewNetBattle)
        {
            if (JP2PClient.Obj.IsConnected())
            {
                // An open connection is closed first and given up to 4 real-time seconds to drop
                // before reconnecting.
                JP2PClient.Obj.Shutdown("Client Shutown Connect");
                float float1 = Time.realtimeSinceStartup;
                while (JP2PClient.Obj.IsConnected() && Time.realtimeSinceStartup < float1 + 4f)
                    yield return null;
            }

            // Timeouts use realtimeSinceStartup, so they keep counting whatever Time.timeScale is.
            float fConnectStart = Time.realtimeSinceStartup;
            JP2PClient.Obj.Connect();

            // The loop runs until the connection is up or the matching time limit passes.
            while (!JP2PClient.Obj.IsConnected())
            {
                if (Time.realtimeSinceStartup - fConnectStart > (float)limitSec + 10f)
                {
                    MatchFailed(STR.Get("UI0418"));
                    yield break;
                }
                yield return null;
            }
        }

        long[] aUIDPartyFix = new long[]
        {
            -1L,
            -1L,
            -1L
        };
        Dictionary<int, long> dictCurPartyList = Info.partyList.GetCurPartyList();
        for (int i = 0; i < 3; i++)
        {
            JUnitInfo unitInfo = Info.GetUnitInfo(Info.partyList.GetUnitUID(i), false);
            if (unitInfo != null)
                aUIDPartyFix[i] = (short)unitInfo.m_sUnitID;
        }

        if (Info.NewNetBattle)
            Info.PrepareBattle(PartyType.Lenus);

        GameDebug.LogWarning("PVP Start Matching !! ");

        // The limit and start time go into base-class fields, and the match wait gets its own full
        // window, separate from the connection wait.
        m_limitSec = limitSec;
        m_timeMatchingStart = Time.realtimeSinceStartup;

        SetUIInfoText(UITextType.Search);

        while (!complete_matching)
        {
            if (Time.realtimeSinceStartup - m_timeMatchingStart > (float)m_limitSec + 10f)
            {
                MatchFailed(STR.Get("UI0418"));

                // On the new network path the match client is also told to exit.
                if(Info.NewNetBattle)
                    PVPMatchClient.single.OnExit();

                yield break;
            }
            yield return null;
        }
        MusicContainer.single.Play("dragonlandshybrid");
        SetUIInfoText(UITextType.Connect);

        SoundContainer.single.Play("matching", 1.8f, false);

        // The popup reads BattleType, so it is set before the popup is added.
        PageLenusPVPUserInfo.BattleType = JDict.EDunType.Lenus;
        PageMgr.Add("PopupLenusPVPUserInfo");
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (PageLenusMatching.obj == this)
            PageLenusMatching.obj = null;
    }

    protected override void SetUIInfoText(UITextType eType)
    {
        base.SetUIInfoText(eType);
        // Runs after the base call, so for these four states m_txtInfo ends up showing the Lenus
        // string.
        switch (eType)
        {
            case UITextType.Init:
                m_txtInfo.SetText(STR.Get("UI0463"));
                break;
            case UITextType.Search:
                m_txtInfo.SetText(STR.Get("UI0456"));
                break;
            case UITextType.ExtentSearch:
                m_txtInfo.SetText(STR.Get("UI0464"));
                break;
            case UITextType.Connect:
                m_txtInfo.SetText(STR.Get("UI0465"));
                break;
        }
    }

    void OnEnable()
    {
        PageLenusMatching.obj = this;
    }
}
