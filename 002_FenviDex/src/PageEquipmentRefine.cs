/*
 * Runs the material picker for equipment refining. SetData receives the owned consume items, a
 * starting value and a target sum, fills up to twelve source slots and binds four selection slots.
 * AddMat moves one unit from a source slot into a selection slot and adds its value to the
 * progress bar. ReduceMat returns a whole selection slot to its source. Each slot's count lives in
 * its TextLv text and its source position in EquipItem.index, where -1 means empty. SaveSelect
 * turns the selected slots into JConsumeItemInfo entries and passes them to PageEquipment.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PageEquipmentRefine : PageTiny
{
    public static PageEquipmentRefine Instance = null;

    public Image ImageEvalutionBar;
    public Text TextEvalutionValue;

    /// <summary>
    /// curValue is the running total of value added so far; it starts at the value given to
    /// SetData.
    /// </summary>
    int curValue;
    int minValue;
    int sumValue;

    EquipItem[] itemMats;
    EquipItem[] selectMats;
    /// <summary>
    /// needVale is the amount still missing (sumValue minus curValue). AddMat refuses to add once
    /// it is zero or less.
    /// </summary>
    int needVale = 0;

    List<JClass.JConsumeItemInfo> consumeItems = null;

    int type;

    readonly int itemLen = 12;
    readonly int selectLen = 4;
    /// <summary>
    /// -1 marks the width as not yet captured. The first SetData stores the bar's full width, and
    /// every later percentage scales from that.
    /// </summary>
    float progressWidth = -1;

    public void SetData(List<JClass.JConsumeItemInfo> items, int value, float sum, int type)
    {
        this.type = type;

        if (progressWidth == -1)
        {
            progressWidth = ImageEvalutionBar.rectTransform.rect.width;
        }
        // sum is truncated to int. UpdateValue runs only after sumValue and minValue are set, so
        // the bar is clamped against them.
        sumValue = (int)sum;
        minValue = (int)value;
        UpdateValue(value);

        consumeItems = items;
        InitData();
    }

    /// <summary>
    /// Slots are found by the names "EquipItem0", "EquipItem1" and so on. The loop stops at
    /// itemLen, so any items beyond the twelfth are not shown.
    /// </summary>
    private void InitData()
    {
        itemMats = new EquipItem[itemLen];
        selectMats = new EquipItem[selectLen];
        Smart.BeginSearch(this);
        Smart.IN("SourceEquip");
        int index = 0;
        foreach (var item in consumeItems)
        {
            var itemCom = Smart.CHILD<EquipItem>("EquipItem" + index);
            itemCom.ConsumeCfg = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(item.m_sConsumeItemID);
            itemCom.SetIcon(itemCom.ConsumeCfg.Icon);
            itemCom.SetNum(item.m_nConsumeItemCnt);
            itemCom.index = index;
            itemMats[index] = itemCom;
            index++;
            if (index == itemLen)
                break;
        }
        Smart.OUT();
        Smart.IN("SelectEquip");
        for (int i = 0; i < selectLen; i++)
        {
            selectMats[i] = Smart.CHILD<EquipItem>("EquipItem" + i);
        }
        Smart.OUT();
    }

    /// <summary>
    /// Ignores missing or empty source slots and stops once the target is reached.
    /// </summary>
    public void AddMat(int index)
    {
        var equip = itemMats[index];

        if (equip == null)
            return;
        if (needVale <= 0)
            return;
        if (equip.index == -1)
            return;
        
        {
            EquipItem item = null;
            // Reuses the selection slot that already holds this source, otherwise takes the first
            // empty one. When all four hold other sources, nothing moves.
            for (int i = 0; i < selectLen; i++)
            {
                if (selectMats[i].index == -1 || selectMats[i].index == equip.index)
                {
                    item = selectMats[i];
                    break;
                }
            }
            if (item == null)
                return;

            // An empty count text is treated as 0 before adding one unit.
            if (item.TextLv.text == string.Empty)
                item.TextLv.text = "0";
            int itemnum = int.Parse(item.TextLv.text);
            itemnum += 1;

            item.index = equip.index;
            item.Icon.sprite = equip.Icon.sprite;
            item.SetNum(itemnum);
            item.ConsumeCfg = equip.ConsumeCfg;
            // Adds one unit's value, so picking three units of value 50 adds 150 in three steps.
            UpdateValue(equip.ConsumeCfg.Value);

            itemnum = int.Parse(equip.TextLv.text);
            itemnum -= 1;

            equip.SetNum(itemnum);
            // The source slot is cleared once its last unit has moved.
            if (itemnum == 0)
            {
                itemMats[index].Clear();
            }
        }
    }

    /// <summary>
    /// Subtracts value times count in one step; for example, 3 units of value 50 give -150. The
    /// count is added back onto the source's count, with empty text counting as 0, and the source's
    /// sprite, config and index are restored before the selection slot is cleared.
    /// </summary>
    public void ReduceMat(int id)
    {
        if (selectMats[id].index != -1)
        {
            EquipItem item = itemMats[selectMats[id].index];
            item.Icon.sprite = selectMats[id].Icon.sprite;

            int matCount = int.Parse(selectMats[id].TextLv.text);
            UpdateValue(-item.ConsumeCfg.Value * matCount);

            if (item.TextLv.text != string.Empty)
                matCount += int.Parse(item.TextLv.text);
            item.SetNum(matCount);
            item.ConsumeCfg = selectMats[id].ConsumeCfg;
            item.index = selectMats[id].index;
            selectMats[id].Clear();
        }
    }

    /// <summary>
    /// Skips null slots and slots with index -1. The config ID is narrowed to short for the
    /// message.
    /// </summary>
    public void SaveSelect()
    {
        List<JClass.JConsumeItemInfo> infos = new List<JClass.JConsumeItemInfo>();

        foreach (var item in selectMats)
        {
            if (item == null)
                continue;
            if (item.index != -1)
            {
                var info = new JClass.JConsumeItemInfo();
                info.m_nConsumeItemCnt = int.Parse(item.TextLv.text);
                info.m_sConsumeItemID = (short)item.ConsumeCfg.ConsumeItemID;
                infos.Add(info);
            }
        }

        if (PageEquipment.Instance)
            PageEquipment.Instance.PutItems(infos);

        ClosePage();
    }

    private void UpdateValue(int value)
    {
        curValue += value;
        needVale = sumValue - curValue;
        UpateProBar(curValue, sumValue);
    }

    /// <summary>
    /// Clamps the displayed value between minValue and max. A negative max is shown as a full 1/1
    /// bar. For example, with min 20, max 100 and cur 10, the text reads 20/100 and the bar is 20%
    /// wide.
    /// </summary>
    private void UpateProBar(int cur, int max)
    {
        if (minValue > cur)
            cur = minValue;
        if (cur > max)
            cur = max;
        if (max < 0) cur = max = 1;

        float percent = (float)cur / max;
        ImageEvalutionBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progressWidth * percent);

        TextEvalutionValue.text = cur + "/" + max;
    }

    public void ClosePage()
    {
        PageMgr.obj.ExcuteCommand("back");
    }

   protected override void Awake()
   {
       base.Awake();
       ShowConmonFrame(false);
   }

    /// <summary>
    /// The most recently enabled page becomes Instance; OnDestroy clears it only if it still points
    /// here.
    /// </summary>
    void OnEnable()
    {
       Instance = this;
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
        if (Instance == this)
            Instance = null;
	}
}
