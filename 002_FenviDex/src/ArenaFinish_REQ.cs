using System;
using System.Collections.Generic;

/// <summary>
/// Arena result sent by the client: the verify block first, then the outcome and the opponent.
/// </summary>
public class ArenaFinish_REQ : LJFightFinishedBase
{
    public bool Win;
    public long OtherAccountUID;

    public ArenaFinish_REQ()
    {
        Win = false;
        OtherAccountUID = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(Win);
        jEvt.Put(OtherAccountUID);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref Win);
        jEvt.Get(ref OtherAccountUID);
        return true;
    }
}
