/// <summary>
/// Sends one int type value, written to and read from a JEventBuff, starting at zero.
/// </summary>
public class LJGet3v3Info_C2S : JClass.Structure
{
    public int type;

    public LJGet3v3Info_C2S()
    {
        type = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(type);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref type);
        return true;
    }
}
