/// <summary>
/// Sends a single 16-bit config id, written to and read from a JEventBuff, starting at zero.
/// </summary>
public class HeroSkillAllLevelUp_C2S : JClass.Structure
{
    public short ConfigId;

    public HeroSkillAllLevelUp_C2S()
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
