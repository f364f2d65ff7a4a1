using System;
using System.Collections.Generic;

/// <summary>
/// Gives a gift to one friend, or to all with -1.
/// </summary>
public class FriendPresentGogi_C2S : JClass.Structure
{
    public long FriendId;

    public FriendPresentGogi_C2S()
    {
        FriendId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(FriendId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref FriendId);
        return true;
    }
}
