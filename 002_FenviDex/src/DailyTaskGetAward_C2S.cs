/*
 * Request holding one int award index. It is the only field Serialize writes and Deserialize
 * reads.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Takes the daily-task activity award at AwardIndex.
/// </summary>
public class DailyTaskGetAward_C2S : JClass.Structure
{
    public int AwardIndex;

    public DailyTaskGetAward_C2S()
    {
        AwardIndex = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AwardIndex);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AwardIndex);
        return true;
    }
}
