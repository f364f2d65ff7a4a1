/*
 * Reply listing star line statuses as a short count followed by each EquipStarsStatus, written and
 * read in that order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Every equipment star line of the account.
/// </summary>
public class EquipStarsInfo_S2C : JClass.Structure
{
    public List<EquipStarsStatus> infos;

    public EquipStarsInfo_S2C()
    {
        infos = new List<EquipStarsStatus>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Convert.ToInt16 throws OverflowException once the list passes 32767 entries.
        jEvt.Put(Convert.ToInt16(infos.Count));
        foreach (var n in infos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count1 = 0;
        jEvt.Get(ref count1);
        for (short i = 0; i < count1; i++)
        {
            // Each entry is read into a fresh EquipStarsStatus and appended; a count of 0 adds
            // nothing.
            JClass.Structure item = new EquipStarsStatus();
            jEvt.Get(ref item);
            infos.Add((EquipStarsStatus)item);
        }
        return true;
    }
}
