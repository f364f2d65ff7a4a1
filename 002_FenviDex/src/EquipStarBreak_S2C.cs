/*
 * Reply to a star break: the updated star line status, then a short count and that many money
 * entries. Serialize and Deserialize keep this exact order, so both sides must change together.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The star line after the break and the money it cost.
/// </summary>
public class EquipStarBreak_S2C : JClass.Structure
{
    public EquipStarsStatus star;
    public List<JClass.JMoneyInfo> consumeInfo;

    public EquipStarBreak_S2C()
    {
        star = new EquipStarsStatus();
        consumeInfo = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(star);
        // Convert.ToInt16 throws OverflowException for more than 32767 entries.
        jEvt.Put(Convert.ToInt16(consumeInfo.Count));
        foreach (var n in consumeInfo)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        JClass.Structure item1 = star;
        jEvt.Get(ref item1);
        short count2 = 0;
        jEvt.Get(ref count2);
        // Entries are appended to consumeInfo as it stands.
        for (short i = 0; i < count2; i++)
        {
            JClass.JMoneyInfo item = new JClass.JMoneyInfo();
            jEvt.Get(ref item);
            consumeInfo.Add(item);
        }
        return true;
    }
}
