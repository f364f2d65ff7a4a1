/*
 * Carries the server's answer to a friend request as a request id and an answer code, written to
 * and read from the event buffer in one fixed order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The answered request and how it was answered (1 accept, 2 refuse).
/// </summary>
public class FriendRequestAcceptOrRefuse_S2C : JClass.Structure
{
    public long RequestId;
    public int OptType;

    public FriendRequestAcceptOrRefuse_S2C()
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
        // Reads in the same order Serialize writes, so changing the order on only one side would
        // misread the buffer.
        jEvt.Get(ref RequestId);
        jEvt.Get(ref OptType);
        return true;
    }
}
