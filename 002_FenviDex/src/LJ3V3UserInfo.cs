/// <summary>
/// Holds one entry of the blue and red lists in the fight start message: a fight unit collection,
/// account number, score, level, nickname, unit id, server id, and captain and robot flags. Both
/// methods handle the nine fields in declaration order, so a new field must be inserted at the same
/// position in each.
/// </summary>
public class LJ3V3UserInfo : JClass.Structure
{
    public LJFightUnitInfos m_listUnitList;
    public long m_nAccountUID;
    public int m_nScore;
    public short m_sAccountLv;
    public string m_strNick;
    public int UnitId;
    public int ServerId;
    public bool IsCaption;
    public bool IsRoBot;

    public LJ3V3UserInfo()
    {
        m_listUnitList = new LJFightUnitInfos();
        m_nAccountUID = 0;
        m_nScore = 0;
        m_sAccountLv = 0;
        m_strNick = string.Empty;
        UnitId = 0;
        ServerId = 0;
        IsCaption = false;
        IsRoBot = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(m_listUnitList);
        jEvt.Put(m_nAccountUID);
        jEvt.Put(m_nScore);
        jEvt.Put(m_sAccountLv);
        jEvt.Put(m_strNick);
        jEvt.Put(UnitId);
        jEvt.Put(ServerId);
        jEvt.Put(IsCaption);
        jEvt.Put(IsRoBot);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // m_listUnitList goes through a Structure-typed local because a ref argument must match
        // the parameter type exactly.
        JClass.Structure placeholder1 = m_listUnitList;
        jEvt.Get(ref placeholder1);
        jEvt.Get(ref m_nAccountUID);
        jEvt.Get(ref m_nScore);
        jEvt.Get(ref m_sAccountLv);
        jEvt.Get(ref m_strNick);
        jEvt.Get(ref UnitId);
        jEvt.Get(ref ServerId);
        jEvt.Get(ref IsCaption);
        jEvt.Get(ref IsRoBot);
        return true;
    }
}
