using System;
using System.Collections.Generic;

/// <summary>
/// A player's detail card: the base account fields, his guild id, hero count, Lenus league and
/// score, and his Lenus team (count as 16 bits, then the heroes).
/// </summary>
public class LJAccountDetail : LJAccountBaseInfo
{
    public int GuildId;
    public int HeroNum;
    public int LenusLeague;
    public int LenusScore;
    public List<LJLenusUnitInfo> LenusUnitInfos = new List<LJLenusUnitInfo>();

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(GuildId);
        jEvt.Put(HeroNum);
        jEvt.Put(LenusLeague);
        jEvt.Put(LenusScore);
        jEvt.Put(Convert.ToInt16(LenusUnitInfos.Count));
        foreach (LJLenusUnitInfo unit in LenusUnitInfos)
        {
            unit.Serialize(jEvt);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref GuildId);
        jEvt.Get(ref HeroNum);
        jEvt.Get(ref LenusLeague);
        jEvt.Get(ref LenusScore);
        short count = 0;
        jEvt.Get(ref count);
        LenusUnitInfos.Clear();
        for (short i = 0; i < count; ++i)
        {
            LJLenusUnitInfo unit = new LJLenusUnitInfo();
            unit.Deserialize(jEvt);
            LenusUnitInfos.Add(unit);
        }
        return true;
    }
}
