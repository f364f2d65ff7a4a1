/*
 * Drives the zone-selection page: it lays out one chapter's dungeon icons, chapter star rewards, a
 * boss panel, the wanted-discovery panel and a separate ten-stage abyss layout. Start or Init
 * calls StartAdven, which picks a chapter and goes through SelectChapter and ChangeChapter;
 * ChangeChapter hides the pooled icons, rebuilds them through SetDunIdToZone and SetDunIdToPoint,
 * and then refreshes the star rewards. Icons are kept in dicIconList by name and reused across
 * chapter changes, and listZoneElt holds only the icons of the current layout. Wanted-discovery
 * state arrives through SetWantedDiscoveryInfo after WantedDiscoveryInfo_REQ, and Update then
 * redraws its cooldown each frame. Confirmation boxes carry command strings such as
 * finish_wanted_discovery instead of callbacks, and the static obj points at the enabled instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using JClass;
using JDict;
using UtilSys;

public class PageSelectZone : PageTiny
{
    public GameObject objGroupAbyss;
    private Text textAbyssMoneyVal;
    private Text textAbyssResetVal;
    /// <summary>
    /// Abyss stage data keyed by stage number 1 to 10; StartAbyss replaces it with the reference
    /// held in Info.dictOtherAbyssInfo.
    /// </summary>
    Dictionary<byte, JClass.JAbyssInfo> m_dictAbyssInfo = new Dictionary<byte, JClass.JAbyssInfo>();
    public static PageSelectZone obj;
    Image rawSketchMap;
    public EDunType eCurDunType = EDunType.eDunNomal;

    Toggle tabElite;
    public Toggle tabNormal;
    RectTransform trChapterContents;
    private GameObject m_objWantedDiscovery;
    private Button m_btnWantedDiscovery;
    private Button m_btnWantedDiscoveryCDReset;
    private Text m_txtWantedDiscoveryCD;
    private Text m_txtWantedDiscoveryTimes;

    /// <summary>
    /// Pooled zone icons keyed by names such as Normal01, Elite03 or Abyss07; GetIconObject creates
    /// an icon only when its name is missing.
    /// </summary>
    bool bBack = false;
    bool bChapterIn;
    private bool bEntering;
    private bool bMoveChapter;
    Coroutine changingCoroutine;
    private Dictionary<string, GameObject> dicIconList = new Dictionary<string, GameObject>();
    private Dictionary<byte, ChapterRewardElt> dictChapterReward = new Dictionary<byte, ChapterRewardElt>();
    /// <summary>
    /// Chapter shown now; 0 or less means no chapter, which makes SetDunIdToZone and
    /// SetChapterReward do nothing and StartAdven fall back to GetMaxAbleAtkChapterId.
    /// </summary>
    private int curChapterID;
    /// <summary>
    /// Dungeon type stored by SetDungeonInfo for StartAdven to read back when it reopens the stored
    /// chapter.
    /// </summary>
    private int dunType = 1;
    /// <summary>
    /// Dungeon ID last shown in the boss panel by SetBossInfo; OpenDunInfo opens this dungeon, and
    /// the starting -1 reaches OpenPopupDunInfo as -1.
    /// </summary>
    private int nBossId = -1;
    Coroutine enteringCoroutine;
    float maxProgGauge;
    /// <summary>
    /// Phase in the range 0 to 2 for the sine swing of the boss arrows in UpdateFocus.
    /// </summary>
    float posArrowL, posArrowR;
    float rateArrowMove;
    float posBossArrowL, posBossArrowR;
    private bool showChapterInfo;
    Text textChapterInfoDesc;
    Text textChapterInfoName;
    float timeToAlpha = 0;
    Slider sliderReward;
    RectTransform trZoneIcon, trZoneLink;
    private List<ZoneElt> listZoneElt = new List<ZoneElt>();
    TraceWorldPos zoneArrow;
    CanvasGroup zoneIconGroup, zoneLinkGroup, trLine;

    public RectTransform trTabGroup = null;
    public GameObject objOneSweep = null;

    private Text m_txtTitleName;

    /// <summary>
    /// Server time of the last discovery; WantedDiscoveryRemainCDSec measures the cooldown from it.
    /// </summary>
    private DateTime m_fLastWantedDiscoveryDate;
    /// <summary>
    /// Discoveries left today, computed in SetWantedDiscoveryInfo; Update redraws the cooldown only
    /// while this is above zero.
    /// </summary>
    private int m_nWantedDiscoveryRemainTimes;

    /// <summary>
    /// Set true by ChangeChapter and cleared by SetDunIdToPoint when any dungeon of the chapter has
    /// no stars; it gates the start button and its grey material.
    /// </summary>
    private bool m_bAllDunPassed = false;
    /// <summary>
    /// Stays false until the first SetWantedDiscoveryInfo, so CheckWantedDiscoveryVisible does
    /// nothing before server data exists.
    /// </summary>
    private bool m_bWantedDiscoveryInfoReady = false;

    public void AbyssHelp()
    {
        PageMgr.AddHelp(EHelpType.eAbyss);
    }

    /// <summary>
    /// Shows a system message when no resets are left; otherwise it opens a confirm box whose Yes
    /// button carries the finish_abyss_reset command, and FinishAbyssReset then sends the request.
    /// </summary>
    public void AbyssReset()
    {
        if (Info.abyssResetCnt <= 0)
        {
            PageMgr.AddSystemMessage("UI0377");
            return;
        }

        string strText = STR.Get("UI0376");
        ExcuteCommand("+MsgBox,Title:UI0116,Text:" + strText + ",BtnYes:UI0003/finish_abyss_reset,BtnNo:UI0118");
    }

    public void AbyssShop()
    {
        PageShop pageShop = (PageShop)PageMgr.Add("PopupShop");
        pageShop.SetType(JDict.EShopType.eShopAbyss);
    }

    public void FinishAbyssReset()
    {
        FenviDex.JNetClient.Obj.AbyssReset_REQ();
    }

    /// <summary>
    /// Opens the enemy popup for an abyss stage and passes null info when the stage number has no
    /// entry in m_dictAbyssInfo.
    /// </summary>
    public void OpenPopupAbyssDunInfo(byte byProgress)
    {

        JAbyssInfo jAbyssInfo;
        if (!m_dictAbyssInfo.TryGetValue(byProgress, out jAbyssInfo))
        {
            jAbyssInfo = null;
        }

        PageAbyssEnemyInfo pageAbyssEnemyInfo = (PageAbyssEnemyInfo)PageMgr.Add("PopupAbyssEnemyInfo");
        pageAbyssEnemyInfo.SetInfo(byProgress, jAbyssInfo);
    }

    public void RefreshAbyssPt()
    {
        textAbyssMoneyVal.text = Info.jAccountInfo.m_nAbyssPoint.ToString();
    }

    public void RefreshAbyssResetCnt()
    {
        // Builds the label plus a white, size-36 rich-text count from the UI0132 format applied to
        // Info.abyssResetCnt.
        textAbyssResetVal.text = STR.Get("UI0195") + " : " + "<color=#ffffff><size='36'>" + STR.Get("UI0132", Info.abyssResetCnt.ToString()) + "</size></color>";

    }

    /// <summary>
    /// Zeroes the icon group alpha and timeToAlpha, shows the abyss group and hides the
    /// normal/elite tab group.
    /// </summary>
    private void AbyssActiveObj()
    {
        // 심연 Obj
        timeToAlpha = 0;
        zoneIconGroup.alpha = 0f;

        objGroupAbyss.SetActive(true);
        trTabGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits 0.02 s and then places ten icons in a 5 by 2 grid, 130 apart horizontally and 214
    /// vertically; for example stage 1 goes to (-360, 116), stage 5 to (160, 116) and stage 6 to
    /// (-360, -98).
    /// </summary>
    IEnumerator SetAbyssDun()
    {
        // Create Abyss Dun Icon
        yield return new WaitForSeconds(0.02f);

        SetCommonFrameInfo(STR.Get("UI0010"), "Dynamic_MainBg_Fight", null, false, true);

        List<Vector3> bezierPoints = new List<Vector3>();
        // 포지션은 크리에이트 하는쪽에서 하시면 됨
        for (int i = 0; i < 10; i++)
        {
            // Names Abyss01 to Abyss10 keep abyss icons apart from the Normal/Elite entries in the
            // shared pool.
            string iconName = "Abyss" + (i + 1).ToString("00");
            GameObject objIcon = GetIconObject(iconName, "ZoneElt", trZoneIcon, new Vector3(0, 0, 0));
            objIcon.transform.localPosition = new Vector3(-360 + (i % 5) * 130, 116 - (i / 5) * 214, 0);

            JClass.JAbyssInfo jAbyssInfo = null;
            // TryGetValue leaves jAbyssInfo null for a missing stage, and SetAbyssDun receives
            // that null.
            m_dictAbyssInfo.TryGetValue((byte)(i + 1), out jAbyssInfo);

            ZoneElt zoneElt = objIcon.GetComponent<ZoneElt>();
            zoneElt.SetAbyssDun((byte)(i + 1), jAbyssInfo);

            listZoneElt.Add(zoneElt);
        }

        yield return null;
    }

    /// <summary>
    /// Enters abyss mode: it clears any pending dungeon selection, pins curChapterID to 1, builds
    /// the layout in a coroutine and refreshes points and reset count.
    /// </summary>
    void StartAbyss()
    {
        m_dictAbyssInfo = Info.dictOtherAbyssInfo;

        Info.curSelectedDunID = -1;

        curChapterID = 1;

        AbyssActiveObj();

        // The coroutine is started by name, so it depends on the method SetAbyssDun keeping that
        // exact name.
        StartCoroutine("SetAbyssDun");

        if (rawSketchMap)
        {
            ContainerSys.TexContainer.single.SetSprite("Sketchmap_avis", rawSketchMap);
            rawSketchMap.gameObject.SetActive(true);
        }

        RefreshAbyssPt();
        RefreshAbyssResetCnt();

        PageMgr.CheckAutoStartTalkBox(EAutoStartType.eEnterAbyss);
    }

    public override void InterpretOption(string opt)
    {

    }

    /// <summary>
    /// Switches the page to a chapter and returns false when it refuses. It refuses while
    /// enteringCoroutine is set, when the account level is below the chapter's ReqLevel, or when
    /// the current normal dungeon's chapter is lower than the requested one. It then records
    /// progress, rebuilds the dungeon icons, updates title, sketch map, boss arrow and rewards. A
    /// chapterID of 0 or less skips the gates, map, icons and rewards.
    /// </summary>
    public bool ChangeChapter(int chapterID, bool firstChange = false)
    {

        if (enteringCoroutine != null)
            return false;

        FastBuf.Chapter_config chapter = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(chapterID);

        if (chapterID > 0)
        {
            int nLv = Info.accountLv;

            short sCurrDunID = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
            FastBuf.Dungeon_config pCurrDun = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(sCurrDunID);

            // 유저 레벨 체크
            if (nLv < chapter.ReqLevel)
            {
                PageMgr.AddSystemMessage(STR.Get("UI0138", chapter.ReqLevel.ToString()));
                return false;
            }

            // 현재 스테이지가 챕터를 오픈할 수 없는 경우
            if (pCurrDun != null && pCurrDun.ChapterID < chapterID)
            {
                // For example, asking for chapter 4 while the current normal dungeon is in chapter
                // 3 shows UI0815 with "3".
                PageMgr.AddSystemMessage("UI0815", (chapterID - 1).ToString());
                return false;
            }
        }
        // 던전 정보에서 오픈된 내용
        int prevChapterID = -1;
        // Highest chapter saved for this account, or -1 if none was saved.
        prevChapterID = PlayerSettingAccount.GetInt("save_chapterId",-1, true);

        int nMaxIdx = ConfigMgr.getInstance().getList<FastBuf.StoryPoint_config>().Count;
        // Saves only forward moves, and stops once the saved value equals the number of
        // StoryPoint_config rows; for example, with 8 rows and 8 saved, no further save or slide
        // happens.
        if (prevChapterID < chapterID && prevChapterID != nMaxIdx)
        {
            PlayerSettingAccount.SetInt("save_chapterId",chapterID, true);

            FastBuf.StoryPoint_config pConfig = ConfigMgr.getInstance().getByEntry<FastBuf.StoryPoint_config>(chapterID);
            int nConnectedChapterPrev = UnityEngine.PlayerPrefs.GetInt("slideProgress");
            
            // The story slide plays only past chapter 1, only when a StoryPoint row exists for the
            // chapter and only when the chapter is above the "slideProgress" preference.
            if (chapterID > 1 && pConfig != null && chapterID > nConnectedChapterPrev)
            {
                UIChangeBlack uiPage = (UIChangeBlack)PageMgr.Add("PageChangeBlack");
                uiPage.SlideID = (short)chapterID;
            }

            GameDebug.Log("PageSlide: " + chapterID);

        }

        // Hides every pooled icon, abyss ones included; SetDunIdToPoint then re-parents and places
        // the icons it reuses for this chapter.
        foreach (GameObject item in dicIconList.Values)
        {
            item.SetActive(false);
        }
        listZoneElt.Clear();

        m_txtTitleName.text = ConfigMgrHelper.GetChapterName((short)chapterID, true);
        SetCommonFrameInfo(ConfigMgrHelper.GetChapteNameWithOutName((short)chapterID, true), "Dynamic_MainBg_Dup");

        if (chapterID > 0 && rawSketchMap)
        {
            ContainerSys.TexContainer.single.SetSprite("Sketchmap_Chapter" + chapterID.ToString("00"), rawSketchMap);
        }

        curChapterID = chapterID;
        // Starts as true so that SetDunIdToPoint can clear it on the first dungeon without stars.
        m_bAllDunPassed = true;

        SetDunIdToZone(chapterID);
        CloseChapterInfo();

        short sDunID = Info.GetCurrentDungeon(eCurDunType);
        // The boss arrows swing only when the boss star display is hidden and the current dungeon
        // equals 5 times the chapter, for example dungeon 15 in chapter 3.
        if (!bossGradeStar.gameObject.activeSelf && sDunID == 5 * chapterID)
            moveBossArrow = true;
        else
            moveBossArrow = false;

        timeToAlpha = 0;

        SetChapterReward();

        return true;
    }

    /// <summary>
    /// Switches between normal and elite dungeons. Elite needs account level 5; below that the tabs
    /// are forced back to normal and nothing else changes. A switch re-renders each current zone
    /// icon, shows the one-sweep button only for elite and refreshes rewards, which stay based on
    /// normal stars.
    /// </summary>
    public void ChangeDunType(bool bNormal)
    {
        EDunType eNewType = bNormal ? EDunType.eDunNomal : EDunType.eDunElite;

        if (eCurDunType == eNewType)
            return;

        if (eNewType == EDunType.eDunElite && Info.accountLv < 5)
        {
            PageMgr.AddSystemMessage(STR.Get("UI0138", 5.ToString()));
            // Forces both toggles by hand because the elite toggle may already read on when this
            // handler runs.
            tabNormal.isOn = true;
            tabElite.isOn = false;
            return;
        }

        tabNormal.isOn = bNormal;
        tabElite.isOn = !bNormal;

        eCurDunType = eNewType;
        Info.curAdvDunType = eCurDunType;

        objOneSweep.SetActive((eCurDunType == EDunType.eDunElite));

        for (int i = 0; i < listZoneElt.Count; i++)
        {
            listZoneElt[i].UpdateShowByType();
        }

        SetChapterReward();
    }

    public void CloseChapterInfo()
    {
        if (!showChapterInfo)
            return;

        showChapterInfo = false;
    }

    public override void ExcuteCommand(string cmd)
    {
        string[] args = cmd.Split(',');

        base.ExcuteCommand(cmd);
    }

    public int GetCurChapterID()
    {
        return curChapterID;
    }

    /// <summary>
    /// Steps one chapter and wraps at both ends: with MaxChapterID 10, next from 10 goes to 1 and
    /// previous from 1 goes to 10; ChangeChapter may still refuse the target.
    /// </summary>
    public void MoveChapter(bool bNext)
    {
        int nextChapterID = curChapterID;
        bMoveChapter = true;

        if (bNext)
        {
            nextChapterID++;
            if (nextChapterID > ConfigMgrHelper.MaxChapterID)
                nextChapterID = 1;
        }
        else
        {
            nextChapterID--;
            if (nextChapterID <= 0)
                nextChapterID = ConfigMgrHelper.MaxChapterID;
        }

        ChangeChapter(nextChapterID);
    }

    /// <summary>
    /// Moves the last discovery time to DateTime.MinValue and redraws the cooldown display at once.
    /// </summary>
    public void ResetWantedDiscoveryCD()
    {
        m_fLastWantedDiscoveryDate = DateTime.MinValue;
        UpdateWantedDiscoveryCD();
    }

    /// <summary>
    /// Applies server data for wanted discovery. It marks the info ready and checks panel
    /// visibility first, because UpdateWantedDiscoveryCD returns early while the panel is hidden.
    /// It then stores the remaining count and, when nothing is left, clears the cooldown. For
    /// example, WantedSearchNum 3 and 1 used gives "(2/3)" in white, and 3 used gives "(0/3)" in
    /// red.
    /// </summary>
    public void SetWantedDiscoveryInfo(DateTime lastDiscoveryDate, int nTimesUsed)
    {
        m_bWantedDiscoveryInfoReady = true;
        CheckWantedDiscoveryVisible();

        m_fLastWantedDiscoveryDate = lastDiscoveryDate;
        m_nWantedDiscoveryRemainTimes = Info.StaticConfig.WantedSearchNum - nTimesUsed;

        if (m_nWantedDiscoveryRemainTimes <= 0)
            ResetWantedDiscoveryCD();

        m_txtWantedDiscoveryTimes.text = "(" + m_nWantedDiscoveryRemainTimes + "/" + Info.StaticConfig.WantedSearchNum + ")";
        m_txtWantedDiscoveryTimes.color = m_nWantedDiscoveryRemainTimes <= 0 ? Color.red : Color.white;
    }

    /// <summary>
    /// Switches between the start button and the cooldown plate only when the ready state changes,
    /// checked through which of the two is active, and rewrites the countdown text each call.
    /// </summary>
    public void UpdateWantedDiscoveryCD()
    {
        if (!m_objWantedDiscovery.gameObject.activeSelf)
            return;

        int nRemainSec = WantedDiscoveryRemainCDSec();
        bool bReady = nRemainSec <= 0;

        if (bReady)
        {
            if (!m_btnWantedDiscovery.gameObject.activeSelf)
            {
                m_btnWantedDiscovery.gameObject.SetActive(true);
                m_txtWantedDiscoveryCD.transform.parent.gameObject.SetActive(false);
                // On each switch to ready, the start button gets a new grey material unless every
                // dungeon of the chapter has stars and discoveries remain; null restores the
                // default material.
                m_btnWantedDiscovery.GetComponent<Image>().material = (m_bAllDunPassed && m_nWantedDiscoveryRemainTimes > 0) ? null : new Material(Bundle.single.UiGreyShader);
            }
        }
        else
        {
            if (!m_txtWantedDiscoveryCD.transform.parent.gameObject.activeSelf)
            {
                m_btnWantedDiscovery.gameObject.SetActive(false);
                m_txtWantedDiscoveryCD.transform.parent.gameObject.SetActive(true);
                m_txtWantedDiscoveryCD.color = nRemainSec > 0 ? Color.red : Color.white;
            }

            // Splits seconds into minutes and seconds: 125 seconds becomes "02" and "05" for the
            // UI21839 format.
            m_txtWantedDiscoveryCD.text = STR.Get("UI21839", (nRemainSec / 60).ToString("00"), (nRemainSec % 60).ToString("00"));
        }
    }

    /// <summary>
    /// Shows the reward popup for a found bounty; confirming sends WantedDiscoveryReward_REQ for
    /// the current chapter with true.
    /// </summary>
    public void DiscoveredWanted(JDropInfo dropInfo)
    {
        if (dropInfo == null)
        {
            PageMgr.AddSystemMessage(STR.Get("eFRET_InvalidArgument"));
            return;
        }

        PageMultipleReward pageReward = (PageMultipleReward)PageMgr.Add("PopupMultipleReward");
        pageReward.SetTitle(STR.Get("UI21871"));
        pageReward.SetWantedReward(dropInfo);
        pageReward.SetConfirmFun(() => DoAquireDiscoveredWanted(true));
    }

    /// <summary>
    /// Hides the panel first and shows it again only when the current chapter's config has a
    /// WantedBoxID above 0, so a chapter change can hide it.
    /// </summary>
    private void CheckWantedDiscoveryVisible()
    {
        if (!m_bWantedDiscoveryInfoReady)
            return;

        m_objWantedDiscovery.gameObject.SetActive(false);

        FastBuf.Chapter_config chapter = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(curChapterID);
        if (chapter != null && chapter.WantedBoxID > 0)
            m_objWantedDiscovery.gameObject.SetActive(true);
    }

    /// <summary>
    /// With true it claims the reward at once; with false it asks again, and its Yes button carries
    /// finish_abandon_wanted_discovery plus the chapter ID.
    /// </summary>
    private void DoAquireDiscoveredWanted(bool bConfirm)
    {
        if (bConfirm)
        {
            FenviDex.JNetClient.Obj.WantedDiscoveryReward_REQ(curChapterID, true);
        }
        else
        {
            PageMsgBox msgBox = PageMgr.AddMsgBox();
            msgBox.SetTitle("UI21871");
            msgBox.SetText(STR.Get("UI21880"));
            msgBox.SetBtnYes(STR.Get("UI0003"), "finish_abandon_wanted_discovery," + curChapterID);
            msgBox.SetBtnNo(STR.Get("UI0118"), string.Empty);
            msgBox.SetBtnX(null);
        }
    }

    /// <summary>
    /// With no discoveries left the countdown is no longer redrawn, so its text stays at the last
    /// value written.
    /// </summary>
    protected void Update()
    {
        if (m_nWantedDiscoveryRemainTimes > 0)
            UpdateWantedDiscoveryCD();
    }

    private int WantedDiscoveryRemainCDSec()
    {
        // Cooldown minus the seconds since the last discovery, floored at 0; for example,
        // WantedSearchCD 600 with 450 s elapsed gives 150, and 700 s elapsed gives 0.
        return Math.Max(Info.StaticConfig.WantedSearchCD - (int)TimeMgr.getInstance().ServerDateTime.Subtract(m_fLastWantedDiscoveryDate).TotalSeconds, 0);
    }

    /// <summary>
    /// Checks in a fixed order: every dungeon has stars, cooldown over, discoveries left, bag below
    /// MaxWantedHoldNum. Only when all pass does it open a confirm box whose Yes command includes
    /// the chapter ID.
    /// </summary>
    private void OnStartWantedDiscovery()
    {
        if (!m_bAllDunPassed)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21872"));
            return;
        }

        if (WantedDiscoveryRemainCDSec() > 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24060"));
            return;
        }

        if (m_nWantedDiscoveryRemainTimes <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21889"));
            return;
        }

        if (Info.GetWantedTokenInBag().Count >= Info.StaticConfig.MaxWantedHoldNum)
        {
            string strFull = STR.Get("UI1097");
            strFull = strFull + "\n" + STR.Get("UI1098", STR.Get("UI21790"), Info.StaticConfig.MaxWantedHoldNum.ToString());

            // In the full-bag box both buttons carry an empty command, so it only informs.
            PageMsgBox fullBox = PageMgr.AddMsgBox();
            fullBox.SetTitle("UI21871");
            fullBox.SetText(strFull);
            fullBox.SetBtnYes(STR.Get("UI0003"), string.Empty);
            fullBox.SetBtnNo(STR.Get("UI0118"), string.Empty);
            fullBox.SetBtnX(null);
            return;
        }

        string strText = STR.Get("UI21876") + "\n" + STR.Get("UI21877") + "\n" + STR.Get("UI21878");

        PageMsgBox msgBox = PageMgr.AddMsgBox();
        msgBox.SetTitle("UI21871");
        msgBox.SetContentTextAlignment(TextAnchor.MiddleLeft);
        msgBox.SetText(strText);
        msgBox.SetBtnYes(STR.Get("UI0003"), "finish_wanted_discovery," + curChapterID);
        msgBox.SetBtnNo(STR.Get("UI0118"), string.Empty);
        msgBox.SetBtnX(null);
    }

    /// <summary>
    /// Offers to end the cooldown for cubic currency, and only while a cooldown runs and
    /// discoveries remain.
    /// </summary>
    private void OnWantedDiscoveryCDReset()
    {
        int nRemainSec = WantedDiscoveryRemainCDSec();
        if (nRemainSec <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21883"));
            return;
        }

        if (m_nWantedDiscoveryRemainTimes <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21889"));
            return;
        }

        // One unit per started minute plus one: 150 s costs 3, 59 s costs 1, and exactly 60 s
        // costs 2.
        int nCost = nRemainSec / 60 + 1;
        if (Info.jAccountInfo.m_nCubic < nCost)
        {
            PageMgr.AddNotEnoughCubic();
            return;
        }

        string strText = STR.Get("UI21875", nCost.ToString());

        PageMsgBox msgBox = PageMgr.AddMsgBox();
        msgBox.SetTitle("UI0197");
        msgBox.SetText(strText);
        msgBox.SetBtnYes(STR.Get("UI0003"), "finish_reset_wanted_discovery_cd");
        msgBox.SetBtnNo(STR.Get("UI0118"), string.Empty);
        msgBox.SetBtnX(null);
    }

    /// <summary>
    /// Caches the UI parts by child path, wires the two discovery buttons and keeps the boss
    /// arrows' rest x positions for UpdateFocus to swing around; a renamed child path breaks these
    /// lookups.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(false);

        m_txtTitleName = transform.FindChild("Board/Title/Text").GetComponent<Text>();

        trZoneIcon = transform.FindChild("Board/ZoneIcon").GetComponent<RectTransform>();

        zoneIconGroup = trZoneIcon.GetComponent<CanvasGroup>();

        trLine = transform.FindChild("Board/Line").GetComponent<CanvasGroup>();

        imageBoss = transform.FindChild("Board/Boss/Middle_Icon").GetComponent<Image>();
        imgBossHead = transform.FindChild("Board/Boss/Image_boss").GetComponent<Image>();
        imgBossLeft = transform.FindChild("Board/Boss/Image_left").GetComponent<Image>();
        imgBossRight = transform.FindChild("Board/Boss/Image_right").GetComponent<Image>();
        textBossId = transform.FindChild("Board/Boss/Text_DunId").GetComponent<Text>();
        bossGradeStar = transform.FindChild("Board/Boss/GradeStar").GetComponent<GradeStar>();
        sliderReward = transform.FindChild("Reward/ChapterProgress").GetComponent<Slider>();

        m_objWantedDiscovery = transform.FindChild("Board/WantedDiscovery").gameObject;
        m_btnWantedDiscovery = transform.FindChild("Board/WantedDiscovery/Start").GetComponent<Button>();
        m_btnWantedDiscoveryCDReset = transform.FindChild("Board/WantedDiscovery/CDPlate/Reset").GetComponent<Button>();
        m_txtWantedDiscoveryCD = transform.FindChild("Board/WantedDiscovery/CDPlate/CD").GetComponent<Text>();
        m_txtWantedDiscoveryTimes = transform.FindChild("Board/WantedDiscovery/TimesPlate/Times/Value").GetComponent<Text>();

        m_btnWantedDiscovery.onClick.AddListener(() => OnStartWantedDiscovery());
        m_btnWantedDiscoveryCDReset.onClick.AddListener(() => OnWantedDiscoveryCDReset());

        posBossArrowL = imgBossLeft.transform.localPosition.x;
        posBossArrowR = imgBossRight.transform.localPosition.x;
    }

    Image imageBoss;
    Image imgBossHead, imgBossLeft, imgBossRight;
    bool moveBossArrow;
    Text textBossId;
    GradeStar bossGradeStar;

    /// <summary>
    /// Clears the static reference only if it still points at this instance, so a newer page's
    /// reference is kept.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
            obj = null;

        TaskDataMgr.IsAutoGetMainLineReward = false;
    }

    /// <summary>
    /// Runs the same setup as Init, then tags the page and the discovery start button for the
    /// tutorial when the top dungeon is 15 and chapter 3 is shown.
    /// </summary>
    protected override void Start()
    {
        base.Start();



        ContainerSys.MusicContainer.single.Play("aemotive");

        // 새관문 오픈 후 UI껐다 켰을 경우 UI가 표기 안되는 버그가 있어서 추가
        sliderReward.gameObject.SetActive(true);

        // StartAdven has to run before the tutorial check below, because it sets curChapterID.
        StartAdven();

        // 현상금
        FenviDex.JNetClient.Obj.WantedDiscoveryInfo_REQ();

        if (Info.jAccountInfo.m_sTopAdvDunID == 15 && curChapterID == 3)
        {
            TutorialTag tuto = GetComponent<TutorialTag>() ?? gameObject.AddComponent<TutorialTag>();
            if (tuto != null)
            {
                tuto.SetTag("PageSelectZoneNew");
            }

            TutorialTag tuto1 = m_btnWantedDiscovery.GetComponent<TutorialTag>() ?? m_btnWantedDiscovery.gameObject.AddComponent<TutorialTag>();
            if (tuto1 != null)
            {
                tuto1.SetTag("WantedDiscoveryStartNew");
            }

        }
    }

    /// <summary>
    /// Repeats the Start setup without the tutorial tags, for reopening the page.
    /// </summary>
    public void Init()
    {
        ContainerSys.MusicContainer.single.Play("aemotive");

        sliderReward.gameObject.SetActive(true);

        StartAdven();

        FenviDex.JNetClient.Obj.WantedDiscoveryInfo_REQ();

    }

    /// <summary>
    /// Per-frame page logic. The phase grows 1.5 per unscaled second and wraps at 2, so the sine
    /// swings ±15 in about 1.33 seconds, and the boss arrows move 0.7 of that (±10.5) in opposite
    /// directions. It also checks a tutorial talk box and closes the page when Info.b_isCloseMySelf
    /// is set, resetting the flag first.
    /// </summary>
    public override void UpdateFocus()
    {
        // Unscaled time keeps the animation running when Time.timeScale is 0.
        rateArrowMove += Time.unscaledDeltaTime * 1.5f;
        if (rateArrowMove > 2f)
            rateArrowMove -= 2;
        float moveValue = Mathf.Sin(rateArrowMove * Mathf.PI) * 15f;

        if (moveBossArrow)
        {
            float moveValue1 = moveValue * 0.7f;
            imgBossLeft.transform.localPosition = new Vector2(posBossArrowL - moveValue1, imgBossLeft.transform.localPosition.y);
            imgBossRight.transform.localPosition = new Vector2(posBossArrowR + moveValue1, imgBossRight.transform.localPosition.y);
        }

        if (curChapterID > 0 && zoneIconGroup.alpha < 1)
        {
            timeToAlpha += Time.unscaledDeltaTime;

            // 맵이 이동했다 들어오기 때문에 종모양 처럼 Fade가 되어서, 이동 신호 들어오면 적절히 어둡게 만든다. 보정 값 0.25
            float timeArrive = Mathf.Clamp((timeToAlpha / 0.5f) - 0.25f, 0f, 1f);
        }

        if (Info.jAccountInfo.m_sTopAdvDunID == 10 && curChapterID == 1)
        {
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eEnterEliteDungeon);
        }

        if (Info.b_isCloseMySelf == true)
        {
            Info.b_isCloseMySelf = false;
            PageMgr.RemoveTop(this);
        }
    }

    /// <summary>
    /// Checks the sweep talk box only if the top elite dungeon is at least 1010, the first owned
    /// consumable of Type 1 has a count of 1 or more, and Info.GetMaxSweepableDun returns a
    /// positive ID.
    /// </summary>
    private void CheckSweepableTuto()
    {
        if (Info.jAccountInfo.m_sTopEliteDunID < 1010)
            return;

        int nSweepCnt = 0;

        foreach (var iter in Info.jAccountInfo.m_dictComsumeItem)
        {
            FastBuf.ConsumeItem_config pConsumeItem = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(iter.Value.m_sConsumeItemID);

            if (pConsumeItem == null)
                continue;

            if (pConsumeItem.Type != 1)
                continue;

            // Stops at the first Type 1 item, so a later item of that type is never counted.
            nSweepCnt = iter.Value.m_nConsumeItemCnt;
            break;
        }

        if (nSweepCnt < 1)
            return;

        // 소탕 가능한 던전이 있는지?
        short sSweepableDunID = Info.GetMaxSweepableDun();
        if (sSweepableDunID <= 0)
            return;

        PageMgr.CheckAutoStartTalkBox(EAutoStartType.eSweepable);

        return;
    }

    /// <summary>
    /// Returns the reward slot for an index and caches it on first use from the child
    /// "Reward/ChapterReward" plus the index; a cached slot is set active again.
    /// </summary>
    ChapterRewardElt GetChapterRewardElt(byte index)
    {
        GameObject objReward;
        ChapterRewardElt eltReward;

        if (dictChapterReward.ContainsKey(index))
        {
            dictChapterReward[index].gameObject.SetActive(true);
            eltReward = dictChapterReward[index];
            objReward = eltReward.gameObject;
        }
        else
        {
            eltReward = transform.FindChild("Reward/ChapterReward" + index).GetComponent<ChapterRewardElt>();
            dictChapterReward.Add(index, eltReward);

            // Tutorial tags are added only when slot 0 is first looked up and the chapter has 5 or
            // more stars.
            if (index == 0 && Info.curChapterStar >= 5)
            {
                TutorialTag tuto = GetComponent<TutorialTag>() ?? gameObject.AddComponent<TutorialTag>();
                if (tuto != null)
                {
                    tuto.SetTag("PageSelectZone");
                }

                Transform objText = eltReward.transform.Find("ImageGet");
                TutorialTag tuto2 = objText.gameObject.GetComponent<TutorialTag>() ?? objText.gameObject.AddComponent<TutorialTag>();
                if (tuto2 != null)
                {
                    tuto2.SetTag("DunRewardElt1");
                }
            }

        }

        return eltReward;
    }

    /// <summary>
    /// Reuses the pooled icon of that name or creates one from the prefab. Each call renames it,
    /// re-parents it under parent, resets it with InitTransform and can move it to the first
    /// sibling; callers set the position afterwards.
    /// </summary>
    GameObject GetIconObject(string objName, string prefabName, Transform parent, Vector3 tracePos, bool firstSibling = false)
    {
        GameObject icon = null;

        if (dicIconList.ContainsKey(objName))
        {
            icon = dicIconList[objName];
        }
        else
        {
            GameObject prefab = UIContainer.single.Get(prefabName);

            icon = ContainerSys.ContainerMonitor.Instantiate(prefab) as GameObject;

            dicIconList.Add(objName, icon);
        }

        icon.name = objName;

        RectTransform rt = icon.transform as RectTransform;
        rt.SetParent(parent);
        rt.InitTransform();

        if (firstSibling)
            rt.SetAsFirstSibling();

        return icon;
    }

    /// <summary>
    /// Publishes this instance through the static obj and turns on automatic main-line reward
    /// collection, which OnDestroy turns off.
    /// </summary>
    void OnEnable()
    {
        TaskDataMgr.IsAutoGetMainLineReward = true;

        obj = this;
    }

    void SelectChapter(int chapterID)
    {
        ChangeChapter(chapterID);
        PageMgr.CheckAutoStartTalkBox(EAutoStartType.eChapterSelect, chapterID.ToString());
    }

    /// <summary>
    /// Sets the three reward thresholds at thirds of the chapter's normal-star maximum and fills
    /// the slider in percent. For example, 5 dungeons give a maximum of 15, thresholds 5, 10 and
    /// 15, and 9 stars give 60.
    /// </summary>
    void SetChapterReward()
    {
        if (curChapterID == 0)
            return;

        int nMaxStar = ConfigMgrHelper.GetListDunID(curChapterID, JDict.EDunType.eDunNomal).Count * 3;
        // Info.curChapterStar is written here and read by GetChapterRewardElt's tutorial check, so
        // it must be set before the loop.
        Info.curChapterStar = Info.GetChapterStar((short)curChapterID, EDunType.eDunNomal);

        for (byte i = 0; i < 3; i++)
        {
            ChapterRewardElt eltReward = GetChapterRewardElt(i);
            eltReward.SetChapterReward((short)curChapterID, i, EDunType.eDunNomal, (int)(nMaxStar * ((i + 1) / 3f)));
        }

        float fValue = (float)Info.curChapterStar / (float)nMaxStar;
        sliderReward.value = fValue * 100;
    }

    /// <summary>
    /// Places the first nCount dungeons of the chapter and type, adds them to listZoneElt and tags
    /// each for the tutorial. listDunID must hold at least nCount entries. Normal icons stack 92
    /// apart from y 174: the first at 174, the fifth at -194.
    /// </summary>
    private void SetDunIdToPoint(int nCount, byte byChapterID, EDunType eType)
    {
        List<int> listDunID = ConfigMgrHelper.GetListDunID(byChapterID, eType);

        for (int i = 0; i < nCount; i++)
        {
            int key = listDunID[i];

            // A single dungeon with no stars clears m_bAllDunPassed, which blocks wanted discovery
            // for the chapter.
            if (Info.GetDunStar((short)key) <= 0)
                m_bAllDunPassed = false;

            string iconName = (eType == EDunType.eDunNomal ? "Normal" : "Elite") + (i + 1).ToString("00");
            GameObject objIcon = GetIconObject(iconName, "ZoneElt", trZoneIcon, new Vector3(0, 0, 0));
            
            if(eType == EDunType.eDunNomal)
                objIcon.transform.localPosition = new Vector3(4.2f, 174 - 92 * i, 0);

            ZoneElt zoneElt = objIcon.GetComponent<ZoneElt>();
            // The last argument marks the final icon of the chapter; the return value is not used
            // here.
            bool bLast = zoneElt.SetDunID((short)key, eType, Info.GetRemainDungeonClearCount((short)key), (byte)(i + 1), (i == nCount - 1));

            listZoneElt.Add(zoneElt);

            if (curChapterID == 1 && i + 1 == 1)
            {
                TutorialTag tuto = GetComponent<TutorialTag>() ?? gameObject.AddComponent<TutorialTag>();
                if (tuto != null)
                {
                    tuto.SetTag("PageSelectZoneNew11");
                }

                TutorialTag tuto1 = zoneElt.GetComponent<TutorialTag>() ?? zoneElt.gameObject.AddComponent<TutorialTag>();
                if (tuto1 != null)
                {
                    tuto1.SetTag("ZoneElt11");
                }
            }
            
            if (eType == EDunType.eDunNomal)
            {
                TutorialTag tag = objIcon.GetComponent<TutorialTag>();
                if (null == tag)
                {
                    tag = objIcon.AddComponent<TutorialTag>();
                }
                tag.SetTag("BtnSelectDun" + (i + 1).ToString());
            }
            else
            {
                TutorialTag tag = objIcon.GetComponent<TutorialTag>();
                if (null == tag)
                {
                    tag = objIcon.AddComponent<TutorialTag>();
                }
                tag.SetTag("BtnSelectEliteDun" + (i + 1).ToString());
            }
        }
        // Runs after every chapter rebuild, so the discovery panel follows the new chapter's
        // WantedBoxID.
        CheckWantedDiscoveryVisible();
    }

    /// <summary>
    /// Fills the boss panel for a dungeon. Stars show only when the dungeon is at or before the
    /// current one and has stars, and the label reads chapter-index, for example "3-5". nBossId is
    /// stored last, for OpenDunInfo.
    /// </summary>
    void SetBossInfo(int nDunId, int dupIndex)
    {
        FastBuf.Dungeon_config pDunConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(nDunId);

        if (pDunConfig == null)
        {
            GameDebug.LogError("Not Found Dungeon Info (ID: " + nDunId + ")");
            return;
        }

        short sBossID = Info.GetBossID((short)nDunId);

        FastBuf.Chapter_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(curChapterID);
        if (config != null)
            ContainerSys.TexContainer.single.SetSprite(config.BossHalfIcon, imageBoss);

        short sCurrDunID = Info.GetCurrentDungeon(eCurDunType);
        byte byStar = Info.GetDunStar((short)nDunId);
        bossGradeStar.gameObject.SetActive(nDunId <= sCurrDunID && byStar > 0);
        bossGradeStar.SetGrade(byStar, 0, 30, GradeStar.eSort.CenterArchDown);

        string szFormat = "{0}-{1}";
        textBossId.text = string.Format(szFormat, curChapterID, dupIndex); 

        nBossId = nDunId;
    }

    /// <summary>
    /// Counts the chapter's normal dungeons in the Dungeon_config table and lays them out; elite
    /// icons are not built here.
    /// </summary>
    void SetDunIdToZone(int chapterID)
    {
        if (chapterID <= 0)
            return;

        int nCount = GetDunNumsById(chapterID, EDunType.eDunNomal);

        SetDunIdToPoint(nCount, (byte)chapterID, EDunType.eDunNomal);
    }

    /// <summary>
    /// Picks the chapter to open. A pending dungeon selection with an ID from 1 to 1999 wins and is
    /// consumed by resetting it to -1. Otherwise a positive curChapterID is kept, and failing that
    /// the highest chapter allowed by GetMaxAbleAtkChapterId is used. The chapter is then opened
    /// and the sweep tutorial checked.
    /// </summary>
    void StartAdven()
    {
        RectTransform selGo = null;
        bool withAction = false;
        int chapterId = 0;
        int dunType = 0;

        if (Info.curSelectedDunID >= 1 && Info.curSelectedDunID / 1000 < 2)
        {
            FastBuf.Dungeon_config curD = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(Info.curSelectedDunID);
            if (curD != null)
                chapterId = curD.ChapterID;

            Info.curSelectedDunID = -1;
            curChapterID = chapterId;
            if (curD != null)
                dunType = curD.DunType;
        }
        else if (curChapterID > 0)
        {
            dunType = this.dunType;
        }

        int curSelectChapterId = -1;
        if (curChapterID > 0)
            curSelectChapterId = curChapterID;
        else
        {
            curSelectChapterId = GetMaxAbleAtkChapterId();
        }

        FastBuf.Chapter_config nextChapter = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(curSelectChapterId);

        // The ID is read back from the config row, so the row for curSelectChapterId must exist.
        SelectChapter(nextChapter.ChapterID);

        CheckSweepableTuto();
    }

    /// <summary>
    /// 현재 유저가 갈 수 있는 최대 챕터를 리턴한다.
    /// </summary>
    public static int GetMaxAbleAtkChapterId()
    {
        // Starts at 0, which is also what comes back when the current normal dungeon has no config
        // row.
        int nMaxId = 0;
        int nLv = Info.accountLv;
        FastBuf.Dungeon_config pCurrDun = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(Info.GetCurrentDungeon(JDict.EDunType.eDunNomal));

        if (pCurrDun == null)
            return nMaxId;

        // Keeps the highest chapter whose ReqLevel the account meets, scanning chapters 1 to
        // MaxChapterID.
        for (int i = 0; i < ConfigMgrHelper.MaxChapterID; i++)
        {
            FastBuf.Chapter_config chapter = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(i + 1);

            if (nLv >= chapter.ReqLevel)
                nMaxId = i + 1;
        }

        // When dungeon progress is ahead of level, the system message names the level needed for
        // the progress chapter.
        if (pCurrDun.ChapterID > nMaxId)
        {
            FastBuf.Chapter_config pChapter = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(pCurrDun.ChapterID);
            PageMgr.AddSystemMessage(STR.Get("UI0138", pChapter.ReqLevel.ToString()));
        }

        // The smaller of the level-based chapter and the progress chapter: level allowing chapter
        // 5 with progress in chapter 3 gives 3.
        return Mathf.Min(nMaxId, pCurrDun.ChapterID);
    }

    /// <summary>
    /// Counts Dungeon_config rows that match both chapter and type.
    /// </summary>
    int GetDunNumsById(int chapterId, EDunType eType)
    {
        int 
            dunNums = 0;

        ArrayList B_table = ConfigMgr.getInstance().getList<FastBuf.Dungeon_config>();

        foreach (FastBuf.Dungeon_config row in B_table)
        {
            if (row.ChapterID == chapterId && row.DunType == (int)eType)
                dunNums++;
        }
        return dunNums;
    }

    /// <summary>
    /// Sends a one-key elite sweep for the current chapter. It needs elite mode, the OneKeySweep
    /// level from the first static_var_config row, an elite dungeon with 3 stars and one such
    /// dungeon with clears left. The loop stops at the first 3-star dungeon that still has clears.
    /// </summary>
    public void OneKeySweep()
    {
        if (eCurDunType != EDunType.eDunElite)
            return;

        FastBuf.static_var_config pStatic = ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config;
        if (pStatic != null && Info.accountLv < pStatic.OneKeySweep)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21513", pStatic.OneKeySweep.ToString()));
            return;
        }

        List<int> vecList = ConfigMgrHelper.GetListDunID(curChapterID, EDunType.eDunElite);

        bool bValueInNormal = false;
        bool bValueInElite = false;

        for (int i = 0; i < vecList.Count; i++)
        {
            int key = vecList[i];
            byte byDunStar = Info.GetDunStar((short)key);
            short remainClearCnt = (short)Info.GetRemainDungeonClearCount((short)key);
            
            if (byDunStar == 3)
            {
                bValueInNormal = true;
                if (remainClearCnt > 0)
                {
                    bValueInElite = true;
                    break;
                }
            }
        }

        // No elite dungeon with 3 stars gives UI0129; 3-star dungeons with no clears left give
        // UI21650.
        if (!bValueInNormal)
        {
            PageMgr.AddSystemMessage("UI0129");
            return;
        }

        if (!bValueInElite)
        {
            PageMgr.AddSystemMessage("UI21650");
            return;
        }

        FenviDex.JNetClient.Obj.SweepDunEliteFinish_REQ(Info.curSelectedDunID, (short)curChapterID);            
    }

    /// <summary>
    /// Stores the chapter and type for the next StartAdven; it does not redraw the page.
    /// </summary>
    public void SetDungeonInfo(int nChapterId, EDunType dunType)
    {
        curChapterID = nChapterId;
        this.dunType = (int)dunType;
    }

    /// <summary>
    /// Opens the dungeon shown in the boss panel. An elite boss is blocked until its normal chapter
    /// is cleared, and a dungeon past the current progress of its type gives UI0139 instead. When
    /// no row is found, progress is taken from the normal type.
    /// </summary>
    public void OpenDunInfo()
    {
        FastBuf.Dungeon_config pDungeon = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(nBossId);
        if (pDungeon != null && pDungeon.DunType == (int)EDunType.eDunElite && !Info.CheckClearNormalChapter((short)pDungeon.ChapterID))
        {
            PageMgr.AddSystemMessage("UI0815", pDungeon.ChapterID.ToString());
            return;
        }

        if (nBossId > Info.GetCurrentDungeon(pDungeon != null && pDungeon.DunType == (int)EDunType.eDunElite ? EDunType.eDunElite : EDunType.eDunNomal))
        {
            PageMgr.AddSystemMessage("UI0139");
        }
        else
        {
            OpenPopupDunInfo((short)nBossId);
        }
    }

    public void ShowChapterElt(RectTransform elt)
    {
        bool value;
    }

    public void ShowTalkPlayer()
    {
        Page pPage = PageMgr.Add("PopupTalkPlayer");
        BackgroundCapture.BlurFading(pPage);
    }

    /// <summary>
    /// Refreshes only the icons for the given elite dungeon and passes its list position plus one
    /// as the index and false as the last flag.
    /// </summary>
    public void UpdateEliteClearCnt(short sDunID)
    {
        if (eCurDunType != EDunType.eDunElite)
            return;

        for (int i = 0; i < listZoneElt.Count; i++)
        {
            if (listZoneElt[i].sDunID != sDunID)
                continue;

            listZoneElt[i].SetDunID(sDunID, EDunType.eDunElite, Info.GetRemainDungeonClearCount(sDunID), (byte)(i + 1), false);
        }
    }

    /// <summary>
    /// Sets showChapterInfo, which CloseChapterInfo clears; a second call while it is set does
    /// nothing.
    /// </summary>
    public void ViewChapterInfo(int chapterID)
    {
        FastBuf.Chapter_config chapter = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(chapterID);

        if (showChapterInfo)
            return;

        showChapterInfo = true;
    }

    /// <summary>
    /// 팔면체로 표시되고 있는 던전을 선택하면 던전 상세정보UI 출력
    /// </summary>
    /// <param name="sDunID"></param>
    public void OpenPopupDunInfo(short sDunID)
    {
        // A value of -1 logs an error; any other ID becomes Info.curSelectedDunID before
        // PopupDunInfo opens, marked as opened from this page.
        if (sDunID != -1)
        {
            Info.curSelectedDunID = sDunID;
            PageDunInfo pageDunInfo = (PageDunInfo)PageMgr.Add("PopupDunInfo");
            pageDunInfo.fromSelectZone = true;
        }
        else
            GameDebug.LogError("DunID == -1");
    }

    /// <summary>
    /// 챕터 별 보상
    /// </summary>
    public void RefreshChapterReward()
    {
        // Refreshes only the reward slots that GetChapterRewardElt has already looked up.
        foreach (var iter in dictChapterReward.Values)
        {
            iter.RefreshReward();
        }
    }

    public void RefreshEliteCount()
    {
        for (int i = 0; i < listZoneElt.Count; i++)
        {
            listZoneElt[i].UpdateEliteCount();
        }
    }

    public void ShowArrow(bool show)
    {
    }

    public void Close()
    {
        // Closing is routed through the command path, using the close_page command.
        ExcuteCommand("close_page");
    }
}
