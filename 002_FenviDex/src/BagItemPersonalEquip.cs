/*
 * Shows one personal (exclusive) equipment item and runs its recycle, auction, use and compare
 * actions. Awake caches the widgets under the old-style panel and the button group, wires four
 * buttons and then hides that old panel. Three SetPersonalEquipItemInfo overloads fill the view.
 * The first sends the item and an optional item to compare against to the weapon-info panel. The
 * second fills the old panel's slot, name, unit prefix, score and attribute lists. The third finds
 * the item by instance Id in the exclusive bag, runs the first overload and then does the same
 * filling as the second. Every click handler reads m_personalEquipInfo, which those overloads set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JClass;
using UtilSys;
using FastBuf;
using LitJson;
using UnityEngine.EventSystems;
using XNet.Libs.Utility;

public class BagItemPersonalEquip : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    Transform m_trItemInfo;
    DynamicSlot m_slotItem;
    Text m_txtItemName;
    Text m_txtItemCount;
    GridLayoutGroup m_layoutGroupBtnInfo;
    Button m_btnRecycle;
    Button m_btnAuction;
    Text m_txtBtnRectcle;
    Text m_txtBtnAuction;
    Button m_btnUse;
    Text m_txtBtnUse;
    Text m_txtTimeLeft;
    Transform m_rtAttributeBase;
    Transform m_rtAttributeAdditive;
    Transform m_objAttributeBase;
    Transform m_objAttributeAdditive;
    UnitEquipItem m_equipInfo;

    Text m_txtBattlePower;

    /// <summary>
    /// Shared state for the button handlers. It is set by the SetPersonalEquipItemInfo overloads,
    /// and the lookup overload sets it only when a match is found.
    /// </summary>
    PersonalEquip m_personalEquipInfo;

    Button m_btnCompare;
    Text m_txtBtnCompare;

    Transform m_trObjPersonalOld;
    obj_personal_weapon_info m_objPersonalWeaponInfo;

    void Awake()
    {
        m_objPersonalWeaponInfo = transform.FindChild("obj_personal_weapon_info").GetComponent<obj_personal_weapon_info>();

        m_trObjPersonalOld = transform.FindChild("obj_old_personal");
        m_trItemInfo = m_trObjPersonalOld.FindChild("obj_item_info");
        m_slotItem = m_trItemInfo.FindChild("slot_item").GetComponent<DynamicSlot>();
        m_txtItemName = m_trItemInfo.FindChild("txt_name").GetComponent<Text>();
        m_txtItemCount = m_trItemInfo.FindChild("txt_amount").GetComponent<Text>();

        m_rtAttributeBase = transform.FindChild("obj_old_personal/obj_attribute/obj_attribute_base/obj_attribute_group").GetComponent<Transform>();
        m_rtAttributeAdditive = transform.FindChild("obj_old_personal/obj_attribute/obj_attribute_skill_additive/obj_attribute_skill_group").GetComponent<Transform>();    //技能属性加成
        m_objAttributeBase = transform.FindChild("obj_old_personal/obj_attribute/obj_attribute_base").GetComponent<Transform>();
        m_objAttributeAdditive = transform.FindChild("obj_old_personal/obj_attribute/obj_attribute_skill_additive").GetComponent<Transform>();

        m_txtBattlePower = m_trItemInfo.transform.FindChild("txt_unlock_timeleft").GetComponent<Text>();
        m_txtTimeLeft = m_trItemInfo.transform.FindChild("txt_unlock_timeleft").GetComponent<Text>();
        m_layoutGroupBtnInfo = transform.FindChild("obj_btn_info").GetComponent<GridLayoutGroup>();
        m_btnRecycle = m_layoutGroupBtnInfo.transform.FindChild("btn_recycle").GetComponent<Button>();
        m_btnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction").GetComponent<Button>();
        m_txtBtnRectcle = m_layoutGroupBtnInfo.transform.FindChild("btn_recycle/txt_recycle").GetComponent<Text>();
        m_txtBtnAuction = m_layoutGroupBtnInfo.transform.FindChild("btn_auction/txt_auction").GetComponent<Text>();
        m_btnUse = m_layoutGroupBtnInfo.transform.FindChild("btn_use/").GetComponent<Button>();
        m_txtBtnUse = m_layoutGroupBtnInfo.transform.FindChild("btn_use/txt_use").GetComponent<Text>();
        m_btnCompare = m_layoutGroupBtnInfo.transform.FindChild("btn_compare").GetComponent<Button>();
        m_txtBtnCompare = m_layoutGroupBtnInfo.transform.FindChild("btn_compare/txt_cpmpare").GetComponent<Text>();
        InitEvent();

        // The panel is hidden only after every lookup under it has been made.
        m_trObjPersonalOld.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the auction button when the configured auction level for the EquipID is zero or more.
    /// For example, 0 shows it and -1 hides it. A null item hides it.
    /// </summary>
    void ShowAuctionInfo(PersonalEquip pesonalEquip)
    {
        int auctionLevel = 0;
        if (pesonalEquip != null)
        {
             auctionLevel = ConfigMgrHelper.GetAuctionLevel(EMoneyType.ePersonEquip, (short)pesonalEquip.EquipID);
             m_btnAuction.gameObject.SetActive(auctionLevel >= 0);
        }
        else
        {
            m_btnAuction.gameObject.SetActive(false);
        }
    }

    void InitEvent()
    {
        m_btnRecycle.onClick.AddListener(() => { OnClickBtnRecycle();});
        m_btnAuction.onClick.AddListener(() => { OnClickBtnAuction();});
        m_btnUse.onClick.AddListener(() => { OnClickBtnUse();});
        m_btnCompare.onClick.AddListener(() => { OnClickBtnCompare(); });
        // The labels are set once here because their text does not depend on the item shown.
        m_txtBtnRectcle.text = STR.Get("UI24317");
        m_txtBtnAuction.text = STR.Get("UI23051");
        m_txtBtnUse.text = STR.Get("UI23052");
    }

    void OnPointDownBtnCompare(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Releasing the pointer over this object runs OnPointUp, which hides the compare panel when it
    /// is active.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        OnPointUp();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
     
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Toggles the compare panel. If it is visible it is hidden; if it is hidden or no compare
    /// object exists yet, it is shown for the current EquipID.
    /// </summary>
    void OnClickBtnCompare()
    {
        if (PageAllItemBag.obj != null)
        {
            var isShow = true;
            var compareObj = PageAllItemBag.obj.GetPersonalEquipCompareObj();
            if (compareObj != null)
            {
                isShow = !compareObj.gameObject.activeSelf;
            }
            PageAllItemBag.obj.ShowPersonWeaponOfComPare(isShow, m_personalEquipInfo.EquipID);
        }
    }

    /// <summary>
    /// Asks for the compare panel only when a compare object exists and is inactive. A missing
    /// compare object leaves isShow true, so nothing is requested.
    /// </summary>
    void OnPointDown()
    {
        if (PageAllItemBag.obj != null)
        {
            var isShow = true;
            var compareObj = PageAllItemBag.obj.GetPersonalEquipCompareObj();
            if (compareObj != null)
            {
                isShow = compareObj.gameObject.activeSelf;
            }
            if (!isShow)
            {
                PageAllItemBag.obj.ShowPersonWeaponOfComPare(true, m_personalEquipInfo.EquipID);
            }
        }

    }
    /// <summary>
    /// Asks to hide the panel when the compare object is active, and also when none exists, because
    /// isShow defaults to true.
    /// </summary>
    void OnPointUp()
    {
        if (PageAllItemBag.obj != null)
        {
            var isShow = true;
            var compareObj = PageAllItemBag.obj.GetPersonalEquipCompareObj();
            if (compareObj != null)
            {
                isShow = compareObj.gameObject.activeSelf;
            }
            if (isShow)
            {
                PageAllItemBag.obj.ShowPersonWeaponOfComPare(false, m_personalEquipInfo.EquipID);
            }
        }

    }

    void OnClickBtnRecycle()
    {
        if (m_personalEquipInfo != null)
        {
            // Without a config row there is no sell price to show, so the handler logs the error
            // and opens no dialog.
            PerEquip_config pc = ConfigMgr.getInstance().getByEntry<PerEquip_config>(m_personalEquipInfo.EquipID);
            if (pc == null)
            {
                GameDebug.LogError("PerEquip_config is not contains this EquipId :" + m_personalEquipInfo.EquipID);
                return;
            }

            String strTem = STR.Get("UI25462");
            // The text from the first key is used as a format string, with the sell price inserted
            // into it.
            strTem = STR.Get(strTem, pc.SellPrice.ToString());


            PageMsgBox msgbox = PageMgr.AddMsgBox();
            msgbox.SetTitle("UI24317");
            msgbox.SetText(strTem);
            // The Yes action is a comma-separated command and instance Id. For example, Id 42
            // gives "DecomposePersonalWeapon,42".
            msgbox.SetBtnYes(STR.Get("UI24317"), "DecomposePersonalWeapon," + m_personalEquipInfo.Id.ToString());
            msgbox.SetBtnNo(STR.Get("UI0118"), string.Empty);
            msgbox.SetBtnX(null);
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI23067"), string.Empty, string.Empty, string.Empty);
        }
    }

    void OnClickBtnAuction()
    {
        OnClickDeal(m_personalEquipInfo);
    }

    /// <summary>
    /// Resolves the owning unit ID from config, takes the first existing unit with that ID, checks
    /// its level and then sends the equip request with the unit ID and the equipment's instance Id.
    /// Two different messages cover no matching unit and no units at all.
    /// </summary>
    void OnClickBtnUse()
    {
        long nUnitUid = -1;
        short unitiId = 0;
        long nEquipId = -1;
        short unitId = 0;
        if (m_personalEquipInfo != null)
        {
            PerEquip_config perEquipData = ConfigMgr.getInstance().getByEntry<PerEquip_config>(m_personalEquipInfo.EquipID);
            if (perEquipData != null)
            {
                // If there is no item info or config row, unitId stays 0.
                unitId = (short)perEquipData.UnitID;
            }
        }

        List<JUnitInfo> lstUnits = Info.GetUnitInfoListRealExist();
        if (lstUnits.Count > 0)
        {
            JUnitInfo unitInfo = null;
            foreach (JUnitInfo info in lstUnits)
            {
                if (unitId == info.m_sUnitID)
                {
                    unitInfo = info;
                    unitiId = (short)info.m_sUnitID;
                    break;
                }
            }

            if (null != unitInfo)
            {
                nUnitUid = unitInfo.m_nUnitUID;
                nEquipId = m_personalEquipInfo.Id;

                if (IsCanEquipByLevel(unitInfo, m_personalEquipInfo.EquipID))
                {
                    FenviDex.JNetClient.Obj.EquipExclusive_REQ(unitiId, nEquipId);
                }
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get("UI23068"), string.Empty, string.Empty, string.Empty);
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI23069"), string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Derives the unit's level from its experience. For example, a required Lv of 30 against a
    /// unit level of 25 shows the message with 30 and returns false. A missing config row returns
    /// false with no message.
    /// </summary>
    public bool IsCanEquipByLevel(JUnitInfo unitInfo, int unitEquipId)
    {
        PerEquip_config perEquipData = ConfigMgr.getInstance().getByEntry<PerEquip_config>(unitEquipId);
        if (null == perEquipData) return false;
       
        int level = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
        if (perEquipData.Lv <= level)
        {
            return true;
        }

        PageMgr.AddSystemMessage(STR.Get("UI25432", perEquipData.Lv.ToString()), string.Empty, string.Empty, string.Empty);
        return false;
    }
    
    /// <summary>
    /// This consume-item overload opens the deal popup directly, with no auction-level check.
    /// </summary>
    void OnClickDeal(JConsumeItemInfo itemInfo)
    {
        PageAuctionDeal pageAuctionDeal = PageMgr.Add(ePage.PopupAuctionDeal) as PageAuctionDeal;
        pageAuctionDeal.SetWarrantInfo(itemInfo);
    }

    /// <summary>
    /// The null check uses the field, while the level and the popup use the argument; the only
    /// caller passes the field. An auction level of 0 or less shows a message and stops.
    /// </summary>
    void OnClickDeal(PersonalEquip weaponInfo)
    {
        if (null != m_personalEquipInfo)
        {
            int auctionLevel = ConfigMgrHelper.GetAuctionLevel(EMoneyType.ePersonEquip, (short)weaponInfo.EquipID);
            if (auctionLevel <= 0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI23077"), string.Empty, string.Empty, string.Empty);
                return;
            }
            
            PageAuctionDeal pageAuctionDeal = PageMgr.Add(ePage.PopupAuctionDeal) as PageAuctionDeal;
            pageAuctionDeal.SetWeaponInfo(weaponInfo);
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI23072"), string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// comparePe may be null, which is what the lookup overload passes. The auction button is
    /// updated last, from the newly stored item.
    /// </summary>
    public void SetPersonalEquipItemInfo(PersonalEquip comparePe, PersonalEquip personalEquip, bool isShowBtnInfo = true, bool isNewWeapon = false)
    {
        m_personalEquipInfo = personalEquip;
        //show common attribute
        m_objPersonalWeaponInfo.ShowEffectPanel(personalEquip);
        m_objPersonalWeaponInfo.SetImgIsNew(isNewWeapon);
        m_layoutGroupBtnInfo.gameObject.SetActive(isShowBtnInfo);
        m_objPersonalWeaponInfo.ShowEffectPanleWithCompare(comparePe, personalEquip);
        
        //set auction level
        ShowAuctionInfo(m_personalEquipInfo);

    }


    /// <summary>
    /// Resets the slot for display only: its button is disabled and piece display is off before the
    /// item is assigned.
    /// </summary>
    public void SetPersonalEquipItemInfo(DynamicSlot.ESlotType eType, PersonalEquip personalEquip, bool isShowBtnInfo = true)
    {
        m_slotItem.Init();
        m_slotItem.slotType = eType;
        m_slotItem.SetBtnEnable(false);
        m_slotItem.showPiece = false;
        string strName = string.Empty;
        string strDesc = string.Empty;

        if (personalEquip != null)
        {
            m_personalEquipInfo = personalEquip;
            m_slotItem.SetPersonalItemID(personalEquip, 0);
        }

        PerEquip_config perEquipData = ConfigMgr.getInstance().getByEntry<PerEquip_config>(personalEquip.EquipID);
        if (perEquipData != null)
        {
            strName = perEquipData.Name;
        }
        // strName is a string key, so an item with no config row passes an empty key to STR.Get.
        m_txtItemName.text = STR.Get(strName);

        if (perEquipData != null)
        {
            Unit_config unitData = ConfigMgr.getInstance().getByEntry<Unit_config>(perEquipData.UnitID);
            if (unitData != null)
            {
                // The amount text shows the owning unit's prefix, found through the equipment's
                // UnitID.
                m_txtItemCount.text = string.Format(STR.Get("UI23056"), STR.Get(unitData.Prefixes));
            }
        }

        // The score is computed from the stored item, which this overload only replaces when
        // personalEquip is non-null.
        int X = Info.Dict.GetUnitPersonalTotalEquipScore(m_personalEquipInfo);
        m_txtBattlePower.text = string.Format(STR.Get("UI23055"), X);

        //设置属性查询
        SetAttributeInfo(m_personalEquipInfo);
        m_layoutGroupBtnInfo.gameObject.SetActive(isShowBtnInfo);
    }

    /// <summary>
    /// Finds the equipment by instance Id lUid in the exclusive bag (GetAll(true)). With the
    /// default lUid of -1 or no match, peSelect stays null and nothing is updated.
    /// </summary>
    public void SetPersonalEquipItemInfo(DynamicSlot.ESlotType eType, int sID, int nAmount, long lUid = -1, bool isShowBtnInfo = true)
    {
        // Returns early if Awake has not yet cached the slot.
        if (null == m_slotItem)
            return;

        m_slotItem.Init();
        m_slotItem.slotType = eType;
        m_slotItem.SetBtnEnable(false);
        m_slotItem.showPiece = false;
        string strName = string.Empty;
        string strDesc = string.Empty;

        //根据ID找数据
        PersonalEquip peSelect = null;
        List<PersonalEquip> lstPersonEquip = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);
        foreach (var itemData in lstPersonEquip)
        {
            if (lUid == itemData.Id)
            {
                peSelect = itemData;
                break;
            }
        }

        if (peSelect == null)
            return;

        if (peSelect != null)
        {
            m_personalEquipInfo = peSelect;
            m_slotItem.SetPersonalItemID(peSelect, 0);
        }

        PerEquip_config perEquipData = ConfigMgr.getInstance().getByEntry<PerEquip_config>(peSelect.EquipID);
        PersonalEquip oldPersonal = null;
        if (perEquipData != null)
        {
            Unit_config unitData = ConfigMgr.getInstance().getByEntry<Unit_config>(perEquipData.UnitID);
            if (unitData != null)
            {
                oldPersonal = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(unitData.UnitID);
                if (null != oldPersonal)
                {
                }
            }
        }

        // This call also hides the button group because it passes false. The last line of this
        // method then sets the group to isShowBtnInfo, so the caller's value wins.
        SetPersonalEquipItemInfo(null, peSelect, false);

        if (perEquipData != null)
        {
            strName = perEquipData.Name;
        }
        m_txtItemName.text = STR.Get(strName);

        if (perEquipData != null)
        {
            Unit_config unitData = ConfigMgr.getInstance().getByEntry<Unit_config>(perEquipData.UnitID);
            if (unitData != null)
            {
                m_txtItemCount.text = string.Format(STR.Get("UI23056"), STR.Get(unitData.Prefixes));
            }
        }

        int X = Info.Dict.GetUnitPersonalTotalEquipScore(m_personalEquipInfo);
        m_txtBattlePower.text = string.Format(STR.Get("UI23055"), X);


        //设置属性查询
        SetAttributeInfo(m_personalEquipInfo);
        m_layoutGroupBtnInfo.gameObject.SetActive(isShowBtnInfo);
    }

    /// <summary>
    /// Base attributes are built first, then skill cells; each helper clears its own container.
    /// </summary>
    void SetAttributeInfo(PersonalEquip perEquipItem)
    {
        SetAttributeOfBase(perEquipItem);
        SetAttributeOfAdditive(perEquipItem);
    }

    void SetAttributeOfBase(PersonalEquip perEquipItem)
    {
        // Clearing first keeps repeated calls from stacking rows.
        PageMgr.ClearScroll(m_rtAttributeBase);
        if (perEquipItem == null || perEquipItem.Attrs == null)
        {
            m_objAttributeAdditive.gameObject.SetActive(false);
            return;
        }

        m_objAttributeBase.gameObject.SetActive(perEquipItem.Attrs.Count > 0);
        
        for (int i = 0; i < perEquipItem.Attrs.Count; i++)
        {
            PersonalEquipAttr itemAtt = perEquipItem.Attrs[i];
            if (null == itemAtt)
            {
                continue;
            }

            GameObject itemBagAttri = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_bag_attribute_item"));
            // Null entries are skipped but still use up their index. For example, valid entries 0
            // and 2 produce objAtt_0 and objAtt_2.
            itemBagAttri.name = "objAtt_" + i.ToString();
            RectTransform trPrefab = (RectTransform)itemBagAttri.transform;
            trPrefab.SetParent(m_rtAttributeBase);
            UtilSys.JUtil.InitTransform(trPrefab);

            Text txtAttribute = itemBagAttri.transform.FindChild("txt_title").GetComponent<Text>();
            if (txtAttribute != null)
            {
                // Each row reads as the ability name, a colon, then the formatted "   +value". For
                // example, value 15 gives "   +15" inside that format.
                string strAdd = STR.Get("UI1456", "   +" + itemAtt.value);
                string strAbilityName = STR.Get(ConfigMgrHelper.GetPersonalEquipAbilityName((LJAttrTypeEnum)itemAtt.id));
                string strAttri = strAbilityName  + ":" + strAdd;
                txtAttribute.text = strAttri;
            }
        }
    }
    /// <summary>
    /// Builds one cell for each of MaxSkillCount and fills them from Skills in order. For example,
    /// a MaxSkillCount of 3 with one skill gives cell 0 an icon, tooltip and frame, while cells 1
    /// and 2 show no icon.
    /// </summary>
    void SetAttributeOfAdditive(PersonalEquip perEquipItem)
    {

        PageMgr.ClearScroll(m_rtAttributeAdditive);
        if (perEquipItem == null || perEquipItem.Skills == null)
        {
            m_objAttributeAdditive.gameObject.SetActive(false);
            return;
        }

        int maxCell = 0;
        maxCell = (int)perEquipItem.MaxSkillCount;
        m_objAttributeAdditive.gameObject.SetActive(maxCell > 0);

        for (int i = 0; i < maxCell; i++)
        {
            PersonalEquipSikll skillItem = null;
            if (i < perEquipItem.Skills.Count)
            {
                skillItem = perEquipItem.Skills[i];
            }
            
            GameObject itemBagSkill = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_bag_attribute_skill_item"));
            itemBagSkill.name = "objAtt_" + i.ToString();
            RectTransform trPrefab = (RectTransform)itemBagSkill.transform;
            trPrefab.SetParent(m_rtAttributeAdditive);
            UtilSys.JUtil.InitTransform(trPrefab);

            Image imgSkill = itemBagSkill.transform.FindChild("img_skill_icon").GetComponent<Image>();
            if (imgSkill != null)
            {
                // Empty cells keep their frame object but hide the icon.
                imgSkill.gameObject.SetActive(skillItem!=null);
            }

            if (null == skillItem)
            {
                continue;
            }

            if (imgSkill != null)
            {
                UnitSkill_config skillData = ConfigMgr.getInstance().getByEntry<UnitSkill_config>((int)skillItem.id);
                if (null == skillData)
                {
                    GameDebug.LogError("skill id" + skillItem.id + "can not found");
                    // Skipping here also leaves this cell's frame sprite unset.
                    continue;
                }
                ContainerSys.TexContainer.single.SetSprite(skillData.Icon, imgSkill);

                TooltipCreator tTip = TooltipCreator.Add(itemBagSkill);
                // The tooltip opens to the right of the cell and shows this skill's details.
                tTip.SetPersonalEquipSkillTipInfo(itemBagSkill, TooltipCreator.ToolTipType.TypePersonalEquipSkill, skillItem,Tooltip.AttachDir.Right);
            }

            Image imgSkillFrame = itemBagSkill.transform.FindChild("img_skill_frame").GetComponent<Image>();
            if (imgSkillFrame != null)
            {
                // The frame sprite is chosen from the skill's value.
                CommonFun.SetPersonalSkillFrameSp(skillItem.value, imgSkillFrame);
            }
        }
    }
}
