using System;
using System.Collections.Generic;

/// <summary>
/// Error sent by a match server; ErrorCode is a JError value.
/// </summary>
public class LJP2PError_S2C : JClass.Structure
{
    public int ErrorCode;

    public LJP2PError_S2C()
    {
        ErrorCode = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ErrorCode);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ErrorCode);
        return true;
    }
}
