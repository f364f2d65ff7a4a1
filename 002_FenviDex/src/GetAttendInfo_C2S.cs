using System;
using System.Collections.Generic;

/// <summary>
/// Daily sign-in info request; it has no body.
/// </summary>
public class GetAttendInfo_C2S : JClass.Structure
{
    public GetAttendInfo_C2S()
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
