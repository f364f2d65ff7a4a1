/*
 * Shows one wanted-order item in the bag and offers recycle and auction actions for it. Awake
 * caches the child widgets by path, wires the two buttons and sets the reward title text.
 * SetOrderForArrestItemInfo is the entry point. It stores a JConsumeItemInfo in
 * m_orderForarrestInfo, builds the item element, then fills the button labels, the reward grid and
 * the auction button in that order. Both click handlers read m_orderForarrestInfo, so they depend
 * on that call having run first.
 */
using XNet.Libs.Utility;
using JClass;
using System.Collections.Generic;
using FastBuf;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

public class BagItemOrderForarrest : MonoBehaviour
{
    Transform m_trItemInfo;
    GridLayoutGroup m_layoutGroupBtnInfo;
    Button m_btnRecycle;
    Button m_btnAuction;
    Text m_txtBtnRectcle;
    Text m_txtBtnAuction;

    Transform       m_trWantedReward;
    GridLayoutGroup m_gridWantedReward;
    Text            m_txtWantedRewardTag;
    /// <summary>
    /// Stays null until SetOrderForArrestItemInfo builds it, and each later call replaces it.
    /// </summary>
    JConsumeItemInfo m_orderForarrestInfo;

    void Awake()
    {
        m_trItemInfo = this.transform.FindChild("obj_item_info");
        m_layoutGroupBtnInfo = this.transform.FindChild("obj_btn_info").GetComponent<GridLayoutGroup>();
        m_btnRecycle = m_layoutGroupBtnInfo.transform.FindChild("btn_recycle").GetComponent<Button>();
        m_btnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction").GetComponent<Button>();
        m_txtBtnRectcle = m_layoutGroupBtnInfo.transform.FindChild("btn_recycle/txt_recycle").GetComponent<Text>();
        m_txtBtnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction/txt_auction").GetComponent<Text>();
        m_trWantedReward = this.transform.FindChild("obj_reward_info").GetComponent<Transform>();
        m_gridWantedReward = this.transform.FindChild("obj_reward_info/grid_reward").GetComponent<GridLayoutGroup>();
        m_txtWantedRewardTag = this.transform.FindChild("obj_reward_info/txt_title").GetComponent<Text>();
        // The buttons must already be found by the lookups above, because InitEvent adds listeners
        // to them.
        InitEvent();

        m_txtWantedRewardTag.text = STR.Get("UI25513");
    }

    void InitEvent()
    {
        m_btnRecycle.onClick.AddListener(() => { OnClickBtnRecycle();});
        m_btnAuction.onClick.AddListener(() => { OnClickBtnAuction();});
    }

    void SetBtnInfo()
    {
        m_txtBtnRectcle.text = STR.Get("UI0032");
        m_txtBtnAuction.text = STR.Get("UI23051");
    }

    void OnClickBtnRecycle()
    {
        GameDebug.Log("OnClickBtnRecycle");
        // Sells from the consume bag by the stored item ID. That ID was narrowed to short when the
        // item info was built.
        SellItem(eBag.eConsume, m_orderForarrestInfo.m_sConsumeItemID);
    }

    void SellItem(byte type, short id)
    {
        PageItemSell pageItemSell = PageMgr.Add(ePage.PopupItemSell) as PageItemSell;
        pageItemSell.SetItemID(type, id);
    }

    void OnClickBtnAuction()
    {
        OnClickDeal(m_orderForarrestInfo);
    }

    /// <summary>
    /// Hides the auction button unless the configured auction level is positive. For example, level
    /// 0 hides it and level 5 shows it.
    /// </summary>
    void ShowAuctionInfo()
    {
        int auctionLevel = 0;
        if (m_orderForarrestInfo != null)
        {
            auctionLevel = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eConsumeItem, m_orderForarrestInfo.m_sConsumeItemID);
            m_btnAuction.gameObject.SetActive(auctionLevel > 0);
        }
        else
        {
            m_btnAuction.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With item info present there are three branches. A level of 0 or less shows one message. A
    /// level from 1 to 100 opens the auction deal popup with itemInfo. A level above 100 shows a
    /// different message. For example, level 50 opens the popup and level 150 shows the message.
    /// </summary>
    void OnClickDeal(JConsumeItemInfo itemInfo)
    {
        if (null != m_orderForarrestInfo)
        {
            int auctionLevel = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eConsumeItem, m_orderForarrestInfo.m_sConsumeItemID);
            if (auctionLevel <= 0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI23074"), string.Empty, string.Empty, string.Empty);
                return;
            }
            else if (auctionLevel <= 100)
            {
                PageAuctionDeal pageAuctionDeal = PageMgr.Add(ePage.PopupAuctionDeal) as PageAuctionDeal;
                pageAuctionDeal.SetWarrantInfo(itemInfo);
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get("UI23075"), string.Empty, string.Empty, string.Empty);
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI23076"), string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Clears whatever m_trItemInfo held before, so repeated calls show one element rather than
    /// stacking them.
    /// </summary>
    public void SetOrderForArrestItemInfo(DynamicSlot.ESlotType eType, int sID, int nAmount, long lUid = -1)
    {
        PageMgr.ClearScroll(m_trItemInfo);
        JConsumeItemInfo info = new JClass.JConsumeItemInfo();
        info.m_nConsumeItemUID = lUid; //使用orderid作为这个东东的uid
        info.m_nConsumeItemCnt = nAmount;
        // A cast to short keeps only the low 16 bits, so an sID above 32767 wraps to a negative
        // ID.
        info.m_sConsumeItemID = (short)sID;
        m_orderForarrestInfo = info;

        GameObject incomeItemTslot = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AdA_WantedElt"));
        incomeItemTslot.name = "AdA_WantedElt";

        RectTransform trPrefab = (RectTransform)incomeItemTslot.transform;
        trPrefab.SetParent(m_trItemInfo);
        // Top-left anchors and pivot place the element from the container's top-left corner before
        // InitTransform runs.
        trPrefab.anchorMin = new Vector2(0, 1);
        trPrefab.anchorMax = new Vector2(0, 1);
        trPrefab.pivot = new Vector2(0, 1);
        UtilSys.JUtil.InitTransform(trPrefab);

        AdA_WantedElt adwanted = incomeItemTslot.GetComponent<AdA_WantedElt>();
        if (null != adwanted)
        {
            // Hands the same uid and ID to the element, which shows the order itself.
            adwanted.SetWantedID(lUid, sID);
        }

        SetBtnInfo();
        SetRewardInfo(sID);
        ShowAuctionInfo();
    }

    void SetRewardInfo(int nId)
    {
        // An nId of 0 or less hides the whole reward section and skips the config lookup.
        m_trWantedReward.gameObject.SetActive(nId > 0);
        if (nId > 0)
        {
            PageMgr.ClearScroll(m_gridWantedReward.transform);
            FastBuf.Wanted_config wanData = ConfigMgr.getInstance().getByEntry<Wanted_config>(nId);
            // Each entry parsed from the config's drop string gets its own prefab, named by its
            // index, for example objRewardItem_0 and objRewardItem_1.
            List<JRewardInfo> lstReward = ConfigMgrHelper.GetRewardFromString(wanData.Drop_itemID);
            int nCount = lstReward.Count;
            for (int index = 0; index < nCount; index++)
            {
                GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_wanted_reward_item"));
                obj.name = "objRewardItem_"+ index.ToString();
                RectTransform trPrefab = (RectTransform)obj.transform;
                trPrefab.SetParent(m_gridWantedReward.transform);
                UtilSys.JUtil.InitTransform(trPrefab);

                DynamicSlot slot = obj.transform.FindChild("slot_reward").GetComponent<DynamicSlot>();
                if (null != slot)
                {
                    // Init resets the slot before the reward is assigned, since prefab instances
                    // are created fresh on every call.
                    slot.Init();
                    slot.SetRewardInfo(lstReward[index]);
                }
            }
        }
    }
}
