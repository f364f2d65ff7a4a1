/// <summary>
/// Returns a single success flag, written to and read from a JEventBuff, starting at false.
/// </summary>
public class LJ3V3_Match_S2C : JClass.Structure
{
    public bool success;

    public LJ3V3_Match_S2C()
    {
        success = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(success);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref success);
        return true;
    }
}
