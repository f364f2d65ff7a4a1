/*
 * Shows a read-only variant of the bag detail panel: slot icon, name, score line, cooldown
 * countdown and base/additive/suit attribute lists, but no action buttons. SetEquipItemInfo
 * resolves an owned gem by unique ID and stores it in m_equipInfo, which drives the attribute
 * lists and the per-frame countdown in Update. SetItemInfo fills the icon and name from a config
 * ID by slot type and then re-renders attributes from whatever m_equipInfo already holds. Awake
 * must run first, since every UI reference is found by child path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

/// <summary>
/// BagItemEqipMake.cs
/// </summary>
public class BagItemEqipMake : MonoBehaviour
{
    /// <summary>
    /// 道具信息界面
    /// </summary> 
    private Transform m_trItemInfo;
    private DynamicSlot m_slotItem; // 道具Slot
    private Text m_txtItemName;  // 道具名称
    private Text m_txtItemCount;   // 道具数量
    /// <summary>
    /// Never assigned in Awake, since this panel has no button group; SetShowAutonState then has
    /// nothing to show or hide.
    /// </summary>
    private GridLayoutGroup m_layoutGroupBtnInfo;
    private Text m_txtBtnRectcle;
    private Text m_txtBtnAuction;
    private Text m_txtBtnUse;
    private Text m_txtTimeLeft; // 未解除CD时间
    // 属性
    private Transform m_rtAttributeBase;
    private Transform m_rtAttributeAdditive;
    private Transform m_objAttributeBase;
    private Transform m_objAttributeAdditive;
    private GameObject m_objSuitAttr;
    private Text m_textSuitAttr;
    //
    private UnitEquipItem m_equipInfo;


    /// <summary>
    /// Looks up only the info, attribute and suit nodes. The suit text sits directly under the suit
    /// node here, with no scroll view between them.
    /// </summary>
    private void Awake()
    {
        m_trItemInfo = transform.FindChild("obj_item_info");
        m_slotItem = m_trItemInfo.FindChild("slot_item").GetComponent<DynamicSlot>();       
        m_txtItemName = m_trItemInfo.FindChild("txt_name").GetComponent<Text>();    
        m_txtItemCount = m_trItemInfo.FindChild("txt_amount").GetComponent<Text>(); 
        m_txtTimeLeft = m_trItemInfo.transform.FindChild("txt_unlock_timeleft").GetComponent<Text>();

        //
        m_rtAttributeBase = transform.FindChild("obj_attribute/obj_attribute_base/obj_attribute_group").GetComponent<Transform>(); //属性基础
        m_rtAttributeAdditive = transform.FindChild("obj_attribute/obj_attribute_additive/obj_attribute_group").GetComponent<Transform>(); //属性附加
        m_objAttributeBase = transform.FindChild("obj_attribute/obj_attribute_base").GetComponent<Transform>();
        m_objAttributeAdditive = transform.FindChild("obj_attribute/obj_attribute_additive").GetComponent<Transform>();
        //
        m_objSuitAttr = transform.FindChild("obj_attribute/obj_attribute_suit").gameObject;
        m_textSuitAttr = transform.FindChild("obj_attribute/obj_attribute_suit/Text").GetComponent<Text>();
    }

    /// <summary>
    /// 拍卖
    /// </summary>
    private void ShowAuctionInfo(UnitEquipItem equipItemInfo)
    {
        int level = 0;
        if (equipItemInfo != null)
        {
            level = ConfigMgrHelper.GetAuctionLevel(JClass.EMoneyType.eGemstone, equipItemInfo.ConfigId);
        }
    }

    /// <summary>
    /// 设置自动隐藏按钮状态
    /// </summary>
    public void SetShowAutonState(bool isShow)
    {
        if (m_layoutGroupBtnInfo != null)
            m_layoutGroupBtnInfo.gameObject.SetActive(isShow);
    }

    #region 根据宝石唯一ID取

    /// <summary>
    /// Only lUid selects the gem, and eType just sets the slot type. The slot is reset before the
    /// lookup, so an unknown lUid leaves a cleared slot beside the previous labels and previous
    /// m_equipInfo.
    /// </summary>
    public void SetEquipItemInfo(DynamicSlot.ESlotType eType, int sID, int nAmount, long lUid = -1)
    {
        m_slotItem.Init();
        m_slotItem.slotType = eType;
        m_slotItem.SetBtnEnable(false);
        m_slotItem.showPiece = false; //不显示碎片图标
        //
        string name = string.Empty;
        string desc = string.Empty;


        UnitEquipItem itemInfo = Info.jNewUnitEquipItem.GetEquipItemByLUid(lUid);

        if (itemInfo == null)
        {
            GameDebug.LogError("this lUid's Equip is not exist! lUid__:" + lUid);
            return;
        }

        //宝石唯一ID，显示宝石
        if (itemInfo != null)
        {
            m_equipInfo = itemInfo;

            m_slotItem.SetNewUnitEquipItem(itemInfo);
        }

        // When the gem ID has no Gem_config entry, the name and score labels keep their earlier
        // text; attributes are still refreshed.
        var itemCfg = ConfigMgr.getInstance().getByEntry<Gem_config>(itemInfo.ConfigId);
        if (itemCfg != null)
        {
            string gemName = STR.Get(itemCfg.GemName);
            if (itemCfg.SuitID != -1)
            {
                string suitName = ConfigMgrHelper.GetEquipSuitName(itemInfo.ConfigId);
                if (!String.IsNullOrEmpty(gemName) && !String.IsNullOrEmpty(suitName))
                {
                    gemName = STR.Get("UI25659", suitName, gemName);
                }
            }
            // The name is built as the optional suit/gem combination from UI25659, a space, the
            // UI21355 label, then GemLv. The score is truncated to int before formatting.
            m_txtItemName.text = gemName + " " + STR.Get("UI21355") + itemCfg.GemLv;
            int score = (int)Info.jNewUnitEquipItem.GetUnitEquipItemScore(itemInfo);
            m_txtItemCount.text = string.Format(STR.Get("UI23057"), score);
        }

        SetAttributeInfo(m_equipInfo);
        ShowAuctionInfo(m_equipInfo);
    }

    /// <summary>
    /// Each slot type fills the slot and reads its name from its own config table. Types with no
    /// case only reset the slot and leave the name empty.
    /// </summary>
    public void SetItemInfo(DynamicSlot.ESlotType eType, short sID, int nAmount)
    {
        m_slotItem.Init();
        m_slotItem.slotType = eType;
        m_slotItem.SetBtnEnable(false);
        m_slotItem.showPiece = false; //不显示碎片图标

        string name = string.Empty;
        string desc = string.Empty;

        switch (eType)
        {
            case DynamicSlot.ESlotType.EquipItemInfo:
                m_slotItem.SetNewUnitEquipItem(sID);

                var itemCfg = ConfigMgr.getInstance().getByEntry<Gem_config>(sID);
                if (itemCfg != null)
                {
                    name = itemCfg.GemName;
                }
                break;
            case DynamicSlot.ESlotType.personnalItem:
                m_slotItem.SetPersonalItemID(sID, 0);

                var itemPerCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(sID);
                if (itemPerCfg != null)
                {
                    name = itemPerCfg.Name;
                }

                break;
            // nAmount reaches the slot only for this type; ConsumeItemInven passes 0. Both are
            // displayed as ConsumeItemInven.
            case DynamicSlot.ESlotType.orderForarres:
                m_slotItem.SetConsumeItemID(sID, nAmount, -1, DynamicSlot.ESlotType.ConsumeItemInven);

                var itemOrderCfg = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                if (itemOrderCfg != null)
                {
                    name = itemOrderCfg.Name;
                }
                break;
            case DynamicSlot.ESlotType.ConsumeItemInven:
                m_slotItem.SetConsumeItemID(sID, 0, -1, DynamicSlot.ESlotType.ConsumeItemInven);

                var itemCfg1 = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                if (itemCfg1 != null)
                {
                    name = itemCfg1.Name;
                    desc = itemCfg1.Desc;
                }
                break;
            case DynamicSlot.ESlotType.ItemInven:
                m_slotItem.SetItemID(sID, 0); //道具的warehousetype不带

                var itemCfg2 = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
                if (itemCfg2 != null)
                {
                    name = itemCfg2.Name;
                    desc = itemCfg2.Desc;
                }
                break;
        }

        m_txtItemName.text = STR.Get(name);
        // Fixed numbers fill the score and unlock-time lines. While m_equipInfo holds a gem,
        // UpdateCoolTime overwrites the time label and shows or hides it every frame.
        m_txtItemCount.text = string.Format(STR.Get("UI23057"), 1000);

        m_txtTimeLeft.text = string.Format(STR.Get("UI23058"), 100000);
       
        // m_equipInfo is not cleared in this class, so a gem set by an earlier SetEquipItemInfo
        // call has its attributes listed again here.
        SetAttributeInfo(m_equipInfo);
    }

    //装备属性Info
    void SetAttributeInfo(UnitEquipItem equipItem)
    {
        // Both lists are always rebuilt. The suit section needs a gem's config ID and is hidden
        // when there is no gem.
        SetAttributeOfBase(equipItem);
        SetAttributeOfAdditive(equipItem);        
        if (equipItem != null)
            SetAttributeSuit(equipItem.ConfigId);
        else
            m_objSuitAttr.SetActive(false);
    }

    //属性基础
    void SetAttributeOfBase(UnitEquipItem equipItem)
    {
        // Clearing first keeps repeated calls from stacking rows. A missing or empty BaseAttr
        // hides the whole section.
        PageMgr.ClearScroll(m_rtAttributeBase);
        if (equipItem == null || equipItem.BaseAttr == null)
        {
            m_objAttributeBase.gameObject.SetActive(false);
            return;
        }
        m_objAttributeBase.gameObject.SetActive(equipItem.BaseAttr.Count > 0);
        for (int i = 0; i < equipItem.BaseAttr.Count; i++)
        {
            LJGemstoneAttrInfo item = equipItem.BaseAttr[i];
            if (item == null) continue;

            var objAttributeItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_bag_attribute_item")) as GameObject;
            // Null entries still consume an index, so row names can skip numbers, for example
            // objAtt_0 then objAtt_2.
            objAttributeItem.name = "objAtt_" + i.ToString();
            var objTransform = objAttributeItem.transform as RectTransform;
            objTransform.SetParent(m_rtAttributeBase);
            UtilSys.JUtil.InitTransform(objTransform);
            var textTitle = objAttributeItem.transform.FindChild("txt_title").GetComponent<Text>();
            if (textTitle != null)
            {
                string strShow = STR.Get(ConfigMgrHelper.GetGemPropertyText((JClass.LJAttrTypeEnum)(item.AttrType))) + "+" + item.AttrValue.ToString();
                textTitle.text = strShow;
            }
        }
    }

    //属性附加
    void SetAttributeOfAdditive(UnitEquipItem equipItem)
    {
        // Same rebuild as the base list, against the additive container and AdditionAttr.
        PageMgr.ClearScroll(m_rtAttributeAdditive);

        if (equipItem == null || equipItem.AdditionAttr == null)
        {
            m_objAttributeAdditive.gameObject.SetActive(false);
            return;
        }
        m_objAttributeAdditive.gameObject.SetActive(equipItem.AdditionAttr.Count > 0);
        for (int i = 0; i < equipItem.AdditionAttr.Count; i++)
        {
            LJGemstoneAttrInfo item = equipItem.AdditionAttr[i];
            if (item == null) continue;

            var objAttributeItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_bag_attribute_item")) as GameObject;
            objAttributeItem.name = "objAtt_" + i.ToString();
            var objTransform = objAttributeItem.transform as RectTransform;
            objTransform.SetParent(m_rtAttributeAdditive);
            UtilSys.JUtil.InitTransform(objTransform);
            var textTitle = objAttributeItem.transform.FindChild("txt_title").GetComponent<Text>();
            if (textTitle != null)
            {
                string strShow = STR.Get(ConfigMgrHelper.GetGemPropertyText((JClass.LJAttrTypeEnum)(item.AttrType))) + "+" + item.AttrValue.ToString();
                textTitle.text = strShow;
            }
        }
    }

    //属性套装
    void SetAttributeSuit(short equipId)
    {
        // Visibility depends only on SuitID being other than -1. The text is replaced only when
        // the GemSuit_config entry exists, so otherwise earlier text stays.
        var cfg = ConfigMgr.getInstance().getByEntry<Gem_config>(equipId);
        if (null != cfg && cfg.SuitID != -1)
        {
            var suitCfg = ConfigMgr.getInstance().getByEntry<GemSuit_config>(cfg.SuitID);
            if (null != suitCfg)
            {
                m_textSuitAttr.text = ConfigMgrHelper.GetEquipSuitDesc(equipId, -1);
            }
        }
        m_objSuitAttr.SetActive(cfg != null && cfg.SuitID != -1);
    }

    void Update()
    {
        UpdateCoolTime();
    }

    void UpdateCoolTime()
    {
        if (m_equipInfo != null)
        {
            // The remaining seconds are truncated toward zero. 90.6 s shows 90 s in red, while 0.7
            // s or any negative value hides the label.
            int coolDownSecond = (int)(m_equipInfo.CdTime - TimeMgr.getInstance().ServerDateTime).TotalSeconds;
            if (coolDownSecond > 0)
            {
                if (!m_txtTimeLeft.gameObject.activeSelf)
                {
                    m_txtTimeLeft.gameObject.SetActive(true);
                }

                m_txtTimeLeft.text = "<color='#ff0000'>" + STR.Get("UI24101", CommonFun.GetTotalTime(coolDownSecond)) + "</color>";
            }
            else
            {
                if (m_txtTimeLeft.gameObject.activeSelf)
                {
                    m_txtTimeLeft.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion
}
