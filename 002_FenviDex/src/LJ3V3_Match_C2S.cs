/*
 * Sends an account id, a troop id and a list of 64-bit unit ids. The two longs are written first,
 * then the list as a 16-bit count and each id. Deserialize reads back in that order and appends to
 * UnitUIds, so it expects the empty list the constructor creates.
 */
using System;
using System.Collections.Generic;

public class LJ3V3_Match_C2S : JClass.Structure
{
    public long AccountId;
    public long troopId;
    public List<long> UnitUIds;

    public LJ3V3_Match_C2S()
    {
        AccountId = 0;
        troopId = 0;
        UnitUIds = new List<long>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(troopId);
        jEvt.Put(Convert.ToInt16(UnitUIds.Count));
        foreach (var n in UnitUIds)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref troopId);
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            long tmpVal = 0;
            jEvt.Get(ref tmpVal);
            UnitUIds.Add(tmpVal);
        }
        return true;
    }
}
