using System;
using System.Collections.Generic;

/// <summary>
/// Raises the star with the given id.
/// </summary>
public class EquipStarsUp_C2S : JClass.Structure
{
    public int id;

    public EquipStarsUp_C2S()
    {
        id = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(id);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref id);
        return true;
    }
}
