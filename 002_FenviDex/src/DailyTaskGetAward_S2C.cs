/*
 * Reply with the award index, a drop block and a counted money list, read back in the order they
 * were written.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The award taken and what it gave.
/// </summary>
public class DailyTaskGetAward_S2C : JClass.Structure
{
    public int AwardIndex;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public DailyTaskGetAward_S2C()
    {
        AwardIndex = 0;
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AwardIndex);
        jEvt.Put(DropInfo);
        // The 16-bit count prefix caps the list at 32767 entries, and beyond that Convert.ToInt16
        // throws OverflowException.
        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var n in MoneyInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AwardIndex);
        // A Structure-typed variable is used because ref arguments must match the parameter type
        // exactly.
        JClass.Structure item2 = DropInfo;
        jEvt.Get(ref item2);
        short count3 = 0;
        jEvt.Get(ref count3);
        // Each entry is a new JMoneyInfo added to the end of MoneyInfos, which the constructor
        // leaves empty.
        for (short i = 0; i < count3; i++)
        {
            JClass.JMoneyInfo item = new JClass.JMoneyInfo();
            jEvt.Get(ref item);     // JMoneyInfo's own read (JEventBuff.Get(ref JMoneyInfo)): as a bare Structure it reads nothing
            MoneyInfos.Add(item);
        }
        return true;
    }
}
