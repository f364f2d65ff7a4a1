/*
 * Shows one friend in the team-raid invite list, with a head slot, name and fight value, plus an
 * invite button with a 10-second cooldown. A click runs its checks and sends a room invite through
 * JDRChatClient. It then records the invite time in Info and starts the cooldown on this row.
 * While the cooldown is positive, Update takes one from it each real second and redraws the button
 * as greyed and disabled with the seconds left; at zero the button is re-enabled with its normal
 * label.
 */
using UnityEngine;
using FastBuf;
using JClass;
using UnityEngine.UI;

public class TeamRaidInviteMemberElt : MonoBehaviour {

    private DynamicSlot m_slotHead;
    private Text m_txtNickName;
    private Text m_txtVIPLevel;
    private Button m_btnInvite;
    private Text m_txtBtnContent;
    private Text m_txtWarPower;
    /// <summary>
    /// Unscaled time gathered toward the next one-second tick.
    /// </summary>
    private float m_fTimer;
    /// <summary>
    /// Whole seconds left; above zero means the invite button is disabled.
    /// </summary>
    private int m_nRemainCD;
    private LJFriendInfo curFriendInfo;
    public void SetHelperInfo(LJFriendInfo info)
    {
        curFriendInfo = info;
        m_txtNickName.gameObject.SetActive(true);
        m_txtVIPLevel.gameObject.SetActive(false);
        m_slotHead.SetUnitID((short)info.IconId, 0, 0);
        m_slotHead.SetAccountLvReal(info.Level);
        m_txtNickName.text = info.CharName;
        m_txtWarPower.text = info.FightValue.ToString();

        // Old listeners are removed so that a reused row invites only the friend it now shows.
        m_btnInvite.onClick.RemoveAllListeners();
        m_btnInvite.onClick.AddListener(() =>
        {
            OnClickInvite(info.AccountId);
        });
    }

    public JGuildUserInfo GetGuildUserInfoByUID(long nAccountUID)
    {
        JGuildUserInfo userInfo;
        if (Info.myGuild.dicUser.TryGetValue(nAccountUID, out userInfo))
        {
            return userInfo;
        }
        return null;
    }

    /// <summary>
    /// 被邀请状态
    /// </summary>
    public void SetInvitedDate(float time)
    {
        // The cooldown is measured from the given realtimeSinceStartup stamp: sent at 100.0 and
        // now 103.4 gives (int)6.6 = 6. A stamp 10 or more seconds old gives zero or less, which
        // restores the button.
        m_nRemainCD = (int)(time + 10 - Time.realtimeSinceStartup);
        m_fTimer = 0f;
        UpdateInviteCD();
    }

    protected void OnClickInvite(long nAccountUID)
    {
        // All checks and the send happen only while the invite list page exists.
        if (null != PageTeamRaidInviteList.obj)
        {
            if (Info.IsInRaidTeam(nAccountUID))
            {
                PageMgr.AddSystemMessage("UI21728", string.Empty, string.Empty, string.Empty);
                return;
            }
            if (curFriendInfo == null)
            {
                return;
            }

            if (PageTeamRaidRoomInfo.RoomInfo == null)
            {
                return;
            }

            //等级没到开放等级无法邀请
            int iLevel = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId(16);
            if (iLevel > curFriendInfo.Level)
            {
                PageMgr.AddSystemMessage("UI25801", string.Empty, string.Empty, string.Empty); //等级不足
                return;
            }

            // A message key followed by the sender's and the friend's names, joined by '|'.
            string strInviteMsg = "UI25802|" + Info.jAccountInfo.m_strNick + "|" + curFriendInfo.CharName;
            FenviDex.JDRChatClient.single.AdventureRoomInvite_REQ(curFriendInfo.AccountId, PageTeamRaidRoomInfo.RoomInfo.roomUID, strInviteMsg);

            // The same timestamp goes to Info and to this row, so the row starts at 10 seconds.
            Info.SetTeamRaidHelperInvited(nAccountUID, Time.realtimeSinceStartup);
            SetInvitedDate(Time.realtimeSinceStartup);
        }
    }

    protected void OnClickEnterRoom(int nRoomUID)
    {

    }

    protected void UpdateInviteCD()
    {
        if (m_nRemainCD > 0)
        {
            m_btnInvite.enabled = false;
            var image = m_btnInvite.GetComponent<Image>();
            // Greying is done by assigning a new material built from UiGreyShader, and setting the
            // material to null below restores the default.
            image.material = new UnityEngine.Material(Bundle.single.UiGreyShader);
            m_txtBtnContent.text = "<color='#ff2020'>" + m_nRemainCD.ToString() + "s</color>";
        }
        else
        {
            m_btnInvite.enabled = true;
            var image = m_btnInvite.GetComponent<Image>();
            image.material = null;
            m_txtBtnContent.text = STR.Get("UI21415"); //"邀请"
        }
    }

    protected void Update()
    {
        if (m_nRemainCD > 0)
        {
            // Unscaled time keeps the countdown independent of Time.timeScale. Each full second
            // resets the timer to zero and drops any leftover fraction.
            m_fTimer += Time.unscaledDeltaTime;
            if (m_fTimer >= 1f)
            {
                m_fTimer = 0f;
                m_nRemainCD--;

                UpdateInviteCD();
            }
        }
    }

    protected void Start()
    {

    }

    protected void Awake()
    {

        // Child paths must match the prefab; a missing child makes FindChild return null and the
        // access throw.
        m_slotHead = transform.FindChild("Head").GetComponent<DynamicSlot>();
        m_txtNickName = transform.FindChild("NickName").GetComponent<Text>();
        m_txtVIPLevel = transform.FindChild("VIP").GetComponent<Text>();
        m_btnInvite = transform.FindChild("Invite").GetComponent<Button>();
        m_txtBtnContent = transform.FindChild("Invite/Text").GetComponent<Text>();
        m_txtWarPower = transform.FindChild("SingleAbility/Value").GetComponent<Text>();

    }
}
