/*
 * Server reply to a gift-giving request, carrying only the ids of the friends that got a gift as a
 * single list field.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The friends that were given a gift.
/// </summary>
public class FriendPresentGogi_S2C : JClass.Structure
{
    public List<long> FriendIds;

    public FriendPresentGogi_S2C()
    {
        // Starts empty rather than null, so a fresh reply serializes as an empty list.
        FriendIds = new List<long>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(FriendIds);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref FriendIds);
        return true;
    }
}
