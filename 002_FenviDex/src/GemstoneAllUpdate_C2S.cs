/*
 * Carries a batch of gem updates as a 16-bit count followed by each GemstoneUpdate in order;
 * Deserialize reads the same layout back.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Puts several gems in at once (one-key equip).
/// </summary>
public class GemstoneAllUpdate_C2S : JClass.Structure
{
    public List<GemstoneUpdate> gemstoneUpdates;

    public GemstoneAllUpdate_C2S()
    {
        gemstoneUpdates = new List<GemstoneUpdate>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Convert.ToInt16 throws OverflowException when the list holds more than 32767 entries.
        jEvt.Put(Convert.ToInt16(gemstoneUpdates.Count));
        foreach (var n in gemstoneUpdates)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count1 = 0;
        jEvt.Get(ref count1);
        for (short i = 0; i < count1; i++)
        {
            // The ref parameter is typed JClass.Structure, so the new item is held as that type
            // and cast back after reading.
            JClass.Structure item = new GemstoneUpdate();
            jEvt.Get(ref item);
            gemstoneUpdates.Add((GemstoneUpdate)item);
        }
        return true;
    }
}
