/*
 * Runs the popup for one gem socket. EquipGemWrapper.OnClickGem sets GemID, LocationIndex and
 * FuncType before PageMgr.Add opens it, and obj lets list rows call back into it. Start binds
 * EquipingGem inside "Back/Gem" and then calls Refresh. Refresh destroys the old rows, builds a
 * list of gems, sorts it, and creates one GemNeedWrapper row per entry, stacked vertically inside
 * the scroll content. ChangeEquipGem passes the socket details to PageGemBag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using JClass;
using FastBuf;
using Proto;

public class PageGemUpgrade : PageTiny
{
    public static PageGemUpgrade obj;
    public static int FuncIndex;
    public static short FuncType = -1;
    /// <summary>
    /// -1 means the socket is empty, so Refresh lists no equipped gem.
    /// </summary>
    public static int GemID = -1;
    public static int LocationIndex;
    EquipGemWrapper EquipingGem = new EquipGemWrapper();
    GemNeedWrapper CurSelectedUpg;
    List<GemNeedWrapper> GemUpgradeOptions = new List<GemNeedWrapper>();

    public PageGemUpgrade()
    {
        
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        obj = this;
    }

    protected override void Start()
    {
        base.Start();
        Smart.BeginSearch(this);
        Smart.IN("Back/Gem");
        EquipingGem.Init();
        Smart.OUT();
        Refresh();
    }

    /// <summary>
    /// obj is cleared before base.OnDestroy runs, and only when it still points at this page.
    /// </summary>
    protected override void OnDestroy()
    {
        if (obj == this)
        {
            obj = null;
        }
        base.OnDestroy();
    }

    public void Refresh()
    {
        foreach (var i in GemUpgradeOptions)
        {
            i.Release();
        }
        GemUpgradeOptions = new List<GemNeedWrapper>();

        // New rows are parented under this content rect, whose height is resized below.
        Transform Content = Any.CHILD(this.transform, "Back/UpgradeScroll/Viewport/Content");

        List<BagItemDetail> Gems = new List<BagItemDetail>();
        // The list starts empty, so it holds the equipped gem as a single entry with count 1 only
        // when GemID is positive.
        if (GemID > 0 && !ContainsGem(Gems, GemID))
        {
            BagItemDetail gemItem = new BagItemDetail();
            gemItem.ConfigId = GemID;
            gemItem.Num = 1;
            Gems.Add(gemItem);
        }
        // The equipped gem comes first, then gems are ordered from higher GemLv to lower.
        Gems.Sort(SortGems);

        float y = 2.0f;
        float delta = 0;
        for (int i = 0; i < Gems.Count; ++i)
        {

            GameObject newElt = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GemUpgradeElt"));
            int RemX = i % 4;

            RectTransform rect = (RectTransform)newElt.transform;
            rect.SetParent(Content);
            UtilSys.JUtil.InitTransform(rect);

            // Places the row's left edge 2 units from the content anchor, since
            // rect.anchoredPosition is given at the row's centre.
            float x = 2.0f + rect.rect.width / 2.0f;
            // Row i sits at y = -2 - h/2 - (2 + h)·i. For example, with h = 100, row 0 is at -52
            // and row 1 is at -154.
            rect.anchoredPosition = new Vector2(x, -2.0f - rect.rect.height / 2.0f - (2.0f + rect.rect.height) * i);

            GemNeedWrapper upg = new GemNeedWrapper();
            upg.Init(newElt.transform);
            // Only the equipped gem's row gets is_cur_equip, which shows its TakeOff button.
            upg.SetData(Gems[i].ConfigId, Gems[i], Gems[i].ConfigId == GemID);
            GemUpgradeOptions.Add(upg);
            // Tutorial tags are numbered from 1.
            upg.SetTutoTag(i+1);
            delta = 2 + rect.rect.height;
        }
        // The total height is 2 + (2 + h) × count. For example, three rows of height 100 give 308,
        // which the next line raises to the minimum of 470.
        y += delta * Gems.Count;

        (Content as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(470, y));

        // Resets the list to the top (normalized position 1.0) through a zero-delay
        // PerformAfterSeconds call rather than directly.
        PerformAfterSeconds(0,
            () =>
            {
                Any.CHILD(this.transform, "Back/UpgradeScroll").gameObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
            });
    }

    private bool ContainsGem(List<BagItemDetail> gems, int id)
    {
        foreach (var i in gems)
        {
            if (i.ConfigId == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same ID compares as 0, the equipped gem always sorts first, and otherwise the higher GemLv
    /// sorts first. Equal levels compare as 0.
    /// </summary>
    private int SortGems(BagItemDetail left, BagItemDetail right)
    {
        if (left.ConfigId == right.ConfigId)
        {
            return 0;
        }
        if (left.ConfigId == GemID)
        {
            return -1;
        }
        else if (right.ConfigId == GemID)
        {
            return 1;
        }
        
        FastBuf.Gem_config left_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(left.ConfigId);
        FastBuf.Gem_config right_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(right.ConfigId);
        if (left_cfg.GemLv > right_cfg.GemLv)
        {
            return -1;
        }
        else if (left_cfg.GemLv == right_cfg.GemLv)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Keeps a single selection: the previous row is unhighlighted before the new one is
    /// highlighted.
    /// </summary>
    public void ClickUpgradeOpt(GemNeedWrapper upg)
    {
        if (CurSelectedUpg != null)
        {
            CurSelectedUpg.Sel(false);
        }
        CurSelectedUpg = upg;
        CurSelectedUpg.Sel(true);
    }

    /// <summary>
    /// Opens the gem bag in EquipOnly mode for this socket, passing FuncType as the attribute type.
    /// </summary>
    public void ChangeEquipGem()
    {
        PageGemBag.OpenType = GemBagOpenType.EquipOnly;
        PageGemBag.LocationIndex = LocationIndex;
        PageGemBag.AttributeType = FuncType;
        PageMgr.Add("PopupGemBag");
    }

    public void UpgradeGem()
    {
    }

    public void Close()
    {
        ExcuteCommand("close_page");
    }
}
