using System;
using System.Collections.Generic;

/// <summary>
/// One experience-dungeon section of the account: its id and the best star count won there (the fields ExperienceBossEnd_S2C reports per section).
/// </summary>
public class LJExperienceInfo : JClass.Structure
{
    public int SectionId;
    public byte WarStar;

    public LJExperienceInfo()
    {
        SectionId = 0;
        WarStar = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SectionId);
        jEvt.Put(WarStar);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SectionId);
        jEvt.Get(ref WarStar);
        return true;
    }
}
