/*
 * Reply that echoes the activity id and index, then adds a status byte, a drop block and a counted
 * list of money entries. Deserialize reads the fields in exactly the order Serialize writes them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The reward taken and what it gave.
/// </summary>
public class ActivityGetReward_S2C : JClass.Structure
{
    public int ActivityId;
    public int Index;
    public byte RewardStat;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public ActivityGetReward_S2C()
    {
        ActivityId = 0;
        Index = 0;
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ActivityId);
        jEvt.Put(Index);
        jEvt.Put(RewardStat);
        jEvt.Put(DropInfo);
        // The list is prefixed by its count as a 16-bit value, and Convert.ToInt16 throws
        // OverflowException above 32767 entries.
        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var n in MoneyInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ActivityId);
        jEvt.Get(ref Index);
        jEvt.Get(ref RewardStat);
        // A ref argument must match the parameter's type exactly, so DropInfo is passed through a
        // Structure-typed variable.
        JClass.Structure item3 = DropInfo;
        jEvt.Get(ref item3);
        short count4 = 0;
        jEvt.Get(ref count4);
        for (short i = 0; i < count4; i++)
        {
            JClass.JMoneyInfo item = new JClass.JMoneyInfo();
            jEvt.Get(ref item);
            MoneyInfos.Add(item);
        }
        return true;
    }
}
