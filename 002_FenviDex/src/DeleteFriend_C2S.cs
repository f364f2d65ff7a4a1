/*
 * Request holding one long friend id, the only field Serialize writes and Deserialize reads. Both
 * must keep the same type so the write and the read match.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Removes FriendId from the friend list.
/// </summary>
public class DeleteFriend_C2S : JClass.Structure
{
    public long FriendId;

    public DeleteFriend_C2S()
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
