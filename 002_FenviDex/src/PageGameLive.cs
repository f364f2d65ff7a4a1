using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game live popup. Only one is open at a time: obj points at the open one, so the opener
/// does not add a second. Its close button removes it.
/// </summary>
public class PageGameLive : Page
{
    public static PageGameLive obj = null;

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        Button btnClose = Any.CHILD<Button>(transform, "Board/btn_close");
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(() => PageMgr.RemoveTop(this));
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
