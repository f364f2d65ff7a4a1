/// <summary>
/// Sends one 16-bit config id as its only field, written to and read from a JEventBuff, starting at
/// zero.
/// </summary>
public class HeroUpGrade_C2S : JClass.Structure
{
    public short ConfigId;

    public HeroUpGrade_C2S()
    {
        ConfigId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ConfigId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ConfigId);
        return true;
    }
}
