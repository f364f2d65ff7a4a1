using UnityEngine;

public class PageUnitInfo : PageMgr
{
    public static PageUnitInfo obj = null;
}
