using UnityEngine;

public class PageTeamRaidFightCount : PageMgr
{
    public static PageTeamRaidFightCount obj = null;
}
