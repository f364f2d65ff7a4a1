using UnityEngine;

public class PageTeamRaidInviteList : PageMgr
{
    public static PageTeamRaidInviteList obj = null;
}
