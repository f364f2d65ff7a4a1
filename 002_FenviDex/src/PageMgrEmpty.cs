/*
 * Registers the enabled instance in the static obj and clears it on destroy only while it still
 * points to this instance.
 */
using UnityEngine;

public class PageMgrEmpty : PageMgr
{
    public static PageMgrEmpty obj = null;

    public PageMgrEmpty()
        : base()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    void OnEnable()
    {
        obj = this;
    }
} // end of class PageMgrEmpty
