/// <summary>
/// Progress of one star line: the line is told by type and starLineType, id is the last lit
/// StarImage_config StarID (0 when none) and breakValue the break progress in percent (100 when
/// the line is broken through).
/// </summary>
public class EquipStarsStatus : JClass.Structure
{
    public int type;
    public int starLineType;
    public int id;
    public int breakValue;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(type);
        jEvt.Put(starLineType);
        jEvt.Put(id);
        jEvt.Put(breakValue);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref type);
        jEvt.Get(ref starLineType);
        jEvt.Get(ref id);
        jEvt.Get(ref breakValue);
        return true;
    }
}
