using System;
using System.Collections.Generic;
using JClass;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Team raid room: room name and dungeon, and one member row per seat. RoomInfo is static so the
/// member rows, the invite list and the boss client can read the room the player is in.
/// </summary>
public class PageTeamRaidRoomInfo : PageMgr
{
    public static PageTeamRaidRoomInfo obj = null;
    public static GroupWarRoomInfo RoomInfo = null;

    private const int MEMBER_COUNT = 3;
    private TeamRaidRoomMemberElt[] m_members = new TeamRaidRoomMemberElt[MEMBER_COUNT];
    private Text m_txtRoomName;
    private Button m_btnInvite;

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        for (int i = 0; i < MEMBER_COUNT; ++i)
        {
            m_members[i] = Any.CHILD<TeamRaidRoomMemberElt>(transform, "Members/Member" + (i + 1));
        }
        m_txtRoomName = Any.CHILD<Text>(transform, "RoomName");
        m_btnInvite = Any.CHILD<Button>(transform, "BtnInvite");
        if (m_btnInvite != null)
        {
            m_btnInvite.onClick.AddListener(() => { PageMgr.Add("TeamRaidInviteList"); });
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
            RoomInfo = null;
        }
    }

    public void SetRoomInfo(GroupWarRoomInfo info)
    {
        RoomInfo = info;
        if (info == null)
        {
            return;
        }
        PageTeamRaid.RoomUID = Convert.ToInt32(info.roomUID);
        if (m_txtRoomName != null)
        {
            m_txtRoomName.text = info.roomName;
        }
        RefreshMembers(Info.teamRaidUsers);
    }

    /// <summary>
    /// Fills the seats in list order; the room master's row shows the owner mark, seats past the
    /// list are shown empty.
    /// </summary>
    public void RefreshMembers(List<JBossUserInfo> users)
    {
        for (int i = 0; i < MEMBER_COUNT; ++i)
        {
            if (m_members[i] == null)
            {
                continue;
            }
            JBossUserInfo user = (users != null && i < users.Count) ? users[i] : null;
            bool bOwner = user != null && RoomInfo != null && user.m_nAccountUID == RoomInfo.roomMasterUid;
            m_members[i].SetUserInfo(user, bOwner);
        }
    }

    public void RefreshPartyInfo()
    {
        foreach (TeamRaidRoomMemberElt member in m_members)
        {
            if (member != null)
            {
                member.RefreshPartyInfo();
            }
        }
    }

    public void RefreshWarPower()
    {
        foreach (TeamRaidRoomMemberElt member in m_members)
        {
            if (member != null)
            {
                member.RefreshWarPower();
            }
        }
    }

    /// <summary>
    /// A kicked player leaves the room page; for the others the player's seat is emptied.
    /// </summary>
    public void UpdateRoomKickUser(long accountId)
    {
        if (accountId == Info.jAccountInfo.m_nAccountUID)
        {
            Info.teamRaidUsers.Clear();
            PageMgr.RemoveTop(this);
            return;
        }
        UserLeave(accountId);
    }

    public void UserLeave(long accountId)
    {
        Info.teamRaidUsers.RemoveAll(u => u.m_nAccountUID == accountId);
        RefreshMembers(Info.teamRaidUsers);
    }
}
