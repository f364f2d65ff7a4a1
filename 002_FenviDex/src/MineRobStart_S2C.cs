/*
 * Server reply that opens a mine robbery fight: the candles left, then the attacking units, then
 * the defenders, written and read in that order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Candles left and the two sides of the robbery fight.
/// </summary>
public class MineRobStart_S2C : JClass.Structure
{
    public short CurCandle;
    public LJFightUnitInfos Units;
    public LJFightUnitInfos Defenders;

    public MineRobStart_S2C()
    {
        CurCandle = 0;
        Units = new LJFightUnitInfos();
        Defenders = new LJFightUnitInfos();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(CurCandle);
        jEvt.Put(Units);
        jEvt.Put(Defenders);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref CurCandle);
        // Get takes a JClass.Structure by ref, so each side goes through a local of that type
        // holding the object the constructor made.
        JClass.Structure item2 = Units;
        jEvt.Get(ref item2);
        JClass.Structure item3 = Defenders;
        jEvt.Get(ref item3);
        return true;
    }
}
