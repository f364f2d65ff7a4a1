/*
 * Carries the broken-down gem ids, the drop they gave and the money entries, in that fixed order
 * for both writing and reading.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The gems broken down and what they gave back.
/// </summary>
public class GemstoneResolve_S2C : JClass.Structure
{
    public List<long> GemstoneIds;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public GemstoneResolve_S2C()
    {
        GemstoneIds = new List<long>();
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GemstoneIds);
        jEvt.Put(DropInfo);
        // Money entries are prefixed with a 16-bit count; Convert.ToInt16 throws OverflowException
        // above 32767.
        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var n in MoneyInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GemstoneIds);
        // DropInfo goes through a JClass.Structure variable because a ref argument must match the
        // parameter type exactly.
        JClass.Structure item2 = DropInfo;
        jEvt.Get(ref item2);
        short count3 = 0;
        jEvt.Get(ref count3);
        for (short i = 0; i < count3; i++)
        {
            JClass.JMoneyInfo item = new JClass.JMoneyInfo();
            jEvt.Get(ref item);
            MoneyInfos.Add(item);
        }
        return true;
    }
}
