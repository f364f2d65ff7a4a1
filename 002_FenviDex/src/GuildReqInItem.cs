/*
 * Renders one guild join applicant with accept and refuse buttons. Awake caches the children under
 * a fixed board path, sets the localized button labels and binds the click handlers.
 * SetReqPersonInfo stores the request whose account UID both handlers send, so it must run before
 * any click, and fills the slot, name and last-connect text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildReqInItem : MonoBehaviour
{
    DynamicSlot m_slot;
    Text m_txtLastConnect;
    Text m_txtLevel;
    Text m_txtName;
    Text m_txtBattlePower;
    Button m_btnConfirmIn;
    Button m_btnCancel;
    Text m_txtBtnConfirmIn;
    Text m_txtBtnCancel;
    JClass.JGuildJoinReqInfo m_infoJoinReq;

    protected void Awake()
    {
        m_slot = Any.CHILD<DynamicSlot>(transform, "obj_item_board/obj_slot");
        m_txtLastConnect = Any.CHILD<Text>(transform, "obj_item_board/txt_lastconnect");
        m_txtLevel = Any.CHILD<Text>(transform, "obj_item_board/txt_level");
        m_txtName = Any.CHILD<Text>(transform, "obj_item_board/txt_name");
        m_txtBattlePower = Any.CHILD<Text>(transform, "obj_item_board/txt_battlepower");
        m_btnConfirmIn = Any.CHILD<Button>(transform, "obj_item_board/btn_confirmin/obj_common_mid_btn");
        m_btnCancel = Any.CHILD<Button>(transform, "obj_item_board/btn_cancelin/obj_common_mid_btn");
        m_txtBtnConfirmIn = Any.CHILD<Text>(transform, "obj_item_board/btn_confirmin/obj_common_mid_btn/txt_btn");
        m_txtBtnCancel = Any.CHILD<Text>(transform, "obj_item_board/btn_cancelin/obj_common_mid_btn/txt_btn");

        // Labelling and event binding both use the widgets cached above, so they must come after
        // the lookups.
        InitData();
        InitEvent();
    }

    //数据初始化
    void InitData()
    {
        m_txtBtnConfirmIn.text = STR.Get("UI21204");
        m_txtBtnCancel.text = STR.Get("UI21205");
    }

    void InitEvent()
    {
        m_btnConfirmIn.onClick.AddListener(() =>
        {
            OnClickBtnConfirm();
        });

        m_btnCancel.onClick.AddListener(() =>
        {
            OnClickBtnCancel();
        });
    }

    //点击同意
    void OnClickBtnConfirm()
    {
        GameDebug.Log("OnClickBtnConfirm");
        // Accepting is refused on the client once the member count reaches the maximum; a system
        // message is shown instead of sending.
        if (Info.myGuild.userCnt >= Info.myGuild.maxUserCnt)
        {
            PageMgr.AddSystemMessage("eFRET_GUILD_MAX_COUNT", string.Empty, string.Empty, string.Empty);
            return;
        }

        FenviDex.JNetClient.Obj.GuildJoinAccept_REQ(m_infoJoinReq.m_nAccountUID);
    }

    //点击拒绝
    void OnClickBtnCancel()
    {
        GameDebug.Log("OnClickBtnCancel");
        FenviDex.JNetClient.Obj.GuildJoinReject_REQ(m_infoJoinReq.m_nAccountUID);
    }

    public void SetReqPersonInfo(JClass.JGuildJoinReqInfo infoPerson)
    {
        m_infoJoinReq = infoPerson;
        m_slot.SetUnitIcon(infoPerson.m_sUnitID);
        m_slot.SetBtnEnable(false);
        m_slot.SetAccountLv(infoPerson.m_nAccountExp);
        // The level text is filled but then hidden; the slot shows the level from the same
        // experience value instead.
        m_txtLevel.text = ConfigMgrHelper.GetAccountLv(infoPerson.m_nAccountExp).ToString();
        m_txtLevel.gameObject.SetActive(false);
        m_txtName.text = infoPerson.m_strNick;
        m_txtLastConnect.text = Info.GetLastConnectStr(infoPerson.m_sLastConnectTime);
        m_txtBattlePower.gameObject.SetActive(false);

        // The icon is greyed for the local player's own request or when the last-connect value is
        // below 3, and shown in colour otherwise.
        if(Info.jAccountInfo.m_nAccountUID == infoPerson.m_nAccountUID)
        {
            m_slot.SetIconGray(true);
        }
        else if (infoPerson.m_sLastConnectTime < 3)
        {
            m_slot.SetIconGray(true);
        }
        else
        {
            m_slot.SetIconGray(false);
        }
    }
}
