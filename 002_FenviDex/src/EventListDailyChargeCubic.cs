/*
 * Drives a daily-charge event panel. Awake binds the panel's texts, buttons, five step boxes and a
 * completion box. SetInfo takes the account's event data, sorts it by step, picks a character art,
 * refreshes every box and builds reward slots for the current step. Update animates the effects of
 * claimable boxes and refreshes the remaining-time label each frame. The step boxes and the main
 * button share byCurStep, which SetInfo sets before refreshing them. GetReward and
 * GetCompleteReward read the stored jEventAccountInfo, so they do nothing until SetInfo has run
 * with a non-null value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;
using ContainerSys;
using UtilSys;

public class EventListDailyChargeCubic : MonoBehaviour
{
    /// <summary>
    /// Per-slot view state: the clickable box image, its effect images and an animation timer;
    /// isReady and isAlreadyGet mirror the achieve and reward flags last passed to RefreshReward.
    /// </summary>
    private class RewardBox
    {
        public Button btnReward;
        public ButtonEffect btnRewardEff;
        /// <summary>
        /// Accumulated animation time, advanced by _update_box and never reset, so the pulse
        /// resumes where it stopped when a box becomes claimable again.
        /// </summary>
        public float fTime = 0.0f;
        public Image imgIcon;
        /// <summary>
        /// Eff0 and Eff1 are pulsed and rotated by _update_box, and index 2 is the alarm under
        /// BoxImage; all three are shown or hidden together.
        /// </summary>
        public Image[] imgEff = new Image[3];
        public bool isReady = false;
        public bool isAlreadyGet = false;
    }

    private Button btnDailyReward;
    private ButtonEffect btnEffDailyReward;

    /// <summary>
    /// One-based current step: slot byCurStep - 1 drives the main daily button, and unreached slots
    /// past it are greyed.
    /// </summary>
    private byte byCurStep;

    private Image imgBtnDailyReward;
    private Image imgBtnIconDailyReward;
    private Image imgUnit;

    private JEventAccountInfo jEventAccountInfo;

    /// <summary>
    /// Five step slots matching Slot1..Slot5 under TotalReward; list entries beyond the fifth get
    /// no slot.
    /// </summary>
    private RewardBox[] rewardBox = new RewardBox[5];
    private RewardBox rewardBoxComplete;

    private Text textBtnDailyReward;
    /// <summary>
    /// Original colours captured in Awake so RefreshReward can restore the button after
    /// _change_gray_daily_btn tinted it grey.
    /// </summary>
    private Color colorBtnDailyReward;
    private Color colorBtnIconDailyReward;
    private Text textDesc;
    private Text textDescComplete;

    private Text textRemainTime;
    private Text textDailyChargeTitle;
    
    private Transform trRewardSlotList;

    private Button BtnCharge;
    private Button BtnReward;

    void Awake()
    {
        // Paths passed to Smart.CHILD resolve inside the scope opened by the latest Smart.IN, and
        // each IN is balanced by an OUT so later lookups start from the right parent.
        Smart.BeginSearch(this);
        {
            textDesc                    = Smart.CHILD<Text>("Desc");
            // Opens the DailyReward scope and keeps that transform as the parent for the reward
            // slots SetInfo creates; the OUT below closes it before ImgBG and TextTitle are looked
            // up.
            trRewardSlotList            = Smart.IN("DailyReward");
            textDescComplete            = Smart.CHILD<Text>("DescComplete");
            textRemainTime              = Smart.CHILD<Text>("RemainTime");

            textBtnDailyReward          = Smart.CHILD<Text>("BtnReward/Text");
            imgBtnIconDailyReward       = Smart.CHILD<Image>("BtnReward/Icon");
            imgBtnDailyReward           = Smart.CHILD<Image>("BtnReward");
            btnDailyReward              = Smart.CHILD<Button>("BtnReward");
            btnEffDailyReward           = Smart.CHILD<ButtonEffect>("BtnReward");
            BtnCharge                   = Smart.CHILD<Button>("BtnCharge");
            // Read right after the lookups, before any refresh has changed them, so the prefab
            // colours are what gets stored.
            colorBtnDailyReward         = textBtnDailyReward.color;
            colorBtnIconDailyReward     = imgBtnIconDailyReward.color;
            Smart.OUT();

            imgUnit                     = Smart.CHILD<Image>("ImgBG");

            textDailyChargeTitle = Smart.CHILD<Text>("TextTitle");

            Smart.IN("TotalReward");
            // Each SlotN is entered, its parts are bound to a new RewardBox, then it is left so
            // the next slot is found under TotalReward again.
            for (int idx = 0; idx < rewardBox.Length; ++idx)
            {
                Smart.IN("Slot" + (idx + 1));

                RewardBox tmp = new RewardBox();
                tmp.imgIcon = Smart.CHILD<Image>("BoxImage");
                tmp.btnRewardEff = Smart.CHILD<ButtonEffect>("BoxImage");
                tmp.imgEff[0] = Smart.CHILD<Image>("Eff0");
                tmp.imgEff[1] = Smart.CHILD<Image>("Eff1");
                tmp.imgEff[2] = Smart.CHILD<Image>("BoxImage/Alarm");

                tmp.btnReward = Smart.CHILD<Button>("BoxImage");
                rewardBox[idx] = tmp;

                Smart.OUT();
            }

            // The completion box uses the same child layout as a step slot and is always refreshed
            // with index -1.
            Smart.IN("Complete");
            rewardBoxComplete = new RewardBox();
            rewardBoxComplete.imgIcon = Smart.CHILD<Image>("BoxImage");
            rewardBoxComplete.btnRewardEff = Smart.CHILD<ButtonEffect>("BoxImage");
            rewardBoxComplete.imgEff[0] = Smart.CHILD<Image>("Eff0");
            rewardBoxComplete.imgEff[1] = Smart.CHILD<Image>("Eff1");
            rewardBoxComplete.imgEff[2] = Smart.CHILD<Image>("BoxImage/Alarm");
            rewardBoxComplete.btnReward = Smart.CHILD<Button>("BoxImage");
            Smart.OUT();

            Smart.OUT();
        }
    }

    /// <summary>
    /// Activity id used by SetTitleText to fetch the title and description entries.
    /// </summary>
    private ActEventType eventType = ActEventType.DailyCharge;
    /// <summary>
    /// Claims the whole-event reward. It finds the W_DailyTotalCharge entry and checks that group's
    /// config entries of the same type and step for a currency cap. If any would exceed the cap,
    /// nothing is sent; otherwise one receipt request goes out and the search stops.
    /// </summary>
    public void GetCompleteReward()
    {
        if (jEventAccountInfo == null)
            return;

        for (int i = 0; i < jEventAccountInfo.m_listEventInfo.Count; i++)
        {
            // This local byte shadows the eventType field and is the type sent in the request.
            byte eventType = jEventAccountInfo.m_listEventInfo[i].m_byEventType;
            if (eventType != Event_config.GameEvent.W_DailyTotalCharge)
                continue;

            short groupID = jEventAccountInfo.m_listEventInfo[i].m_sGroupID;
            byte step = jEventAccountInfo.m_listEventInfo[i].m_byStep;

            List<Event_config> elist = ConfigMgrHelper.GetEventList(groupID);
            for (int j = 0; j < elist.Count; ++j)
            {
                if (elist[j].EventType != Event_config.GameEvent.W_DailyTotalCharge)
                    continue;

                if (elist[j].Step != step)
                    continue;

                List<JRewardInfo> rinfo = ConfigMgrHelper.GetEventRewards(elist[j]);
                // A single matching config whose rewards hit the cap aborts the whole claim.
                if (Info.CheckMoneyMaxAmount(rinfo))
                    return;
            }

            FenviDex.JNetClient.Obj.EventRewardRecipt_REQ(
                groupID,
                eventType,
                step);
            break;
        }
    }

    /// <summary>
    /// Claims the reward for byStep. The first non-total entry with that step decides: the method
    /// returns without a request if that entry isn't achieved or was already rewarded, and it also
    /// returns if the step's rewards would exceed a currency cap.
    /// </summary>
    public void GetReward(byte byStep)
    {
        if (jEventAccountInfo == null)
            return;

        for (int i = 0; i < jEventAccountInfo.m_listEventInfo.Count; i++)
        {
            if (jEventAccountInfo.m_listEventInfo[i].m_byEventType == Event_config.GameEvent.W_DailyTotalCharge) continue;
            if (jEventAccountInfo.m_listEventInfo[i].m_byStep != byStep) continue;
            // An unachieved or already claimed entry ends the method rather than letting another
            // entry be tried.
            if (jEventAccountInfo.m_listEventInfo[i].m_bAchieve == false || jEventAccountInfo.m_listEventInfo[i].m_bReward == true)
                return;

            List<Event_config> elist = ConfigMgrHelper.GetEventList(jEventAccountInfo.m_listEventInfo[i].m_sGroupID);
            for (int j = 0; j < elist.Count; ++j)
            {
                if (elist[j].EventType == Event_config.GameEvent.W_DailyTotalCharge)
                    continue;

                if (elist[j].Step != byStep)
                    continue;

                List<JRewardInfo> rinfo = ConfigMgrHelper.GetEventRewards(elist[j]);
                if (Info.CheckMoneyMaxAmount(rinfo))
                    return;
            }

            short groupID = jEventAccountInfo.m_listEventInfo[i].m_sGroupID;
            FenviDex.JNetClient.Obj.EventRewardRecipt_REQ(
                groupID,
                Event_config.GameEvent.DailyTotleCharge,
                byStep
                );

            break;
        }
    }

    /// <summary>
    /// Updates one step slot and, when idx is the current step's slot, also the main daily button.
    /// Example: byCurStep 3 makes idx 2 drive the button. An out-of-range idx is ignored.
    /// </summary>
    public void RefreshReward(int idx, bool isAchieve, bool isReward)
    {
        if (idx < 0 || idx >= rewardBox.Length) return;

        RefreshReward(ref rewardBox[idx], idx, isAchieve, isReward);

        if (idx == byCurStep - 1)
        {
            // Both flags may be true; the reward text is assigned second, so it wins over the
            // achieve text.
            if (isAchieve)
                textBtnDailyReward.text = STR.Get("UI0965");

            if (isReward)
                textBtnDailyReward.text = STR.Get("UI0968");

            // Neither achieved nor rewarded: the button is greyed and disabled, and the charge
            // button is shown in place of the label.
            if (isAchieve == false && isReward == false)
            {
                textBtnDailyReward.text = STR.Get("UI0486");
                _change_gray_daily_btn();
            }
            else
            {
                // Clearing the materials undoes the grey shader an earlier refresh may have
                // applied.
                imgBtnDailyReward.material = null;
                imgBtnIconDailyReward.material = null;
                imgBtnIconDailyReward.color = colorBtnIconDailyReward;
                textBtnDailyReward.color = colorBtnDailyReward;
            }

            // Once rewarded, the button is hidden and inert; achieved-only leaves it clickable.
            imgBtnDailyReward.enabled = !isReward;
            btnDailyReward.enabled = !isReward;
            btnEffDailyReward.enabled = !isReward;
            textBtnDailyReward.gameObject.SetActive(isAchieve || isReward);
            BtnCharge.gameObject.SetActive(isAchieve == false && isReward == false);
        }
    }

    /// <summary>
    /// Completion box refresh; index -1 makes an unachieved completion box grey whatever byCurStep
    /// is.
    /// </summary>
    public void RefreshTotalReward(bool isAchieve, bool isReward)
    {
        RefreshReward(ref rewardBoxComplete, -1, isAchieve, isReward);
    }

    /// <summary>
    /// Old reward slots are removed first, even when jInfo is null, so a null call leaves an empty
    /// slot row and keeps the previously stored info. The list is sorted in place by step, which
    /// also reorders the caller's list.
    /// </summary>
    public void SetInfo(JEventAccountInfo jInfo)
    {
        _clear_reward_slot();

        if (jInfo == null) return;
        jEventAccountInfo = jInfo;

        _sort_list();

        // The art comes from the first reward of type 2 found in step order; its id is used as the
        // TalkBoxUnit_config entry.
        int iRewardTypeIcon = 0;
        for (int i = 0; i < jEventAccountInfo.m_listEventInfo.Count; i++)
        {
            List<JRewardInfo> listReward = ConfigMgrHelper.GetEventRewardInfo(jEventAccountInfo.m_listEventInfo[i].m_sGroupID, jEventAccountInfo.m_listEventInfo[i].m_byEventType, jEventAccountInfo.m_listEventInfo[i].m_byStep);
            for (int j = 0; j < listReward.Count; j++)
            {
                if (listReward[j].m_byRewardType == 2)
                {
                    iRewardTypeIcon = listReward[j].m_sRewardID;                    
                    break;
                }
            }
            if (iRewardTypeIcon > 0)
                break;
        }

        // With no type-2 reward anywhere, a fixed entry is used.
        if (iRewardTypeIcon == 0)
        {
            iRewardTypeIcon = 10004;
        }

        TalkBoxUnit_config config = ConfigMgr.getInstance().getByEntry<TalkBoxUnit_config>(iRewardTypeIcon);

        TexContainer.single.SetSprite(config.Icon + "_F", imgUnit);

        // Height and offset are scaled from a 1024-unit base to the image's actual width. Example:
        // width 512 gives 0.5, so FullImageHeight 800 becomes 400 and PosX 100 places the image at
        // -190 (-50 - 140).
        float fRatio = imgUnit.rectTransform.rect.width / 1024;
        imgUnit.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, config.FullImageHeight * fRatio);
        imgUnit.rectTransform.anchoredPosition = Vector3.right * (-config.PosX * fRatio - 140);

        // An m_byCurStep of 0 selects count - 1; with six entries the current step becomes 5.
        byCurStep = jInfo.m_byCurStep;
        if (byCurStep == 0)
        {
            byCurStep = (byte)(jInfo.m_listEventInfo.Count - 1);
        }
        
        int idx = 0;

        bool bTotalCompleteReward = true;
        JEventBaseInfo ebinfo = null;
        // Non-total entries fill the slots in step order, and the total entry is set aside for the
        // completion box. That box counts as achieved only when every non-total entry is achieved,
        // including entries beyond the fifth slot.
        for (int i = 0; i < jInfo.m_listEventInfo.Count; ++i)
        {
            JEventBaseInfo tmpInfo = jInfo.m_listEventInfo[i];

            if (tmpInfo.m_byEventType == Event_config.GameEvent.W_DailyTotalCharge)
            {
                ebinfo = tmpInfo;
                continue;
            }

            if (idx < rewardBox.Length)
            {
                // Copied on each iteration so each slot's listener claims its own step rather than
                // the last loop value.
                byte tempStep = jInfo.m_listEventInfo[i].m_byStep;
                // Listeners are cleared first because SetInfo can run repeatedly on the same
                // boxes.
                rewardBox[idx].btnReward.onClick.RemoveAllListeners();
                rewardBox[idx].btnReward.onClick.AddListener(()=>
                {
                    GetReward(tempStep);
                });

                RefreshReward(
                    idx,
                    tmpInfo.m_bAchieve,
                    tmpInfo.m_bReward
                );

                TooltipCreator.Add(jInfo.m_listEventInfo[i], rewardBox[idx].btnReward.transform);
                idx++;
            }

            if (tmpInfo.m_bAchieve == false)
                bTotalCompleteReward = false;
        }

        RefreshTotalReward(
            bTotalCompleteReward,
            ebinfo.m_bReward
        );
        TooltipCreator.Add(ebinfo, rewardBoxComplete.btnReward.transform);

        // Second pass that handles only the entry whose step equals byCurStep: it clamps that
        // entry's progress, sets the completion text and timer, and lays out the step's rewards.
        for (int i = 0; i < jInfo.m_listEventInfo.Count; ++i)
        {
            JEventBaseInfo tmpInfo = jInfo.m_listEventInfo[i];
            if (tmpInfo.m_byEventType == Event_config.GameEvent.W_DailyTotalCharge)
                continue;

            if (byCurStep != tmpInfo.m_byStep)
                continue;

            List<Event_config> elist = ConfigMgrHelper.GetEventList(tmpInfo.m_sGroupID);
            for (int j = 0; j < elist.Count; ++j)
            {
                if (elist[j].EventType == Event_config.GameEvent.W_DailyTotalCharge)
                    continue;

                if (byCurStep != elist[j].Step)
                    continue;

                // Caps the stored progress at the goal, e.g. 150 against a goal of 100 becomes
                // 100; this changes the shared entry itself.
                if (tmpInfo.m_nValue > elist[j].GoalValue1)
                    tmpInfo.m_nValue = elist[j].GoalValue1;

                textDescComplete.text = STR.Get("UI21532");
                                
                RefreshRemainTime();

                int count = 0;
                foreach (JRewardInfo rinfo in ConfigMgrHelper.GetEventRewards(elist[j]))
                {
                    if (rinfo.m_byRewardType != 0)
                        count++;
                }
                float start = (count - 1) * -0.5f;

                int rcount = 0;
                // Each reward of non-zero type becomes a DynamicSlot under DailyReward named
                // Reward_N, so _clear_reward_slot can find it later.
                foreach (JRewardInfo rinfo in ConfigMgrHelper.GetEventRewards(elist[j]))
                {
                    if (rinfo.m_byRewardType == 0)
                        continue;

                    GameObject clone = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
                    clone.name = "Reward_" + rcount;
                    RectTransform trRewardSlot = (RectTransform)clone.transform;
                    trRewardSlot.SetParent(trRewardSlotList);
                    JUtil.InitTransform(trRewardSlot);

                    // The size is forced to 110 before positioning, so rect.width below reads 110.
                    trRewardSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 110);
                    trRewardSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 110);

                    // Slots step 118 units to the right from -209: rcount 0, 1 and 2 land at -209,
                    // -91 and 27.
                    float fPosX = -209 + (rcount) * (trRewardSlot.rect.width + 8);
                    trRewardSlot.anchoredPosition = new Vector2(fPosX, -30);
                    DynamicSlot ds = trRewardSlot.GetComponent<DynamicSlot>();
                    ds.SetRewardInfo(rinfo, false);
                    ds.SetBtnEnable(false);
                    ds.resizeRate = 0.73333335f;
                    ds.ResizeElt();

                    rcount++;
                }

                btnDailyReward.onClick.RemoveAllListeners();
                // The lambda reads byCurStep when clicked, not when it is added.
                btnDailyReward.onClick.AddListener(() =>
                {
                    GetReward(byCurStep);
                });
            }
        }
        SetTitleText();
    }

    /// <summary>
    /// Greys the main button: input and effect are disabled, both images get a fresh grey-shader
    /// material, and the text and icon turn grey. RefreshReward's else branch reverses each of
    /// these.
    /// </summary>
    private void _change_gray_daily_btn()
    {
        btnDailyReward.enabled = false;
        btnEffDailyReward.enabled = false;
        imgBtnDailyReward.material = new Material(Bundle.single.UiGreyShader);
        imgBtnIconDailyReward.material = new Material(Bundle.single.UiGreyShader);
        imgBtnIconDailyReward.color = Color.gray;
        textBtnDailyReward.color = Color.gray;
    }

    /// <summary>
    /// Removes only children whose names contain Reward_, leaving the other children of
    /// DailyReward. Destroy takes effect at the end of the frame, so childCount and the indices
    /// stay fixed while looping.
    /// </summary>
    private void _clear_reward_slot()
    {
        for (int i = 0; i < trRewardSlotList.childCount; i++)
        {
            if (trRewardSlotList.GetChild(i).name.Contains("Reward_"))
                GameObject.Destroy(trRewardSlotList.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Orders entries by ascending step; List.Sort is not stable, so entries with equal steps may
    /// swap places.
    /// </summary>
    private void _sort_list()
    {
        jEventAccountInfo.m_listEventInfo.Sort(
            delegate (JEventBaseInfo x, JEventBaseInfo y)
            {
                if (x.m_byStep < y.m_byStep)
                    return -1;
                else if (x.m_byStep > y.m_byStep)
                    return 1;

                return 0;
            }
        );
    }

    /// <summary>
    /// Each call advances the box timer by fixedDeltaTime and animates the first two effect images.
    /// Both pulse in scale as 1 + 0.15·sin²(2.5t), between 1.0 and 1.15, and rotate in whole
    /// degrees in opposite directions, Eff0 at 4 and Eff1 at 8 per second of t. Example: t = 1
    /// gives a scale of about 1.054 and angles of -4 and 8.
    /// </summary>
    private void _update_box(RewardBox box)
    {
        float time = box.fTime;
        time += Time.fixedDeltaTime;
        box.fTime = time;

        float scale3 = Mathf.Sin(time * 2.5f);
        scale3 = 1.0f + scale3 * scale3 * 0.15f;
        float scale2 = Mathf.Sin(time * 2.5f);
        scale2 = 1.0f + scale2 * scale2 * 0.15f;
        box.imgEff[0].rectTransform.localScale = new Vector3(scale3, scale3, 1);
        box.imgEff[1].rectTransform.localScale = new Vector3(scale2, scale2, 1);
        box.imgEff[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(time * 4));
        box.imgEff[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(time * 8));
    }

    /// <summary>
    /// Remaining seconds are clamped at zero and wrapped to within one day before formatting, so
    /// 90061 s shows as 3661 s; the label is reassigned only when the text differs.
    /// </summary>
    private void RefreshRemainTime()
    {
        int diff = RemainTime.Get(RemainTime.EType.eEventOpen);
        int remainTimeSec = Mathf.Max(0, diff);
        int offset = Mathf.CeilToInt(remainTimeSec);
        offset = offset % 86400;

        string remainTime = STR.Get("UI21576", Info.TimeToString_HHMMSS(offset));
        if (textRemainTime.text != remainTime)
        {
            textRemainTime.text = remainTime;
        }
    }

    /// <summary>
    /// A box is clickable and shows its effects only when achieved and not yet rewarded. Reached or
    /// claimed boxes turn white with no material. Unreached boxes are greyed only when past the
    /// current step or for the completion box (idx -1), so unreached slots at or before the current
    /// step keep their previous look; e.g. byCurStep 2 greys unreached idx 2 and above.
    /// </summary>
    private void RefreshReward(ref RewardBox box, int idx, bool isAchieve, bool isReward)
    {
        bool isLimitedBtn = isAchieve && (isReward == false);

        box.isReady = isAchieve;
        box.isAlreadyGet = isReward;
        box.btnReward.enabled = isLimitedBtn;
        box.btnRewardEff.enabled = isLimitedBtn;

        string strEffectName = (box.isAlreadyGet) ? "Open" : "Close";
        if (box.isReady == true || box.isAlreadyGet == true)
        {
            box.imgIcon.color = Color.white;
            box.imgIcon.material = null;
        }
        else
        {
            if (byCurStep - 1 < idx || idx == -1)
            {
                box.imgIcon.color = Color.grey;
                box.imgIcon.material = new Material(Bundle.single.UiGreyShader);
            }
        }

        for (int i = 0; i < box.imgEff.Length; ++i)
            box.imgEff[i].gameObject.SetActive(isLimitedBtn);
    }

    /// <summary>
    /// Each frame refreshes the timer text and animates only the boxes whose Eff0 is active,
    /// meaning they are claimable.
    /// </summary>
    void Update()
    {
        RefreshRemainTime();

        // UI Effect
        for (int i = 0; i < rewardBox.Length; ++i)
        {
            if (rewardBox[i].imgEff[0].IsActive() == false)
                continue;

            _update_box(rewardBox[i]);
        }

        if (rewardBoxComplete.imgEff[0].IsActive() == false)
            return;

        _update_box(rewardBoxComplete);
    }

    /// <summary>
    /// Title and description come from the Activity_config for this panel's event type; without
    /// that entry the texts stay as they are.
    /// </summary>
    private void SetTitleText()
    {
        Activity_config activityConfig = ConfigMgr.getInstance().getByEntry<Activity_config>((int)eventType);
        if (activityConfig != null)
        {
            textDailyChargeTitle.text = STR.Get(activityConfig.ActivityTitle);
            textDesc.text = STR.Get(activityConfig.ActivityDec);
        }
    }
}
