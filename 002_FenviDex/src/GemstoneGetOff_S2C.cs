/*
 * The reply holds the emptied location and the gem's id, written and read as a short then a long;
 * both methods must keep this order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The location emptied and the gem taken off.
/// </summary>
public class GemstoneGetOff_S2C : JClass.Structure
{
    public short LocationId;
    public long GemstoneId;

    public GemstoneGetOff_S2C()
    {
        LocationId = 0;
        GemstoneId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(LocationId);
        jEvt.Put(GemstoneId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref LocationId);
        jEvt.Get(ref GemstoneId);
        return true;
    }
}
