using System;
using System.Collections.Generic;

/// <summary>
/// Takes the gift of one friend, or of all with -1.
/// </summary>
public class FriendGetGogi_C2S : JClass.Structure
{
    public long FriendId;

    public FriendGetGogi_C2S()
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
