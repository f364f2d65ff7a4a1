/*
 * Holds the hero and destiny ids of a level-up request as two ints, both zero until set. HeroId is
 * written first and read back first, so the two methods must keep that order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Raises one destiny of a hero.
/// </summary>
public class HeroDestiniyUpLevel_C2S : JClass.Structure
{
    public int HeroId;
    public int DestiniyId;

    public HeroDestiniyUpLevel_C2S()
    {
        HeroId = 0;
        DestiniyId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(HeroId);
        jEvt.Put(DestiniyId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref HeroId);
        jEvt.Get(ref DestiniyId);
        return true;
    }
}
