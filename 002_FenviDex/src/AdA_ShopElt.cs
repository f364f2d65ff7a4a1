/*
 * Shows one shop item with its price, sold-out overlay and sale badge, and opens the buy popup
 * when its head slot is clicked. Awake saves each child graphic's starting colour, and SoldOut
 * uses those saved colours to undo the grey it applies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JClass;
using FastBuf;

public class AdA_ShopElt : MonoBehaviour
{
    /// <summary>
    /// Holds the starting colour of each child graphic, filled once in Awake and read by SoldOut to
    /// restore items that are no longer sold out.
    /// </summary>
    Dictionary<MaskableGraphic, Color> dicColor = new Dictionary<MaskableGraphic, Color>();

    private DynamicSlot             m_slotHead = null;

    private MoneyInfo               moneyInfo = null;

    private GameObject              objSoldOut = null;
    private GameObject              objSale = null;

    private byte                    index = 0;
    private JShopInfo               shopInfo = null;

    public void BuyItem()
    {
        // When CheckMoneyMaxAmount returns true for the product, no buy popup opens.
        if (Info.CheckMoneyMaxAmount((EMoneyType)(int)(shopInfo.m_byProductType), (int)(shopInfo.m_sProductID), shopInfo.m_nProductCount))
            return;

        PageShopItemBuy page = (PageShopItemBuy)PageMgr.Add("PopupShopItemBuy");
        page.Set((int)index, shopInfo);
    }

    public void SetInfo(byte idx, JShopInfo info)
    {
        index = idx;
        shopInfo = info;

        m_slotHead.Init();
        m_slotHead.SetShopInfo(shopInfo, false);

        m_slotHead.GetComponent<Button>().onClick.AddListener(() => { BuyItem(); });

        moneyInfo.Set((EMoneyType)(int)shopInfo.m_byReqType, shopInfo.m_nReqValue, -1, -1, -1, false);

        objSoldOut.SetActive(info.m_bIsBuy);
        SoldOut(info.m_bIsBuy);

        objSale.SetActive(false);

        // The sale badge shows only in the AdA shop, for resource products and for items whose
        // ConsumeItem_config type is revive.
        if (info.m_byShopType == (byte)JDict.EShopType.eShop_AdA)
        {
            if (info.m_byProductType == (byte)EShopProductType.T_RESOURCE)
                objSale.SetActive(true);
            else if (info.m_byProductType == (byte)EShopProductType.T_ITEM)
            {
                ConsumeItem_config cic = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sProductID);
                if (cic.Type == (int)EItemType.eItem_Revive)
                    objSale.SetActive(true);
            }
        }
    }

    public void SoldOut(bool bSold = true)
    {
        // Writes the state back onto the stored JShopInfo object as well.
        shopInfo.m_bIsBuy = bSold;
        objSoldOut.SetActive(bSold);
        m_slotHead.ShowNeedItemAlarmIcon(!bSold);
        MaskableGraphic[] mgs = GetComponentsInChildren<MaskableGraphic>();

        for (int i = 0; i < mgs.Length; ++i)
        {
            // Only the overlay itself and its direct children keep their colours.
            if (mgs[i].gameObject == objSoldOut ||
                mgs[i].transform.parent.gameObject == objSoldOut)
                continue;

            // Graphics that were not present in Awake have no saved colour and come back white.
            mgs[i].color = bSold ? Color.grey : (dicColor.ContainsKey(mgs[i]) ? dicColor[mgs[i]] : Color.white);
        }
    }

    protected void Awake()
    {
        m_slotHead = transform.FindChild("Head").GetComponent<DynamicSlot>();

        moneyInfo = transform.FindChild("AdAPoint").GetComponent<MoneyInfo>();

        objSoldOut = transform.FindChild("SoldOut").gameObject;
        objSale = transform.FindChild("Sale").gameObject;

        dicColor.Clear();
        MaskableGraphic[] mgs = GetComponentsInChildren<MaskableGraphic>();

        foreach (MaskableGraphic mg in mgs)
            dicColor.Add(mg, mg.color);

    }
}
