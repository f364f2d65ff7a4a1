/*
 * Runs the daily task window. Tasks from Info.jDailyTaskInfo are split across three tabs by state:
 * 1 goes to eNormal, 2 to eImmediate and anything else to eTendOpen. Each tab is shown as a pooled
 * two-column grid, and alarm badges summarise the tabs. A liveness bar shows current points
 * against the last Liveness_config threshold, with one reward marker per config entry placed along
 * it. Awake wires the tab toggles, reads the maximum and requests fresh task data; Start draws
 * whatever Info already holds, and RefTaskElt or SetLivenessData redraw later. OpenPopupCmd
 * separately turns a command name into a server request or a page open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using FenviDex;
using UtilSys;
using ContainerSys;
using FastBuf;
using JClass;

public class PageDailyTask : PageTiny
{
    /// <summary>
    /// Values double as toggle indices: the i-th toggle under Board/ToggleGroup selects eNormal +
    /// i.
    /// </summary>
    public enum TabType : int
    {
        eNormal,
        eImmediate,
        eTendOpen,
    }

    /// <summary>
    /// Shared handle, set in OnEnable when empty and cleared in OnDestroy.
    /// </summary>
    public static PageDailyTask obj = null;

    private Toggle[] tabToggle = null;
    private Text[] textTab = null;
    private GameObject[] objAlarms = null;
    private ScrollRect scrTask = null;
    private RectTransform rtTaskContent = null;

    private Dictionary<short, DailyTaskInfo> dailyTaskInfos = null;
    /// <summary>
    /// Starts at eTendOpen, so the first ChangeTab to eNormal or eImmediate sees a change and syncs
    /// the toggles and tab colours.
    /// </summary>
    TabType curTabType = TabType.eTendOpen;

    /// <summary>
    /// Grid origin and step sizes for task cells placed by CreateTaskElt, two per row.
    /// </summary>
    private Vector2 eltStartV = new Vector2(-192.5f, -58.8f);
    private float eltGapX = 385.0f;
    private float eltGapY = 120.0f;
    /// <summary>
    /// Pool of task cells; RefeshTask reuses, appends and hides entries, and nothing in this class
    /// removes them.
    /// </summary>
    List<DailyTaskElt> taskEltList = new List<DailyTaskElt>();

    /// <summary>
    /// Current liveness points, already clamped to maxPoint by SetLivenessData.
    /// </summary>
    private int nCurPoint = 0;
    /// <summary>
    /// One-based numbers of claimed liveness rewards; null until SetLivenessData runs, so
    /// RefreshDrawReward and SetLivenessRewardItemData need that call first.
    /// </summary>
    List<int> listAlreadyGet = null;
    private float orginScrollH;
    private float barWidth;
    private Text txtLiveness;
    private RectTransform rtProgress;

    /// <summary>
    /// Liveness value of the last Liveness_config entry, read in Awake; it is the full-bar total.
    /// </summary>
    private float maxPoint;
    /// <summary>
    /// Reward markers keyed by zero-based config position, created once and then reused.
    /// </summary>
    Dictionary<int, LivenessRewardElt> dictLivenessReward = new Dictionary<int, LivenessRewardElt>();

    /// <summary>
    /// isNormalTabAlarm is recomputed by InitTabAlarm on every ChangeTab.
    /// </summary>
    private bool isNormalTabAlarm = false;
    private bool isTendOpenTabAlarm = false;

    public TabType CurTabType
    {
        get
        {
            return this.curTabType;
        }
    }

    /// <summary>
    /// Opens eImmediate if any task has state 2, otherwise eNormal, then draws the liveness bar
    /// from the same Info snapshot.
    /// </summary>
    public void SetDailyTaskInfo()
    {
        this.dailyTaskInfos = Info.jDailyTaskInfo.DailyTaskList;
        TabType type = TabType.eNormal;
        foreach(var dtInfo in dailyTaskInfos.Values)
        {
            if (dtInfo.state == 2)
            {
                type = TabType.eImmediate;
                break;
            }
        }
        this.ChangeTab(type);

        this.SetLivenessData(Info.jDailyTaskInfo.DailyTaskAwardPoint, Info.jDailyTaskInfo.DailyTaskAwardList);
    }

    /// <summary>
    /// Re-reads the shared task list and redraws the given tab, even when it is already the current
    /// one.
    /// </summary>
    public void RefTaskElt(TabType tabType)
    {
        this.dailyTaskInfos = Info.jDailyTaskInfo.DailyTaskList;
        this.ChangeTab(tabType);
    }


    /// <summary>
    /// Only the text before the first comma is used, so "openGuild,3" stores "openGuild"; empty or
    /// null input does nothing.
    /// </summary>
    public void OpenPopup(string cmd)
    {
        if (string.IsNullOrEmpty(cmd))
            return;

        string[] cmds = cmd.Split(',');
        Info.strCmd = cmds[0];
        OpenPopupCmd();
    }

    //popup from command
    public void OpenPopupCmd()
    {
        // The switch reads Info.strCmd, so it must be set before the call; names not listed here
        // fall to the default branch.
        switch (Info.strCmd)
        {
            case "openEventList":
                PageEventList.bOpenFromAccrueConnect = false;
                JNetClient.Obj.EventList_REQ();
                break;
            case "openActivityOfNew":
                PageActivity.requestData = CmdOfCSharpRecord.eEventList;
                JNetClient.Obj.RequestNewActivityList();
                break;
            case "openFriend":
                JNetClient.Obj.GetFriendInfos_C2S();
                break;
            //quest
            case "openQuest":
                Info.bShowDailyQuest = false;
                PageMgr.Add("PopupStoryQuestList");
                break;

            //dailyQuest
            case "openDailyQuest":
                PageMgr.Add("PopupDailyTask");
                break;

            // altar
            case "openAltar":
                JNetClient.Obj.PremDimPullList_REQ();
                break;

            // guild
            case "openGuild":
                JNetClient.Obj.GuildList_REQ();
                // Pairs the guild list request with an ack callback registered for
                // ID_S2C_GUILD_LIST that carries open_guild and a zero delay.
                CommandMgr.sharedMgr().AddAckCallBack((int)ID.ID_S2C_GUILD_LIST, CommandName.open_guild, 0.0f);
                break;

            case "openDailySign":
                JNetClient.Obj.RequestDailySignInfo();
                break;

            case "openPublicHouseGambling":
                CoroutineMgr.single.CombatLogin_REQ();
                break;

            case "openGem":
                PageMgr.Add("PopupGem");
                break;
            case "openSevenDayGift":
                JNetClient.Obj.GetSevenEventList_REQ(2);
                break;
            default:
                // Any other name goes to PageGate when that page exists, otherwise to PageMgr.obj,
                // which must then be non-null.
                if (PageGate.obj != null)
                {
                    PageGate.obj.ExcuteCommand(Info.strCmd);
                }
                else
                {
                    PageMgr.obj.ExcuteCommand(Info.strCmd);
                }
                break;
        }
    }

    private void OnEnable()
    {
        if (obj == null)
        {
            obj = this;
        }
    }

    private void OnDisable()
    {

    }

    protected override void Awake()
    {
        base.Awake();

        this.ShowConmonFrame(true);
        this.SetCommonFrameInfo("UI0031");
        Transform toggleGroup = this.transform.FindChild("Board/ToggleGroup");
        if (toggleGroup != null)
        {
            // Toggles are taken in hierarchy order, which fixes the index-to-TabType mapping; each
            // toggle needs an Alarm child for the lookup below.
            this.tabToggle = toggleGroup.GetComponentsInChildren<Toggle>();
            if (this.tabToggle != null)
            {
                this.textTab = new Text[this.tabToggle.Length];
                this.objAlarms = new GameObject[this.tabToggle.Length];
                int i = 0;
                foreach (Toggle tog in this.tabToggle)
                {
                    Text text = tog.transform.FindChild("Text").GetComponent<Text>();
                    if (text != null)
                    {
                        this.textTab[i] = text;
                    }
                    this.objAlarms[i] = tog.transform.FindChild("Alarm").gameObject;
                    // type is declared inside the loop, so each listener captures its own tab
                    // value rather than the last one.
                    TabType type = TabType.eNormal + i;
                    tog.onValueChanged.AddListener((show) =>
                        {
                            if (show) { this.ChangeTab(type); }
                        });
                    i++;
                }
            }
        }
        Transform scrView = this.transform.FindChild("Board/ScrollView");
        if (scrView != null)
        {
            this.scrTask = scrView.GetComponent<ScrollRect>();
        }
        Transform taskContent = this.transform.FindChild("Board/ScrollView/Viewport/Content");
        if (taskContent != null)
        {
            this.rtTaskContent = taskContent.GetComponent<RectTransform>();
        }
        Transform textLive = this.transform.FindChild("Board/Obj_Vibrant/Img_Bg/Text_Vibrant");
        if (textLive != null)
        {
            this.txtLiveness = textLive.GetComponent<Text>();
        }
        Transform imgBar = this.transform.FindChild("Board/Obj_Vibrant/Img_BarBg/Img_Bar");
        if (imgBar != null)
        {
            this.rtProgress = imgBar.GetComponent<RectTransform>();
            this.barWidth = this.rtProgress.parent.GetComponent<RectTransform>().rect.width;
        }

        // The config list must be non-empty; the Liveness of its last entry becomes maxPoint.
        ArrayList list = ConfigMgr.getInstance().getList<FastBuf.Liveness_config>();
        FastBuf.Liveness_config config = (FastBuf.Liveness_config)list[list.Count - 1];
        this.maxPoint = config.Liveness;

        // The reply is not awaited here; Start draws the data Info already has.
        JNetClient.Obj.DailyTaskGetInfo_REQ();
    }

    protected override void Start()
    {
        base.Start();
        this.SetDailyTaskInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the shared reference whenever it is set, without comparing it to this instance.
        if (obj != null)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Setting isOn raises onValueChanged when the value changes, so this loop can re-enter
    /// ChangeTab through the Awake listener before curTabType is updated. Tasks and alarms are
    /// redrawn on every call, whether or not the tab changed.
    /// </summary>
    private void ChangeTab(TabType type)
    {
        if (this.curTabType != type)
        {
            int index = 0;
            foreach (Toggle tog in this.tabToggle)
            {
                if (tog != null)
                {
                    tog.isOn = index == (int)type ? true : false;
                }

                if (index < this.textTab.Length && this.textTab[index] != null)
                {
                    this.textTab[index].color = Info.ToggleTextColor(index == (int)type);
                }
                index++;
            }

            this.curTabType = type;
        }

        this.RefeshTask(this.curTabType);
        this.InitTabAlarm(this.dailyTaskInfos);
    }

    /// <summary>
    /// Filters by the field curTabType rather than by a parameter, so ChangeTab must update that
    /// field before RefeshTask calls here; RefeshTask sorts the result again with its own
    /// comparison.
    /// </summary>
    List<DailyTaskInfo> GetTaskInfoByTabType(Dictionary<short, DailyTaskInfo> taskList)
    {
        List<DailyTaskInfo> taskInfos = new List<DailyTaskInfo>();
        if (taskList != null)
        {
            foreach (var taskInfo in taskList.Values)
            {
                switch (curTabType)
                {
                    case TabType.eNormal:
                        if (taskInfo.state != 1)
                        {
                            continue;
                        }
                        break;
                    case TabType.eImmediate:
                        if (taskInfo.state != 2)
                        {
                            continue;
                        }
                        break;
                    case TabType.eTendOpen:
                        if (taskInfo.state == 1 || taskInfo.state == 2)
                        {
                            continue;
                        }
                        break;
                    default:
                        break;
                }

                taskInfos.Add(taskInfo);
            }
        }

        taskInfos.Sort((DailyTaskInfo left, DailyTaskInfo right) =>
        {
            if (left.isAchieve)
            {
                return 1;
            }
            return 0;
        });
        return taskInfos;
    }

    private void RefeshTask(TabType type)
    {
        if (this.dailyTaskInfos != null)
        {
            List<DailyTaskInfo> taskInfos = this.GetTaskInfoByTabType(this.dailyTaskInfos);
            // Unachieved tasks come before achieved ones. On eNormal, tasks with the same achieved
            // flag are also ordered by descending TaskMutipleSolo, so 2 comes before 1. If either
            // config is missing, only the achieved-flag order applies.
            taskInfos.Sort((DailyTaskInfo leftInfo, DailyTaskInfo rightInfo) =>
                {
                    int leftOrder = leftInfo.isAchieve ? 1 : 0;
                    int rightOrder = rightInfo.isAchieve ? 1 : 0;
                    if (type == TabType.eNormal)  //liveness order
                    {
                        FastBuf.DailyTask_config leftConfig = ConfigMgr.getInstance().getByEntry<FastBuf.DailyTask_config>(leftInfo.configID);
                        FastBuf.DailyTask_config righConfig = ConfigMgr.getInstance().getByEntry<FastBuf.DailyTask_config>(rightInfo.configID);
                        if (leftConfig != null && righConfig != null)
                        {
                            if (leftConfig.TaskMutipleSolo < righConfig.TaskMutipleSolo && leftOrder == rightOrder)
                                return 1;
                            else if (leftConfig.TaskMutipleSolo > righConfig.TaskMutipleSolo && leftOrder == rightOrder)
                                return -1;
                        }
                    }
                    if (leftOrder > rightOrder)
                    {
                        return 1;
                    }
                    else if (leftOrder < rightOrder)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                });

            int eltIndex = 0;

            // Existing cells are reused in order and new ones are created only past the pool's
            // end; the surplus is then hidden, so 5 tasks with a pool of 8 leave cells 5-7 hidden.
            foreach (var taskInfo in taskInfos)
            {
                if (eltIndex < this.taskEltList.Count)
                {
                    this.taskEltList[eltIndex].gameObject.SetActive(true);
                    this.taskEltList[eltIndex].SetTaskInfo(taskInfo);
                }
                else
                {
                    DailyTaskElt elt = this.CreateTaskElt(eltIndex, taskInfo);
                    if (elt != null)
                    {
                        this.taskEltList.Add(elt);
                    }
                }
                eltIndex++;
            }

            for (; eltIndex < this.taskEltList.Count; ++eltIndex)
            {
                this.taskEltList[eltIndex].gameObject.SetActive(false);
            }
        }
        // The reset to the top (1 is the top for ScrollRect) is queued through PerformAfterSeconds
        // with zero delay instead of being applied in place.
        this.PerformAfterSeconds(0.0f, () =>
            {
                this.scrTask.verticalNormalizedPosition = 1.0f;
            });
    }

    /// <summary>
    /// The cell is placed by its pool index, so pool position and grid slot match.
    /// </summary>
    private DailyTaskElt CreateTaskElt(int index, DailyTaskInfo info)
    {
        GameObject elt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DailyTaskElt"));
        elt.name = "dailyTask_" + index;
        FastBuf.DailyTask_config config = ConfigMgr.getInstance().getByEntry<FastBuf.DailyTask_config>(info.configID);
        RectTransform rt = elt.GetComponent<RectTransform>();
        rt.SetParent(this.rtTaskContent);
        rt.InitTransform();
        rt.anchorMax = new Vector2(0.5f, 1.0f);
        rt.anchorMin = new Vector2(0.5f, 1.0f);

        // Index 3 gives column 1 and row 1: x = -192.5 + 385 = 192.5 and y = -58.8 - 120 = -178.8.
        Vector2 pos = new Vector2(this.eltStartV.x + (index % 2) * this.eltGapX, this.eltStartV.y - (index / 2) * this.eltGapY);
        rt.anchoredPosition = pos;

        DailyTaskElt taskInfo = elt.GetComponent<DailyTaskElt>();
        taskInfo.SetTaskInfo(info);

        return taskInfo;
    }

    /// <summary>
    /// nIndex is one-based like the entries of listAlreadyGet; a duplicate is ignored before the
    /// markers and money display are refreshed.
    /// </summary>
    public void RefreshDrawReward(int nIndex)
    {
        if (!listAlreadyGet.Contains(nIndex))
        {
            listAlreadyGet.Add(nIndex);
        }
        SetLivenessRewardItemData();
        FreshMoneyDataInfo();
    }

    /// <summary>
    /// Points above maxPoint are clamped, so 150 against a maximum of 120 is stored as 120.
    /// </summary>
    public void SetLivenessData(int curPoint, List<int> AlreadyAwardList)
    {
        if (curPoint > maxPoint)
        {
            curPoint = (int)maxPoint;
        }
        // Keeps the caller's list by reference, so additions made by RefreshDrawReward also land
        // in it.
        this.listAlreadyGet = AlreadyAwardList;
        this.nCurPoint = curPoint;
        SetLivenessRewardItemData();
    }

    private void SetLivenessRewardItemData()
    {
        txtLiveness.text = STR.Get("UI24198") + string.Format("\n({0}/{1})", nCurPoint, STR.Get("UI1456", maxPoint.ToString()));

        // The bar fills the parent width minus 4 in proportion to points: a width of 404 with 60
        // of 120 points gives 200.
        float barSizeX = (rtProgress.parent.GetComponent<RectTransform>().rect.width - 4) * ((float)nCurPoint / maxPoint);
        rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, barSizeX);

        ArrayList list = ConfigMgr.getInstance().getList<FastBuf.Liveness_config>();
        for (int i = 0; i < list.Count; i++)
        {
            Liveness_config item = (Liveness_config)list[i];
            if (item == null)
                continue;

            bool isAlreadyReward;
            // Config position i corresponds to reward number i + 1 in listAlreadyGet.
            if (listAlreadyGet.Contains(i + 1))
            {
                isAlreadyReward = true;
            }
            else
            {
                isAlreadyReward = false;
            }

            LivenessRewardElt elt = GetLivenessRewardElt(i);
            if (elt)
            {
                elt.SetLivenessReward(i + 1, nCurPoint, isAlreadyReward);
            }
        }
    }

    /// <summary>
    /// Gets or creates the marker for position index, re-parents it to the bar background and
    /// places it from config entry index + 1, so entries must be numbered from 1 in list order.
    /// </summary>
    private LivenessRewardElt GetLivenessRewardElt(int index)
    {
        GameObject elt;
        LivenessRewardElt liveElt;

        if (dictLivenessReward.ContainsKey(index))
        {
            dictLivenessReward[index].gameObject.SetActive(true);
            liveElt = dictLivenessReward[index];
            elt = liveElt.gameObject;
        }
        else
        {
            // New markers are named by zero-padded position, for example RewardElt003.
            elt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("LivenessRewardElt"));
            elt.name = "RewardElt" + index.ToString("000");
            liveElt = elt.GetComponent<LivenessRewardElt>();
            dictLivenessReward.Add(index, liveElt);
        }
        RectTransform rt = (RectTransform)elt.transform;
        rt.SetParent(this.rtProgress.parent);
        rt.InitTransform();

        Liveness_config config = ConfigMgr.getInstance().getByEntry<Liveness_config>(index + 1);
        if (config == null)
            return null;

        // x is the bar width times threshold / max, shifted left by 20: width 400, threshold 60
        // and max 120 give 180; y is fixed at 63.
        float posX = this.rtProgress.parent.GetComponent<RectTransform>().rect.width * ((float)config.Liveness / (float)this.maxPoint);
        posX -= 20;
        rt.anchoredPosition = new Vector2(posX, 63
            );
        return liveElt;
    }

    /// <summary>
    /// The Normal badge lights when any state-1 task is not achieved, and the Immediate badge when
    /// any state-2 task is not achieved; once a flag becomes true, continue keeps it true. Only the
    /// first two alarm objects are touched.
    /// </summary>
    private void InitTabAlarm(Dictionary<short, DailyTaskInfo> taskList)
    {
        if (taskList == null)
        {
            return;
        }

        isNormalTabAlarm = false;
        isTendOpenTabAlarm = false;
        bool isFoundImm = false;
        foreach (var taskInfo in taskList.Values)
        {
            if (taskInfo.state == 2)
            {
                if (isFoundImm)
                {
                    continue;
                }

                isFoundImm = taskInfo.isAchieve ? false : true;
            }
            else if (taskInfo.state == 1)
            {
                if (isNormalTabAlarm)
                {
                    continue;
                }

                isNormalTabAlarm = taskInfo.isAchieve ? false : true;
            }
        }

        objAlarms[(int)TabType.eNormal].SetActive(isNormalTabAlarm);
        objAlarms[(int)TabType.eImmediate].SetActive(isFoundImm);

    }
}
