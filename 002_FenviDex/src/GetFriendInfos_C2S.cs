using System;
using System.Collections.Generic;

/// <summary>
/// Friend list request; it has no body.
/// </summary>
public class GetFriendInfos_C2S : JClass.Structure
{
    public GetFriendInfos_C2S()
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
