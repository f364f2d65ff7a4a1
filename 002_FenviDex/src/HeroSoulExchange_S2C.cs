/*
 * Carries a bag item and a piece record, both created empty by the constructor. They are written
 * and read in that order as nested structures.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The hero soul item left and the universal pieces gained.
/// </summary>
public class HeroSoulExchange_S2C : JClass.Structure
{
    public BagItemInfo HeroSoul;
    public JClass.JUnitPieceInfo HeroPieceInfo;

    public HeroSoulExchange_S2C()
    {
        HeroSoul = new BagItemInfo();
        HeroPieceInfo = new JClass.JUnitPieceInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(HeroSoul);
        jEvt.Put(HeroPieceInfo);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Get takes a ref of the base Structure type, so the BagItemInfo field is passed through a
        // local of that type.
        JClass.Structure item1 = HeroSoul;
        jEvt.Get(ref item1);
        jEvt.Get(ref HeroPieceInfo);
        return true;
    }
}
