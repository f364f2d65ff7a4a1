using System;
using System.Collections.Generic;
using JClass;

/// <summary>
/// One gem (equip item) in the account's bag: its unique id, its Gem_config id, the time until
/// which it cannot be sold, its main (base) and extra (addition) attributes, its kind and level.
/// </summary>
public class UnitEquipItem
{
    public long UnioId;
    public short ConfigId;
    public DateTime CdTime;
    public List<LJGemstoneAttrInfo> BaseAttr;
    public List<LJGemstoneAttrInfo> AdditionAttr;
    public UnitEquipItemType EquipType;
    public short Lv;

    public UnitEquipItem()
    {
        BaseAttr = new List<LJGemstoneAttrInfo>();
        AdditionAttr = new List<LJGemstoneAttrInfo>();
    }

    public UnitEquipItem(long unioId, short configId, DateTime cdTime, List<LJGemstoneAttrInfo> baseAttr,
        List<LJGemstoneAttrInfo> additionAttr, UnitEquipItemType equipType, short lv)
    {
        UnioId = unioId;
        ConfigId = configId;
        CdTime = cdTime;
        BaseAttr = baseAttr;
        AdditionAttr = additionAttr;
        EquipType = equipType;
        Lv = lv;
    }
}
