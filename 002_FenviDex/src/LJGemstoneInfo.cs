using System;
using System.Collections.Generic;

/// <summary>
/// One gem in the gem bag: its unique id, its Gem_config id, when it may be sold again and its
/// extra attributes. The attribute count goes out as 16 bits before the attributes.
/// </summary>
public class LJGemstoneInfo : JClass.Structure
{
    public long Id;
    public int ConfigId;
    public DateTime SaleCoolTime;
    public List<LJGemstoneAttrInfo> AttrInfos;

    public LJGemstoneInfo()
    {
        Id = 0;
        ConfigId = 0;
        SaleCoolTime = default(DateTime);
        AttrInfos = new List<LJGemstoneAttrInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Id);
        jEvt.Put(ConfigId);
        jEvt.Put(SaleCoolTime);
        jEvt.Put(Convert.ToInt16(AttrInfos.Count));
        foreach (LJGemstoneAttrInfo attr in AttrInfos)
        {
            attr.Serialize(jEvt);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Id);
        jEvt.Get(ref ConfigId);
        jEvt.Get(ref SaleCoolTime);
        short count = 0;
        jEvt.Get(ref count);
        AttrInfos.Clear();
        for (short i = 0; i < count; ++i)
        {
            LJGemstoneAttrInfo attr = new LJGemstoneAttrInfo();
            attr.Deserialize(jEvt);
            AttrInfos.Add(attr);
        }
        return true;
    }
}
