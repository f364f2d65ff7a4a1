using System;
using System.Collections.Generic;

/// <summary>
/// The account the friend request went to, so the lists can drop it.
/// </summary>
public class SendFriendRequest_S2C : JClass.Structure
{
    public long RequestId;

    public SendFriendRequest_S2C()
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
