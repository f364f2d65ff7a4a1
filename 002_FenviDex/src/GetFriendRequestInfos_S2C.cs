/*
 * Pending-request reply: a 16-bit count followed by that many LJRequestInfo entries. Deserialize
 * reads them back in the same order and adds them to whatever RequestInfos already holds.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Pending friend requests addressed to this account.
/// </summary>
public class GetFriendRequestInfos_S2C : JClass.Structure
{
    public List<LJRequestInfo> RequestInfos;

    public GetFriendRequestInfos_S2C()
    {
        RequestInfos = new List<LJRequestInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(RequestInfos.Count));
        foreach (var n in RequestInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count1 = 0;
        // A count of zero or less runs the loop no times and leaves RequestInfos as it was.
        jEvt.Get(ref count1);
        for (short i = 0; i < count1; i++)
        {
            JClass.Structure item = new LJRequestInfo();
            jEvt.Get(ref item);
            RequestInfos.Add((LJRequestInfo)item);
        }
        return true;
    }
}
