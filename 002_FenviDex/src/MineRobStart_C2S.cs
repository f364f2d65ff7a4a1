using System;
using System.Collections.Generic;

/// <summary>
/// Starts a mine robbery with the chosen units.
/// </summary>
public class MineRobStart_C2S : JClass.Structure
{
    public List<short> Units;

    public MineRobStart_C2S()
    {
        Units = new List<short>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Units);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Units);
        return true;
    }
}
