/*
 * Sends or reads the bag's gems as a 16-bit count followed by each LJGemstoneInfo; both methods
 * keep that order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The gems in the bag.
/// </summary>
public class GemstoneGetBagDetail_S2C : JClass.Structure
{
    public List<LJGemstoneInfo> GemstoneBagInfos;

    public GemstoneGetBagDetail_S2C()
    {
        GemstoneBagInfos = new List<LJGemstoneInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(GemstoneBagInfos.Count));
        foreach (var n in GemstoneBagInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count1 = 0;
        // An empty bag arrives as count 0 and leaves the list empty; read items are added after
        // any already in the list.
        jEvt.Get(ref count1);
        for (short i = 0; i < count1; i++)
        {
            JClass.Structure item = new LJGemstoneInfo();
            jEvt.Get(ref item);
            GemstoneBagInfos.Add((LJGemstoneInfo)item);
        }
        return true;
    }
}
