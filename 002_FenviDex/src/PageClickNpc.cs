/*
 * Runs the popup shown for a clicked NPC. After `SetNpcInfo` stores the NPC id, the function
 * button dispatches on the NPC config's `FuncType` to open a dungeon, shop, Lenus or guild page,
 * and the quest button lists the quests whose current step points at this NPC. Closing the popup,
 * and finishing the function button's handling, tells `PageGate` the NPC trigger was left. The
 * static `obj` tracks the enabled instance the same way the other pages do.
 */
using System.Collections.Generic;
using FastBuf;
using JDict;
using UnityEngine;
using UnityEngine.UI;

public class PageClickNpc : PageTiny {
    public static PageClickNpc obj;

    private Transform trFuncPanel, trQuestPanel;
    private Button btnClose, btnChat, btnFunction, btnQuest;
    private RectTransform rtScrollRect;
    private ScrollRect scrollRect;
    /// <summary>
    /// Set by `SetNpcInfo`. It is the key for both the NPC config lookup and the quest filter.
    /// </summary>
    private int nNpcId;

    protected override void Awake() {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);

        btnClose = Smart.CHILD<Button>("btn_close");
        // `btnClose` is found before entering "obj_board"; every later path is looked up inside it
        // until `OUT`.
        Smart.IN("obj_board");

        trFuncPanel = Smart.CHILD<Transform>("func_panel");
        trQuestPanel = Smart.CHILD<Transform>("quest_panel");

        btnChat = Smart.CHILD<Button>("func_panel/btn_chat");
        btnFunction = Smart.CHILD<Button>("func_panel/btn_function");
        btnQuest = Smart.CHILD<Button>("func_panel/btn_quest");

        rtScrollRect = Smart.CHILD<RectTransform>("quest_panel/scroll_group/scroll_rect");
        scrollRect = Smart.CHILD<ScrollRect>("quest_panel/scroll_group");

        Smart.OUT();

        InitEvent();
    }

    void InitEvent() {
        btnClose.onClick.AddListener(() => {
            OnClickClose();
        });
        btnChat.onClick.AddListener(() => {
            OnClickChat();
        });
        btnFunction.onClick.AddListener(() => {
            OnClickFunction();
        });
        btnQuest.onClick.AddListener(() => {
            OnClickQuest();
        });
    }

    /// <summary>
    /// Must run before the buttons are used. It also shows the quest button only when
    /// `IsQuestExist` finds a matching quest.
    /// </summary>
    public void SetNpcInfo(int nNpcId) {
        this.nNpcId = nNpcId;
        btnQuest.gameObject.SetActive(IsQuestExist());
    }

    /// <summary>
    /// Closes through `PageMgr`, then notifies the gate page if one exists.
    /// </summary>
    void OnClickClose() {
        PageMgr.obj.ExcuteCommand("close_page");

        if (PageGate.obj != null) {
            PageGate.obj.OnLeaveTriggerNpc(false);
        }
    }

    void OnClickChat() {

    }

    /// <summary>
    /// An NPC without a config entry skips the dispatch but still notifies the gate page. Forge and
    /// Crux types do nothing besides that notification.
    /// </summary>
    void OnClickFunction() {
        Npcbase_config config = ConfigMgr.getInstance().getByEntry<Npcbase_config>(nNpcId);
        if (config != null) {
            switch (config.FuncType) {
                case (int)NpcFuncType.eDungeon:
                    PageMgr.RemoveTop();
                    // The top page is removed before `OpenDup` decides which dungeon view to open.
                    OpenDup();
                    break;
                case (int)NpcFuncType.eForge:
                    break;
                case (int)NpcFuncType.eShop:
                    // Shop, Lenus and guild pages open only if no instance of them is already
                    // open; otherwise the popup stays.
                    if (PageShop.obj == null) {
                        PageMgr.RemoveTop();
                        PageShop page = (PageShop)PageMgr.Add("PopupShop");
                        page.SetType(EShopType.eShop, 0);
                    }
                    break;
                case (int)NpcFuncType.eCrux:
                    break;
                case (int)NpcFuncType.eLenus:
                    int nLenusLv = ConfigMgrHelper.GetLenusOpenLv();
                    // A level below the feature's opening level shows a message and returns early,
                    // so the gate page is not notified.
                    if (Info.accountLv < nLenusLv) {
                        PageMgr.AddSystemMessage(STR.Get("UI24039", nLenusLv.ToString()), string.Empty, string.Empty, string.Empty);
                        return;
                    }

                    if (PageLenus.obj == null) {
                        PageMgr.RemoveTop();
                        PageMgr.Add("PopupLenus");
                    }
                    break;
                case (int)NpcFuncType.eGuild:
                    int nGuildLv = ConfigMgrHelper.GetGuildOpenLv();
                    if (Info.accountLv < nGuildLv) {
                        PageMgr.AddSystemMessage(STR.Get("UI24040", nGuildLv.ToString()), string.Empty, string.Empty, string.Empty);
                        return;
                    }

                    if (PageGuildInfo.obj == null) {
                        PageMgr.RemoveTop();
                        FenviDex.JNetClient.Obj.GuildList_REQ();
                        // Guild info does not open directly. The guild list is requested, and
                        // "open_guild" is registered to run when acknowledgement 79 arrives.
                        CommandMgr.sharedMgr().AddAckCallBack(79, "open_guild", 0f);
                    }
                    break;
                default:
                    break;
            }
        }

        if (PageGate.obj != null) {
            PageGate.obj.OnLeaveTriggerNpc(false);
        }
    }

    /// <summary>
    /// Shows the quest panel and creates one row for each quest whose current step targets this
    /// NPC, skipping main-line quests other than the current one.
    /// </summary>
    void OnClickQuest() {
        trQuestPanel.gameObject.SetActive(true);

        string strRes = "NpcQuestElt";
        int nIndex = 0;
        float fShrink = 0f;
        float nextYDistance = 0f;
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> item in QuestMgr.getInstance().listQuestInfo) {
            JDictQuestInfo goal = item.Key;
            LJQuestInfo goalStatus = item.Value;
            if (goal.m_dictStep[goal.m_byStep].m_nNpcId != nNpcId) {
                continue;
            }
            if (goal.m_bMajorQuest && QuestMgr.getInstance().CurMainLineQuest.QuestId != goal.m_sQuestID) {
                continue;
            }

            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(strRes));
            go.name = "Elt" + nIndex;
            NpcQuestElt script = go.GetComponent<NpcQuestElt>();
            script.SetQuestInfo(goal, goalStatus);
            RectTransform rtElt = (RectTransform)go.transform;
            rtElt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(rtElt);
            float fLocalX = -120;
            // `fShrink` is always 0, so rows are spaced by row height plus 5. For example, with
            // height 100 the rows sit at 0, -105 and -210.
            float fLocalY = -fShrink - nIndex * (rtElt.rect.height + 5);
            rtElt.anchorMin = new Vector2(0.5f, 1.0f);
            rtElt.anchorMax = new Vector2(0.5f, 1.0f);
            rtElt.anchoredPosition = new Vector2(fLocalX, fLocalY);
            // Tracks the bottom edge of the last row: -210 - 100 = -310 in the example above.
            nextYDistance = rtElt.anchoredPosition.y - rtElt.rect.height;
            nIndex++;
        }
        // Content height is the distance to that bottom edge, 310 in the example. It is 0 when no
        // quest matched.
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -nextYDistance);
    }

    /// <summary>
    /// Same filter as OnClickQuest: main-line quests count only if current, side quests always
    /// count, so the button shows whenever the quest list would have rows.
    /// </summary>
    bool IsQuestExist() {
        foreach (KeyValuePair<JDictQuestInfo, LJQuestInfo> item in QuestMgr.getInstance().listQuestInfo) {
            JDictQuestInfo goal = item.Key;
            if (goal.m_dictStep[goal.m_byStep].m_nNpcId == nNpcId) {
                if (goal.m_bMajorQuest && QuestMgr.getInstance().CurMainLineQuest.QuestId != goal.m_sQuestID) {
                    continue;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing if the zone selection page is already open. Otherwise it looks up the config
    /// for the current main-line quest's id and step, and falls back to the general dungeon view
    /// when none matches.
    /// </summary>
    void OpenDup() {
        if (PageSelectZone.obj == null) {
            Quest_config targetQuestConfig = null;
            List<Quest_config> validQuestList = TaskDataMgr.GetAllMainLineTask();
            foreach (var item in validQuestList) {
                if (item.QuestID == QuestMgr.getInstance().CurMainLineQuest.QuestId && item.QuestStep == QuestMgr.getInstance().CurMainLineQuest.Step) {
                    targetQuestConfig = item;
                    break;
                }
            }
            if (targetQuestConfig == null) {
                CommonFun.OpenDungeon();
                return;
            }
            // The quest's `Condition` value is read as the dungeon id to open.
            short dunIdTemp = (short)targetQuestConfig.Condition;
            Dungeon_config dungeonConfigTemp = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunIdTemp);
            if (dungeonConfigTemp != null) {
                Chapter_config config = ConfigMgr.getInstance().getByEntry<Chapter_config>(dungeonConfigTemp.ChapterID);
                // If the player is below the dungeon chapter's required level, the zone view opens
                // on the top advanced dungeon instead. A missing chapter config takes the normal
                // path.
                if (config != null && Info.accountLv < config.ReqLevel) {
                    short dunIdTemp2 = Info.jAccountInfo.m_sTopAdvDunID;
                    Info.curSelectedDunID = dunIdTemp2;
                    CommonFun.OpenPageSelectZone();
                } else {
                    Info.curSelectedDunID = dunIdTemp;
                    CommonFun.OpenPageSelectZone();
                }
            } else {
                // An unknown dungeon id is only logged, and no page opens.
                GameDebug.LogError("Dungeon_config is not contain dunIdTemp______:" + dunIdTemp);
            }
        }
    }

    /// <summary>
    /// Clears the static reference only if it still points at this instance.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
        if (obj == this) {
            obj = null;
        }
    }

    void OnEnable() {
        obj = this;
    }
}
