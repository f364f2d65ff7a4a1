/*
 * Fills an item-detail panel for one bag slot and wires its recycle, auction and foundry buttons
 * to popups or a server request. Awake caches the child UI by fixed paths and hooks the button
 * listeners. A caller then calls SetItemInfo, which loads the shared DynamicSlot, fills the name,
 * count and description text, and then runs SetBtnInfo and the parameterless ShowAuctionInfo to
 * decide which buttons show. The click handlers read the id and type back from m_slotItem, so they
 * act on whatever SetItemInfo last loaded. Foundry recipes are found by scanning the
 * Foundry_config list and parsing each Material string for an entry whose reward id matches the
 * item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using JClass;
using JDict;
using FastBuf;
using FenviDex;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
public class BagItemCommon : MonoBehaviour
{
    Transform m_trItemInfo;
    /// <summary>
    /// The single source of the current item: every click handler reads slotID and slotType from
    /// here rather than from their own parameters.
    /// </summary>
    DynamicSlot m_slotItem;
    Text m_txtItemName;
    Text m_txtItemCount;

    Text m_txtItemDescTitle;
    Text m_txtItemDesc;
    ScrollRect m_scrollDesc;
    RectTransform m_rtScrollDesc;
    Text m_txt_appdesc;

    GridLayoutGroup m_layoutGroupBtnInfo;
    Button m_btnRecycle;
    Button m_btnAuction;
    Button m_btnFoundry;
    Text m_txtBtnRectcle;
    Text m_txtBtnAuction;
    Text m_txtBtnFoundry;

    /// <summary>
    /// Cached money type, written by SetBtnInfo and read again by OnClickBtnFoundry, so the foundry
    /// click depends on SetBtnInfo having run for the current item.
    /// </summary>
    byte m_byType=0;
    /// <summary>
    /// Amount last passed to SetItemInfo; the auction handlers copy it into the JConsumeItemInfo
    /// they build.
    /// </summary>
    int curAmount=1;

    /// <summary>
    /// The child paths are fixed: if a child is renamed, FindChild returns null and the chained
    /// GetComponent call throws before InitEvent is reached.
    /// </summary>
    void Awake()
    {
        m_trItemInfo=transform.FindChild("obj_item_info");
        m_slotItem=m_trItemInfo.FindChild("slot_item").GetComponent<DynamicSlot>();
        m_txtItemName=m_trItemInfo.FindChild("txt_name").GetComponent<Text>();
        m_txtItemCount = m_trItemInfo.FindChild("txt_amount").GetComponent<Text>();

        m_txtItemDescTitle=transform.FindChild("obj_desc/txt_title").GetComponent<Text>();
        m_txtItemDesc=transform.FindChild("obj_desc/txt_desc").GetComponent<Text>();

        m_scrollDesc = transform.FindChild("obj_desc/DescScroll").GetComponent<ScrollRect>();
        m_rtScrollDesc=transform.FindChild("obj_desc/DescScroll/Viewport/Content").GetComponent<RectTransform>();
        m_txt_appdesc=transform.FindChild("obj_desc/DescScroll/Viewport/Content/txt_appdesc").GetComponent<Text>();

        m_layoutGroupBtnInfo=transform.FindChild("obj_btn_info").GetComponent<GridLayoutGroup>();

        // The button texts are looked up relative to the layout group's transform, so the buttons
        // must stay direct children of obj_btn_info.
        m_btnRecycle=m_layoutGroupBtnInfo.transform.FindChild("btn_recycle").GetComponent<Button>();
        m_btnAuction=m_layoutGroupBtnInfo.transform.FindChild("btn_auction").GetComponent<Button>();
        m_btnFoundry = m_layoutGroupBtnInfo.transform.FindChild("btn_foundry").GetComponent<Button>();
        m_txtBtnRectcle=m_layoutGroupBtnInfo.transform.FindChild("btn_recycle/txt_recycle").GetComponent<Text>();
        m_txtBtnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction/txt_auction").GetComponent<Text>();
        m_txtBtnFoundry = m_layoutGroupBtnInfo.transform.FindChild("btn_foundry/txt_foundry").GetComponent<Text>();

        // This must run after the button fields are assigned, or AddListener would be called on
        // null.
        InitEvent();
    }
    /// <summary>
    /// The lambdas call the handlers at click time, so each click reads the slot state as it is
    /// then, not as it was when the listener was registered.
    /// </summary>
    void InitEvent()
    {
        m_btnRecycle.onClick.AddListener(() =>
        {
            OnClickBtnRecycle();
        });
        m_btnAuction.onClick.AddListener(()=>
        {
            OnClickBtnAuction();
        });

        m_btnFoundry.onClick.AddListener(() =>
        {
            OnClickBtnFoundry();
        });
    }

    /// <summary>
    /// Gem variant: queries the auction level with the gemstone money type by ConfigId and shows
    /// the button only for a level above zero; a null item hides it.
    /// </summary>
    void ShowAuctionInfo(UnitEquipItem equipItemInfo)
    {
        var nAuctionLvLimit = 0;
        if (equipItemInfo != null)
        {
            nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eGemstone, equipItemInfo.ConfigId);
            m_btnAuction.gameObject.SetActive(nAuctionLvLimit > 0);
        }
        else
        {
            m_btnAuction.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// First resets every button to a default (recycle and auction visible, foundry hidden, default
    /// labels) and then adjusts by type, so nothing from the previously shown item carries over.
    /// </summary>
    void SetBtnInfo()
    {
        // Stored in a field because OnClickBtnFoundry later branches on the same value.
        m_byType = m_slotItem.GetItemTypeToMoneyType();
        m_txtBtnRectcle.text = STR.Get(STR.Get("UI0032"));
        m_btnRecycle.gameObject.SetActive(true);
        m_btnFoundry.gameObject.SetActive(false);
        m_btnAuction.gameObject.SetActive(true);
        m_txtBtnFoundry.text = STR.Get("UI24157");

        // Consume items decide foundry visibility and both labels from their config entry; a
        // missing config keeps the defaults set above.
        if (m_byType == (byte)ECurrencyType.ConsumeItemInven)
        {
            ConsumeItem_config consumeItemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(m_slotItem.slotID);
            if (consumeItemConfig != null)
            {
                // && binds tighter than ||, so the CheckIsFoundry recipe scan gates only Card
                // items; GiftBox and SuitLevel items show the button without it.
                m_btnFoundry.gameObject.SetActive(consumeItemConfig.Type == (byte)ConsumeItemType.GiftBox || consumeItemConfig.Type == (byte)ConsumeItemType.SuitLevel || consumeItemConfig.Type == (byte)ConsumeItemType.Card && CheckIsFoundry(m_slotItem.slotID));
                // ReSetPoint items get their own recycle label because OnClickBtnRecycle uses them
                // instead of selling them; other items change the label only when SellPrice passes
                // the test.
                if (consumeItemConfig.Type == (int)ConsumeItemType.ReSetPoint)
                {
                    m_txtBtnRectcle.text = STR.Get(STR.Get("UI0033"));
                }
                else if (consumeItemConfig.SellPrice > -1)
                {
                    m_txtBtnRectcle.text = STR.Get("UI0032");
                }
                // The foundry label follows the same three types that OnClickBtnFoundry dispatches
                // on.
                if (consumeItemConfig.Type == (byte)ConsumeItemType.SuitLevel)
                {
                    m_txtBtnFoundry.text = STR.Get("UI25517");
                }
                else if (consumeItemConfig.Type == (byte)ConsumeItemType.GiftBox)
                {
                    m_txtBtnFoundry.text = STR.Get("UI24157");
                }
                else if (consumeItemConfig.Type == (byte)ConsumeItemType.Card)
                {
                    m_txtBtnFoundry.text = STR.Get("UI21561");
                }
            }

        }
        else if (m_byType == (byte)ECurrencyType.Fail)
        {
            // A Fail type leaves the recycle button visible but with no label; OnClickBtnRecycle
            // rejects this type and logs an error.
            m_txtBtnRectcle.text = string.Empty;
        }
        else
        {
            m_txtBtnRectcle.text = STR.Get("UI0032");
        }
        // The auction label is set for every type; whether that button is visible is decided
        // afterwards by ShowAuctionInfo.
        m_txtBtnAuction.text = STR.Get("UI23051");
    }

    //鉴别是否是铸造材料
    bool CheckIsFoundry(int itemId)
    {
        bool ret = false;
        int foundryExist = -1;
        ArrayList foundryList = ConfigMgr.getInstance().getList<Foundry_config>();
        foreach (Foundry_config foundryConfig in foundryList)
        {
            if (foundryExist > 0)
            {
                break;
            }
            if (foundryConfig != null)
            {
                List<JRewardInfo> costList = new List<JRewardInfo>();
                costList = ConfigMgrHelper.GetRewardFromString(foundryConfig.Material);
                foreach (JRewardInfo itemReward in costList)
                {
                    // The item config is looked up again for every material entry; it must exist
                    // for itemId, because Type is read without a null check.
                    ConsumeItem_config costItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemId);
                    if (costItem.Type == (int)ConsumeItemType.Card && itemReward != null && itemReward.m_sRewardID == itemId)
                    {
                        foundryExist = foundryConfig.Id;
                        break;
                    }
                }
            }
        }
        ret = foundryExist >= 0;
        return ret;
    }

    /// <summary>
    /// The slot id is cast to short and -1 means no item. The handler finds the first recipe that
    /// consumes this item, builds the text for its materials and outputs, and dispatches on the
    /// item's consume type.
    /// </summary>
    void OnClickBtnFoundry()
    {
        GameDebug.Log("OnClickBtnFoundry");
        short sItemID = (short)m_slotItem.slotID;
        if (sItemID == -1)
        {
            GameDebug.LogError("sItemID is Error! ______:"+sItemID);
            return;
        }

        Foundry_config foundryConfig = null;
        int foundryExist = -1;
        ArrayList foundryList = ConfigMgr.getInstance().getList<Foundry_config>();
        foreach (Foundry_config fc in foundryList)
        {
            if (foundryExist > 0)
            {
                break;
            }
            if (fc != null)
            {
                List<JRewardInfo> costList = new List<JRewardInfo>();
                costList = ConfigMgrHelper.GetRewardFromString(fc.Material);
                foreach (JRewardInfo itemReward in costList)
                {
                    ConsumeItem_config costItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(m_slotItem.slotID);
                    // Only Card, SuitLevel and GiftBox items can match, the same three types for
                    // which SetBtnInfo shows the button.
                    if (costItem.Type == (int)ConsumeItemType.Card || costItem.Type == (int)ConsumeItemType.SuitLevel || costItem.Type == (int)ConsumeItemType.GiftBox)
                    {
                        if (itemReward != null && itemReward.m_sRewardID == sItemID)
                        {
                            foundryExist = fc.Id;
                            foundryConfig = fc;
                            break;
                        }
                    }
                }
            }
        }

        if (foundryConfig != null)
        {
            string strContent = STR.Get("UI25514");

            string costDesc = string.Empty; //消耗描述
            string getDesc = string.Empty; //产出描述

            // The material list is parsed again from the matched recipe because the scan above
            // keeps only the config, not its parsed lists.
            List<JRewardInfo> costList = new List<JRewardInfo>();
            costList = ConfigMgrHelper.GetRewardFromString(foundryConfig.Material);
            for (int i = 0; i < costList.Count; ++i)
            {
                JRewardInfo itemReward = costList[i];
                if (itemReward != null)
                {
                    ConsumeItem_config costItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemReward.m_sRewardID);
                    // GiftBox-type materials are left out of the cost text, as GetCostDes does.
                    if (costItem != null && costItem.Type == (byte)ConsumeItemType.GiftBox)
                    {
                        continue;
                    }
                    string depart = string.Empty;
                    // The separator goes after each entry except the last, so materials A and B
                    // join to "A、B".
                    if (i < costList.Count - 1)
                    {
                        depart = "、";
                    }
                    else
                    {
                        depart = string.Empty;
                    }
                    costDesc = costDesc + CommonFun.GetCommonItemNameByJReward(itemReward) + depart;
                }
            }

            List<JRewardInfo> resultList = new List<JRewardInfo>();
            // resultList is kept because the GiftBox branch passes it to the popup and the Card
            // branch reads its first entry.
            resultList = ConfigMgrHelper.GetRewardFromString(foundryConfig.Output_result);
            for (int j = 0; j < resultList.Count; ++j)
            {
                JRewardInfo itemReward = resultList[j];
                if (itemReward != null)
                {
                    string depart = string.Empty;
                    if (j < resultList.Count - 1)
                    {
                        depart = STR.Get("UI25515");
                    }
                    else
                    {
                        depart = string.Empty;
                    }
                    getDesc = getDesc + CommonFun.GetCommonItemNameByJReward(itemReward) + depart;
                }
            }

            getDesc = STR.Get(foundryConfig.ComposeDesc);
            // Formats the template with the recipe's compose text and the cost list; only the
            // GiftBox branch passes the result on.
            strContent = STR.Get(strContent, getDesc, costDesc);

            if (m_byType == (byte)ECurrencyType.ConsumeItemInven)
            {
                ConsumeItem_config consumeItemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(m_slotItem.slotID);
                if (consumeItemConfig != null)
                {                    
                    m_btnFoundry.gameObject.SetActive(consumeItemConfig.Type == (byte)ConsumeItemType.GiftBox || consumeItemConfig.Type == (byte)ConsumeItemType.SuitLevel || consumeItemConfig.Type == (byte)ConsumeItemType.Card);
                }
                // The types map to popups as follows: GiftBox opens the confirm box, SuitLevel
                // opens the gift-box compose page, and Card opens the compose page for the first
                // output.
                if (consumeItemConfig.Type == (int)ConsumeItemType.GiftBox)
                {
                    FoundryBaseFun(strContent, foundryExist, resultList, costList);
                }
                else if (consumeItemConfig.Type == (int)ConsumeItemType.SuitLevel)
                {
                    GiftBoxComposeBaseFun(foundryExist);
                }
                else if (consumeItemConfig.Type == (int)ConsumeItemType.Card)
                {
                    // This needs at least one output entry in the recipe, since index 0 is read
                    // without a check.
                    StageAdvanceBaseFun(resultList[0].m_sRewardID); //此处的ID为装备ID
                }
            }
        }
        else
        {
            GameDebug.Log("foundryConfig is null , and it's id __:" +foundryExist);   
        }
        
    }

    //通用铸造
    void FoundryBaseFun(string desc, int foundryId, List<JRewardInfo> reward, List<JRewardInfo> cost)
    {
        // Opens the confirm page with the recipe id, the output list and the material list; the
        // page gets the lists as parsed, including GiftBox materials.
        SuitComfireBox page = PageMgr.Add(PageName.SuitComfirmBox) as SuitComfireBox;
        page.ShowSuit(foundryId, reward, cost);
    }

    //礼包碎片
    void GiftBoxComposeBaseFun(int foundId)
    {
        // A new popup is opened only while PageComposeGiftBox.obj is null; otherwise the click has
        // no effect.
        if (PageComposeGiftBox.obj == null)
        {
            PageComposeGiftBox mgr = (PageComposeGiftBox)PageMgr.Add(PageName.PopupComposeGiftBox);
            mgr.SetComposeGiftBoxInfo(foundId);
        }
    }

    //材料晋阶
    void StageAdvanceBaseFun(int nDestConfigId) //nDestConfigId为装备ID
    {
        // The compose popup is given the output's config id, which is the target of the advance
        // and not the clicked item's id.
        PageCompose mgr = (PageCompose)PageMgr.Add(PageName.PopupCompose);
        mgr.SetComposeInfo(nDestConfigId);
    }

    /// <summary>
    /// Validates the id and the type, then does one of three things: a ReSetPoint item is used
    /// once, an item with SellPrice of zero or more opens the sell popup, and any other item shows
    /// a system message. Non-consume types get the same message.
    /// </summary>
    void OnClickBtnRecycle()
    {
        GameDebug.Log("OnClickBtnRecycle");
        short sItemID = (short)m_slotItem.slotID;
        if (sItemID == -1)
        {
            GameDebug.LogError("sItemID is Error! ______:" + sItemID);
            return;
        }
        byte byType = m_slotItem.GetItemTypeToMoneyType();
        if (byType == (int)ECurrencyType.Fail)
        {
            GameDebug.LogError("byType is Error! ______:" + byType);
            return;
        }
        if (byType == (int)ECurrencyType.ConsumeItemInven)
        {
            ConsumeItem_config consumeItemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(m_slotItem.slotID);
            if (consumeItemConfig != null)
            {
                if (consumeItemConfig.Type == (int)ConsumeItemType.ReSetPoint)
                {
                    // Uses exactly one item, sent straight to the server without a confirmation
                    // popup.
                    UseItem(m_slotItem.slotID, 1);
                }
                else if (consumeItemConfig.SellPrice >= 0)
                {
                    SellItem(byType, sItemID);
                }
                else
                {
                    PageMgr.AddSystemMessage(STR.Get("UI25401"), string.Empty, string.Empty, string.Empty);
                    
                }
            }
            else
            {
                GameDebug.LogError("ConsumeItem_config is not have this id :" + sItemID);
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI25401"), string.Empty, string.Empty, string.Empty);
        }

    }

    //出售
    void SellItem(byte type, short id)
    {
        // The sell popup receives the money type and the short-cast id and does the rest of the
        // selling.
        PageItemSell itemSell = (PageItemSell)PageMgr.Add(PageName.PopupItemSell);
        itemSell.SetItemID(type, id);
    }

    //【==使用道具==】
    void UseItem(int id, int num)
    {
		// Sends the use request for num items of config id; the bag state comes from whatever the
		// server sends back.
		JNetClient.Obj.BagItemUse_C2S(id, num);
    }
   

    /// <summary>
    /// Maps the slot type to an EMoneyType for the auction-level lookup. Types other than
    /// ItemInven, ConsumeItemInven and ItemPiece keep -1 and hide the button. Example: an ItemPiece
    /// whose auction level is 0 also hides it.
    /// </summary>
    void ShowAuctionInfo()
    {
        
        var dt = new JConsumeItemInfo();
        dt.m_sConsumeItemID =(short)m_slotItem.slotID;
        dt.m_nConsumeItemCnt =curAmount;
        dt.m_nConsumeItemUID =-1;
        if (dt != null)
        {
            var nAuctionLvLimit = -1;
            if (m_slotItem.slotType == DynamicSlot.ESlotType.ItemInven)
            {
                nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eItem, dt.m_sConsumeItemID);
            }
            else if (m_slotItem.slotType == DynamicSlot.ESlotType.ConsumeItemInven)
            {
                nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eConsumeItem, dt.m_sConsumeItemID);
            }
            else if (m_slotItem.slotType == DynamicSlot.ESlotType.ItemPiece)
            {
                nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eItemPiece, dt.m_sConsumeItemID);
            }
            m_btnAuction.gameObject.SetActive(nAuctionLvLimit > 0);
        }
        else
        {
            m_btnAuction.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Repeats the same auction-level lookup at click time. A level of zero or below shows a
    /// message and stops. Consume items open the deal page through SetConsumeInfo and other types
    /// through SetWarrantInfo, both with UID -1 and the count from curAmount.
    /// </summary>
    void OnClickBtnAuction()
    {      
        var dt = new JConsumeItemInfo();
        dt.m_sConsumeItemID = (short)m_slotItem.slotID;
        dt.m_nConsumeItemCnt = curAmount;
        dt.m_nConsumeItemUID = -1;
        if (dt!=null)
        {
            var nAuctionLvLimit = 0;
            bool isConsumeItem=false;  //静态表
            if (m_slotItem.slotType == DynamicSlot.ESlotType.ItemInven)
            {
                nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eItem, dt.m_sConsumeItemID);
            }
            else if (m_slotItem.slotType == DynamicSlot.ESlotType.ConsumeItemInven)
            {
                nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eConsumeItem, dt.m_sConsumeItemID);
                isConsumeItem = true;
            }
            else if (m_slotItem.slotType == DynamicSlot.ESlotType.ItemPiece)
            {
                nAuctionLvLimit = ConfigMgrHelper.GetAuctionLevel(EMoneyType.eItemPiece, dt.m_sConsumeItemID);
            }
            if (nAuctionLvLimit<=0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI23063"), string.Empty, string.Empty, string.Empty);
                return;
            }
            if (isConsumeItem)
            {
                PageAuctionDeal page = (PageAuctionDeal)PageMgr.Add(PageName.PopupAuctionDeal);
                page.SetConsumeInfo(dt, true);
            }
            else
            {
                PageAuctionDeal page = (PageAuctionDeal)PageMgr.Add(PageName.PopupAuctionDeal);
                 //委托类型
                page.SetWarrantInfo(dt);
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI23065"), string.Empty, string.Empty, string.Empty);
        }

    }
    /// <summary>
    /// These overloads choose the PageAuctionDeal setter by the argument's type, and the choice is
    /// made at compile time.
    /// </summary>
    void OnClickDeal(JConsumeItemInfo itemInfo)
    {
        PageAuctionDeal page = (PageAuctionDeal)PageMgr.Add(PageName.PopupAuctionDeal);
        page.SetWarrantInfo(itemInfo);
    }
    void OnClickDeal(PersonalEquip weaponInfo)
    {
        PageAuctionDeal page = (PageAuctionDeal)PageMgr.Add(PageName.PopupAuctionDeal);
        page.SetWeaponInfo(weaponInfo);
    }
    void OnClickDeal(UnitEquipItem gemInfo)
    {
        PageAuctionDeal page = (PageAuctionDeal)PageMgr.Add(PageName.PopupAuctionDeal);
        page.SetGemInfo(gemInfo);
    }


    /// <summary>
    /// Expects a Gem_config for id, since g is read without a null check; SetItemInfo passes the
    /// first output of the matching recipe. It builds one line per non-null main attribute, for
    /// example "&lt;name&gt;  +30" for a value of 30.
    /// </summary>
    string GetAttributeOfBase(int id,out string suit)
    {
        suit = string.Empty;
        Gem_config g = ConfigMgr.getInstance().getByEntry<Gem_config>(id);//获得当前宝石的属性列表
        List<LJGemstoneAttrInfo> list = LJStringToAttr.ToAttrList(g.GemMainAttribute);
        StringBuilder SB = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            LJGemstoneAttrInfo it = list[i];
            if (it==null)
            {
                continue;
            }
            string p = STR.Get(ConfigMgrHelper.GetGemPropertyText((LJAttrTypeEnum)it.AttrType)) + "  +" + it.AttrValue;
            SB.AppendLine(p);
        }
        // suit stays empty unless a GemSuit_config exists for the gem's SuitID; the caller adds a
        // collection section only when it is non-empty.
        GemSuit_config s = ConfigMgr.getInstance().getByEntry<GemSuit_config>(g.SuitID);//是否有收集属性表
        if (s != null)
        {
            suit =ConfigMgrHelper.GetEquipSuitDesc((short)id);
        }
        return SB.ToString();
    }

    /// <summary>
    /// Builds one line per material, GiftBox materials excepted, showing the owned count against
    /// the required count, with a marker chosen by whether enough are owned.
    /// </summary>
    string GetCostDes(Foundry_config foundryConfig)
    {
        List<JRewardInfo> costList = new List<JRewardInfo>();
        costList = ConfigMgrHelper.GetRewardFromString(foundryConfig.Material);
        string costDesc = string.Empty;

        for (int i = 0; i < costList.Count; ++i)
        {
            JRewardInfo itemReward = costList[i];
            if (itemReward != null)
            {
                ConsumeItem_config costItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemReward.m_sRewardID);
                if (costItem != null && costItem.Type == (byte)ConsumeItemType.GiftBox)
                {
                    continue;
                }
                int ownNum = 0;
                // Takes the count from the first account entry with the same config id; with no
                // entry the owned count is 0.
                foreach (KeyValuePair<long, JConsumeItemInfo> kvp in Info.jAccountInfo.m_dictComsumeItem)
                {
                    if (kvp.Value.m_sConsumeItemID == itemReward.m_sRewardID)
                    {
                        ownNum = kvp.Value.m_nConsumeItemCnt;
                        break;
                    }
                }
                

                bool ret = ownNum >= itemReward.m_nRewardValue;

                string depart = "\n";
                // Example: 10 required and 4 owned gives ret false and the text "<name>  <#4>/10
                // \n"; with 10 or more owned the marker is "!" instead. The text then goes through
                // GetColorStr.
                costDesc = costDesc + STR.GetColorStr(string.Format("{0}  <{4}{2}>/{1} {3}", CommonFun.GetCommonItemNameByJReward(itemReward), itemReward.m_nRewardValue, ownNum, depart, ret ? "!" : "#"));
            }
        }
        return costDesc;
    }

    /// <summary>
    /// Resets and loads the shared slot, fills the text fields, resizes the scroll content, and
    /// refreshes the buttons last, because the button logic reads the slot state set here.
    /// </summary>
    public void SetItemInfo(DynamicSlot.ESlotType eType, int sID, int nAmount, long lUid = -1)
    {

        m_slotItem.Init();
        m_slotItem.slotType = eType;
        // The slot is shown as a display icon only, so clicks on it are turned off and piece
        // display is off.
        m_slotItem.SetBtnEnable(false);
        m_slotItem.showPiece = false;
        string strName = string.Empty;
        string strDesc = string.Empty;
        string strLan= string.Empty;

        curAmount = nAmount;
        switch (eType)
        {
            case DynamicSlot.ESlotType.EquipItemInfo: //宝石信息
                m_slotItem.SetNewUnitEquipItem(sID);
                Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(sID);
                if (gemConfig != null)
                {
                    strName = gemConfig.GemName;
                }
                break;
            case DynamicSlot.ESlotType.personnalItem: //武器
                m_slotItem.SetPersonalItemID(sID);
                PerEquip_config personalEquipConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(sID);
                if (personalEquipConfig != null)
                {
                    strName = personalEquipConfig.Name;
                }
                break;
            case DynamicSlot.ESlotType.orderForarres://委托通缉令
                // Wanted orders go into the slot as consume items with the real amount and uid,
                // but their name comes from Item_config.
                m_slotItem.SetConsumeItemID(sID, nAmount, lUid, DynamicSlot.ESlotType.ConsumeItemInven);
                Item_config itemConfig = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                if (itemConfig != null)
                {
                    strName = itemConfig.Name;
                }
                break;
            case DynamicSlot.ESlotType.ConsumeItemInven://道具
                // The slot gets count 0 and uid -1 here; the amount is shown through
                // m_txtItemCount instead.
                m_slotItem.SetConsumeItemID(sID, 0, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                ConsumeItem_config consumeItemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(sID);
                if (consumeItemConfig != null)
                {
                    strLan = consumeItemConfig.Desc;
                    strName = consumeItemConfig.Name;
                    // For GiftBox items, the first recipe that consumes this id is found, and its
                    // output's attributes, optional collection text and material progress are
                    // added to the description.
                    if (consumeItemConfig.Type == (int)ConsumeItemType.GiftBox) //显示得到属性
                    {
                        ArrayList foundryList = ConfigMgr.getInstance().getList<Foundry_config>();
                        Foundry_config foundryConfig = null;
                        int destItemId = -1;
                        foreach (Foundry_config foundry in foundryList)
                        {
                            List<JRewardInfo> costList = ConfigMgrHelper.GetRewardFromString(foundry.Material);
                            List<JRewardInfo> rewardList = ConfigMgrHelper.GetRewardFromString(foundry.Output_result);
                            foreach (var item in costList)
                            {
                                if (item.m_sRewardID == sID)
                                {
                                    foundryConfig = foundry;
                                    // Only the first output is previewed, and the recipe's output
                                    // list must not be empty.
                                    destItemId = rewardList[0].m_sRewardID;
                                    break;
                                }
                            }
                            if(foundryConfig != null)
                            {
                                break;
                            }
                        }

                        string suidDesc;
                        // If no recipe matches, destItemId stays -1 and foundryConfig stays null,
                        // and the attribute and material text is skipped.
                        if (foundryConfig == null)
                        {
                            break;
                        }
                        string attrDesc = GetAttributeOfBase(destItemId, out suidDesc);
                        string costDesc = GetCostDes(foundryConfig);
                        // The sections are ordered attributes, then the optional collection text,
                        // then the materials.
                        strDesc = "\n" + STR.Get("UI25678")  + "\n" + attrDesc;

                        if (!string.IsNullOrEmpty(suidDesc))
                        {
                            strDesc = strDesc + "\n" + STR.Get("UI25680") + "\n" + suidDesc; //该卡片可以触发的收集属性  
                        }
                        strDesc = strDesc + "\n" + STR.Get("UI25679") + "\n" + costDesc;  //开启此卡所需碎片数量
                    }
                }
                break;
            case DynamicSlot.ESlotType.ItemInven://道具
                m_slotItem.SetItemID(sID, 0);
                Item_config itemConfig2 = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                if (itemConfig2 != null)
                {
                    strName = itemConfig2.Name;
                    strLan = itemConfig2.Desc; //左侧装备描述此处读的是静态表
                }
                break;
        }
        // strName is used as a string key; types without a config, or without a case here, leave
        // it empty.
        m_txtItemName.text = STR.Get( strName.ToString());
        m_txtItemCount.text = string.Format(STR.Get("UI23054"),nAmount);
        // strLan is looked up as a key, and strDesc is added after it already built from looked-up
        // text.
        m_txt_appdesc.text = STR.Get("UI23053")+ STR.Get(strLan)+"\n"+ strDesc;

        // Sizes the scroll content to the text's preferred height plus 10, so a 240-high text
        // gives 250 and the scroll range fits the text.
        m_rtScrollDesc.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_txt_appdesc.preferredHeight+10);

        // The scroll is reset to the top through CoroutineMgr with a zero delay instead of
        // directly; a value of 1 is the top of a ScrollRect.
        CoroutineMgr.single.PerformAfterSeconds(0, () => { m_scrollDesc.verticalNormalizedPosition = 1; });

        // SetBtnInfo sets auction visible by default, so ShowAuctionInfo must run after it for the
        // auction-level result to decide.
        SetBtnInfo();
        ShowAuctionInfo();
    }
}
