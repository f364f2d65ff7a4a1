using System;
using System.Collections.Generic;

/// <summary>
/// Equipped gems request; it has no body.
/// </summary>
public class GemstoneGetInfos_C2S : JClass.Structure
{
    public GemstoneGetInfos_C2S()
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
