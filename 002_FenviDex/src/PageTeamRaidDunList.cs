using UnityEngine;

public class PageTeamRaidDunList : PageMgr
{
    public static PageTeamRaidDunList obj = null;
}
