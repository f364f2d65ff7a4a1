/*
 * Holds a hero id and a number as two ints, both zero until set. Serialize writes HeroId then
 * Number, and Deserialize reads them back in the same order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Exchanges hero souls of HeroId into Number universal pieces.
/// </summary>
public class HeroSoulExchange_C2S : JClass.Structure
{
    public int HeroId;
    public int Number;

    public HeroSoulExchange_C2S()
    {
        HeroId = 0;
        Number = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(HeroId);
        jEvt.Put(Number);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref HeroId);
        jEvt.Get(ref Number);
        return true;
    }
}
