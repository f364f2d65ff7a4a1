/*
 * Builds the daily attendance panel. SetSignInfo stores the attendance record and lays out one
 * reward cell per entry except the last, marking each cell as signed, signable today or not yet
 * reached. It then updates the sign button and the day-count sprite. The sign button only sends an
 * attend request and changes nothing locally, so the display changes only when SetSignInfo is
 * called again. Enabling or disabling the page turns the cells' effects on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FenviDex;
using UtilSys;
using ContainerSys;
using FastBuf;
using JClass;

public class PageDailySign : PageTiny
{
    /// <summary>
    /// Shared handle to the live page; set in OnEnable only when empty, and cleared in OnDestroy
    /// only by the instance it holds.
    /// </summary>
    [HideInInspector]
    public static PageDailySign obj = null;

    private Text textRewardDesc;
    private Image imgSignNumber;
    private RectTransform rtRewContainer;
    private Button btnSign;
    private Button btnClose;

    /// <summary>
    /// Latest attendance record; it stays null until SetSignInfo runs, and InitSignReward,
    /// RefeshSignBtn and InitRewardDesc all read it.
    /// </summary>
    private JAttendInfo signInfo = null;
    private Text textBtnSign;

    /// <summary>
    /// Cells created by the last InitSignReward; OnEnable and OnDisable walk this list to switch
    /// their effects.
    /// </summary>
    List<DailySignElt> listElt = new List<DailySignElt>();
    /// <summary>
    /// Horizontal and vertical spacing between cells in the seven-column reward grid built by
    /// InitSignReward.
    /// </summary>
    private float rewardGap = 133f;
    private float rewardHeightGap = 130f;

    protected override void Awake()
    {
        base.Awake();
        this.ShowConmonFrame(false);

        this.imgSignNumber = this.transform.FindChild("obj_border/img_signInfo/Img_Number").GetComponent<Image>();
        this.rtRewContainer = this.transform.FindChild("obj_border/obj_signRewardContainer").GetComponent<RectTransform>();
        this.btnSign = this.transform.FindChild("obj_border/btn_sign").GetComponent<Button>();
        this.textBtnSign = this.transform.FindChild("obj_border/btn_sign/Text").GetComponent<Text>();
        this.btnClose = this.transform.FindChild("obj_border/Btn_Close").GetComponent<Button>();
        this.btnSign.onClick.AddListener(() => { this.OnSignToday(); });
        // Closing goes through PageMgr's command path and does nothing when no PageMgr exists.
        this.btnClose.onClick.AddListener(() =>
        {
            if(PageMgr.obj != null)
            {
                PageMgr.obj.ExcuteCommand("close_page");
            }
        });
    }

    private void OnDisable()
    {
        foreach (DailySignElt dsElt in listElt)
        {
            if (dsElt != null)
            {
                dsElt.SetEffVisable(false);
            }
        }
    }

    private void OnEnable()
    {
        if (obj == null)
        {
            obj = this;
        }

        if (listElt != null)
        {
            foreach (DailySignElt dsElt in listElt)
            {
                if (dsElt != null)
                {
                    dsElt.SetEffVisable(true);
                }
            }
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

    /// <summary>
    /// Expects info with a non-empty RewardInfos list, since InitRewardDesc reads its last entry.
    /// </summary>
    public void SetSignInfo(JAttendInfo info)
    {
        this.signInfo = info;
        this.InitSignReward(signInfo.RewardInfos);
    }

    public void OnSignToday()
    {
        JNetClient.Obj.Attend_REQ();
    }

    /// <summary>
    /// i counts placed cells, and continue skips the increment, so only the final list entry is
    /// left out: a list of 8 rewards yields 7 cells.
    /// </summary>
    private void InitSignReward(List<JRewardInfo> rewardList)
    {
        listElt.Clear();
        int i = 0;
        int GapJ = 7;
        foreach (var item in rewardList)
        {
            if (i == rewardList.Count - 1)
                continue;

            GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DailySignElt"));
            obj.name = "DailySignElt_" + i;
            RectTransform rt = obj.GetComponent<RectTransform>();
            rt.SetParent(this.rtRewContainer);
            rt.InitTransform();
            rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.anchorMin = new Vector2(0.5f, 0.5f);
            // Seven cells per row: i = 9 gives column 2 and row 1, so x = -402 + 2 * 133 = -136
            // and y = 75 - 130 = -55.
            Vector2 pos = new Vector2(-402 + i % GapJ * rewardGap, 75 - (i / GapJ) * rewardHeightGap);
            rt.anchoredPosition = pos;

            DailySignElt elt = obj.GetComponent<DailySignElt>();
            // With m_byAttendDay = 3 and today's reward not taken, cells 0-2 are signed, cell 3 is
            // signable today and later cells stay eNone; once the reward is taken, cell 3 also
            // stays eNone.
            SignState sSignState = SignState.eNone;
            if (i < signInfo.m_byAttendDay)
            {
                sSignState = SignState.eSinged;
            }
            else if (i == signInfo.m_byAttendDay && !signInfo.m_bIsReward)
            {
                sSignState = SignState.eSignToday;
            }

            // The cell at Count - 2, the last one placed, is set with false as the third argument
            // and true as the fifth; every earlier cell gets true and false.
            if (i == rewardList.Count - 2)
            {
                if (i >= rewardList.Count - 2)
                {
                    elt.SetDailySignInfo(signInfo.RewardInfos[i], i, false, sSignState, true);
                }
                else
                {
                    elt.SetDailySignInfo(signInfo.RewardInfos[i], i, true, sSignState, true);
                }

            }
            else
            {
                if (i >= rewardList.Count - 2)
                {
                    elt.SetDailySignInfo(signInfo.RewardInfos[i], i, false, sSignState, false);
                }
                else
                {
                    elt.SetDailySignInfo(signInfo.RewardInfos[i], i, true, sSignState, false);
                }
            }

            listElt.Add(elt);
            i++;
        }

        this.RefeshSignBtn();
        this.InitRewardDesc();
    }

    private void RefeshSignBtn()
    {
        // The button is disabled once today's reward is taken, and its caption switches between
        // the two string keys on the same flag.
        this.btnSign.interactable = !signInfo.m_bIsReward;
        this.textBtnSign.text = signInfo.m_bIsReward ? STR.Get("UI21638") : STR.Get("UI0452");
    }

    private void InitRewardDesc()
    {
        int day = signInfo.RewardInfos[signInfo.RewardInfos.Count - 1].m_nRewardValue;
        int signNum = signInfo.m_byAttendDay;

        // The sprite name is built from the attendance count, so 5 days selects Dynamic_Number_5.
        TexContainer.single.SetSprite("Dynamic_Number_" + signNum.ToString(), imgSignNumber);
    }
}
