using UnityEngine;

public class PageTeamRaidRoomInfo : PageMgr
{
    public static PageTeamRaidRoomInfo obj = null;
}
