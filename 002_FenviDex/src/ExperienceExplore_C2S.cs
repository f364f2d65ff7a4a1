/*
 * Request body whose only field is the short section id; Serialize and Deserialize move just that
 * value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Starts exploring section SectionId.
/// </summary>
public class ExperienceExplore_C2S : JClass.Structure
{
    public short SectionId;

    public ExperienceExplore_C2S()
    {
        SectionId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SectionId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SectionId);
        return true;
    }
}
