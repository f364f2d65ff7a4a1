using System;
using System.Collections.Generic;

/// <summary>
/// The friends whose gifts were taken, today's count and the account's gift total after it.
/// </summary>
public class FriendGetGogi_S2C : JClass.Structure
{
    public List<long> FriendIds;
    public int TodayGetNum;
    public int CurrentGogi;

    public FriendGetGogi_S2C()
    {
        FriendIds = new List<long>();
        TodayGetNum = 0;
        CurrentGogi = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(FriendIds);
        jEvt.Put(TodayGetNum);
        jEvt.Put(CurrentGogi);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref FriendIds);
        jEvt.Get(ref TodayGetNum);
        jEvt.Get(ref CurrentGogi);
        return true;
    }
}
