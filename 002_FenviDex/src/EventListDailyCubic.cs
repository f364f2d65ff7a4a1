/*
 * Shows two daily cubic charge packs, Daily1 and Daily2. Awake binds each pack's widgets, records
 * the gauge widths and immediately fills both packs from Info.jAccountInfo, so that account data
 * must exist before the object wakes. For each pack, RefreshInfo shows a quest reward amount in
 * the title, then either a 30-day countdown once charged or progress toward the charge goal.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

using CH = EQuestGoalType;

public class EventListDailyCubic : MonoBehaviour
{
    private Text textMonthCardTitle;
    private Text textMonthCardDesc;
    /// <summary>
    /// Full widths measured in Awake before any resize; each gauge is set to a fraction of its
    /// width.
    /// </summary>
    private float[] gaugeWidth = new float[2];
    private Image[] imgGauge = new Image[2];
    private Image[] imgIcon = new Image[2];
    private Transform[] rtBtnCharge = new Transform[2];
    private Text[] textGauge = new Text[2];
    private Text[] textRemain = new Text[2];
    private Text[] textTitle = new Text[2];

    private ActEventType eventType = ActEventType.MonthCard;

    /// <summary>
    /// Fills pack idx. The title amount is the first reward value of the first enumerated step in
    /// the quest for goalType, or empty when there is no quest.
    /// </summary>
    public void RefreshInfo(int idx, int maxCharge, CH goalType, int curCharge, bool isChargeVal, byte remainDay)
    {
        string strGold = string.Empty;

        JDictQuestInfo tempQ = QuestMgr.getInstance().GetQuestInfo((short)goalType);
        if (tempQ != null)
        {
            foreach (var item in tempQ.m_dictStep)
            {
                strGold = item.Value.m_listRewardInfo[0].m_nRewardValue.ToString();
                break;
            }
        }
        textTitle[idx].text = STR.Get("UI21557", strGold.ToString());
        int remainCount = maxCharge - curCharge;
        textRemain[idx].text = (isChargeVal) ? STR.Get("UI0882", remainDay.ToString()) : STR.Get("UI0881", remainCount.ToString());

        // Charged: the gauge shows days elapsed out of 30 and the charge button is greyed; e.g.
        // remainDay 10 fills 20/30 of the width and reads 20 / 30.
        if (isChargeVal)
        {
            imgIcon[idx].color = Color.white;
            Info.ChangeGray(rtBtnCharge[idx]);
            imgGauge[idx].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float)(30 - remainDay) / 30.0f * gaugeWidth[idx]);
            textGauge[idx].text = (30 - remainDay).ToString() + " / 30" + STR.Get("UI0170");
        }
        else
        {
            // Not charged: the gauge fills by curCharge / maxCharge, e.g. 30 of 60 fills half the
            // width.
            imgIcon[idx].color = Color.grey;
            imgGauge[idx].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float)curCharge / (float)maxCharge * gaugeWidth[idx]);
            textGauge[idx].text = curCharge.ToString() + " / " + maxCharge.ToString();
        }
    }

    /// <summary>
    /// Pack limits come from the old static config, and progress, charged flags and remaining days
    /// come from the account's daily-pack record.
    /// </summary>
    public void RefreshInfo()
    {
        RefreshInfo(0, (int)ConfigMgrHelper.GetOldStaticConfig("ChargeDailyPack1"), CH.eDaily_pack_cubic1, Info.jAccountInfo.m_jChargeDailyPack.m_nChargeValue1, Info.jAccountInfo.m_jChargeDailyPack.m_bChargeValue1, Info.jAccountInfo.m_jChargeDailyPack.m_byRemainCount1);
        RefreshInfo(1, (int)ConfigMgrHelper.GetOldStaticConfig("ChargeDailyPack2"), CH.eDaily_pack_cubic2, Info.jAccountInfo.m_jChargeDailyPack.m_nChargeValue2, Info.jAccountInfo.m_jChargeDailyPack.m_bChargeValue2, Info.jAccountInfo.m_jChargeDailyPack.m_byRemainCount2);
        SetTextTitle();
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        // 패키지1, 패키지2.
        for (int idx = 0; idx < 2; ++idx)
        {
            Smart.IN("Daily" + (idx + 1));
            textTitle[idx] = Smart.CHILD<Text>("Title/Name");
            textRemain[idx] = Smart.CHILD<Text>("Remain");
            imgIcon[idx] = Smart.CHILD<Image>("Icon");
            rtBtnCharge[idx] = Smart.CHILD("BtnCharge");
            imgGauge[idx] = Smart.CHILD<Image>("CubicGauge/Gauge");
            textGauge[idx] = Smart.CHILD<Text>("CubicGauge/Text");
            gaugeWidth[idx] = imgGauge[idx].rectTransform.rect.width;
            Smart.OUT();
        }
        textMonthCardTitle = Smart.CHILD<Text>("Title/Text");
        textMonthCardDesc = Smart.CHILD<Text>("TextDesc");

        RefreshInfo();
    }

    private void SetTextTitle()
    {
        Activity_config activityConfig = ConfigMgr.getInstance().getByEntry<Activity_config>((int)eventType);
        if (activityConfig != null)
        {
            textMonthCardTitle.text = STR.Get(activityConfig.ActivityTitle);
            textMonthCardDesc.text = STR.Get(activityConfig.ActivityDec);
        }
    }
}
