/*
 * Shows the details panel for one bag entry: a slot icon, name, score line, cooldown countdown,
 * base/additive/suit attribute lists, and recycle, auction and use buttons. SetEquipItemInfo looks
 * up an owned gem by unique ID and keeps it in m_equipInfo. The button handlers, the auction
 * button's visibility and the per-frame cooldown display all read that field. SetItemInfo instead
 * fills the panel from a config ID by slot type and clears m_equipInfo, which hides the attribute
 * sections and the auction button. Awake must run before either setter, since every UI reference
 * is found there by child path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

/// <summary>
/// BagItemEqip.cs
/// </summary>
public class BagItemEqip : MonoBehaviour
{
    /// <summary>
    /// 道具信息界面
    /// </summary> 
    private Transform m_trItemInfo;
    private DynamicSlot m_slotItem; // 道具Slot
    private Text m_txtItemName;  // 道具名称
    private Text m_txtItemCount;   // 道具数量
    /// <summary>
    /// Parent of the recycle, auction and use buttons; SetShowAutonState shows or hides this whole
    /// row at once.
    /// </summary>
    private GridLayoutGroup m_layoutGroupBtnInfo;
    private Button m_btnRecycle;
    private Button m_btnAuction;
    private Text m_txtBtnRectcle;
    private Text m_txtBtnAuction;
    private Button m_btnUse;
    private Text m_txtBtnUse;
    private Text m_txtTimeLeft; // 未解除CD时间
    //
    private Transform m_rtAttributeBase;
    /// <summary>
    /// The two m_rt fields are the group containers that attribute rows are instantiated under. The
    /// two m_objAttribute fields are the enclosing sections, which are hidden whole when there is
    /// nothing to list.
    /// </summary>
    private Transform m_rtAttributeAdditive;
    private Transform m_objAttributeBase;
    private Transform m_objAttributeAdditive;
    private GameObject m_objSuitAttr;
    private Text m_textSuitAttr;
    //
    private UnitEquipItem m_equipInfo;


    /// <summary>
    /// Resolves every UI reference by fixed child path, so the prefab hierarchy must match these
    /// names. If a child is missing, FindChild yields null and the chained GetComponent call fails
    /// here.
    /// </summary>
    private void Awake()
    {
        m_trItemInfo = transform.FindChild("obj_item_info");
        m_slotItem = m_trItemInfo.FindChild("slot_item").GetComponent<DynamicSlot>();       
        m_txtItemName = m_trItemInfo.FindChild("txt_name").GetComponent<Text>();    
        m_txtItemCount = m_trItemInfo.FindChild("txt_amount").GetComponent<Text>(); 
        m_txtTimeLeft = m_trItemInfo.transform.FindChild("txt_unlock_timeleft").GetComponent<Text>();

        //按钮
        m_layoutGroupBtnInfo = transform.FindChild("obj_btn_info").GetComponent<GridLayoutGroup>();
        m_btnRecycle = m_layoutGroupBtnInfo.transform.FindChild("btn_recycle").GetComponent<Button>();
        m_btnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction").GetComponent<Button>();
        m_txtBtnRectcle = m_layoutGroupBtnInfo.transform.FindChild("btn_recycle/txt_recycle").GetComponent<Text>();
        m_txtBtnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction/txt_auction").GetComponent<Text>();
        m_btnUse = m_layoutGroupBtnInfo.transform.FindChild("btn_use/").GetComponent<Button>();
        m_txtBtnUse = m_layoutGroupBtnInfo.transform.FindChild("btn_use/txt_use").GetComponent<Text>();
        //
        m_rtAttributeBase = transform.FindChild("obj_attribute/obj_attribute_base/obj_attribute_group").GetComponent<Transform>(); //属性基础
        m_rtAttributeAdditive = transform.FindChild("obj_attribute/obj_attribute_additive/obj_attribute_group").GetComponent<Transform>(); //属性附加
        m_objAttributeBase = transform.FindChild("obj_attribute/obj_attribute_base").GetComponent<Transform>();
        m_objAttributeAdditive = transform.FindChild("obj_attribute/obj_attribute_additive").GetComponent<Transform>();
        //
        m_objSuitAttr = transform.FindChild("obj_attribute/obj_attribute_suit").gameObject;        
        m_textSuitAttr = transform.FindChild("obj_attribute/obj_attribute_suit/Scroll View/Viewport/Content/Text").GetComponent<Text>();
        // Must come after the button and label lookups above, because InitEvent wires listeners
        // onto those buttons and writes their localized captions.
        InitEvent();
    }

    private void InitEvent()
    {
        m_btnRecycle.onClick.AddListener(() => { OnClickBtnRecycle(); });
        m_btnAuction.onClick.AddListener(() => { OnClickBtnAuction(); });
        m_btnUse.onClick.AddListener(() => { OnClickBtnUse(); });
        //
        m_txtBtnRectcle.text = STR.Get("UI23050");
        m_txtBtnAuction.text = STR.Get("UI23051");
        m_txtBtnUse.text = STR.Get("UI23052");
    }

    /// <summary>
    /// Recycles only the gem in m_equipInfo, and only when its ID resolves in the Gem_config table;
    /// otherwise the click does nothing. An open PageGemInfo is closed before the request is sent,
    /// and the request carries a one-element list of the gem's unique ID.
    /// </summary>
    private void OnClickBtnRecycle()
    {
        GameDebug.Log("OnClickBtnRecycle");
        var equipCfg = ConfigMgr.getInstance().getByEntry<Gem_config>(m_equipInfo.ConfigId);
        if (equipCfg != null)
        {
            if (PageGemInfo.obj != null) PageMgr.RemoveTop(PageGemInfo.obj);
            List<long> gemIDs = new List<long>();
            gemIDs.Add(m_equipInfo.UnioId);
            FenviDex.JNetClient.Obj.RequestGemRecycle(gemIDs);
        }
    }

    private void OnClickBtnAuction()
    {
        GameDebug.Log("OnClickBtnAuction");
        OnClickDeal(m_equipInfo);
    }

    /// <summary>
    /// Opens the hero page on tab 3 for the current gem. The unit is the first entry from
    /// GetUnitInfoListRealExist, replaced by the first fight-team member when that slot holds a UID
    /// other than -1.
    /// </summary>
    private void OnClickBtnUse()
    {
        long lUnitUid = -1; //武将UID
        short roleSet = 0; //装备类型
        long lUid = -1; //装备唯一ID
        List<JClass.JUnitInfo> list = Info.GetUnitInfoListRealExist(); //可装备武将
        // With no units at all, the player gets the UI23059 message instead and no page opens.
        if (list.Count > 0)
        {
            JClass.JUnitInfo unitInfo = list[0];
            if (Info.jAccountInfo.FightTeams.Count > 0)
            {
                long tmpUnitUID = Info.jAccountInfo.FightTeams[0];
                if (tmpUnitUID != -1)
                {
                    unitInfo = Info.GetUnitInfo(tmpUnitUID, false);
                }
            }
            // GetUnitInfo may return null for the fight-team UID; in that case the click ends
            // silently, with no message and no page.
            if (unitInfo != null)
            {
                lUnitUid = unitInfo.m_nUnitUID;
                lUid = m_equipInfo.UnioId;
                PageUnitInfo.OpenHeroPageByTab(lUnitUid, lUid, 3);
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI23059"), string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 拍卖
    /// </summary>
    private void ShowAuctionInfo(UnitEquipItem equipItemInfo)
    {
        // The auction button is visible only when the gem's config yields an auction level above
        // 0. With no gem (for example after SetItemInfo) the button is always hidden.
        int level = 0;
        if (equipItemInfo != null)
        {
            level = ConfigMgrHelper.GetAuctionLevel(JClass.EMoneyType.eGemstone, equipItemInfo.ConfigId);
            m_btnAuction.gameObject.SetActive(level > 0);
        }
        else
        {
            m_btnAuction.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置自动隐藏按钮状态
    /// </summary>
    public void SetShowAutonState(bool isShow)
    {
        // Hides or shows all three buttons together, for example when the panel is used read-only.
        m_layoutGroupBtnInfo.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 拍卖
    /// </summary>
    private void OnClickDeal(UnitEquipItem equipItemInfo)
    {
        // Three checks in order: a missing gem gives UI23062, an auction level of 0 or less gives
        // UI23060, and a gem level below the auction level gives UI23061. For example, with an
        // auction level of 5, a gem at Lv 3 only gets the UI23061 message, while Lv 5 or higher
        // opens the PopupAuctionDeal page with this gem.
        if (equipItemInfo != null)
        {
            int level = ConfigMgrHelper.GetAuctionLevel(JClass.EMoneyType.eGemstone, equipItemInfo.ConfigId);
            if (level <= 0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI23060"), string.Empty, string.Empty, string.Empty);
                return;
            }

            if (equipItemInfo.Lv >= level)
            {
                //set info of page           
                PageAuctionDeal popupUI = (PageAuctionDeal)PageMgr.Add("PopupAuctionDeal");
                popupUI.SetGemInfo(equipItemInfo);
            }
            else
                PageMgr.AddSystemMessage(STR.Get("UI23061"), string.Empty, string.Empty, string.Empty);
        }
        else
            PageMgr.AddSystemMessage(STR.Get("UI23062"), string.Empty, string.Empty, string.Empty);
    }

    #region 根据宝石唯一ID取

    /// <summary>
    /// Only lUid selects the gem; sID and nAmount are not used in the lookup, and eType only sets
    /// the slot type. The slot is reset before the lookup runs.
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

        // An unknown lUid returns after the slot reset but before any label or m_equipInfo
        // changes. The panel then still shows the previous gem's text and attributes.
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
        // text, but the attributes and auction button below are still refreshed.
        var itemCfg = ConfigMgr.getInstance().getByEntry<Gem_config>(itemInfo.ConfigId);
        if (itemCfg != null)
        {
            string gemName = STR.Get(itemCfg.GemName);
            if (itemCfg.SuitID != -1)
            {
                string suitName = ConfigMgrHelper.GetEquipSuitName(itemInfo.ConfigId);
                if (!String.IsNullOrEmpty(gemName) && !String.IsNullOrEmpty(suitName))
                {
                    // For a suit gem, the suit name and gem name are combined through the UI25659
                    // format. Both names must be non-empty, otherwise the plain gem name is kept.
                    gemName = STR.Get("UI25659", suitName, gemName);
                }
            }
            // The level is appended after a space and the UI21355 label; for GemLv 3 this gives
            // the name, a space, the label text, then "3".
            m_txtItemName.text = gemName + " " + STR.Get("UI21355") + itemCfg.GemLv;
            // The score is truncated to int before formatting, so a score of 152.9 is shown as
            // 152.
            int score = (int)Info.jNewUnitEquipItem.GetUnitEquipItemScore(itemInfo);
            m_txtItemCount.text = string.Format(STR.Get("UI23057"), score);
        }

        SetAttributeInfo(m_equipInfo);
        ShowAuctionInfo(m_equipInfo);
    }

    /// <summary>
    /// Fills the panel from a config ID alone, with no owned gem. Each slot type reads its name,
    /// and for two types a description, from its own config table. Any other slot type only resets
    /// the slot and leaves the name empty.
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
            // This type passes nAmount to the slot, while ConsumeItemInven below passes 0. Both
            // are displayed as ConsumeItemInven.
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
        // The score and unlock-time lines get fixed numbers here, not values from the item.
        // Because m_equipInfo is cleared below, UpdateCoolTime no longer toggles or overwrites the
        // time label.
        m_txtItemCount.text = string.Format(STR.Get("UI23057"), 1000);

        m_txtTimeLeft.text = string.Format(STR.Get("UI23058"), 100000);
       
        // No owned gem stands behind this item, so the gem from any earlier SetEquipItemInfo call
        // is dropped and its attributes are not shown beside this item's name.
        m_equipInfo = null;
        SetAttributeInfo(m_equipInfo);
        ShowAuctionInfo(m_equipInfo);
    }

    //装备属性Info
    void SetAttributeInfo(UnitEquipItem equipItem)
    {
        // Base and additive lists are always rebuilt. The suit section needs a gem's config ID, so
        // without a gem it is simply hidden.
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
        // Old rows are cleared first; without this, each call would stack another full set of rows
        // under the group.
        PageMgr.ClearScroll(m_rtAttributeBase);
        if (equipItem == null || equipItem.BaseAttr == null)
        {
            m_objAttributeBase.gameObject.SetActive(false);
            return;
        }
        // An empty but non-null list also hides the section; the loop below then adds nothing.
        m_objAttributeBase.gameObject.SetActive(equipItem.BaseAttr.Count > 0);
        for (int i = 0; i < equipItem.BaseAttr.Count; i++)
        {
            LJGemstoneAttrInfo item = equipItem.BaseAttr[i];
            // Null entries are skipped but still consume an index. Entries [a, null, b] produce
            // rows named objAtt_0 and objAtt_2.
            if (item == null) continue;

            var objAttributeItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_bag_attribute_item")) as GameObject;
            objAttributeItem.name = "objAtt_" + i.ToString();
            var objTransform = objAttributeItem.transform as RectTransform;
            objTransform.SetParent(m_rtAttributeBase);
            UtilSys.JUtil.InitTransform(objTransform);
            var textTitle = objAttributeItem.transform.FindChild("txt_title").GetComponent<Text>();
            if (textTitle != null)
            {
                // Each row reads as the localized attribute name, a plus sign, then the raw value,
                // for example the name followed by "+25".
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
        // The suit section is shown whenever the gem config has a SuitID other than -1. The
        // description text is written only when the GemSuit_config entry also exists, so otherwise
        // the section shows whatever text it held before.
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
        // Runs every frame while a gem is held. With no gem, the time label is left exactly as the
        // last setter or frame left it.
        if (m_equipInfo != null)
        {
            // The remaining time is truncated toward zero. A CdTime 90.6 s ahead shows 90 s in
            // red, while 0.7 s left becomes 0 and hides the label. An expired CdTime gives a
            // negative count and also hides it.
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
