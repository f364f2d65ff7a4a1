/*
 * Holds a daily task's id and its current progress as two ints, both zero until set. TaskId is
 * written first and read back first, so the two methods must keep that order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Progress of one daily task.
/// </summary>
public class LJDailyTaskInfo : JClass.Structure
{
    public int TaskId;
    public int CurValue;

    public LJDailyTaskInfo()
    {
        TaskId = 0;
        CurValue = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TaskId);
        jEvt.Put(CurValue);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TaskId);
        jEvt.Get(ref CurValue);
        return true;
    }
}
