/*
 * Lets the player choose how many of one owned entry to sell, then sends the sale request.
 * SetItemID binds the entry and takes its unit price and owned count, which becomes the maximum.
 * AmountChange and SetMax change the chosen amount, and _check_changed redraws the total and the
 * count only when the amount has actually changed. OnSell sends the amount after checking that it
 * lies between 1 and the maximum.
 */
using JClass;
using FenviDex;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class PageItemSell : PageTiny
{
    public static PageItemSell obj;

    private int nAmount = 1;

    private int nMaxAmount = 1;

    /// <summary>
    /// Last amount drawn; the value -1 makes sure the first _check_changed call draws.
    /// </summary>
    private int nPreAmount = -1;

    private int nSellPrice = 1;

    private short sItemID = -1;

    private byte byItemType;

    private JClass.EMoneyType eType;

    private DynamicSlot slot;

    private Text textItemAmount;

    private Text textItemName;

    private TextFit textResultGold;

    private Text textSellCount;

    public void AmountChange(bool bPlus)
    {
        // Steps by one and clamps to the range 1 to nMaxAmount: with a maximum of 5, pressing plus
        // at 5 gives 6, which is clamped back to 5. The upper clamp runs last, so with nothing
        // owned the amount becomes 0 and OnSell refuses it.
        this.nAmount += (!bPlus ? -1 : 1);
        this.nAmount = (this.nAmount >= 1 ? this.nAmount : 1);
        this.nAmount = (this.nAmount <= this.nMaxAmount ? this.nAmount : this.nMaxAmount);
        this._check_changed();
    }

    private void _check_changed()
    {
        if (this.nPreAmount == this.nAmount)
        {
            return;
        }
        this.nPreAmount = this.nAmount;
        TextFit single = this.textResultGold;
        // The total shown is amount times unit price, for example 3 * 120 = 360.
        int totalGold = this.nAmount * this.nSellPrice;
        single.SetText(totalGold.ToString());
        Text text = this.textSellCount;
        int sellAmount = this.nAmount;
        // The count reads as amount / maximum, with the maximum greyed by a rich-text colour tag.
        text.text = string.Concat(sellAmount.ToString(), " / <color='#aaaaaa'>", this.nMaxAmount.ToString(), "</color>");
    }

    protected override void Awake()
    {
        base.Awake();
        base.ShowConmonFrame(false);
        Smart.BeginSearch(this);
        Smart.IN("Board");
        this.textItemName = Smart.CHILD<Text>("ItemInfo/Name");
        this.textItemAmount = Smart.CHILD<Text>("ItemInfo/Amount");
        this.textSellCount = Smart.CHILD<Text>("PerGoldInfo/SellCount/Board/Amount");
        this.textResultGold = Smart.CHILD<TextFit>("PerGoldInfo/ResultGoldInfo/TotalPrice");
        this.slot = Smart.CHILD<DynamicSlot>("ItemInfo/DynamicSlot");
        Smart.OUT();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (PageItemSell.obj == this)
        {
            PageItemSell.obj = null;
        }
    }

    public void OnSell()
    {
        if (this.nAmount > this.nMaxAmount || this.nAmount < 1)
        {
            return;
        }
        JNetClient client = JNetClient.Obj;
        short sellItemID = this.sItemID;
        byte byType = (byte)this.eType;
        client.ItemSell_REQ(sellItemID, byType, this.nAmount);
    }

    private void OnEnable()
    {
        PageItemSell.obj = this;
    }

    /// <summary>
    /// Clears the chosen amount and the cached price, then binds the same entry again so the counts
    /// are re-read; setting nPreAmount back to -1 forces a redraw.
    /// </summary>
    private void RefreshItemInfo()
    {
        this.nSellPrice = 1;
        this.nPreAmount = -1;
        this.nAmount = 1;
        this.nMaxAmount = 1;
        this.SetItemID(this.byItemType, this.sItemID);
    }

    public void SetItemID(byte byType, short _sItemID)
    {
        this.eType = (JClass.EMoneyType)byType;
        this.sItemID = _sItemID;
        this.byItemType = byType;
        switch (this.eType)
        {
            case JClass.EMoneyType.eConsumeItem:
                {
                    this.slot.SetConsumeItemID(this.sItemID, 0, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                    break;
                }
            case JClass.EMoneyType.eItem:
            case JClass.EMoneyType.eItemPiece:
                {
                    // Items and item pieces share one slot setup; only type code 4 switches the
                    // slot to its piece view.
                    this.slot.showPiece = byType == 4;
                    this.slot.SetItemID(this.sItemID, 0);
                    break;
                }
            case JClass.EMoneyType.eUnitPiece:
                {
                    this.slot.showPiece = true;
                    this.slot.SetUnitID(this.sItemID, 0, 0);
                    break;
                }
        }
        this.slot.SetBtnEnable(false);
        TooltipCreator.Add(this.slot, false);
        // Price and maximum come from the shared data for the given type and ID; the chosen amount
        // is not reset here.
        this.nSellPrice = Info.Dict.GetSellPrice((JClass.EMoneyType)byType, this.sItemID);
        this.nMaxAmount = Info.jAccountInfo.GetAmount((JClass.EMoneyType)byType, this.sItemID);
        this.textItemName.text = this.slot.GetItemName();
        this.textItemAmount.text = STR.Get("UI0035", this.nMaxAmount.ToString());
        this._check_changed();
    }

    public void SetMax()
    {
        this.nAmount = this.nMaxAmount;
        this._check_changed();
    }
}
