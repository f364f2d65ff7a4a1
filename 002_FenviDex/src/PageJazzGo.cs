using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Where renown is earned. iType is a JClass.EnumRenownType: 1 shows the fight renown sources
/// (the arena among them), 2 the experience renown source (the multi-player boss). Each source's
/// button closes this popup and opens that mode's page.
/// </summary>
public class PageJazzGo : PageTiny
{
    public int iType = (int)JClass.EnumRenownType.RenownFigth;

    protected override void Start()
    {
        base.Start();
        Transform fight = Any.CHILD(transform, "Board/Fight");
        Transform exp = Any.CHILD(transform, "Board/Exp");
        if (fight != null) fight.gameObject.SetActive(iType == (int)JClass.EnumRenownType.RenownFigth);
        if (exp != null) exp.gameObject.SetActive(iType == (int)JClass.EnumRenownType.RenowExp);
        _bind("Board/Fight/btn_arena", "PopupArena");
        _bind("Board/Exp/btn_boss", "PopupActiveBossChallenge");
    }

    private void _bind(string path, string page)
    {
        Button btn = Any.CHILD<Button>(transform, path);
        if (btn == null)
        {
            return;
        }
        btn.onClick.AddListener(() =>
        {
            PageMgr.RemoveTop(this);
            PageMgr.Add(page);
        });
    }
}
