/*
 * The request is one list of gem ids, handed to the event buffer whole in both directions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Breaks the listed gems down.
/// </summary>
public class GemstoneResolve_C2S : JClass.Structure
{
    public List<long> GemstoneIds;

    public GemstoneResolve_C2S()
    {
        // The list is made here so Serialize never gets a null list on a fresh object.
        GemstoneIds = new List<long>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GemstoneIds);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GemstoneIds);
        return true;
    }
}
