using UnityEngine;

public class PageTeamRaid : PageMgr
{
    public static PageTeamRaid obj = null;
}
