using System;
using System.Collections.Generic;

/// <summary>
/// Delete confirmation; the client reloads the list and reads nothing from it.
/// </summary>
public class DeleteFriend_S2C : JClass.Structure
{
    public DeleteFriend_S2C()
    {
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
