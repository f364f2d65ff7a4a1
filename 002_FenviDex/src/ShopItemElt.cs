/*
 * Displays one shop entry, either a regular item given through SetInfo or a guild welfare good
 * given through SetGuildWelfareInfo, and opens the PopupShopItemBuy page from BuyItem. Awake
 * caches the children and records each child graphic's starting color in dicColor, so SoldOut can
 * grey the entry and restore it later. Purchase limits come from shopInfo's m_limitType,
 * m_limitNum and m_buyCount: SetInfo and UpdateBuyCount show the remaining count and disable
 * buying at zero. BuyItem uses shopInfo when it is set and the welfare info otherwise, and both
 * paths stop if Info.CheckMoneyMaxAmount returns true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class ShopItemElt : MonoBehaviour
{
    private void Awake()
    {
        buyButton = gameObject.GetComponent<UnityEngine.UI.Button>();

        Smart.BeginSearch(this);

        slot = Smart.CHILD<DynamicSlot>("slot_icon");
        itemName = Smart.CHILD<Text>("txt_name");
        moneyInfo = Smart.CHILD<MoneyInfo>("obj_money_info");
        objSoldOut = Smart.CHILD("obj_soldout").gameObject;
        objSale = Smart.CHILD("obj_sale").gameObject;

        m_trLeftNum = Smart.CHILD<Image>("img_LeftNum").gameObject.transform;
        m_txtLeftNum = Smart.CHILD<Text>("img_LeftNum/txt_LeftNum");

        m_imgUpDown = Smart.CHILD<Image>("obj_money_info/img_UpDown");
        m_selector = m_imgUpDown.GetComponent<UUISpriteSelector>();
        m_txtUpDownMoney = Smart.CHILD<Text>("obj_money_info/txt_UpDownMoney");

        // The snapshot is taken before anything greys the entry; graphics not in it are restored
        // to white by SoldOut.
        MaskableGraphic[] children = GetComponentsInChildren<MaskableGraphic>();
        for (int ii = 0; ii < children.Length; ++ii)
        {
            dicColor.Add(children[ii], children[ii].color);
        }

        objSale.SetActive(false);
    }   
    
    public void BuyItem()
    {
        if (shopInfo != null)
        {
            // Product type, ID and count are checked first, and a true result aborts before the
            // popup opens.
            if (Info.CheckMoneyMaxAmount((JClass.EMoneyType)shopInfo.m_byProductType, (int)shopInfo.m_sProductID, shopInfo.m_nProductCount))
            {
                return;
            }

            PageShopItemBuy shopItemBuy = (PageShopItemBuy)PageMgr.Add("PopupShopItemBuy");
            shopItemBuy.Set(index, shopInfo);
        }
        else if (m_welfareInfo != null) 
        {
            // 购买福利
            FastBuf.GuildGift_config config =
                ConfigMgr.getInstance().getByEntry<FastBuf.GuildGift_config>(m_welfareInfo.GoodsId);

            if (config != null)
            {
                List<JClass.JRewardInfo> listInfo =
                        ConfigMgrHelper.GetRewardFromString(config.Count);

                // config.Count is parsed as a reward list, and only its first reward is checked as
                // a consume item.
                if (listInfo != null && listInfo.Count > 0)
                {
                    JClass.JRewardInfo rewardInfo = listInfo[0];

                    if (Info.CheckMoneyMaxAmount(JClass.EMoneyType.eConsumeItem, rewardInfo.m_sRewardID, rewardInfo.m_nRewardValue))
                    {
                        return;
                    }

                    PageShopItemBuy shopItemBuy = (PageShopItemBuy)PageMgr.Add("PopupShopItemBuy");
                    shopItemBuy.Set(index, m_welfareInfo);
                }
            }
        }
    }

    // 公会福利
    public void SetGuildWelfareInfo(LJGuildGoodsInfo welfareInfo)
    {
        // Assigned before the null check, so passing null clears the stored good while still
        // resetting the slot.
        m_welfareInfo = welfareInfo;

        slot.Init();
        slot.SetBtnEnable(false);

        if (welfareInfo == null)
        {
            return;
        }

        // For welfare entries index is the goods ID, and for shop items it is the caller's index;
        // BuyItem passes it to the popup either way.
        index = welfareInfo.GoodsId;

        FastBuf.GuildGift_config config = 
            ConfigMgr.getInstance().getByEntry<FastBuf.GuildGift_config>(welfareInfo.GoodsId);

        if (config != null)
        {
            List<JClass.JRewardInfo> listInfo =
                    ConfigMgrHelper.GetRewardFromString(config.Count);

            if (listInfo != null && listInfo.Count > 0)
            {
                JClass.JRewardInfo rewardInfo = listInfo[0];

                slot.SetGuildWelfareInfo(rewardInfo.m_sRewardID, rewardInfo.m_nRewardValue, false);
                // The price is config.Value in guild donate points, and the same number fills the
                // up/down text whose icon is hidden below.
                moneyInfo.Set(JClass.EMoneyType.eGuildDonatePoint, config.Value);
                m_txtUpDownMoney.text = config.Value.ToString();

                itemName.text = slot.GetItemName();
            }
        }

        objSoldOut.SetActive(false);
        objSale.SetActive(false);

        m_imgUpDown.gameObject.SetActive(false);
        m_trLeftNum.gameObject.SetActive(false);
    }

    public void SetInfo(int idx, JClass.JShopInfo info)
    {
        index = idx;
        shopInfo = info;

        slot.Init();
        slot.SetShopInfo(shopInfo, false);
        slot.SetBtnEnable(false);

        itemName.text = slot.GetItemName();
        // The shown price is the base plus the float, for example 100 with -20 shows 80.
        moneyInfo.Set((JClass.EMoneyType)shopInfo.m_byReqType, shopInfo.m_nReqValue+info.m_priceFloat);

        objSoldOut.SetActive(info.m_bIsBuy);
        objSale.SetActive(false);

        // Remaining is the limit minus the bought count; limit 5 with 5 bought gives 0, which
        // disables buying and shows sold out. Limit type 0 hides the counter and never disables.
        int nRemainNum = info.m_limitNum - info.m_buyCount;

        m_trLeftNum.gameObject.SetActive(!(info.m_limitType == 0));
        if (shopInfo.m_limitType != 0 && nRemainNum <= 0)
        {
            buyButton.enabled = false;
            objSoldOut.SetActive(true);
        }

        // Types 1 and 2 share a format string with different label keys, and any other nonzero
        // type leaves the text unchanged.
        if (shopInfo.m_limitType == 1)
        {
            m_txtLeftNum.text = STR.Get("UI24262", STR.Get("UI24245"), nRemainNum.ToString());
        }
        else if (shopInfo.m_limitType == 2)
        {
            m_txtLeftNum.text = STR.Get("UI24262", STR.Get("UI24244"), nRemainNum.ToString());

        }

        m_imgUpDown.gameObject.SetActive(false);
        // A positive float selects sprite 0, a negative one selects 1, and zero hides the marker;
        // the text always gets the raw float.
        if (info.m_priceFloat > 0)
        {
            m_imgUpDown.gameObject.SetActive(true);
            m_selector.SetIndex(0);
        }
        else if (info.m_priceFloat < 0)
        {
            m_imgUpDown.gameObject.SetActive(true);
            m_selector.SetIndex(1);
        }
        m_txtUpDownMoney.text = info.m_priceFloat.ToString();

        //상점 특가 적용
        if (info.m_byShopType == (UInt32)JClass.ShopType.Special)
        {
            if (info.m_byProductType == (UInt32)JClass.EMoneyType.eCash)
            {
                objSale.SetActive(true);
            }
            else if ( info.m_byProductType == (UInt32)JClass.EMoneyType.eConsumeItem)
            { 
                 FastBuf.ConsumeItem_config itemCfg = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(info.m_sProductID);
                
                if ( itemCfg.Type == (UInt32)JClass.ItemInventoryType.Inventory)
                {       
                    objSale.SetActive(true);
                }
            }            
        }
    }

    public void SoldOut(bool bSold = true)
    {
        // Writes into the shopInfo object passed to SetInfo, so it must follow SetInfo.
        shopInfo.m_bIsBuy = bSold;

        objSoldOut.SetActive(bSold);
        slot.ShowNeedItemAlarmIcon(!bSold);

        MaskableGraphic[] children = GetComponentsInChildren<MaskableGraphic>();

        for (int ii = 0; ii < children.Length; ++ii)
        {
            // The sold-out overlay and its direct children keep their colors; deeper descendants
            // are recolored.
            if (children[ii].gameObject == objSoldOut || children[ii].transform.parent.gameObject == objSoldOut)
                continue;

            // Greys everything when sold, and otherwise restores the Awake color, or white if the
            // graphic was not recorded.
            children[ii].color = bSold ? Color.grey : dicColor.ContainsKey(children[ii]) ? dicColor[children[ii]] : Color.white;
        }

        buyButton.enabled = !bSold;
        buyButton.GetComponent<ButtonEffect>().enabled = !bSold;
    }

    //Update BuyCount
    public void UpdateBuyCount(int iBuyCount)
    {
        // Only limited items track purchases; this can disable buying but never re-enables it.
        if (shopInfo.m_limitType != 0)
        {
            shopInfo.m_buyCount = iBuyCount;

            int nRemainNum = shopInfo.m_limitNum - iBuyCount;

            if (nRemainNum <= 0)
            {
                buyButton.enabled = false;
                objSoldOut.SetActive(true);
            }

            if (shopInfo.m_limitType == 1)
            {
                m_txtLeftNum.text = STR.Get("UI24262", STR.Get("UI24245"), nRemainNum.ToString());
            }
            else if (shopInfo.m_limitType == 2)
            {
                m_txtLeftNum.text = STR.Get("UI24262", STR.Get("UI24244"), nRemainNum.ToString());

            }

        }
    }

    private int index = 0;
    private JClass.JShopInfo shopInfo = null;

    private UnityEngine.UI.Button buyButton;
    private DynamicSlot slot;
    private Text itemName;
    private MoneyInfo moneyInfo;
    private GameObject objSoldOut;
    private GameObject objSale;

    //公会福利
    private LJGuildGoodsInfo m_welfareInfo = null;


    Transform m_trLeftNum;
    Text m_txtLeftNum;

    Image m_imgUpDown;
    Text m_txtUpDownMoney;
    UUISpriteSelector m_selector;

    private Dictionary<MaskableGraphic,Color> dicColor = new Dictionary<MaskableGraphic,Color>();

}
