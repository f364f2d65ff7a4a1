/*
 * Shows one row of the consignment auction list in one of three modes kept in nType: a header with
 * icon and name (0), another seller's listing with a follow button (1), or the player's own
 * listing with a cancel button (2). The setters for modes 1 and 2 go through SetInfo to fill the
 * name, reward slot and price. They then start a countdown to ShowEndTime that Update ticks down
 * once a second. Clicking the row opens the deal popup only in mode 1; the button sends attention
 * or cancel requests for the stored GoodsId.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using Proto;
using FenviDex;

public class AuctionItemElt : MonoBehaviour
{

    Button focusButton;
    Image imgBtn;
    Text txtBtn;
    byte index = 0;
    Text itemName;
    MoneyInfo moneyInfo;
    DynamicSlot slot;
    Image icon;
    Transform icon_frame;
    Text txtState;
    int nCDTime = 0;
    float fTimeCheck = 0;
    float fTimeInterval = 1;
    int nType = 0;
    bool isEquipMat = false;

    /// <summary>
    /// Seconds read in Awake from AuctionShelves of the first static_var_config row; added to a
    /// negative countdown to tell whether a listing is still inside that period after ShowEndTime.
    /// </summary>
    int nRemainTime = 0;

    LJConsignSaleItemInfo saleItemInfo = new LJConsignSaleItemInfo();

    public void SetFirstInfo(string icon, string name)
    {
        nType = 0;
        itemName.text = name;
        ContainerSys.TexContainer.single.SetSprite(icon, this.icon);
    }

    public void SetMyConsignSaleItemInfo(LJConsignSaleItemInfo itemInfo)
    {
        nType = 2;
        SetInfo(itemInfo);

        // Seconds from server time to ShowEndTime, truncated, and negative once that time has
        // passed. Example: with nRemainTime 3600 and ShowEndTime 100 s ago, nCDTime is -100 and
        // the sum is 3500, so UI24109 is shown; 4000 s ago gives -400 and UI24165.
        nCDTime = (int)(itemInfo.ShowEndTime - TimeMgr.getInstance().ServerDateTime).TotalSeconds;

        if (nCDTime > 0)
        {
            txtState.text = "<color='#ffaa00'>" + Info.TimeToString_HHMMSS(nCDTime) + "</color>";
        }
        else
        {
            if (nCDTime + nRemainTime <= 0)
            {
                txtState.text = STR.Get("UI24165");
            }
            else
            {
                txtState.text = STR.Get("UI24109");
            }
        }

        txtBtn.text = STR.Get("UI24110");
        // Earlier listeners are removed first, so setting the same row again still sends one
        // request per click.
        focusButton.onClick.RemoveAllListeners();
        focusButton.onClick.AddListener(() => { CancelSale(); });
    }

    public void SetSaleItemInfo(LJConsignSaleItemInfo itemInfo)
    {
        nType = 1;
        SetInfo(itemInfo);

        nCDTime = (int)(itemInfo.ShowEndTime - TimeMgr.getInstance().ServerDateTime).TotalSeconds;

        if (nCDTime > 0)
        {
            txtState.text = "<color='#ffaa00'>" + Info.TimeToString_HHMMSS(nCDTime) + "</color>";
        }
        else
        {
            // Unlike the own-listing case, a past ShowEndTime still within nRemainTime leaves
            // txtState as it was.
            if (nCDTime + nRemainTime <= 0)
            {
                txtState.text = STR.Get("UI24165");
            }
        }

        if (saleItemInfo.IsAttention)
            txtBtn.text = STR.Get("UI24098");
        else
            txtBtn.text = STR.Get("UI24097");

        focusButton.onClick.RemoveAllListeners();
        focusButton.onClick.AddListener(() => { OnClickFocus(); });
    }

    /// <summary>
    /// GoodsType 5 is a consume item, 7 a personal equip and 8 a gem. A type 8 id with no
    /// Gem_config row is looked up as a consume item and flagged isEquipMat for the deal popup. Any
    /// other type, or a missing config, leaves the previous name or slot contents in place.
    /// </summary>
    void SetInfo(LJConsignSaleItemInfo itemInfo)
    {
        saleItemInfo = itemInfo;
        isEquipMat = false;

        icon_frame.gameObject.SetActive(false);
        slot.gameObject.SetActive(true);
        focusButton.gameObject.SetActive(true);
        moneyInfo.gameObject.SetActive(true);

        if (itemInfo.GoodsType == 5)
        {
            var config = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(itemInfo.ConfigId);
            if (config != null)
            {
                itemName.text = STR.Get(config.Name);
            }

            slot.SetConsumeItemID((short)itemInfo.ConfigId, itemInfo.GoodsNum);
        }
        else if
            (itemInfo.GoodsType == 7)
        {
            var config = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(itemInfo.ConfigId);
            if (config != null)
            {
                itemName.text = STR.Get(config.Name);
            }

            slot.SetPersonalItemID(itemInfo.ConfigId, itemInfo.GoodsNum);
        }
        else if (itemInfo.GoodsType == 8)
        {
            var config = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(itemInfo.ConfigId);
            if (config != null)
            {
                itemName.text = STR.Get(config.GemName);
                slot.SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, (short)itemInfo.ConfigId, itemInfo.GoodsNum);
            }
            else
            {
                var config2 = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(itemInfo.ConfigId);
                if (config2 != null)
                {
                    isEquipMat = true;
                    itemName.text = STR.Get(config2.Name);
                    slot.SetConsumeItemID((short)itemInfo.ConfigId, itemInfo.GoodsNum);
                }
            }
        }

        moneyInfo.Set((JClass.EMoneyType)itemInfo.MoneyType, itemInfo.MoneyNum);
    }

    void Awake()
    {
        Smart.BeginSearch(this);
        icon_frame = Smart.CHILD<Transform>("image_frame");
        icon = Smart.CHILD<Image>("image_frame/image_icon");
        slot = Smart.CHILD<DynamicSlot>("slot_icon");
        itemName = Smart.CHILD<Text>("txt_name");
        txtState = Smart.CHILD<Text>("txt_state");
        moneyInfo = Smart.CHILD<MoneyInfo>("obj_money_info");
        focusButton = Smart.CHILD<Button>("btn_focus");
        imgBtn = Smart.CHILD<Image>("btn_focus");
        txtBtn = Smart.CHILD<Text>("btn_focus/txt");

        // The whole row is also a button, separate from btn_focus, and it opens the deal popup.
        GetComponent<Button>().onClick.AddListener(() => { OnClickBuyInfo(); });

        var listLine = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
        // Only the first row is read; if it is not a static_var_config, nRemainTime stays 0.
        var info = listLine[0] as FastBuf.static_var_config;
        if (info != null)
        {
            nRemainTime = info.AuctionShelves;
        }
    }


    void OnClickBuyInfo()
    {
        if (nType == 0 || nType == 2)
            return;

        var popup = (PageAuctionDeal)PageMgr.Add("PopupAuctionDeal");
        popup.SetConsignSaleInfo(saleItemInfo, nType, isEquipMat);
    }

    void CancelSale()
    {
        JNetClient.Obj.RequestCancelConsignSale(saleItemInfo.GoodsId);
    }

    void OnClickFocus()
    {
        // The cached IsAttention is not flipped here, so the button text follows the new state
        // only when SetSaleItemInfo is called again.
        if (saleItemInfo.IsAttention)
            JNetClient.Obj.RequestConsignSaleCancleAttention(saleItemInfo.GoodsId);
        else
            JNetClient.Obj.RequestConsignSaleAttention(saleItemInfo.GoodsId);
    }

    public void Update()
    {
        if (nCDTime > 0)
        {
            var i = Time.deltaTime;
            fTimeCheck += i;

            // fTimeCheck is reset to 0 rather than reduced by the interval, so each tick needs a
            // full second of frames after the previous one.
            if (fTimeCheck >= fTimeInterval)
            {
                nCDTime--;
                fTimeCheck = 0;

                // At zero the text switches to UI24109 in every mode, and ticking stops because
                // nCDTime is no longer positive.
                if (nCDTime == 0)
                {
                    txtState.text = STR.Get("UI24109");
                }
                else
                {
                    txtState.text = "<color='#ffaa00'>" + Info.TimeToString_HHMMSS(nCDTime) + "</color>";
                }
            }
        }
    }
}
