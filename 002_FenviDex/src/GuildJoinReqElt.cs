/*
 * Shows one pending guild join request and lets the guild accept or refuse it by account UID.
 * Awake caches the widgets, and SetJoinReq must run before either button handler because both read
 * the stored request.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviDex;

public class GuildJoinReqElt : MonoBehaviour {
    JClass.JGuildJoinReqInfo m_infoJoinReq;
    DynamicSlot m_slot;
    Text m_txtLastConnect;
    Text m_txtLevel;
    Text m_txtName;

    public void OnAccept() {
        // Accepting is blocked on the client once the guild's user count reaches its maximum, so
        // no request is sent.
        if (Info.myGuild.userCnt >= Info.myGuild.maxUserCnt)
        {
            PageMgr.AddSystemMessage("eFRET_GUILD_MAX_COUNT", string.Empty, string.Empty, string.Empty);
            return;
        }

        JNetClient.Obj.GuildJoinAccept_REQ(m_infoJoinReq.m_nAccountUID);
    }

    public void OnRefuse()
    {
        JNetClient.Obj.GuildJoinReject_REQ(m_infoJoinReq.m_nAccountUID);
    }

    public void SetJoinReq(JClass.JGuildJoinReqInfo infoJoin) {
        m_infoJoinReq = infoJoin;

        m_slot.SetUnitIcon(m_infoJoinReq.m_sUnitID);
        m_slot.SetBtnEnable(false);

        // The level text is a localized prefix followed by the level derived from the account
        // experience.
        m_txtLevel.text = STR.Get("UI0110") + ConfigMgrHelper.GetAccountLv(infoJoin.m_nAccountExp).ToString();

        m_txtName.text = m_infoJoinReq.m_strNick;
        m_txtLastConnect.text = Info.GetLastConnectStr(m_infoJoinReq.m_sLastConnectTime);
    }

    protected void Awake() {
        m_slot = Any.CHILD<DynamicSlot>(transform, "Slot");
        m_txtLevel = Any.CHILD<Text>(transform, "Level");
        m_txtName = Any.CHILD<Text>(transform, "Name");       
        m_txtLastConnect = Any.CHILD<Text>(transform, "LastConnect");
   }
}
