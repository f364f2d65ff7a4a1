/*
 * Shows one exclusive weapon with up to four extra attributes and lets the player reroll it for
 * gold or diamonds while locking some attributes. The bag page puts the weapon's instance id into
 * the static sCurChangeWeapon before opening this page; Refresh looks the weapon up and SetData
 * fills one AttrChangeWrapper row per attribute. A row's lock click asks the page, through the
 * static obj, whether another lock is allowed and then makes it recompute the cost. The cost
 * depends on how many visible rows are locked. Both reroll buttons go through CheckMax, which may
 * ask for confirmation before the request with the locked attribute types is sent.
 */
using FastBuf;
using JClass;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One attribute row; its visibility and max state live in the row's GameObjects, and Visible and
/// IsMax read them back.
/// </summary>
class AttrChangeWrapper
{
    GameObject Root;
    
    Text Name;
    
    Text Num;
    
    GameObject MaxObj;
    
    Image Locker;
    
    bool _Lock = false;

    /// <summary>
    /// Kept from SetData so GetLocked can send the locked attribute types.
    /// </summary>
    public JClass.LJAttrTypeEnum AttrType;

    /// <summary>
    /// Setting the flag also shows or hides the lock image, so the two stay in step.
    /// </summary>
    public bool Lock
    {
        get
        {
            return _Lock;
        }

        set
        {
            _Lock = value;

            Locker.gameObject.SetActive(_Lock);
        }
    }

    public bool Visible
    {
        get
        {
            return Root.activeSelf;
        }
    }

    public bool IsMax
    {
        get
        {
            return MaxObj.activeSelf;
        }
    }

    /// <summary>
    /// Lookups go through Smart's current position, not root_t; Start enters the row's node with
    /// Smart.IN right before calling this.
    /// </summary>
    public void Init(Transform root_t)
    {
        Root = root_t.gameObject;

        Name = Smart.CHILD<Text>("NameText");

        Num = Smart.CHILD<Text>("NumText");

        MaxObj = Smart.CHILD("MaxText").gameObject;
        
        Locker = Smart.CHILD<Image>("LockImg");

        Locker.gameObject.SetActive(false);

        Smart.CHILD<Button>("Button").onClick.AddListener(OnLockClick);
    }

    public void SetVisible(bool v)
    {
        Root.SetActive(v);
    }

    /// <summary>
    /// Name, value and the (MAX) label are colored by color_grade. The label shows when
    /// ExclusiveWeaponWrapper.IsMax reports the value as the maximum for the type and evo_id.
    /// </summary>
    public void SetData(JClass.LJAttrTypeEnum type, int num, int evo_id, byte color_grade)
    {
        AttrType = type;

        Name.text = Info.GetGradeColor(color_grade, 0, Info.GetAttrName(type));
        
        Num.text = Info.GetGradeColor(color_grade, 0, num.ToString());
        
        MaxObj.SetActive(ExclusiveWeaponWrapper.IsMax(type, num, evo_id));

        MaxObj.GetComponent<Text>().text = Info.GetGradeColor(color_grade, 0, "(MAX)");
    }

    /// <summary>
    /// Locking needs CanLockMore, otherwise message UI21544 shows; unlocking is always allowed. The
    /// cost is recomputed either way.
    /// </summary>
    void OnLockClick()
    {
        if (!Lock)
        {
            if (PageExclusiveWeaponChange.obj.CanLockMore())
            {
                Lock = !Lock;
            }
            else
            {
                PageMgr.AddSystemMessage("UI21544", string.Empty, string.Empty);
            }
        }
        else
        {
            Lock = false;
        }

        PageExclusiveWeaponChange.obj.CalCost();
    }
}

public class PageExclusiveWeaponChange : PageTiny 
{
    /// <summary>
    /// Instance id of the weapon to reroll, set by the bag page before it opens this popup.
    /// </summary>
    public static long sCurChangeWeapon;
    
    /// <summary>
    /// Set on enable and cleared on destroy only if unchanged; rows use it to reach CanLockMore and
    /// CalCost.
    /// </summary>
    public static PageExclusiveWeaponChange obj = null;

    Text TotalDiamonText;

    Text TotalGoldText;

    Image QualityFrame;

    Image Icon;

    Text LvText;

    Text Name;

    Text HostName;

    Text PowerText;

    Text TypeText;

    Text DiamondCost;

    Text GoldCost;

    Image GoldTipImg;

    /// <summary>
    /// Number of attribute rows; attributes beyond this count are not shown.
    /// </summary>
    const int MaxAttrNum = 4;

    AttrChangeWrapper[] Attrs = new AttrChangeWrapper[MaxAttrNum];
    
    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21347"), "Dynamic_MainBg_Hero");
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(obj == this)
        {
            obj = null;
        }
    }

    protected override void Start()
    {
        base.Start();

        Smart.BeginSearch(transform);

        Smart.IN("Board");

        TotalGoldText = Smart.CHILD<Text>("GoldText");

        TotalDiamonText = Smart.CHILD<Text>("DiamondLabel/Num");

        QualityFrame = Smart.CHILD<Image>("QualityFrame");
        
        Icon = Smart.CHILD<Image>("QualityFrame/EquipIcon");
        
        LvText = Smart.CHILD<Text>("QualityFrame/LvText");

        Name = Smart.CHILD<Text>("NameText");

        HostName = Smart.CHILD<Text>("HostText");

        TypeText = Smart.CHILD<Text>("TypeText");

        PowerText = Smart.CHILD<Text>("PowerText");

        DiamondCost = Smart.CHILD<Text>("CostDiamondText");

        GoldCost = Smart.CHILD<Text>("CostGoldText");

        GoldTipImg = Smart.CHILD<Image>("GoldTipImg");

        Smart.CHILD<Button>("DiamondChangeButton").onClick.AddListener(ChangeWeaponByDiamond);

        Smart.CHILD<Button>("ExclusiveGoldChangeButton").onClick.AddListener(ChangeWeaponByGold);
        
        // Rows are Attr1 to Attr4 under Board, hidden until SetData fills them.
        for (int i = 1; i <= MaxAttrNum; ++i)
        {
            Attrs[i - 1] = new AttrChangeWrapper();

            Transform root = Smart.IN("Attr"+i);

            Attrs[i - 1].Init(root);

            Attrs[i - 1].SetVisible(false);

            Smart.OUT();
        }

        Smart.OUT();

        TooltipCreator.Add((int)JAccountInfo.ExclusiveGoldID, GoldTipImg.transform);

        Refresh();
    }

    public void Refresh()
    {
        // If the id is no longer in the bag, the weapon display is left as it was and only the
        // totals update.
        PersonalEquip equip = Info.jAccountInfo.m_jExclusiveBag.FindEquip(sCurChangeWeapon);

        if (equip != null)
        {
            SetData(equip);
        }

        TotalGoldText.text = Info.jAccountInfo.ExclusiveGold.ToString();

        TotalDiamonText.text = Info.jAccountInfo.m_nCubic.ToString();
    }

    public void SetData(PersonalEquip equip)
    {
        PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(equip.EquipID);

        PerEquipColorInfo_config color_cfg = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(cfg.EquipEvo);

        ContainerSys.TexContainer.single.SetSprite(cfg.Icon, Icon);

        LvText.text = "LV " + cfg.Lv.ToString();

        ContainerSys.TexContainer.single.SetSprite(color_cfg.Frame, QualityFrame);

        Name.text = Info.GetGradeColor((byte)color_cfg.ColorType, 0, STR.Get(cfg.Name));

        string unit_pre = ConfigMgr.getInstance().getByEntry<Unit_config>(cfg.UnitID).Prefixes;

        HostName.text = STR.Get(unit_pre);

        PowerText.text = ExclusiveWeaponWrapper.CalPower(equip).ToString();

        TypeText.text = STR.Get(((ExclusiveWeaponType)cfg.EquipIndex).DescKey());

        // evo comes from the extra-property config named by the weapon's Expression and is passed
        // to each row's max check.
        var cfgEx = ConfigMgr.getInstance().getByEntry<PerEquipExPros_config>(cfg.Expression);

        var evo = cfgEx.EquipEvo;
        
        // Rows fill in dictionary order up to count. With 6 attributes count is 4, and after the
        // fourth row cur_count reaches 5 and the loop stops.
        int count = Mathf.Min(equip.EquipExProperties.Keys.Count, MaxAttrNum);

        int cur_count = 1;
        
        //武器的额外属性已经Order
        foreach (var attr in equip.EquipExProperties)
        {
            Attrs[cur_count-1].SetVisible(true);
            
            // Each row's color grade is read from EquipExPropertiesEvo under the same key as its
            // value.
            Attrs[cur_count-1].SetData((LJAttrTypeEnum)attr.Key, attr.Value, evo, (byte)equip.EquipExPropertiesEvo[attr.Key]);
            
            cur_count++;
            
            if (cur_count > count)
            {
                break;
            }
        }

        CalCost();
    }

    /// <summary>
    /// Counts visible locked rows and picks the matching Lock0 to Lock3 column, from cost entry 1
    /// for gold and entry 2 for diamonds. CanLockMore keeps the count below the visible row count,
    /// so with four rows it stays within 0 to 3.
    /// </summary>
    public void CalCost()
    {
        int lock_num = 0;

        for (int i = 0; i < MaxAttrNum; ++i)
        {
            if (Attrs[i].Visible && Attrs[i].Lock)
            {
                lock_num++;
            }
        }

        switch (lock_num)
        {
            case 0:
                GoldCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(1).Lock0.ToString();
                DiamondCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(2).Lock0.ToString();
                break;
            case 1:
                GoldCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(1).Lock1.ToString();
                DiamondCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(2).Lock1.ToString();
                break;
            case 2:
                GoldCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(1).Lock2.ToString();
                DiamondCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(2).Lock2.ToString();
                break;
            case 3:
                GoldCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(1).Lock3.ToString();
                DiamondCost.text = ConfigMgr.getInstance().getByEntry<PerEquipConsume_config>(2).Lock3.ToString();
                break;
        }
    }

    void ChangeWeaponByDiamond()
    {
        CheckMax(() =>
        {
            // Currency 2 goes with diamonds here and 1 with gold, the same numbers as the diamond
            // and gold cost entries in CalCost.
            FenviDex.JNetClient.Obj.ChangeWeapon_REQ(sCurChangeWeapon, GetLocked(), 2);
        });
    }

    void ChangeWeaponByGold()
    {
        CheckMax(() =>
        {
            FenviDex.JNetClient.Obj.ChangeWeapon_REQ(sCurChangeWeapon, GetLocked(), 1);
        });
    }

    int GetAttrCount()
    {
        int visibleCount = 0;

        foreach (AttrChangeWrapper acw in Attrs)
        {
            if(acw.Visible)
            {
                visibleCount++;
            }
        }

        return visibleCount;
    }

    /// <summary>
    /// If every visible attribute is already max, message UI21626 shows and call never runs. If
    /// some max attribute is unlocked, call runs only after the player confirms in a message box.
    /// Otherwise call runs at once; for example, 3 rows with 1 max and unlocked ask for
    /// confirmation.
    /// </summary>
    void CheckMax(UnityAction call)
    {
        int lock_max_num = 0;

        int max_num = 0;

        foreach (AttrChangeWrapper acw in Attrs)
        {
            if (acw.Visible && acw.IsMax)
            {
                max_num++;

                if(acw.Lock)
                {
                    lock_max_num++;
                }
            }
        }

        if (max_num > 0)
        {
            if(max_num == GetAttrCount())
            {
                PageMgr.AddSystemMessage("UI21626", string.Empty, string.Empty);
            }
            else if(lock_max_num != max_num)
            {
                PageMsgBox ins = PageMgr.AddMsgBox();

                ins.SetTitle("UI21256");

                ins.SetText("UI21625");

                ins.SetBtnYesNo("UI21327", "UI0118", call);
            }
            else
            {
                call();
            }
        }
        else
        {
            call();
        }
    }
    
    /// <summary>
    /// Attribute types of the visible locked rows, as ints, sent with the reroll request.
    /// </summary>
    List<int> GetLocked()
    {
        List<int> l = new List<int>();

        foreach(AttrChangeWrapper acw in Attrs)
        {
            if(acw.Visible && acw.Lock)
            {
                l.Add((int)acw.AttrType);
            }
        }

        return l;
    }

    /// <summary>
    /// At least one visible row must stay unlocked. With 4 rows and 2 locked, 3 &gt;= 4 is false,
    /// so another lock is allowed; with 3 locked it is refused. A single-row weapon can never lock.
    /// </summary>
    public bool CanLockMore()
    {
        int lock_num = 0;

        int count = 0;

        foreach(AttrChangeWrapper acw in Attrs)
        {
            if(acw.Visible)
            {
                count++;

                if(acw.Lock)
                {
                    lock_num++;
                }
            }
        }

        if(lock_num + 1 >= count)
        {
            return false;
        }

        return true;
    }
}
