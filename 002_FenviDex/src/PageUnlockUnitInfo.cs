using UnityEngine;

public class PageUnlockUnitInfo : PageMgr
{
    public static PageUnlockUnitInfo obj = null;
}
