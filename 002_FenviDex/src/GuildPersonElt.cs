/*
 * Displays one guild member as a selectable list row. Awake finds the row's child widgets, hides
 * the selection frame and routes the row's Button to OnClick. SetPerson then fills the avatar,
 * name, title, daily donation and last-connect text from a JGuildUserInfo. UpdateDailyPt later
 * refreshes only the donation text. OnClick asks PageGuildInfo to clear every row's selection,
 * highlights this row and opens PopupGuildCheckEntrance for the stored member.
 */
using ContainerSys;
using JClass;
using UnityEngine;
using UnityEngine.UI;

public class GuildPersonElt : MonoBehaviour
{
    /// <summary>
    /// The member shown by this row. SetPerson stores it and the click popup receives it, so
    /// OnClick and UpdateDailyPt need SetPerson to have run first.
    /// </summary>
    JGuildUserInfo m_infoPerson = null;
    DynamicSlot m_slot = null;              //slot
    Transform m_trGuildMaster = null;
    Text m_txtDailyPt = null;               //每日奉献 
    Text m_txtLastConnect = null;           //最后连接
    Text m_txtLevel = null;                 //等级
    Text m_txtName = null;                  //名称
    Text m_txtBattlePower = null;           //战力
    Text m_txtMasterType = null;            //会长 副会长
    Image m_imgItemSeleted = null;          //选中框

    /// <summary>
    /// 当点击list item时
    /// </summary>
    public void OnClick()
    {
        // PageGuildInfo.obj may be absent. When it exists it resets every row's selection frame,
        // so only this row stays highlighted after the next line.
        if (PageGuildInfo.obj != null)
        {
            PageGuildInfo.obj.InitPersonListItemSelState();
        }
        m_imgItemSeleted.color = Color.white;

        Page add2 = PageMgr.Add("PopupGuildCheckEntrance");
        PageGuildCheckEntrance pageGuildCheckEntrance = add2.GetComponent<PageGuildCheckEntrance>();
        pageGuildCheckEntrance.InitData(m_infoPerson);

    }

    /// <summary>
    /// 处理选中框
    /// </summary>
    public void SetSelState(bool show)
    {
        // Selection is shown by tinting the frame white or fully transparent rather than
        // deactivating it, so the frame object itself stays active.
        m_imgItemSeleted.color = (show ? Color.white : Color.clear);
    }

    /// <summary>
    /// 设置队员
    /// </summary>
    public void SetPerson(JGuildUserInfo infoPerson)
    {
        m_infoPerson = infoPerson;
        m_slot.SetUnitIcon(m_infoPerson.m_sUnitID);
        m_slot.SetAccountLv(m_infoPerson.m_nAccountExp);
        m_slot.SetBtnEnable(false);            //关闭头像单击事件
        // The level and battle power texts are filled and then hidden, so the slot is what shows
        // the account level.
        m_txtLevel.text = ConfigMgrHelper.GetAccountLv(infoPerson.m_nAccountExp).ToString();
        m_txtLevel.gameObject.SetActive(false);
        // The local player's own row is marked by wrapping the nickname in a green rich-text color
        // tag.
        if (Info.jAccountInfo.m_nAccountUID == m_infoPerson.m_nAccountUID)
        {
            m_txtName.text = string.Format("<color='#00ff00'>{0}</color>", m_infoPerson.m_strNick);
        }
        else
        {
            m_txtName.text = m_infoPerson.m_strNick;
        }
        // The badge shows for three grades, including confirm_eGuildMaster. SetMasterType has no
        // case for that grade, so its title suffix is empty.
        m_trGuildMaster.gameObject.SetActive(m_infoPerson.m_byGrade == (byte)JDict.EGuildGrade.eGuildMaster
            || m_infoPerson.m_byGrade == (byte)JDict.EGuildGrade.confirm_eGuildMaster
            || m_infoPerson.m_byGrade == (byte)JDict.EGuildGrade.viceChairman);
        m_txtMasterType.text = STR.Get("UI21772") + SetMasterType((JDict.EGuildGrade)m_infoPerson.m_byGrade);
        m_txtDailyPt.text = STR.Get("UI0277", m_infoPerson.m_nTodayDonatePoint.ToString());
        m_txtLastConnect.text = Info.GetLastConnectStr(m_infoPerson.m_sLastConnectTime);
        m_txtBattlePower.text = STR.Get("UI21217") + infoPerson.FightValue.ToString();
        m_txtBattlePower.gameObject.SetActive(false);

        // The icon is greyed for the local player's own row and when m_sLastConnectTime is below
        // 3. Every other row gets full color.
        if (Info.jAccountInfo.m_nAccountUID == infoPerson.m_nAccountUID)
        {
            m_slot.SetIconGray(true);
        }
        else if (m_infoPerson.m_sLastConnectTime < 3)
        {
            m_slot.SetIconGray(true);
            //设置节点灰色
        }
        else
        {
            m_slot.SetIconGray(false);
        }
    }

    /// <summary>
    /// Maps a grade to its localized title. Any grade without a case falls through and yields an
    /// empty string.
    /// </summary>
    string SetMasterType(JDict.EGuildGrade grade)
    {
        string strMastrType = string.Empty;
        switch (grade)
        {
            case JDict.EGuildGrade.eGuildMaster:
                strMastrType = STR.Get("UI21192");
                break;
            case JDict.EGuildGrade.viceChairman:
                strMastrType = STR.Get("UI21219");
                break;
            case JDict.EGuildGrade.eGuildUser:
                strMastrType = STR.Get("UI21775");
                break;
            case JDict.EGuildGrade.eNone:
                strMastrType = string.Empty;
                break;
        }
        return strMastrType;
    }

    public void UpdateDailyPt(int value)
    {
        // Writes the new value into the stored member info before reformatting, so later reads of
        // m_infoPerson see the updated points.
        m_infoPerson.m_nTodayDonatePoint = value;
        m_txtDailyPt.text = STR.Get("UI0277", m_infoPerson.m_nTodayDonatePoint.ToString());
    }

    protected void Awake()
    {
        // All lookups are relative to obj_item_board. The title text sits under the badge, so
        // hiding the badge also hides the title.
        m_slot = Any.CHILD<DynamicSlot>(transform, "obj_item_board/obj_slot");
        m_txtLevel = Any.CHILD<Text>(transform, "obj_item_board/txt_level");
        m_txtName = Any.CHILD<Text>(transform, "obj_item_board/txt_name");
        m_txtLastConnect = Any.CHILD<Text>(transform, "obj_item_board/txt_lastconnect");
        m_txtDailyPt = Any.CHILD<Text>(transform, "obj_item_board/txt_guildpoint");
        m_trGuildMaster = (Transform)transform.FindChild("obj_item_board/img_master");
        m_txtBattlePower = Any.CHILD<Text>(transform, "obj_item_board/txt_battlepower");
        m_txtMasterType = Any.CHILD<Text>(transform, "obj_item_board/img_master/txt_master");
        m_imgItemSeleted = Any.CHILD<Image>(transform, "obj_item_board/img_basebg_sel");
        m_imgItemSeleted.color = Color.clear;

        Button btnMain = base.gameObject.GetComponent<Button>();
        // The listener wraps OnClick, so a click anywhere on the row's Button both selects the row
        // and opens the popup.
        btnMain.onClick.AddListener(delegate { OnClick(); });
    }
}
