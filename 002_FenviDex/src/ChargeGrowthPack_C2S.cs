using System;
using System.Collections.Generic;

/// <summary>
/// Growth pack purchase reply; it carries no fields the client reads.
/// </summary>
public class ChargeGrowthPack_C2S : JClass.Structure
{
    public ChargeGrowthPack_C2S()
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
