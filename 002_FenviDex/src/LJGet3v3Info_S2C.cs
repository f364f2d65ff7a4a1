/// <summary>
/// Returns an int type, score and rank followed by a 64-bit TimeSpan field, written and read in
/// that order. The field is a plain long, not System.TimeSpan.
/// </summary>
public class LJGet3v3Info_S2C : JClass.Structure
{
    public int type;
    public int Score;
    public int Rank;
    public long TimeSpan;

    public LJGet3v3Info_S2C()
    {
        type = 0;
        Score = 0;
        Rank = 0;
        TimeSpan = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(type);
        jEvt.Put(Score);
        jEvt.Put(Rank);
        jEvt.Put(TimeSpan);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref type);
        jEvt.Get(ref Score);
        jEvt.Get(ref Rank);
        jEvt.Get(ref TimeSpan);
        return true;
    }
}
