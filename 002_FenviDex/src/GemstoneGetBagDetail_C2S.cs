using System;
using System.Collections.Generic;

/// <summary>
/// Gem bag request; it has no body.
/// </summary>
public class GemstoneGetBagDetail_C2S : JClass.Structure
{
    public GemstoneGetBagDetail_C2S()
    {
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
