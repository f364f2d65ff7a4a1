/*
 * Builds a tabbed inventory grid from the account's equipment, exclusive gear, consumables, items
 * and pieces, and shows details for one selected entry. InitData gathers the owned entries into
 * m_listSetSlot, then RefreshList filters them by the current tab into tempSlotList. The dynamic
 * scroll view reads tempSlotList through the SetItemData callback for each cell. Filled cells are
 * collected in m_listBagSlot so RefreshSlotSelected can mark the highlighted one, and
 * selectedItemIdx carries the selected config ID across refreshes. RefreshEquipSelectedInfo picks
 * which detail panel is visible and fills it. The static obj points at the most recently enabled
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JClass;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PageAllItemBag : PageTiny
{
    /// <summary>
    /// Set in OnEnable, and cleared in OnDestroy only while it still refers to this instance.
    /// </summary>
    public static PageAllItemBag obj = null;
    /// <summary>
    /// Values 0 to 4 follow the order in which Awake adds tabs to m_toggleTabList, so a tab
    /// position and this enum convert directly by cast; eNone marks consumables not assigned to a
    /// tab.
    /// </summary>
    public enum EBagTabType
    {
        eAll = 0,
        eEquip,
        eExclusiveWeapon,
        eOrderForarres,
        eEtc,
        eNone
    }

    /// <summary>
    /// One inventory entry before it is bound to a cell: its tab, how the cell renders it, config
    /// ID, count and a unique ID. lUid stays -1 when the entry has none, as for plain items and
    /// pieces.
    /// </summary>
    public class InfoSetSlot
    {
        public DynamicSlot.ESlotType eSlotType;
        public EBagTabType eTabType;
        public int nAmount;
        public int sID;
        public Int64 lUid;

        public InfoSetSlot(EBagTabType eTab, DynamicSlot.ESlotType eSlot, int id, int cnt, Int64 uid = -1)
        {
            eTabType = eTab;
            eSlotType = eSlot;
            sID = id;
            nAmount = cnt;
            lUid = uid;
        }
    }
    /// <summary>
    /// Parent of the detail panels under "obj_right"; RefreshList hides it when no cell was filled.
    /// </summary>
    private Transform m_trLeft;
    private Transform m_right;
    private BagItemCommon m_bagItemCommon;
    private BagItemEqip m_bagItemEquip;
    private BagItemPersonalEquip m_bagItemPersonalEquip;
    private BagItemOrderForarrest m_bagItemOrderForarrest;
    /// <summary>
    /// A separate panel under "obj_compare_info", used only by ShowPersonWeaponOfComPare and
    /// GetPersonalEquipCompareObj.
    /// </summary>
    private BagItemPersonalEquip m_bagItemPersonalEquipOfCompare;
    /// <summary>
    /// Content rect of the scroll view; cells are parented here, and its height is resized to fit
    /// the rows.
    /// </summary>
    private RectTransform m_trScrollRect;
    private ScrollRectDynamic m_scrollRectList;
    /// <summary>
    /// Cells filled for the current tab; cleared before each tab refresh and before each rebuild.
    /// </summary>
    List<DynamicSlot> m_listBagSlot = new List<DynamicSlot>();
    /// <summary>
    /// All owned entries built by InitData; tempSlotList is the current tab's filtered and sorted
    /// view of them.
    /// </summary>
    List<InfoSetSlot> m_listSetSlot = new List<InfoSetSlot>();
    List<InfoSetSlot> tempSlotList = new List<InfoSetSlot>();
    EBagTabType m_eCurBagTabType = EBagTabType.eAll;
    /// <summary>
    /// Cells per row; used both for the row count and for each cell's column.
    /// </summary>
    private int m_fVerticalCnt = 6;
    /// <summary>
    /// Row height, equal to a 150-unit cell plus 18 spacing at half scale: (150 + 18) * 0.5 = 84.
    /// </summary>
    private int itemHeight = 84;
    private float m_fHorizontalVal = 0;
    /// <summary>
    /// Holds the selected entry's config ID, not a list index; -1 when nothing is selected.
    /// </summary>
    private int selectedItemIdx = -1;
    List<Toggle> m_toggleTabList = new List<Toggle>();

    public EBagTabType GetTabType()
    {
        return m_eCurBagTabType;
    }

    /// <summary>
    /// Rebuilds the full entry list from account data, then shows the given tab.
    /// RefreshSlotListByTabType on its own only re-filters the existing list, so this is the call
    /// that picks up inventory changes.
    /// </summary>
    public void InitData(EBagTabType type = EBagTabType.eAll)
    {
        m_listBagSlot.Clear();        
        m_listSetSlot.Clear();
        m_eCurBagTabType = type;

        List<UnitEquipItem> sortEquipItems = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
        // Sorts the equipment list in place with the shared comparer before any entries are made,
        // so equipment keeps that order in every tab. Equipment with no Gem_config is skipped.
        sortEquipItems.Sort(CommonFun.SortUnitEquipItem);

        foreach (var uniteItem in sortEquipItems)
        {
            Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(uniteItem.ConfigId);
            if (null == gemConfig)
            {
                continue;
            }           
            InfoSetSlot isbs = new InfoSetSlot(EBagTabType.eEquip, DynamicSlot.ESlotType.EquipItemInfo, uniteItem.ConfigId, 1,uniteItem.UnioId);
            m_listSetSlot.Add(isbs);           
        }

        // Exclusive gear uses its own Id as lUid, so two copies of one EquipID stay distinct.
        List<PersonalEquip> allPersonalEquip = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);
        foreach (PersonalEquip uniteItem in allPersonalEquip)
        {
            PerEquip_config itemConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(uniteItem.EquipID);
            if (null == itemConfig)
            {
                continue;
            }

            InfoSetSlot isbs = new InfoSetSlot(EBagTabType.eExclusiveWeapon, DynamicSlot.ESlotType.personnalItem, uniteItem.EquipID, 1, uniteItem.Id);
            m_listSetSlot.Add(isbs);
        }

        // Consumables are read in two passes. This pass takes only config Type 12 into the order
        // tab, and the next takes every other type into the etc tab, so type-12 entries come first
        // in the All tab. Both passes skip entries with a count of 0 or below, or with no config.
        foreach (var item in Info.jAccountInfo.m_dictComsumeItem)
        {
            if (0 >= item.Value.m_nConsumeItemCnt)
            {
                continue;
            }
            ConsumeItem_config itemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.Value.m_sConsumeItemID);
            if (null == itemConfig)
            {
                continue;
            }

            EBagTabType bagTabType = EBagTabType.eNone;
            DynamicSlot.ESlotType slotType = DynamicSlot.ESlotType.None;
            Int64 uid = -1;
            if (12 == itemConfig.Type)
            {
                bagTabType = EBagTabType.eOrderForarres;
                slotType = DynamicSlot.ESlotType.orderForarres;
                uid = item.Value.m_nConsumeItemUID;
                InfoSetSlot isbs = new InfoSetSlot(bagTabType, slotType, item.Value.m_sConsumeItemID, item.Value.m_nConsumeItemCnt, uid);
                m_listSetSlot.Add(isbs);
            }
        }

        foreach (var item in Info.jAccountInfo.m_dictComsumeItem)
        {
            if (0 >= item.Value.m_nConsumeItemCnt)
            {
                continue;
            }
            ConsumeItem_config itemConfig = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.Value.m_sConsumeItemID);
            if (null == itemConfig)
            {
                continue;
            }

            EBagTabType bagTabType = EBagTabType.eNone;
            DynamicSlot.ESlotType slotType = DynamicSlot.ESlotType.None;
            Int64 uid = -1;
            if (12 != itemConfig.Type)
            {
                bagTabType = EBagTabType.eEtc;
                slotType = DynamicSlot.ESlotType.ConsumeItemInven;
                uid = item.Value.m_nConsumeItemUID;
                InfoSetSlot isbs = new InfoSetSlot(bagTabType,slotType,item.Value.m_sConsumeItemID,item.Value.m_nConsumeItemCnt,uid);
                m_listSetSlot.Add(isbs);
            }
        }

        // Plain items and pieces go to the etc tab with lUid -1, since they carry no unique ID.
        foreach (KeyValuePair<Int64, JItemInfo> pair in Info.jAccountInfo.m_dictItem)
        {
            if (0 >= pair.Value.m_nItemCnt)
            {
                continue;
            }
            InfoSetSlot isbs = new InfoSetSlot(EBagTabType.eEtc, DynamicSlot.ESlotType.ItemInven, pair.Value.m_sItemID, pair.Value.m_nItemCnt,-1);
            m_listSetSlot.Add(isbs);
        }

        foreach (KeyValuePair<Int64, JItemPieceInfo> pair in Info.jAccountInfo.m_dictItemPiece)
        {
            if (0 >= pair.Value.m_nItemPieceCnt)
            {
                continue;
            }

            // Pieces whose Item_config needs zero pieces to complete are left out; pieces with no
            // config are kept.
            if (IsPieceItemFilter(pair.Value.m_sItemPieceID))
            {
                continue;
            }
            InfoSetSlot isbs = new InfoSetSlot(EBagTabType.eEtc, DynamicSlot.ESlotType.ItemInven, pair.Value.m_sItemPieceID, pair.Value.m_nItemPieceCnt,-1);
            m_listSetSlot.Add(isbs);
        }

        // Tab toggles are synced after the list is filled, so the tab shown and the highlighted
        // toggle agree.
        SetMoneyInfo();
        RefreshSlotListByTabType((int)m_eCurBagTabType);
        InitAllTabToggleState((int)m_eCurBagTabType);
    }

    /// <summary>
    /// Switches tab and re-filters without rebuilding m_listSetSlot; the tab is passed as its int
    /// value.
    /// </summary>
    public void RefreshSlotListByTabType(int nType)
    {
        var type = (EBagTabType)nType;
        m_eCurBagTabType = type;
        m_fHorizontalVal = 0f;
        m_listBagSlot.Clear();
        RefreshList(m_eCurBagTabType);
    }
       
    /// <summary>
    /// Filters m_listSetSlot into tempSlotList for eType and keeps the previous selection if that
    /// config ID is still visible. It then rebuilds the scroll grid and resizes its content.
    /// </summary>
    private void RefreshList(EBagTabType eType)
    {
        tempSlotList.Clear();
        int tempSelectItemIdx = selectedItemIdx;
        selectedItemIdx = -1;          
        foreach (var item in m_listSetSlot)
        {
            // eAll keeps every entry. eNone reaches the final else without matching eEtc, so it
            // also keeps every entry.
            if (eType == EBagTabType.eAll)
            {
                
            }
            else if (eType == EBagTabType.eEquip)
            {
                if (item.eTabType != EBagTabType.eEquip)
                {
                    continue;
                }
            }
            else if (eType == EBagTabType.eExclusiveWeapon)
            {
                if (item.eTabType != EBagTabType.eExclusiveWeapon)
                {
                    continue;
                }
            }
            else if (eType == EBagTabType.eOrderForarres)
            {
                if (item.eTabType != EBagTabType.eOrderForarres)
                {
                    continue;
                }
            }
            else
            {
                if (eType == EBagTabType.eEtc)
                {
                    if (item.eTabType != EBagTabType.eEtc)
                    {
                        continue;
                    }
                }
            }

            // Matching is by config ID, so any visible entry that shares it keeps the selection.
            if (tempSelectItemIdx == item.sID)
            {
                selectedItemIdx = tempSelectItemIdx;
            }

            tempSlotList.Add(item);
        }

        if (tempSlotList.Count > 0)
        {
            // With no surviving selection, the first visible entry becomes selected; with an empty
            // tab, it stays -1.
            if (selectedItemIdx == -1)
            {
                selectedItemIdx = tempSlotList[0].sID;
            }

            if (EBagTabType.eEtc == eType)
            {
                // In the etc tab, entries lacking a ConsumeItem_config go last, because true
                // compares above false. Otherwise a higher Type comes first and Grade breaks ties,
                // with Type weighted by 2 so that a Grade difference never outweighs it. For Types
                // 3 and 5 the result is -(-1) * 2 = 2, and Grade shifts it by at most 1, so the
                // Type 3 entry sorts after.
                tempSlotList.Sort(delegate (InfoSetSlot item1, InfoSetSlot item2) {
                    ConsumeItem_config item1Config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item1.sID);
                    ConsumeItem_config item2Config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item2.sID);
                    if (null == item1Config || null == item2Config)
                    {
                        return (null == item1Config).CompareTo(null == item2Config);
                    }
                    return -item1Config.Type.CompareTo(item2Config.Type) * 2 - item1Config.Grade.CompareTo(item2Config.Grade);
                });
            }
        }
        // The division is done on ints before CeilToInt, so 13 entries give 13 / 6 = 2, and the
        // two extra rows make 4.
        int row = Mathf.CeilToInt(tempSlotList.Count/m_fVerticalCnt) + 2;
        // SetItemData is the per-cell callback; it binds entries from tempSlotList and adds filled
        // cells to m_listBagSlot.
        m_scrollRectList.InitScroll(m_fVerticalCnt, row, itemHeight, SetItemData);

        // Content height is 84 per row plus 16, so 4 rows give 336 + 16 = 352; with no filled
        // cells, a fixed 100 is used.
        if (m_listBagSlot.Count > 0)
        {
            RectTransform itemPos = (RectTransform)m_listBagSlot[0].transform;
            float leftH = -itemHeight * row;
            m_trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -leftH + 16);
        }
        else
        {
            m_trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100);
        }
        // Hides the detail side when no cell was filled, and scrolls back to the top.
        m_trLeft.gameObject.SetActive(m_listBagSlot.Count > 0);
        m_scrollRectList.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Marks each filled cell as selected or not. Equipment and exclusive gear match on both config
    /// ID and lUid, since several copies can share a config ID. Every other type matches on config
    /// ID alone, so all cells with that ID light up.
    /// </summary>
    private void RefreshSlotSelected(DynamicSlot.ESlotType eSlotType, int sID, Int64 lUid)
    {
        foreach (var slot in m_listBagSlot)
        {
            bool bSelect = false;
            switch (eSlotType)
            {
                case DynamicSlot.ESlotType.EquipItemInfo:
                    if (slot.slotID == sID && slot.lUid == lUid)
                    {
                        bSelect = true;
                    }
                    break;
                case DynamicSlot.ESlotType.personnalItem:
                    if (slot.slotID == sID && slot.lUid == lUid)
                    {
                        bSelect = true;
                    }
                    break;
                case DynamicSlot.ESlotType.ItemInven:
                    if (slot.slotID == sID)
                    {
                        bSelect = true;
                    }
                    break;
                case DynamicSlot.ESlotType.orderForarres:
                    if (slot.slotID == sID)
                    {
                        bSelect = true;
                    }
                    break;
                case DynamicSlot.ESlotType.ConsumeItemInven:
                    if (slot.slotID == sID)
                    {
                        bSelect = true;
                    }
                    break;
                default:
                    if (slot.slotID == sID)
                    {
                        bSelect = true;
                    }
                    break;
            }           
            slot.isSelect = bSelect;
        }

    }

    /// <summary>
    /// Places a cell in a six-column grid, anchored top-centre at half scale. With a 150-unit rect
    /// each step is (150 + 18) * 0.5 = 84, so index 8 lands in column 2, row 1: x = -205 + 168 =
    /// -37 and y = -50 - 84 = -134.
    /// </summary>
    private void SetItemPos(RectTransform rt, int index)
    {
        rt.SetParent(m_trScrollRect);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
        UtilSys.JUtil.InitTransform(rt);
        rt.localScale = new Vector3(0.5f, 0.5f,0.5f);

        float posx = -205f + (index % m_fVerticalCnt) * (rt.rect.width + 18) * 0.5f;
        float posy = -50 - (index / m_fVerticalCnt) * (rt.rect.height + 18) * 0.5f;
        rt.anchorMin = new Vector2(0.5f, 1f);
        rt.anchorMax = new Vector2(0.5f, 1f);
        rt.anchoredPosition = new Vector2(posx, posy);
    }

    /// <summary>
    /// Scroll-view callback for one cell. Each call first resets the slot; indices past the end of
    /// tempSlotList get an empty icon, so the extra rows show blank cells.
    /// </summary>
    private void SetItemData(GameObject obj, int index)
    {
        RectTransform rt = obj.transform as RectTransform;
        SetItemPos(rt, index);
        DynamicSlot slot = rt.GetComponent<DynamicSlot>();
        slot.Init();
        slot.slotType = DynamicSlot.ESlotType.None;
        if (index < tempSlotList.Count)
        {
            InfoSetSlot infoSetSlot = tempSlotList[index];
            DynamicSlot.ESlotType eSlotType = infoSetSlot.eSlotType;
            int sID = infoSetSlot.sID;
            int nAmount = infoSetSlot.nAmount;
            Int64 lUid = infoSetSlot.lUid;

            if (eSlotType != DynamicSlot.ESlotType.None)
            {
                slot.slotType = eSlotType;
                slot.showPiece = false;
                // lUid is stored on the slot so RefreshSlotSelected can compare it later.
                slot.lUid = lUid;
                switch (eSlotType)
                {
                    case DynamicSlot.ESlotType.EquipItemInfo:
                        slot.SetNewUnitEquipItem(sID);
                        break;
                    case DynamicSlot.ESlotType.personnalItem:
                        slot.SetPersonalItemID(sID);
                        break;
                    case DynamicSlot.ESlotType.orderForarres:
                        slot.SetConsumeItemID(sID, nAmount, -1, DynamicSlot.ESlotType.orderForarres);
                        break;
                    case DynamicSlot.ESlotType.ConsumeItemInven:
                        slot.SetConsumeItemID(sID, nAmount);
                        break;
                    case DynamicSlot.ESlotType.ItemInven:
                        slot.SetItemID(sID, nAmount);
                        break;
                    default:
                        break;
                }

                // Only cells bound to an entry are tracked for selection highlighting.
                m_listBagSlot.Add(slot);

                // When the cell holding the selected config ID is bound, the detail panel is
                // filled for it; if several cells share that ID, each one fills it in turn.
                if (selectedItemIdx == sID)
                {
                    RefreshEquipSelectedInfo(eSlotType, sID, nAmount, lUid);
                }
            }
            
        }
        else
        {
            slot.SetEmptyIcon();
        }
    }
    
    /// <summary>
    /// Shows only the detail panel matching the slot type. Consumables and plain items share the
    /// common panel, and any other type hides all four.
    /// </summary>
    private void SetSelectedItemShowInfo(DynamicSlot.ESlotType eSlotType)
    {
        m_bagItemCommon.gameObject.SetActive((eSlotType == DynamicSlot.ESlotType.ConsumeItemInven || DynamicSlot.ESlotType.ItemInven == eSlotType));
        m_bagItemEquip.gameObject.SetActive(DynamicSlot.ESlotType.EquipItemInfo == eSlotType);
        m_bagItemPersonalEquip.gameObject.SetActive(DynamicSlot.ESlotType.personnalItem == eSlotType);
        m_bagItemOrderForarrest.gameObject.SetActive( DynamicSlot.ESlotType.orderForarres == eSlotType);
    }

    /// <summary>
    /// Updates selectedItemIdx, shows and fills the detail panel for the given entry, then re-marks
    /// the highlighted cells. If sID is no longer in the current tab, selection falls back to the
    /// first visible entry, or to -1 if the tab is empty.
    /// </summary>
    public void RefreshEquipSelectedInfo(DynamicSlot.ESlotType eSlotType, int sID, int nCount,Int64 lUid = -1, Int64 personalWeaponId = -1)
    {
        // 检查当前选中的物品是否被移除
        InfoSetSlot val = tempSlotList.Find((InfoSetSlot item) => {
            return item.sID == sID;
        });

        if (null == val)
        {
            selectedItemIdx = -1; // 清空该物品的选中状态
            if (tempSlotList.Count > 0)
            {
                selectedItemIdx = tempSlotList[0].sID;
            }
        }
        else
        {
            selectedItemIdx = sID;
        }

        // Unknown types leave the panels as they were, but still reach RefreshSlotSelected.
        switch (eSlotType)
        {
            case DynamicSlot.ESlotType.EquipItemInfo:
                SetSelectedItemShowInfo(eSlotType);
                m_bagItemEquip.SetEquipItemInfo(eSlotType, sID, nCount, lUid);
                break;           
            case DynamicSlot.ESlotType.personnalItem:
                SetSelectedItemShowInfo(eSlotType);
                m_bagItemPersonalEquip.SetPersonalEquipItemInfo(eSlotType, sID, nCount,lUid,true);
                break;
            case DynamicSlot.ESlotType.orderForarres:
                SetSelectedItemShowInfo(eSlotType);
                m_bagItemOrderForarrest.SetOrderForArrestItemInfo(eSlotType,sID, nCount, lUid);
                break;
            case DynamicSlot.ESlotType.ConsumeItemInven:
                SetSelectedItemShowInfo(eSlotType);
                m_bagItemCommon.SetItemInfo(eSlotType, sID, nCount);
                break;
            case DynamicSlot.ESlotType.ItemInven:
                SetSelectedItemShowInfo(eSlotType);
                m_bagItemCommon.SetItemInfo(eSlotType, sID, nCount);
                break;
            default:
                break;
        }

        RefreshSlotSelected(eSlotType, sID, lUid);
    }

    /// <summary>
    /// Resolves child references by path once; InitData and RefreshList depend on these fields
    /// being set.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI0027"), "Dynamic_MainBg_Guild");

        Smart.BeginSearch(this);
        m_trLeft = Smart.CHILD<Transform>("obj_right");
        m_right = Smart.CHILD<Transform>("obj_left");
        Smart.IN("obj_right");
        {       
            m_bagItemCommon = Smart.CHILD<BagItemCommon>("obj_selecteditem_common");
            m_bagItemEquip = Smart.CHILD<BagItemEqip>("obj_selecteditem_equip");
            m_bagItemPersonalEquip = Smart.CHILD<BagItemPersonalEquip>("obj_selecteditem_exclusive_weapon");
            m_bagItemOrderForarrest = Smart.CHILD<BagItemOrderForarrest>("obj_selecteditem_order_forarrest");
        }
        Smart.OUT();
        Smart.IN("obj_tab/obj_tab_group");
        {
            Toggle toggleAll = Smart.CHILD<Toggle>("tab_all");
            Toggle toggleEquip = Smart.CHILD<Toggle>("tab_equip");
            Toggle toggleExclusiveWeapon = Smart.CHILD<Toggle>("tab_exclusive_weapon");
            Toggle togglleOrderForarrest = Smart.CHILD<Toggle>("tab_order_forarrest");
            Toggle toggleOther = Smart.CHILD<Toggle>("tab_other");

            m_toggleTabList.Add(toggleAll);
            m_toggleTabList.Add(toggleEquip);
            m_toggleTabList.Add(toggleExclusiveWeapon);
            m_toggleTabList.Add(togglleOrderForarrest);
            m_toggleTabList.Add(toggleOther);

            // Copies i into index so that each listener captures its own value rather than the
            // shared loop variable. A toggle's list position is the index passed on to
            // OnClickshopsTab.
            for (int i = 0; i < m_toggleTabList.Count; i++)
            {
                int index = i;
                Toggle toggle = m_toggleTabList[i];
                if (toggle != null)
                {
                    toggle.onValueChanged.AddListener((isOn) =>
                    {
                        OnClickshopsTab(isOn, index);
                    });
                }
            }
        }
        Smart.OUT();
        Smart.IN("obj_left");
        {
            Smart.IN("obj_money_info");
            Smart.OUT();
            m_trScrollRect = Smart.CHILD<RectTransform>("obj_item_list/scrollrect_group/obj_content");
            m_scrollRectList = Smart.CHILD<ScrollRectDynamic>("obj_item_list/scrollrect_group");
            // Name of the cell the scroll view uses for each grid position.
            m_scrollRectList.ItemName = "DynamicSlot";
        }
        Smart.OUT();
        Smart.IN("obj_compare_info");
        {
            m_bagItemPersonalEquipOfCompare = Smart.CHILD<BagItemPersonalEquip>("obj_selecteditem_exclusive_weapon");            
        }
        Smart.OUT();
    }

    public void SetMoneyInfo()
    {
        FreshMoneyDataInfo();
    }

    /// <summary>
    /// Colours each tab's text by whether it is idx, and writes isOn only where it differs. Turning
    /// a toggle on fires its listener, which calls back here with the same index.
    /// </summary>
    private void InitAllTabToggleState(int idx)
    {
        int i = 0;
        foreach (var item in m_toggleTabList)
        {
            // The text colour is set only when the tab has an img_tangle child that carries an
            // Image.
            Image imgTabBg = item.transform.FindChild("img_tangle").GetComponent<Image>();
            if (imgTabBg != null)
            {
                item.GetComponentInChildren<Text>().color = Info.ToggleTextColor(idx == i);
            }
            bool bIson = idx == i;
            if (bIson)
            {
                if (!item.isOn)
                {
                    item.isOn = bIson;
                }                
            }
            else
            {
                if (item.isOn)
                {
                    item.isOn = bIson;
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Restyles the tabs when one turns on; it does not re-filter the list.
    /// </summary>
    void OnClickshopsTab(bool isOn, int idx)
    {
        if (isOn)
        {
            InitAllTabToggleState(idx);
        }
    }

    public BagItemPersonalEquip GetPersonalEquipCompareObj()
    {
        return this.m_bagItemPersonalEquipOfCompare;
    }

    /// <summary>
    /// Shows the compare panel with the exclusive gear currently held by the unit that owns
    /// comparePersonWeaponId. The panel is hidden when bShow is false, when either config is
    /// missing, or when that unit holds none; that last case also posts the UI25638 system message.
    /// </summary>
    public void ShowPersonWeaponOfComPare(bool bShow, int comparePersonWeaponId)
    {
        if (!bShow)
        {
            m_bagItemPersonalEquipOfCompare.gameObject.SetActive(bShow);
            return;
        }

        PerEquip_config perEquipConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(comparePersonWeaponId);
        if (perEquipConfig == null)
        {
            m_bagItemPersonalEquipOfCompare.gameObject.SetActive(false);
            return;
        }

        Unit_config unitData = ConfigMgr.getInstance().getByEntry<Unit_config>(perEquipConfig.UnitID);
        if (unitData == null)
        {
            m_bagItemPersonalEquipOfCompare.gameObject.SetActive(false);
            return;
        }
        PersonalEquip personalItem = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(unitData.UnitID);

        if (personalItem == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25638"), string.Empty, string.Empty, string.Empty);
            m_bagItemPersonalEquipOfCompare.gameObject.SetActive(false);
            return;
        }

        m_bagItemPersonalEquipOfCompare.gameObject.SetActive(true);
        m_bagItemPersonalEquipOfCompare.SetPersonalEquipItemInfo((PersonalEquip)null, personalItem, false, false);
    }

    /// <summary>
    /// The page starts with the compare panel hidden.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        ShowPersonWeaponOfComPare(false,0);
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    /// <summary>
    /// Clears obj only if it still points here, so a newer enabled instance keeps it.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
			obj = null;
        }
    }

    /// <summary>
    /// The most recently enabled page becomes obj, and money info is refreshed on every enable.
    /// </summary>
    void OnEnable()
    {
        obj = this;
        SetMoneyInfo();
    }

    /// <summary>
    /// Returns true when a config exists and its CompReqPieceCnt is 0; InitData drops such pieces
    /// from the bag.
    /// </summary>
    bool IsPieceItemFilter(Int16 sID)
    {
        bool bFilter = false;
        Item_config itemConfig = ConfigMgr.getInstance().getByEntry<Item_config>(sID);
        if ((itemConfig != null) && (0 == itemConfig.CompReqPieceCnt))
        {
            bFilter = true;
        }
        return bFilter;
    }
}
