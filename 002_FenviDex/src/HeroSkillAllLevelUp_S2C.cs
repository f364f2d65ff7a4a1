/*
 * Returns a config id, a map of 16-bit skill keys to 16-bit values, and a money list. Each
 * collection is sent as a 16-bit count followed by its items.
 */
using System;
using System.Collections.Generic;

public class HeroSkillAllLevelUp_S2C : JClass.Structure
{
    public short ConfigId;
    public Dictionary<short, short> Skills;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public HeroSkillAllLevelUp_S2C()
    {
        ConfigId = 0;
        Skills = new Dictionary<short, short>();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ConfigId);
        jEvt.Put(Convert.ToInt16(Skills.Count));
        // Each pair is written key then value in dictionary enumeration order, so {3:5, 7:2}
        // becomes count 2, then 3, 5, 7, 2.
        foreach (var k in Skills)
        {
            jEvt.Put(k.Key);
            jEvt.Put(k.Value);
        }
        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var n in MoneyInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ConfigId);
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            short key = 0;
            jEvt.Get(ref key);
            short value = 0;
            jEvt.Get(ref value);
            // The indexer overwrites on a repeated key, so duplicate keys in the buffer leave only
            // the last value instead of throwing.
            Skills[key] = value;
        }
        short count2 = 0;
        jEvt.Get(ref count2);
        for (short i = 0; i < count2; i++)
        {
            JClass.JMoneyInfo tmpVal = new JClass.JMoneyInfo();
            jEvt.Get(ref tmpVal);
            MoneyInfos.Add(tmpVal);
        }
        return true;
    }
}
