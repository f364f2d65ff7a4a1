/*
 * Runs the seven-day task page. SetEvtData takes the task list and the day number; SetItemData
 * keeps the tasks of the selected day and collects their tab types; RefreshElt then lays out the
 * tasks of the selected type in a pooled scroll list, with EventType 21 tasks shown in a fixed top
 * element. Day and type toggles call ChangeDayTab and ChangeTypeTab, which set curDayType or
 * curEvtType and rebuild the list. SetItemData must run before RefreshElt, because RefreshElt
 * indexes tabTypes with curEvtType. A task's day is its config's EventOpenday divided by 10, and
 * markers flag the days that hold claimable tasks.
 */
using FastBuf;
using JDict;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PageAchievement : PageTiny
{
    private Transform scrollRectTra;
    private ScrollRect scrollRect;

    /// <summary>
    /// Pool of list rows keyed by row position; Clear hides and detaches them, and RefreshElt
    /// reuses or adds entries by the same key.
    /// </summary>
    private Dictionary<int, GameObject> eltObjs = new Dictionary<int, GameObject>();
    /// <summary>
    /// Distinct TabType values of the current day's tasks, in first-seen order; curEvtType indexes
    /// this list.
    /// </summary>
    private List<int> tabTypes = new List<int>();
    List<SevenEventInfo> evtData;
    private int curEvtType;
    private int curDayType;
    
    private Transform tabTypeGroupT;
    
    private Text[] DayTexts = new Text[7];
    public GameObject[] AlarmDayObjs = new GameObject[7];

    private GameObject[] tabArrowObjs = new GameObject[7];

    private int today;

    private bool first = true;
    /// <summary>
    /// 当前tab页的任务数据
    /// </summary>
    private List<SevenEventInfo> curTabData = new List<SevenEventInfo>();
    //任务类型的个数
    private int typeCount;

    //是否在可领取奖励时点击确定按钮
    public bool RecieveReward = true;

    //固定任务栏
    private SevenDayElt topElt;
    //固定任务配置列表
    private List<SevenDayEvent_config> topTaskList = new List<SevenDayEvent_config>();
    private readonly string eltName = "SevenDayItemElt";



    public void SetEvtData(List<SevenEventInfo> data, int day)
    {
        today = day;

        evtData = data;
        SetItemData();
        AlarmDayEx();
        RefreshElt();
    }

    private void AlarmDay()
    {
        bool[] dayHasReward = new bool[7];
        bool[] dayHasTask = new bool[7];
        foreach (var data in evtData)
        {
            SevenDayEvent_config config = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            if (config == null) continue;
            // The day index is EventOpenday / 10 - 1, so 30 and 35 both give 2, for the third
            // toggle. The OR keeps a day flagged once any of its tasks has a reward that is not
            // yet done.
            dayHasReward[(config.EventOpenday / 10) - 1] = dayHasReward[(config.EventOpenday / 10) - 1] || (data.Reward && !data.IsDone);
            dayHasTask[(config.EventOpenday / 10) - 1] = true;
        }
        for (int i = 0; i < AlarmDayObjs.Length; i++)
        {
            AlarmDayObjs[i].SetActive(dayHasReward[i]);
        }
        bool a = false;
        bool b = false;
        // Picks the first day with a claimable task, else the first day with any task, else day 7,
        // and selects it by turning its toggle on.
        for (int i = 0; i < dayHasReward.Length; i++)
        {
            if (dayHasReward[i])
            {
                base.transform.FindChild("toggle_group_day/toggle_day_" + (i + 1)).GetComponent<Toggle>().isOn = true;
                a = true;
                break;
            }
        }
        if (!a)
        {
            for (int i = 0; i < dayHasTask.Length; i++)
            {
                if (dayHasTask[i])
                {
                    base.transform.FindChild("toggle_group_day/toggle_day_" + (i + 1)).GetComponent<Toggle>().isOn = true;
                    b = true;
                    break;
                }
            }
        }
        if (!b && !a)
        {
            base.transform.FindChild("toggle_group_day/toggle_day_" + (7)).GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// 任务奖励提示
    /// </summary>
    private void AlarmDayEx()
    {
        // Sets the same reward flags as AlarmDay but does not change the selected day, so a data
        // refresh leaves the current tab in place.
        bool[] dayHasReward = new bool[7];
        foreach (var data in evtData)
        {
            SevenDayEvent_config config = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            if (config == null) continue;
            dayHasReward[(config.EventOpenday / 10) - 1] = dayHasReward[(config.EventOpenday / 10) - 1] || (data.Reward && !data.IsDone);
        }
        for (int i = 0; i < AlarmDayObjs.Length; i++)
        {
            AlarmDayObjs[i].SetActive(dayHasReward[i]);
        }
    }

    private void SetItemData()
    {
        curTabData.Clear();      
        typeCount = tabTypes.Count;
        tabTypes.Clear();
        foreach (var data in evtData)
        {
            SevenDayEvent_config config = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            if (config == null)
            {
                continue;
            }
            // Only tasks whose EventOpenday / 10 equals curDayType are kept; curDayType holds the
            // 1-based day set in ChangeDayTab.
            if (curDayType == (config.EventOpenday / 10))
            {
                if (!tabTypes.Contains(config.TabType))
                {
                    tabTypes.Add(config.TabType);
                }
                curTabData.Add(data);
            }            
        }

    }

    protected override void Start()
    {
        base.Start();
        // AlarmDay reads evtData, so SetEvtData is expected to have run before Start.
        AlarmDay();
    }

    private void RefreshElt()
    {
        Clear();
        int count = 0;
        float h = 0;
        // Sorting puts claimable tasks ahead, per ItemComparer, before the rows are numbered.
        curTabData.Sort(new ItemComparer());
        bool hasFixedTask = false;
        foreach (var data in curTabData)
        {
            SevenDayEvent_config config = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            // EventType 21 tasks go into the fixed top element instead of the list and take no
            // row; other tasks must have the TabType that curEvtType selects.
            if (config.EventType == 21)
            {
                //固定任务
                topElt.SetData(config, data.Reward, data.IsDone,data.count,true);
                hasFixedTask = true;
                continue;
            }
            else
            {
                if (tabTypes[curEvtType] != config.TabType) continue;
                GameObject obj = null;
                if (eltObjs.ContainsKey(count))
                {
                    obj = eltObjs[count];
                    obj.SetActive(true);
                }
                else
                {
                    obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(eltName));
                    obj.name = eltName + count;
                    eltObjs.Add(count, obj);
                }

                RectTransform rtEvent = obj.transform as RectTransform;
                rtEvent.SetParent(scrollRectTra);
                UtilSys.JUtil.InitTransform(rtEvent);
                // Rows stack downward with 6 units of spacing, each centred on its own height:
                // with height 100, rows 0, 1 and 2 sit at y -50, -156 and -262.
                rtEvent.anchoredPosition = new Vector2(0, -(count * (rtEvent.rect.height + 6) + rtEvent.rect.height * 0.5f));

                SevenDayElt elt = obj.GetComponent<SevenDayElt>();
                elt.SetData(config, data.Reward, data.IsDone, data.count);

                count++;
                // Content height is the row count times the row height plus half a row: three rows
                // of 100 give 350. With no rows, h stays 0.
                h = count * rtEvent.rect.height + rtEvent.rect.height / 2;
            }


        }


        scrollRectTra.AsRect().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        // The scroll reset to the top is scheduled through PerformAfterSeconds with zero delay
        // instead of being set inline.
        PerformAfterSeconds(0f, ()=> { scrollRect.verticalNormalizedPosition = 1f; });
    }

    public void ChangeDayTab(int index)
    {
        // index is 1-based, matching toggle_day_N; choosing the current day again does nothing.
        if (curDayType == index) return;
        curDayType = index;

        for (int i = 0; i < 7; i++)
        {
            // The chosen day's text turns white and shows its arrow; the other days get the
            // grey-blue colour and hide their arrows.
            DayTexts[i].color = ((i == (index - 1)) ? new Color(1, 1, 1) : new Color(117f / 255f, 149f / 255f, 173f / 255f));
            tabArrowObjs[i].SetActive(i == (index - 1));

        }
        SetItemData();
        // Switching day resets the type tab to the first one, both in state and on its toggle,
        // before rebuilding.
        curEvtType = 0;
        tabTypeGroupT.FindChild("toggle_type_1").GetComponent<Toggle>().isOn = true;
        RefreshElt();

    }

    public void ChangeTypeTab(int index)
    {
        // index is 0-based into tabTypes.
        if (curEvtType == index) return;
        curEvtType = index;
        RefreshElt();
    }

    private void Clear()
    {
        foreach (var item in eltObjs)
        {
            // Rows are detached as well as hidden, so RefreshElt re-parents and re-positions each
            // row it reuses.
            item.Value.transform.SetParent(null);
            item.Value.SetActive(false);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21527"), "background1", null, true, true);

        scrollRectTra = transform.FindChild("Container/SmallBg/ScrollGroup/ScrollRect");
        scrollRect = transform.FindChild("Container/SmallBg/ScrollGroup").GetComponent<ScrollRect>();

        tabTypeGroupT = transform.FindChild("toggle_group_type");

        topElt = transform.FindChild("Container/obj_top/SevenDayItemElt").GetComponent<SevenDayElt>();


        // Each lookup is skipped when its child is missing, which leaves that array entry as it
        // was.
        for (int i = 0; i < DayTexts.Length; i++)
        {
            var t = transform.FindChild("toggle_group_day/toggle_day_" + (i + 1) + "/text");
            if (t != null)
            {
                DayTexts[i] = t.GetComponent<Text>();
            }
            t = transform.FindChild("toggle_group_day/toggle_day_" + (i + 1) + "/img_alarm");
            if (t != null)
            {
                AlarmDayObjs[i] = t.gameObject;
            }
            t = transform.FindChild("toggle_group_day/toggle_day_" + (i + 1) + "/Arrow");
            if (t != null)
            {
                tabArrowObjs[i] = t.gameObject;
            }
        }
        InitTask();
    }
    /// <summary>
    /// 初始化固定任务
    /// </summary>
    private void InitTask()
    {
        //Game相关配置
        System.Collections.ArrayList config_list = ConfigMgr.getInstance().getList<SevenDayEvent_config>();
        SevenDayEvent_config config = null;
        for (int i = 0; i < config_list.Count; ++i)
        {
            config = (config_list[i] as SevenDayEvent_config);
            // Collects the EventType 21 configs, the same type that RefreshElt routes to the top
            // element.
            if (config.EventType == 21)
            {
                topTaskList.Add(config);
            }

        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
        // Each time the page is destroyed, a TopbarNewCheck_REQ is sent.
        FenviDex.JNetClient.Obj.TopbarNewCheck_REQ();
    }

    void OnEnable() { obj = this; }

    public static PageAchievement obj = null;
    public static int requestData = 0;
    public static bool isCanGetReward;

}

/// <summary>
/// Puts claimable tasks (Reward set and not done) first and claimed ones last. Ties give 0 unless
/// both have a reward and differ in done state, in which case the one not done comes first.
/// </summary>
public class ItemComparer : IComparer<SevenEventInfo>
{

    public int Compare(SevenEventInfo item1, SevenEventInfo item2)
    {

        // Equal EventIds compare as 0. When only item1 has Reward, a task not done gives -1 and a
        // done one gives 1; when neither has Reward, the call falls through to 0.
        if (item1.EventId == item2.EventId)
        {
            return 0;
        }
        else
        {
            if (item1.Reward && !item2.Reward)
            {
                if (!item1.IsDone)
                {
                    return -1;
                }
                else if (item1.IsDone)
                {
                    return 1;
                }
            }
            else if (!item1.Reward && item2.Reward)
            {
                if (!item2.IsDone)
                {
                    return 1;
                }
                else if (item2.IsDone)
                {
                    return -1;
                }
            }
            else if (item1.Reward && item2.Reward)
            {
                if (item1.IsDone == item2.IsDone)
                {
                    return 0;
                }
                else if (!item1.IsDone)
                {
                    return -1;
                }
                else if (item1.IsDone)
                {
                    return 1;
                }
                else if (!item2.IsDone)
                {
                    return 1;
                }
                else if (item2.IsDone)
                {
                    return -1;
                }
            }
        }
        return 0;
    }

}
