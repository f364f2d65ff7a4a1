/*
 * Holds a money type code and the amount of that money left, as two ints that start at zero.
 * Serialize writes MoneyType then CurrentNum, and Deserialize reads them in that same order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The money type paid and its amount left.
/// </summary>
public class HeroDestiniyUpLevel_S2C : JClass.Structure
{
    public int MoneyType;
    public int CurrentNum;

    public HeroDestiniyUpLevel_S2C()
    {
        MoneyType = 0;
        CurrentNum = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(MoneyType);
        jEvt.Put(CurrentNum);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref MoneyType);
        jEvt.Get(ref CurrentNum);
        return true;
    }
}
