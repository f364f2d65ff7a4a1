/*
 * Shows a ranking board split into level brackets. Tabs are built from ranking config, and each
 * tab requests one bracket's list; the ranking message then fills the scrolling rows, the player's
 * own rank panel and the reward claim button. Start builds the tabs and selects the highest
 * bracket whose start level the account has reached. OnClickRequsetRankInfoByLv sends the request,
 * and RefeshRankList applies the message by updating tab alarms, rows and own info in that order.
 * SelfInfo caches the previous rank and level that OnClickGetReward later sends, and
 * RefeshGetReward greys the button after a successful claim.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using JClass;
using FenviDex;
using FastBuf;
using UtilSys;

public class PageGodnessRank : PageTiny
{
    /// <summary>
    /// Static handle to the page, filled on enable when empty and cleared on destroy, so code
    /// outside the page can reach it while it exists.
    /// </summary>
    public static PageGodnessRank obj;

    // 按钮
    private Image imgGetRewardAlarm;        // 领取排行奖励可领提示
    private Button btnGetReward;            // 领取奖励按钮
    private Text textSelfRank;              // 自己的排名
    private Text textPoint;                 // 自己的击杀积分
    private Text textTime;                  // 自己的时间
    private GameObject objMyInfo;           // 自己的信息界面
    private GameObject objTextDec;          // 没上榜的文本备注信息面板
    private DynamicSlot userSlot;           // 玩家头像

    // 滑动榜单
    private RectTransform rtRankReward;     // 滑动窗口
    private ScrollRect srRank;              // 滚动组件
    private float fScrollPosY;              // 记录的最大滑动值

    // 标签组
    private List<Text> tabTextList = new List<Text>();                   // 标签文本
    private List<Image> tabAlarmList = new List<Image>();                // 标签提醒感叹号
    private List<Toggle> tabTogList = new List<Toggle>();                // 标签Toggle
    private List<Image> tabArrowList = new List<Image>();                // 标签箭头

    // 奖励组
    private List<DynamicSlot> rewardList = new List<DynamicSlot>();       // 奖励

    // 中间列表
    private List<int> togIDList = new List<int>();                       // 指示是第几个TOG组
    /// <summary>
    /// Pool of row components reused by position across refreshes; rows beyond the current list
    /// length are hidden, not destroyed.
    /// </summary>
    private List<GodnessRankElt> rankEltList = new List<GodnessRankElt>(); //上榜玩家数据列表

    // data
    private int selectTabIndex = -1;               // 点击的排行表索引
    /// <summary>
    /// Previous rank and bracket level, cached from the last message with a positive previous rank;
    /// both must be positive before a claim request is sent.
    /// </summary>
    private int lastRank = 0;
    private int lastLv = 0;

    // 刷新对应排行榜信息
    public void RefeshRankList(LJDunGoddessRankList_S2C rankInfo)
    {
        // Tab alarms depend on whether the previous reward was claimed, so they use the same
        // preLevel and preIsGet values that SelfInfo uses for the claim button.
        RefeshTogAlarm(rankInfo.preLevel, rankInfo.preIsGet);
        RefeshRank(rankInfo.list);
        SelfInfo(rankInfo.myrank, rankInfo.mytime, rankInfo.mypoints, rankInfo.preRank, rankInfo.preLevel, rankInfo.preIsGet);
    }

    // 刷新领取奖励
    public void RefeshGetReward(bool isSuccess)
    {
        // On failure nothing changes and the button stays as it was.
        if (isSuccess)
        {
            // Resolves to the Button on the same object as btnGetReward's Image; a fresh
            // grey-shader material is assigned, and the click effect and interaction are turned
            // off.
            Button btn = btnGetReward.GetComponent<Image>().gameObject.GetComponent<Button>();
            btn.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
            btn.GetComponent<ButtonEffect>().enabled = false;
            btn.enabled = false;
            imgGetRewardAlarm.gameObject.SetActive(false);
            // Every tab alarm is hidden too, since RefeshTogAlarm raises at most one alarm and
            // only for an unclaimed reward.
            foreach (Image alarmObj in tabAlarmList)
            {
                if (alarmObj.gameObject.activeSelf)
                {
                    alarmObj.gameObject.SetActive(false);
                }
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21296"), "Dynamic_MainBg_Fight", null, false, true);
        // Each child is looked up by path and stored only if found; a missing child leaves its
        // field null.
        Transform tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Btn_Reward/Img_Alarm");
        if (null != tfAlarm)
        {
            imgGetRewardAlarm = tfAlarm.GetComponent<Image>();
        }

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Btn_Reward");
        if (null != tfAlarm)
        {
            btnGetReward = tfAlarm.GetComponent<Button>();
            btnGetReward.onClick.AddListener(() =>
            {
                OnClickGetReward();
            });
        }

        // 左标签
        for (int i = 0; i < 8; ++i)
        {
            tfAlarm = transform.FindChild("Obj_Board/TabGroup_Filter/tog" + (i + 1));
            if (null != tfAlarm)
            {
                tabTogList.Add(tfAlarm.GetComponent<Toggle>());                
            }  

            tfAlarm = transform.FindChild("Obj_Board/TabGroup_Filter/tog" + (i + 1) + "/Text");
            if (null != tfAlarm)
            {
                tabTextList.Add(tfAlarm.GetComponent<Text>());
            }

            tfAlarm = transform.FindChild("Obj_Board/TabGroup_Filter/tog" + (i + 1) + "/Img_Alarm");
            if (null != tfAlarm)
            {
                tabAlarmList.Add(tfAlarm.GetComponent<Image>());
            }

            tfAlarm = transform.FindChild("Obj_Board/TabGroup_Filter/tog" + (i + 1) + "/img_arrow");
            if (null != tfAlarm)
            {
                tabArrowList.Add(tfAlarm.GetComponent<Image>());
            }
        }


        // 自己信息

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Obj_MyInfo/Text_RankTitle/Text_MyRank");
        if (null != tfAlarm)
        {
            textSelfRank = tfAlarm.GetComponent<Text>();
        }

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Obj_MyInfo/Text_Point/Text_Value");
        if (null != tfAlarm)
        {
            textPoint = tfAlarm.GetComponent<Text>();
        }

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Obj_MyInfo/Text_Time/Text_Value");
        if (null != tfAlarm)
        {
            textTime = tfAlarm.GetComponent<Text>();
        }

        // Two reward slots for the previous-rank reward; SelfInfo fills them in order.
        for (int i = 0; i < 2; ++i)
        {
            tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Slot_Reward" + (i + 1));
            if (null != tfAlarm)
            {
                rewardList.Add(tfAlarm.GetComponent<DynamicSlot>());
                RectTransform slotTrans = tfAlarm.GetComponent<RectTransform>();
                slotTrans.localScale = new Vector3(0.506f, 0.506f, 0.506f);
            }
        }

        // 右侧排行榜
        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_RankList/Scroll_RankList/Content");
        if (null != tfAlarm)
        {
            rtRankReward = tfAlarm.GetComponent<RectTransform>();
        }

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_RankList/Scroll_RankList");
        if (null != tfAlarm)
        {
            srRank = tfAlarm.GetComponent<ScrollRect>();
        }
        
        // 自己展示信息接口
        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Obj_MyInfo");
        if (null != tfAlarm)
        {
            objMyInfo = tfAlarm.gameObject;
        }

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Text_Dec");
        if (null != tfAlarm)
        {
            objTextDec = tfAlarm.gameObject;
        }

        tfAlarm = transform.FindChild("Obj_Board/Obj_Rank/Obj_SelfInfo/Slot_User");
        if (null != tfAlarm)
        {
            userSlot = tfAlarm.GetComponent<DynamicSlot>();
        }
    }

    /// <summary>
    /// Caches only the first enabled instance; a later instance leaves obj pointing at the earlier
    /// one.
    /// </summary>
    private void OnEnable()
    {
        // 将自身缓存
        if (null == obj)
        {
            obj = this;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Tabs must be built, and togIDList filled, before the default selection below reads them.
        InitTab();

        // 默认请求一次榜单
        if (0 < togIDList.Count)
        {
            // Counts the leading start levels the account has reached, which gives the 1-based tab
            // of its highest bracket. For example, start levels [1, 30, 60] with account level 45
            // give index 2, so toggle 1 turns on and tab 2 is requested.
            int index = 0;
            foreach (int val in togIDList)
            {
                if (val > Info.accountLv)
                {
                    break;
                }
                index++;
            }
            // Turning the toggle on can fire its listener, which requests the same tab; the
            // selectTabIndex guard then makes the direct call below return without a second
            // request. If the toggle was already on, the direct call sends the request itself.
            tabTogList[index - 1].isOn = true;
            OnClickRequsetRankInfoByLv(index);
        }
    }
	
    protected void Update()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // 销毁缓存
        if (null != obj)
        {
            obj = null;
        }
    }

    //刷新榜单排行
    private void RefeshRank(List<EvilRankInfo> infoList)
    {
        // 隐藏所有元素
        foreach (GodnessRankElt elt in rankEltList)
        {
            elt.gameObject.SetActive(false);
        }

        // A null or empty list returns here with every row hidden and the scroll position
        // untouched.
        if (null == infoList || 0 >= infoList.Count)
            return;

        int index = 0;
        foreach (EvilRankInfo info in infoList)
        {
            // Existing rows are reused by position, and only positions past the pool create new
            // rows; the flag is true for even positions 0, 2, 4 and false for odd ones.
            if (index < rankEltList.Count)
            {
                rankEltList[index].gameObject.SetActive(true);
                rankEltList[index].SetGodnessInfo(info, (index % 2) == 0);
            }
            else
            {
                GodnessRankElt elt = InitRankElt(index, info);
                if (null != elt)
                {
                    rankEltList.Add(elt);
                }
            }
            index++;
        }

        // 移动到顶端
        if (null != srRank)
        {
            srRank.horizontalNormalizedPosition = 1;
        }

        // 先位置刷下，要不后面榜位计算就有问题了
        if (fScrollPosY > srRank.GetComponent<RectTransform>().rect.height)
        {
            rtRankReward.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fScrollPosY);
        }
    }

    // 初始化排行元素
    private GodnessRankElt InitRankElt(int index, EvilRankInfo info)
    {
        // Creates a row from the GodnessRankElt prefab under the scroll content, names it by its
        // position and fills it with the same even/odd flag as reused rows.
        GameObject rankEltObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GodnessRankElt"));
        rankEltObj.name = "playerRank" + index;
        RectTransform rt = (RectTransform)rankEltObj.transform;
        rt.SetParent(rtRankReward);
        JUtil.InitTransform(rt);
        GodnessRankElt elt = rankEltObj.GetComponent<GodnessRankElt>();
        elt.SetGodnessInfo(info, (index % 2) == 0);
        return elt;
    }

    // 刷新tog组上的提示
    private void RefeshTogAlarm(int userLv, bool isGet)
    {
        // Finds the tab with the highest start level not above userLv. index stays -1, hiding
        // every alarm, when the reward was already claimed or userLv is below the first start
        // level. For example, start levels [1, 30, 60] with userLv 45: 1 and 30 step index to 1,
        // 60 breaks, so tab 2's alarm shows.
        int index = -1;
        if (!isGet)
        {
            // 角色等级所在于区间, 注意区间具体值的空白
            foreach (int val in togIDList)
            {
                if ((val > userLv) && (index < (togIDList.Count- 1)))
                {
                    break;
                }
                index++;
            }
        }

        int alarmIndex = 0;
        // At most one alarm is active: the one whose position equals index.
        foreach (Image img in tabAlarmList)
        {
            img.gameObject.SetActive(alarmIndex == index);
            alarmIndex++;
        }
    }

    // 展示玩家自己信息
    private void SelfInfo(int rank, int time, int point, int lastRank, int lastLv, bool isGet)
    {
        // A positive rank shows the own-info panel with rank, points and formatted time; zero or
        // negative shows the not-ranked note instead.
        objMyInfo.SetActive((rank > 0));
        objTextDec.SetActive((rank <= 0));
        if (rank > 0)
        {
            textSelfRank.text = rank.ToString();
            textPoint.text = point.ToString();
            textTime.text = STR.Get("UI21588", time.ToString());
        }


        // Cached only when the previous rank is positive, so a message without one keeps the
        // earlier values for OnClickGetReward.
        if (0 < lastRank)
        {
            this.lastRank = lastRank;
            this.lastLv = lastLv;
        }
        

        // The parameters shadow the fields here, so the reward lookup uses this message's values
        // even when they were not cached.
        List<JClass.JRewardInfo> rewardInfoList = ConfigMgrHelper.GetGodnessRankReward(lastLv, lastRank);

        int index = 0;
        
        // Slots are hidden, then filled and shown in order while rewards remain; with one reward
        // only the first slot shows, and rewards beyond the slot count are not displayed.
        foreach (DynamicSlot itemImg in rewardList)
        {
            itemImg.gameObject.SetActive(false);
            if (index < rewardInfoList.Count)
            {
                itemImg.SetRewardInfo(rewardInfoList[index], false);
                itemImg.gameObject.SetActive(true);
                index++;
            }
        }

        // The claim button appears only when the previous rank earns rewards. An already-claimed
        // reward greys it, turns off its effect and interaction and hides its alarm; an unclaimed
        // one clears the material back to default.
        btnGetReward.gameObject.SetActive((rewardInfoList.Count > 0));
        if (0 < rewardInfoList.Count)
        {       
            btnGetReward.GetComponent<Image>().material = (isGet ? new Material(Bundle.single.UiGreyShader) : null);
            btnGetReward.GetComponent<ButtonEffect>().enabled = !isGet;
            imgGetRewardAlarm.gameObject.SetActive(!isGet);
            btnGetReward.enabled = !isGet;
        }

    }

    // 点击领取奖励
    void OnClickGetReward()
    {
        // Both cached values start at 0 and only SelfInfo sets them, so no request goes out before
        // a message with a positive previous rank.
        if (0 < lastRank && 0 < lastLv)
        {
            // 请求领取奖励
            JNetClient.Obj.GetGodnessRankReward(lastRank, lastLv);
        }
    }

    // 初始化标签
    private void InitTab()
    {
        //将所有的等级排行 从配置中获得
        System.Collections.ArrayList rankListConfig = ConfigMgr.getInstance().getList<RankingList_config>();
        // index counts config rows and doubles as the tab position; index2 is a per-iteration
        // copy, so each listener sends its own 1-based tab number instead of index's final value.
        int index = 0;
        for (int i = 0; i < rankListConfig.Count; i++)
        {
            RankingList_config config = rankListConfig[i] as RankingList_config;

            int index2 = index + 1;
            //标签文本赋值
            if (index < tabTextList.Count)
            {
                // A single-level bracket shows that level; otherwise UI21406 is formatted with the
                // start and end levels.
                if (config.StartLevel == config.EndLevel)
                {
                    tabTextList[index].text = config.StartLevel.ToString();
                }
                else
                {
                    tabTextList[index].text = STR.Get("UI21406", config.StartLevel.ToString(), config.EndLevel.ToString());
                }

                //绑定标签的点击事件
                tabTogList[index].onValueChanged.RemoveAllListeners();                               //先清除掉所有绑定的响应事件
                tabTogList[index].onValueChanged.AddListener((bool press) =>           //添加绑定的点击事件
                {
                    if (press)
                    {
                        OnClickRequsetRankInfoByLv(index2);
                    }
                });
            }
            // Every config row adds its start level, even rows past the available tabs, so
            // togIDList can be longer than the tab lists.
            togIDList.Add(config.StartLevel);
            index++;
        }

        //将剩下的标签 整体关闭
        for (int i = index; i < tabTogList.Count; ++i)
        {
            Toggle tog = tabTogList[i];
            if (null != tog)
            {
                tog.gameObject.SetActive(false);
            }
        }
    }

    // 根据等级段来请求排行榜总信息
    public void OnClickRequsetRankInfoByLv(int index)
    {
        // Reselecting the current tab does nothing, so no duplicate request goes out.
        if (selectTabIndex == index)
            return;

        //将之前的先复原
        if (0 < selectTabIndex)
        {
            tabTextList[selectTabIndex - 1].color = Info.ToggleTextColor(false);
            tabArrowList[selectTabIndex - 1].gameObject.SetActive(false);
        }
                
        //设置新获得的
        if (0 < index)
        {
            tabTextList[index - 1].color = Info.ToggleTextColor(true);
            tabArrowList[index - 1].gameObject.SetActive(true);

            // 请求具体排行榜中数据
            JNetClient.Obj.GodnessRankListInfo_REQ(index);
        }
        
        // 缓存上下
        selectTabIndex = index;
    }
}
