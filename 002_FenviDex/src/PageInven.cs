/*
 * Shows the player's inventory as a four-column grid of slots with a detail panel for the selected
 * entry, and routes the sell, use, compose, source and buy actions to popups. Awake finds the
 * controls and calls Init, which snapshots every consumable, item, item piece and unit piece with
 * a positive count into listSetSlot. RefreshSlotList then rebuilds the grid for one tab from that
 * snapshot, and CreateSlot fills the detail panel through RefreshInfo when it places the first
 * cell. Other pages report count changes through the public RefreshItemList, which patches the
 * snapshot and the live slots or, at a count of zero, rebuilds everything. The static obj points
 * at the enabled instance so popups can reach it.
 */
using ContainerSys;
using JDict;
using FastBuf;
using FenviDex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using JClass;

public class PageInven : PageTiny
{
    /// <summary>
    /// Set by OnEnable and cleared by OnDestroy only while it still refers to this instance, so
    /// destroying an older page cannot unregister a newer one.
    /// </summary>
    public static PageInven obj;

    private GameObject btnBuy;

    private Button btnUse;

    /// <summary>
    /// Row index of the next cell CreateSlot places; RefreshSlotList resets it to zero before each
    /// rebuild.
    /// </summary>
    private float fHorizontalVal;

    /// <summary>
    /// Number of columns in the grid; RefreshList pads the grid with the literal 4, which has to
    /// stay equal to this value.
    /// </summary>
    private float fVerticalCnt = 4f;

    /// <summary>
    /// Column index of the next cell; it counts up to fVerticalCnt and CreateSlot sets it back to 0
    /// when a new row starts.
    /// </summary>
    private float fVerticalVal;

    /// <summary>
    /// Count of cells created for the current tab, padding included; CreateSlot uses it to name
    /// cells, to decide row wraps and to detect the first cell.
    /// </summary>
    private int idx;

    private GameObject m_objSelectedItemCommon;

    private ScrollRect scrollRect;

    /// <summary>
    /// Detail-panel slot for the selected entry; its slotID and slotCategory drive SellItem,
    /// UseItem and ViewGainPlace.
    /// </summary>
    private DynamicSlot slotInfo;

    private Text textAmount;

    private Text textBtnUse;

    private Text textDesc;

    private Text textName;

    private Text textSellDesc;

    private RectTransform trScrollRect;

    private Transform m_trObjItemInfo;

    /// <summary>
    /// DynamicSlot components of the real, non-empty cells of the current tab, in creation order;
    /// RefreshSlotList clears and rebuilds it.
    /// </summary>
    private List<DynamicSlot> listInvenSlot = new List<DynamicSlot>();

    /// <summary>
    /// Snapshot of owned entries built by Init; RefreshItemList edits counts in place so that later
    /// tab switches show the new numbers.
    /// </summary>
    private List<InfoSetSlot> listSetSlot = new List<InfoSetSlot>();

    /// <summary>
    /// Tab currently shown; it starts as eNone so that the same-tab check in RefreshSlotList never
    /// skips the first call.
    /// </summary>
    private PageInven.EInvenTabType m_eCurTabType = PageInven.EInvenTabType.eNone;

    /// <summary>
    /// Icons on the use button, indexed as RefreshInfo passes them: 0 for use, 1 for source, 2 for
    /// compose.
    /// </summary>
    private GameObject[] objBtnUseIcon = new GameObject[3];

    public void BuySweep()
    {
        PageMgr.AddBuySweep();
    }

    protected override void Start()
    {
        base.Start();
        // The detail slot is only for display, so its own button is disabled.
        this.slotInfo.SetBtnEnable(false);
        // Start runs after Awake, so the controls and listSetSlot are ready; 4 is eAllPiece and 0
        // is eAll, picked by the same piece-view flag Awake used to choose the tab group.
        this.RefreshSlotList((!Info.bShowPieceInven ? 0 : 4));
    }

    /// <summary>
    /// Fills the detail panel for one entry: it resets slotInfo, loads the entry, looks up the sell
    /// price for its money type and picks the use-button label and icon, then highlights the
    /// matching grid cell. The defaults are label UI0034 with icon 1, which ItemInven entries
    /// outside the piece view and all UnitInven entries keep.
    /// </summary>
    public void RefreshInfo(DynamicSlot.ESlotType eType, short sID, int nAmount)
    {
        string empty = string.Empty;
        int useIconIndex = 0;
        int sellPrice = 0;
        this.slotInfo.Init();
        this.slotInfo.slotType = eType;
        this.slotInfo.showPiece = Info.bShowPieceInven;
        // Use button shown and buy button hidden by default; only consumables that are not type 2
        // change this below.
        this.btnUse.gameObject.SetActive(true);
        this.btnBuy.SetActive(false);
        empty = "UI0034";
        useIconIndex = 1;
        switch (eType)
        {
            case DynamicSlot.ESlotType.ItemInven:
                {
                    this.slotInfo.SetItemID(sID, 0);
                    if (!this.slotInfo.showPiece)
                    {
                        sellPrice = Info.Dict.GetSellPrice(JClass.EMoneyType.eItem, (short)sID);
                        break;
                    }
                    else
                    {
                        // In the piece view the button becomes compose (UI0041, icon 2), and
                        // UseItem answers it by opening PopupItemCompose.
                        sellPrice = Info.Dict.GetSellPrice(JClass.EMoneyType.eItemPiece, (short)sID);
                        empty = "UI0041";
                        useIconIndex = 2;
                        break;
                    }
                }
            case DynamicSlot.ESlotType.ConsumeItemInven:
                {
                    this.slotInfo.SetConsumeItemID(sID, 0, -1L, DynamicSlot.ESlotType.ConsumeItemInven);
                    sellPrice = Info.Dict.GetSellPrice(JClass.EMoneyType.eConsumeItem, sID);
                    ConsumeItem_config byEntry = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>((int)sID);
                    // Only type 2 consumables are usable; any other type hides the use button and
                    // shows the buy button only for type 1. It passes index 3, which matches none
                    // of the three icons, so RefreshBtnUseIcon hides them all.
                    if (byEntry.Type != 2)
                    {
                        useIconIndex = 3;
                        this.btnUse.gameObject.SetActive(false);
                        this.btnBuy.SetActive(byEntry.Type == 1);
                        break;
                    }
                    else
                    {
                        // Type 2 gets the use label UI0033 and icon 0, and UseItem opens
                        // PopupExpUnitList for it.
                        empty = "UI0033";
                        useIconIndex = 0;
                        break;
                    }
                }
            case DynamicSlot.ESlotType.UnitInven:
                {
                    this.slotInfo.SetUnitID(sID, 0, (byte)0);
                    sellPrice = Info.Dict.GetSellPrice(JClass.EMoneyType.eUnitPiece, (short)sID);
                    break;
                }
        }
        this.textName.text = this.slotInfo.GetItemName();
        this.textDesc.text = this.slotInfo.GetItemDesc(false, false);
        // The amount is formatted through the UI0035 string, with the count as its argument.
        this.textAmount.text = STR.Get("UI0035", nAmount.ToString());
        this.textSellDesc.text = sellPrice.ToString();
        this.textBtnUse.text = STR.Get(empty);
        this.RefreshBtnUseIcon(useIconIndex);
        this.RefreshSlotSelected(eType, sID);
    }

    /// <summary>
    /// Entry point for other pages after a count change: maps the money type to the tab, slot
    /// category and slot type used here, then patches the snapshot, the live slots and the detail
    /// panel. An ID of -1 is ignored. A count of 0 rebuilds the whole list so the entry disappears.
    /// PageItemCompose calls this with type code 4 after composing.
    /// </summary>
    public void RefreshItemList(byte byItemType, short sItemID, int nCnt)
    {
        PageInven.EInvenTabType eInvenTabType;
        DynamicSlot.ESlotCategory eSlotCategory;
        DynamicSlot.ESlotType eSlotType;
        if (sItemID == -1)
        {
            return;
        }
        if (nCnt == 0)
        {
            this.RefreshChildPopupClose();
            return;
        }
        eInvenTabType = PageInven.EInvenTabType.eNone;
        eSlotCategory = DynamicSlot.ESlotCategory.None;
        eSlotType = DynamicSlot.ESlotType.None;
        // Items and item pieces share the Item category and the ItemInven slot type and differ
        // only in their tab.
        switch ((JClass.EMoneyType)byItemType)
        {
            case JClass.EMoneyType.eItem:
                {
                    eInvenTabType = PageInven.EInvenTabType.eItem;
                    eSlotCategory = DynamicSlot.ESlotCategory.Item;
                    eSlotType = DynamicSlot.ESlotType.ItemInven;
                    break;
                }
            case JClass.EMoneyType.eItemPiece:
                {
                    eInvenTabType = PageInven.EInvenTabType.eItemPiece;
                    eSlotCategory = DynamicSlot.ESlotCategory.Item;
                    eSlotType = DynamicSlot.ESlotType.ItemInven;
                    break;
                }
            case JClass.EMoneyType.eConsumeItem:
                {
                    eInvenTabType = PageInven.EInvenTabType.eConsume;
                    eSlotCategory = DynamicSlot.ESlotCategory.ConsumeItem;
                    eSlotType = DynamicSlot.ESlotType.ConsumeItemInven;
                    break;
                }
            case JClass.EMoneyType.eUnitPiece:
                {
                    eInvenTabType = PageInven.EInvenTabType.eUnitPiece;
                    eSlotCategory = DynamicSlot.ESlotCategory.Unit;
                    eSlotType = DynamicSlot.ESlotType.UnitInven;
                    break;
                }
        }
        this.RefreshItemList(eInvenTabType, eSlotCategory, eSlotType, sItemID, nCnt);
    }

    /// <summary>
    /// Opens PopupItemSell for the entry in the detail panel; it does nothing when no entry is
    /// shown (slotID -1) or when the slot reports money type 0.
    /// </summary>
    public void SellItem()
    {
        short slotID = (short)this.slotInfo.slotID;
        if (slotID == -1)
        {
            return;
        }
        byte itemTypeToMoneyType = this.slotInfo.GetItemTypeToMoneyType();
        if (itemTypeToMoneyType == 0)
        {
            return;
        }
        // PageMgr.Add returns the page built for PopupItemSell, and the cast expects it to be a
        // PageItemSell.
        PageItemSell pageItemSell = (PageItemSell)PageMgr.Add("PopupItemSell");
        pageItemSell.SetItemID(itemTypeToMoneyType, slotID);
    }

    /// <summary>
    /// Handles the use button in the way RefreshInfo labelled it: type 2 consumables open
    /// PopupExpUnitList, items in the piece view open PopupItemCompose, and everything else falls
    /// through to ViewGainPlace. A consumable with no config does nothing.
    /// </summary>
    public void UseItem()
    {
        if (this.slotInfo.slotCategory == DynamicSlot.ESlotCategory.ConsumeItem)
        {
            short slotID = (short)this.slotInfo.slotID;
            ConsumeItem_config byEntry = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>((int)slotID);
            if (byEntry == null)
            {
                return;
            }
            if (byEntry.Type == 2)
            {
                // The popup needs one concrete account entry, so the UID of the first consumable
                // with this ID goes into Info.curSelPosionUID; if the account holds none, no popup
                // opens.
                foreach (KeyValuePair<long, JConsumeItemInfo> keyValuePair in Info.jAccountInfo.m_dictComsumeItem)
                {
                    if (keyValuePair.Value.m_sConsumeItemID != slotID)
                    {
                        continue;
                    }
                    Info.curSelPosionUID = keyValuePair.Key;
                    PageMgr.Add("PopupExpUnitList");
                    break;
                }
                return;
            }
        }
        else if (this.slotInfo.slotCategory == DynamicSlot.ESlotCategory.Item && Info.bShowPieceInven)
        {
            // PageItemCompose reads this ID in its Init, so it is set before the popup is added.
            Info.curSelViewComposeItemID = (short)this.slotInfo.slotID;
            PageMgr.Add("PopupItemCompose");
            return;
        }
        this.ViewGainPlace();
    }

    protected override void Awake()
    {
        // The control lookups fill the fields that Start, RefreshInfo and RefreshList later use.
        base.Awake();
        Smart.BeginSearch(this);
        {
            m_objSelectedItemCommon = Smart.IN("obj_left/obj_selecteditem_common").gameObject;
            textDesc = Smart.CHILD<Text>("obj_desc/txt_desc");
            textSellDesc = Smart.CHILD<Text>("Price/PriceText");
            btnUse = Smart.CHILD<Button>("BtnUse");
            btnBuy = Smart.CHILD("BtnBuy").gameObject;
            textBtnUse = Smart.CHILD<Text>("BtnUse/Text");
            objBtnUseIcon[0] = Smart.CHILD("BtnUse/IconUse").gameObject;
            objBtnUseIcon[1] = Smart.CHILD("BtnUse/IconSource").gameObject;
            objBtnUseIcon[2] = Smart.CHILD("BtnUse/IconCompose").gameObject;
            m_trObjItemInfo = Smart.CHILD<Transform>("obj_item_info");
            Smart.IN("obj_item_info");
            {
                textName = Smart.CHILD<Text>("txt_name");
                textAmount = Smart.CHILD<Text>("txt_amount");
                slotInfo = Smart.CHILD<DynamicSlot>("slot_item");
            }
            Smart.OUT();
        }
        Smart.OUT();

        Smart.IN("obj_right/obj_item_list");
        {
            trScrollRect = Smart.CHILD<RectTransform>("scrollrect_group/obj_content");
            scrollRect = Smart.CHILD<ScrollRect>("scrollrect_group");
            // Exactly one tab group is active: the normal tabs outside the piece view, and
            // TabGroupPiece inside it.
            GameObject objTabGroup = Smart.CHILD("obj_tab_group").gameObject;
            objTabGroup.SetActive(!Info.bShowPieceInven);
            objTabGroup = Smart.CHILD("TabGroupPiece").gameObject;
            objTabGroup.SetActive(Info.bShowPieceInven);
        }
        Smart.OUT();

        // Builds the snapshot once from the account data as it is now; after this only
        // RefreshItemList and RefreshChildPopupClose change it.
        Init();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (PageInven.obj == this)
        {
            PageInven.obj = null;
        }
    }

    /// <summary>
    /// Places one cell at grid position idx inside trScrollRect: a DynamicSlot for a real entry, or
    /// an EmptySlot prefab when eType is None. Real cells are added to listInvenSlot, and the tab's
    /// first cell also fills the detail panel.
    /// </summary>
    private void CreateSlot(DynamicSlot.ESlotType eType, short sID, int nAmount)
    {
        string name = eType != DynamicSlot.ESlotType.None ? "DynamicSlot" : "EmptySlot";
        GameObject gameObject = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(name));
        // Cells are named Elt0, Elt1 and so on, in placement order.
        gameObject.name = string.Concat("Elt", this.idx.ToString());
        RectTransform component = (RectTransform)gameObject.transform;
        component.SetParent(this.trScrollRect);
        component.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
        component.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
        UtilSys.JUtil.InitTransform(component);
        // The 150-unit cell is drawn at 60% scale, which is why the offsets below are also
        // multiplied by 0.6.
        component.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        // Starts a new row when idx reaches a nonzero multiple of fVerticalCnt: with 4 columns,
        // idx 4 starts row 1 and idx 8 starts row 2.
        if ((float)this.idx >= this.fVerticalCnt && (float)this.idx % this.fVerticalCnt == 0f)
        {
            this.fHorizontalVal += 1f;
            this.fVerticalVal = 0f;
        }
        // With a 150-unit rect and an 18-unit gap, column 2 gives x = (-255 + 2*168)*0.6 = 48.6,
        // and row 1 gives y = (-15 - 75 - 168)*0.6 = -154.8.
        float single = ((float)-255 + this.fVerticalVal * (component.rect.width + 18f)) * 0.6f;
        float height = ((float)-15 - component.rect.height / 2f - this.fHorizontalVal * (component.rect.height + 18f)) * 0.6f;
        // Anchoring both corners to the top centre makes anchoredPosition an offset from the top
        // middle of the content.
        component.anchorMin = new Vector2(0.5f, 1f);
        component.anchorMax = new Vector2(0.5f, 1f);
        component.anchoredPosition = new Vector2(single, height);
        this.fVerticalVal += 1f;
        if (eType != DynamicSlot.ESlotType.None)
        {
            DynamicSlot invenSlot = component.GetComponent<DynamicSlot>();
            invenSlot.slotType = eType;
            invenSlot.showPiece = Info.bShowPieceInven;
            if (eType != DynamicSlot.ESlotType.UnitInven)
            {
                if (eType != DynamicSlot.ESlotType.ConsumeItemInven)
                {
                    invenSlot.SetItemID(sID, nAmount);
                }
                else
                {
                    invenSlot.SetConsumeItemID(sID, nAmount, (long)-1, DynamicSlot.ESlotType.ConsumeItemInven);
                }
            }
            else
            {
                invenSlot.SetUnitID(sID, nAmount, (byte)0);
            }
            this.listInvenSlot.Add(invenSlot);
            // Padding cells always come after every real cell, so idx 0 is the first real entry
            // whenever the tab has one; an empty tab leaves the detail panel as it was.
            if (this.idx == 0)
            {
                this.RefreshInfo(eType, sID, nAmount);
            }
            invenSlot.Optimize();
        }
        this.idx++;
    }

    /// <summary>
    /// Rebuilds listSetSlot from the account's four dictionaries in the order consumables, items,
    /// item pieces, unit pieces, and skips counts of zero or less. Grid order follows this order
    /// and each dictionary's enumeration order.
    /// </summary>
    private void Init()
    {
        this.listSetSlot.Clear();
        foreach (KeyValuePair<long, JConsumeItemInfo> dictComsumeItem in Info.jAccountInfo.m_dictComsumeItem)
        {
            if (dictComsumeItem.Value.m_nConsumeItemCnt <= 0)
            {
                continue;
            }
            ConsumeItem_config byEntry = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>((int)dictComsumeItem.Value.m_sConsumeItemID);
            if (byEntry == null)
            {
                continue;
            }
            // Consumable types 1 and 2 go to the consume tab and 3 and 4 to the etc tab; any other
            // type keeps eNone, which both the eAll and eAllPiece tabs exclude.
            PageInven.EInvenTabType eInvenTabType = PageInven.EInvenTabType.eNone;
            if (byEntry.Type == 1 || byEntry.Type == 2)
            {
                eInvenTabType = PageInven.EInvenTabType.eConsume;
            }
            else if (byEntry.Type == 3 || byEntry.Type == 4)
            {
                eInvenTabType = PageInven.EInvenTabType.eEtc;
            }
            this.listSetSlot.Add(new InfoSetSlot(eInvenTabType, DynamicSlot.ESlotType.ConsumeItemInven, dictComsumeItem.Value.m_sConsumeItemID, dictComsumeItem.Value.m_nConsumeItemCnt));
        }
        foreach (KeyValuePair<long, JItemInfo> item in Info.jAccountInfo.m_dictItem)
        {
            if (item.Value.m_nItemCnt <= 0)
            {
                continue;
            }
            this.listSetSlot.Add(new InfoSetSlot(PageInven.EInvenTabType.eItem, DynamicSlot.ESlotType.ItemInven, item.Value.m_sItemID, item.Value.m_nItemCnt));
        }
        foreach (KeyValuePair<long, JItemPieceInfo> dictItemPiece in Info.jAccountInfo.m_dictItemPiece)
        {
            if (dictItemPiece.Value.m_nItemPieceCnt <= 0)
            {
                continue;
            }
            // Pieces of items whose config needs no pieces to compose are left out entirely.
            if (this.IsPieceItemFilter(dictItemPiece.Value.m_sItemPieceID))
            {
                continue;
            }
            this.listSetSlot.Add(new InfoSetSlot(PageInven.EInvenTabType.eItemPiece, DynamicSlot.ESlotType.ItemInven, dictItemPiece.Value.m_sItemPieceID, dictItemPiece.Value.m_nItemPieceCnt));
        }
        foreach (KeyValuePair<long, JUnitPieceInfo> dictUnitPiece in Info.jAccountInfo.m_dictUnitPiece)
        {
            if (dictUnitPiece.Value.m_nUnitPieceCnt <= 0)
            {
                continue;
            }
            InfoSetSlot infoSetSlot = new InfoSetSlot(PageInven.EInvenTabType.eUnitPiece, DynamicSlot.ESlotType.UnitInven, dictUnitPiece.Value.m_sUnitPieceID, dictUnitPiece.Value.m_nUnitPieceCnt);
            this.listSetSlot.Add(infoSetSlot);
        }
    }

    /// <summary>
    /// Returns true when the item's config exists and CompReqPieceCnt is 0; an item with no config
    /// is kept.
    /// </summary>
    private bool IsPieceItemFilter(short sID)
    {
        bool filtered = false;
        Item_config byEntry = ConfigMgr.getInstance().getByEntry<Item_config>((int)sID);
        if (byEntry != null && byEntry.CompReqPieceCnt == 0)
        {
            filtered = true;
        }
        return filtered;
    }

    private void OnEnable()
    {
        PageInven.obj = this;
    }

    /// <summary>
    /// Shows only the icon at idx_visible; any index outside 0 to 2 hides all three.
    /// </summary>
    private void RefreshBtnUseIcon(int idx_visible)
    {
        for (int i = 0; i < (int)this.objBtnUseIcon.Length; i++)
        {
            this.objBtnUseIcon[i].SetActive(i == idx_visible);
        }
    }

    /// <summary>
    /// Rebuilds the snapshot from account data and redraws the tab that was open. Clearing
    /// m_eCurTabType first keeps RefreshSlotList from returning early on the unchanged tab.
    /// </summary>
    private void RefreshChildPopupClose()
    {
        int prevTabType = (int)this.m_eCurTabType;
        this.m_eCurTabType = PageInven.EInvenTabType.eNone;
        this.Init();
        this.RefreshSlotList(prevTabType);
    }

    /// <summary>
    /// Writes nCnt into every snapshot entry and live slot for sItemID, then shows that entry in
    /// the detail panel.
    /// </summary>
    private void RefreshItemList(PageInven.EInvenTabType eTabType, DynamicSlot.ESlotCategory eCategory, DynamicSlot.ESlotType eSlotType, short sItemID, int nCnt)
    {
        foreach (InfoSetSlot listSetSlot in this.listSetSlot)
        {
            // Snapshot entries match by tab, except consumables, which match by slot type: Init
            // may file them under eConsume, eEtc or eNone, while the public overload always maps
            // them to eConsume.
            if (listSetSlot.eTabType != eTabType && !(eSlotType == DynamicSlot.ESlotType.ConsumeItemInven && listSetSlot.eSlotType == eSlotType))
            {
                continue;
            }
            if (listSetSlot.sID != sItemID)
            {
                continue;
            }
            // InfoSetSlot is a class, so this assignment changes the stored entry and not a copy.
            listSetSlot.nAmount = nCnt;
        }
        foreach (DynamicSlot listInvenSlot in this.listInvenSlot)
        {
            // Live slots match by category and ID; only the current tab's cells exist, so other
            // tabs take the count from the snapshot when they are next built.
            if (listInvenSlot.slotCategory != eCategory)
            {
                continue;
            }
            if (listInvenSlot.slotID != sItemID)
            {
                continue;
            }
            switch (eCategory)
            {
                case DynamicSlot.ESlotCategory.Item:
                    {
                        listInvenSlot.SetItemID(sItemID, nCnt);
                        break;
                    }
                case DynamicSlot.ESlotCategory.ConsumeItem:
                    {
                        listInvenSlot.SetConsumeItemID(sItemID, nCnt, (long)-1, DynamicSlot.ESlotType.ConsumeItemInven);
                        break;
                    }
                case DynamicSlot.ESlotCategory.Unit:
                    {
                        listInvenSlot.SetUnitID(sItemID, nCnt, (byte)0);
                        break;
                    }
            }
        }
        this.RefreshInfo(eSlotType, sItemID, nCnt);
    }

    /// <summary>
    /// Creates cells for the snapshot entries that belong to tab eType, pads the grid with empty
    /// cells, sizes the scroll content and shows the selection panel only if a real cell exists.
    /// Callers reset idx, the row and column counters and listInvenSlot first, as RefreshSlotList
    /// does.
    /// </summary>
    private void RefreshList(PageInven.EInvenTabType eType)
    {
        bool skipSlot;
        bool hasSlots;
        foreach (InfoSetSlot listSetSlot in this.listSetSlot)
        {
            // eAll shows every entry filed before eAllPiece in the enum and leaves out pieces and
            // eNone entries.
            if (eType == PageInven.EInvenTabType.eAll && listSetSlot.eTabType >= PageInven.EInvenTabType.eAllPiece)
            {
                continue;
            }
            if (eType != PageInven.EInvenTabType.eAllPiece)
            {
                skipSlot = (eType == PageInven.EInvenTabType.eAll ? false : listSetSlot.eTabType != eType);
            }
            else
            {
                // eAllPiece shows unit pieces and item pieces only, again hiding item pieces whose
                // item needs no pieces to compose.
                if (listSetSlot.eTabType < PageInven.EInvenTabType.eAllPiece || listSetSlot.eTabType == PageInven.EInvenTabType.eNone || listSetSlot.eSlotType == DynamicSlot.ESlotType.ItemInven && this.IsPieceItemFilter(listSetSlot.sID))
                {
                    continue;
                }
                skipSlot = false;
            }
            if (skipSlot)
            {
                continue;
            }
            this.CreateSlot(listSetSlot.eSlotType, listSetSlot.sID, listSetSlot.nAmount);
        }
        // Pads to a whole row and to at least 20 cells: 7 entries give max(2*4, 20) = 20 cells, so
        // 13 are empty; 22 entries give max(6*4, 20) = 24, so 2 are empty.
        int cellCount = Mathf.Max(Mathf.CeilToInt((float)this.idx / 4f) * 4, 20);
        for (int i = this.idx; i < cellCount; i++)
        {
            this.CreateSlot(DynamicSlot.ESlotType.None, -1, 0);
        }
        if (this.listInvenSlot.Count <= 0)
        {
            this.trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
        }
        else
        {
            // Content height reaches the bottom edge of the last real cell plus a 16-unit margin;
            // with no real cell it is fixed at 100.
            RectTransform rectTransform = (RectTransform)this.listInvenSlot[this.listInvenSlot.Count - 1].transform;
            float single = rectTransform.anchoredPosition.y - rectTransform.rect.height / 2f;
            this.trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -single + 16f);
        }
        GameObject gameObject = this.m_objSelectedItemCommon;
        hasSlots = (this.listInvenSlot.Count > 0);
        gameObject.SetActive(hasSlots);
    }

    /// <summary>
    /// Switches the grid to tab nType, read as an EInvenTabType value. It returns if that tab is
    /// already shown; otherwise it resets the layout state, removes the old cells, rebuilds them
    /// and scrolls to the top.
    /// </summary>
    private void RefreshSlotList(int nType)
    {
        PageInven.EInvenTabType eInvenTabType = (PageInven.EInvenTabType)nType;
        if (this.m_eCurTabType == eInvenTabType)
        {
            return;
        }
        this.m_eCurTabType = eInvenTabType;
        this.idx = 0;
        this.fHorizontalVal = 0f;
        this.fVerticalVal = 0f;
        this.listInvenSlot.Clear();
        // Object.Destroy takes effect at the end of the frame, so childCount and the child indices
        // stay stable while this loop runs.
        for (int i = 0; i < this.trScrollRect.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.trScrollRect.GetChild(i).gameObject);
        }
        this.RefreshList(eInvenTabType);
        ScrollBarPos.Set(this.scrollRect, ScrollBarPos.EScrollBarPos.Top);
    }

    /// <summary>
    /// Marks as selected each live cell whose ID equals sID and whose category fits eType, and
    /// clears the flag on every other cell.
    /// </summary>
    private void RefreshSlotSelected(DynamicSlot.ESlotType eType, short sID)
    {
        foreach (DynamicSlot listInvenSlot in this.listInvenSlot)
        {
            bool isMatch = false;
            if (listInvenSlot.slotID == sID)
            {
                switch (eType)
                {
                    case DynamicSlot.ESlotType.ConsumeItemInven:
                        {
                            if (listInvenSlot.slotCategory != DynamicSlot.ESlotCategory.ConsumeItem)
                            {
                                break;
                            }
                            isMatch = true;
                            break;
                        }
                    case DynamicSlot.ESlotType.ItemInven:
                        {
                            if (listInvenSlot.slotCategory != DynamicSlot.ESlotCategory.Item)
                            {
                                break;
                            }
                            isMatch = true;
                            break;
                        }
                    case DynamicSlot.ESlotType.UnitInven:
                        {
                            if (listInvenSlot.slotCategory != DynamicSlot.ESlotCategory.Unit)
                            {
                                break;
                            }
                            isMatch = true;
                            break;
                        }
                }
            }
            listInvenSlot.isSelect = isMatch;
        }
    }

    /// <summary>
    /// Opens PopupGainPlace for the detail panel's entry by way of Info.curSelGainID with gain type
    /// 0; nothing opens when no entry is shown.
    /// </summary>
    private void ViewGainPlace()
    {
        short slotID = (short)this.slotInfo.slotID;
        if (slotID == -1)
        {
            return;
        }
        Info.curSelGainID = slotID;
        Info.curSelGainType = 0;
        PageMgr.Add("PopupGainPlace");
    }

    public enum EBagTabType
    {
        eAll,
        eEquip,
        eExclusiveWeapon,
        eOrderForArrest,
        eOther,
        eNone
    }

    /// <summary>
    /// Order matters: RefreshList treats every value from eAllPiece on as a piece or unfiled tab,
    /// and Start passes the raw values 0 (eAll) and 4 (eAllPiece).
    /// </summary>
    public enum EInvenTabType
    {
        eAll,
        eItem,
        eConsume,
        eEtc,
        eAllPiece,
        eUnitPiece,
        eItemPiece,
        eNone
    }

    /// <summary>
    /// One owned entry in the snapshot; after construction only nAmount changes, written by
    /// RefreshItemList.
    /// </summary>
    private class InfoSetSlot
    {
        public DynamicSlot.ESlotType eSlotType;

        public PageInven.EInvenTabType eTabType;

        public int nAmount;

        public short sID;

        public InfoSetSlot(PageInven.EInvenTabType eTab, DynamicSlot.ESlotType eSlot, short id, int cnt)
        {
            this.eTabType = eTab;
            this.eSlotType = eSlot;
            this.sID = id;
            this.nAmount = cnt;
        }
    }
}
