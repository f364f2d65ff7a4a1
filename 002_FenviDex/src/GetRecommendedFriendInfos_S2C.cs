/*
 * Recommended-player reply: a 16-bit count, then each LJRecommendedInfo. Deserialize reverses this
 * by creating a new LJRecommendedInfo for each entry and adding it to the existing list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Recommended players for the friend-add pages.
/// </summary>
public class GetRecommendedFriendInfos_S2C : JClass.Structure
{
    public List<LJRecommendedInfo> RecommendedInfos;

    public GetRecommendedFriendInfos_S2C()
    {
        RecommendedInfos = new List<LJRecommendedInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // With 32768 or more entries, Convert.ToInt16 throws before the count or any entry is
        // written.
        jEvt.Put(Convert.ToInt16(RecommendedInfos.Count));
        foreach (var n in RecommendedInfos)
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
            JClass.Structure item = new LJRecommendedInfo();
            jEvt.Get(ref item);
            RecommendedInfos.Add((LJRecommendedInfo)item);
        }
        return true;
    }
}
