/*
 * Shows the account's exclusive weapons as a grid of clickable icons. From there the player can
 * inspect one, compare it with the weapon its unit currently wears, equip it, open the reroll
 * popup, or mark several weapons for selling. BagWeaponWrapper binds one instantiated icon to a
 * PersonalEquip and forwards its clicks to the page through the static PageExclusiveWeaponBag.obj,
 * which OnEnable sets. The page moves between the Normal, Comparing and Burning states, and
 * SetCurState followed by CheckButtonState decides which buttons show. The weapons the player has
 * already seen are kept in CheckedWeapons, which is loaded from player settings in Awake and
 * written back in OnDestroy.
 */
using FastBuf;
using JClass;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the child widgets of one bag icon and the PersonalEquip it shows. Init must run before
/// FillData, because FillData writes into the widgets that Init looks up.
/// </summary>
public class BagWeaponWrapper
{
    private Image QualityFrame;

    private Image EquipIcon;

    private Image BurnChecked;

    private Image NewWeapon;

    private Text LvText;

    private Image UpgTip;

    private Image SelectImg;

    /// <summary>
    /// Set by FillData. The page reads it on a click to fill the detail panel, and when selling to
    /// collect instance ids.
    /// </summary>
    public PersonalEquip Equip;

    /// <summary>
    /// Root of the instantiated icon, kept so Release can destroy it.
    /// </summary>
    private Transform Obj;

    /// <summary>
    /// Looks up the widgets by child name under t, starts unselected and hooks the icon's Button,
    /// so t must carry a Button component.
    /// </summary>
    public void Init(Transform t)
    {
        Obj = t;

        QualityFrame = Any.CHILD<Image>(t, "QualityFrame");
        
        EquipIcon = Any.CHILD<Image>(t, "EquipIcon");
        
        BurnChecked = Any.CHILD<Image>(t, "BurnChecked");
        
        NewWeapon = Any.CHILD<Image>(t, "NewWeapon");
        
        LvText = Any.CHILD<Text>(t, "LvText");

        UpgTip = Any.CHILD<Image>(t, "UpgTip");

        SelectImg = Any.CHILD<Image>(t, "SelectImg");

        Select(false);

        t.gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Looks up the weapon's config by EquipID and its quality-color config by the config's
    /// EquipEvo, then sets icon, level and frame. It hides the burn, new and upgrade marks before
    /// CheckUpg and CheckNew decide which to show again. The reset matters because CheckUpg only
    /// ever turns its mark on.
    /// </summary>
    public void FillData(PersonalEquip equip)
    {
        Equip = equip;
    
        PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(Equip.EquipID);

        PerEquipColorInfo_config color_cfg = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(cfg.EquipEvo);

        ContainerSys.TexContainer.single.SetSprite(cfg.Icon, EquipIcon);

        LvText.text = cfg.Lv.ToString();

        ContainerSys.TexContainer.single.SetSprite(color_cfg.Frame, QualityFrame);

        BurnChecked.gameObject.SetActive(false);

        NewWeapon.gameObject.SetActive(false);

        UpgTip.gameObject.SetActive(false);
        
        //装备强度比当前装备强
        CheckUpg();
        
        //选择新获得的武器
        CheckNew();
    }

    /// <summary>
    /// Clears the new badge and reruns CheckUpg, which can bring back the upgrade mark that
    /// CheckNew hid for new weapons. It then hands the icon to the page, which decides by its state
    /// whether the click selects the weapon or toggles it for selling.
    /// </summary>
    void OnClick()
    {
        NewWeapon.gameObject.SetActive(false);

        CheckUpg();

        PageExclusiveWeaponBag.obj.ClickOnWeapon(this);
    }

    /// <summary>
    /// 这里传进的是需要出售的武器，与当前装备武器做强度对比
    /// </summary>
    public void CheckUpg()
    {
        // The weapon's power is compared with the weapon the same unit wears in the same slot,
        // found by the config's UnitID and EquipIndex. The mark shows only when this weapon is
        // strictly stronger, so equal power shows nothing.
        int nowpower = ExclusiveWeaponWrapper.CalPower(Equip);

        PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(Equip.EquipID);
        
        PersonalEquip currentEquip = Info.jAccountInfo.m_jExclusiveBag.GetUnitEquipWeapon(cfg.UnitID, (ExclusiveWeaponType)cfg.EquipIndex);
        
        // With nothing equipped in that slot, the check logs a warning and leaves the mark as it
        // was.
        if (currentEquip==null)
        { 
            GameDebug.LogWarning("Get Unit "+cfg.UnitID + " Equip Exclusive Weapon "+((ExclusiveWeaponType)cfg.EquipIndex)+" null" );
            return;
        }
        
        int currentPower = ExclusiveWeaponWrapper.CalPower(currentEquip);

        if (nowpower>currentPower)
        {
            UpgTip.gameObject.SetActive(true);
        }
    }
    
    //检查是否为新武器
    public void CheckNew()
    {
        // New weapons show the new badge instead of the upgrade mark; a weapon already seen keeps
        // whatever CheckUpg set.
        if(PageExclusiveWeaponBag.obj.IsNew(Equip.Id))
        {
            //新武器不能是提示显示
            UpgTip.gameObject.SetActive(false);
            
            NewWeapon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the sell mark; the page calls it when toggling a weapon in or out of its burn
    /// list and when leaving burn mode.
    /// </summary>
    public void CheckBurn(bool check)
    {
        BurnChecked.gameObject.SetActive(check);
    }

    /// <summary>
    /// Destroys the icon's GameObject; the page calls this on every wrapper before rebuilding the
    /// grid.
    /// </summary>
    public void Release()
    {
        if(Obj != null)
        {
            GameObject.Destroy(Obj.gameObject);
        }
    }
    
    public void Select(bool sel)
    {
        SelectImg.gameObject.SetActive(sel);
    }
}

/// <summary>
/// Page that owns the bag grid; the static fields below are read by LoadAll and have to be set
/// before the page is opened or refreshed.
/// </summary>
public class PageExclusiveWeaponBag : PageTiny 
{
    /// <summary>
    /// Used only in Part mode, together with WeaponType, to list that unit's unequipped weapons of
    /// one slot.
    /// </summary>
    public static int UnitID = 0;

    public static ExclusiveWeaponType WeaponType;

    public enum OpenType
    {
        Full,
        Part,
    }

    /// <summary>
    /// Full lists every weapon in the bag; Part lists only the weapons of UnitID and WeaponType
    /// that are not equipped.
    /// </summary>
    public static OpenType CurOpenType = OpenType.Full;

    public enum State
    {
        Normal,
        Comparing,
        Burning,
    }

    /// <summary>
    /// Changed only through SetCurState, so the button layout follows the state.
    /// </summary>
    public State CurState
    {
        get;
        private set;
    }

    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only if it still points at this instance; icon
    /// wrappers reach the page through it for clicks and new checks.
    /// </summary>
    public static PageExclusiveWeaponBag obj = null;

    public GameObject BagRectTransform;

    public GameObject LeftWObj;

    public GameObject RightWObj;
    
    public GameObject BagObj;

    public GameObject BurnTextGroup;

    public Button CompareButton;

    public Button EquipButton;

    public Button ChangeButton;

    public Button BurnButton;

    public Button ExitBurnButton;

    public Button CloseCompareButton;

    public Text EquipBurnText;

    public Text GoldGainText;

    public Text GoldTotalText;

    Text BagNumText;

    List<BagWeaponWrapper> BagWeapons = new List<BagWeaponWrapper>();

    ExclusiveWeaponWrapper LeftWeaponWrapper = new ExclusiveWeaponWrapper();

    ExclusiveWeaponWrapper RightWeaponWrapper = new ExclusiveWeaponWrapper();

    /// <summary>
    /// Icon selected in Normal state, whose weapon fills the left panel. It is null when nothing is
    /// selected, which CheckButtonState turns into disabled buttons.
    /// </summary>
    BagWeaponWrapper LastSelWeapon;

    /// <summary>
    /// Icons marked for selling in Burning state; each appears at most once because ChangeBurnEquip
    /// toggles membership.
    /// </summary>
    List<BagWeaponWrapper> BurnWeapons = new List<BagWeaponWrapper>();

    /// <summary>
    /// Player-settings key under which the ids of already seen weapons are stored as a
    /// pipe-separated string.
    /// </summary>
    const string CheckNewKey = "DragonRajaExclusiveNew";

    /// <summary>
    /// Instance ids of weapons the player has already opened; only key presence matters, and every
    /// value written is true.
    /// </summary>
    Dictionary<long, bool> CheckedWeapons = new Dictionary<long, bool>();

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21311"));

        // Runs here, before Start calls Refresh, so the first sort and the new badges already see
        // the saved ids.
        LoadNewInfo();
    }

    protected override void Start()
    {
        base.Start();

        Any.CHILD(transform, "Board/ImageWeaponBG").gameObject.SetActive(false);

        // Each ExclusiveWeaponWrapper.Init takes no transform, so it is called while Smart is
        // positioned inside that wrapper's MainWeapon node, and every IN needs its OUT.
        Smart.BeginSearch(this);

        BagNumText = Smart.CHILD<Text>("Board/BagNumText");

        Smart.IN("Board/ExclusiveWeapon/MainWeapon");
        LeftWeaponWrapper.Init();
        Smart.OUT();

        Smart.IN("Board/CompareWeapon/MainWeapon");
        RightWeaponWrapper.Init();
        Smart.OUT();

        Smart.OUT();

        // Runs only after BagNumText has been found, because LoadAll writes to it.
        Refresh();

        BurnButton.onClick.AddListener(ClickBurn);
        ExitBurnButton.onClick.AddListener(ClickBurnExit);
        EquipButton.onClick.AddListener(ClickEquip);
        ChangeButton.onClick.AddListener(ClickChange);
        CloseCompareButton.onClick.AddListener(ClickCloseCompare);
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// Hides every action button and the sell counters first, then shows the set for the new state,
    /// so a button not listed under a state stays hidden. Normal and Comparing show the same four
    /// buttons.
    /// </summary>
    void SetCurState(State s)
    {
        CurState = s;
        
        CompareButton.gameObject.SetActive(false);
        
        EquipButton.gameObject.SetActive(false);
        
        ChangeButton.gameObject.SetActive(false);

        BurnButton.gameObject.SetActive(false);

        ExitBurnButton.gameObject.SetActive(false);

        BurnTextGroup.SetActive(false);

        switch(s)
        {
            case State.Normal:
                CompareButton.gameObject.SetActive(true);

                EquipButton.gameObject.SetActive(true);

                ChangeButton.gameObject.SetActive(true);

                BurnButton.gameObject.SetActive(true);
                break;
            case State.Comparing:
                CompareButton.gameObject.SetActive(true);

                EquipButton.gameObject.SetActive(true);

                ChangeButton.gameObject.SetActive(true);

                BurnButton.gameObject.SetActive(true);
                break;
            case State.Burning:
                // Entering Burning drops the current selection so that clicks now toggle sell
                // marks, and resets both counters to zero.
                if (LastSelWeapon != null)
                {
                    LastSelWeapon.Select(false);
                    
                    LastSelWeapon = null;
                }
                BurnButton.gameObject.SetActive(true);

                ExitBurnButton.gameObject.SetActive(true);
                
                BurnTextGroup.gameObject.SetActive(true);

                EquipBurnText.text = "0";

                GoldGainText.text = "0";
                break;
        }

        // Applied after the state's buttons are shown, so an empty bag or a missing selection can
        // still hide or disable compare, equip and change.
        CheckButtonState();
    }

    protected override void OnDestroy()
    {
        // Seen ids are saved before the base teardown.
        SaveNewInfo();

        base.OnDestroy();

        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Rebuilds the grid and returns the page to an empty Normal state, with both detail panels and
    /// the weapon background hidden.
    /// </summary>
    public void Refresh()
    {
        LoadAll();

        LastSelWeapon = null;

        LeftWObj.SetActive(false);

        RightWObj.SetActive(false);

        Any.CHILD(transform, "Board/ImageWeaponBG").gameObject.SetActive(false);

        SetCurState(State.Normal);
    }

    void LoadAll()
    {
        // Old icons are destroyed and the burn list emptied first, since its entries point at the
        // wrappers being discarded.
        foreach(BagWeaponWrapper wp in BagWeapons)
        {
            wp.Release();
        }
        BagWeapons.Clear();

        BurnWeapons.Clear();

        List<PersonalEquip> bagwpns= null;
        
        //读取背包武器
        if (CurOpenType == OpenType.Full)
        {
            bagwpns = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);
        }
        else if(CurOpenType == OpenType.Part)
        {
            bagwpns = Info.jAccountInfo.m_jExclusiveBag.GetUnitUnEquipWeapons(UnitID, WeaponType);
        }
        
        if (bagwpns.Count == 0)
        {
            Any.CHILD(transform, "Board/BagEmpty").gameObject.SetActive(true);
        }
        else
        {
            Any.CHILD(transform, "Board/BagEmpty").gameObject.SetActive(false);
        }

        // Shows the bag count against PerBackpackMax from the first static_var_config entry; for
        // example, 13 weapons against a limit of 200 reads 13/200.
        BagNumText.text = bagwpns.Count + "/"
            + ((static_var_config)ConfigMgr.getInstance().getList<static_var_config>()[0]).PerBackpackMax;
        
        // Order comes from SortEquips: unseen weapons first, then higher power, then higher level.
        bagwpns.Sort(SortEquips);

        float height = 12.0f;

        float per_height = 0.0f;
        
        for (int i = 0;i< bagwpns.Count; ++i)
        {
            GameObject newObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ExclusiveWeaponIconElt"));

            // Icons fill a six-column grid row by row; index 8 lands at column 2, row 1.
            int xi = i % 6;

            int yi = i / 6;

            RectTransform ins_rect = (RectTransform)newObj.transform;

            ins_rect.SetParent(BagRectTransform.transform);

            ins_rect.InitTransform();
            
            // Each icon sits a 12-unit gap plus half its size in from the edge. With width 100 the
            // offset is 62, and column 2 sits at x = 62 + 112 × 2 = 286.
            float offset = 12.0f + ins_rect.rect.width / 2;
            
            ins_rect.anchoredPosition = new Vector2(offset + (12.0f + ins_rect.rect.width) * xi, -offset - (12.0f + ins_rect.rect.height) * yi);
            
            // Init has to come before FillData. FillData's CheckNew calls back into the page
            // through obj, which OnEnable has set by now.
            BagWeaponWrapper wpn_wrap = new BagWeaponWrapper();
            wpn_wrap.Init(ins_rect);
            wpn_wrap.FillData(bagwpns[i]);

            BagWeapons.Add(wpn_wrap);
            
            //加新手引导名字
            ins_rect.gameObject.AddComponent<TutorialTag>().SetTag("ExclusiveWeaponIconElt" + (i + 1));

            // Row height is taken from the last icon; with no weapons it stays 0.
            per_height = 12.0f + ins_rect.rect.height;
        }

        // Content height is 12 plus whole rows times row height. Thirteen weapons give 3 rows, so
        // with 100-unit icons it is 12 + 3 × 112 = 348. It never goes below 320, which is the
        // height an empty bag gets.
        height += (bagwpns.Count % 6 == 0 ? bagwpns.Count / 6 : bagwpns.Count / 6 + 1) * per_height;

        BagRectTransform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(320.0f, height));

        // The scroll reset to the top is queued with zero delay rather than set inline, after the
        // content size has just changed.
        PerformAfterSeconds(0.0f, () =>
        {
            BagObj.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
        });

        GoldTotalText.text = Info.jAccountInfo.ExclusiveGold.ToString();
    }

    /// <summary>
    /// In Normal state a click shows the detail background, moves the highlight from the previous
    /// icon, fills the left panel and records the weapon as seen. In Burning it toggles the sell
    /// mark. In Comparing only the button check runs.
    /// </summary>
    public void ClickOnWeapon(BagWeaponWrapper bw)
    {
        if(CurState == State.Normal)
        {
            Any.CHILD(transform, "Board/ImageWeaponBG").gameObject.SetActive(true);

            if(LastSelWeapon != null)
            {
                LastSelWeapon.Select(false);
            }

            LeftWeaponWrapper.SetData(bw.Equip);

            LeftWObj.SetActive(true);

            // Only here is a weapon recorded as seen. A click in Burning state clears the badge on
            // screen, but the weapon still counts as new on the next load.
            CheckedWeapons[bw.Equip.Id] = true;

            LastSelWeapon = bw;

            LastSelWeapon.Select(true);
        }
        else if(CurState == State.Burning)
        {
            ChangeBurnEquip(bw);
        }

        CheckButtonState();
    }
    
    private void CheckButtonState()
    {
        if (BagWeapons.Count == 0)
        {
            CompareButton.gameObject.SetActive(false);

            EquipButton.gameObject.SetActive(false);

            ChangeButton.gameObject.SetActive(false);
        }
        else if(LastSelWeapon == null)
        {
            CompareButton.interactable = false;

            EquipButton.interactable = false;

            ChangeButton.interactable = false;
        }
        else
        {
            CompareButton.interactable = true;

            EquipButton.interactable = true;

            ChangeButton.interactable = true;
        }
    }

    /// <summary>
    /// Needs a weapon in the left panel and looks up what the same unit wears in the same slot. If
    /// there is nothing, it shows message UI24055 and stays put; otherwise it hides the bag, shows
    /// that weapon in the right panel and enters Comparing.
    /// </summary>
    public void ClickCompare()
    {
        if(LeftWeaponWrapper.EquipInfo == null)
        {
            return;
        }

        PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(LeftWeaponWrapper.EquipInfo.EquipID);
        
        PersonalEquip equip = Info.jAccountInfo.m_jExclusiveBag.GetUnitEquipWeapon(cfg.UnitID, (ExclusiveWeaponType)cfg.EquipIndex);
        
        if (equip == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI24055"), string.Empty, string.Empty);
            
            return;
        }

        BagObj.SetActive(false);

        RightWObj.SetActive(true);

        RightWeaponWrapper.SetData(equip);

        SetCurState(State.Comparing);
    }

    /// <summary>
    /// Returns from the comparison; the left panel and the selection are kept.
    /// </summary>
    public void ClickCloseCompare()
    {
        BagObj.SetActive(true);

        RightWObj.SetActive(false);

        SetCurState(State.Normal);
    }

    /// <summary>
    /// Sends the equip request with the unit id and the selected weapon's instance id, but only
    /// when that unit already wears a weapon in the slot; otherwise the same message as in
    /// ClickCompare shows. Burning state ignores it.
    /// </summary>
    void ClickEquip()
    {
        if(CurState == State.Normal || CurState == State.Comparing)
        {
            if(LeftWeaponWrapper.EquipInfo != null)
            {
                PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(LeftWeaponWrapper.EquipInfo.EquipID);
                
                PersonalEquip equip = Info.jAccountInfo.m_jExclusiveBag.GetUnitEquipWeapon(cfg.UnitID, (ExclusiveWeaponType)cfg.EquipIndex);
        
                if (equip == null)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI24055"), string.Empty, string.Empty);
            
                    return;
                }

                FenviDex.JNetClient.Obj.EquipExclusive_REQ(cfg.UnitID, LeftWeaponWrapper.EquipInfo.Id);
            }
        }
    }
    
    /// <summary>
    /// Passes the selected instance id through the change page's static field before opening the
    /// popup, which reads it in its Refresh.
    /// </summary>
    void ClickChange()
    {
        if(LeftWeaponWrapper.EquipInfo != null)
        {
            PageExclusiveWeaponChange.sCurChangeWeapon = LeftWeaponWrapper.EquipInfo.Id;

            PageMgr.Add("PopupExclusiveWeaponChange");
        }
    }

    /// <summary>
    /// The same button first enters Burning, only with a non-empty bag. Pressed again, it sends
    /// every marked instance id in one sell request; with nothing marked, the second press does
    /// nothing. Marks are not cleared here.
    /// </summary>
    void ClickBurn()
    {
        if(CurState == State.Normal)
        {
            if(BagWeapons.Count > 0)
            {
                SetCurState(State.Burning);
            }
        }
        else if(CurState == State.Burning)
        {
            if(BurnWeapons.Count == 0)
            {
                return;
            }

            List<long> weapons = new List<long>();

            foreach(BagWeaponWrapper wp in BurnWeapons)
            {
                weapons.Add(wp.Equip.Id);
            }

            FenviDex.JNetClient.Obj.SellExclusiveEquip_REQ(weapons);
        }
    }

    /// <summary>
    /// Unmarks every icon before clearing the list, so no stale marks remain when returning to
    /// Normal.
    /// </summary>
    void ClickBurnExit()
    {
        foreach(BagWeaponWrapper bw in BurnWeapons)
        {
            bw.CheckBurn(false);
        }
        BurnWeapons.Clear();

        SetCurState(State.Normal);
    }

    /// <summary>
    /// Toggles bw in the sell list, then recounts from scratch; two marked weapons with SellPrice
    /// 50 and 120 show 2 and 170.
    /// </summary>
    void ChangeBurnEquip(BagWeaponWrapper bw)
    {
        if(!BurnWeapons.Contains(bw))
        {
            bw.CheckBurn(true);

            BurnWeapons.Add(bw);
        }
        else
        {
            bw.CheckBurn(false);

            BurnWeapons.Remove(bw);
        }

        EquipBurnText.text = BurnWeapons.Count.ToString();

        int color_gold_val = 0;

        foreach (BagWeaponWrapper wp in BurnWeapons)
        {
            PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(wp.Equip.EquipID);

            color_gold_val += cfg.SellPrice;
        }

        GoldGainText.text = color_gold_val.ToString();
    }

    /// <summary>
    /// A weapon is new until its id is in CheckedWeapons, so unknown ids count as new.
    /// </summary>
    public bool IsNew(long id)
    {
        if(CheckedWeapons.ContainsKey(id))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Parses the pipe-separated string written by SaveNewInfo; empty pieces, such as the one after
    /// the trailing pipe in 101|205|, are skipped. A parse failure is logged and ends the loop,
    /// keeping the ids read before it.
    /// </summary>
    void LoadNewInfo()
    {
        try
        {
            string all = PlayerSettingAccount.GetString(CheckNewKey, string.Empty);

            if(!string.IsNullOrEmpty(all))
            {
                string[] ids = all.Split(new char[] { '|' });

                foreach(string wp_id in ids)
                {
                    if(!string.IsNullOrEmpty(wp_id))
                    {
                        long id = long.Parse(wp_id);

                        CheckedWeapons[id] = true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            GameDebug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Writes only ids still present in the bag, so seen ids of weapons no longer owned are
    /// dropped. The string ends with a pipe, for example 101|205|.
    /// </summary>
    void SaveNewInfo()
    {
        List<PersonalEquip> all_equips = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);

        StringBuilder sb = new StringBuilder();

        foreach (PersonalEquip eit in all_equips)
        {
            if(CheckedWeapons.ContainsKey(eit.Id))
            {
                sb.Append(eit.Id.ToString() + "|");
            }
        }

        PlayerSettingAccount.SetString(CheckNewKey, sb.ToString());
    }

    /// <summary>
    /// 排序规则：
    /// 1.新放前
    /// 2.强度大的在前，强度小的在后
    /// 3.等级高的往前
    /// </summary>
    int SortEquips(PersonalEquip left, PersonalEquip right)
    {
        // r holds whether left is new and l whether right is; when they differ, a new left item
        // returns -1 and goes first.
        bool r = IsNew(left.Id);

        bool l = IsNew(right.Id);

        // Both new or both seen: higher CalPower comes first, then higher config Lv, and items
        // equal on both return 0.
        if (r == l)
        {
            int pl = ExclusiveWeaponWrapper.CalPower(left);

            int pr = ExclusiveWeaponWrapper.CalPower(right);

            if (pl == pr)
            {
                var lcfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(left.EquipID);
                
                var rcfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(right.EquipID);
                
                if (lcfg.Lv > rcfg.Lv)
                {
                    return -1;
                }
                else if (lcfg.Lv < rcfg.Lv)
                {
                    return 1;
                }
                return 0;
            }
            else
            {
                if (pl > pr)
                {
                    return -1;
                }
                return 1;
            }
        }
        else
        {
            if (r)
            {
                return -1;
            }
            return 1;
        }
    }
}
