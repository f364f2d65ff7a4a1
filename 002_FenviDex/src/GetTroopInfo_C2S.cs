using System;
using System.Collections.Generic;

/// <summary>
/// Own team request; openui asks the reply to open the team page.
/// </summary>
public class GetTroopInfo_C2S : JClass.Structure
{
    public bool openui;

    public GetTroopInfo_C2S()
    {
        openui = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(openui);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref openui);
        return true;
    }
}
