using System;
using System.Collections.Generic;

/// <summary>
/// Pending friend requests, asked for with no body.
/// </summary>
public class GetFriendRequestInfos_C2S : JClass.Structure
{
    public GetFriendRequestInfos_C2S()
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
