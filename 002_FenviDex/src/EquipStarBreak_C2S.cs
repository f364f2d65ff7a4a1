/*
 * Request body that names the star line type to break through, written and read as its single int
 * field.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Breaks through the given star line.
/// </summary>
public class EquipStarBreak_C2S : JClass.Structure
{
    public int starLineType;

    public EquipStarBreak_C2S()
    {
        starLineType = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(starLineType);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref starLineType);
        return true;
    }
}
