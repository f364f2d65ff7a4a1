using System;
using System.Collections.Generic;

/// <summary>
/// Exploration info request; it has no body.
/// </summary>
public class ExperienceGetInfo_C2S : JClass.Structure
{
    public ExperienceGetInfo_C2S()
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
