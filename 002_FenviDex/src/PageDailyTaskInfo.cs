/*
 * Defines the per-task data record and its time window, plus a detail popup that fills its labels
 * from the record, DailyTask_config and function_limitlevel_config. SetTaskInfo builds every label
 * through STR keys: progress, vibrant points, open days and hours, task type and unlock level. It
 * then instantiates one reward slot per reward. Awake must locate the labels first, and the static
 * obj tracks the first enabled instance until it is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using FenviDex;
using UtilSys;
using FastBuf;
using ContainerSys;
using JClass;

/// <summary>
/// The defaults mark an unset record: configID and state are -1, so PageDailyTask files it under
/// eTendOpen, while totalStep and totalVibrantPoint stay at 0.
/// </summary>
public class DailyTaskInfo
{
    public int configID;
    public int step;
    public int totalStep;
    public int state;
    public int curVibrantPoint;
    public int totalVibrantPoint;
    public List<DailyTaskTime> timeList;
    public bool isAchieve;

    public DailyTaskInfo()
    {
        this.configID = -1;
        this.step = 0;
        this.state = -1;
        this.curVibrantPoint = 0;
        this.timeList = null;
        this.isAchieve = false;
    }
}

public class DailyTaskTime
{
    public DateTime startTime;
    public DateTime endTime;

    /// <summary>
    /// Both bounds start as the default DateTime, whose hour and minute are 0.
    /// </summary>
    public DailyTaskTime()
    {
        this.startTime = new DateTime();
        this.endTime = new DateTime();
    }
}

public class PageDailyTaskInfo : PageTiny
{
    public static PageDailyTaskInfo obj = null;

    Image imgPic;
    Text textName;
    Text textPro;
    Text textVirbantPoint;
    Text textTime;
    Text textType;
    Text textLvLimit;
    Text textDesc;
    /// <summary>
    /// Parent for the reward slots created by SetTaskInfo.
    /// </summary>
    RectTransform rtBoard;

    public void SetTaskInfo(DailyTaskInfo taskInfo)
    {
        // Leaves every label unchanged if the record, its task config or its level-limit config is
        // missing.
        if (taskInfo == null)
            return;

        FastBuf.DailyTask_config config = ConfigMgr.getInstance().getByEntry<FastBuf.DailyTask_config>(taskInfo.configID);
        if (config == null)
            return;

        FastBuf.function_limitlevel_config limtLvConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(config.LevelLimitID);
        if (limtLvConfig == null)
            return;

        TexContainer.single.SetSprite(config.Icon, imgPic);
        textName.text = STR.Get(config.TaskName);
        textPro.text = STR.Get("UI24182", STR.Get("UI24189", taskInfo.step.ToString(), config.Conditoin.ToString()));
        // Task 13 counts donated gold in DonateMinGold units using integer division: step 250,
        // total 1000 and a unit of 100 show 2 and 10.
        if (taskInfo.configID == 13)
        {
            ArrayList list = ConfigMgr.getInstance().getList<static_var_config>();
            int minGold = (list[0] as static_var_config).DonateMinGold;
            textPro.text = STR.Get("UI24314", (taskInfo.step / minGold).ToString(), (taskInfo.totalStep / minGold).ToString());
        }

        textVirbantPoint.text = STR.Get("UI24183", STR.Get("UI24189", taskInfo.curVibrantPoint.ToString(), taskInfo.totalVibrantPoint.ToString()));
        string timeStr = STR.Get("UI24200");
        // Without OpenTime the generic UI24200 text stays. Otherwise the first time window comes
        // from the record, falling back to ConfigMgrHelper, with hours and minutes zero-padded so
        // 9:05 becomes 09 and 05. If neither source has a window, null start and end are passed to
        // UI21354.
        if (!string.IsNullOrEmpty(limtLvConfig.OpenTime))
        {

            string startTime = null;
            string endTime = null;
            if (taskInfo.timeList != null && taskInfo.timeList.Count > 0)
            {
                startTime = STR.Get("UI24190", taskInfo.timeList[0].startTime.Hour.ToString("00"), taskInfo.timeList[0].startTime.Minute.ToString("00"));
                endTime = STR.Get("UI24190", taskInfo.timeList[0].endTime.Hour.ToString("00"), taskInfo.timeList[0].endTime.Minute.ToString("00"));
            }
            else
            {
                List<DailyTaskTime> listTaskTime = ConfigMgrHelper.GetDailyTaskTime(config.TaskId);
                if (listTaskTime != null && listTaskTime.Count > 0)
                {
                    startTime = STR.Get("UI24190", listTaskTime[0].startTime.Hour.ToString("00"), listTaskTime[0].startTime.Minute.ToString("00"));
                    endTime = STR.Get("UI24190", listTaskTime[0].endTime.Hour.ToString("00"), listTaskTime[0].endTime.Minute.ToString("00"));
                }
            }
            timeStr = STR.Get("UI21354", startTime, endTime);

            if (!string.IsNullOrEmpty(limtLvConfig.OpenDay))
            {
                string[] openDays = limtLvConfig.OpenDay.Split('|');
                // Seven or more listed days are treated as every day. Fewer days are listed one by
                // one, with 0 mapped to 7, so day 3 reads key UI25325 and day 0 reads UI25329,
                // separated by UI25322. A non-numeric entry makes int.Parse throw.
                if (openDays.Length >= 7)
                {
                    timeStr = STR.Get("UI24200") + timeStr;
                }
                else
                {
                    string daySte = STR.Get("UI25321");
                    int i = 0;
                    foreach (var item in openDays)
                    {
                        int day = int.Parse(item);
                        if (day == 0)
                        {
                            day = 7;
                        }

                        if (i > 0)
                        {
                            daySte += STR.Get("UI25322");
                        }
                        daySte += STR.Get("UI" + (25322 + day));
                        i += 1;
                    }

                    // The day list sits on its own line above the hours.
                    timeStr = daySte + "\n" + timeStr;
                }
            }
        }

        textTime.text = STR.Get("UI24188") + timeStr;
        // The type key is UI24 followed by 201 + TaskMutipleSolo, so 0 gives UI24201 and 1 gives
        // UI24202.
        textType.text = STR.Get("UI24187") + STR.Get("UI24" + (201 + config.TaskMutipleSolo).ToString());
        string openlvStr = STR.Get("UI24185", STR.Get("UI0237"));
        // The UI0237 wording stays unless a limit id is set and the helper returns a level other
        // than -1.
        if (config.LevelLimitID != -1)
        {
            int openLv = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId(config.LevelLimitID);
            if (openLv != -1)
            {
                openlvStr = STR.Get("UI24185", openLv.ToString());
            }
        }
        textLvLimit.text = openlvStr;
        textDesc.text = STR.Get("UI24186") + STR.Get(config.TaskDesc);
        //奖励
        List<JRewardInfo> rewardList = ConfigMgrHelper.AnalysisDailyTaskReward(config.TaskId);
        int index = 0;
        // Slots sit at half scale in one row, 85 apart, at x = -161.5 + index * 85 (index 2 gives
        // 8.5); null rewards still advance index and leave a gap.
        foreach (var reward in rewardList)
        {
            if (reward != null)
            {
                GameObject goReward = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot")).gameObject;
                goReward.name = "reward_" + index.ToString();
                RectTransform rtReward = goReward.GetComponent<RectTransform>();
                rtReward.SetParent(this.rtBoard);
                rtReward.InitTransform();
                rtReward.anchorMax = Vector2.one * 0.5f;
                rtReward.anchorMin = Vector2.one * 0.5f;
                rtReward.localScale = Vector3.one * 0.5f;

                Vector2 pos = new Vector2(-161.5f + index * 85.0f, -189.8f);
                rtReward.anchoredPosition = pos;

                DynamicSlot rewSlot = rtReward.GetComponent<DynamicSlot>();
                rewSlot.SetRewardInfo(reward, false);
            }
            index++;
        }
    }

    private void OnEnable()
    {
        if (obj == null)
        {
            obj = this;
        }
    }

    /// <summary>
    /// Each lookup is optional; a missing child leaves its field null, and SetTaskInfo then fails
    /// on that label.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.ShowConmonFrame(false);

        Transform imgPic_ = this.transform.FindChild("Board/Img_Icon");
        if (imgPic_ != null)
        {
            this.imgPic = imgPic_.GetComponent<Image>();
        }

        Transform textName_ = this.transform.FindChild("Board/Text_Name");
        if (textName_ != null)
        {
            this.textName = textName_.GetComponent<Text>();
        }

        Transform textPro_ = this.transform.FindChild("Board/Text_Num");
        if (textPro_ != null)
        {
            this.textPro = textPro_.GetComponent<Text>();
        }

        Transform textVirbant_ = this.transform.FindChild("Board/Text_vibrantPoint");
        if (textVirbant_ != null)
        {
            this.textVirbantPoint = textVirbant_.GetComponent<Text>();
        }

        Transform textTime_ = this.transform.FindChild("Board/Text_time");
        if (textTime_ != null)
        {
            this.textTime = textTime_.GetComponent<Text>();
        }

        Transform textType_ = this.transform.FindChild("Board/Text_Type");
        if (textType_ != null)
        {
            this.textType = textType_.GetComponent<Text>();
        }

        Transform textLvLimit_ = this.transform.FindChild("Board/Text_LevelLimit");
        if (textLvLimit_ != null)
        {
            this.textLvLimit = textLvLimit_.GetComponent<Text>();
        }

        Transform textDesc_ = this.transform.FindChild("Board/Text_TaskDesc");
        if (textDesc_ != null)
        {
            this.textDesc = textDesc_.GetComponent<Text>();
        }

        Transform board = this.transform.FindChild("Board");
        if (board != null)
        {
            this.rtBoard = board.GetComponent<RectTransform>();
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
