/*
 * Carries the forged gem first, then a 16-bit count and that many money entries; Deserialize reads
 * them back in that order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The forged gem and the money it cost.
/// </summary>
public class GemstoneMake_S2C : JClass.Structure
{
    public LJGemstoneInfo GemstoneInfo;
    public List<JClass.JMoneyInfo> MoneyInfo;

    public GemstoneMake_S2C()
    {
        GemstoneInfo = new LJGemstoneInfo();
        MoneyInfo = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GemstoneInfo);
        jEvt.Put(Convert.ToInt16(MoneyInfo.Count));
        foreach (var n in MoneyInfo)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // The ref parameter needs a JClass.Structure variable, so GemstoneInfo is passed through
        // item1.
        JClass.Structure item1 = GemstoneInfo;
        jEvt.Get(ref item1);
        short count2 = 0;
        jEvt.Get(ref count2);
        for (short i = 0; i < count2; i++)
        {
            // Each money entry gets a new object and is added after any already in MoneyInfo.
            JClass.JMoneyInfo item = new JClass.JMoneyInfo();
            jEvt.Get(ref item);
            MoneyInfo.Add(item);
        }
        return true;
    }
}
