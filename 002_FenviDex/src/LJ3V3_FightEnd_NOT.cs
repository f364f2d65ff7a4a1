/// <summary>
/// Reports a win flag, an int fight state and an int score, written to and read from a JEventBuff
/// in that order and starting at false and zero.
/// </summary>
public class LJ3V3_FightEnd_NOT : JClass.Structure
{
    public bool isWin;
    public int FightState;
    public int Score;

    public LJ3V3_FightEnd_NOT()
    {
        isWin = false;
        FightState = 0;
        Score = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(isWin);
        jEvt.Put(FightState);
        jEvt.Put(Score);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref isWin);
        jEvt.Get(ref FightState);
        jEvt.Get(ref Score);
        return true;
    }
}
