/*
 * Runs the level-up popup for one piece of equipment. ShowLevUpEquip stores the equip and its
 * config, refreshes Item from Info.EquipsInfo, and calls SetLvUpAttr to build the current and
 * next-level stat columns. UpdateLvUpEquip repeats that refresh when a change arrives for the same
 * equip. LevUp and TenLevUp send a level-up request tagged with a levUpType code. Instance is set
 * on enable and cleared on destroy, so other code can reach the open page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageEquipmentLevUp : PageTiny
{
    /// <summary>
    /// Cast to int as the request mode: ALL is 0, ONE is 1, TEN is 2.
    /// </summary>
    public enum levUpType { ALL, ONE, TEN };

    public UnityEngine.UI.Text TextCurLvUpAttrKey;
    public UnityEngine.UI.Text TextLvUpAttrKey;
    public UnityEngine.UI.Text TextCurLvUpAttr;
    public UnityEngine.UI.Text TextLvUpAttr;
    public UnityEngine.UI.Text TextCostGold;
    public UnityEngine.UI.Text TextLvUpName;
    public EquipItem        Item;
    public UnityEngine.UI.Text CurLv;
    public UnityEngine.UI.Text TargetLv;
    public GameObject[] arrObjs;

    FastBuf.Equip_config CurLevUpEquipCfg;
    EquipItem            curLvUpEquipItem;

    public static PageEquipmentLevUp Instance;

    /// <summary>
    /// ArrowUnable walks this many entries of arrObjs, so arrObjs needs at least four elements.
    /// </summary>
    private readonly int attrLen = 4;

    public  PageEquipmentLevUp()
    {
    }

   protected override void Awake()
   {
       base.Awake();
       ShowConmonFrame(false);
   }

    /// <summary>
    /// Must be called before the other methods, because they all dereference CurLevUpEquipCfg and
    /// curLvUpEquipItem.
    /// </summary>
    public void ShowLevUpEquip(EquipItem equip)
    {
        CurLevUpEquipCfg = equip.equipCfg;
        curLvUpEquipItem = equip;
        var infos = Info.EquipsInfo;
        foreach (var item in infos)
        {
            if (item.EquipID == CurLevUpEquipCfg.EquipID)
            {
                Item.SetEquipCfg(CurLevUpEquipCfg);
                Item.SetEquipInfo(item);
            }
        }

        SetLvUpAttr();
        TextLvUpName.text = STR.Get(CurLevUpEquipCfg.Name);
    }

    /// <summary>
    /// Ignored unless equipId matches the displayed equip. The refresh re-reads that equip's entry
    /// from Info.EquipsInfo.
    /// </summary>
    public void UpdateLvUpEquip(int equipId,int lv)
    {
        if (CurLevUpEquipCfg.EquipID == equipId)
        {
            var infos = Info.EquipsInfo;
            foreach (var item in infos)
            {
                if (item.EquipID == CurLevUpEquipCfg.EquipID)
                {
                    Item.SetEquipInfo(item);
                    SetLvUpAttr();
                }
            }
        }
    }

    private void SetLvUpAttr()
    {
        string key = string.Empty;
        string preVal = string.Empty;
        string curVal = string.Empty;

        var attrs  = Info.GetAttrByEquipId(CurLevUpEquipCfg.EquipID);
        // The next level's config is looked up by its level number used as the entry key.
        int nextLv = curLvUpEquipItem.LevCfg.Lv + 1;
        FastBuf.EquipLevel_config nextLvCfg = ConfigMgr.getInstance().getByEntry<FastBuf.EquipLevel_config>(nextLv);

        for (int j = 0; j < attrs.Count; j++)
        {
            key = key + Info.GetAttrName((short)attrs[j].AttrKey) + "\n";

            // 显示类型 0:正常整数显示 1:需要*100显示成百分值
            if (attrs[j].ShowType == 0)
            {
                // Current value is the base times the sum of the level and refine ratios, floored.
                // For example, 100 × (1.2 + 0.3) gives 150.
                preVal = preVal + Mathf.FloorToInt(attrs[j].AttrValue * (curLvUpEquipItem.LevCfg.Ratio+curLvUpEquipItem.RefineCfg.Ratio)) + "\n";
                // The next-level column gets no line when no config exists for the next level or
                // when the next level would exceed the account level.
                if (nextLvCfg != null && nextLv <=Info.accountLv)
                    curVal = curVal + Mathf.FloorToInt(attrs[j].AttrValue * nextLvCfg.Ratio + attrs[j].AttrValue * curLvUpEquipItem.RefineCfg.Ratio) + "\n";
            }
            else if (attrs[j].ShowType == 1)
            {
                // Percentage stats are scaled by 100 before flooring. For example, 0.05 × 1.5 ×
                // 100 = 7.5 is shown as "7%".
                preVal = preVal + Mathf.FloorToInt(attrs[j].AttrValue * (curLvUpEquipItem.LevCfg.Ratio+curLvUpEquipItem.RefineCfg.Ratio) * 100) + "%\n";
                if (nextLvCfg != null && nextLv <=Info.accountLv)
                    curVal = curVal + Mathf.FloorToInt((attrs[j].AttrValue * nextLvCfg.Ratio + attrs[j].AttrValue * curLvUpEquipItem.RefineCfg.Ratio) * 100) + "%\n";
            }
        }

        TextCurLvUpAttrKey.text = key;
        TextCurLvUpAttr.text    = preVal;
        TextLvUpAttr.text       = curVal;

        CurLv.text = curLvUpEquipItem.LevCfg.Lv.ToString();
        TargetLv.text = nextLv.ToString();
        // The gold cost is ReqGold from the current level's config.
        TextCostGold.text = (curLvUpEquipItem.LevCfg.ReqGold).ToString();
        ArrowUnable(attrs.Count);
    }

    public void LevUp()
    {
        // At the account-level cap, a single level-up shows message UI0291 and sends no request.
        if (curLvUpEquipItem.LevCfg.Lv == Info.accountLv)
        {
            PageMgr.AddSystemMessage("UI0291", string.Empty, string.Empty, string.Empty);
            return;
        }

        FenviDex.JNetClient.Obj.EquipLvUp_REQ((int)levUpType.ONE, CurLevUpEquipCfg.UnitType, CurLevUpEquipCfg.EquipID);
    }

    public void TenLevUp()
    {
        FenviDex.JNetClient.Obj.EquipLvUp_REQ((int)levUpType.TEN, CurLevUpEquipCfg.UnitType, CurLevUpEquipCfg.EquipID);
    }

    public void CloseLevUpPage()
    {
        PageMgr.obj.ExcuteCommand("back");
    }

    /// <summary>
    /// Turns on the first len arrows and hides the rest. For example, len 2 shows indices 0 and 1
    /// only.
    /// </summary>
    private void ArrowUnable(int len)
    {
        for (int i = 0; i < attrLen; i++)
        {
            arrObjs[i].SetActive(i < len);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only the page that owns Instance clears it, so a newer page registered in OnEnable is
        // kept.
        if (this == Instance)
            Instance = null;
    }

    void OnEnable()
    {
        Instance = this;
    }
}
