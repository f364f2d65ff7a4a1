/*
 * Reply for a gem inlay or replace: one short location and two long gem ids, which Serialize and
 * Deserialize handle as a fixed sequence with no length or tag.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The location filled, the gem put in and the one it replaced.
/// </summary>
public class GemstoneInlayOrReplace_S2C : JClass.Structure
{
    public short LocationId;
    public long GemstoneId;
    public long ReplaceId;

    public GemstoneInlayOrReplace_S2C()
    {
        LocationId = 0;
        GemstoneId = 0;
        ReplaceId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(LocationId);
        jEvt.Put(GemstoneId);
        jEvt.Put(ReplaceId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Fields are read in the order Serialize writes them, so reordering either method makes
        // every field read the wrong bytes.
        jEvt.Get(ref LocationId);
        jEvt.Get(ref GemstoneId);
        jEvt.Get(ref ReplaceId);
        return true;
    }
}
