/*
 * Shows a small purchase dialog for a single item, either a shop entry (JShopInfo) or a guild
 * welfare good (LJGuildGoodsInfo), and sends the matching buy request. Awake binds the child
 * widgets, then one of the two Set overloads fills in the name, description, owned count and cost.
 * BuyItem and CheckChanged test shopInfo first, so the overload that was called decides which
 * branch they take. AmountChange and SetMax move nAmount, and CheckChanged redraws the cost only
 * when the amount differs from the last one drawn. After a request is sent the dialog removes
 * itself from the page stack.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JClass;

public class PageShopItemBuy : PageTiny
{
    MoneyInfo moneyInfo;
    int nAmount = 1;
    int nMaxAmount = 1;
    /// <summary>
    /// Starts at -1 so that the first CheckChanged call always redraws, since nAmount starts at 1.
    /// </summary>
    int nPreAmount = -1;

    JShopInfo shopInfo;
    LJGuildGoodsInfo m_welfareInfo;//商品信息
    DynamicSlot slotItem;
    Text textAmount;
    Text textItemDesc;
    Text textItemName;
    CommonFrameMini m_commonFrameMini;

    GameObject go_sellCount;
    Text textSellCount;

    public void BuyItem()
    {
        if(shopInfo != null)
        {
            // A limited item whose buyCount has reached limitNum gets nMaxAmount 0, so every
            // amount fails here and the purchase is dropped without a message.
            if (nAmount > nMaxAmount || nAmount < 1)
                return; //购买数量大于允许的最大值

            // CheckMoney returns true when the balance is short and has already posted its own
            // message, so true means stop here.
            if (CheckMoney())
                return;
            // When this check fails, the shop page (if open) shows its can't-purchase prompt for
            // the price currency; otherwise a generic not-enough-money message is posted.
            if (!Info.CheckCanBuy(shopInfo))
            {

                if(PageShop.obj)
                {
                    PageShop.obj.ShowCantPurchase((EMoneyType)shopInfo.m_byReqType);
                }
                else
                {
                    PageMgr.AddSystemMessage(STR.Get("eFRET_MONEY_NOT_ENOUGH"));
                }

                return;
            }

            FenviDex.JNetClient.Obj.ShopBuy_REQ(shopInfo.m_byShopType,index,nAmount);
            PageMgr.RemoveTop();
        }
        else if(m_welfareInfo != null)
        {
            // The welfare branch skips the range and CheckMoney checks, and its request carries
            // only the goods id, with no amount.
            if (!Info.CheckCanBuy(m_welfareInfo))
            {
                if(PageShop.obj)
                {
                    PageShop.obj.ShowCantPurchase(EMoneyType.eGuildDonatePoint);
                }
                else
                {
                    PageMgr.AddSystemMessage(STR.Get("eFRET_MONEY_NOT_ENOUGH"));
                }

                return;
            }

            FenviDex.JNetClient.Obj.GuildBuyWelfareGift_C2S(m_welfareInfo.GoodsId);
            PageMgr.RemoveTop();           
        }
    }

    bool CheckMoney()
    {
        bool bResult = false;
        int nHave = Info.jAccountInfo.GetMoneyVal((EMoneyType)shopInfo.m_byReqType);
        // The unit price is m_nReqValue plus m_priceFloat, multiplied by the amount; for example
        // 100 + 20 at amount 3 needs 360.
        int nNeed = (shopInfo.m_nReqValue + shopInfo.m_priceFloat) * nAmount;

        if (nHave < nNeed)
        {
            PageMgr.AddSystemMessage(STR.Get("UI0550",MoneyInfo.GetTypeName((EMoneyType)shopInfo.m_byReqType)));
            return true;
        }

        return bResult;
    }


    int index;

    GuildGift_config giftConfig;
    public void Set(int idx, JShopInfo info)
    {
        index = idx;
        shopInfo = info;

        // 道具属性
        slotItem.SetShopInfo(info);
        slotItem.SetBtnEnable(false);
        // 名字
        textItemName.text = slotItem.GetItemName() + " <color=#f0df81>(" + STR.Get("UI0487",info.m_nProductCount.ToString()) + ")</color>" ;
        // 描述
        textItemDesc.text = slotItem.GetItemDesc(false, false);
        // 当前数量
        textAmount.text = STR.Get("UI0035",Info.jAccountInfo.GetAmount((EMoneyType)info.m_byProductType, info.m_sProductID).ToString());

        // 购买花费
        moneyInfo.Set((EMoneyType)(int)info.m_byReqType, info.m_nReqValue + info.m_priceFloat);

        // Limited items allow only the remaining purchases, so limitNum 5 with buyCount 2 gives a
        // maximum of 3; unlimited items are capped at 10.
        if(info.m_limitType != 0)
        {
            int nSub = info.m_limitNum - info.m_buyCount;
            nMaxAmount = nSub;
        }
        else
        {
            nMaxAmount = 10;
        }
        go_sellCount.gameObject.SetActive(true);
        // Draws the cost for the current nAmount, which replaces the single-unit cost set just
        // above.
        CheckChanged();
    }

    public void Set(int idx, LJGuildGoodsInfo info)
    {
        index = idx;
        m_welfareInfo = info;

        // giftConfig is kept so that CheckChanged can price the welfare good later; if no config
        // is found, the texts and cost are left unfilled.
        GuildGift_config config = ConfigMgr.getInstance().getByEntry<GuildGift_config>(m_welfareInfo.GoodsId);
        giftConfig = config;
        if(null != config)
        {
            //奖品
            var cfgList = ConfigMgrHelper.GetRewardFromString(config.Count);
            if(null != cfgList && cfgList.Count > 0)
            {
                // Only the first reward parsed from config.Count is shown.
                var cfg = cfgList[0];
                slotItem.SetGuildWelfareInfo(cfg.m_sRewardID, cfg.m_nRewardValue);
                slotItem.SetBtnEnable(false);
                //名称
                string strname = slotItem.GetItemName() + " <color=#f0df81>(" + STR.Get("UI0487", cfg.m_nRewardValue.ToString()) + ")</color>";
                textItemName.text = strname;
                //描述
                textItemDesc.text = slotItem.GetItemDesc(false, false);
                //当前数量
                textAmount.text = STR.Get("UI0035",Info.jAccountInfo.GetAmount((EMoneyType)cfg.m_byRewardType, cfg.m_sRewardID).ToString());
                //消耗
                moneyInfo.Set(EMoneyType.eGuildDonatePoint, config.Value);
            }
        }
        // The count selector is hidden for welfare goods, so nMaxAmount stays at its initial 1.
        go_sellCount.gameObject.SetActive(false);

    }

    protected override void Awake()
    {
        base.Awake(); 
        base.ShowConmonFrame(false);
        Smart.BeginSearch(this);

        m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_board/obj_common_frame_mini");
        slotItem = Smart.CHILD<DynamicSlot>("obj_board/ItemInfo/DynamicSlot");
        textItemName = Smart.CHILD<Text>("obj_board/ItemInfo/Name");
        textAmount = Smart.CHILD<Text>("obj_board/ItemInfo/Amount");

        textItemDesc = Smart.CHILD<Text>("obj_board/ItemDesc/Text");

        moneyInfo = Smart.CHILD<MoneyInfo>("obj_board/MoneyInfo");

        textSellCount = Smart.CHILD<Text>("obj_board/SellCount/Board/Amount");
        go_sellCount = Smart.CHILD("obj_board/SellCount").gameObject;

        m_commonFrameMini.SetFrameTitle(STR.Get("UI0178"), this);
    }



    /// <summary>
    /// The amount is clamped to at least 1, and to nMaxAmount only when that is nonzero; for
    /// example, at max 3, pressing plus from 3 gives 4, which is clamped back to 3, and
    /// CheckChanged then sees no change.
    /// </summary>
    public void AmountChange(bool bPlus)
    {
        nAmount += bPlus ? 1 : -1;
        nAmount =  nAmount < 1 ? 1 : nAmount;
        nAmount = nAmount > nMaxAmount && nMaxAmount != 0 ? nMaxAmount : nAmount;

        CheckChanged();
    }
    void CheckChanged()
    {
        if (nPreAmount == nAmount)
            return;

        nPreAmount = nAmount;

        if(shopInfo != null)
        {
            moneyInfo.Set((EMoneyType)(int)shopInfo.m_byReqType, (shopInfo.m_nReqValue + shopInfo.m_priceFloat) * nAmount);
            // Label reads "amount / max", with the max shown in grey.
            textSellCount.text = nAmount.ToString() + " / <color='#aaaaaa'>" + nMaxAmount.ToString() +"</color>";
        }
        else
        {
            // This branch multiplies giftConfig.Value per unit and leaves the count label
            // untouched.
            moneyInfo.Set(EMoneyType.eGuildDonatePoint, giftConfig.Value * nAmount);
        }


    }

    /// <summary>
    /// Jumps straight to nMaxAmount without the lower clamp used by AmountChange.
    /// </summary>
    public void SetMax()
    {
        nAmount = nMaxAmount;

        CheckChanged();
    }


    /// <summary>
    /// Forwards the per-frame tick to the open shop page while this dialog is on top.
    /// </summary>
    public void Update()
    {
        if (PageShop.obj != null)
        {
            PageShop.obj.Update();
        }
    }
}
