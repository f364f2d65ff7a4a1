/// <summary>
/// One hero of a player's Lenus team as his detail page shows it; ConfigId 0 marks an empty place.
/// </summary>
public class LJLenusUnitInfo : JClass.Structure
{
    public int ConfigId;
    public int UnitLevel;
    public int UnitStar;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ConfigId);
        jEvt.Put(UnitLevel);
        jEvt.Put(UnitStar);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ConfigId);
        jEvt.Get(ref UnitLevel);
        jEvt.Get(ref UnitStar);
        return true;
    }
}
