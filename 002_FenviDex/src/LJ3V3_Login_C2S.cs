/*
 * Sends an account id, a 16-bit code, a server id and a list of 64-bit unit ids. The scalars go
 * first and the list follows as a 16-bit count and its values. Deserialize reads the same order
 * and appends to UnitUIds.
 */
using System;
using System.Collections.Generic;

public class LJ3V3_Login_C2S : JClass.Structure
{
    public long AccountId;
    public short AuthCode;
    public int ServerId;
    public List<long> UnitUIds;

    public LJ3V3_Login_C2S()
    {
        AccountId = 0;
        AuthCode = 0;
        ServerId = 0;
        UnitUIds = new List<long>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(AuthCode);
        jEvt.Put(ServerId);
        // More than 32767 ids makes Convert.ToInt16 throw OverflowException before any id is
        // written.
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
        jEvt.Get(ref AuthCode);
        jEvt.Get(ref ServerId);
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
