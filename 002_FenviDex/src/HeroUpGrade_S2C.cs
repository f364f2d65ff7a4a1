/*
 * Returns a config id, a new grade byte, a JDropInfo and a list of money entries, written in that
 * order with the list prefixed by a 16-bit count. Deserialize mirrors that order and appends to
 * MoneyInfos.
 */
using System;
using System.Collections.Generic;

public class HeroUpGrade_S2C : JClass.Structure
{
    public short ConfigId;
    public byte NewGrade;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public HeroUpGrade_S2C()
    {
        ConfigId = 0;
        NewGrade = 0;
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ConfigId);
        jEvt.Put(NewGrade);
        jEvt.Put(DropInfo);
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
        jEvt.Get(ref NewGrade);
        JClass.Structure placeholder1 = DropInfo;
        jEvt.Get(ref placeholder1);
        short count = 0;
        jEvt.Get(ref count);
        // A negative count read from the buffer makes this loop run zero times, which leaves
        // MoneyInfos as it was.
        for (short i = 0; i < count; i++)
        {
            JClass.JMoneyInfo tmpVal = new JClass.JMoneyInfo();
            jEvt.Get(ref tmpVal);
            MoneyInfos.Add(tmpVal);
        }
        return true;
    }
}
