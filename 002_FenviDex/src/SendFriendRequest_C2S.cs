using System;
using System.Collections.Generic;

/// <summary>
/// Asks the account RequestId to become a friend.
/// </summary>
public class SendFriendRequest_C2S : JClass.Structure
{
    public long RequestId;

    public SendFriendRequest_C2S()
    {
        RequestId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(RequestId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref RequestId);
        return true;
    }
}
