using System;
using System.Collections.Generic;

/// <summary>
/// Test command: adds Num to the lenus count.
/// </summary>
public class LJTestAddLenusNum_C2S : JClass.Structure
{
    public int Num;

    public LJTestAddLenusNum_C2S()
    {
        Num = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Num);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Num);
        return true;
    }
}
