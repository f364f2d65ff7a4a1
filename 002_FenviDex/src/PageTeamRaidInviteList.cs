/*
 * Shows one invite row per helper from either of two public lists, chosen by the current invite
 * type. Awake caches the row container and the two tab toggles; a toggle turning on sets the type
 * and rebuilds the rows at once. RefreshHelperList destroys the rows it made before, then
 * instantiates a TeamRaidInviteMemberElt for each entry except the player's own account, handing
 * it the helper and what Info holds for that helper's last invite. Nothing here fills the lists,
 * so whoever changes them must call RefreshHelperList to see the change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Invite helpers into the team raid room: online friends or online guild members, one row
/// (TeamRaidInviteMemberElt) each. The chat server's answers fill the two lists.
/// </summary>
public class PageTeamRaidInviteList : PageMgr
{
    public static PageTeamRaidInviteList obj = null;

    public List<LJFriendInfo> onlineFriendList = new List<LJFriendInfo>();
    public List<LJFriendInfo> onlineGuildMemberList = new List<LJFriendInfo>();

    private EnumTeamRaidInviteType m_eInviteType = EnumTeamRaidInviteType.Friend;
    private Transform m_trContent;
    private Toggle m_tglFriend;
    private Toggle m_tglGuild;
    private List<GameObject> m_rows = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        m_trContent = transform.Find("List/Viewport/Content");
        m_tglFriend = Any.CHILD<Toggle>(transform, "Tabs/Friend");
        m_tglGuild = Any.CHILD<Toggle>(transform, "Tabs/Guild");
        if (m_tglFriend != null)
        {
            // Only the toggle being switched on reacts; the off event is ignored.
            m_tglFriend.onValueChanged.AddListener((on) => { if (on) { SetTabInviteType(EnumTeamRaidInviteType.Friend); RefreshHelperList(); } });
        }
        if (m_tglGuild != null)
        {
            m_tglGuild.onValueChanged.AddListener((on) => { if (on) { SetTabInviteType(EnumTeamRaidInviteType.GuildMember); RefreshHelperList(); } });
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the static only when it still points here, so a newer page is not unset.
        if (obj == this)
        {
            obj = null;
        }
    }

    public void SetTabInviteType(EnumTeamRaidInviteType eType)
    {
        m_eInviteType = eType;
    }

    /// <summary>
    /// Rebuilds the rows from the list of the current tab; a helper invited less than ten
    /// seconds ago keeps the invite cooldown.
    /// </summary>
    public void RefreshHelperList()
    {
        // Old rows go first, or every tab switch would stack a second set.
        foreach (GameObject row in m_rows)
        {
            Destroy(row);
        }
        m_rows.Clear();

        // Any type other than GuildMember shows the friend list.
        List<LJFriendInfo> list = m_eInviteType == EnumTeamRaidInviteType.GuildMember ? onlineGuildMemberList : onlineFriendList;
        if (list == null)
        {
            return;
        }
        foreach (LJFriendInfo info in list)
        {
            if (info.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                continue;
            }
            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("TeamRaidInviteMemberElt"));
            go.transform.SetParent(m_trContent);
            UtilSys.JUtil.InitTransform(go.transform);
            TeamRaidInviteMemberElt elt = go.GetComponent<TeamRaidInviteMemberElt>();
            elt.SetHelperInfo(info);
            elt.SetInvitedDate(Info.GetTeamRaidHelperInvited((int)info.AccountId));
            m_rows.Add(go);
        }
    }
}
