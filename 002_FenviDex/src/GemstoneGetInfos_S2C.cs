/*
 * Writes the equipped gems as a 16-bit count, then a short location key and its LJGemstoneInfo for
 * each entry; reading takes the pairs in the same order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Equipped gems keyed by location (unit id * 100 + slot).
/// </summary>
public class GemstoneGetInfos_S2C : JClass.Structure
{
    public Dictionary<short, LJGemstoneInfo> GemstoneDic;

    public GemstoneGetInfos_S2C()
    {
        GemstoneDic = new Dictionary<short, LJGemstoneInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(GemstoneDic.Count));
        foreach (var kv in GemstoneDic)
        {
            // Key example: unit 12, slot 3 gives 12 * 100 + 3 = 1203.
            jEvt.Put(kv.Key);
            jEvt.Put(kv.Value);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count1 = 0;
        jEvt.Get(ref count1);
        for (short i = 0; i < count1; i++)
        {
            short key = 0;
            jEvt.Get(ref key);
            JClass.Structure item = new LJGemstoneInfo();
            jEvt.Get(ref item);
            // The indexer overwrites, so a repeated key keeps the later gem instead of throwing as
            // Add would.
            GemstoneDic[key] = (LJGemstoneInfo)item;
        }
        return true;
    }
}
