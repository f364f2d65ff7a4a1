/*
 * Shows one dungeon's details on a small page: its name, description, stars, up to five monster
 * slots, drop slots, sweep-ticket and Gogi counts, and the prev/next arrows. Awake looks up the UI
 * nodes. OnEnable and Start both call SetDunInfo for Info.curSelectedDunID, which reads
 * Dungeon_config, rebuilds the slot children and calls RefreshTotSweepCnt to rebind the sweep
 * buttons. Button handlers check static_var_config unlock levels, stars, tickets, Gogi and VIP
 * limits in a fixed order. Each either stops with a message or popup, or sends a JNetClient
 * request. Auto play keeps its progress in m_autoStart, a countdown field and the shared
 * Info.jAccountInfo counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JDict;
using UtilSys;
using FenviDex;
using ContainerSys;
using JClass;

/// <summary>
/// A PageTiny whose state depends heavily on the global Info object: curSelectedDunID picks the
/// dungeon, and jAccountInfo supplies counts and unlock progress.
/// </summary>
public class PageDunInfo : PageTiny
{
    /// <summary>
    /// Set to the enabled instance in OnEnable. OnDestroy clears it only if it still points to this
    /// instance, so a newer page's reference survives an older page being destroyed.
    /// </summary>
    public static PageDunInfo obj;
    /// <summary>
    /// Restored into Info.curAdvDunType together with reservedSelectedDunID when "close_page" runs
    /// while Info.isFromGain is set.
    /// </summary>
    public static JDict.EDunType reservedAdvDunType;
    public static short reservedSelectedDunID;

    /// <summary>
    /// Gates MoveDungeon and the visibility of both arrows. When true, Awake hides PageSelectZone's
    /// arrow and OnDestroy shows it again.
    /// </summary>
    public bool fromSelectZone = false;

    private Button btnBuySweep;
    private ButtonEffect btnBuySweepeEffect;

    private Button btnSweep;
    private Button btnSweepX;
    private ButtonEffect btnSweepXEffect;

    private Button btnOK;

    private ButtonEffect btnAutoEffect;
    private Button btnAuto;

    private JDict.EDunType curDunType;
    private GradeStar gradeStar;

    /// <summary>
    /// Taken from the last consume item of the dungeon-ticket type found in RefreshTotSweepCnt. The
    /// field is not reset before that loop, so when no such item exists it keeps its earlier value,
    /// starting at 0.
    /// </summary>
    private int nTotSweepCnt;
    /// <summary>
    /// Resting x positions of the prev/next arrows, captured once in Awake; UpdateFocus offsets
    /// from these.
    /// </summary>
    private float posArrowL;
    private float posArrowR;

    /// <summary>
    /// Animation phase kept in [0, 2) by UpdateFocus; one full sine cycle of the arrow bounce.
    /// </summary>
    private float rateArrowMove;
    private RectTransform rtLeft;
    private RectTransform rtRight;
    /// <summary>
    /// Gogi cost of one run of the shown dungeon, copied from Dungeon_config.Gogi in SetDunInfo and
    /// used to cap sweep counts.
    /// </summary>
    private short sUseGogi;

    private Text textDesc;

    private Text textEliteCnt;
    private Text textEliteRefresh;
    private Text textEliteFighted;

    private Text textTitle;
    private Text textTotalSweep;
    private Text textCubic;
    private Text textValSweepX;

    private Text m_txtGogi;
    private Text m_txtUseGogi;

    private Transform transItemInfo;
    private Transform transMonInfo;

    private Transform trEliteInfo;
    private Transform trSweepInfo;

    /// <summary>
    /// Length of one auto-play run, read from the first static_var_config in Start; it reloads
    /// m_dunPlayOneTimeTemp.
    /// </summary>
    private int m_DungeonAutoPlayOneTime = 0;
    /// <summary>
    /// Countdown for the current auto-play run; AutoPlayCD decrements it by one per call and counts
    /// a run when it reaches 0.
    /// </summary>
    private int m_dunPlayOneTimeTemp = 0;

    private bool m_autoStart = false;

    private int m_iChapterID;

    private GameObject m_goAutoBattleNum;

    /// <summary>
    /// Opens the ticket purchase popup only once the account's top cleared adventure dungeon has
    /// reached DunSweepLevel; before that, it shows the chapter string for that level instead.
    /// </summary>
    public void BuySweep()
    {                
        var config = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
        if (Info.jAccountInfo.m_sTopAdvDunID < config.DunSweepLevel)
        {            
            string strChapter = ConfigMgrHelper.GetDunChapter(config.DunSweepLevel);
            PageMgr.AddSystemMessage(STR.Get("UI24058",strChapter),string.Empty,string.Empty,string.Empty);
            return;
        }
                
        PageMgr.AddBuySweep();
        
    }

    /// <summary>
    /// Each guard returns early, so their order decides which message the player sees: unlock
    /// level, ten-sweep VIP, three stars, the zero-count elite case, ticket count. Only then is a
    /// request sent.
    /// </summary>
    public void ClickSweep(short useSweep)
    {
        var config = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
        if (config != null && Info.jAccountInfo.m_sTopAdvDunID < config.DunSweepLevel && config.DunSweepLevel != -1)
        {
            // Splits a level id into groups of five: DunSweepLevel 12 gives level 3 and seven 2,
            // while 15 gives level 3 and seven 5 because an exact multiple stays in the earlier
            // group.
            int level = config.DunSweepLevel % 5 == 0 ? config.DunSweepLevel / 5 : config.DunSweepLevel / 5 + 1;
            int seven = config.DunSweepLevel % 5 == 0 ? 5 : config.DunSweepLevel % 5;            
            string msg = STR.Get("UI21354", level.ToString(), seven.ToString());
            PageMgr.AddSystemMessage(STR.Get("UI24052"), msg, "", "");
            return;
        }

        // Only the normal-dungeon multi-sweep button passes normalSweepVal, so the VIP check
        // applies to that count alone and never to the single sweep.
        if (curDunType == EDunType.eDunNomal && useSweep == Info.normalSweepVal && !Info.CanDunTenSweep())
        {
            int vip = Info.byVIPForTenSweep; //扫荡10次 所需vip等级
            PageMgr.AddRoadToVIP(STR.Get("UI0547", vip.ToString()), vip);
            return;
        }
                
        // Sweeping needs the full three stars on the selected dungeon; the string id is passed
        // as-is, not through STR.Get.
        if (Info.GetDunStar(Info.curSelectedDunID) < 3)
        {            
            PageMgr.AddSystemMessage("UI0129", string.Empty, string.Empty, string.Empty);
            return;
        }

        // RefreshTotSweepCnt binds 0 to the single-sweep button when an elite dungeon has no
        // clears left, so a 0 here means the remaining clears are used up and opens the buy flow.
        if (useSweep == 0)
        {
            Info.BuyEliteDungeonInit();
            return;
        }

        // Asking for more sweeps than tickets held opens the ticket purchase popup instead of
        // sending a request.
        if (useSweep > nTotSweepCnt)
        {
            PageMgr.AddBuySweep();
            return;
        }

        switch (curDunType)
        {            
            case EDunType.eDunNomal:
                JNetClient.Obj.SweepDunAdvFinish_REQ(Info.curSelectedDunID, useSweep);
                break;
            case EDunType.eDunElite:
                // The elite request sends -1 rather than useSweep, so the elite count is not taken
                // from the button.
                JNetClient.Obj.SweepDunEliteFinish_REQ(Info.curSelectedDunID, -1);
                break;
        }
    }

    /// <summary>
    /// Opens the elite clear-count purchase only for an elite dungeon with no remaining clears;
    /// otherwise it does nothing.
    /// </summary>
    public void EliteCountInit()
    {
        if (curDunType == EDunType.eDunElite && Info.GetRemainDungeonClearCount(Info.curSelectedDunID) <= 0)
        {
            Info.BuyEliteDungeonInit();
            return;
        }
    }

    /// <summary>
    /// On "close_page" after a visit flagged by Info.isFromGain, puts the saved dungeon id and type
    /// back into Info and clears the flag. Every command, including this one, is then passed on to
    /// the base page.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "close_page":
                if (Info.isFromGain)
                {                    
                    Info.isFromGain = false;

                    Info.curSelectedDunID = reservedSelectedDunID;
                    Info.curAdvDunType = reservedAdvDunType;
                }                               
                break;
        }

        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Checks run in order before buying more elite clears: the VIP tier must allow at least one
    /// buy, the refresh count must not be exhausted, and Cubic must cover the price. Only then is
    /// EliteDunInitBuy_REQ sent.
    /// </summary>
    public void FinishBuyEliteDunInit()
    {
        if (Info.GetVIPCount(ERefreshBuyType.eBuyEliteDunCnt) < 1)
        {
            int nVip = Info.GetLeastVIP(ERefreshBuyType.eBuyEliteDunCnt);
            PageMgr.AddRoadToVIP(STR.Get("UI0547", nVip.ToString()), nVip);
            return;
        }

        if (!Info.CheckCountVIPRefresh(ERefreshBuyType.eBuyEliteDunCnt, Info.curSelectedDunID))
        {
            PageMgr.AddRoadToVIP("UI1093", -1);
            return;
        }

        if (Info.jAccountInfo.m_nCubic < Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyEliteDunCnt, Info.curSelectedDunID))
        {
            PageMgr.AddNotEnoughCubic();
            return;
        }

        JNetClient.Obj.EliteDunInitBuy_REQ(Info.curSelectedDunID);
    }

    /// <summary>
    /// With Info.StrengthToggle set this does nothing; otherwise CheckStrength leads, if a config
    /// exists, to MoveSetPartyOK.
    /// </summary>
    public void MoveSetParty()
    {        
        if (!Info.StrengthToggle)
            CheckStrength();
    }

    /// <summary>
    /// Blocks opening the party popup for an elite dungeon with no remaining clears and offers the
    /// purchase instead.
    /// </summary>
    public void MoveSetPartyOK()
    {
        if (curDunType == EDunType.eDunElite && Info.GetRemainDungeonClearCount(Info.curSelectedDunID) <= 0)
        {
            Info.BuyEliteDungeonInit();
            return;
        }

        PageMgr.Add("PopupUnitInfo");
    }

    /// <summary>
    /// If the run costs more Gogi than the account holds and StrengthToggle is off, a message box
    /// with a toggle asks first. Its yes command is "Start_PageDunInfo" and its no command is
    /// "close_page". With the toggle on, or with enough Gogi, the battle request goes out at once.
    /// A missing config does nothing.
    /// </summary>
    public void StartBattle()
    {
        var config = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
        if (config != null)
        {
            if (config.Gogi > Info.jAccountInfo.m_sGogi)
            {
                if (!Info.StrengthToggle)
                {
                    PageMsgBox msg_box = PageMgr.AddMsgBox();
                    msg_box.SetTitle(STR.Get("UI0000"));
                    msg_box.SetText(STR.Get("UI24173"));
                    msg_box.SetToggleActive(true);
                    msg_box.SetBtnYes("UI0004","Start_PageDunInfo");
                    msg_box.SetBtnNo("UI0005", "close_page");
                }
                else
                {
                    StartBattleOk();
                }
            }
            else
            {                
                StartBattleOk();
            }
        }
    }

    /// <summary>
    /// The party type must be set to Battle before the start request, which sends the selected
    /// dungeon, two -1 arguments and the units chosen for battle.
    /// </summary>
    public void StartBattleOk()
    {
        Info.curPartyType = PartyType.Battle;
        JNetClient.Obj.DunAdvStart_REQ(Info.curSelectedDunID, -1, -1, Info.GetUnitIdsToBattle());
    }

    /// <summary>
    /// Only adds or subtracts one from the id; MoveDungeon rejects ids with no config or a chapter
    /// above the account level.
    /// </summary>
    public void NextDungeon()
    {
        MoveDungeon((short)(Info.curSelectedDunID + 1));
    }

    public void PrevDungeon()
    {
        MoveDungeon((short)(Info.curSelectedDunID - 1));
    }

    /// <summary>
    /// Recomputes ticket, Cubic and Gogi texts and rebinds both sweep buttons with fresh counts. It
    /// is called from SetDunInfo, so it runs on every dungeon change.
    /// </summary>
    public void RefreshTotSweepCnt()
    {
        foreach (var item in Info.jAccountInfo.m_dictComsumeItem)
        {
            var itemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.Value.m_sConsumeItemID);
            if (itemConfig == null)
            {
                continue;
            }

            if (itemConfig.Type != (int)EConsumeItemType.eTicketCompleteDungeon)
            {
                continue;
            }

            nTotSweepCnt = item.Value.m_nConsumeItemCnt;
        }

        textTotalSweep.text = nTotSweepCnt.ToString();
        textCubic.text = Info.jAccountInfo.m_nCubic.ToString();
        m_txtGogi.text = Info.jAccountInfo.m_sGogi.ToString();

        // The single-sweep button sends 1 unless it is switched to 0 for an exhausted elite
        // dungeon below.
        int nNormalNum = 1;
        int nEliteNum = (short)Info.GetRemainDungeonClearCount(Info.curSelectedDunID);
        // Multi-sweep count is the normal batch size or the elite remaining clears, capped by
        // tickets: normalSweepVal 10 with 4 tickets gives 4.
        int nNum = curDunType == EDunType.eDunNomal ? Info.normalSweepVal : nEliteNum;
        nNum = Math.Min(nNum, nTotSweepCnt);

        // Integer division before FloorToInt, so the result is already whole: 25 energy at 6 per
        // run gives 4. A stage whose Gogi is 0 skips the division and leaves iMaxNum at 0.
        int iMaxNum = sUseGogi > 0 ? Mathf.FloorToInt(Info.jAccountInfo.m_sGogi / sUseGogi) : 0;
        // A zero iMaxNum means no Gogi cap is applied, so with 3 Gogi and a cost of 6 the count
        // from above stays unchanged.
        if (iMaxNum > 0)
            nNum = Math.Min(nNum, iMaxNum);

        textValSweepX.text = STR.Get("UI0057") + " x " + nNum.ToString();

        // An elite dungeon with no clears left makes the single button send 0, which ClickSweep
        // turns into the purchase flow.
        if (curDunType == EDunType.eDunElite && nEliteNum == 0)
        {
            nNormalNum = 0;
        }

        trEliteInfo.gameObject.SetActive(curDunType == EDunType.eDunElite);
        // Checked through activeInHierarchy, so the remaining-count text is updated only when the
        // elite panel and its parents are active.
        if (trEliteInfo.gameObject.activeInHierarchy)
        {            
            textEliteCnt.text = nEliteNum.ToString() + "/1";                        
        }

        // Listeners are cleared first so repeated refreshes do not stack handlers; each new lambda
        // captures this call's counts.
        btnSweep.onClick.RemoveAllListeners();
        btnSweepX.onClick.RemoveAllListeners();

        btnSweep.onClick.AddListener(delegate { ClickSweep((short)nNormalNum); });
        btnSweepX.onClick.AddListener(delegate { ClickSweep((short)nNum); });
                
        var config = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
        // Once sweeping is unlocked, this clears the grey material that Awake applied and shows
        // exactly one of the multi-sweep and buy-ticket buttons, depending on whether tickets
        // remain.
        if (Info.jAccountInfo.m_sTopAdvDunID >= config.DunSweepLevel)
        {
            //扫荡开启判定
            btnSweepX.GetComponent<Image>().material = null;
            btnSweepX.gameObject.SetActive(nTotSweepCnt > 0);
            btnBuySweep.gameObject.SetActive(nTotSweepCnt <= 0);                
        }

    }

    /// <summary>
    /// Bounces the arrows using unscaled time, so they keep moving while Time.timeScale is 0. The
    /// phase grows 1.5 per second and wraps at 2, so a cycle lasts about 1.33 s. At phase 0.5 the
    /// sine is 1, putting the left arrow 10 units left of its rest and the right arrow 10 units
    /// right.
    /// </summary>
    public override void UpdateFocus()
    {
        base.UpdateFocus();

        rateArrowMove += Time.unscaledDeltaTime * 1.5f;
        if (rateArrowMove > 2f)
            rateArrowMove -= 2f;

        var sizeDelta = Mathf.Sin(rateArrowMove * Mathf.PI) * 10f;
        rtLeft.anchoredPosition = new Vector2(posArrowL - sizeDelta, rtLeft.anchoredPosition.y);
        rtRight.anchoredPosition = new Vector2(posArrowR + sizeDelta, rtRight.anchoredPosition.y);
    }

    /// <summary>
    /// Finds every UI node by path before any data is shown. Unity calls OnEnable after Awake, so
    /// the SetDunInfo there can already use these fields.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21210"), "background1");

        // CHILD paths after an IN call are looked up under the node it entered, and each OUT
        // closes one IN, so the calls must stay balanced for later lookups to resolve.
        Smart.BeginSearch(this);
        rtLeft = Smart.CHILD("Prev").transform as RectTransform;
        rtRight = Smart.CHILD("Next").transform as RectTransform;

        Smart.IN("Board");
        textTitle = Smart.CHILD<Text>("Desc/Title");
        textDesc = Smart.CHILD<Text>("Desc/Text");
        gradeStar = Smart.CHILD<GradeStar>("Desc/GradeStar");

        transMonInfo = Smart.CHILD("MonInfo").transform;
        transItemInfo = Smart.CHILD("ItemInfo").transform;

        trSweepInfo = Smart.CHILD("SweepInfo").transform;
        textTotalSweep = Smart.CHILD<Text>("Title/TotalVal");
        textCubic = Smart.CHILD<Text>("Title/text_dimond");
        m_txtGogi = Smart.CHILD<Text>("Title/TotalGogi");
        m_txtUseGogi = Smart.CHILD<Text>("Title/Strength/Text");

        m_goAutoBattleNum = Smart.CHILD("AutoBattleNum").gameObject;

        // Sweep Btn
        {
            Smart.IN("SweepInfo");

            btnSweep = Smart.CHILD<Button>("BtnSweep");
            btnSweepX = Smart.CHILD<Button>("BtnSweepX");
            btnSweepXEffect = Smart.CHILD<ButtonEffect>("BtnSweepX");
            textValSweepX = Smart.CHILD<Text>("BtnSweepX/Text");
            btnBuySweep = Smart.CHILD<Button>("BtnBuySweep");
            btnBuySweepeEffect = Smart.CHILD<ButtonEffect>("BtnBuySweep");
            btnOK = Smart.CHILD<Button>("BtnOK");

            btnAutoEffect = Smart.CHILD<ButtonEffect>("BtnAuto");

            btnAuto = Smart.CHILD<Button>("BtnAuto");

            Smart.OUT();
        }

        // Elite Info
        {
            trEliteInfo = Smart.IN("EliteInfo");

            textEliteCnt = Smart.CHILD<Text>("Remain");
            textEliteRefresh = Smart.CHILD<Text>("Refresh");
            textEliteFighted = Smart.CHILD<Text>("Fighted");

            Smart.OUT();
        }

        Smart.OUT();

        // Read after lookup and before any UpdateFocus call moves the arrows, so these hold the
        // layout's resting positions.
        posArrowL = rtLeft.anchoredPosition.x;
        posArrowR = rtRight.anchoredPosition.x;

        int dunID = ConfigMgrHelper.GetDunChapterIdByDupId(Info.curSelectedDunID);

        // Hides the zone page's own arrow while this page covers it; OnDestroy restores it under
        // the same condition.
        if (fromSelectZone && PageSelectZone.obj != null)
        {
            PageSelectZone.obj.ShowArrow(false);
        }

        var config = ConfigMgr.getInstance().GetFirstKey<static_var_config>();

        // Below the unlock levels the auto and multi-sweep buttons are greyed with a new material,
        // and the buy-ticket button is hidden. RefreshTotSweepCnt removes the sweep grey once
        // DunSweepLevel is reached.
        if (Info.jAccountInfo.m_sTopAdvDunID < config.DunAutoPlayLevel)
            btnAuto.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
        if (Info.jAccountInfo.m_sTopAdvDunID < config.DunSweepLevel)
        {
            btnSweepX.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
            btnBuySweep.gameObject.SetActive(false);
        }
                        
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
        {
            obj = null;
        }

        if (fromSelectZone && PageSelectZone.obj != null)
        {
            PageSelectZone.obj.ShowArrow(true);
        }
    }

    /// <summary>
    /// Loads the per-run auto-play length, refreshes the dungeon again, and starts auto play if the
    /// played counter is 0 or more. It then hides the counter widget and adds tutorial tags.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        static_var_config config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (config != null)
        {
            m_DungeonAutoPlayOneTime = config.DungeonAutoPlayOneTime;
        }

        SetDunInfo(Info.curSelectedDunID);
        
        CheckAutoPlayNew();

        m_goAutoBattleNum.SetActive(false);

        SetTutoiral();
    }

    /// <summary>
    /// Records the chapter id. Only orders 1 to 4 of chapter 1 are tagged: the page and the OK
    /// button each get a TutorialTag, reusing one already on the object or adding one, with a tag
    /// string per order.
    /// </summary>
    private void SetTutoiral()
    {
        Dungeon_config config = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
        if (config != null)
        {
            m_iChapterID = config.ChapterID;
            if (config.ChapterID == 1)
            {
                switch (config.OrderInChapter)
                {
                    case 1:
                        TutorialTag dunInfoTag11 = GetComponent<TutorialTag>();
                        if (dunInfoTag11 == null)
                        {
                            dunInfoTag11 = gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunInfoTag11 != null)
                        {
                            dunInfoTag11.SetTag("PageDunInfoNew11");
                        }
                        TutorialTag dunOkTag11 = btnOK.GetComponent<TutorialTag>();
                        if (dunOkTag11 == null)
                        {
                            dunOkTag11 = btnOK.gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunOkTag11 != null)
                        {
                            dunOkTag11.SetTag("dunBtnOk1-1");
                        }
                        break;
                    case 2:
                        TutorialTag dunInfoTag22 = GetComponent<TutorialTag>();
                        if (dunInfoTag22 == null)
                        {
                            dunInfoTag22 = gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunInfoTag22 != null)
                        {
                            dunInfoTag22.SetTag("PageDunInfoNew22");
                        }
                        TutorialTag dunOkTag22 = btnOK.GetComponent<TutorialTag>();
                        if (dunOkTag22 == null)
                        {
                            dunOkTag22 = btnOK.gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunOkTag22 != null)
                        {
                            dunOkTag22.SetTag("dunBtnOk1-2");
                        }
                        break;
                    case 3:
                        TutorialTag dunInfoTag33 = GetComponent<TutorialTag>();
                        if (dunInfoTag33 == null)
                        {
                            dunInfoTag33 = gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunInfoTag33 != null)
                        {
                            dunInfoTag33.SetTag("PageDunInfoNew33");
                        }
                        TutorialTag dunOkTag33 = btnOK.GetComponent<TutorialTag>();
                        if (dunOkTag33 == null)
                        {
                            dunOkTag33 = btnOK.gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunOkTag33 != null)
                        {
                            dunOkTag33.SetTag("dunBtnOk1-3");
                        }
                        break;
                    case 4:
                        TutorialTag dunInfoTag44 = GetComponent<TutorialTag>();
                        if (dunInfoTag44 == null)
                        {
                            dunInfoTag44 = gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunInfoTag44 != null)
                        {
                            dunInfoTag44.SetTag("PageDunInfoNew44");
                        }
                        TutorialTag dunOkTag44 = btnOK.GetComponent<TutorialTag>();
                        if (dunOkTag44 == null)
                        {
                            dunOkTag44 = btnOK.gameObject.AddComponent<TutorialTag>();
                        }
                        if (dunOkTag44 != null)
                        {
                            dunOkTag44.SetTag("dunBtnOk1-4");
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Continues to the party step only when the selected dungeon has a config.
    /// </summary>
    private void CheckStrength()
    {
        var config = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
        if (config != null)
        {          
            MoveSetPartyOK();
        }        
    }

    /// <summary>
    /// Returns false when the selected dungeon or its chapter has no config. It also returns false,
    /// with a message giving the required level, when the account level is below the chapter's
    /// ReqLevel.
    /// </summary>
    public static bool CanChangeToCurSelDun()
    {
        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
        if (dunConfig == null)
        {
            return false;
        }

        Chapter_config chapterConfig = ConfigMgr.getInstance().getByEntry<Chapter_config>((short)dunConfig.ChapterID);
        if (chapterConfig != null)
        {
            int accountLv = Info.accountLv;
            short sDunID = Info.GetCurrentDungeon(EDunType.eDunNomal);
            if (accountLv < chapterConfig.ReqLevel)
            {
                PageMgr.AddSystemMessage(STR.Get("UI0138", chapterConfig.ReqLevel.ToString()), string.Empty, string.Empty, string.Empty);                
                return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The chapter switch on the zone page happens before the level check, so it can change even
    /// when the move is then refused. The "PageDunInfo" tutorial tag gets OnDisable before and
    /// OnEnable after the switch in both cases.
    /// </summary>
    private void MoveDungeon(short sDunID)
    {
        if (!fromSelectZone) return;

        var dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(sDunID);
        if (dunConfig == null)
        {
            return;
        }
        if (PageSelectZone.obj && dunConfig.ChapterID != PageSelectZone.obj.GetCurChapterID())
        {
            PageSelectZone.obj.ChangeChapter(dunConfig.ChapterID);
        }

        TutorialTag dunInfoTag = TutorialTag.GetByTag("PageDunInfo");
        if (dunInfoTag != null)
        {
            dunInfoTag.SendMessage("OnDisable");
        }
        Chapter_config chapterConfig = ConfigMgr.getInstance().getByEntry<Chapter_config>((short)dunConfig.ChapterID);
        if (chapterConfig == null)
        {
            return;
        }

        // Only an account at or above the chapter's ReqLevel moves; otherwise the current dungeon
        // and its display stay as they were.
        if (Info.accountLv >= chapterConfig.ReqLevel)
        {
            Info.curSelectedDunID = sDunID;
            SetDunInfo(sDunID);
        }

        if (dunInfoTag != null)
        {
            dunInfoTag.SendMessage("OnEnable");
        }
    }

    /// <summary>
    /// Rebuilds the display from Info each time the page becomes active and registers this instance
    /// as obj.
    /// </summary>
    private void OnEnable()
    {
        SetDunInfo(Info.curSelectedDunID);

        obj = this;
    }

    /// <summary>
    /// An id of -1 or one with no config leaves the page untouched. Otherwise type, cost, texts,
    /// monster and drop slots, sweep buttons, stars and arrows are all rebuilt.
    /// </summary>
    private void SetDunInfo(short sDunID)
    {
        if (sDunID == -1)
        {
            return;
        }

        var config = ConfigMgr.getInstance().getByEntry<Dungeon_config>(sDunID);
        if (config == null)
        {
            return;
        }

        curDunType = (JDict.EDunType)config.DunType;

        sUseGogi = (short)config.Gogi;

        textTitle.text = ConfigMgrHelper.GetDungeonName(config.DunID, true);
        textDesc.text = STR.Get(config.DunDesc);

        SetMonSlot(config);
        SetDropSlot(config.GainShow);
        RefreshTotSweepCnt();


        byte cnt = Info.GetDunStar(sDunID);
        // SetGradeEx receives the count of missing stars out of 3, so a dungeon with 2 stars
        // earned passes 1.
        gradeStar.SetGradeEx(3, (byte)(3 - cnt), 31, "IconStar", GradeStar.eSort.Left);
        gradeStar.Resize(31, 1f);

        // The prev arrow needs a playable previous dungeon. The next arrow also needs this dungeon
        // to be at or below the top cleared id of its own type, normal or elite. Both require
        // fromSelectZone.
        bool bPrev = Info.CheckPlayableDungeon((short)(sDunID - 1));
        bool bNext = Info.CheckPlayableDungeon((short)(sDunID + 1));

        rtLeft.gameObject.SetActive(bPrev && fromSelectZone);
        if (curDunType == EDunType.eDunNomal)
        {
            rtRight.gameObject.SetActive(sDunID <= Info.jAccountInfo.m_sTopAdvDunID && bNext && fromSelectZone);
        }
        else if (curDunType == EDunType.eDunElite)
        {
            rtRight.gameObject.SetActive(sDunID <= Info.jAccountInfo.m_sTopEliteDunID && bNext && fromSelectZone);
        }

        m_txtGogi.text = Info.jAccountInfo.m_sGogi.ToString();
        // Shows cost over current Gogi, for example "6/25".
        m_txtUseGogi.text = config.Gogi + "/" + Info.jAccountInfo.m_sGogi;
    }

    /// <summary>
    /// Any played count of 0 or more refreshes the counter widget if present and calls
    /// StartAutoPaly, which also calls StartBattle.
    /// </summary>
    private void CheckAutoPlayNew()
    {
        if (Info.jAccountInfo.m_autoPlayedCount >= 0)
        {
            if (AutoBattleNum.obj != null)
            {
                AutoBattleNum.obj.SetNum();            
            }
            StartAutoPaly();
        }
        
    }

    /// <summary>
    /// Restores auto-play state from Info.dunAutoFightStatus for a dungeon id above 0. An
    /// unfinished run hides the sweep panel, copies the counts and recomputes the time left in the
    /// current run. A finished but unrewarded run copies the counts and stops.
    /// </summary>
    private void CheckAutoPlay()
    {
        if (Info.dunAutoFightStatus.sDunID > 0)
        {
            if (Info.dunAutoFightStatus.isComplete == false)
            {
                trSweepInfo.gameObject.SetActive(false);
                m_autoStart = true;
                Info.jAccountInfo.m_autoPlayedCount = Info.dunAutoFightStatus.iCompleteNum;
                Info.jAccountInfo.m_autoTotalCount = Info.dunAutoFightStatus.iAutoFightNum;

                m_autoStart = true;

                double utime = (TimeMgr.getInstance().ServerDateTime - Info.dunAutoFightStatus.autoFightStartTime).TotalSeconds;
                if (Info.dunAutoFightStatus.iCompleteNum == 0)
                {
                    // Time left equals the run length minus time elapsed since the run started: 60
                    // per run and 20 s elapsed leaves 40.
                    m_dunPlayOneTimeTemp = m_DungeonAutoPlayOneTime - (int)utime;
                }
                else
                {
                    // With runs already done, their full lengths are taken out of the elapsed time
                    // first: 60 per run, 2 done and 150 s elapsed give 60 - (150 - 120) = 30.
                    m_dunPlayOneTimeTemp = m_DungeonAutoPlayOneTime - ((int)utime - (Info.jAccountInfo.m_autoPlayedCount * m_DungeonAutoPlayOneTime));
                }

                StartAutoPaly();
            }

            if (Info.dunAutoFightStatus.isComplete == true)
            {
                if (Info.dunAutoFightStatus.isReward == false)
                {
                    trSweepInfo.gameObject.SetActive(false);
                    Info.jAccountInfo.m_autoPlayedCount = Info.dunAutoFightStatus.iCompleteNum;
                    Info.jAccountInfo.m_autoTotalCount = Info.dunAutoFightStatus.iAutoFightNum;
                    m_autoStart = false;
                    EndAutoPaly();
                }
            }
        }
    }

    /// <summary>
    /// Builds up to five reward slots from a random box's drops plus the dungeon's GroupExp and
    /// Gold entries. Exact duplicate type/value pairs are skipped, and items past the fifth still
    /// enter the duplicate list but get no slot.
    /// </summary>
    private void SetItemSlot(short sRandomBoxID)
    {
        List<KeyValuePair<ERandomBoxRewardType, int>> dropItems = ConfigMgrHelper.GetDropItems(sRandomBoxID);
        if (dropItems == null)
        {
            GameDebug.LogError("Invalid RandomBoxID: " + sRandomBoxID);
            return;
        }

        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
        if (dunConfig != null)
        {
            KeyValuePair<ERandomBoxRewardType, int> kGroupExp = new KeyValuePair<ERandomBoxRewardType, int>(ERandomBoxRewardType.eExp, dunConfig.GroupExp);
            KeyValuePair<ERandomBoxRewardType, int> kGroupGold = new KeyValuePair<ERandomBoxRewardType, int>(ERandomBoxRewardType.eGold, dunConfig.Gold);
            dropItems.Add(kGroupExp);
            dropItems.Add(kGroupGold);
        }

        // Slot n sits at x = -283 + 88n, so the third slot (n = 2) is at -107.
        float beginSlotPos = -283;
        float gapSlot = 88;        
        // Unity defers Destroy to the end of the frame, so childCount does not shrink inside this
        // loop and every old "Elt" child is visited.
        for (int i = 0; i < transItemInfo.childCount; i++)
        {
            Transform tr = transItemInfo.GetChild(i);
            if (tr.name.StartsWith("Elt"))
            {   
                UnityEngine.Object.Destroy(tr.gameObject);
            }
        }

        List<KeyValuePair<ERandomBoxRewardType, int>> dupDropItems = new List<KeyValuePair<ERandomBoxRewardType, int>>();
        int nDroppedItems = 0;
        foreach (var item in dropItems)
        {
            if(dupDropItems.Contains(item))
            {
                continue;
            }
            dupDropItems.Add(item);

            if (nDroppedItems >= 5)
            {
                continue;
            }
            GameObject goItem = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            goItem.name = "Elt" + nDroppedItems.ToString("000");

            RectTransform rtSlot = goItem.transform as RectTransform;
            rtSlot.SetParent(transItemInfo);
            rtSlot.InitTransform();
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150);
            rtSlot.anchoredPosition = new Vector2(beginSlotPos + nDroppedItems * gapSlot, 7);
            rtSlot.localScale = new Vector3(0.48f, 0.48f, 0.48f);

            DynamicSlot slot = goItem.GetComponent<DynamicSlot>();
            slot.SetBtnEnable(false);
            slot.showPiece = (item.Key == ERandomBoxRewardType.eUnitPiece || item.Key == ERandomBoxRewardType.eItemPiece);
            int iEventValue = 0;
            int iEliteUnitEvt = 0;
            // Event multipliers are 2 while the matching item or elite-unit event flag is on and 0
            // otherwise; unit slots use only the elite unit event value.
            switch (curDunType)
            {
                case EDunType.eDunNomal:
                    iEventValue = Info.isAdvNorItemEvent ? 2 : 0;
                    break;
                case EDunType.eDunElite:
                    iEventValue = Info.isAdvEliteItemEvent ? 2 : 0;
                    iEliteUnitEvt = Info.isAdvEliteUnitEvent ? 2 : 0;
                    break;
            }
            switch (item.Key)
            {
                case ERandomBoxRewardType.eUnit:
                case ERandomBoxRewardType.eUnitPiece:
                    slot.SetUnitID((short)item.Value, iEliteUnitEvt);
                    break;
                case ERandomBoxRewardType.eItem:
                case ERandomBoxRewardType.eItemPiece:
                {
                    slot.SetItemID((short)item.Value, iEventValue);
                    slot.AddNeedItemAlarmIcon((short)item.Value);
                }
                    break;
                case ERandomBoxRewardType.eConsumeItem:
                    slot.SetConsumeItemID( (short)item.Value, iEventValue);
                    break;
                case ERandomBoxRewardType.eExp:
                    slot.SetETC(EMoneyType.eExp, item.Value);
                    break;
                case ERandomBoxRewardType.eGold:
                    slot.SetETC(EMoneyType.eGold, item.Value);
                    break;
                case ERandomBoxRewardType.eGemstone:
                    slot.SetNewCommonID(ERandomBoxRewardType.eGemstone, item.Value, 1);
                    break;
            }
            slot.DestroyGarbageChild();
            TooltipCreator.Add(slot, false);

            nDroppedItems++;
        }

    }

    /// <summary>
    /// Replaces the "Elt" slots with one slot per '_'-separated "type|id" entry of the dungeon's
    /// GainShow string, for example "3|1001_10|500" gives item 1001 and gold 500. There is no
    /// five-slot cap here, and event values stay 0.
    /// </summary>
    private void SetDropSlot(string strDrop)
    {
        for (int i = 0; i < transItemInfo.childCount; i++)
        {
            Transform tr = transItemInfo.GetChild(i);
            if (tr.name.StartsWith("Elt"))
            {
                UnityEngine.Object.Destroy(tr.gameObject);
            }
        }

        string[] substrArr = strDrop.Split('_');
        float beginSlotPos = -283;
        float gapSlot = 88;
        for (int i = 0; i < substrArr.Length; i++)
        {
            string[] sliptArr = substrArr[i].Split('|');
            int itemType = -1;
            int itemID = -1;

            // int.TryParse writes 0 on failure, so an unparsable type becomes 0 and matches no
            // case, leaving an empty slot. An entry with no '|' keeps itemID at -1, and an empty
            // string still yields one slot.
            int.TryParse(sliptArr[0], out itemType);
            if (sliptArr.Length > 1)
                int.TryParse(sliptArr[1], out itemID);

            GameObject goItem = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            goItem.name = "Elt" + i.ToString("000");

            RectTransform rtSlot = goItem.transform as RectTransform;
            rtSlot.SetParent(transItemInfo);
            rtSlot.InitTransform();
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150);
            rtSlot.anchoredPosition = new Vector2(beginSlotPos + i * gapSlot , 7);
            rtSlot.localScale = new Vector3(0.48f, 0.48f, 0.48f);

            DynamicSlot slot = goItem.GetComponent<DynamicSlot>();
            slot.SetBtnEnable(false);
            int iEventValue = 0;
            int iEliteUnitEvt = 0;
            switch (itemType)
            {
                case 1: // 캐릭터
                case 2:
                    slot.SetUnitID((short)itemID, iEliteUnitEvt);
                    break;
                case 3: // 아이템
                case 4:
                    {
                        slot.SetItemID((short)itemID, iEventValue);
                        slot.AddNeedItemAlarmIcon((short)itemID);
                    }
                    break;
                case 5: // 소모품
                    slot.SetConsumeItemID((short)itemID, iEventValue);
                    break;
                case 9: // 경험치
                case 60: // 연합경험
                    slot.SetETC(EMoneyType.eExp, itemID);
                    break;
                case 10: // 골드
                case 52: // 연합골드
                    slot.SetETC(EMoneyType.eGold, itemID);
                    break;
                case 8: // 보석
                    slot.SetNewCommonID(ERandomBoxRewardType.eGemstone, itemID, 0);
                    break;
            }
            slot.DestroyGarbageChild();
            TooltipCreator.Add(slot, false);
        }
    }

    /// <summary>
    /// Fills up to five monster slots for the dungeon's monster group. Weak, Strong and
    /// BossAssistant units are added once per distinct icon, while Boss units are always inserted
    /// at the front. If the group lookup returns null, the old "Mon" slots are left in place.
    /// </summary>
    private void SetMonSlot(Dungeon_config dunInfo)
    {
        Dictionary<byte, List<short>> plist = ConfigMgrHelper.GetListMonID((short)dunInfo.MonGroup);
        if ( plist == null)
        {
            return;
        }

        List<short> monList = new List<short>();
        List<string> iconList = new List<string>();

        foreach (var item in plist)
        {            
            List<short> lslist = item.Value;
            for (int i = 0; i < lslist.Count; ++i)
            { 
                Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(lslist[i]);
                if (unitInfo == null)
                {
                    continue;
                }

                switch ((MonType)item.Key)
                {
                    case MonType.Weak:
                    case MonType.Strong:
                    case MonType.BossAssistant:
                        if (!iconList.Contains(unitInfo.Icon))
                        {
                            monList.Add((short)unitInfo.UnitID);
                            iconList.Add(unitInfo.Icon);
                        }
                        break;
                    case MonType.Boss:
                        // Each boss is inserted at index 0, so with several bosses the last one
                        // read comes first.
                        monList.Insert(0, (short)unitInfo.UnitID);
                        break;
                }
            }
        }
        for (int i = 0; i < transMonInfo.childCount; i++)
        {
            Transform tr = transMonInfo.GetChild(i);
            if (tr.name.StartsWith("Mon"))
            {                
                UnityEngine.Object.Destroy(tr.gameObject);
            }
        }

        for (int i = 0; i < monList.Count; i++)
        {
            if (i >= 5)
            {
                break;
            }
            GameObject goMon = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            goMon.name = "Mon" + i.ToString("000");


            RectTransform rtSlot = goMon.transform as RectTransform;
            rtSlot.SetParent(transMonInfo);
            rtSlot.InitTransform();
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150);
            rtSlot.anchoredPosition = new Vector2(-283 + 88 * i, 7);
            rtSlot.localScale = new Vector3(0.48f, 0.48f, 0.48f);

            DynamicSlot slot = goMon.GetComponent<DynamicSlot>();
            slot.SetBtnEnable(false);
            slot.SetUnitID(monList[i]);

            // The first slot always gets the Boss child enabled; both branches set the same level
            // from the dungeon config.
            if (i == 0)
            {
                Any.CHILD(slot.transform, "Boss").gameObject.SetActive(true);
                slot.SetUnitLv((short)dunInfo.Level);
            }
            else
            {
                slot.SetUnitLv((short)dunInfo.Level);
            }
            slot.DestroyGarbageChild();
            TooltipCreator.Add(slot, false);
        }
    }    

    /// <summary>
    /// When the page loses the top position, an auto fight waiting for its reward sets
    /// Info.b_isCloseMySelf if the page came from the zone page. Otherwise the zone page is
    /// reopened if it has been closed.
    /// </summary>
    public override void OnLeaveTop()
    {
        if (obj != null)
        {
            if (Info.dunAutoFightStatus.sDunID > 0 && Info.dunAutoFightStatus.isReward == false)
            {
                if (obj.fromSelectZone)
                {         
                    Info.b_isCloseMySelf = true;
                }
            }
            else
            {
                if (obj.fromSelectZone && PageSelectZone.obj == null)
                {
                    CommonFun.OpenPageSelectZone();
                }
            }
        }
    }

    #region Auto play
    /// <summary>
    /// Applies the same groups-of-five message as ClickSweep for DunAutoPlayLevel. It then requires
    /// enough Gogi for one run and three stars before opening the auto-play popup with the run
    /// cost.
    /// </summary>
    public void OpenAutoPage()
    {
        var config = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
        if (config !=null && Info.jAccountInfo.m_sTopAdvDunID < config.DunAutoPlayLevel && config.DunAutoPlayLevel != -1 )
        {
            int level = config.DunAutoPlayLevel % 5 == 0 ? config.DunAutoPlayLevel / 5 : config.DunAutoPlayLevel / 5 + 1;
            int seven = config.DunAutoPlayLevel % 5 == 0 ? 5 : config.DunAutoPlayLevel % 5;            
            string msg = STR.Get("UI21354", level.ToString(), seven.ToString());
            PageMgr.AddSystemMessage(STR.Get("UI24052"), msg, "", "");
            return;
        }
        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
        if (dunConfig == null)
        {
            return;
        }
        if (Info.jAccountInfo.m_sGogi < dunConfig.Gogi)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24192"), string.Empty, string.Empty, string.Empty);
            return;
        }
       
        if (Info.GetDunStar(Info.curSelectedDunID) < 3)
        {
            PageMgr.AddSystemMessage("UI24195", string.Empty, string.Empty, string.Empty);
            return;
        }

        PageAutoPlay pageAutoPlay = (PageAutoPlay)PageMgr.Add("PopupAutoPlay");
        if (pageAutoPlay != null)
        {
            pageAutoPlay.isDun = true;
            pageAutoPlay.m_useGogi = dunConfig.Gogi;         
        }                        
    }

    /// <summary>
    /// Marks auto play active, lowers the shared played counter by one, shows and refreshes the
    /// counter widget, then starts a battle through StartAutoPaly.
    /// </summary>
    public void OpenAutoPlayed(int dunPlayOneTime)
    {
        m_autoStart = true;
        Info.jAccountInfo.m_autoPlayedCount = Info.jAccountInfo.m_autoPlayedCount - 1;
        m_goAutoBattleNum.SetActive(true);
        if (AutoBattleNum.obj != null)
        {
            AutoBattleNum.obj.SetNum();
        }

        StartAutoPaly();
    }

    /// <summary>
    /// Each call advances one countdown tick while auto play is active. When the countdown reaches
    /// 0 the played count rises by one. If runs remain the countdown restarts; otherwise auto play
    /// stops and the status is marked complete but unrewarded. With a total of 3 and 2 played, this
    /// tick makes 3 and ends.
    /// </summary>
    private void AutoPlayCD()
    {
        if (m_autoStart == false)
            return;

        if (m_dunPlayOneTimeTemp > 0)
        {
            m_dunPlayOneTimeTemp--;
            return;
        }
        else
        {
            if (m_dunPlayOneTimeTemp <= 0)
            {
                Info.jAccountInfo.m_autoPlayedCount = Info.jAccountInfo.m_autoPlayedCount + 1;
            }

            if (Info.jAccountInfo.m_autoPlayedCount < Info.jAccountInfo.m_autoTotalCount)
            {                
                m_dunPlayOneTimeTemp = m_DungeonAutoPlayOneTime;
            }
            else
            {
                m_autoStart = false;
                EndAutoPaly();

                Info.dunAutoFightStatus.isComplete = true;
                Info.dunAutoFightStatus.isReward = false;                
            }
        }
    }

    public void EndAutoPaly()
    {
        
        m_autoStart = false;
        
    }

    /// <summary>
    /// Besides setting the flag, this sends a battle start through StartBattle's Gogi check each
    /// time it is called.
    /// </summary>
    public void StartAutoPaly()
    {
        m_autoStart = true;
        StartBattle();
     }



    #endregion

    /// <summary>
    /// Shows the sweep panel again after CheckAutoPlay hid it.
    /// </summary>
    public void CloseAutoPlay()
    {      
        trSweepInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// The message box built in HandEndAutoPlay uses "GetReward" as its yes command. This requests
    /// the end of the auto fight for the selected dungeon.
    /// </summary>
    public void GetReward()
    {
        JNetClient.Obj.RequestDunAutoFightEnd_REQ(Info.curSelectedDunID);
    }

    /// <summary>
    /// Asks for confirmation to end auto play, showing the played counter plus one. Yes issues
    /// "GetReward" and no issues "close_page".
    /// </summary>
    public void HandEndAutoPlay()
    {
        PageMsgBox msg_box = PageMgr.AddMsgBox();
        msg_box.SetTitle(STR.Get("UI0000"));
        msg_box.SetText(STR.Get("UI24264",(Info.jAccountInfo.m_autoPlayedCount + 1).ToString()));
        msg_box.SetBtnYes("UI0004", "GetReward");
        msg_box.SetBtnNo("UI0005", "close_page");
    }

}
