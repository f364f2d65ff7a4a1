using System;
using System.Collections.Generic;

/// <summary>
/// Takes the gem at LocationId (unit id * 100 + slot) off.
/// </summary>
public class GemstoneGetOff_C2S : JClass.Structure
{
    public short LocationId;

    public GemstoneGetOff_C2S()
    {
        LocationId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(LocationId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref LocationId);
        return true;
    }
}
