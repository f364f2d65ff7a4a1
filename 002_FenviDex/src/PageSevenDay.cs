/*
 * Drives a seven-day event page and the reward rows it lists. SetEvtData takes the event list and
 * today's day number, then rebuilds the current day's type tabs and the red dots on the day and
 * type tabs. ChangeDayTab and ChangeTypeTab choose the day and the type, and RefreshElt lays out
 * pooled SevenDayElt rows for that pair. SevenDayElt.SetData fills one row's title, progress bar,
 * reward slots and button state from its config. The selected day must be set before a type can be
 * shown, because the row filter reads tabTypes, which SetItemData builds from curDayType.
 */
using ContainerSys;
using FastBuf;
using JClass;
using FenviDex;
using System.Collections.Generic;
using System.Linq;
using UtilSys;
using UnityEngine;
using UnityEngine.UI;

public class PageSevenDay : PageTiny
{
    private int curEvtType = -1;//当前选中的标签页的类型，对应config的TabType
    private int curDayType = -1;//当前选中的天数的天数值（1-7）

    /// <summary>
    /// Pooled row objects, keyed by their slot position in the list; rows are reused by position
    /// and never removed.
    /// </summary>
    private Dictionary<int, GameObject> eltObjs = new Dictionary<int, GameObject>();
    private Transform scrollRectTra;
    private List<SevenEventInfo> evtData;

    public static bool isCanGetReward;//当前页面是否有能领取的奖励，首页用
    private List<int> tabTypes = new List<int>();//类型标签页类型
    private Text[] TypeTexts = new Text[5];//类型标签页文本
    private Text[] DayTexts = new Text[7];//按照天的标签页文本
    private Image[] TypeSlectImg = new Image[5];//类型tab按下文本
    [HideInInspector]
    private GameObject[] AlarmTypeObjs = new GameObject[5];//类型标签页上的红点
    [HideInInspector]
    public GameObject[] AlarmDayObjs = new GameObject[7];//天标签页上的红点

    private int today;//今天是活动第几天
    private Transform tabTypeGroupT;
    /// <summary>
    /// True until the first SetEvtData call has selected today's day toggle.
    /// </summary>
    private bool first = true;
    /// <summary>
    /// Set in SetItemData to the tab count from before the rebuild, so SetEvtData can tell whether
    /// the set of type tabs changed.
    /// </summary>
    private int typeCount;//当前天数的类别数量

    private List<SevenEventInfo> curTabData = new List<SevenEventInfo>();//当前天数的数据
    public bool RecieveReward = true;//当前天数是否可领取奖励

    /// <summary>
    /// Cleared in OnDestroy only when the destroyed page is the one stored here.
    /// </summary>
    public static PageSevenDay Instance = null;

    // 页面UI元素名称
    private readonly string eltName = "SevenDayItemElt";

    /// <summary>
    /// day is the event's current day number; it drives both the locked day toggles and which
    /// toggle is selected on the first call.
    /// </summary>
    public void SetEvtData(List<SevenEventInfo> data, int day)
    {
        today = day;
        this.evtData = data;
        SetItemData();
        InitTypeTab();
        DayControl();
        AlarmDay();
        // On the first call curDayType is still -1, so SetItemData matches no events and tabTypes
        // stays empty until a day is chosen.
        if (first)
        {
            base.transform.FindChild("toggle_group_day/toggle_day_" + day).GetComponent<Toggle>().isOn = true;
            first = false;
        }
        else if (tabTypes.Count != typeCount)
        {
            curEvtType = -1;
            tabTypeGroupT.FindChild("toggle_type_1").GetComponent<Toggle>().isOn = true;
            ChangeTypeTab(0);
        }
        else
        {
            // Same tab layout, so only the rows are redrawn to pick up new progress and reward
            // flags.
            RefreshElt();
        }
    }

    /// <summary>
    /// 检查活动的每一天tab有没有红点
    /// </summary>
    void AlarmDay()
    {
        // Index is EventOpenday - 1, so config days must lie in 1..7; a day gets a red dot when
        // any of its events has Reward set.
        bool[] hasReward = new bool[7];
        foreach (SevenEventInfo data in evtData)
        {
            var evtCfg = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            if (evtCfg == null)
                continue;
            hasReward[evtCfg.EventOpenday - 1] = hasReward[evtCfg.EventOpenday - 1] || data.Reward;
        }
        for (int i = 0; i < AlarmDayObjs.Length; i++)
        {
            AlarmDayObjs[i].SetActive(hasReward[i]);
        }
    }

    /// <summary>
    /// 根据今天是第几天
    /// </summary>
    void DayControl()
    {
        // Locks every day after today: with today = 3, indexes 3 to 6 (days 4 to 7) become
        // non-interactable; toggles are never re-enabled here.
        for (int i = 0; i < DayTexts.Length; i++)
        {
            if (today <= i)
            {
                DayTexts[i].transform.parent.GetComponent<Toggle>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Keeps only events whose EventOpenday equals the selected day, collecting distinct TabTypes
    /// in first-seen order and flagging each tab that has a claimable reward.
    /// </summary>
    void SetItemData()
    {
        curTabData.Clear();
        bool[] hasReward = new bool[7];
        typeCount = tabTypes.Count;
        tabTypes.Clear();
        foreach (SevenEventInfo data in evtData)
        {
            var evtCfg = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            if (evtCfg == null)
                continue;
            if (curDayType == evtCfg.EventOpenday)
            {
                if (!tabTypes.Contains(evtCfg.TabType))
                {
                    tabTypes.Add(evtCfg.TabType);
                }
                curTabData.Add(data);

                // The flag index is the tab's position in tabTypes, not the TabType value, so it
                // lines up with the type toggles and AlarmTypeObjs.
                hasReward[tabTypes.IndexOf(evtCfg.TabType)] = data.Reward ? true : hasReward[tabTypes.IndexOf(evtCfg.TabType)];
            }
        }
        for (int i = 0; i < AlarmTypeObjs.Length; i++)
        {
            AlarmTypeObjs[i].SetActive(hasReward[i]);
        }
    }

    /// <summary>
    /// Needs curEvtType to be a valid index into tabTypes; it shows only rows whose TabType matches
    /// the selected tab.
    /// </summary>
    void RefreshElt()
    {
        Clear();
        int cnt = 0;
        float scrollH = 0f;
        // Order comes from ItemComparer, so row positions follow that comparer, not the server
        // list.
        curTabData.Sort(new ItemComparer());
        foreach (var data in curTabData)
        {
            var evtCfg = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(data.EventId);
            if (tabTypes[curEvtType] == evtCfg.TabType)
            {
                GameObject go = null;
                // cnt counts only matching rows, so the pooled object at key cnt is reused for the
                // cnt-th visible row.
                if (eltObjs.ContainsKey(cnt))
                {
                    go = eltObjs[cnt];
                    go.SetActive(true);
                }
                else
                {
                    go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(eltName));
                    go.name = eltName + cnt;
                    eltObjs.Add(cnt, go);
                }
                RectTransform rt = go.transform as RectTransform;
                rt.SetParent(scrollRectTra);
                rt.InitTransform();
                // Rows step down by height plus a 6 px gap, offset by half a height: for a 100 px
                // row, row 0 sits at y -50, row 1 at -156 and row 2 at -262.
                rt.anchoredPosition = new Vector2(7, -(cnt * (rt.rect.height + 6f) + rt.rect.height * 0.5f));
                var elt = go.GetComponent<SevenDayElt>();
                elt.SetData(evtCfg, data.Reward, data.IsDone, data.count);
                cnt++;
                scrollH = cnt * rt.rect.height;
            }
        }
        (scrollRectTra as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scrollH);
    }

    /// <summary>
    /// index is the day number 1..7; reselecting the current day does nothing.
    /// </summary>
    public void ChangeDayTab(int index)
    {
        if (curDayType == index)
            return;
        curDayType = index;

        for (int i = 0; i < 7; i++)
        {
            // The selected day's label turns black and the others white; DayTexts is 0-based,
            // hence index - 1.
            DayTexts[i].color = (i == index - 1) ? new Color(0f, 0f, 0f) : new Color(1f, 1f, 1f);
        }
        SetItemData();
        InitTypeTab();
        // Forces ChangeTypeTab(0) to run even if tab 0 was already selected for the previous day.
        curEvtType = -1;
        tabTypeGroupT.FindChild("toggle_type_1").GetComponent<Toggle>().isOn = true;
        ChangeTypeTab(0);
    }

    /// <summary>
    /// index is 0-based into tabTypes; the matching toggle is named toggle_type_(index + 1).
    /// </summary>
    public void ChangeTypeTab(int index)
    {
        if (curEvtType == index)
            return;
        curEvtType = index;
        RefreshElt();
        for (int i = 0; i < TypeTexts.Length; i++)
        {
            TypeTexts[i].color = (i == index) ? new Color(0f, 0f, 0f) : new Color(1f, 1f, 1f);
            if (i == curEvtType)
            {
                TypeSlectImg[i].gameObject.SetActive(true);
            }
            else if (TypeSlectImg[i].gameObject.activeSelf)
            {
                TypeSlectImg[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows one toggle per collected tab type, up to five, and unchecks them all so the caller can
    /// then check the first.
    /// </summary>
    void InitTypeTab()
    {
        for (int i = 1; i <= TypeTexts.Length; i++)
        {
            if (i <= tabTypes.Count)
            {
                tabTypeGroupT.FindChild("toggle_type_" + i).gameObject.SetActive(true);
                // The label key adds 24 to the TabType before joining it to the prefix, so TabType
                // 3 reads key "UI21527".
                tabTypeGroupT.FindChild("toggle_type_" + i + "/text").GetComponent<Text>().text = STR.Get("UI215" + (24 + tabTypes[i-1]));
                tabTypeGroupT.FindChild("toggle_type_" + i).GetComponent<Toggle>().isOn = false;
            }
            else
            {
                tabTypeGroupT.FindChild("toggle_type_" + i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rows are unparented and hidden, not destroyed, so RefreshElt can reuse them.
    /// </summary>
    void Clear()
    {
        foreach (var elt in eltObjs)
        {
            elt.Value.transform.SetParent(null);
            elt.Value.SetActive(false);
        }
    }

    /// <summary>
    /// Caches tab labels, red dots and selection images by child path; any child that is missing
    /// leaves its array slot null.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI1076"), "default", null, false, true);
        scrollRectTra = transform.FindChild("Container/SmallBg/ScrollGroup/ScrollRect");
        tabTypeGroupT = transform.FindChild("toggle_group_type");
        Instance = this;
        for (int i = 0; i < TypeTexts.Length; i++)
        {
            Transform ch = transform.FindChild("toggle_group_type/toggle_type_" + (i + 1) + "/text");
            if (ch != null)
            {
                TypeTexts[i] = ch.GetComponent<Text>();
            }
            ch = transform.FindChild("toggle_group_type/toggle_type_" + (i + 1) + "/img_alarm");
            if (ch != null)
            {
                AlarmTypeObjs[i] = ch.gameObject;
            }
            ch = transform.FindChild("toggle_group_type/toggle_type_" + (i + 1) + "/Image");
            if (ch != null)
            {
                TypeSlectImg[i] = ch.GetComponent<Image>();
            }
            
        }
        for (int j = 0; j < DayTexts.Length; j++)
        {
            Transform ch = transform.FindChild("toggle_group_day/toggle_day_" + (j + 1) + "/text");
            if (ch != null)
            {
                DayTexts[j] = ch.GetComponent<Text>();
                if (j < 6)
                {
                    // Each day label formats UI21582 with a per-day string: keys UI21234 to
                    // UI21239 for days 1 to 6 and UI21455 for day 7.
                    DayTexts[j].text = STR.Get("UI21582", STR.Get("UI212" + (j + 34)));
                }
                else
                {
                    DayTexts[j].text = STR.Get("UI21582", STR.Get("UI214" + (j + 49)));
                }
            }
            ch = transform.FindChild("toggle_group_day/toggle_day_" + (j + 1) + "/img_alarm");
            if (ch != null)
            {
                AlarmDayObjs[j] = ch.gameObject;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (this == Instance)
            Instance = null;
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnEnable()
    {
    }
    public static int requestData = 0;
}

/// <summary>
/// One row of the list: shows an event's title, progress bar, up to six reward slots and a claim
/// button.
/// </summary>
public class SevenDayElt : MonoBehaviour
{
    private Text title;
    private Text btnText;
    private bool recieveReward;
    private Button btn;
    private Text txtStep;
    private GameObject objPro;
    /// <summary>
    /// Full width of the progress track, read once in Awake; the gauge width is this times the
    /// progress fraction.
    /// </summary>
    private float maxBarW;

    private Image imageProgressBar;
    private Text progressText;
    private Image eventIcon;

    private GameObject btnRed;
    private GameObject objTipText;

    private Transform btnImg;
    private Transform img_done;

    private ButtonEffect btnEffect;
    private Image btnImage;

    private bool isDone;
    /// <summary>
    /// Running time for the effect animation in Update.
    /// </summary>
    private float fTime = 0f;
    private readonly int itemLen = 6;
    private List<Transform> items = new List<Transform>();
    private SevenDayEvent_config sevenDayCfg;

    private Image[] imgEffects = new Image[2];

    /// <summary>
    /// bo marks the reward as claimable, isDone as already claimed and cur as current progress;
    /// bTop selects the fuller path that also sets up the button and the rewards.
    /// </summary>
    public void SetData(SevenDayEvent_config cfg, bool bo, bool isDone, int cur, bool bTop = false)
    {
        recieveReward = bo;
        this.isDone = isDone;
        sevenDayCfg = cfg;
        Clear();
        // EventParam -1 means the title takes only the condition; otherwise a parameter is
        // inserted first, resolved by event type.
        if (sevenDayCfg.EventParam != -1)
        {
            string param = sevenDayCfg.EventParam.ToString();
            // Types 5 and 6 look up a dungeon name, 37 builds a text key from the number, and 40
            // maps it to a quality label; any other type uses the raw number.
            if (cfg.EventType == 5 || cfg.EventType == 6)
            {
                param = STR.Get(ConfigMgr.getInstance().getByEntry<Dungeon_config>(sevenDayCfg.EventParam).DunName);
            }
            else if (cfg.EventType == 37)//特定竞技场排名
            {
                param = STR.Get("UI2541" + param);
            }
            else if (cfg.EventType == 40)
            {
                param = ConfigMgrHelper.GetQualityByIndex(sevenDayCfg.EventParam);
            }
            title.text = STR.Get(cfg.EventName, param, sevenDayCfg.EventCondition.ToString());
        }
        else
        {
            title.text = STR.Get(cfg.EventName, sevenDayCfg.EventCondition.ToString());
        }
        // The fraction is clamped at 1: cur 3 of 5 gives 0.6, while cur 7 of 5 gives 1.
        float pro = (float)cur / (float)cfg.EventCondition;
        if (pro > 1f)
        {
            pro = 1f;
        }
        // The progress track is hidden while the reward can be claimed.
        imageProgressBar.transform.parent.gameObject.SetActive(!recieveReward);
        // When bTop is set and the reward is already claimed, SetDrawedData calls Clear again and
        // rewrites the title; the progress text is appended afterwards in this method.
        if (bTop)
        {
            if (isDone)
            {
                SetDrawedData(cfg);
            }
            else
            {
                SetBtnTxt();
            }
            SetReward();
        }
        // The pulsing effects show only on non-top rows that are claimable and not yet claimed.
        for (int i = 0; i < imgEffects.Length; i++)
        {
            if (imgEffects[i] != null)
                imgEffects[i].gameObject.SetActive(!bTop && recieveReward && !isDone);
        }
        // Without bTop, reward slots are filled only in this case; other rows keep the slots Clear
        // hid.
        if (recieveReward && !isDone)
        {
            SetReward();
            if (btnImg != null)
            {
                btnImg.gameObject.SetActive(true);
            }
        }
        if (img_done != null)
        {
            img_done.gameObject.SetActive(isDone);
        }
        // Runs last, so btnImg ends up shown exactly when isDone is false, whatever the branch
        // above set.
        if (btnImg != null)
        {
            btnImg.gameObject.SetActive(!isDone);
        }
        imageProgressBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maxBarW * pro);
        // cur is capped before display, so 7 of 5 reads "5/5".
        if (cur > cfg.EventCondition)
        {
            cur = cfg.EventCondition;
        }
        progressText.text = cur + "/" + cfg.EventCondition;//策划的需求  取消%数显示
        title.text = title.text + " " + STR.Get("UI21774", cur.ToString(), cfg.EventCondition.ToString());
        // "-1" in EventIcon marks a row with no icon.
        if (!string.IsNullOrEmpty(cfg.EventIcon) && cfg.EventIcon != "-1")
        {
            eventIcon.gameObject.SetActive(true);
            TexContainer.single.SetSprite(cfg.EventIcon, eventIcon);
        }
    }

    /// <summary>
    /// Draws the already-claimed state: rewards are shown and the button stays visible but
    /// disabled, greyed and without its red dot.
    /// </summary>
    public void SetDrawedData(SevenDayEvent_config cfg)
    {
        sevenDayCfg = cfg;
        Clear();
        if (sevenDayCfg.EventParam != -1)
        {
            string param = sevenDayCfg.EventParam.ToString();
            if (cfg.EventType == 5 || cfg.EventType == 6)
            {
                param = STR.Get(ConfigMgr.getInstance().getByEntry<Dungeon_config>(sevenDayCfg.EventParam).DunName);
            }
            title.text = STR.Get(cfg.EventName, param, sevenDayCfg.EventCondition.ToString());
        }
        else
        {
            title.text = STR.Get(cfg.EventName, sevenDayCfg.EventCondition.ToString());
        }
        SetReward();
        title.text = title.text;
        btn.gameObject.SetActive(true);
        btnRed.SetActive(false);
        btnText.text = STR.Get("UI21605");
        btnEffect.enabled = false;
        btn.enabled = false;
        // Creates a new grey material on each call.
        btnImage.material = new Material(Bundle.single.UiGreyShader);
        imageProgressBar.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The button, its red dot and its effect are enabled only while the reward is claimable; the
    /// progress track is then hidden.
    /// </summary>
    void SetBtnTxt()
    {
        btn.gameObject.SetActive(false);
        btnRed.SetActive(false);
        if (recieveReward)
        {
            btn.gameObject.SetActive(true);
            btnRed.SetActive(true);
            btnText.text = STR.Get("UI21545");
            objPro.SetActive(false);
            btnEffect.enabled = true;
            btn.enabled = true;
            btnImage.material = null;
        }
    }

    /// <summary>
    /// Fills slots in order: each item id of each drop entry takes the next slot.
    /// </summary>
    void SetReward()
    {
        List<KeyValuePair<int, drop_pool_config>> drops = ConfigMgrHelper.GetDropPoolCfg(sevenDayCfg.RewardId);
        int i = 0;
        foreach (var drop in drops)
        {
            // Checked before each drop entry, so once six slots are used the remaining entries are
            // skipped.
            if (i >= itemLen)
                continue;
            List<int> list = StrParser.ParseDecIntList(drop.Value.drop_item_entry);
            foreach (int id in list)
            {
                items[i].gameObject.SetActive(true);
                GameObject item = null;
                if (items[i].childCount > 0)
                {
                    // A reused slot finds its child by the same zero-padded name used at creation,
                    // so slot 2 looks for "Elt002".
                    item = items[i].FindChild("Elt" + i.ToString("000")).gameObject;
                }
                else
                {
                    item = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
                    item.name = "Elt" + i.ToString("000");
                    RectTransform rt = item.transform as RectTransform;
                    rt.SetParent(items[i]);
                    rt.InitTransform();
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
                    rt.anchoredPosition = new Vector2(0f, 0f);
                    // The slot is laid out at 150 px and scaled by 0.686, so it shows at about 103
                    // px.
                    rt.localScale = 0.686f * Vector3.one;
                }
                var elt = item.GetComponent<DynamicSlot>();
                elt.SetBtnEnable(false);
                elt.Reset();
                int param = drop.Value.drop_item_param;
                JRewardInfo reward = new JRewardInfo();
                reward.m_byRewardType = (byte)drop.Value.drop_type;
                reward.m_nRewardValue = param;
                reward.m_sRewardID = (short)id;
                elt.SetRewardInfo(reward);
                elt.slotType = DynamicSlot.ESlotType.RewardShow;
                TooltipCreator.Add(elt);
                i++;
            }
        }
    }

    /// <summary>
    /// Sends the claim request only when this row is claimable and
    /// PageAchievement.obj.RecieveReward is true.
    /// </summary>
    public void BtnClick()
    {
        if (recieveReward)
        {
            if (PageAchievement.obj.RecieveReward)
            {
                JNetClient.Obj.TakeSevenReward_REQ(sevenDayCfg.EventID);
            }
        }
    }

    void Awake()
    {
        title = transform.FindChild("text_title").GetComponent<Text>();
        for (int i = 0; i < itemLen; i++)
        {
            items.Add(transform.FindChild("Item" + i));
        }

        btnText = transform.FindChild("btn_get/text").GetComponent<Text>();
        btn = transform.FindChild("btn_get").GetComponent<Button>();
        btnEffect = transform.FindChild("btn_get").GetComponent<ButtonEffect>();
        btnImage = transform.FindChild("btn_get").GetComponent<Image>();
        objTipText = transform.FindChild("ImageText").gameObject;
        btnRed = transform.FindChild("btn_get/img_get").gameObject;
        txtStep = transform.FindChild("text_progress").GetComponent<Text>();
        imageProgressBar = transform.FindChild("img_progress/img_gauge").GetComponent<Image>();
        maxBarW = (imageProgressBar.transform.parent as RectTransform).rect.width;
        progressText = transform.FindChild("img_progress/text").GetComponent<Text>();
        objPro = transform.FindChild("img_progress").gameObject;
        eventIcon = transform.FindChild("image_icon").GetComponent<Image>();

        btnImg = transform.FindChild("btn_image");
        img_done = transform.FindChild("image_done");

        // Eff1 is read only when Eff0 exists, so a row has either both effects or neither.
        if (transform.FindChild("Eff0") != null)
        {
            imgEffects[0] = transform.FindChild("Eff0").GetComponent<Image>();
            imgEffects[1] = transform.FindChild("Eff1").GetComponent<Image>();
        }
    }

    /// <summary>
    /// Resets a row before refill: slots hidden, tip image hidden and greyed, progress track shown.
    /// </summary>
    void Clear()
    {
        for (int i = 0; i < itemLen; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        objTipText.SetActive(false);
        objTipText.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
        objPro.SetActive(true);
    }

    /// <summary>
    /// Animates only while the first effect exists and is active.
    /// </summary>
    void Update()
    {
        if (imgEffects[0] == null || !imgEffects[0].IsActive())
            return;

        // Advances by the fixed time step once per rendered frame.
        fTime += Time.fixedDeltaTime;

        // Scale is 1 + 0.1·sin²(t), between 1.0 and 1.1; at t = 1.5 it is about 1.0995. Both
        // effects get the same scale.
        float siz0 = Mathf.Sin(fTime * 1f);
        siz0 = 1f + siz0 * siz0 * 0.1f;

        float siz1 = Mathf.Sin(fTime * 1f);
        siz1 = 1f + siz1 * siz1 * 0.1f;

        imgEffects[0].rectTransform.localScale = new Vector3(siz0, siz0, 1f);
        imgEffects[1].rectTransform.localScale = new Vector3(siz1, siz1, 1f);

        // Rotation snaps to whole degrees, opposite ways and at different speeds: at t = 1.5, Eff0
        // is at -6 degrees and Eff1 at 12.
        imgEffects[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(fTime * 4));
        imgEffects[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(fTime * 8));
    }
}
