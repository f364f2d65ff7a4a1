using UnityEngine;
using UnityEngine.UI;
using JClass;

/// <summary>
/// The auction deal popup. Opened from a bag item it puts the item up for sale: the player types
/// the unit price and the count, and Confirm sends the consignment. Opened from a market listing
/// (SetConsignSaleInfo) it buys: the count is asked and Confirm sends the purchase. Prices are in
/// dragon coin (the auction page's balance); the reply's handler closes the popup.
/// </summary>
public class PageAuctionDeal : PageTiny
{
    private bool isBuy = false;
    private short goodsType = 0;
    private long itemId = 0;
    private int configId = 0;
    private int maxCount = 1;
    private LJConsignSaleItemInfo saleInfo = null;

    private InputField inputPrice;
    private InputField inputCount;
    private Text txtMax;
    private Button btnConfirm;

    protected override void Awake()
    {
        base.Awake();
        inputPrice = Any.CHILD<InputField>(transform, "Board/input_price");
        inputCount = Any.CHILD<InputField>(transform, "Board/input_count");
        txtMax = Any.CHILD<Text>(transform, "Board/txt_max");
        btnConfirm = Any.CHILD<Button>(transform, "Board/btn_confirm");
        if (btnConfirm != null)
        {
            btnConfirm.onClick.AddListener(OnClickConfirm);
        }
    }

    /// <summary>
    /// A consumable of the bag (bConsume) or another stackable item put up for sale.
    /// </summary>
    public void SetConsumeInfo(JConsumeItemInfo info, bool bConsume)
    {
        SetWarrantInfo(info, bConsume, bConsume ? EMoneyType.eConsumeItem : EMoneyType.eItem);
    }

    public void SetWarrantInfo(JConsumeItemInfo info, bool bConsume = false, EMoneyType type = EMoneyType.eItem)
    {
        _setSale((short)(bConsume ? EMoneyType.eConsumeItem : type), info.m_nConsumeItemUID, info.m_sConsumeItemID, info.m_nConsumeItemCnt);
    }

    public void SetWeaponInfo(PersonalEquip weaponInfo)
    {
        _setSale((short)EMoneyType.ePersonEquip, weaponInfo.Id, weaponInfo.EquipID, 1);
    }

    public void SetGemInfo(UnitEquipItem gemInfo)
    {
        _setSale((short)EMoneyType.eGemstone, gemInfo.UnioId, gemInfo.ConfigId, 1);
    }

    /// <summary>
    /// A market listing to buy from. nType and isEquipMat tell the list row kind; only the listing
    /// itself decides what is bought.
    /// </summary>
    public void SetConsignSaleInfo(LJConsignSaleItemInfo info, int nType, bool isEquipMat)
    {
        isBuy = true;
        saleInfo = info;
        goodsType = info.GoodsType;
        itemId = info.GoodsId;
        configId = info.ConfigId;
        maxCount = Mathf.Max(1, info.GoodsNum);
        if (inputPrice != null)
        {
            inputPrice.text = info.MoneyNum.ToString();
            inputPrice.interactable = false;
        }
        _showCount();
    }

    private void _setSale(short type, long uid, int id, int count)
    {
        isBuy = false;
        saleInfo = null;
        goodsType = type;
        itemId = uid;
        configId = id;
        maxCount = Mathf.Max(1, count);
        if (inputPrice != null)
        {
            inputPrice.text = string.Empty;
            inputPrice.interactable = true;
        }
        _showCount();
    }

    private void _showCount()
    {
        if (inputCount != null) inputCount.text = "1";
        if (txtMax != null) txtMax.text = maxCount.ToString();
    }

    /// <summary>
    /// The count is kept between 1 and what is owned (or listed); a sale needs a positive price.
    /// </summary>
    void OnClickConfirm()
    {
        int count = 1;
        if (inputCount != null && !int.TryParse(inputCount.text, out count)) count = 1;
        count = Mathf.Clamp(count, 1, maxCount);
        if (isBuy)
        {
            FenviDex.JNetClient.Obj.RequestCancelMarketBuyItem(saleInfo.GoodsId, count);
        }
        else
        {
            int price = 0;
            if (inputPrice == null || !int.TryParse(inputPrice.text, out price) || price <= 0)
            {
                return;
            }
            FenviDex.JNetClient.Obj.RequestConsignSale(goodsType, itemId, configId, (byte)EMoneyType.eDragonCoin, price, count);
        }
    }
}
