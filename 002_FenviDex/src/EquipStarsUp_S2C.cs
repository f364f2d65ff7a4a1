/*
 * Reply to raising a star: the star's new status, the short id of the item consumed and the count
 * of that item left, in the same fixed order for Serialize and Deserialize.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The raised star and the consume item's count after paying for it.
/// </summary>
public class EquipStarsUp_S2C : JClass.Structure
{
    public EquipStarsStatus star;
    public short consumeId;
    public int totalItemCnt;

    public EquipStarsUp_S2C()
    {
        star = new EquipStarsStatus();
        consumeId = 0;
        totalItemCnt = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(star);
        jEvt.Put(consumeId);
        jEvt.Put(totalItemCnt);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        JClass.Structure item1 = star;
        jEvt.Get(ref item1);
        jEvt.Get(ref consumeId);
        jEvt.Get(ref totalItemCnt);
        return true;
    }
}
