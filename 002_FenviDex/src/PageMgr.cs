/*
 * Keeps the game's UI page stack and all the helpers that open popups, messages and scenes. Add
 * finds or instantiates a prefab and hands it to Register, which sets its sorting order, disables
 * input on the pages it covers and pushes it onto listPage. RemoveTop pops a page, re-enables the
 * pages beneath it and promotes one queued Top-layout page. Message-box helpers attach
 * comma-separated command strings to buttons, and ExcuteCommand decodes those strings: "+" opens a
 * page and ">" loads a scene. Update pumps the network clients every frame, handles Escape and
 * drains the queued tutorial talks. The static state is shared by all instances and is reset by
 * _init when the root page wakes, so the root must exist before any page is registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using UtilSys;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class PageMgr : Page
{
    /// <summary>
    /// Gate scene names. IsSceneCantBackFrom treats all three as gate scenes, while GateScene and
    /// GetDatNightTypeByScene only pick between the two Night02 variants.
    /// </summary>
    private const string CONTENTS_GATE = "ContentsGate";
    private const string CONTENTS_GATE_NIGHT02 = "ContentsGate_Night02_N1";
    private const string CONTENTS_GATE_NIGHT02_D1 = "ContentsGate_Night02_D1";
    /// <summary>
    /// Scene history read by Back, which reloads its last entry. This file never adds to it or
    /// removes from it.
    /// </summary>
    public static List<string> listScene = new List<string>();
    /// <summary>
    /// Sorting order for every Top-layout page, as returned by GetSortingOrder. Awake also divides
    /// the screen height by this value to get the drag threshold.
    /// </summary>
    public const int LAYOUT_TOP_SORTING_ORDER = 40;
    /// <summary>
    /// Offset added for overlay pages in GetSortingOrder, so overlay pages start at 21 and
    /// non-overlay pages start at 1.
    /// </summary>
    public const int TOP_BAR_SORTING_ORDER = 20;
    /// <summary>
    /// Set by BlackMarketOpen and cleared by CheckOpenBlackMarket once its message box has been
    /// shown.
    /// </summary>
    private static bool blackMarketOpen = false;   
    private bool init;
    private const string PAGE_GATE_NAME = "PageGate";
    public static readonly string DungeonSceneName = "DungeonGate";
    
    /// <summary>
    /// The root page, assigned in _init. Register and RemoveTop treat it as the bottom of the
    /// stack, at index -1, beneath every entry in listPage.
    /// </summary>
    public static PageMgr obj = null;
    /// <summary>
    /// The page that currently receives focus: the last page in listPage, or obj when the list is
    /// empty. Update calls UpdateFocus on it every frame, and Register reads its canvas, so it must
    /// be set before pages are added.
    /// </summary>
    public static Page focused;
    /// <summary>
    /// True while no stacked page sits above the root. While it is true, Back loads the previous
    /// scene instead of popping a page.
    /// </summary>
    public static bool onlyRootPage = true;
    public static bool package_loaded = false;
    /// <summary>
    /// When true, Register returns pages without stacking them, and RemoveTop(Page) returns without
    /// doing anything.
    /// </summary>
    public static bool prohibit_register = false;
    /// <summary>
    /// Last result computed by GetDatNightTypeByScene.
    /// </summary>
    private static DayNightType dayNightType = DayNightType.Day;
    public enum DayNightType
    {
        Day = 0,
        Night,
        Dungeon
    }
    public static string sceneCantBackTo = "Battle";
    public static bool using_extern_camera = false;
    private static bool extraUICam = false;
    /// <summary>
    /// The page stack. Its last entry is the topmost page, and focused normally points to it.
    /// </summary>
    private static List<Page> listPage = new List<Page>();
    /// <summary>
    /// Top-layout pages that arrived while another Top page held focus. They are kept inactive in
    /// arrival order, and RemoveTop registers them one at a time.
    /// </summary>
    private static List<Page> listTopReserved = new List<Page>();
    private static List<short> reservedTalkBox = new List<short>();
    /// <summary>
    /// Cached cameras. GetUICam finds or builds the first two and GetUIEffectCam builds the third.
    /// OnDestroy clears only ui_camera and ui_cameraEx.
    /// </summary>
    private static Camera ui_camera = null;
    private static Camera ui_cameraEx = null;
    private static Camera ui_eff_camera = null;
    /// <summary>
    /// Command stored by LoadScene. OpenCallBackPage later runs it through ExcuteCommand.
    /// </summary>
    public static string sCallbackPageName = string.Empty;
    /// <summary>
    /// One queued automatic talk: the talk data, whether it must wait instead of playing at once,
    /// and the callback handed to StartTalkBox.
    /// </summary>
    public class talkInfoALL
    {
        public JTalkInfo talkInfo { get; set; }
        public bool remove { get; set; }
        public Action action { set; get; }
    }
    /// <summary>
    /// Queue of pending automatic talks. CheckAutoStartTalkBox fills it, and TutorialOrderExe and
    /// DelectTalkInfoById empty it. CheckAutoStartTalkBox never adds a second entry with the same
    /// group id.
    /// </summary>
    private static  List<talkInfoALL> talkInfoAlls = new List<talkInfoALL>();
    public static bool IsFirstLoadGateSence = true;
    public static bool IsNewAccount = false;
    public static bool IsHaveShowGc = false;

    /// <summary>
    /// Per-instance quality listeners. RefreshQuality calls Adjust on each of them.
    /// </summary>
    private List<Quality> qualities = new List<Quality>();
    protected PageMgr() { }

    public static void BlackMarketOpen()
    {
        blackMarketOpen = true;
    }

    /// <summary>
    /// Runs from Update once an account is loaded, but it does real work only on the frames when
    /// the repeating refresh timer reports that it is due.
    /// </summary>
    void CheckGameInfo()
    {
        if (RemainTime.Check(RemainTime.EType.eRpeat_CheckRefreshTimeAlarmIcon))
        {
            if (PageBattleResultNew.obj != null || PageChangeScene.obj == null || PageLoading.obj == null)
            {
                CheckLevelUp();
            }
            AlarmIcon.CheckAlarms_Time();
        }
    }
    int prevGWRemainTime = 0;
    /// <summary>
    /// Shows the guild-war points message on the tick when the remaining time first reaches either
    /// threshold. It only applies inside a GuildWarPVP world or on the guild war play page.
    /// </summary>
    void CheckGuildWarIncreasePt()
    {
        bool ok = false;
        if (World.single)
        {
            ok = (World.single.eWorldType == World.Type.GuildWarPVP);
        }
        else
        {
            ok = (PagePlayGuildWar.obj != null);
        }

        if (!ok)
            return;

        int remainTime = RemainTime.Get(RemainTime.EType.eGuildWar);
        // Each threshold is the config finish time minus an increase time, multiplied by 60. For
        // example, a finish time of 30 and an increase time of 10 give 1200, which is compared
        // with the guild war remaining-time value.
        int lastMinute1 = (int)((byte)ConfigMgrHelper.GetOldStaticConfig("GuildWarFinishTime") - Info.GuildWarManager.increase_time[0]) * 60;
        int lastMinute2 = (int)((byte)ConfigMgrHelper.GetOldStaticConfig("GuildWarFinishTime") - Info.GuildWarManager.increase_time[1]) * 60;

        // The previous value is compared so that the message fires only on the transition. If the
        // remaining time stays at 1200 over several frames, the message shows just once.
        var showMsg = ((remainTime == lastMinute1 && prevGWRemainTime != lastMinute1) ||
                       (remainTime == lastMinute2 && prevGWRemainTime != lastMinute2));
        if (showMsg)
        {
            Info.AddSystemMsg(STR.Get("UI0244"), STR.Get("UI0842"), false, false, true);
        }
        // Stores this frame's value so the next call can detect the transition.
        prevGWRemainTime = RemainTime.Get(RemainTime.EType.eGuildWar);
    }

    /// <summary>
    /// Opens the level-up popup only while PageLevelUp.showLevelUpPage is set. The flag is not
    /// cleared here.
    /// </summary>
    void CheckLevelUp()
    {
        if (PageLevelUp.showLevelUpPage == false)
        {
            return;
        }
        Add("PopupLevelUp");

        if (Info.accountLv == 2)
        {
        }
        else if (Info.accountLv > 2 && Info.accountLv % 5 == 0)
        {
            string lvNum = "level";
            lvNum += Info.accountLv;
            lvNum += "_achieved";
        }
    }
    
    /// <summary>
    /// Shows the black-market prompt once per BlackMarketOpen call. While a sweep result is open
    /// the flag stays set, so the prompt is deferred until that page closes.
    /// </summary>
    void CheckOpenBlackMarket()
    {
        if (blackMarketOpen == false)
        {
            return;
        }
        if (null != PageSweepResult.obj)
        {
            return;
        }
        PageMsgBox msgBox = AddMsgBox();
        msgBox.SetTitle(STR.Get("UI0000"));
        msgBox.SetText(STR.Get("UI0875"));
        // The Yes command "+PopupShop,Type:8" goes through ExcuteCommand: it opens PopupShop and
        // passes "Type:8" to InterpretOption.
        msgBox.SetBtnYes("UI1073", "+PopupShop,Type:8");
        msgBox.SetBtnNo("UI1074", null);
        blackMarketOpen = false;
    }

    /// <summary>
    /// Creates the quest alarm only when none exists, no unit info page is open, at least one
    /// completed quest is pending, the player is outside any world or in a labyrinth field, and no
    /// dimension page blocks escape.
    /// </summary>
    void CheckQuestAlarm()
    {
        if (QuestAlarm.obj != null) return;

        if (null != PageUnitInfo.obj) return;

        if (Info.questCompList.Count <= 0) return;

        if (World.single && World.single.eWorldType != World.Type.LabyrinthField)
            return;

        if (PageDimension.obj != null && PageDimension.obj.canNotEscape)
        {
            return;
        }

        UnityEngine.GameObject qa = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("QuestAlarm"));
        // Strips "(Clone)" so that lookups by name see the prefab name.
        qa.name = qa.name.Replace("(Clone)", string.Empty);
    }

    /// <summary>
    /// Applies the quality setting to every registered listener and to the active world, if one
    /// exists.
    /// </summary>
    public void RefreshQuality()
    {
        foreach (Quality q in qualities) q.Adjust();
        if (World.single) World.single.AdjustQuality();
    }
    public void RegisterQuality(Quality quality)
    {
        qualities.Add(quality);
    }
    public void UnregisterQuality(Quality quality)
    {
        qualities.Remove(quality);
    }

    /// <summary>
    /// Replays the command stored by LoadScene. "open_dun_info" runs at once; any other command
    /// runs 0.1 s later. The delayed lambda reads sCallbackPageName when it fires, so a change made
    /// within that 0.1 s changes what runs.
    /// </summary>
    protected void OpenCallBackPage()
    {
        if (!string.IsNullOrEmpty(sCallbackPageName))
        {
            if (sCallbackPageName == "open_dun_info")
            {
                ExcuteCommand(sCallbackPageName);
            }
            else
            {
                CoroutineMgr.single.PerformAfterSeconds(0.1f, () => { ExcuteCommand(sCallbackPageName); });
            }
        }
    }

    /// <summary>
    /// Scene names take precedence. Otherwise the server hour decides: hours 7 through 17 give Day,
    /// and any other hour gives Night. For example, hour 18 gives Night and hour 7 gives Day. The
    /// result is also cached in dayNightType.
    /// </summary>
    public static PageMgr.DayNightType GetDatNightTypeByScene()
    {
        string scene = Application.loadedLevelName;
        GameDebug.LogWarning("scene____:" + scene);

        if  (scene == CONTENTS_GATE_NIGHT02)
            dayNightType =  PageMgr.DayNightType.Night;

        else if (scene == CONTENTS_GATE_NIGHT02_D1)
            dayNightType =  PageMgr.DayNightType.Day;

        else if (scene == DungeonSceneName)
            dayNightType =  PageMgr.DayNightType.Dungeon;
        else
        {
            int hour = (TimeMgr.getInstance().ServerDateTime).Hour;
            if (hour >= 7 && hour < 18)
                dayNightType =  PageMgr.DayNightType.Day;
            else
                dayNightType =  PageMgr.DayNightType.Night;
        }

        return dayNightType;
    }

    public static bool IsSceneCantBackFrom(string scene)
    {
        return scene == CONTENTS_GATE
            || scene == CONTENTS_GATE_NIGHT02
            || scene == CONTENTS_GATE_NIGHT02_D1;
    }
    /// <summary>
    /// Uses the same 7-to-17 hour window as GetDatNightTypeByScene: D1 during the day and N1
    /// otherwise.
    /// </summary>
    public static string GateScene
    {
        get
        {
            int hour = (TimeMgr.getInstance().ServerDateTime).Hour;
            if (hour >= 7 && hour < 18)
                return CONTENTS_GATE_NIGHT02_D1;

            else
                return CONTENTS_GATE_NIGHT02;
        }
    }

    [Obsolete("Use IsSceneCantBackFrom to instanced")]
    public static bool IsGateScene(string scene)
    {
        return IsSceneCantBackFrom(scene);
    }

    /// <summary>
    /// Opening PopupDunInfo when the current selection cannot be used resets the selected dungeon
    /// to the current normal dungeon minus one. Pages that Info reports as abandoned are never
    /// opened.
    /// </summary>
    public static Page Add(string prefab_name)
    {
        if (prefab_name == "PopupDunInfo" && !PageDunInfo.CanChangeToCurSelDun())
        {
            Info.curSelectedDunID = (short)(Info.GetCurrentDungeon(JDict.EDunType.eDunNomal) - 1);
        }
        if (Info.PageAbadoned(prefab_name))
        {
            return null;
        }

        Page page = Add(UIContainer.single.Get(prefab_name));
        // The page-load callback runs with the prefab name even when Add(GameObject) returned
        // null.
        CommandMgr.sharedMgr().ExecutePageLoadCallBack(prefab_name);
        return page;
    }

    public void TerminateBattle(string pageName = "")
    {
        // The coroutine runs on CoroutineMgr.single, not on this page.
        CoroutineMgr.single.StartCoroutine(_TerminateBattle(pageName));
    }

    /// <summary>
    /// There are three paths. If a play page exists, it backs out of the scene, or stops early
    /// without terminating when the battle has already completed. During a scene change or bridge,
    /// it waits for the play page first. Otherwise it clears every page except pageName. Each path
    /// that does not stop early then terminates the battle by troop fight type.
    /// </summary>
    private IEnumerator _TerminateBattle(string pageName = "")
    {
        GameDebug.Log("TerminateBattle ");
        if (null != JDRPagePlay.obj)
        {
            if(XSingleton<WorldView>.Singleton.BattleCompleted)
                yield break;
            JDRPagePlay.obj.BackScene(true);
        }
        else if ((null != PageChangeScene.obj) || (null != Bridge.Obj))
        {
            // Waits one frame at a time until the play page appears, with no time limit.
            while (null == JDRPagePlay.obj)
            {
                yield return null;
            }
            JDRPagePlay.obj.BackScene(true);

        }
        else
        {
            RemoveAllPageWithOutPage(pageName);
        }

        XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
    }

    /// <summary>
    /// Copies both lists first because RemoveTop changes listPage during the loop. Reserved pages
    /// also go through RemoveTop(Page). An empty pageName removes everything. Names match
    /// GameObject names, which Add sets to the prefab name.
    /// </summary>
    public static void RemoveAllPageWithOutPage(string pageName = "" )
    {
        List<Page> tempAllPages = new List<Page>();

        foreach (Page p in listPage)
        {
            tempAllPages.Add(p);
        }

        foreach (Page p in listTopReserved)
        {
            tempAllPages.Add(p);
        }

        for (int i = 0; i < tempAllPages.Count; i++)
        {
            Page p = tempAllPages[i];
            if (p == null)
            {
                continue;
            }
            if (!string.IsNullOrEmpty(pageName))
            {
                if (p.name == pageName)
                {
                    continue;
                }
                else
                {
                    RemoveTop(p);
                }
            }
            else
            {
                RemoveTop(p);
            }
            
        }
    }

    /// <summary>
    /// The ChangeScene prefab only removes the loading page. Any other prefab first pops the stack
    /// back to the newest quick-menu page if the new page comes from the quick menu. It then pops
    /// any existing page with the same name along with everything above it, and finally
    /// instantiates and registers the new page.
    /// </summary>
    public static Page Add(GameObject prefab)
    {
        if(prefab == null)
        {
            return null;
        }
        if (prefab.name == "ChangeScene")
        {
            if (PageLoading.obj != null)
            {
                RemoveTop(PageLoading.obj);
            }
        }
        else
        {
            Page page = prefab.GetComponent<Page>();
            if (page && page.from_quickmenu)
            {
                // Finds the newest quick-menu page. If there is none, index stays at Count and the
                // pop loop below does not run.
                int index = listPage.Count;
                for (int i = listPage.Count - 1; i >= 0; --i)
                {
                    if (listPage[i].from_quickmenu)
                    {
                        index = i;
                        break;
                    }
                }
                for (int i = listPage.Count - 1; i >= index; --i)
                {
                    RemoveTop(false);
                }
            }

            // Example: with listPage [A, B, C], adding B sets index2 to 1. RemoveTop(false) is
            // then called twice, which skips Top-layout pages, before a fresh B is created.
            int index2 = listPage.Count;
            for (int i = listPage.Count - 1; i >= 0; --i)
            {
                if (listPage[i].name == prefab.name)
                {
                    index2 = i;
                    break;
                }
            }
            for (int i = listPage.Count - 1; i >= index2; --i)
            {
                RemoveTop(false);
            }
        }

        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefab);
        // Renames the instance to the prefab name so that the name-based checks above and in
        // RemoveAllPageWithOutPage can match it.
        obj.name = prefab.name;

        Page newPage = obj.GetComponent<Page>();
        if (newPage == null)
        {
            // The Page component may sit on a child object instead of the root.
            newPage = obj.GetComponentInChildren<Page>();
        }

        return Register(newPage);
    }

    /// <summary>
    /// Shows the unit price plus totals for both counts. For example, with CubicPrice 5 and counts
    /// 10 and 100, the lines read 50 and 500. Yes buys buyCount2, No buys buyCount1, and both send
    /// "finish_buy_consume_item,id,count". SetBtnX(null) is passed for the close button.
    /// </summary>
    public static void AddBuyConsumeItem(short consumeItemID, int buyCount1, int buyCount2)
    {
        ConsumeItem_config consumeItemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(consumeItemID);
        string buyMessage = STR.Get("UI0903", STR.Get(consumeItemConfig.Name), consumeItemConfig.CubicPrice.ToString())
                          + "\n<color=#cccccc>" + STR.Get("UI1111", buyCount1.ToString(), (consumeItemConfig.CubicPrice * buyCount1).ToString())
                          + "\n" + STR.Get("UI1111", buyCount2.ToString(), (consumeItemConfig.CubicPrice * buyCount2).ToString()) + "</color>";
        PageMsgBox msgBox = AddMsgBox();
        msgBox.SetTitle("UI0000");
        msgBox.SetText(buyMessage);
        msgBox.SetBtnYes(STR.Get("UI1109", buyCount2.ToString()), "finish_buy_consume_item," + consumeItemConfig.ConsumeItemID + "," + buyCount2);
        msgBox.SetBtnNo(STR.Get("UI1109", buyCount1.ToString()), "finish_buy_consume_item," + consumeItemConfig.ConsumeItemID + "," + buyCount1);
        msgBox.SetBtnX(null);
    }
    public static void AddDisperseGuild()
    {
        PageMsgBox msgBox = AddMsgBox();
        msgBox.SetTitle("UI0330");
        msgBox.SetText(STR.Get("UI21666"));
        msgBox.SetBtnYes("UI21327", "guild_disperse_confirm");
    }
    public static void CheckIsCreateBloodBrother()
    {
        PageMsgBox msgBox = AddMsgBox();
        msgBox.SetTitle("UI0000");
        msgBox.SetText(STR.Get("UI25341"));
        msgBox.SetBtnYes("UI21327", "check_create_bloodbrother");
    }
    public static void AddBuySweep()
    {
        // Consume item 1 is offered in counts of 10 and 100.
        AddBuyConsumeItem(1, 10, 100);
    }
    public static void AddDoubleConnecMsgBox()
    {
        PageMsgBox msgBox = AddMsgBox();
        msgBox.SetTitle("UI0000");
        msgBox.SetText(STR.Get("eFRET_WRONG_AUTH_CODE"));
        msgBox.SetBtnYes("UI0003", "forced_quit_app");
    }
    public static void AddHelp(EHelpType eType)
    {
        // Stores the help type before the popup opens so the popup can read it.
        Info.byHelpContent = (byte)eType;
        PageMgr.Add("PopupHelp");
    }

    public static PageMsgBox AddMsgBox()
    {
        // Yields null if Add returns null or the page is not a PageMsgBox. Callers in this file
        // use the result without checking it.
        return Add("MsgBox") as PageMsgBox;
    }

    public static void AddNotEnoughCubic()
    {
        // When VIP is hidden, only a system message is shown and no VIP prompt appears.
        if (Info.isHideVip())
        {
            AddSystemMessage(STR.Get("UI0179"), string.Empty, string.Empty, string.Empty);
            return;
        }
        PageMsgBox msgBox2 = AddMsgBox();
        msgBox2.SetTitle("UI0000");
        msgBox2.SetText("UI1107");
        msgBox2.SetBtnYes("UI0928", "+PopupVIP");
        msgBox2.SetBtnNo("UI1074", null);
    }

    /// <summary>
    /// Type 0 and type 1 each pick a text and a command that carries all the arguments as
    /// comma-separated fields. Any other type leaves both empty. The box closes on its own after 15
    /// seconds.
    /// </summary>
    public static void AddMsgBoxByBattleType(int type, long troopId, long AccountId, string msg, bool IsSuccess, int bossType, bool Matching)
    {
        PageMsgBox msgbox = AddMsgBox();
        msgbox.SetTitle("UI0000");
        string str = string.Empty;
        string cmd = string.Empty;
        switch (type)
        {
            case 0:
                str = STR.Get("UI25652");
                cmd = "SelfInAdaForTroop," + troopId.ToString() + "," + AccountId.ToString() + "," + msg + "," + IsSuccess.ToString() + "," + bossType.ToString() + "," + Matching.ToString();
                break;
            case 1:
                str = STR.Get("UI25653");
                cmd = "SelftInTroopForAda," + troopId.ToString() + "," + AccountId.ToString() + "," + msg + "," + IsSuccess.ToString() + "," + bossType.ToString() + "," + Matching.ToString();
                break;
        }
        msgbox.SetText(str);
        msgbox.SetBtnYes("UI21327", cmd);
        msgbox.SetBtnNo("UI0118", null);
        msgbox.SetIsAutoClose(true, 15f);
    }

    public static void AddNotEnoughGold()
    {
        AddSystemMessage("UI0046", string.Empty, string.Empty, string.Empty);
        // The shop type is set before the shop opens, and SetType is applied to the page once it
        // exists.
        Info.openShopUIType = LJFunType.ShopMall;
        PageShop page = Add("PopupShop") as PageShop;
        page.SetType(JDict.EShopType.eShopMall, 0);
    }

    /// <summary>
    /// Locking creates the waiting page only when none exists; an existing waiting page is left as
    /// it is. Unlocking removes the page if it is present.
    /// </summary>
    public static void BlockUI(bool do_lock)
    {
        if (do_lock)
        {
            if (null == PageWaiting.obj)
            {
                PageMgr.OperateWattingPage(true);
            }
            else if (PageWaiting.obj != focused)
            {
            }
        }
        else if (null != PageWaiting.obj)
        {
            PageMgr.OperateWattingPage(false);
        }
    }

    public static void ConfirmEnterCombat(JMoneyInfo spendMoneyInfo)
    {
        int operateValue = spendMoneyInfo.m_nGetValue;
        string spendType = string.Empty;
        // Unknown money types fall back to the same label as gold.
        switch ((EMoneyType)spendMoneyInfo.m_byRewardType)
        {
            case EMoneyType.eCubic:
                spendType = "钻石";
                break;
            case EMoneyType.eGold:
                spendType = "金币";
                break;
            case EMoneyType.eGogi:
                spendType = "体力";
                break;
            default:
                spendType = "金币";
                break;
        }

        PageMsgBox pageMsgBoxMatch = PageMgr.AddMsgBox();
        pageMsgBoxMatch.SetTitle(STR.Get("进行匹配"));
        // A spend value of zero or less selects the free-entry text.
        string matchText = (operateValue > 0) ? STR.Get("确定要花费_1__2_进入？", operateValue.ToString(), spendType) : STR.Get("确定要免费进入？");
        pageMsgBoxMatch.SetText(matchText);
        pageMsgBoxMatch.SetBtnYes(STR.Get("UI21327"), "combatBetMatch");
        pageMsgBoxMatch.SetBtnNo(STR.Get("UI0118"), null);
    }

    public static void AppointChairman(JGuildUserInfo infoPerson)
    {
        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
        // The target member is stored on the box so that the Yes command's handler can read it.
        pageMsgBox.infoPerson = infoPerson;
        pageMsgBox.SetTitle("UI1139");
        pageMsgBox.SetText("UI1140");
        pageMsgBox.SetBtnYes("UI0004", "finish_delegate_master");
        pageMsgBox.SetBtnNo("UI0005", null);
    }

    public static void UpVoiceChairman(JGuildUserInfo infoPerson)
    {
        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
        pageMsgBox.infoPerson = infoPerson;
        pageMsgBox.SetTitle("UI21246");
        pageMsgBox.SetText("UI21247");
        pageMsgBox.SetBtnYes("UI0004", "finish_up_voicechairman");
        pageMsgBox.SetBtnNo("UI0005", null);
    }

    public static void DownVoiceChairman(JGuildUserInfo infoPerson)
    {
        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
        pageMsgBox.infoPerson = infoPerson;
        pageMsgBox.SetTitle("UI21367");
        pageMsgBox.SetText("UI21368");
        pageMsgBox.SetBtnYes("UI0004", "finish_down_voicechairman");
        pageMsgBox.SetBtnNo("UI0005", null);
    }

    public static void GuildAccuse(JGuildUserInfo infoPerson)
    {
        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
        pageMsgBox.infoPerson = infoPerson;
        pageMsgBox.SetTitle(STR.Get("UI24288"));
        pageMsgBox.SetText(STR.Get("UI24290"));
        // This command carries the member's account UID as its second field, unlike the other
        // guild boxes.
        pageMsgBox.SetBtnYes("UI0004", "guild_accuse," + infoPerson.m_nAccountUID);
        pageMsgBox.SetBtnNo("UI0005", null);
    }

    public static void GuildKickOut(JGuildUserInfo infoPerson)
    {
        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
        pageMsgBox.infoPerson = infoPerson;
        pageMsgBox.SetTitle("UI0346");
        pageMsgBox.SetText("UI0349");
        pageMsgBox.SetBtnYes("UI0004", "finish_guild_out");
        pageMsgBox.SetBtnNo("UI0005", null);
    }

    /// <summary>
    /// Assumes PopupGuildPersonInfo carries a PageGuildPersonInfo, which then receives the member
    /// data.
    /// </summary>
    public static void GuildCheckPersonInfo(JGuildUserInfo infoPerson)
    {
        Page page = PageMgr.Add("PopupGuildPersonInfo");
        PageGuildPersonInfo guildPersonInfo = page.GetComponent<PageGuildPersonInfo>();
        guildPersonInfo.SetInfo(infoPerson);
    }

    /// <summary>
    /// A vipLevel of -1 means the next level. For example, at step 3 with a maximum of 10 the box
    /// offers level 4. At or above the maximum, message UI1115 is shown instead of the box.
    /// </summary>
    public static void AddRoadToVIP(string text = "UI1093", int vipLevel = -1)
    {
        if (Info.isHideVip())
        {
            return;
        }
        if (vipLevel == -1)
        {
            byte vipMaxVipLevel = ConfigMgrHelper.GetVipMaxVipLevel();
            if (Info.jAccountInfo.m_byVIPStep >= vipMaxVipLevel)
            {
                AddSystemMessage("UI1115", string.Empty, string.Empty, string.Empty);
                return;
            }
            vipLevel = Mathf.Min(Info.jAccountInfo.m_byVIPStep + 1, (int)vipMaxVipLevel);
        }
        PageMsgBox msgBox = AddMsgBox();
        msgBox.SetTitle("UI0000");
        msgBox.SetText(text);
        msgBox.SetBtnYes("UI1094", "open_vip_benefit," + vipLevel.ToString());
        msgBox.SetBtnNo("UI1074", null);
    }

    public static void ConfirmGuildAttend(int spendMoney, int attendType = -1)
    {
        PageMsgBox guildAttend = PageMgr.AddMsgBox();
        guildAttend.SetTitle(STR.Get("UI21214"));
        string attendText = spendMoney > 0 ? STR.Get("UI21351", spendMoney.ToString()) : STR.Get("UI21352");
        guildAttend.SetText(attendText);
        // attendType is appended to the command and defaults to -1.
        guildAttend.SetBtnYes(STR.Get("UI21327"), "guild_atend," + attendType.ToString());
        guildAttend.SetBtnNo(STR.Get("UI0118"), null);
    }

    public static void ConfirmGuildQuitSelf()
    {
        PageMsgBox guildQuitSelf = PageMgr.AddMsgBox();
        guildQuitSelf.SetTitle(STR.Get("UI0000"));
        string attendText = STR.Get("UI21665");
        guildQuitSelf.SetText(attendText);
        guildQuitSelf.SetBtnYes(STR.Get("UI0004"), "guild_quit");
        guildQuitSelf.SetBtnNo(STR.Get("UI0005"), null);
    }

    /// <summary>
    /// Display time is the longer of the prefab's showTime and 0.04 s per character. For example,
    /// 50 characters give 2.0 s. A colour tag takes a fixed 24 off the count.
    /// </summary>
    public static GameObject AddShortMessage(string stringID, string strParam1 = "", string strParam2 = "", string strParam3 = "")
    {
        GameObject shortMsg = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ShortMessage"));
        shortMsg.name = shortMsg.name.Replace("(Clone)", string.Empty);
        Text text = shortMsg.GetComponentInChildren<Text>();
        if (text)
        {
            text.text = STR.Get(stringID, strParam1, strParam2, strParam3);
        }
        int lenth = text.text.Length;
        if (text.text.ToLower().Contains("<color=#"))
        {
            lenth -= 24;
        }
        FlyToTheSky sky = shortMsg.GetComponent<FlyToTheSky>();
        sky.SetShowTime(Mathf.Max(sky.showTime, lenth * 0.04f));
        // In the Home scene the message switches to an overlay canvas at order 41, one above
        // LAYOUT_TOP_SORTING_ORDER, so it draws over Top pages.
        if (Application.loadedLevelName == "Home")
        {
            Canvas newCanvas = shortMsg.GetComponent<Canvas>();
            CanvasScaler newCanvasScaler = shortMsg.GetComponent<CanvasScaler>();

            newCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            newCanvas.sortingOrder = 41;
            newCanvasScaler.matchWidthOrHeight = 0f;
        }
        return shortMsg;
    }

    /// <summary>
    /// Same flow as AddShortMessage, but uses the SystemMessage prefab.
    /// </summary>
    public static GameObject AddSystemMessage(string stringID, string strParam1 = "", string strParam2 = "", string strParam3 = "")
    {
        GameObject shortMsg = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("SystemMessage"));
        shortMsg.name = shortMsg.name.Replace("(Clone)", string.Empty);
        Text text = shortMsg.GetComponentInChildren<Text>();
        if (text)
        {
            text.text = STR.Get(stringID, strParam1, strParam2, strParam3);
        }
        int lenth = text.text.Length;
        if (text.text.ToLower().Contains("<color=#"))
        {
            lenth -= 24;
        }
        FlyToTheSky sky = shortMsg.GetComponent<FlyToTheSky>();
        sky.SetShowTime(Mathf.Max(sky.showTime, lenth * 0.04f));
        if (Application.loadedLevelName == "Home")
        {
            Canvas newCanvas = shortMsg.GetComponent<Canvas>();
            CanvasScaler newCanvasScaler = shortMsg.GetComponent<CanvasScaler>();

            newCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            newCanvas.sortingOrder = 41;
            newCanvasScaler.matchWidthOrHeight = 0f;
        }
        return shortMsg;
    }


    public static GameObject AddGameNotice(GameNoticeMgr.GameNoticeShowData data)
    {
        Debug.Log("GameNoticeMarquee, gameobject...");
        GameObject gameNotice = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GameNoticeMarquee"));
        gameNotice.name = gameNotice.name.Replace("(Clone)", string.Empty);

        GameNoticeMarquee gameNoticeMarquee = gameNotice.GetComponent<GameNoticeMarquee>();
        gameNoticeMarquee.ShowGameNotice(data);
        return gameNotice;
    }

    /// <summary>
    /// An ID of the form "icon|key" shows a sprite named by the first part and the text for the
    /// key. An ID without '|' shows only the text. The message holds for 0.1 s, then flies 5 units
    /// up over flyTime.
    /// </summary>
    public static GameObject AddRewardMessage(string stringID, float flyTime = 1.5f, string strParam1 = "", string strParam2 = "", string strParam3 = "")
    {
        GameObject shortMsg = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("MessageReward"));
        shortMsg.name = shortMsg.name.Replace("(Clone)", string.Empty);
        string[] strIDtype = stringID.Split('|');
        if (strIDtype.Length > 1)
        {
            Text text = shortMsg.transform.FindChild("Back/IconText/Text").GetComponent<Text>();
            text.transform.parent.gameObject.SetActive(true);
            //首个为图标类型字符
            Image image = shortMsg.transform.FindChild("Back/IconText/Image").GetComponent<Image>();
            if (image)
            {
                ContainerSys.TexContainer.single.SetSprite(strIDtype[0], image);
            }
            if (text)
            {
                text.text = STR.Get(strIDtype[1], strParam1, strParam2, strParam3);
            }
        }
        else
        {
            Text text = shortMsg.transform.FindChild("Back/Text").GetComponent<Text>();
            text.gameObject.SetActive(true);
            if (text)
            {
                text.text = STR.Get(strIDtype[0], strParam1, strParam2, strParam3);
            }
        }

        FlyToTheSky sky = shortMsg.GetComponent<FlyToTheSky>();
        sky.SetShowTime(0.1f);
        sky.flyPos = Vector3.up * 5f;
        sky.flyTime = flyTime;
        if (Application.loadedLevelName == "Home")
        {
            Canvas newCanvas = shortMsg.GetComponent<Canvas>();
            CanvasScaler newCanvasScaler = shortMsg.GetComponent<CanvasScaler>();

            newCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            newCanvas.sortingOrder = 41;
            newCanvasScaler.matchWidthOrHeight = 0f;
        }
        return shortMsg;
    }

    /// <summary>
    /// At the root, or when forced, this reloads the last scene in listScene and does nothing if
    /// the list is empty. Otherwise it pops the topmost non-Top page.
    /// </summary>
    public static  void Back(bool forceBackScene = false)
    {
        if (onlyRootPage || forceBackScene)
        {
            if (listScene.Count > 0)
            {
                LoadScene(listScene[listScene.Count - 1], string.Empty);
            }
        }
        else
        {
            RemoveTop();
        }
    }

    /// <summary>
    /// 开启通过脚本类判断需要开启的剧情
    /// </summary>
    /// <param name="checkType">检查的类型</param>
    /// <param name="checkParam">检查参数 某个副本的副本ID  某个种类的NPCID</param>
    /// <param name="remove">剧情播放后是否会将剧情从列表移除</param>
    /// <param name="action">播放后的方法</param>
    /// <returns>是否符合条件的剧情（符合会开启剧情）</returns>
    public static bool CheckAutoStartTalkBox(EAutoStartType checkType, string checkParam = "", bool remove = false, Action action = null)
    {
        bool isDialogPlay = false;
        ArrayList questConfigList = ConfigMgr.getInstance().getList<Quest_config>();

		// Candidates are filtered by check type, check parameter, selected dungeon and daily quest
		// flag, all passed as strings.
		List<JTalkInfo> infoList = TalkBoxMgr.single.GetTalkList(checkType, checkParam, Info.curSelectedDunID.ToString(), Info.bShowDailyQuest.ToString());

        if (infoList == null || infoList.Count == 0)
            return isDialogPlay;

        foreach (JTalkInfo talkInfo in infoList)
        {
            // A level limit of 0 means there is no limit.
            if (talkInfo.m_byLimitLv != 0 && Info.accountLv < talkInfo.m_byLimitLv)
                continue;

            // While the guide group is not -100, a talk with a real previous group plays only if
            // that group equals the current guide group.
            if (talkInfo.m_sPrevGroupID != -1 && talkInfo.m_sPrevGroupID != 0 && Info.s_qgGroupID != -100)
            {
                if (talkInfo.m_sPrevGroupID != Info.s_qgGroupID)
                    continue;
            }

            // While the quest guide is active and the guide group is -100, this skips a talk if a
            // type-4 quest is conditioned on its previous group but none is conditioned on its own
            // group.
            if (talkInfo.m_sPrevGroupID > 0 && null != (from q in System.Linq.Enumerable.Cast<Quest_config>(questConfigList) where q.Condition == talkInfo.m_sPrevGroupID && q.QuestType == 4 select q).ToList().Find(q => q.Condition == talkInfo.m_sPrevGroupID && q.QuestType == 4) && null == (from q in System.Linq.Enumerable.Cast<Quest_config>(questConfigList) where q.Condition == talkInfo.m_sGroupID && q.QuestType == 4 select q).ToList().Find(q => q.Condition == talkInfo.m_sGroupID && q.QuestType == 4) && Info.s_qgGroupID == -100 && Info.b_iseQuestGuide)
            {
                continue;
            }

            // Talks already done are skipped, unless their previous group is the current guide
            // group.
            if (talkInfo.m_sPrevGroupID != Info.s_qgGroupID)
            {
                if (Info.storyHistory.AlreadyDone(talkInfo.m_sGroupID, true))
                {
                    continue;
                }
            }

            // A talk is queued before its prerequisite is checked. That way, one whose previous
            // group is not yet done stays queued for TutorialOrderExe. A group that is already
            // queued is skipped entirely.
            if (talkInfoAlls.All(t => t.talkInfo.m_sGroupID != talkInfo.m_sGroupID))
            {

                talkInfoAlls.Add(new talkInfoALL() { talkInfo = talkInfo, remove = remove, action = action });
            }
            else
            {
                continue;
            }


            if (talkInfo.m_sPrevGroupID > 0 && !Info.storyHistory.AlreadyDone(talkInfo.m_sPrevGroupID, true))
            {
                continue;
            }

            // With remove false the talk leaves the queue and starts now. Several talks can start
            // in one call. With remove true it stays queued.
            if (!remove)
            {
                talkInfoAlls.Remove(talkInfoAlls.Find(t => t.talkInfo.m_sGroupID == talkInfo.m_sGroupID));
                
                StartTalkBox(talkInfo.m_sGroupID, talkInfo.m_sPrevGroupID, false, string.Empty, action);
                isDialogPlay = true;
            }
        }
        return isDialogPlay;
    }

    /// <summary>
    /// Called each frame while no talk box is open. It starts at most one queued talk per call and
    /// returns true when it does.
    /// </summary>
    public static bool TutorialOrderExe()
    {
        for (int i = 0; i < talkInfoAlls.Count;i++)
        {
            talkInfoALL item = talkInfoAlls[i];
           
            // When the previous group is not the guide group, finished talks are dropped and talks
            // still waiting on their previous group are kept. Once the prerequisite is met, a talk
            // with remove false starts, and one with remove true is dropped without playing.
            if (item.talkInfo.m_sPrevGroupID != Info.s_qgGroupID)
            {
                if (Info.storyHistory.AlreadyDone(item.talkInfo.m_sGroupID, true))
                {
                    talkInfoAlls.Remove(item);
                    continue;
                }

                if (item.talkInfo.m_sPrevGroupID > 0 && !Info.storyHistory.AlreadyDone(item.talkInfo.m_sPrevGroupID, true))
                {
                    continue;
                }
                else
                {
                    if (item.remove == false)
                    {
                        talkInfoAlls.Remove(item);
                        Debug.Log("start groupid 33333 >>>>" + item.talkInfo.m_sGroupID);
                        StartTalkBox(item.talkInfo.m_sGroupID, item.talkInfo.m_sPrevGroupID, false, string.Empty, item.action);
                        return true;
                    }
                    else
                    {
                        talkInfoAlls.Remove(item);
                    }
                }
            }


            else if (item.remove == false)
                {
                    talkInfoAlls.Remove(item);
                    Debug.Log("start groupid 33333 >>>>" + item.talkInfo.m_sGroupID);
                    StartTalkBox(item.talkInfo.m_sGroupID, item.talkInfo.m_sPrevGroupID, false, string.Empty, item.action);
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// 打开剧情 成功后删除
    /// </summary>
    /// <param name="groupid">组ID</param>
    public static void DelectTalkInfoById(short groupid)
    {
        // Removes the first queued talk with this group id. Nothing happens if none matches.
        talkInfoALL item = talkInfoAlls.Find(t => t.talkInfo.m_sGroupID == groupid);

        if (item != null)
        {
            talkInfoAlls.Remove(item);
        }
    }

    /// <summary>
    /// True when some stacked page renders outside a screen-space overlay and is not flagged as an
    /// overlay. It is always false while only the root is open.
    /// </summary>
    public static bool CheckScreenSpacePage()
    {
        if (onlyRootPage == false)            
        {
            for (int i = 0; i < listPage.Count; i++)
            {
                if (listPage[i].canvas != null
                    && (listPage[i].canvas.renderMode != RenderMode.ScreenSpaceOverlay
                    && !listPage[i].overlay))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void UpdateAllPageMoneyInfo()
    {
        foreach (var page in listPage)
        {
            if (page != null)
            {
                if (page.pageFrameController != null)
                    page.pageFrameController.FreshAllMoneyInfo(true);
            }    
        }
    }

    /// <summary>
    /// Outside gate scenes the back button always shows. In gate scenes it shows only while a
    /// non-overlay page is stacked.
    /// </summary>
    public static bool CheckShowBackButton()
    {
        if (!IsSceneCantBackFrom(Application.loadedLevelName))
        {
            return true;
        }
        return CheckScreenSpacePage();
    }

    public static int GetNumPage()
    {
        return listPage.Count;
    }

    /// <summary>
    /// Chooses between two cached cameras by extraUICam. Both look for a "UICamera" tag first, so
    /// while such an object exists, both caches point at that same camera. A built camera gets
    /// depth 7, or 9 for the extra camera. In battle scenes it is created with no clearing and a
    /// near plane of 99.9.
    /// </summary>
    public static Camera GetUICam()
    {
        if (extraUICam)
        {
            if (ui_cameraEx == null)
            {
                GameObject obj = GameObject.FindGameObjectWithTag("UICamera");

                if (obj == null)
                {
                    bool isBattleScene = Application.loadedLevelName.Contains("Battle");
                    var cameraName = "UICameraEx";
                    var cameraDepth = 9;

                    obj = Any.NewGameObject(cameraName);
                    obj.layer = 5;

                    ui_cameraEx = obj.AddComponent<Camera>();
                    ui_cameraEx.cullingMask = 1 << LayerMask.NameToLayer("UI");
                    ui_cameraEx.clearFlags = isBattleScene ? CameraClearFlags.Nothing : CameraClearFlags.Depth;
                    ui_cameraEx.orthographic = true;
                    ui_cameraEx.orthographicSize = 100f;
                    ui_cameraEx.nearClipPlane = isBattleScene ? 99.9f : 0.1f;
                    ui_cameraEx.farClipPlane = 1000.0f;
                    ui_cameraEx.depth = cameraDepth;
                }
                else
                {
                    ui_cameraEx = obj.GetComponent<Camera>();
                }
            }
            // On each call, the far plane is reset to 1000, and the near plane is reset to 0.1
            // while the team raid fight count page is open.
            if (PageTeamRaidFightCount.obj != null)
            {
                ui_cameraEx.nearClipPlane = 0.1f;
            }
            ui_cameraEx.farClipPlane = 1000.0f;
            return ui_cameraEx;
        }
        else
        {
            if (ui_camera == null)
            {
                GameObject obj = GameObject.FindGameObjectWithTag("UICamera");

                if (obj == null)
                {
                    bool isBattleScene = Application.loadedLevelName.Contains("Battle");
                    var cameraName = "UICamera";
                    var cameraDepth = 7;
                    
                    obj = Any.NewGameObject(cameraName);
                    obj.layer = 5;

                    ui_camera = obj.AddComponent<Camera>();
                    ui_camera.cullingMask = 1 << LayerMask.NameToLayer("UI");
                    ui_camera.clearFlags = isBattleScene ? CameraClearFlags.Nothing : CameraClearFlags.Depth;
                    ui_camera.orthographic = true;
                    ui_camera.orthographicSize = 100f;
                    ui_camera.nearClipPlane = isBattleScene ? 99.9f : 0.1f;
                    ui_camera.farClipPlane = 1000.0f;
                    ui_camera.depth = cameraDepth;
                }
                else
                {
                    ui_camera = obj.GetComponent<Camera>();
                }
            }
            if (PageTeamRaidFightCount.obj != null)
            {
                ui_camera.nearClipPlane = 0.1f;
            }
            ui_camera.farClipPlane = 1000.0f;
            return ui_camera;
        }
    }

    public static Camera GetUIEffectCam()
    {
        // Built on first use and rebuilt if the cached camera has been destroyed. A destroyed
        // Unity object compares equal to null.
        if (ui_eff_camera == null)
        {
            // camera
            var cameraName = "CameraUIEffect";
            var cameraDepth = 10;
            GameObject obj = Any.NewGameObject(cameraName);
            obj.layer = 14;

            ui_eff_camera = obj.AddComponent<Camera>();
            // 16384 equals 1 << 14, which matches the layer 14 set on the object. Depth 10 draws
            // above both UI cameras built by GetUICam.
            ui_eff_camera.cullingMask = 16384;
            ui_eff_camera.clearFlags = CameraClearFlags.Nothing;
            ui_eff_camera.orthographic = true;
            ui_eff_camera.orthographicSize = 100f;
            ui_eff_camera.nearClipPlane = 0.1f;
            ui_eff_camera.farClipPlane = 1000.0f;
            ui_eff_camera.depth = cameraDepth;
        }

        return ui_eff_camera;
    }

    
    public static void LoadScene(string level, string pageName = "")
    {
        // The exit callback runs for the scene being left before the ChangeScene page is added.
        // Adding that page removes any loading page.
        CommandMgr.sharedMgr().ExecuteSceneExitCallBack(Application.loadedLevelName);

        Add("ChangeScene");
        // The stored page name is replayed later by OpenCallBackPage.
        sCallbackPageName = pageName;
        PageChangeScene.obj.level = level;
    }

    public static Page Register(Page page)
    {
        // A destroyed or null page returns null. While registration is prohibited, the page comes
        // back unstacked.
        if (!page)
        {
            return null;
        }
        if (prohibit_register)
        {
            return page;
        }

        page.Registered();

        // set the sorting order
        Canvas focusedCanvas = focused.GetComponent<Canvas>();
        Canvas consideredCanvas = page.GetComponent<Canvas>();

        // The order is computed before the page joins listPage, so it lands one above the highest
        // page in the same overlay group.
        consideredCanvas.sortingOrder = GetSortingOrder(page);
        
        // A non-default plane distance on the root is copied to the new page.
        if (obj.canvas.planeDistance != 100f)
        {
            consideredCanvas.planeDistance = obj.canvas.planeDistance;
        }

        // 当前只有新手剧情设置 与layout无关
        if (PageTalkBox.obj == page)
        {
            return page;
        }

        // Only Duplicate and Top layouts go through the covering step below.
        bool addToTop = page.layout == Page.Layout.Duplicate;

        // Top pages always render as an overlay. If a Top page already holds focus, the new one is
        // hidden and queued in listTopReserved until RemoveTop promotes it.
        if (page.layout == Page.Layout.Top)
        {
           consideredCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            if (focused.layout == Page.Layout.Top)
            {
                
                page.gameObject.SetActive(false);
                listTopReserved.Add(page);
                GameDebug.LogWarning("Can't add top page, so reserved : " + page.name);
                return page;
            }
            addToTop = true;
        }

        if (addToTop == true)
        {
            int adj_index = -1;
            // A Duplicate page arriving under a focused Top page is inserted just below it,
            // disabled and without input.
            if (focused.layout == Page.Layout.Top)
            {
                GameDebug.LogWarning("'" + page.name + "' could not make at top");
                page.raycaster.enabled = false;
                page.enabled = false;
                listPage.Insert((listPage.Count - 1), page);
                return page;
            }

            // Walks from the top down to the root at -1, disabling raycasters. It stops at the
            // first page that is already disabled, since the pages beneath it were covered
            // earlier. The root keeps its enabled flag and loses only its raycaster.
            for (int i = (listPage.Count - 1); i >= -1; --i)
            {
                Page target = (i < 0) ? obj : listPage[i];

                if (target.enabled == false)
                {
                    break;
                }

                target.raycaster.enabled = false;
                if (i > -1)
                {
                    target.enabled = false;
                }
            }

            // The previous focused page is hidden: tiny pages animate out and other pages are
            // deactivated. RemoveTop undoes this.
            if (page.hide_parent && listPage.Count > 0)
            {
                if (focused.finish_tiny_hide == false)
                {
                    (focused as PageTiny).Hide();
                }
                else
                {
                    focused.gameObject.SetActive(false);
                }
            }
            onlyRootPage = false;

            if (adj_index != -1)
            {
                page.raycaster.enabled = false;
                page.enabled = false;
                listPage.Insert(adj_index, page);
                return page;
            }
        }

        // Replace moves the new canvas's children into the focused page's canvas and destroys the
        // new page's object. The stack and the focus stay unchanged, and the returned page's
        // object is scheduled for destruction.
        if (page.layout == Page.Layout.Replace)
        {
            Transform content_back = consideredCanvas.transform;
            Transform content_to_replace = focusedCanvas.transform;
            while (content_back.childCount > 0)
            {
                content_back.GetChild(0).parent = content_to_replace;
            }
            UnityEngine.Object.Destroy(content_back.gameObject);
        }
        else
        {
            listPage.Add(page);
            focused = page;
        }

        return page;
    }

    public static void RemoveTop()
    {
        RemoveTop(false);
    }

    /// <summary>
    /// With false, this removes the topmost page that is not Top-layout. With true, it removes
    /// whatever has focus. Nothing happens when no page qualifies.
    /// </summary>
    public static void RemoveTop(bool incTopLayer)
    {
        Page removing;
        if (!incTopLayer)
        {
            removing = null;
            for (int i = (listPage.Count - 1); i > -1; --i)
            {
                if (listPage[i].layout == Page.Layout.Top)
                    continue;

                removing = listPage[i];
                break;
            }
        }
        else
        {
            removing = focused;
        }

        if (removing == null) return;

        RemoveTop(removing);
    }

    public static void RemoveTop(Page @remove)
    {
        if (prohibit_register)
        {
            return;
        }
        // OnLeaveTop runs before the page leaves the list. Tiny pages are reactivated so their
        // hide animation can play, and other pages are destroyed.
        @remove.OnLeaveTop();
        listPage.Remove(@remove);
        if (@remove.finish_tiny_hide == false)
        {
            if (@remove.gameObject.activeSelf == false)
            {
                @remove.gameObject.SetActive(true);
            }
            (@remove as PageTiny).Hide(true);
        }
        else
        {
            UnityEngine.Object.Destroy(@remove.gameObject);
        }

        // Focus moves to the new last page, or to the root when the stack is empty. A parent
        // hidden by hide_parent is shown again.
        int listPageCount = listPage.Count;
        if (listPageCount > 0)
        {
            focused = listPage[listPageCount - 1];
            if (@remove.hide_parent)
            {
                focused.gameObject.SetActive(true);
                if (focused.finish_tiny_hide == false)
                {
                    (focused as PageTiny).Show();
                }
            }
        }
        else
        {
            focused = obj;
        }

        // Walks from the top down to the root, turning raycasters back on. It stops at the first
        // page already enabled, and it keeps descending only through Replace-layout pages.
        // Reaching the root sets onlyRootPage. For example, an empty stack starts at -1, which
        // re-enables the root's input and sets onlyRootPage to true.
        for (int i = (listPage.Count - 1); i > -2; --i)
        {
            Page target = (i < 0) ? obj : listPage[i];

            if (i == -1)
            {
                onlyRootPage = true;
            }
            target.raycaster.enabled = true;

            if (target.enabled)
            {
                break;
            }

            if (i > -1)
            {
                target.enabled = true;
            }
            if (target.layout != Page.Layout.Replace)
            {
                break;
            }
        }
        // When focus is not on a Top page, the oldest reserved Top page is registered and
        // activated. Reserved entries that have been destroyed are discarded first.
        while (true)
        {
            if (focused.layout == Page.Layout.Top)
                break;

            if (listTopReserved.Count == 0)
                break;

            Page first_reserved = listTopReserved[0];
            listTopReserved.RemoveAt(0);

            if (first_reserved == null)
                continue;

            Register(first_reserved);
            first_reserved.gameObject.SetActive(true);
            break;
        }
    }

    /// <summary>
    /// Reuses the open talk box or instantiates PopupTalkBox. Nav function 3 on the main UI is
    /// closed in both cases. A newly created box gets the normal size unless the talk is a quest
    /// talk.
    /// </summary>
    public static PageTalkBox StartTalkBox(short groupID, short m_sPrevGroupID = -1, bool isReplay = false, string progress = "", Action action = null)
    {
        PageTalkBox talkBox = null;
        if (PageTalkBox.obj != null)
        {
            if (PageMainUi.obj != null)
            {
                PageMainUi.obj.CloseNavFunction(3, false);
            }
            PageTalkBox.obj.StartTalkBox(groupID, m_sPrevGroupID, isReplay, progress);
            talkBox = PageTalkBox.obj;
            talkBox.m_Action = action;
            if (PageTalkBox.obj.shadowColorAnim != null)
            {
                PageTalkBox.obj.shadowColorAnim.gameObject.SetActive(true);            
            }
        }
        else
        {
            if (PageMainUi.obj != null)
            {
                PageMainUi.obj.CloseNavFunction(3, false);
            }
            GameObject gobj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopupTalkBox"));
            gobj.name = gobj.name.Replace("(Clone)", string.Empty);
            talkBox = gobj.GetComponent<PageTalkBox>();

            if (!Info.bQuestTalk)
            {
                talkBox.SetNormalTalkSize();
            }

            talkBox.StartTalkBox(groupID, m_sPrevGroupID, isReplay, progress);
            talkBox.m_Action = action;
        }
        return talkBox;
    }

    /// <summary>
    /// Switches which camera GetUICam returns and, by default, makes the top bar and the chat
    /// system message fetch it again.
    /// </summary>
    public static void UseExtraUICam(bool use, bool togetherTopSeries = true)
    {
        extraUICam = use;
        if (togetherTopSeries)
        {
            if (TopBar.obj != null)
            {
                TopBar.obj.SetUICam();
            }

            if (ChatSystemMsg.obj != null)
            {
                ChatSystemMsg.obj.SetUICam();
            }
        }
    }

    public static void ClearScroll(Transform trScroll)
    {
        if (null == trScroll)
        {
            return;
        }

        // Children are gathered first and destroyed afterwards. Destroy takes effect at the end of
        // the frame, so the children stay in the hierarchy until then.
        List<GameObject> listChildObj = new List<GameObject>();

        for (int i = 0; i < trScroll.childCount; i++)
        {
            if (trScroll.GetChild(i) != null)
            {
                listChildObj.Add(trScroll.GetChild(i).gameObject);
            }
        }


        for (int i = 0, c = listChildObj.Count; i < c; i++)
            UnityEngine.Object.Destroy(listChildObj[i]);
    }

    /// <summary>
    /// Only sceneName is used; contentPointName has no effect here.
    /// </summary>
    public void ChangeScene(string contentPointName, string sceneName)
    {
        LoadScene(sceneName, string.Empty);
    }

    /// <summary>
    /// "+Name,opt1,opt2" opens Name and passes each following field to InterpretOption. "&gt;Scene"
    /// loads everything after the "&gt;" as the scene name, commas included. Any other command is
    /// matched on its first comma field.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        string[] target = cmd.Split(',');

        if (cmd.IndexOf("+") == 0)
        {
            if (ContainerSys.SoundContainer.single)
            {
                ContainerSys.SoundContainer.single.Play("window", 1.6f);
            }

            Page page = Add(target[0].Substring(1));
            if (page != null)
            {
                for (int i = 1; i < target.Length; ++i)
                {
                        page.InterpretOption(target[i]);
                }
            }
        }
        else if (cmd.IndexOf(">") == 0)
        {
            LoadScene(cmd.Substring(1),string.Empty);
        }
        else
        {
            switch (target[0])
        {
            case "back":
                Back();
                break;
            case "back_scene":
                Back(true);
                break;
            case "quit_battle":
                break;

            case "close_page":
                RemoveTop();
                break;

            case "close_page_true":
                RemoveTop(true);
                break;
            case "close_talkbox":
                if (PageTalkBox.obj != null)
                {
                    RemoveTop(PageTalkBox.obj);
                }
                break;

            case "quit_app":
                Application.Quit();
                break;
            case "forced_quit_app":
                Application.LoadLevelAsync("Home");
                break;
            case "OpenUpdateVersion":
                Application.OpenURL(Info.WebLinkURL);
                break;
            case "forced_relogin_game":
                Application.LoadLevelAsync("Home");
                break;
            case "working":
                PageMsgBox msgBox = AddMsgBox();
                msgBox.SetConfirm("UI0060", null, false);
                break;
            case "close_duninfo":
                RemoveTop();

                if (PageDunInfo.obj != null && PageDunInfo.obj.fromSelectZone)
                {
                    CommonFun.OpenPageSelectZone();
                }
                break;

            case "FoundryItem":      //铁匠 装备制造
                // The second field must be a whole number. If it is missing or not numeric, an
                // exception is thrown before any request is sent.
                int configID = int.Parse(target[1]);
                FenviDex.JNetClient.Obj.ItemMake_C2S(configID, 1);
                break;

            case "errorInBattleToMainScene"://战斗中发生错误直接后退到主城
                PageMgr.Back(true);
                break;

            default:
                break;
        }
        }
    }

    protected override void Awake()
    {
        // _init runs before base.Awake so that the static stack and the focus are ready first.
        _init();

        base.Awake();
        generalFormat = false;
        ShowConmonFrame(generalFormat);

        Info.InitScreen();
        Info.InitHockeyApp();
        EventSystem eventsys = Any.CHILD<EventSystem>(transform, "EventSystem");
        if (eventsys){
            // Uses integer division by 40. For example, a screen height of 1080 gives a threshold
            // of 27 pixels.
            eventsys.pixelDragThreshold = Info.HeightScreen / LAYOUT_TOP_SORTING_ORDER;

        }
    }

    protected override void OnDestroy()
    {
        // Clearing the camera caches makes the next root find or build fresh UI cameras. The
        // effect camera is not cleared.
        ui_camera = null;
        ui_cameraEx = null;
        using_extern_camera = false;
        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected virtual void Update()
    {
        // Network and matchmaking clients are pumped every frame, before any page logic runs.
        FenviDex.JNetClient.Obj.Dispatch();
        PVPMatchClient.single.OnTick();
        PKMatchClient.single.OnTick();
        BossMatchClient.single.OnTick();
        AdventureBossClient.single.OnTick();
        TeamLenusMatchClient.single.OnTick();

        FenviDex.JDRChatClient.single.OnTick();

        GameNoticeMgr.getInstance().OnTickCheckGameNoticeMarquee();

        // Account-specific checks run only once an account with a real UID (not -1) is loaded.
        if (Info.jAccountInfo != null && Info.jAccountInfo.m_nAccountUID != -1L)
        {
            CheckGameInfo();

            if (PageGate.obj != null)
            {
                FenviDex.JChatClient.Obj.CheckChatConnect();
            }
        }

        focused.UpdateFocus();

        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {


            // Escape targets the talk box when one is open. Without an evolution effect it does
            // nothing outside the gate page, closes the focused page when that page is not the
            // gate, or runs the target's cmdEscape on the gate itself. While an evolution effect
            // exists, only the click sound plays.
            Page target = focused;
            if (PageTalkBox.obj != null)
            {
                target = PageTalkBox.obj;
            }
            
            if(UnitEvolutionEffect.obj == null)
            {
                if (PageGate.obj == null)
                {
                    return;
                }

                if (focused != PageGate.obj)
                {
                    RemoveTop(true);
                    return;
                }
                else
                {
                    target.ExcuteCommand(target.cmdEscape);
                    
                }
            }

            if(ContainerSys.SoundContainer.single)
            {
                ContainerSys.SoundContainer.single.Play("BtnClick", ButtonEffect.sound_volume, true);
            }

        }



        if (PageTalkBox.obj == null)
        {
            TutorialOrderExe();
        }
    }

    /// <summary>
    /// Top pages get 40 and the talk box gets 39. Every other page goes one above the highest
    /// non-Top page in the same overlay group. For example, overlay pages stacked at 21 and 23 give
    /// 24, and a non-overlay page on an empty stack gets 1.
    /// </summary>
    private static int GetSortingOrder(Page page)
    {
        if (page.layout == Page.Layout.Top)
        {
            return LAYOUT_TOP_SORTING_ORDER;
        }
        // 剧情层的高度高于好友界面 聊天界面
        if (page == PageTalkBox.obj)
        {
            return 39;
        }

        int ret = 1 + ((page.overlay) ? TOP_BAR_SORTING_ORDER : 0);

        for (int i = 0; i < listPage.Count; i++)
        {
            if (listPage[i].layout == Page.Layout.Top)
            {
                continue;
            }
            if (listPage[i].overlay != page.overlay)
            {
                continue;
            }

            ret = Mathf.Max(ret, listPage[i].canvas.sortingOrder + 1);
        }

        return ret;
    }

    /// <summary>
    /// 判断当前焦点页面是否为主城页面
    /// </summary>
    /// <returns></returns>
    public bool IsFocusMainScene()
    {
        bool returnBool = false;
        // The focused page counts as the main city when its object name is "PageGate".
        if (focused != null && focused.name == PAGE_GATE_NAME)
        {
            returnBool = true;
        }
        else
        {
            returnBool = false;
        }
        return returnBool;
    }

    private void _init()
    {
        // _init skips everything when init is set. Otherwise it makes this page the root and the
        // focus and empties both page lists. Queued talks and cameras are left untouched.
        if (init == true)
        {
            return;
        }

        obj = this;
        focused = this;
        registered = true;
        onlyRootPage = true;
        prohibit_register = false;

        listPage.Clear();
        listTopReserved.Clear();
    }

    public static PageWaiting OperateWattingPage(bool addWatting)
    {
        string page_state = (PageWaiting.obj == null) ? "PageWaiting.obj = null" : "PageWaiting.obj != null";
        PageWaiting page_watting = PageWaiting.obj;
        // Adding creates the waiting page if it is missing and resets it in either case. Removing
        // pops it from the stack. The returned reference is the page found on entry, or the newly
        // created one.
        if (addWatting)
        {
            if (PageWaiting.obj == null)
            {
                page_watting = PageMgr.Add("PopupWaiting") as PageWaiting;
                PageWaiting.obj.Reset();
            }
            else
            {
                PageWaiting.obj.Reset();
            }
        }
        else if (PageWaiting.obj != null)
        {
            RemoveTop(PageWaiting.obj);
        }

        return page_watting;
    }

    public void LockFocusedAndMainUi(bool isLock)
    {
        GraphicRaycaster ray = null;
        // The focused page's raycaster takes priority. The main UI's raycaster is used only when
        // nothing has focus.
        if (focused != null)
        {
            ray = focused.raycaster;
        }
        else if (PageMainUi.obj != null)
        {
            ray = PageMainUi.obj.GetComponent<GraphicRaycaster>();
        }
        if (ray)
        {
            ray.enabled = !isLock;
        }
    }

    public void AddDropItemEffect(JDropInfo dropInfo)
    {
        // Exactly one item uses the single-item result popup. Any other count, including zero,
        // uses the general drop effect.
        if (dropInfo.SingleItems.Count == 1)
        {
            this.AddDropItemEffect(dropInfo.SingleItems[0]);
            return ;
        }
        GameObject itemDrop = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ItemDropEffect"));
        ItemDropEffect ide = itemDrop.transform.GetComponent<ItemDropEffect>();
        ide.ShowDropInfo(dropInfo);
    }

    public void AddDropItemEffect(SingleItemDetail euipinfo)
    {
        GameObject itemDrop = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopupMakeResult"));
        PopupMakeResult ide = itemDrop.transform.GetComponent<PopupMakeResult>();
        ide.SetPersonalEquip(euipinfo);
    }

    public void AddDropItemEffect(UnitEquipItem equipIte)
    {
        // Wraps the equipment as a single-entry drop with item type 8 and a count of 1, so it ends
        // up on the single-item path.
        JDropInfo dropInfo = new JDropInfo();
        SingleItemDetail euipinfo = new SingleItemDetail();
        euipinfo.ItemType = 8;
        euipinfo.ItemId = equipIte.UnioId;
        euipinfo.ConfigId = equipIte.ConfigId;
        euipinfo.ChangeNum = 1;    
        dropInfo.SingleItems.Add(euipinfo);
        this.AddDropItemEffect(dropInfo);
    }



    /// <summary>
    /// 显示副本气泡
    /// </summary>
    /// <param name="nType">类型</param>
    /// <param name="nParam1">类型值1</param>
    /// <param name="nParam2">类型值2</param>
    public static void ShowBattleBubble(int nType, int nParam1, int nParam2 = -1)
    {
        // Runs only inside the dungeon play page. If several configs match, the last one in the
        // list wins.
        if (PagePlayDungeon.obj == null) return;

        BattleHubble_config btConfig = null;
        var btConfigList = ConfigMgr.getInstance().getList<BattleHubble_config>();
        for (int i = 0; i < btConfigList.Count; i++)
        {
            var config = (BattleHubble_config)btConfigList[i];
            if (null == config)
                continue;

            if (nType == config.TalkType &&
                nParam1 == config.TalkValue1 &&
                nParam2 == config.TalkValue2)
            {
                btConfig = config;
            }
           
        }

        if (null == btConfig)
            return;

        // Bubbles that must not repeat are recorded per account under a key such as
        // "battle_bubble_2_5_-1". The bubble shows only while that key is still unset.
        if (btConfig.IsRepeat == 0)//当不需重复的气泡
        {
            string key = "battle_bubble_" + nType + "_" + nParam1 + "_" + nParam2;
            string value = PlayerSettingAccount.GetString(key, "-1");
            if (value.Equals("-1"))
                PlayerSettingAccount.SetString(key, nType + "_" + nParam1 + "_" + nParam2);
            else
                return; 
        }

        // GetHeroTrans overwrites talkType. Any value above 1 swaps in the below-style prefab at
        // offset (160, 30) instead of the above-style prefab at (120, -20).
        int talkType = 1;//1表示在人物上方的气泡，2表示在副本气泡的下方（２行的气泡）
        Transform trHealth = PagePlayDungeon.obj.GetHeroTrans(btConfig.TalkHero, out talkType);
        
        GameObject objBubble;
        Vector3 newPos = Vector3.zero;
        if (trHealth.FindChild("Bubble") == null)
        {
            objBubble = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopupBubbleUp"));
            objBubble.name = "Bubble";
            newPos = new Vector3((120f), (-20f), (0f));
            if (talkType > 1)
            {
                newPos = new Vector3((160f), (30f), (0f));
                UnityEngine.Object.Destroy(objBubble);
                objBubble = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopupBubbleBelow"));
                objBubble.name = "Bubble";
            }
            
            RectTransform rectTransform = objBubble.GetComponent<RectTransform>();
            rectTransform.SetParent(trHealth);
            JUtil.InitTransform(rectTransform);
            rectTransform.localPosition = newPos;
        }
        else
        {
            // A bubble from an earlier call is reused and reactivated rather than created again.
            objBubble = trHealth.FindChild("Bubble").gameObject;
            objBubble.SetActive(true);
        }

        // The alpha tween is re-enabled so that the fade plays again each time the bubble shows.
        objBubble.GetComponent<TweenUIAlpha>().enabled = true;

        objBubble.transform.FindChild("img_boxbg/Desc").GetComponent<TextFit>().SetText(STR.Get(btConfig.TalkContent));
    }

    void OnApplicationPause(bool paused)
    {
        // On resume, troop info is requested again only when the player has troop entries.
        if (paused == false)    //回到程序
        {
            if (Info.mySelfTroopInfo.list.Count > 0)
                FenviDex.JNetClient.Obj.GetTroopInfo_C2S(false);
        }
       
    }
}
