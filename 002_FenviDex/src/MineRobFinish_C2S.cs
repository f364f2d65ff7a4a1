using System;
using System.Collections.Generic;

/// <summary>
/// Mine robbery result: the verify block first, then the replay bytes and the outcome.
/// </summary>
public class MineRobFinish_C2S : LJFightFinishedBase
{
    public List<byte> ListReplay;
    public bool Win;

    public MineRobFinish_C2S()
    {
        ListReplay = new List<byte>();
        Win = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(ListReplay);
        jEvt.Put(Win);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref ListReplay);
        jEvt.Get(ref Win);
        return true;
    }
}
