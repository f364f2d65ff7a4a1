/*
 * Request that carries an activity id and a reward index. Serialize and Deserialize write and read
 * the two ints in the same order, so a change to one must be made in the other.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Takes reward Index of activity ActivityId.
/// </summary>
public class ActivityGetReward_C2S : JClass.Structure
{
    public int ActivityId;
    public int Index;

    public ActivityGetReward_C2S()
    {
        ActivityId = 0;
        Index = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ActivityId);
        jEvt.Put(Index);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ActivityId);
        jEvt.Get(ref Index);
        return true;
    }
}
