/// <summary>
/// Mirrors the request layout: a 16-bit config id, a 16-bit position index and an interchange flag,
/// written and read in that order, all starting at zero or false.
/// </summary>
public class HeroFightTeamSet_S2C : JClass.Structure
{
    public short ConfigId;
    public short PosIndex;
    public bool IsInterchange;

    public HeroFightTeamSet_S2C()
    {
        ConfigId = 0;
        PosIndex = 0;
        IsInterchange = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ConfigId);
        jEvt.Put(PosIndex);
        jEvt.Put(IsInterchange);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ConfigId);
        jEvt.Get(ref PosIndex);
        jEvt.Get(ref IsInterchange);
        return true;
    }
}
