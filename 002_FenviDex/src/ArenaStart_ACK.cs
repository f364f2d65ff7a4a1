/*
 * Holds the two sides of an arena fight. Both start non-null from the constructor, and Serialize
 * and Deserialize keep the attacker before the defender, so the two orders must stay the same.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Arena battle start: both sides' units by round.
/// </summary>
public class ArenaStart_ACK : JClass.Structure
{
    public JClass.JArenaOtherInfo Attacker;
    public JClass.JArenaOtherInfo Defender;

    public ArenaStart_ACK()
    {
        Attacker = new JClass.JArenaOtherInfo();
        Defender = new JClass.JArenaOtherInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Attacker);
        jEvt.Put(Defender);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Attacker);
        jEvt.Get(ref Defender);
        return true;
    }
}
