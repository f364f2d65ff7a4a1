/*
 * Drives one UI slot that shows a unit, an item, a consumable, equipment, a gem, personal
 * equipment or a currency. Awake builds it from child objects that it finds by name. Callers fill
 * the slot through one of the Set* entry points, which look up config records, store the record or
 * info object in fields, and set the icon, frame, amount, level and star children. The stored slot
 * type then picks the category that slotID, slotUID, ClickEvent and the tooltip text getters read.
 * Init or Reset clears the stored records before a slot is reused. Each slot joins a static list
 * in Awake and leaves it in OnDestroy, so RefreshSlot can redraw every slot showing a changed unit
 * or piece of equipment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using UtilSys;
using ContainerSys;

/// <summary>
/// resizeRate comes from SwapResizable; ResizeElt and SetGradeStar multiply it into child sizes and
/// font sizes.
/// </summary>
public class DynamicSlot : SwapResizable
{
    /// <summary>
    /// The slot type decides the category returned by slotCategory and the branch taken in the
    /// click handlers. Gold, Cubic, ArenaPoint, ItemReward, ConsumeItemReward, RewardShow,
    /// UnitIconOnly, UnitLvup, CombatTeamHero and UnitPiece-free types such as None map to category
    /// None or to no click action.
    /// </summary>
    public enum ESlotType
    {
        None,
        UnitInven,          //유닛
        UnitPartyInven,
        UnitPartyList,
        UnitLbyInven,
        UnitLbyParty,
        UnitItemUpgrade,
        UnitRewardGauge,
        UnitIconOnly,
        ItemInven,          //아이템
        ConsumeItemInven,   //소비아이템
        EquipItemUpgrade,   //장비아이템(식단)
        EquipItemList,      //장비아이템(리스트)
        EquipItemInfo,      //장비아이템(상세정보)
        ItemComposeProg,    //조합아이템(진행창)
        ItemComposeMat,     //조합아이템(재료창)
        Gold, //골드
        Cubic,   //큐빅
        ArenaPoint,
        UnitPiece,
        ItemPiece,
        ItemReward,
        ConsumeItemReward,
        ArenaEnemy,
        ArenaPartyInven,
        ArenaPartyList,
        AbyssPartyInven,
        AbyssPartyList,
        DwarvenPartyInven,
        DwarvenPartyList,
        RewardShow,
        ChangeLeaderUnit,
        GuildDunInven,
        UnitLvup,
        CombatSelHero,
        CombatTeamHero,
        personnalItem,
        orderForarres,
    }

    /// <summary>
    /// Coarse grouping derived from the slot type by slotCategory; slotID, slotUID, slotEntry and
    /// ClickEvent all switch on it rather than on the slot type itself.
    /// </summary>
    public enum ESlotCategory
    {
        None,
        Unit,
        Item,
        ConsumeItem,
        EquipItem,
        UnitPiece,
        ItemPiece,
        personalItem,
        orderForarres,
    }
    /// <summary>
    /// Registry of live slots, filled in Awake and emptied in OnDestroy; the static RefreshSlot
    /// methods walk it to find slots showing a given unit or equipment.
    /// </summary>
    private static List<DynamicSlot> dynamicSlots = new List<DynamicSlot>();
    /// <summary>
    /// When true, OffLevel keeps the level text and its background. Init and Reset both set it back
    /// to false, so a caller must set it again after every clear.
    /// </summary>
    public bool dontDestroyLv;
    /// <summary>
    /// Upper bound for unit grades accepted by _set_unitframe; grade 0 or anything above this value
    /// gets the empty frame.
    /// </summary>
    public const int MAX_GRADE = 5;
    
    [HideInInspector]
    public long m_nEquipItemOwner = -1;
    
    /// <summary>
    /// Caller-supplied values; for ArenaEnemy slots UnitClickEvent truncates vals[0] to int and
    /// passes it to PageArena, so the array must hold at least one entry there.
    /// </summary>
    public float[] vals;
    /// <summary>
    /// UID forwarded to PageAllItemBag on item clicks. SetConsumeItemID overwrites it with its own
    /// argument, which is -1 by default.
    /// </summary>
    public long lUid = -1;
    /// <summary>
    /// Shared index whose meaning follows the setter: the equipment slot index for
    /// SetEquipItemInfo, the PerEquip entry for SetPersonalItemID(int), the gem config ID for
    /// SetNewUnitEquipItem(int). slotID returns it for both the EquipItem and personalItem
    /// categories.
    /// </summary>
    private int m_nEquipItemIdx = -1;
    private DynamicSlot.ESlotType m_eSlotType = DynamicSlot.ESlotType.ItemInven;
    /// <summary>
    /// Currency kind stored by SetETC. GetItemDesc tests it before any config record, so it has to
    /// be cleared to eNone (Init, Reset) before the slot shows something else.
    /// </summary>
    private JClass.EMoneyType eType;
    
    private GUIEffect gui_eff;
    private AlarmIcon m_alarmLevelUp;
    private AlarmIcon m_alarmPromotion;
    private bool m_bShowPiece;
    private Button m_btn;
    private ButtonEffect m_btnEff;
    private Color[] m_colOnUse;
    /// <summary>
    /// Config records for the shown entity. GetItemDesc and GetItemName check unit, then item, then
    /// consumable, and the first non-null one wins, which is why Init nulls all of them.
    /// </summary>
    private FastBuf.ConsumeItem_config m_dictConsumeItem;
    private FastBuf.Equip_config m_dictEquipItem;
    private FastBuf.Item_config m_dictItem;
    private FastBuf.Unit_config m_dictUnit;
  
    /// <summary>
    /// Personal equipment shown by SetPersonalItemID; GetItemDesc, GetItemName and GetLevel read
    /// its EquipID back from config.
    /// </summary>
    private PersonalEquip m_personalEquip;
    /// <summary>
    /// Set by SetNewCommonID and SetNewUnitEquipItem(int). A DropType of eGemstone makes the name,
    /// description and level code read gem config through ItemConfigId.
    /// </summary>
    private JClass.JNewCommonItemInfo m_CommonItemInfo;       /*新的通用接口的各种道具*/

    private Image m_imgDisableMark;
    private Image m_imgFrame;
    /// <summary>
    /// Sprite selector on the Frame child. SetFrameByName and SetFrameByIndex act only when both it
    /// and the frame image were found in Awake, and do nothing otherwise.
    /// </summary>
    private UUISpriteSelector m_uUISpriteSelector; 
    private Image m_imgFrameOver;
    private Image m_imgGauge;
    private Image m_imgRevival;
    private Image m_imgIcon;
    private Image m_imgShine;
    private Image m_imgOnUse;
    private Image m_imgPiece;
    private JClass.JConsumeItemInfo m_infoConsumeItem;
    private JClass.JEquipmentInfo m_infoEquipItem;
    private JClass.JItemInfo m_infoItem;
    private JClass.JUnitInfo m_infoUnit;
    private GradeStar m_jGradeStar;
    private int m_nAmount;
    private GameObject m_objCheck;
    private GameObject m_objFrameOutline;
    private GameObject m_objOtherIcon;
    private GameObject m_objSelected;
    private GameObject m_objUnknown;
    private Text m_textAmount;
    private Image m_imgAmountBg;
    private Text m_textLv;
    private Image m_imgLvBg;
    private Text m_textName;
    private Image m_imgStarBg;
    private AlarmIcon needItemAlarmIcon;
    /// <summary>
    /// Read only by SetGradeStar. While false, the star size is multiplied by resizeRate.
    /// </summary>
    bool star_resized = false;
    /// <summary>
    /// Full width of the gauge fill, captured from sizeDelta.x on the first _set_gauge call; 0
    /// means not yet captured.
    /// </summary>
    private float width_max_gauge;
    private Text m_textSpecial;
    private Image m_imgSpecial;
    public GameObject prefabNeedItemAlarmIcon;
    /// <summary>
    /// Gem instance from SetNewUnitEquipItem(UnitEquipItem). It takes precedence over
    /// m_CommonItemInfo for the gem ID, and its extra attributes are appended in GetItemDesc.
    /// </summary>
    private UnitEquipItem newUnitEquipItem;                 //普通宝石、元素宝石的属性

    /// <summary>
    /// Optional FirstPassed child; only SetRewardInfo(JRewardInfo) toggles it.
    /// </summary>
    private GameObject objFirstPassedFlg;

    /// <summary>
    /// Attaches an alarm icon keyed by item ID. Nothing happens when no prefab is assigned.
    /// </summary>
    public void AddNeedItemAlarmIcon(int itemID, float size = 40)
    {
        if(prefabNeedItemAlarmIcon == null) return;
        // Created only once per slot. The prefab copy is parented to the slot, its transform is
        // reset, it is anchored to the top-right corner (anchor 1,1) and moved 10 units in on both
        // axes, and it is sized square. Init destroys it again.
        if (needItemAlarmIcon == null)
        {
            GameObject icon = ContainerMonitor.Instantiate<GameObject>(prefabNeedItemAlarmIcon);
            icon.name = "NeedItemAlarmIcon";
            RectTransform icon_rt = icon.transform as RectTransform;
            icon_rt.SetParent(transform);
            JUtil.InitTransform(icon_rt);
            icon_rt.anchorMin = Vector2.one;
            icon_rt.anchorMax = Vector2.one;
            icon_rt.anchoredPosition = Vector2.one*-10;
            icon_rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
            icon_rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
            needItemAlarmIcon = icon.GetComponent<AlarmIcon>();
        }
        // Repeated calls only replace the item ID carried in param; they do not create a second
        // icon.
        needItemAlarmIcon.param = itemID;
    }


    /// <summary>
    /// Shows a currency. Only gold, cubic and arena point change slotType; other money kinds keep
    /// the previous slot type but still store eType, which GetItemDesc and GetItemName use.
    /// </summary>
    public void SetETC(JClass.EMoneyType eMoneyType, int nValue)
    {
        string strResName = MoneyInfo.GetIconName(eMoneyType);
        switch (eMoneyType)
        {
            case JClass.EMoneyType.eGold:
                slotType = DynamicSlot.ESlotType.Gold;
                break;
            case JClass.EMoneyType.eCubic:
                slotType = DynamicSlot.ESlotType.Cubic;
                break;
            case JClass.EMoneyType.eArenaPoint:
                slotType = DynamicSlot.ESlotType.ArenaPoint;
                break;
        }
        eType = eMoneyType;
        // The icon name comes from MoneyInfo; the amount text stays hidden when nValue is 0 or
        // negative.
        _set_icon(strResName);
        _set_amount(nValue);
        if (m_imgFrame != null)
        {
            m_imgFrame.gameObject.SetActive(true);
            // _set_itemframe(0) sets frame index 0 and the on-use colour at index 0.
            // SetFrameByName then replaces the frame sprite with the white frame.
            _set_itemframe(0);
            SetFrameByName("Dynamic_FrameWhite");
        }
        // Currency slots are not clickable.
        SetBtnEnable(false);
    }

    /// <summary>
    /// Routes a reward to the matching setter by its reward type. Anything between eMinMoney and
    /// eMaxMoney (exclusive), plus eUnitExp, is drawn as currency and returns early. Every path
    /// registers the slot with TooltipCreator exactly once.
    /// </summary>
    public void SetRewardInfo(JClass.JRewardInfo infoReward, bool isShowFistPassedFlg = false)
    {
        // The same raw byte is read both as EMoneyType for the currency range test and as
        // ERandomBoxRewardType for the switch below, so the two enums must agree on these numbers.
        JClass.EMoneyType eMoneyType = (JClass.EMoneyType)infoReward.m_byRewardType;
        
        if (objFirstPassedFlg != null)
        {
            objFirstPassedFlg.SetActive(isShowFistPassedFlg);
        }
        // Both bounds are exclusive. The item kinds and the two markers fall through to the
        // reward-type switch.
        if ((eMoneyType > JClass.EMoneyType.eMinMoney && eMoneyType < JClass.EMoneyType.eMaxMoney)
            || eMoneyType == JClass.EMoneyType.eUnitExp)
        {
            SetETC((JClass.EMoneyType)infoReward.m_byRewardType, infoReward.m_nRewardValue);
            TooltipCreator.Add(this);
            return;
        }
        // Cleared before every non-currency reward so that a reused slot does not keep a piece
        // mark; only the piece cases turn it back on.
        showPiece = false;
        switch ((JDict.ERandomBoxRewardType)eMoneyType)
        {

            // A whole unit is drawn with amount 0, so no amount text shows. CreateGrade is passed
            // on, but SetGradeStarEx only hides the star objects.
            case JDict.ERandomBoxRewardType.eUnit:
                    slotType = DynamicSlot.ESlotType.UnitPiece;
                    SetUnitID(infoReward.m_sRewardID, 0);
                    FastBuf.Unit_config fb = ConfigMgrHelper.GetUnitOrMonsterInfo(infoReward.m_sRewardID);
                    if (fb != null)
                    {
                         SetGradeStarEx((byte)fb.CreateGrade, GradeStar.eSort.Left);
                    }
                    break;
            case JDict.ERandomBoxRewardType.eUnitPiece:
                    showPiece = true;
                    slotType = DynamicSlot.ESlotType.UnitPiece;
                    SetUnitID(infoReward.m_sRewardID, infoReward.m_nRewardValue);
                    break;
            // Items and item pieces share this case; the piece kind is told apart by comparing the
            // money-type value, and switches to ItemPiece with the piece flag set.
            case JDict.ERandomBoxRewardType.eItem:
            case JDict.ERandomBoxRewardType.eItemPiece:
                    slotType = DynamicSlot.ESlotType.ItemReward;
                    if(eMoneyType == JClass.EMoneyType.eItemPiece)
                    {
                        showPiece = true;
                        slotType = DynamicSlot.ESlotType.ItemPiece;
                    }
                    SetItemID(infoReward.m_sRewardID, infoReward.m_nRewardValue);
                    break;
            case JDict.ERandomBoxRewardType.eConsumeItem:
                    slotType = DynamicSlot.ESlotType.ConsumeItemReward;
                    SetConsumeItemID(infoReward.m_sRewardID, infoReward.m_nRewardValue);
                    break;
            // Gems go through the common-item path, which stores a JNewCommonItemInfo that the
            // name and description getters read later.
            case JDict.ERandomBoxRewardType.eGemstone:
                    SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, infoReward.m_sRewardID, infoReward.m_nRewardValue);
                    break;
            // Personal equipment builds a PersonalEquip with no owner unit and shows it with the
            // reward amount.
            case JDict.ERandomBoxRewardType.ePersonEquip:
                    SetPersonEquip(infoReward);
                    break;
        }

        TooltipCreator.Add(this);
    }

    /// <summary>
    /// Same routing for bag entries. Unlike the JRewardInfo overload, eUnitExp is not treated as
    /// currency, ConfigId is narrowed to short for most setters, and TooltipCreator.Add gets false
    /// as its second argument.
    /// </summary>
    public void SetRewardInfo(BagItemInfo infoReward)
    {
        JClass.EMoneyType eMoneyType = (JClass.EMoneyType)infoReward.Type;
        if ((eMoneyType > JClass.EMoneyType.eMinMoney && eMoneyType < JClass.EMoneyType.eMaxMoney))
        {
            SetETC((JClass.EMoneyType)infoReward.Type, infoReward.Num);
            TooltipCreator.Add(this,false);
            return;
        }
        showPiece = false;
        switch ((JDict.ERandomBoxRewardType)eMoneyType)
        {
            case JDict.ERandomBoxRewardType.eUnit:
                slotType = DynamicSlot.ESlotType.UnitPiece;
                SetUnitID((short)infoReward.ConfigId, 0);
                FastBuf.Unit_config fb = ConfigMgrHelper.GetUnitOrMonsterInfo(infoReward.ConfigId);
                if (fb != null)
                {
                    SetGradeStarEx((byte)fb.CreateGrade, GradeStar.eSort.Left);
                }
                break;
            case JDict.ERandomBoxRewardType.eUnitPiece:
                showPiece = true;
                slotType = DynamicSlot.ESlotType.UnitPiece;
                SetUnitID((short)infoReward.ConfigId, infoReward.Num);
                break;
            case JDict.ERandomBoxRewardType.eItem:
            case JDict.ERandomBoxRewardType.eItemPiece:
                slotType = DynamicSlot.ESlotType.ItemReward;
                if (eMoneyType == JClass.EMoneyType.eItemPiece)
                {
                    showPiece = true;
                    slotType = DynamicSlot.ESlotType.ItemPiece;
                }
                SetItemID((short)infoReward.ConfigId, infoReward.Num);
                break;
            case JDict.ERandomBoxRewardType.eConsumeItem:
                slotType = DynamicSlot.ESlotType.ConsumeItemReward;
                SetConsumeItemID((short)infoReward.ConfigId, infoReward.Num);
                break;
            case JDict.ERandomBoxRewardType.eGemstone:
                SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, (short)infoReward.ConfigId, infoReward.Num);
                break;
            case JDict.ERandomBoxRewardType.ePersonEquip:
                SetPersonEquip(infoReward);
                break;
        }

        TooltipCreator.Add(this,false);
    }

    //Join GuildWelfare Rewards At 2016.12.20
    public void SetGuildWelfareInfo(int sID, int nCnt, bool bAddToCreator = true)
    {
        SetConsumeItemID(sID, nCnt);
        if(bAddToCreator)
            TooltipCreator.Add(this);
    }

    /// <summary>
    /// Draws a shop product by its product type and registers the tooltip unless bAddToCreator is
    /// false. Product types not listed leave the slot as it was but still register it.
    /// </summary>
    public void SetShopInfo(JClass.JShopInfo info,bool bAddToCreator = true)
    {
        switch ((JClass.EMoneyType)info.m_byProductType)
        {
            // showPiece is only set to true in this method, never reset, so non-piece products
            // keep whatever flag the slot already had unless Init ran first.
            case JClass.EMoneyType.eUnitPiece:
                showPiece = true;
                SetUnitID(info.m_sProductID, info.m_nProductCount);
                break;
            // Items and item pieces also get a need-item alarm icon carrying the product ID.
            case JClass.EMoneyType.eItem:
                SetItemID(info.m_sProductID, info.m_nProductCount);
                AddNeedItemAlarmIcon(info.m_sProductID);
                break;
            case JClass.EMoneyType.eItemPiece:
                showPiece = true;
                SetItemID(info.m_sProductID, info.m_nProductCount);
                AddNeedItemAlarmIcon(info.m_sProductID);
                break;
            case JClass.EMoneyType.eConsumeItem:
                SetConsumeItemID(info.m_sProductID, info.m_nProductCount);
                break;
            case JClass.EMoneyType.ePersonEquip:
                SetPersonalItemID((int)info.m_sProductID , info.m_nProductCount);
                break;
            // Every currency kind listed falls through to SetETC, which draws the icon and the
            // count.
            case JClass.EMoneyType.eGold:
            case JClass.EMoneyType.eCubic:
            case JClass.EMoneyType.eArenaPoint:
            case JClass.EMoneyType.eGuildDonatePoint:
            case JClass.EMoneyType.eUserDonatePoint:
            case JClass.EMoneyType.eAbyssPoint:
            case JClass.EMoneyType.eLenusPoint:
            case JClass.EMoneyType.eGogi:
            case JClass.EMoneyType.eExp:
            case JClass.EMoneyType.eLabyrinthPoint:
            case JClass.EMoneyType.eMineCandle:
            case JClass.EMoneyType.eRestPoint:
            case JClass.EMoneyType.eGuildWarPoint:
            case JClass.EMoneyType.eGemCrystal:
            case JClass.EMoneyType.eDragonCoin:
                SetETC((JClass.EMoneyType)info.m_byProductType, info.m_nProductCount);
                break;
        }
        if(bAddToCreator)
            TooltipCreator.Add(this);
    }
    
    /// <summary>
    /// Same routing as SetShopInfo but from raw type, entry and count values. The eMinItem value
    /// draws a unit without a piece mark, and no need-item icon is attached.
    /// </summary>
    public void SetRechargeItemInfo(int itemType,int itemEntry,int itemCount,bool bAddToCreator = true)
    {
        switch ((JClass.EMoneyType)itemType)
        {
            case JClass.EMoneyType.eMinItem:
                showPiece = false;
                SetUnitID(itemEntry, itemCount);
                break;
            case JClass.EMoneyType.eUnitPiece:
                showPiece = true;
                SetUnitID(itemEntry, itemCount);
                break;
            case JClass.EMoneyType.eItem:
                SetItemID(itemEntry, itemCount);
                break;
            case JClass.EMoneyType.eItemPiece:
                showPiece = true;
                SetItemID(itemEntry, itemCount);
                break;
            case JClass.EMoneyType.eConsumeItem:
                SetConsumeItemID(itemEntry, itemCount);
                break;
            case JClass.EMoneyType.ePersonEquip:
                SetPersonalItemID(itemEntry , itemCount);
                break;
            case JClass.EMoneyType.eGold:
            case JClass.EMoneyType.eCubic:
            case JClass.EMoneyType.eArenaPoint:
            case JClass.EMoneyType.eGuildDonatePoint:
            case JClass.EMoneyType.eUserDonatePoint:
            case JClass.EMoneyType.eAbyssPoint:
            case JClass.EMoneyType.eLenusPoint:
            case JClass.EMoneyType.eGogi:
            case JClass.EMoneyType.eExp:
            case JClass.EMoneyType.eLabyrinthPoint:
            case JClass.EMoneyType.eMineCandle:
            case JClass.EMoneyType.eRestPoint:
            case JClass.EMoneyType.eGuildWarPoint:
            case JClass.EMoneyType.eGemCrystal:
            case JClass.EMoneyType.eDragonCoin:
                SetETC((JClass.EMoneyType)itemType, itemCount);
                break;
        }
        if(bAddToCreator)
            TooltipCreator.Add(this);
    }
    
    /// <summary>
    /// No-op until AddNeedItemAlarmIcon has created the icon.
    /// </summary>
    public void ShowNeedItemAlarmIcon(bool show)
    {
        if(needItemAlarmIcon == null) return;
        needItemAlarmIcon.gameObject.SetActive(show);
    }

  


    private void EtcClickEvent()
    {
        switch (m_eSlotType)
        {
            case ESlotType.Gold:
            case ESlotType.Cubic:
            case ESlotType.ArenaPoint:
                break;
        }
    }

    /// <summary>
    /// Reads the LevelUp alarm child found in Awake.
    /// </summary>
    public bool isLevelupAlarm
    {
        get
        {
            return m_alarmLevelUp.isVisible;
        }
    }

    public bool isPromtionAlarm
    {
        get
        {
            return m_alarmPromotion.isVisible;
        }
    }

    public FastBuf.Equip_config GetEquipItemDict()
    {
        return m_dictEquipItem;
    }

    /// <summary>
    /// The stored index is narrowed to byte, so the unset value -1 comes back as 255.
    /// </summary>
    public byte GetEquipItemIdx()
    {
        return (byte)m_nEquipItemIdx;
    }

    public JClass.JEquipmentInfo GetEquipItemInfo()
    {
        return m_infoEquipItem;
    }

    /// <summary>
    /// Shows a personal equipment record. An EquipID of -1 clears the slot through Init. A missing
    /// PerEquip config logs an error and leaves the slot as it was.
    /// </summary>
    public void SetPersonalItemID( PersonalEquip pe, int nAmount = 0)
    {
        if (pe.EquipID == -1)
        {
            Init();
            return;
        }
        FastBuf.PerEquip_config config = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(pe.EquipID);
        if (config==null)
        {
            GameDebug.LogError(" PerEquip_config is not have this EquipId____:" + pe.EquipID);
            return;
        }

        // The colour config is used only as an existence check; when it is missing, the frame
        // keeps its previous sprite.
        FastBuf.PerEquipColorInfo_config config1 = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquipColorInfo_config>(config.EquipEvo);

        m_personalEquip = pe;
       
        _set_icon(config.Icon);
        // Personal equipment shows no level, so both the level text and its background are hidden.
        m_textLv.gameObject.SetActive(false);
        m_imgLvBg.gameObject.SetActive(false);
        _set_amount(nAmount);
        if(config1 != null)
            SetFrameByIndex(config.EquipEvo-1);
        m_imgFrame.gameObject.SetActive(true);

    }

    /// <summary>
    /// ID-only variant: it stores the ID in m_nEquipItemIdx before any lookup, builds its own
    /// PersonalEquip, and never touches the amount text. A missing colour config returns before the
    /// icon is set.
    /// </summary>
    public void SetPersonalItemID(int EquipID , int nAmount = 0)
    {
        if (EquipID == -1)
        {
            Init();
            return;
        }
        m_nEquipItemIdx = EquipID;
        FastBuf.PerEquip_config config = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(EquipID);

        if (config == null)
        {
            GameDebug.LogError("PerEquip_config is not had this id _____: " + EquipID);
            return;
        }
        // A fresh PersonalEquip with only EquipID filled is enough for the name, description and
        // level getters, which read only EquipID.
        m_personalEquip = new PersonalEquip();
        m_personalEquip.EquipID = EquipID;
        FastBuf.PerEquipColorInfo_config config1 = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquipColorInfo_config>(config.EquipEvo);
        if (config1 == null)
        {
            GameDebug.LogError("PerEquipColorInfo_config is not had this id _____: " + config.EquipEvo);
            return;
        }

        _set_icon(config.Icon);
        m_textLv.gameObject.SetActive(false);
        m_imgLvBg.gameObject.SetActive(false);
        if (config1 != null)
            SetFrameByIndex(config.EquipEvo - 1);
        m_imgFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// Wraps a reward as a PersonalEquip with Id 0 and UnitID -1, that is, not worn by any unit,
    /// then shows it with the reward value as amount.
    /// </summary>
    public void SetPersonEquip(JClass.JRewardInfo rewardInfo)
    {
        if (rewardInfo == null)
        {
            GameDebug.LogError("SetPersonEquip___: JRewardInfo is null!");
            return;
        }
        PersonalEquip personalEquip = new PersonalEquip();
        personalEquip.EquipID = rewardInfo.m_sRewardID;
        personalEquip.Id = 0;
        personalEquip.UnitID = -1;
        SetPersonalItemID(personalEquip, rewardInfo.m_nRewardValue);
    }
    /// <summary>
    /// Bag-entry variant of the wrapper above, using ConfigId and Num.
    /// </summary>
    public void SetPersonEquip(BagItemInfo rewardInfo)
    {
        if (rewardInfo == null)
        {
            GameDebug.LogError("SetPersonEquip___: JRewardInfo is null!");
            return;
        }
        PersonalEquip personalEquip = new PersonalEquip();
        personalEquip.EquipID = rewardInfo.ConfigId;
        personalEquip.Id = 0;
        personalEquip.UnitID = -1;
        SetPersonalItemID(personalEquip, rewardInfo.Num);
    }
    //通用接口设置宝石
    public void SetNewCommonID(JDict.ERandomBoxRewardType type, int sConsumeItemID, int nAmount)
    {
        // The common info is stored before the type switch, so it is kept even when the gem config
        // lookup below fails and returns early.
        m_CommonItemInfo = new JClass.JNewCommonItemInfo();
        m_CommonItemInfo.DropType = (short)type;
        m_CommonItemInfo.ItemConfigId = sConsumeItemID;
        m_CommonItemInfo.ItemNum = nAmount;
        // Only eGemstone draws anything; any other type just leaves the stored info in place.
        switch(type)
        {
            case JDict.ERandomBoxRewardType.eGemstone:
                FastBuf.Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(sConsumeItemID);
                if (gemConfig == null)
                {
                    GameDebug.LogError("sConsumeItemID is not in Word!  sConsumeItemID is __:" + sConsumeItemID + "____Type__:" + JDict.ERandomBoxRewardType.eGemstone.ToString());
                    return;
                }
                // The frame sprite name, icon and level all come from the gem config, and the
                // level appears through the gem branch of _set_item_lv.
                SetFrameByName(gemConfig.Frame);
                m_imgFrame.gameObject.SetActive(true);
                _set_icon(gemConfig.Icon);
                _set_amount(nAmount);
                _set_item_lv(gemConfig.GemLv);
                break;
        }
    }
    //设置具体宝石装备
    public void SetNewUnitEquipItem(UnitEquipItem item)
    {
        // Null items are ignored. For a non-null item the gem config is assumed to exist.
        if (item != null)
        {
            newUnitEquipItem = item;
            FastBuf.Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(item.ConfigId);
            SetFrameByName(gemConfig.Frame);
            m_imgFrame.gameObject.SetActive(true);
            _set_icon(gemConfig.Icon);
            // An amount of -1 hides the amount text and stores -1 as m_nAmount.
            _set_amount(-1);
            _set_item_lv(gemConfig.GemLv);
        }
    }

    /// <summary>
    /// Shows a gem by config ID with no instance data. It builds a common info with ItemNum -1 so
    /// that the gem name, description and level paths work, and stores the ID in m_nEquipItemIdx.
    /// Unknown IDs change nothing.
    /// </summary>
    public void SetNewUnitEquipItem(int itemId)
    {
        FastBuf.Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(itemId);
        if (gemConfig != null)
        {
            m_nEquipItemIdx = itemId;
            JClass.JNewCommonItemInfo itemInfo = new JClass.JNewCommonItemInfo();
            itemInfo.ItemConfigId = itemId;
            itemInfo.ItemNum = -1;
            itemInfo.DropType = (short)JDict.ERandomBoxRewardType.eGemstone;
            m_CommonItemInfo = itemInfo;

            SetFrameByName(gemConfig.Frame);
            m_imgFrame.gameObject.SetActive(true);
            _set_icon(gemConfig.Icon);
            _set_amount(-1);
            _set_item_lv(gemConfig.GemLv);
        }
    }

    /// <summary>
    /// Draws only the frame and icon of a gem-making recipe. The amount, level and stored records
    /// are left as they were.
    /// </summary>
    public void SetGemForge(int gemMakeID)
    {
        FastBuf.GemMake_config gemMakeConfig = ConfigMgr.getInstance().getByEntry<FastBuf.GemMake_config>(gemMakeID);
        if (gemMakeConfig != null)
        {
            SetFrameByName(gemMakeConfig.Frame);
            m_imgFrame.gameObject.SetActive(true);
            _set_icon(gemMakeConfig.Icon);
        }
    }

    /// <summary>
    /// Shows a consumable. An ID of -1 clears the slot. Any slotType set before the call is
    /// replaced by the type argument, ConsumeItemInven by default.
    /// </summary>
    public void SetConsumeItemID(int sConsumeItemID, int nAmount = 0, long lUid = -1, DynamicSlot.ESlotType type=DynamicSlot.ESlotType.ConsumeItemInven)
    {
        if (sConsumeItemID == -1)
        {
            Init();
            return;
        }

        this.lUid = lUid;
        string strIconName = string.Empty;
        m_eSlotType = type;
        // The check runs after the type has already been stored. Types in another category log an
        // error and stop before the icon is drawn.
        if (slotCategory != ESlotCategory.ConsumeItem && slotCategory != ESlotCategory.orderForarres  && slotCategory!=ESlotCategory.None )
        {
            GameDebug.LogError("Invalid Type! " + m_eSlotType.ToString());
            return;
        }

        // An unknown ID leaves the icon name empty, which is passed to _set_icon as is; the level
        // and frame steps are then skipped.
        m_dictConsumeItem = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(sConsumeItemID);
        if (m_dictConsumeItem != null)
        {         
           strIconName = m_dictConsumeItem.Icon;
        }
        _set_icon(strIconName); 

        _set_amount(nAmount);
        // The level text uses the config Grade, but _set_item_lv prints a number for consumables
        // only when their Type is 18, using romanLv instead.
        if (m_dictConsumeItem != null)
            _set_item_lv(m_dictConsumeItem.Grade);
        if (m_dictConsumeItem != null)
            _set_itemframe((byte)m_dictConsumeItem.Grade);

        // Piece visibility follows the current showPiece flag, so callers set showPiece before
        // this call.
        if (m_imgPiece != null)
        {
            m_imgPiece.gameObject.SetActive(m_bShowPiece);
        }
    }

    /// <summary>
    /// Stores the equipment config only; nothing is redrawn.
    /// </summary>
    public void SetEquipItemDict(FastBuf.Equip_config jDict)
    {
        m_dictEquipItem = jDict;
    }

    /// <summary>
    /// Binds an equipment instance to its owner and draws its frame and alarms. The icon is not set
    /// here, and a null info does nothing.
    /// </summary>
    public void SetEquipItemInfo(JClass.JEquipmentInfo jInfo, long nOwnerUID,bool bNextGrade = false)
    {
        if (jInfo == null)
        {
            return;
        }

        m_nEquipItemOwner = nOwnerUID;
        m_infoEquipItem = jInfo;
        m_nEquipItemIdx = jInfo.m_byIdx;

        // Frame grade is the upgrade step, plus one when previewing the next grade; for example
        // m_byUpgStep 3 with bNextGrade gives frame index 4.
        byte byGrade = (byte)(jInfo.m_byUpgStep + (bNextGrade ? 1 : 0));

        // Only upgrade and detail slots show the equipment level.
        if (m_eSlotType == ESlotType.EquipItemUpgrade || m_eSlotType == ESlotType.EquipItemInfo)
        {
            _set_item_lv(jInfo.m_byLv);
        }
        // Both alarm children are switched on and then asked to recompute their own visibility.
        if (m_alarmLevelUp)
        {
            m_alarmLevelUp.gameObject.SetActive(true);
            m_alarmLevelUp.CheckVisible();
        }

        if (m_alarmPromotion)
        {
            m_alarmPromotion.gameObject.SetActive(true);
            m_alarmPromotion.CheckVisible();
        }

        _set_itemframe(byGrade);
    }

    /// <summary>
    /// Display-only equipment view at the first grade. The button is disabled, and a null config
    /// does nothing.
    /// </summary>
    public void SetEquipItemOnlyView(FastBuf.Equip_config jDict)
    {
        if (jDict == null)
        {
            return;
        }
        m_dictEquipItem = jDict;
        m_nEquipItemIdx = jDict.EquipIndex;

        byte byGrade = 1;
        // The icon sprite name is the config Icon followed by "_1"; an Icon named A becomes sprite
        // A_1.
        _set_icon(m_dictEquipItem.Icon + "_" + byGrade.ToString());
        _set_itemframe(byGrade);

        SetBtnEnable(false);
    }

    /// <summary>
    /// Shows an item by config ID. An ID of -1 clears the slot. Unlike SetConsumeItemID, it neither
    /// checks nor changes the slot type.
    /// </summary>
    public void SetItemID(int sItemID, int nAmount = 0)
    {
        if (sItemID == -1)
        {
            Init();
            return;
        }

        string strIconName = string.Empty;
        m_dictItem = ConfigMgr.getInstance().getByEntry<FastBuf.Item_config>(sItemID);
        if (m_dictItem != null)
        {
            strIconName = m_dictItem.Icon;
        }
        _set_icon(strIconName);

        _set_amount(nAmount);

        // Frame index follows the item Grade; a missing config leaves the frame as it was.
        if (m_dictItem != null)
            _set_itemframe((byte)m_dictItem.Grade);

        if (m_imgPiece)
        {
            m_imgPiece.gameObject.SetActive(m_bShowPiece);
        }
    }

    /// <summary>
    /// Forwards a click to whichever of PageInven and PageAllItemBag currently exists, passing the
    /// type, ID, amount and lUid. The ID source depends on the slot type.
    /// </summary>
    private void ItemClickEvent()
    {
        switch (m_eSlotType)
        {
            case ESlotType.ItemInven:
                if (null != PageInven.obj)
                {
                    PageInven.obj.RefreshInfo(m_eSlotType, (short)m_dictItem.ItemID, m_nAmount);
                }
                if (null != PageAllItemBag.obj)
                {
                    PageAllItemBag.obj.RefreshEquipSelectedInfo(m_eSlotType, newUnitEquipItem.ConfigId, m_nAmount, lUid);
                }
                break;
            case ESlotType.ConsumeItemInven:
                if (null != PageInven.obj)
                {
                    PageInven.obj.RefreshInfo(m_eSlotType, (short)m_dictConsumeItem.ConsumeItemID, m_nAmount);
                }
                if (null != PageAllItemBag.obj)
                {
                    PageAllItemBag.obj.RefreshEquipSelectedInfo(m_eSlotType, (short)m_dictConsumeItem.ConsumeItemID, m_nAmount, lUid);
                }
                break;
            case ESlotType.EquipItemInfo:
                if (PageAllItemBag.obj != null)
                {
                    // Equipment detail clicks send the stored equipment index with a count of 1.
                    PageAllItemBag.obj.RefreshEquipSelectedInfo(m_eSlotType, (short)m_nEquipItemIdx, 1, lUid);

                }
                            
                break;
            case ESlotType.personnalItem:
                

                if (null != PageAllItemBag.obj)
                {
                    // Personal equipment passes m_nEquipItemIdx both as ID and as the last
                    // argument.
                    PageAllItemBag.obj.RefreshEquipSelectedInfo(m_eSlotType, m_nEquipItemIdx, 1, lUid, m_nEquipItemIdx);
                }        
                
                break;
            case ESlotType.orderForarres:
               

                if (null != PageAllItemBag.obj)
                {
                    // These slots need a consumable config; without one the click does nothing.
                    if (m_dictConsumeItem != null)
                    {
                        PageAllItemBag.obj.RefreshEquipSelectedInfo(m_eSlotType, (short)m_dictConsumeItem.ConsumeItemID, m_nAmount,lUid);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Hides the whole FrameGauge parent, not just the fill.
    /// </summary>
    public void OffGauge()
    {
        if (m_imgGauge && m_imgGauge.transform.parent)
        {
            m_imgGauge.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the level text and its background rather than hiding them and nulls the fields.
    /// After this, every level setter in the class returns early. dontDestroyLv skips all of it.
    /// </summary>
    public void OffLevel()
    {
		if(dontDestroyLv) return;
        if (m_textLv)
        {
            UnityEngine.Object.Destroy(m_textLv.gameObject);
        }
        if (m_imgLvBg)
        {
            UnityEngine.Object.Destroy(m_imgLvBg.gameObject);
        }
        m_textLv = null;
        m_imgLvBg = null;
    }
    /// <summary>
    /// Destroys the star, star background and special-type children and nulls their fields, so the
    /// later star and special setters find nothing to draw.
    /// </summary>
    public void OffStar()
    {
        if (m_jGradeStar)
        {
            UnityEngine.Object.Destroy(m_jGradeStar.gameObject);
        }
        if (m_imgStarBg)
        {
            UnityEngine.Object.Destroy(m_imgStarBg.gameObject);
        }
         if (m_textSpecial)
        {
            UnityEngine.Object.Destroy(m_textSpecial.gameObject);
        }
        if (m_imgSpecial)
        {
            UnityEngine.Object.Destroy(m_imgSpecial.gameObject);
        }
        m_jGradeStar = null;
        m_imgStarBg = null;
        m_textSpecial = null;
        m_imgSpecial = null;
    }
    
    /// <summary>
    /// Converts account experience to a level through ConfigMgrHelper and shows that level.
    /// </summary>
    public void SetAccountLv(int nExp)
    {
        int nLv = ConfigMgrHelper.GetAccountLv(nExp);
        SetAccountLvReal(nLv);
    }

    public void SetAccountLvReal(int nLv)
    {
        _set_account_lv(nLv);
    }

    /// <summary>
    /// Marks a slot as in use: it shows the OnUse child, disables the button, greys it and
    /// optionally writes a caption. Greying runs _set_gray, which also destroys the level (unless
    /// dontDestroyLv) and hides the gauge. Turning it off only hides OnUse and re-enables the
    /// button, without removing the grey.
    /// </summary>
    public void SetOnUse(bool bUse, string desc = "")
    {
        m_imgOnUse.gameObject.SetActive(bUse);
        SetBtnEnable(!bUse);

        if (bUse)
        {
            SetAllGray();
            if (desc.Length > 0)
            {
                _set_onUse_desc(desc);
            }
        }
    }

    /// <summary>
    /// Active shows the team marker through _set_onUse; inactive only hides the OnUse image.
    /// </summary>
    public void SetTeam(byte byTeam, bool bActive)
    {
        if (bActive)
        {
            _set_onUse(byTeam);
        }
        else
        {
            m_imgOnUse.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// fVal is the filled fraction of the gauge width, drawn with the BarFillYellow sprite.
    /// </summary>
    public void SetUnitExp(float fVal)
    {
        _set_gauge(fVal, "BarFillYellow");
    }

    /// <summary>
    /// For guild dungeon slots, a rate at or below 0.00001 shows the Revival image instead of the
    /// gauge. Any rate of 0 or less also marks the slot disabled and greyed, but _set_disable keeps
    /// the button enabled for GuildDunInven.
    /// </summary>
    public void SetUnitHP(float fHPRate)
    {
        if (m_eSlotType == DynamicSlot.ESlotType.GuildDunInven &&fHPRate <= 0.00001f)
        {
            m_imgRevival.gameObject.SetActive(true);
        }
        else
        {
            _set_gauge(fHPRate);
        }

        if (fHPRate <= 0)
        {
            _set_disable();
        }
    }

    /// <summary>
    /// Icon-only unit display. The slot type becomes UnitIconOnly, which maps to category None, and
    /// the button is disabled directly.
    /// </summary>
    public void SetUnitIcon(short sUnitID)
    {
        m_eSlotType = ESlotType.UnitIconOnly;

        m_dictUnit = ConfigMgrHelper.GetUnitOrMonsterInfo(sUnitID);
        if (m_dictUnit != null)
        {
            _set_icon(m_dictUnit.Icon);
        }
        m_btn.enabled = false;
    }

    /// <summary>
    /// Shows a unit by config ID with its rarity frame. An ID of -1 clears the slot. An unknown ID
    /// logs an error and leaves the slot as it was.
    /// </summary>
    public void SetUnitID(int sUnitID, int nAmount = 0, byte byGrade = 0)
    {
        if (sUnitID == -1)
        {
            Init();
            return;
        }

        m_dictUnit = ConfigMgrHelper.GetUnitOrMonsterInfo(sUnitID);
        if (m_dictUnit == null)
        {
            GameDebug.LogError("Cannot Find Config At Unit ID " + sUnitID);
            return;
        }

        _set_icon(m_dictUnit.Icon);
        _set_amount(nAmount);
        _set_unitRareFrame(sUnitID);

        // A positive grade adds the special-stat icon outside UnitInven slots. SetGradeStarEx then
        // hides the stars instead of drawing byGrade of them.
        if (byGrade > 0 && m_eSlotType!=ESlotType.UnitInven)
        {
            _set_unit_special();
            SetGradeStarEx(byGrade, GradeStar.eSort.Left);
        }
        // The piece image is hidden here whatever showPiece says, but the flag still changes the
        // text from GetItemName and GetItemDesc.
        if (m_imgPiece)
        {
            m_imgPiece.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Alternate unit icon. It tries the sprite Icon + "_F_Hero_NewIcon" and falls back to Icon +
    /// "_F1_Hero_NewIcon". No amount, frame or stars are drawn, and the amount and grade arguments
    /// are not read.
    /// </summary>
    public void SetUnitIDApril(short sUnitID, int nAmount = 0, byte byUpgStep = 0)
    {
        if (sUnitID == -1)
        {
            Init();
            return;
        }

        m_dictUnit = ConfigMgrHelper.GetUnitOrMonsterInfo(sUnitID);
        if (ContainerSys.TexContainer.single.IsSpriteExist(m_dictUnit.Icon + "_F_Hero_NewIcon"))
        {
            _set_icon(m_dictUnit.Icon + "_F_Hero_NewIcon");
        }
        else
        {
            _set_icon(m_dictUnit.Icon + "_F1_Hero_NewIcon");
        }

        if (m_imgPiece)
        {
            m_imgPiece.gameObject.SetActive(m_bShowPiece);
        }
    }

    /// <summary>
    /// Each call stores the given info in m_infoUnit. slotUID reads the unit uid from this
    /// field.
    /// </summary>
    public void SetUnitInfo(JClass.JUnitInfo jInfo, bool isApril = false)
    {
        if (jInfo == null)
        {
            Init();
            return;
        }

        // A UID of -1 marks an empty party position, so the slot is cleared the same way as for
        // null.
        if (jInfo.m_nUnitUID == -1)
        {
            Init();
            return;
        }

        if (m_infoUnit != jInfo)
        {
            m_infoUnit = jInfo;
        }

        // The two paths draw different icons. Only the regular path sets the rarity frame.
        if (isApril)
        {
            SetUnitIDApril((short)jInfo.m_sUnitID);
        }
        else
        {
            SetUnitID((short)jInfo.m_sUnitID);
            _set_unitRareFrame((short)jInfo.m_sUnitID);
        }
        // Outside UnitInven the slot also shows the level, computed from m_nUnitExp, and the
        // special-stat icon.
        if (m_eSlotType != ESlotType.UnitInven)
        {
            _set_unit_lv((int)jInfo.m_nUnitExp);
            _set_unit_special();
            SetGradeStarEx((byte)jInfo.m_byUnitGrade, GradeStar.eSort.Left);
        }
        else if (m_eSlotType == ESlotType.UnitLvup)
        {
            SetGradeStarEx((byte)jInfo.m_byUnitGrade, GradeStar.eSort.Left);
        }
        else
        {
            SetGradeStarEx((byte)jInfo.m_byUnitGrade, GradeStar.eSort.Center);
        }
        // Mode-specific state. Abyss and guild dungeon slots draw the HP rate kept for that unit
        // UID, and Dwarven inventory slots are greyed as in use.
        switch (m_eSlotType)
        {
            case DynamicSlot.ESlotType.AbyssPartyInven:
            case DynamicSlot.ESlotType.AbyssPartyList:
                SetUnitHP(Info.GetAbyssHPRate(jInfo.m_nUnitUID));
                break;
            case DynamicSlot.ESlotType.DwarvenPartyInven:
                // A unit counts as in use when PageDwarvenMine lists it as disabled and it is not
                // in the current party list; this needs PageDwarvenMine.obj to exist.
                var DPL = Info.partyList.GetCurPartyList();
                SetOnUse(PageDwarvenMine.obj.listDisableUID.Contains(jInfo.m_nUnitUID) && !DPL.ContainsValue(jInfo.m_nUnitUID));
                break;
            case DynamicSlot.ESlotType.GuildDunInven:
                SetUnitHP(Info.GuildDunHeroHpRate(jInfo.m_nUnitUID));
                break;
        }
    }

    /// <summary>
    /// Overloads differ by argument type: an int is treated as experience and converted, while a
    /// short is shown as the level directly. An int literal therefore takes the experience path.
    /// </summary>
    public void SetUnitLv(int nExp)
    {
        _set_unit_lv(nExp);
    }

    public void SetUnitLv(short nLv)
    {
        _set_unit_lv(nLv);
    }

    /// <summary>
    /// Writes the name text and shows or hides the outline. Showing the outline also enlarges the
    /// Selected rectangle.
    /// </summary>
    public void SetUnitName(string name, bool bOtherImg = false)
    {
        _set_name(name);
        _show_outline(bOtherImg);
    }

    /// <summary>
    /// Looks a unit UID up in the account's unit dictionary and shows it through the alternate icon
    /// path. A UID of -1 or an unknown UID clears the slot.
    /// </summary>
    public void SetUnitUIDApril(long nUnitUID)
    {
        if (nUnitUID == -1)
        {
            Init();
            return;
        }

        // TryGetValue writes straight into m_infoUnit. On a miss the field is nulled explicitly
        // before Init runs.
        if (Info.jAccountInfo.m_dictUnit.TryGetValue(nUnitUID, out m_infoUnit) == false)
        {
            m_infoUnit = null;
            Init();
            return;
        }
        SetUnitInfo(m_infoUnit, true);
    }

    /// <summary>
    /// Same lookup as SetUnitUIDApril, but it draws the regular unit icon and rarity frame.
    /// </summary>
    public void SetUnitUID(long nUnitUID)
    {
        if (nUnitUID == -1)
        {
            Init();
            return;
        }

        if (Info.jAccountInfo.m_dictUnit.TryGetValue(nUnitUID, out m_infoUnit) == false)
        {
            m_infoUnit = null;
            Init();
            return;
        }
        SetUnitInfo(m_infoUnit);
    }

    /// <summary>
    /// Routes a unit click by slot type. The party pages get slotUID, which SetUnitInfo sets
    /// through m_infoUnit; the leader change gets the unit config ID. The page singletons for each
    /// slot type are expected to exist.
    /// </summary>
    private void UnitClickEvent()
    {
        switch (m_eSlotType)
        {
            case ESlotType.AbyssPartyInven:
            case ESlotType.DwarvenPartyInven:
            case ESlotType.UnitPartyInven:
            case ESlotType.UnitLbyInven:
                PageSetParty.obj.ChangeParty(slotUID, PageSetParty.ESetType.eInven);
                break;
            case ESlotType.AbyssPartyList:
            case ESlotType.DwarvenPartyList:
            case ESlotType.UnitPartyList:
            case ESlotType.UnitLbyParty:
                PageSetParty.obj.ChangeParty(slotUID, PageSetParty.ESetType.eParty);
                break;
            case ESlotType.UnitInven:
                PageInven.obj.RefreshInfo(m_eSlotType, (short)m_dictUnit.UnitID, m_nAmount);
                break;
            case ESlotType.ArenaEnemy:
                PageArena.obj.ShowEnemyInfo((int)vals[0]);
                break;
            case ESlotType.ArenaPartyInven:
                PageArenaSetParty.obj.ChangeParty(slotUID, PageArenaSetParty.ESetType.eInven);
                break;
            case ESlotType.ArenaPartyList:
                PageArenaSetParty.obj.ChangeParty(slotUID, PageArenaSetParty.ESetType.eParty);
                break;
            case ESlotType.ChangeLeaderUnit:
                PageChangeLeaderUnit.obj.ChangeLeader((short)slotID);
                break;
            case ESlotType.GuildDunInven:
                PageSetParty.obj.CheckUnitState(slotUID, PageSetParty.ESetType.eInven);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the Check child; it needs that child to exist.
    /// </summary>
    public bool isCheck
    {
        get
        {
            return m_objCheck.activeSelf;
        }
        set
        {
            m_objCheck.SetActive(value);
        }
    }
    /// <summary>
    /// Reads false, and ignores writes, when there is no Selected child.
    /// </summary>
    public bool isSelect
    {
        get
        {
            if(m_objSelected == null) return false;
            return m_objSelected.activeSelf;
        }
        set
        {
            if ( m_objSelected)
            {
                m_objSelected.SetActive(value);
            }
        }
    }
    /// <summary>
    /// Adds a looping alpha tween to the Selected child. Each call adds another TweenUIAlpha
    /// component.
    /// </summary>
    public void SetIsSelectEffectOfAlpha()
    {
        TweenUIAlpha tweenAlpha = m_objSelected.AddComponent<TweenUIAlpha>();
        tweenAlpha.enabled = false;
        tweenAlpha.isLoop = true;
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// True while the OnUse marker is visible.
    /// </summary>
    public bool isTeam
    {
        get
        {
            if(m_imgOnUse == null) return false;
            return m_imgOnUse.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Write-only. Every direct child named Unknown takes the value, every other child takes its
    /// opposite, and setting true also switches the frame to the white sprite.
    /// </summary>
    public bool isUnknown
    {
        set
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform tf = transform.GetChild(i);
                if(tf == null) continue;

                tf.gameObject.SetActive(tf.name == "Unknown" ? value : !value);
            }
            if(value)
            SetFrameByName("Dynamic_FrameWhite");
        }
    }
    /// <summary>
    /// Piece flag read by the item and unit setters, GetItemName, GetItemDesc and
    /// GetItemTypeToMoneyType; Init clears it and SetRewardInfo resets it.
    /// </summary>
    public bool showPiece
    {
        get
        {
            return m_bShowPiece;
        }
        set
        {
            m_bShowPiece = value;
        }
    }

    /// <summary>
    /// Currency kind last set by SetETC, or eNone after Init or Reset.
    /// </summary>
    public JClass.EMoneyType Type
    {
        get
        {
            return eType;
        }
    }

    /// <summary>
    /// Maps the slot type to its category. Types not listed, such as the currency and reward types,
    /// UnitLvup, UnitIconOnly and CombatTeamHero, return None.
    /// </summary>
    public ESlotCategory slotCategory
    {
        get
        {
            switch (m_eSlotType)
            {
                case ESlotType.UnitInven:
                case ESlotType.UnitPartyInven:
                case ESlotType.UnitPartyList:
                case ESlotType.UnitLbyInven:
                case ESlotType.UnitLbyParty:
                case ESlotType.UnitItemUpgrade:
                case ESlotType.UnitRewardGauge:
                case ESlotType.ArenaEnemy:
                case ESlotType.ArenaPartyInven:
                case ESlotType.ArenaPartyList:
                case ESlotType.AbyssPartyInven:
                case ESlotType.AbyssPartyList:
                case ESlotType.DwarvenPartyInven:
                case ESlotType.DwarvenPartyList:
                case ESlotType.ChangeLeaderUnit:
                case ESlotType.GuildDunInven:
                case ESlotType.CombatSelHero:
                    return ESlotCategory.Unit;

                case ESlotType.ItemInven:
                case ESlotType.ItemComposeProg:
                case ESlotType.ItemComposeMat:
                    return ESlotCategory.Item;

                case ESlotType.ConsumeItemInven:
                    return ESlotCategory.ConsumeItem;

                case ESlotType.EquipItemUpgrade:
                case ESlotType.EquipItemList:
                case ESlotType.EquipItemInfo:
                    return ESlotCategory.EquipItem;

                case ESlotType.UnitPiece:
                    return ESlotCategory.UnitPiece;

                case ESlotType.ItemPiece:
                    return ESlotCategory.ItemPiece;
                case ESlotType.personnalItem:
                    return ESlotCategory.personalItem;
                case ESlotType.orderForarres:
                    return ESlotCategory.orderForarres;

            }
            return ESlotCategory.None;
        }
    }

    /// <summary>
    /// Config ID for the current category, or -1 when the matching record is missing. Categories
    /// without a branch (None, UnitPiece, ItemPiece) log a warning and return -1.
    /// </summary>
    public int slotID
    {
        get
        {
            switch (slotCategory)
            {
                case ESlotCategory.Unit:
                    return m_dictUnit != null ? m_dictUnit.UnitID : -1;
                case ESlotCategory.Item:
                    return m_dictItem != null ? m_dictItem.ItemID : -1;
                case ESlotCategory.ConsumeItem:
                    return m_dictConsumeItem != null ? m_dictConsumeItem.ConsumeItemID : -1;
                case ESlotCategory.EquipItem:
                    return m_nEquipItemIdx;
                case ESlotCategory.personalItem:
                    return m_nEquipItemIdx;
                case ESlotCategory.orderForarres:
                    return m_dictConsumeItem != null ? m_dictConsumeItem.ConsumeItemID : -1;
            }
            GameDebug.LogWarning("Invalid Category! m_eSlotType: " + slotCategory.ToString());
            return -1;
        }
    }

    public DynamicSlot.ESlotType slotType
    {
        get
        {
            return m_eSlotType;
        }
        set
        {
            m_eSlotType = value;
        }
    }

    /// <summary>
    /// Instance UID for the current category. Equipment returns its slot index. Any other category,
    /// including personal equipment, logs an error and returns -1.
    /// </summary>
    public long slotUID
    {
        get
        {
            switch (slotCategory)
            {
                case ESlotCategory.Unit:
                    return m_infoUnit != null ? m_infoUnit.m_nUnitUID : -1;
                case ESlotCategory.Item:
                    return m_infoItem != null ? m_infoItem.m_nItemUID : -1;
                case ESlotCategory.ConsumeItem:
                    return m_infoConsumeItem != null ? m_infoConsumeItem.m_nConsumeItemUID : -1;
                case ESlotCategory.EquipItem:
                    return m_infoEquipItem != null ? (int)m_infoEquipItem.m_byIdx : -1;
            }
            GameDebug.LogError("Invalid Category! m_eSlotType: " + m_eSlotType.ToString());
            return -1;
        }
    }
    /// <summary>
    /// Entry ID taken from the stored info objects, not from the config records, so it is -1 after
    /// ID-only setters. Equipment always returns -1.
    /// </summary>
    public int slotEntry
    {
        get
        {
            switch (slotCategory)
            {
                case ESlotCategory.Unit:
                    return m_infoUnit != null ? m_infoUnit.m_sUnitID : -1;
                case ESlotCategory.Item:
                    return m_infoItem != null ? m_infoItem.m_sItemID : -1;
                case ESlotCategory.ConsumeItem:
                    return m_infoConsumeItem != null ? m_infoConsumeItem.m_sConsumeItemID : -1;
                case ESlotCategory.EquipItem:
                    return -1;
            }
            GameDebug.LogError("Invalid Category! m_eSlotType: " + m_eSlotType.ToString());
            return -1;
        }
    }

    /// <summary>
    /// Redraws every registered unit slot whose stored unit UID equals the given one, so open lists
    /// follow a changed unit.
    /// </summary>
    public static void RefreshSlot(JClass.JUnitInfo info)
    {
        for (int i = 0; i < dynamicSlots.Count; ++i)
        {
            if (dynamicSlots[i].slotCategory == ESlotCategory.Unit && dynamicSlots[i].slotUID == info.m_nUnitUID)
            {
                dynamicSlots[i].SetUnitInfo(info);
            }
        }
    }
    /// <summary>
    /// Redraws every equipment slot that has the same owner and equipment index. For equipment,
    /// slotUID is the stored index.
    /// </summary>
    public static void RefreshSlot(JClass.JEquipmentInfo info, long ownerUID)
    {
        for (int i = 0; i < dynamicSlots.Count; ++i)
        {
            if (dynamicSlots[i].slotCategory == ESlotCategory.EquipItem &&
                dynamicSlots[i].m_nEquipItemOwner == ownerUID && dynamicSlots[i].slotUID == info.m_byIdx)
            {
                dynamicSlots[i].SetEquipItemInfo(info, ownerUID);
            }
        }
    }

    /// <summary>
    /// Adds GUIEffect on first use. The component is disabled, configured and then re-enabled so
    /// that each call takes the new settings.
    /// </summary>
    public void AddEffect(string eff, string sound = "", bool isLoop = false, float volume = 1.0f)
    {
        if (gui_eff == null)
            gui_eff = gameObject.AddComponent<GUIEffect>();

        gui_eff.isLoop = isLoop;
        gui_eff.enabled = false;
        gui_eff.eff = eff;
        gui_eff.sound = sound;
        gui_eff.volume = volume;
        gui_eff.enabled = true;
    }

    /// <summary>
    /// Tints the icon, frame and frame overlay with the same colour, skipping any that is missing.
    /// </summary>
    public void ChangeCol(Color col)
    {
        if (m_imgIcon != null)
            m_imgIcon.color = col;
        if (m_imgFrame != null)
            m_imgFrame.color = col;
        if (m_imgFrameOver != null)
            m_imgFrameOver.color = col;
    }

    /// <summary>
    /// Categories None, UnitPiece and ItemPiece do nothing on click.
    /// </summary>
    public void ClickEvent()
    {
        switch (slotCategory)
        {
            case ESlotCategory.Unit:
                UnitClickEvent();
                break;

            case ESlotCategory.Item:
            case ESlotCategory.ConsumeItem:
            case ESlotCategory.EquipItem:
            case ESlotCategory.personalItem:
            case ESlotCategory.orderForarres:
                ItemClickEvent();
                break;
        }
    }

    /// <summary>
    /// Hides every direct child without clearing the stored records.
    /// </summary>
    public void DeactiveAll()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform tf = transform.GetChild(i);
            tf.gameObject.SetActive(false);
        }
    }

    //비활성화된 오브젝트들 중 끌 필요가 없는 오브젝트를 파괴
    public void DestroyGarbageChild()
    {
        foreach (Transform tf in transform)
        {
            if (tf.gameObject.activeSelf == false)
            {
                GameObject.Destroy(tf.gameObject);
            }
        }
    }

    public int GetAmount()
    {
        return m_nAmount;
    }

    /// <summary>
    /// Builds the tooltip text. The first source that matches wins, in this order: a currency in
    /// eType, a unit record, an item record, a consumable record, personal equipment, then a gem.
    /// Anything else gives an empty string.
    /// </summary>
    public string GetItemDesc(bool exDesc = false, bool anotherInfo = false)
    {

        
        // Both bounds are exclusive, matching the currency test in SetRewardInfo(JRewardInfo).
        if ((eType > JClass.EMoneyType.eMinMoney && eType < JClass.EMoneyType.eMaxMoney)|| eType == JClass.EMoneyType.eUnitExp)
        {
            return MoneyInfo.GetMoneyDesc(eType);
        }

        if (m_dictUnit != null)
        {
            string desc = string.Empty;
            // Always empty as built here, so only the first part of each test on it takes effect.
            string nextUnitDesc = string.Empty;
            // Units with an ID below 1000 get the special-stat line and ownership details. Others
            // show only their config description.
            if (m_dictUnit.UnitID < 1000)
            {
                desc = "<color=#aaccff>" + STR.Get("UI0859") +
                    " : " + Info.GetBaseStatName((JDict.BaseStatType)(byte)m_dictUnit.SpecialStat)
                    + (nextUnitDesc == string.Empty ? string.Empty : "\n" + STR.Get("UI0860") + " : " + nextUnitDesc) + "</color>";

                JClass.JUnitInfo hero = Info.GetUnitInfoByID((short)m_dictUnit.UnitID);
                if (m_bShowPiece)
                {
                    // For pieces the target grade is the owned unit's grade plus one, or the
                    // unit's CreateGrade when the unit is not owned. That grade selects the piece
                    // cost: the total count when not owned, the per-step count when owned.
                    int gotgrade = m_dictUnit.CreateGrade;
                    byte grade = hero == null ? (byte)gotgrade : (byte)(hero.m_byUnitGrade + 1);
                    FastBuf.UnitGrade_config data = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>(grade);
                    if (data != null)
                    {
                        int pieceNum = hero == null ? data.TotReqPieceCnt : data.ReqPieceCnt;
                        if (hero == null)
                        {
                            // The second argument is grade / 5 + 1; for example grade 7 gives 2
                            // and grade 4 gives 1.
                            desc = STR.Get("UI0897", pieceNum.ToString(), (grade / 5 + 1).ToString()) +
                                 " <color=#ffffff>(" +
                                 Info.jAccountInfo.GetAmount(JClass.EMoneyType.eUnitPiece, (short)m_dictUnit.UnitID) +
                                 "/" + pieceNum + ")</color>\n" + desc;
                        }
                        else
                        {
                            // The third argument is "+" followed by (grade - 1) % 5, left empty
                            // when that is 0. For example grade 7 gives "+1" and grade 6 gives an
                            // empty string.
                            desc = STR.Get("UI0898", pieceNum.ToString(), (grade / 5 + 1).ToString(), (grade - 1) % 5 == 0 ? string.Empty : "+" + (grade - 1) % 5) +
                                " <color=#ffffff>(" +
                                Info.jAccountInfo.GetAmount(JClass.EMoneyType.eUnitPiece, (short)m_dictUnit.UnitID) +
                                "/" + pieceNum + ")</color>\n" + desc;
                        }
                    }

                    // An owned unit gets its current ShowGrade in front. The separator is " - "
                    // when a cost line was built and a newline otherwise. If the current grade has
                    // no config, the text built so far is returned.
                    if (hero != null)
                    {
                        FastBuf.UnitGrade_config data2 = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>((byte)hero.m_byUnitGrade);
                        if (data2 == null)
                        {
                            return desc;
                        }
                        desc = STR.Get("UI0899", data2.ShowGrade.ToString()) + (data != null ? " - " : "\n") + desc;
                    }
                }
                else if (!anotherInfo && hero != null)
                {
                    FastBuf.UnitGrade_config data2 = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>((byte)hero.m_byUnitGrade);
                    if (data2 == null)
                    {
                        return desc;
                    }
                    desc = STR.Get("UI0899", data2.ShowGrade.ToString()) + "\n" + desc;
                }
            }
            else
            {
                desc = STR.Get(m_dictUnit.Desc);
                if (nextUnitDesc != string.Empty)
                {
                    desc += "\n<color=#aaccff>" +
                        STR.Get("UI0860") +
                        " : " + nextUnitDesc + "</color>";
                }
            }

            return desc;
        }
        else if (m_dictItem != null)
        {
            int nHasItem = 0;
            // The owned count comes from the piece pool or the item pool, following the piece
            // flag.
            if (m_bShowPiece)
            {
                nHasItem = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eItemPiece, (short)m_dictItem.ItemID);
            }
            else
            {
                nHasItem = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eItem, (short)m_dictItem.ItemID);
            }

            // The grade colour is looked up by item Grade in UnitPromotion_config.
            FastBuf.UnitPromotion_config fb = ConfigMgr.getInstance().getByEntry<FastBuf.UnitPromotion_config>(m_dictItem.Grade);

            string desc = STR.Get(m_dictItem.Desc);
           
            desc += " <color=#ffffff>(" + STR.Get("UI0035",nHasItem.ToString()) + ")</color>";
            desc += "\n<color=#aaccff>";
            desc += STR.Get("UI0798") +
                " : " + Info.GetGradeColor(fb, string.Empty, true);
            desc += "\n" + STR.Get(m_dictItem.EffDesc);
            if (m_bShowPiece)
            {
                // Piece tooltips add a line built from the number of pieces needed and the item
                // name.
                desc += "\n" + STR.Get("UI0896", m_dictItem.CompReqPieceCnt.ToString(), STR.Get(m_dictItem.Name));
            }

            desc += "</color>";

            // When exDesc is set and the item is in AlarmIcon.needItems, the names of the units
            // listed for it are appended, separated by commas.
            if (exDesc && AlarmIcon.needItems.ContainsKey((short)m_dictItem.ItemID))
            {
                desc += "\n<color=#55ff55>" +
                    STR.Get("UI1147") +
                    " : ";

                bool first = true;
                foreach (short hero in AlarmIcon.needItems[(short)m_dictItem.ItemID])
                {
                    FastBuf.Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(hero);
                    desc += (first ? string.Empty : ", ") + STR.Get(unitInfo.Name);
                    first = false;
                }
                desc += "</color>";
            }

            return desc;
        }
        else if (m_dictConsumeItem != null)
        {
            string desc = STR.Get(m_dictConsumeItem.Desc);
            string ItemEffect = Info.GetItemEffect(m_dictConsumeItem);
            if (!string.IsNullOrEmpty(ItemEffect))
            {
                desc += "\n<color=#aaccff>" + ItemEffect + "</color>";
            }
            return desc;
        }
        else if (m_personalEquip != null)
        {
            // Personal equipment shows one line naming the unit it belongs to, found through
            // PerEquip_config.UnitID.
            FastBuf.PerEquip_config perealEquipConfig = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(m_personalEquip.EquipID);
            StringBuilder desc = new StringBuilder();
            FastBuf.Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(perealEquipConfig.UnitID);

            desc.Append(string.Format(STR.Get("UI23056") + "\n", STR.Get(unitConfig.Prefixes)));
            return desc.ToString();
        }

        if (newUnitEquipItem != null || (m_CommonItemInfo != null && m_CommonItemInfo.DropType == (int)JDict.ERandomBoxRewardType.eGemstone))
        {

            List<LJGemstoneAttrInfo> gemPropertyList = null;
            // The gem ID comes from the instance when there is one, otherwise from the common
            // info.
            int itemId = newUnitEquipItem != null ? newUnitEquipItem.ConfigId : m_CommonItemInfo.ItemConfigId;
            //基础属性
            gemPropertyList = ConfigMgrHelper.GetGemsMainPropertyToList(itemId);
            // The base attribute count marks where the extra-attribute header goes. Example: 2
            // base and 3 extra attributes put the header before the third line. With no instance
            // the list holds only base attributes, so the index never reaches the count and the
            // header is not added.
            int baseAttrCount = gemPropertyList.Count;
            //加上附加属性
            if (newUnitEquipItem != null)
            {
                // For an instance, the base list is replaced by the full list, base and extra.
                gemPropertyList.Clear();
                gemPropertyList = ConfigMgrHelper.GetGemsAllPropertyToList(newUnitEquipItem);
            }
            
            StringBuilder desc = new StringBuilder();
            desc.Append(STR.Get("UI21583") + "\n"); //基础属性
            int index = 0;
            foreach (LJGemstoneAttrInfo item in gemPropertyList)
            {
                if (index == baseAttrCount)
                {
                    desc.Append(STR.Get("UI21584") + "\n");
                }
                desc.Append(STR.Get(ConfigMgrHelper.GetGemPropertyText((JClass.LJAttrTypeEnum)item.AttrType)) + " " + STR.Get("UI24292", item.AttrValue.ToString()) + "\n");

                ++index;
            }

            var info = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(itemId);

            // Gems in a set (SuitID other than -1) add the set description when there is one.
            if(info != null && info.SuitID != -1)
            {
                string strSuitDesc = ConfigMgrHelper.GetEquipSuitDesc((short)itemId);

                if(!string.IsNullOrEmpty(strSuitDesc))
                {
                    desc.Append(STR.Get("UI25658") + "\n" + strSuitDesc);
                }
            }

            return desc.ToString();

        }

        return string.Empty;
    }

    /// <summary>
    /// Tooltip title, checked in the same order as GetItemDesc except that currency comes after
    /// personal equipment. Pieces get a prefix string before unit and item names.
    /// </summary>
    public string GetItemName()
    {
        if (m_dictUnit != null)
        {
            return (m_bShowPiece ? STR.Get("UI0044") : string.Empty) + STR.Get(m_dictUnit.Prefixes);
        }
        else if (m_dictItem != null)
        {
            return (m_bShowPiece ? STR.Get("UI0044") : string.Empty) + STR.Get(m_dictItem.Name);
        }
        else if (m_dictConsumeItem != null)
        {
            return STR.Get(m_dictConsumeItem.Name);
        }
        else if (m_personalEquip != null)
        {
            FastBuf.PerEquip_config perealEquipConfig = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(m_personalEquip.EquipID);
            FastBuf.PerEquipColorInfo_config colorConfig =
                ConfigMgr.getInstance().getByEntry<FastBuf.PerEquipColorInfo_config>(perealEquipConfig.EquipEvo);
            // Personal equipment names are coloured by the ColorType of their colour config.
            return Info.GetGradeColor((byte)colorConfig.ColorType, 0, STR.Get(perealEquipConfig.Name));
        }
        if ((eType > JClass.EMoneyType.eMinMoney && eType < JClass.EMoneyType.eMaxMoney) || eType == JClass.EMoneyType.eUnitExp)
        {
            return MoneyInfo.GetTypeName(eType);
        }

        if (newUnitEquipItem != null || (m_CommonItemInfo != null && m_CommonItemInfo.DropType == (int)JDict.ERandomBoxRewardType.eGemstone))
        {
            int itemId = newUnitEquipItem != null ? newUnitEquipItem.ConfigId : m_CommonItemInfo.ItemConfigId;
            var info = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(itemId);
            if(info != null)
            {
                // The tier is GemLv / 10 + 1 and selects a consecutive string key. For example
                // GemLv 23 gives tier 3 and key UI25418.
                int grade = info.GemLv / 10 + 1;

                string strGrade = STR.Get("UI" + (int)(25416 + grade - 1));

                string baseName = STR.Get(info.GemName);

                if(info.SuitID != -1)
                {
                    string suitName = ConfigMgrHelper.GetEquipSuitName((short)itemId);

                    if(!string.IsNullOrEmpty(suitName))
                    {
                        // Set gems wrap the base name with the set name before the tier text is
                        // appended.
                        baseName = STR.Get("UI25659", suitName, baseName);
                    }
                }

                return baseName + strGrade;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Converts the slot type to the money type the server side uses. Unit inventory counts as unit
    /// pieces, and types not listed give 0.
    /// </summary>
    public byte GetItemTypeToMoneyType()
    {
        switch (slotType)
        {
            case ESlotType.ItemInven:
                return m_bShowPiece ? (byte)JClass.EMoneyType.eItemPiece : (byte)JClass.EMoneyType.eItem;
            case ESlotType.ConsumeItemInven:
                return (byte)JClass.EMoneyType.eConsumeItem;
            case ESlotType.UnitInven:
                return (byte)JClass.EMoneyType.eUnitPiece;
        }
        return 0;
    }

    /// <summary>
    /// Level for sorting or display. Personal equipment reads its config Lv. A stored common info
    /// gives 0. A gem instance reads GemLv. Everything else parses the visible level text and gives
    /// 0 when that text is missing, hidden or empty.
    /// </summary>
    public int GetLevel()
    {
        if (m_personalEquip!=null)
        {
        FastBuf.PerEquip_config perealEquipConfig = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(m_personalEquip.EquipID);
        return perealEquipConfig.Lv;
        }
        if (m_CommonItemInfo != null)
        {

            return 0;
        }

        if (newUnitEquipItem != null || (m_CommonItemInfo != null && m_CommonItemInfo.DropType == (int)JDict.ERandomBoxRewardType.eGemstone))
        {
            int lv = 0;
            int itemId = newUnitEquipItem != null ? newUnitEquipItem.ConfigId : m_CommonItemInfo.ItemConfigId;
            FastBuf.Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(itemId);
            if (gemConfig!=null)
            {
                lv=gemConfig.GemLv;
            }
            return lv;      
        }

        if (m_textLv == null || !m_textLv.gameObject.activeSelf || string.IsNullOrEmpty(m_textLv.text))
        {
            return 0;
        }
        return int.Parse(m_textLv.text);
    }

    /// <summary>
    /// Puts the slot back to a blank state before reuse. It hides the data-bearing children, clears
    /// every stored record and flag, removes grey materials and resets the stars on direct
    /// children, and destroys the need-item alarm icon. The frame and the button state are left as
    /// they are.
    /// </summary>
    public void Init()
    {
        if (m_textLv)
        {
            m_textLv.text = string.Empty;
        }
        if (m_imgLvBg && m_imgLvBg.gameObject.activeSelf)
        {
            m_imgLvBg.gameObject.SetActive(false);
        }
        if (m_textAmount)
        {
            m_textAmount.text = string.Empty;
        }
        if (m_imgAmountBg && m_imgAmountBg.gameObject.activeSelf)
        {
            m_imgAmountBg.gameObject.SetActive(false);
        }
        if (m_imgIcon)
        {
            m_imgIcon.gameObject.SetActive(false);
        }
        if (m_imgShine)
        {
            m_imgShine.gameObject.SetActive(false);
        }
        if (m_imgPiece)
        {
            m_imgPiece.gameObject.SetActive(false);
        }
        if (m_objCheck)
        {
            m_objCheck.SetActive(false);
        }
        if (m_objSelected)
        {
            m_objSelected.SetActive(false);
        }
        if (m_objUnknown)
        {
            m_objUnknown.SetActive(false);
        }
        if (m_jGradeStar)
        {
            m_jGradeStar.gameObject.SetActive(false);
        }
        if (m_imgGauge)
        {
            m_imgGauge.transform.parent.gameObject.SetActive(false);
        }
        if (m_imgRevival)
        {
            m_imgRevival.gameObject.SetActive(false);
        }
        if (m_imgDisableMark)
        {
            m_imgDisableMark.gameObject.SetActive(false);
        }
        if (m_alarmLevelUp)
        {
            m_alarmLevelUp.gameObject.SetActive(false);
        }
        if (m_alarmPromotion)
        {
            m_alarmPromotion.gameObject.SetActive(false);
        }
        if (m_imgOnUse)
        {
            m_imgOnUse.gameObject.SetActive(false);
        }
        if (m_textName)
        {
            m_textName.text = string.Empty;
        }
        if (m_objFrameOutline)
        {
            m_objFrameOutline.SetActive(false);
        }
        if (m_objOtherIcon)
        {
            m_objOtherIcon.SetActive(false);
        }
        if (m_imgStarBg)
        {
            m_imgStarBg.gameObject.SetActive(false);
        }
        if (m_textSpecial)
        {
            m_textSpecial.gameObject.SetActive(false);
        }
        if (m_imgSpecial)
        {
            m_imgSpecial.gameObject.SetActive(false);
        }

        m_dictUnit = null;
        m_infoUnit = null;
        m_dictItem = null;
        m_infoItem = null;
        m_dictConsumeItem = null;
        m_infoConsumeItem = null;
        m_dictEquipItem = null;
        m_infoEquipItem = null;
        m_personalEquip = null;

        m_CommonItemInfo = null;
        newUnitEquipItem = null;

        // A reset amount of 0 matches _set_amount's hidden state for zero.
        m_nAmount = 0;
        dontDestroyLv = false;
        eType = JClass.EMoneyType.eNone;
        m_bShowPiece = false;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform tf = transform.GetChild(i);
            if (tf == null) continue;
            // Removing the material undoes the grey shader that _set_gray and _set_halfalpha put
            // on child images.
            Image img = tf.GetComponent<Image>();
            if (img)
            {
                img.material = null;
            }
            GradeStar starBar = tf.GetComponent<GradeStar>();
            if (starBar)
            {
                starBar.Init();
            }

        }

        if (needItemAlarmIcon)
        {
            GameObject.Destroy(needItemAlarmIcon.gameObject);
            needItemAlarmIcon = null;
        }
    }
    /// <summary>
    /// Lighter clear that drops the stored records, amount, currency and level-keep flag and hides
    /// the piece image. It does not touch newUnitEquipItem, showPiece or other visuals.
    /// </summary>
    public void Reset()
    {
        m_dictUnit = null;
        m_infoUnit = null;
        m_dictItem = null;
        m_infoItem = null;
        m_dictConsumeItem = null;
        m_infoConsumeItem = null;
        m_dictEquipItem = null;
        m_infoEquipItem = null;
        m_personalEquip = null;
        m_CommonItemInfo = null;

        m_nAmount = 0;
        dontDestroyLv = false;
        eType = JClass.EMoneyType.eNone;
        if (m_imgPiece)
        {
            m_imgPiece.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// False when there is no OtherIcon child.
    /// </summary>
    public bool isShowOtherIcon()
    {
        if (m_objOtherIcon == null)
        {
            return false;
        }
        return m_objOtherIcon.activeSelf;
    }

    /// <summary>
    /// Reduces the child count of a finished slot. It destroys inactive children except Selected,
    /// destroys the Promotion child when its image is enabled, and then removes inactive
    /// descendants of the remaining children.
    /// </summary>
    public void Optimize()
    {
        foreach (Transform tf in transform)
        {
            if (tf.name == "Selected") continue;

            if (tf.gameObject.activeSelf == false)
            {
                GameObject.Destroy(tf.gameObject);
                continue;
            }

            if (tf.name == "Promotion" && tf.GetComponent<Image>().enabled)
            {
                GameObject.Destroy(tf.gameObject);
                continue;
            }

            _destroy_deactivated(tf);
        }
    }

    /// <summary>
    /// Scales child elements by resizeRate relative to their current size, so each call compounds:
    /// two calls at 0.8 leave 0.64 of the original.
    /// </summary>
    public void ResizeElt()
    {
        if (m_imgPiece != null)
        {
            m_imgPiece.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_imgPiece.rectTransform.rect.width * resizeRate);
            m_imgPiece.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_imgPiece.rectTransform.rect.height * resizeRate);
        }
        if (m_textAmount != null)
        {
            m_textAmount.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_textAmount.rectTransform.rect.height * resizeRate);
            Outline ol = m_textAmount.GetComponent<Outline>();
            if (ol != null)
            {
                ol.effectDistance *= resizeRate;
            }
        }
        if (m_imgAmountBg != null)
        {
            RectTransform img = m_imgAmountBg.transform as RectTransform;
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, img.rect.width * resizeRate);
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, img.rect.height * resizeRate);

            // Local position is scaled too, so these badges move toward the slot centre in step
            // with the shrink.
            float fPos = img.transform.localPosition.y * resizeRate;
            img.transform.localPosition = new Vector3(img.transform.localPosition.x * resizeRate, fPos, img.transform.localPosition.z);
        }
        if (m_textLv != null)
        {
            // Font size rounds up; at rate 0.8, size 20 becomes 16 and size 21 becomes 17.
            m_textLv.fontSize = Mathf.CeilToInt(m_textLv.fontSize * resizeRate);

            Outline ol = m_textLv.GetComponent<Outline>();
            if (ol != null)
            {
                ol.effectDistance *= resizeRate;
            }
        }
        if (m_imgLvBg != null)
        {
            RectTransform img = m_imgLvBg.transform as RectTransform;
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, img.rect.width * resizeRate);
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, img.rect.height * resizeRate);

            float fPos = img.transform.localPosition.y * resizeRate;
            img.transform.localPosition = new Vector3(img.transform.localPosition.x * resizeRate, fPos, img.transform.localPosition.z);
        }
        if (m_objOtherIcon != null)
        {
            RectTransform rt = m_objOtherIcon.transform as RectTransform;
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.width * resizeRate);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.height * resizeRate);
        }
        if (m_imgStarBg != null)
        {
            RectTransform st = m_imgStarBg.transform as RectTransform;
            st.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, st.rect.width * resizeRate);
            st.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, st.rect.height * resizeRate);
        }
        if (m_jGradeStar != null)
        {
            RectTransform star = m_jGradeStar.transform as RectTransform;

            star.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, star.rect.width * resizeRate);
            star.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, star.rect.height * resizeRate);

            // The star block moves only vertically; its x position is kept.
            float fPos = star.transform.localPosition.y * resizeRate;
            star.transform.localPosition = new Vector3(star.transform.localPosition.x, fPos, star.transform.localPosition.z);
        }
        if (m_textSpecial != null)
        {
            RectTransform img = m_textSpecial.transform as RectTransform;
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, img.rect.width * resizeRate);
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, img.rect.height * resizeRate);

            float fPos = img.transform.localPosition.y * resizeRate;
            img.transform.localPosition = new Vector3(img.transform.localPosition.x * resizeRate, fPos, img.transform.localPosition.z);
        }
        if (m_imgSpecial != null)
        {
            RectTransform img = m_imgSpecial.transform as RectTransform;
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, img.rect.width * resizeRate);
            img.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, img.rect.height * resizeRate);

            float fPos = img.transform.localPosition.y * resizeRate;
            img.transform.localPosition = new Vector3(img.transform.localPosition.x * resizeRate, fPos, img.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Uses the legacy active property to toggle the star background.
    /// </summary>
    public void SetStarBg( bool show)
    {
        if (m_imgStarBg)
        {
            m_imgStarBg.gameObject.active = show;
        }
    }

    /// <summary>
    /// Greys only the frame, icon and shine images through CommonFun, leaving other children and
    /// the level text alone.
    /// </summary>
    public void SetIconGray(bool bGray = true)
    {
        if (m_imgFrame)
        {
            CommonFun.SetImageStateBase(m_imgFrame, bGray);
        }
        if (m_imgIcon)
        {
            CommonFun.SetImageStateBase(m_imgIcon, bGray);
        }
        if (m_imgShine)
            CommonFun.SetImageStateBase(m_imgShine, bGray);
    }

    /// <summary>
    /// Tints the frame, icon and shine to 0.75 grey (or back to white), then applies or removes the
    /// grey material on direct children through _set_gray. That step also destroys the level
    /// (unless dontDestroyLv) and hides the gauge, whichever way bGray is set.
    /// </summary>
    public void SetAllGray(bool bGray = true)
    {
        if (m_imgFrame)
        {
            if(bGray) m_imgFrame.color = new Color(0.75f,0.75f,0.75f,1);
            else m_imgFrame.color = new Color(1, 1,1,1);
        }
        if (m_imgIcon)
        {
            if (bGray) m_imgIcon.color = new Color(0.75f, 0.75f, 0.75f, 1);
            else m_imgIcon.color = new Color(1, 1, 1, 1);
        }
        if (m_imgShine)
        {
            if (bGray) m_imgShine.color = new Color(0.75f, 0.75f, 0.75f, 1);
            else m_imgShine.color = new Color(1, 1, 1, 1);
        }
        _set_gray(bGray);
    }

    /// <summary>
    /// Uses the Shine child as the combat team selection marker.
    /// </summary>
    public void SetIsSelectStateOfCombatTeam(bool show)
    {
        if (m_imgShine != null)
        {
            m_imgShine.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Goes through _set_amount, so values of 0 or less hide the count.
    /// </summary>
    public void SetAmount(int nAmount)
    {
        _set_amount(nAmount);
    }
    /// <summary>
    /// Shows arbitrary text in the amount slot. The background is sized to the text width plus 15
    /// and is hidden when the text is empty.
    /// </summary>
    public void SetAmountText(string strAmouont)
    {
        if (m_textAmount != null)
        {
            
            m_textAmount.gameObject.SetActive(true);
            m_textAmount.text = strAmouont;
        }

        if (m_imgAmountBg != null)
        {
            float size = 15f;
            float rateSize = m_textAmount.preferredWidth + size;
            m_imgAmountBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rateSize);

            if (!string.IsNullOrEmpty(strAmouont))
            {
                m_imgAmountBg.gameObject.SetActive(true);
            }
            else
            {
                m_imgAmountBg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Enables or disables only the frame Image component, leaving its GameObject active.
    /// </summary>
    public void SetBasicFrame(bool bEnable)
    {
        if (m_imgFrame)
        {
            m_imgFrame.enabled = bEnable;
        }
    }

    /// <summary>
    /// Toggles both the Button and its ButtonEffect, skipping any that is missing.
    /// </summary>
    public void SetBtnEnable(bool bEnable)
    {
        if (m_btn)
        {
            m_btn.enabled = bEnable;
        }
        if (m_btnEff)
        {
            m_btnEff.enabled = bEnable;
        }
    }

    /// <summary>
    /// Draws a five-star bar using the ShowGrade of the UnitGrade config for byGrade, or 0 stars
    /// when the config is missing. The star size is scaled by resizeRate unless star_resized is
    /// set.
    /// </summary>
    public void SetGradeStar(byte byGrade, bool isApril = false)
    {
        if (m_jGradeStar == null)
        {
            return;
        }
        m_jGradeStar.gameObject.SetActive(true);
        m_jGradeStar.fixed_gap = 1.0f;
        m_jGradeStar.m_byGrade = 5;
        FastBuf.UnitGrade_config config = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>(byGrade);
        if (config != null)
        {
            byGrade =  (byte)config.ShowGrade;
        }
        else
        {
            byGrade = 0;
        }
        m_jGradeStar.SetGrade(byGrade, 0, (int)(m_jGradeStar.m_nStarSize * (star_resized ? 1 : resizeRate)), GradeStar.eSort.Left);
    }

    /// <summary>
    /// Only hides the star bar and the star background; the grade and sort arguments are not read.
    /// </summary>
    public void SetGradeStarEx(byte byGrade, GradeStar.eSort eSortType = GradeStar.eSort.Center)
    {
        /*关于星星背景A:目前英雄是不需要星星背景*/
        if (m_jGradeStar != null)
            m_jGradeStar.gameObject.SetActive(false);
        if (m_imgStarBg != null)
            m_imgStarBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disables the button and dims the slot to 60 percent colour and alpha.
    /// </summary>
    public void SetHalfAlpha()
    {
        SetBtnEnable(false);
        _set_halfalpha();
    }

    /// <summary>
    /// Shows a lobby buff icon named "magic" plus icon over grade-0 frame settings.
    /// </summary>
    public void SetLbyBuff(short sID, string icon)
    {
        _set_itemframe(0);
        _set_icon("magic" + icon);
    }

    /// <summary>
    /// Sets the piece mark to a square of the given size.
    /// </summary>
    public void SetPieceSize(float size)
    {
        if (m_imgPiece == null)
        {
            return;
        }
        m_imgPiece.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
        m_imgPiece.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
    }

    /// <summary>
    /// A height of 0 keeps the current vertical position. Other values set the anchored y.
    /// </summary>
    public void ShowOtherIcon(bool active, float height=0)
    {
        if (m_objOtherIcon == null)
        {
            return;
        }
        m_objOtherIcon.SetActive(active);

        if (active && height!= 0)
        {
            RectTransform rectTransform = m_objOtherIcon.transform as RectTransform;
            Vector2 temp = rectTransform.anchoredPosition;
            temp.y = height;
            rectTransform.anchoredPosition = temp;
        }
    }


  
    /// <summary>
    /// Same as writing isSelect, but through the GameObject's own property.
    /// </summary>
    public void SetIconSelected(bool active)
    {
        if (m_objSelected == null)
        {
            return;
        }
        m_objSelected.gameObject.SetActive(active);
    }

    /// <summary>
    /// Recursive helper for Optimize: inactive descendants are destroyed, active ones are searched
    /// further.
    /// </summary>
    void _destroy_deactivated(Transform parent)
    {
        foreach (Transform t in parent)
        {
            if (t.gameObject.activeSelf == false)
            {
                GameObject.Destroy(t.gameObject);
                continue;
            }
            _destroy_deactivated(t);
        }
    }

    /// <summary>
    /// Shows the level number and its background. A missing background child still leaves the text
    /// shown.
    /// </summary>
    void _set_account_lv(int nLv = 0)
    {
        if (m_textLv == null)
        {
            return;
        }
        m_textLv.gameObject.SetActive(true);
        m_textLv.text = nLv.ToString();
        if (m_imgLvBg == null)
            return;
        m_imgLvBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the amount even when there is no amount text. The text and its background show only
    /// for positive amounts. The background width is the text's preferred width plus 15, so a
    /// 22-wide number gets a 37-wide background.
    /// </summary>
    void _set_amount(int nAmount)
    {
        m_nAmount = nAmount;

        if (m_textAmount == null)
        {
            return;
        }
        m_textAmount.gameObject.SetActive(nAmount > 0);
        m_textAmount.text = nAmount.ToString();

        // 20161221 给物品数量填加底纹的代码
        if (m_imgAmountBg != null)
        {
            float size = 15f;
            float rateSize = m_textAmount.preferredWidth + size;
            m_imgAmountBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rateSize);
            m_imgAmountBg.gameObject.SetActive(nAmount > 0);
        }
    }

    /// <summary>
    /// Shows the Disable mark and greys the slot. Guild dungeon slots keep their button enabled so
    /// they can still be clicked. Slots without the mark skip all of it.
    /// </summary>
    void _set_disable()
    {
        if (m_imgDisableMark == null)
        {
            return;
        }
        m_imgDisableMark.gameObject.SetActive(true);
        if (m_eSlotType != DynamicSlot.ESlotType.GuildDunInven)
        {
            SetBtnEnable(false);
        }
        _set_gray(true);
    }

    /// <summary>
    /// Frame index is the unit's Rare value plus one; Rare 2 selects index 3. An unknown unit keeps
    /// the current frame, which is still switched on.
    /// </summary>
    void _set_unitRareFrame(int unitID)
    {
        if (m_imgFrame == null)
        {
            return;
        }
        m_imgFrame.gameObject.SetActive(true);
        FastBuf.Unit_config dictUnit = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitID);
        if(dictUnit != null)
        {
            int index = dictUnit.Rare + 1;
            this.SetFrameByIndex(index);
        }
    }

    /// <summary>
    /// Chooses a unit frame by grade. Grades outside 1 to MAX_GRADE get the empty frame and on-use
    /// colour 0. Valid grades use the UnitGrade_config frame name, or index 0 when that config is
    /// missing.
    /// </summary>
    void _set_unitframe(byte byGrade = 0, bool isEmpty = false)
    {
        if (m_imgFrame == null)
        {
            return;
        }
        if (isEmpty)
        {
            m_imgFrame.gameObject.SetActive(true);
        }
        else
        {
            m_imgFrame.gameObject.SetActive(false);
        }
        
        if (byGrade <= 0 || byGrade > MAX_GRADE)
        {
            SetFrameByName("Dynamic_FrameEmpty");
            if (m_imgOnUse)
            {
                m_imgOnUse.color = m_colOnUse[0];
            }
            if (m_imgFrameOver && isEmpty)
            {
                m_imgFrameOver.gameObject.SetActive(false);
            }
            return;
        }

        FastBuf.UnitGrade_config unitGrade = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>(byGrade);
        if (unitGrade != null)
        {
            SetFrameByName(unitGrade.Frame);
        }
        else
        {
            this.SetFrameByIndex(0);
        }
        m_imgFrame.gameObject.SetActive(byGrade > 0);
        if (m_imgFrameOver && !isEmpty)
        {
            m_imgFrameOver.gameObject.SetActive(true);
        }
        if (m_imgOnUse != null)
        {
            // Clamped to 10 because m_colOnUse holds 11 colours, indexes 0 to 10.
            if (byGrade > 10) byGrade = 10;
            m_imgOnUse.color = m_colOnUse[byGrade];
        }
    }

    /// <summary>
    /// Item frames use the grade directly as sprite index and as on-use colour index; grades above
    /// 5 fall back to the green frame and colour 0.
    /// </summary>
    void _set_itemframe(byte byGrade = 0)
    {
        if (m_imgFrame == null)
        {
            return;
        }

        if (byGrade < 0 || byGrade > 5)
        {
            SetFrameByName("Dynamic_FrameGreen");
            if (m_imgOnUse)
            {
                m_imgOnUse.color = m_colOnUse[0];
            }
            m_imgFrameOver.gameObject.SetActive(false);
            return;
        }

        if (byGrade >= 0)
        {
            SetFrameByIndex(byGrade);
        }
        m_imgFrame.gameObject.SetActive(byGrade >= 0);
        if (m_imgFrameOver)
        {
            m_imgFrameOver.gameObject.SetActive(false);
        }
        if (m_imgOnUse != null)
        {
            m_imgOnUse.color = m_colOnUse[byGrade];
        }
    }

    /// <summary>
    /// Scales the fill width as a fraction of the width captured on first use; with a 120-wide
    /// fill, fVal 0.25 gives 30. The sprite changes only when a name is given.
    /// </summary>
    void _set_gauge(float fVal, string gauge_sprite = "")
    {
        if (m_imgGauge == null)
        {
            return;
        }
        if (gauge_sprite != string.Empty)
            TexContainer.single.SetSprite(gauge_sprite, m_imgGauge);

        m_imgGauge.transform.parent.gameObject.SetActive(true);
        if(width_max_gauge == 0)
        {
            width_max_gauge = m_imgGauge.rectTransform.sizeDelta.x;
        }
        m_imgGauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width_max_gauge * fVal);
    }

    /// <summary>
    /// Applies or removes a new grey-shader material on each active direct child except the Disable
    /// mark, and greys GradeStar children too. It then always destroys the level (unless
    /// dontDestroyLv) and hides the gauge, even when bGray is false.
    /// </summary>
    void _set_gray(bool bGray)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform tf = transform.GetChild(i);
            if (tf.gameObject.activeSelf == false)
            {
                continue;
            }
            if ((m_imgDisableMark == null) || tf.name == m_imgDisableMark.name)
            {
                continue;
            }
            Image img = tf.GetComponent<Image>();
            if (img)
            {
                if (bGray)
                {
                    img.material = new Material(Bundle.single.UiGreyShader);
                }
                else
                {
                    img.material = null;
                }
            }
            GradeStar starBar = tf.GetComponent<GradeStar>();
            if (starBar)
            {
                starBar.SetGrey(bGray);
            }
        }

        OffLevel();
        OffGauge();
    }

    /// <summary>
    /// Multiplies the frame and each active child's colour by 0.6 and sets alpha to 0.6, and puts
    /// the grey material on child images; (1, 0.5, 0) becomes (0.6, 0.3, 0, 0.6). The Disable and
    /// Selected children are skipped, and both must exist because their names are compared.
    /// </summary>
    void _set_halfalpha()
    {
        if (m_imgFrame)
        {
            m_imgFrame.color = new Color(m_imgFrame.color.r * 0.6f, m_imgFrame.color.g * 0.6f, m_imgFrame.color.b * 0.6f, 0.6f);
        }
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform tf = transform.GetChild(i);
            if (tf.gameObject.activeSelf == false)
            {
                continue;
            }
            if (tf.name == m_imgDisableMark.name)
            {
                continue;
            }
            if (tf.name == m_objSelected.name)
            {
                continue;
            }
            Image img = tf.GetComponent<Image>();
            if (img)
            {
                img.material = new Material(Bundle.single.UiGreyShader);
                img.color = new Color(img.color.r * 0.6f, img.color.g * 0.6f, img.color.b * 0.6f, 0.6f);
            }
            Text text = tf.GetComponent<Text>();
            if (text)
            {
                text.color = new Color(text.color.r * 0.6f, text.color.g * 0.6f, text.color.b * 0.6f, 0.6f);
            }
            GradeStar starBar = tf.GetComponent<GradeStar>();
            if (starBar)
            {
                starBar.SetGrey(true);
            }
        }
    }

    /// <summary>
    /// The icon is shown only when TexContainer finds and sets the sprite; otherwise it is hidden,
    /// so unknown names leave a blank slot instead of an old icon.
    /// </summary>
    void _set_icon(string strIconName)
    {
        if (m_imgIcon == null)
        {
            GameDebug.LogWarning(gameObject.name + "'s m_imgIcon is null! DynamicSlot's icon is not available.");
            return;
        }

        if (ContainerSys.TexContainer.single.SetSprite(strIconName, m_imgIcon) == false)
        {
            m_imgIcon.gameObject.SetActive(false);
        }
        else
        {
            m_imgIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the slot with Init, then shows the empty frame sprite.
    /// </summary>
    public void SetEmptyIcon()
    {        
        this.Init();
        SetFrameByName("Dynamic_FrameEmpty");
    }

    /// <summary>
    /// Both frame helpers need the Frame image and its sprite selector from Awake.
    /// </summary>
    void SetFrameByName(string spriteName)
    {
        if (m_imgFrame != null && m_uUISpriteSelector != null)
            m_uUISpriteSelector.SetSpriteName(spriteName);
    }
    void SetFrameByIndex(int index)
    {
        if (m_imgFrame != null && m_uUISpriteSelector != null)
            m_uUISpriteSelector.SetIndex(index);
    }

    /// <summary>
    /// A level of 0 returns before anything changes, so an earlier level stays as it was. Gems
    /// print their level. Consumables print romanLv only when their config Type is 18 and otherwise
    /// hide the level. All other records print the number and show the background for positive
    /// values.
    /// </summary>
    void _set_item_lv(int nLv)
    {
        if (m_textLv == null)
        {
            return;
        }
        if (nLv == 0)
        {
            return;
        }
        m_textLv.gameObject.SetActive(true);
        if (m_imgLvBg == null)
            return;
        m_imgLvBg.gameObject.SetActive(true);

        if (newUnitEquipItem != null || (m_CommonItemInfo != null && m_CommonItemInfo.DropType == (int)JDict.ERandomBoxRewardType.eGemstone))
        {
            m_textLv.text = nLv.ToString(); //等级显示
        }
        else if (m_dictConsumeItem != null)
        {
            FastBuf.ConsumeItem_config romanInfo = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(m_dictConsumeItem.ConsumeItemID);
            if (romanInfo != null && romanInfo.Type == 18)
            {
                m_textLv.text = romanInfo.romanLv.ToString();

            }
            else
            {
                m_textLv.text = string.Empty;
                m_imgLvBg.gameObject.SetActive(false);
            }
        }
        else
        {
            m_textLv.text = nLv.ToString();
            if (m_imgLvBg == null)
                return;
            if (nLv > 0)
            {
                m_imgLvBg.gameObject.SetActive(true);
            }
            else
            {
                m_imgLvBg.gameObject.SetActive(false);
            }                  
        }
    }

    /// <summary>
    /// Shows the name text, even when name is empty.
    /// </summary>
    void _set_name(string name)
    {
        if (m_textName == null)
        {
            return;
        }
        m_textName.gameObject.SetActive(true);
        m_textName.text = name;
    }

    /// <summary>
    /// Colours the OnUse marker with the arena team colour and writes the team caption into its Val
    /// child in the same colour.
    /// </summary>
    void _set_onUse(byte byTeam)
    {
        if (m_imgOnUse == null)
        {
            return;
        }
        m_imgOnUse.gameObject.SetActive(true);
        m_imgOnUse.color = Info.GetArenaTeamColor(byTeam);

        Transform tf = m_imgOnUse.transform.FindChild("Val");
        if (tf == null)
        {
            return;
        }
        Text txtVal = tf.GetComponent<Text>();
        txtVal.gameObject.SetActive(false);
        m_imgOnUse.gameObject.SetActive(false);
        if (txtVal)
        {
            txtVal.text = STR.Get("UI0207",byTeam.ToString());
            txtVal.color = m_imgOnUse.color;
        }
    }

    /// <summary>
    /// Writes the caption into the Val child of OnUse without changing visibility.
    /// </summary>
    void _set_onUse_desc(string desc)
    {
        if (m_imgOnUse == null)
        {
            return;
        }
        Transform tf = m_imgOnUse.transform.FindChild("Val");
        if (tf == null)
        {
            return;
        }
        Text txtVal = tf.GetComponent<Text>();
        if (txtVal)
        {
            txtVal.text = desc;
        }
    }

    /// <summary>
    /// Converts experience to a level through ConfigMgrHelper before display.
    /// </summary>
    void _set_unit_lv(int nExp = 0)
    {
        if (m_textLv == null)
        {
            return;
        }
        m_textLv.gameObject.SetActive(true);

        int nLv = ConfigMgrHelper.GetUnitLv(nExp);
        m_textLv.text = nLv.ToString();

        if (m_imgLvBg == null)
            return;
        m_imgLvBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the given level as is.
    /// </summary>
    void _set_unit_lv(short nLv = 0)
    {
        if (m_textLv == null)
        {
            return;
        }
        m_textLv.gameObject.SetActive(true);
        m_textLv.text = nLv.ToString();

        if (m_imgLvBg == null)
            return;
        m_imgLvBg.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the special-stat icon and the star background. SpecialStat 1, 2 and 3 pick their own
    /// sprites, and any other value uses the same sprite as 1. Needs both special children and a
    /// unit record.
    /// </summary>
    public void _set_unit_special()
    {
        if (m_textSpecial == null)
        {
            return;
        }
        if (m_imgSpecial == null)
        {
            return;
        }
        if (m_imgStarBg)
        {
            m_imgStarBg.gameObject.SetActive(true);
        }
        string texName = string.Empty;
        switch (m_dictUnit.SpecialStat)
        {
            case 1:
                texName = "Dynamic_Head_Card_Type_Icon_Strength";
                break;
            case 2:
                texName = "Dynamic_Head_Card_Type_Icon_Agulity";
                break;
            case 3:
                texName = "Dynamic_Head_Card_Type_Icon_Mentality";
                break;
            default:
                texName = "Dynamic_Head_Card_Type_Icon_Strength";
                break;
        }

        ContainerSys.TexContainer.single.SetSprite(texName, m_imgSpecial);
        m_imgSpecial.gameObject.SetActive(true);
    }
    /// <summary>
    /// Showing the outline also widens the Selected rectangle to offsets (-25, -62) and (25, 25) so
    /// that it covers the outline and name area.
    /// </summary>
    void _show_outline(bool active)
    {
        if (m_objFrameOutline == null)
        {
            return;
        }
        m_objFrameOutline.SetActive(active);

        if (active)
        {
            RectTransform selectRect = m_objSelected.transform as RectTransform;
            selectRect.offsetMin = new Vector2(-25f, -62f);
            selectRect.offsetMax = new Vector2(25f, 25f);
        }
    }

    /// <summary>
    /// Registers the slot and looks up each optional child by its fixed name. A missing child
    /// leaves its field null, and the setters then skip that element.
    /// </summary>
    void Awake()
    {
        if (!dynamicSlots.Contains(this))
        {
            dynamicSlots.Add(this);
        }
        // The sprite selector is taken from the Frame child, so frame sprite changes need that
        // child.
        Transform tf = transform.FindChild("Frame");
        if (tf)
        {
            m_imgFrame = tf.GetComponent<Image>();
            if (m_imgFrame != null)
                m_uUISpriteSelector = m_imgFrame.GetComponent<UUISpriteSelector>();
        }

        m_btn = GetComponent<Button>();
        m_btnEff = GetComponent<ButtonEffect>();

        tf = transform.FindChild("Lv");
        if (tf)
        {
            m_textLv = tf.GetComponent<Text>();
        }
        tf = transform.FindChild("LvBg");
        if (tf)
        {
            m_imgLvBg = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("FrameOver");
        if (tf)
        {
            m_imgFrameOver = tf.GetComponent<Image>();
        }


        tf = transform.FindChild("Amount");
        if (tf)
        {
            m_textAmount = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("AmountBg");
        if (tf)
        {
            m_imgAmountBg = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("Icon");
        if (tf)
        {
            m_imgIcon = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("Shine");
        if (tf)
        {
            m_imgShine = tf.GetComponent<Image>();
        }

        // The star background is looked up under the child name StartBg.
        tf = transform.FindChild("StartBg");
        if (tf)
        {
            m_imgStarBg = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("PieceIcon");
        if (tf)
        {
            m_imgPiece = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("Check");
        if (tf)
        {
            m_objCheck = tf.gameObject;
        }

        tf = transform.FindChild("Selected");
        if (tf)
        {
            m_objSelected = tf.gameObject;
        }

        tf = transform.FindChild("Unknown");
        if (tf)
        {
            m_objUnknown = tf.gameObject;
        
        }

        tf = transform.FindChild("GradeStar");
        if (tf)
        {
            m_jGradeStar = tf.GetComponent<GradeStar>();
        }

        // The gauge fill is the Gauge child inside FrameGauge; OffGauge and Init hide the
        // FrameGauge parent.
        tf = transform.FindChild("FrameGauge");
        if (tf)
        {
            tf = tf.FindChild("Gauge");
            if (tf)
            {
                m_imgGauge = tf.GetComponent<Image>();
            }
        }

        tf = transform.FindChild("Revival");
        if (tf)
        {
            m_imgRevival = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("Disable");
        if (tf)
        {
            m_imgDisableMark = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("LevelUp");
        if (tf)
        {
            m_alarmLevelUp = tf.GetComponent<AlarmIcon>();
        }

        tf = transform.FindChild("Promotion");
        if (tf)
        {
            m_alarmPromotion = tf.GetComponent<AlarmIcon>();
        }

        tf = transform.FindChild("OnUse");
        if (tf)
        {
            m_imgOnUse = tf.GetComponent<Image>();
        }

        tf = transform.FindChild("Name");
        if (tf)
        {
            m_textName = tf.GetComponent<Text>();
        }
        tf = transform.FindChild("FrameOutline");
        if (tf)
        {
            m_objFrameOutline = tf.gameObject;
        }

        tf = transform.FindChild("OtherIcon");
        if (tf)
        {
            m_objOtherIcon = tf.gameObject;
        }

        tf = transform.FindChild("Special");
        if (tf)
        {
            m_textSpecial = tf.GetComponent<Text>();
        }

        tf = transform.FindChild("img_special");
        if (tf)
        {
            m_imgSpecial = tf.GetComponent<Image>();
        }

        // On-use colours indexed by grade, 0 to 10. Adjacent grades share colours in groups of
        // two, three and four, and _set_unitframe clamps its grade to 10 so the index stays in
        // range.
        m_colOnUse = new Color[11] { 
            new Color(1.0f, 1.0f, 1.0f), 
            new Color(1.0f, 1.0f, 1.0f), 
            new Color(0.56f, 0.8156f, 0.36f), 
            new Color(0.56f, 0.8156f, 0.36f), 
            new Color(0.0f, 0.643f, 1.0f), 
            new Color(0.0f, 0.643f, 1.0f),
            new Color(0.0f, 0.643f, 1.0f),
            new Color(0.56f, 0.38f, 0.909f),
            new Color(0.56f, 0.38f, 0.909f),
            new Color(0.56f, 0.38f, 0.909f), 
            new Color(0.56f, 0.38f, 0.909f)};
      
        tf = transform.FindChild("FirstPassed");
        if(tf)
        {
            objFirstPassedFlg = tf.gameObject;
        }

    }
   
    /// <summary>
    /// Leaves the static registry so that RefreshSlot does not reach destroyed slots.
    /// </summary>
    void OnDestroy()
    {
        if (dynamicSlots.Contains(this))
        {
            dynamicSlots.Remove(this);
        }
    }
}
