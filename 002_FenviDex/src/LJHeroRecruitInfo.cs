using System;
using System.Collections.Generic;

/// <summary>
/// One recruitable hero: its unit config id and whether it can be recruited now.
/// </summary>
public class LJHeroRecruitInfo : JClass.Structure
{
    public short ConfigId;
    public bool IsRecruit;

    public LJHeroRecruitInfo()
    {
        ConfigId = 0;
        IsRecruit = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ConfigId);
        jEvt.Put(IsRecruit);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ConfigId);
        jEvt.Get(ref IsRecruit);
        return true;
    }
}
