/*
 * Team reply: Serialize writes info and then openui, and Deserialize has to read them in that same
 * order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The own team, with the openui flag sent back.
/// </summary>
public class GetTroopInfo_S2C : JClass.Structure
{
    public TroopInfo info;
    public bool openui;

    public GetTroopInfo_S2C()
    {
        info = new TroopInfo();
        openui = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        jEvt.Put(openui);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // info is passed through a Structure-typed local, as the list readers do with their items,
        // because a ref argument must match the parameter type exactly.
        JClass.Structure item1 = info;
        jEvt.Get(ref item1);
        jEvt.Get(ref openui);
        return true;
    }
}
