/*
 * The request is a short location and a long gem id; Deserialize must read them in the order
 * Serialize writes them, or the bytes pair with the wrong field.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Puts GemstoneId in at LocationId, replacing what is there.
/// </summary>
public class GemstoneInlayOrReplace_C2S : JClass.Structure
{
    public short LocationId;
    public long GemstoneId;

    public GemstoneInlayOrReplace_C2S()
    {
        LocationId = 0;
        GemstoneId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(LocationId);
        jEvt.Put(GemstoneId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref LocationId);
        jEvt.Get(ref GemstoneId);
        return true;
    }
}
