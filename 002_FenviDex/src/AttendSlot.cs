/*
 * Shows one day of an attendance reward list. Awake caches the child objects and hides the
 * attended and selected markers, SetSlot fills the reward icon, VIP badge and day label from one
 * Attend_Info_config row, and HaveAttended or TodaysAttend then turn on the matching marker.
 * SetSlot needs Awake to have run first, since it reads the cached Slot object.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class AttendSlot : MonoBehaviour
{
    DynamicSlot m_dymSlot;
    GameObject m_objAttended;
    GameObject m_objSelected;
    GameObject m_objSlot;
    GameObject m_objVIP;
    Text m_textVIP;
    Text m_textDate;

    public AttendSlot()
    {
    }

    /// <summary>
    /// The half-alpha dimming only happens once SetSlot has stored a DynamicSlot; before that, only
    /// the attended marker is shown.
    /// </summary>
    public void HaveAttended()
    {
        if (m_dymSlot)
            m_dymSlot.SetHalfAlpha();

        m_objAttended.gameObject.SetActive(true);
    }

    /// <summary>
    /// The icon comes from realRewardID rather than the config row, cast to short for the slot
    /// setters. A reward type with no case below leaves the slot blank after DeactiveAll, with only
    /// the tooltip, VIP and day text set.
    /// </summary>
    public void SetSlot(Attend_Info_config jInfo, int realRewardID, bool isAddTip = true)
    {
        var bitem = (JClass.EMoneyType)jInfo.RewardType;

        var slotType = DynamicSlot.ESlotType.RewardShow;
        var dymSlot = m_objSlot.GetComponent<DynamicSlot>();
        m_dymSlot = dymSlot;

        dymSlot.slotType = slotType;
        dymSlot.DeactiveAll();
        // Only unit or item pieces show the piece marker; every other type hides it.
        dymSlot.showPiece = (bitem == JClass.EMoneyType.eUnitPiece || bitem == JClass.EMoneyType.eItemPiece);
        dymSlot.SetBtnEnable(false);

        switch (bitem)
        {

            case JClass.EMoneyType.eUnitPiece:
                {
                    dymSlot.SetUnitID((short)realRewardID, jInfo.RewardCnt);
                }
                break;
            case JClass.EMoneyType.eItem:
            case JClass.EMoneyType.eItemPiece:
                {
                    dymSlot.SetItemID((short)realRewardID, jInfo.RewardCnt);
                }
                break;
            case JClass.EMoneyType.eConsumeItem:
                {
                    dymSlot.SetConsumeItemID((short)realRewardID, jInfo.RewardCnt);
                }
                break;
            case JClass.EMoneyType.eGold:
            case JClass.EMoneyType.eCubic:
            case JClass.EMoneyType.eArenaPoint:
            case JClass.EMoneyType.eGuildDonatePoint:
            case JClass.EMoneyType.eUserDonatePoint:
            case JClass.EMoneyType.eAbyssPoint:
            case JClass.EMoneyType.eLenusPoint:
            case JClass.EMoneyType.eGogi:
            case JClass.EMoneyType.eExp:
            case JClass.EMoneyType.eGuildWarPoint:
                {
                    dymSlot.SetETC(bitem, jInfo.RewardCnt);
                }
                break;
        }

        if (isAddTip == true)
            TooltipCreator.Add(dymSlot, false);

        // The badge shows only for a positive DoubleVIP, but its text is filled in either way, so
        // a value of 0 still sets the hidden label.
        m_objVIP.SetActive(jInfo.DoubleVIP > 0);
        m_textVIP.text = STR.Get("UI0467", jInfo.DoubleVIP.ToString());
        m_textDate.text = STR.Get("UI21582", jInfo.AttendCnt.ToString());
    }

    public void TodaysAttend()
    {
        m_objSelected.SetActive(true);
    }


    void Awake()
    {
        m_objSlot = transform.FindChild("Slot").gameObject;

        var transOver = transform.FindChild("Over");
        m_objVIP = transOver.FindChild("VIP").gameObject;
        m_textVIP = m_objVIP.GetComponentInChildren<Text>();
        m_objAttended = transOver.FindChild("Attended").gameObject;
        m_objSelected = transOver.FindChild("Selected").gameObject;
        m_textDate = transOver.FindChild("Date/TextDate").gameObject.GetComponent<Text>();

        m_objAttended.SetActive(false);
        m_objSelected.SetActive(false);
    }

    public DynamicSlot GetDySlot()
    {
        return m_dymSlot;
    }
}
