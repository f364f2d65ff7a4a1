using System;
using System.Collections.Generic;

/// <summary>
/// Activation confirmation; the client reads nothing from it.
/// </summary>
public class HeroDestiniyActivation_S2C : JClass.Structure
{
    public HeroDestiniyActivation_S2C()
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
