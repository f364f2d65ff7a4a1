/*
 * Carries a list of recruit entries, sent as a 16-bit count followed by each entry. On reading,
 * one new entry is created and filled for each counted slot.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The heroes that can be recruited.
/// </summary>
public class HeroGetRecruitList_S2C : JClass.Structure
{
    public List<LJHeroRecruitInfo> HeroRecruitInfos;

    public HeroGetRecruitList_S2C()
    {
        HeroRecruitInfos = new List<LJHeroRecruitInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Convert.ToInt16 throws OverflowException above 32767, so the count prefix caps the list
        // at that many entries.
        jEvt.Put(Convert.ToInt16(HeroRecruitInfos.Count));
        foreach (var n in HeroRecruitInfos)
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
            JClass.Structure item = new LJHeroRecruitInfo();
            jEvt.Get(ref item);
            HeroRecruitInfos.Add((LJHeroRecruitInfo)item);
        }
        return true;
    }
}
