using System;
using System.Collections.Generic;

/// <summary>
/// Recruitable hero list request; it has no body.
/// </summary>
public class HeroGetRecruitList_C2S : JClass.Structure
{
    public HeroGetRecruitList_C2S()
    {
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
