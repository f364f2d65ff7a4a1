/// <summary>
/// Returns an int score followed by a login key string, both written to and read from a JEventBuff
/// in that order.
/// </summary>
public class LJ3V3_Login_S2C : JClass.Structure
{
    public int m_nScore;
    public string LoginKey;

    public LJ3V3_Login_S2C()
    {
        m_nScore = 0;
        LoginKey = string.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(m_nScore);
        jEvt.Put(LoginKey);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref m_nScore);
        jEvt.Get(ref LoginKey);
        return true;
    }
}
