/*
 * The request body is one short, the gem level, written by Serialize and read back by Deserialize.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Forges a gem of the given level.
/// </summary>
public class GemstoneMake_C2S : JClass.Structure
{
    public short GemstoneLevel;

    /// <summary>
    /// The level stays 0 until the caller sets it.
    /// </summary>
    public GemstoneMake_C2S()
    {
        GemstoneLevel = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GemstoneLevel);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GemstoneLevel);
        return true;
    }
}
