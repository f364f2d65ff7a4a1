/*
 * Three message types that carry no fields: each Serialize and Deserialize touches nothing in the
 * buffer and returns true.
 */
using JClass;

/// <summary>
/// Shared empty payload; a field added here needs its Put in Serialize and its Get in Deserialize,
/// in the same order.
/// </summary>
public class LJEmptyProtocol : Structure
{
    public LJEmptyProtocol() { }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

}


public class LJGuildGetSignInfo_C2S : Structure
{
    public LJGuildGetSignInfo_C2S() { }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}

public class LJArenaList_C2S : Structure
{
    public LJArenaList_C2S() { }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
