/*
 * Client request answering one friend request, sending RequestId and then OptType as two values.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Answers a friend request: OptType 1 accepts, 2 refuses.
/// </summary>
public class FriendRequestAcceptOrRefuse_C2S : JClass.Structure
{
    public long RequestId;
    public int OptType;

    public FriendRequestAcceptOrRefuse_C2S()
    {
        RequestId = 0;
        OptType = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(RequestId);
        jEvt.Put(OptType);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Reads the fields in the order Serialize wrote them, so a buffer from Serialize decodes
        // back into the same fields.
        jEvt.Get(ref RequestId);
        jEvt.Get(ref OptType);
        return true;
    }
}
