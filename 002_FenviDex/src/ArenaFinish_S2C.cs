/*
 * Arena result reply: two rank ints, a cubic amount, the win flag, a drop block and a counted
 * money list. Serialize and Deserialize walk these fields in the same order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Arena result: top rank before and after, cubic for a new top rank, the outcome and its rewards.
/// </summary>
public class ArenaFinish_S2C : JClass.Structure
{
    public int nBeforeTopRank;
    public int nCurTopRank;
    public int nGetTopRankCubic;
    public bool bWin;
    public JDropInfo jDropInfo;
    public List<JClass.JMoneyInfo> jMoneyInfos;

    public ArenaFinish_S2C()
    {
        nBeforeTopRank = 0;
        nCurTopRank = 0;
        nGetTopRankCubic = 0;
        bWin = false;
        jDropInfo = new JDropInfo();
        jMoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(nBeforeTopRank);
        jEvt.Put(nCurTopRank);
        jEvt.Put(nGetTopRankCubic);
        jEvt.Put(bWin);
        jEvt.Put(jDropInfo);
        // The count goes first as a 16-bit short so the reader knows how many entries follow. More
        // than 32767 entries makes Convert.ToInt16 throw.
        jEvt.Put(Convert.ToInt16(jMoneyInfos.Count));
        foreach (var n in jMoneyInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref nBeforeTopRank);
        jEvt.Get(ref nCurTopRank);
        jEvt.Get(ref nGetTopRankCubic);
        jEvt.Get(ref bWin);
        // It is passed as a Structure-typed variable because a ref argument must match the
        // parameter type exactly.
        JClass.Structure item5 = jDropInfo;
        jEvt.Get(ref item5);
        short count6 = 0;
        jEvt.Get(ref count6);
        for (short i = 0; i < count6; i++)
        {
            JClass.JMoneyInfo item = new JClass.JMoneyInfo();
            jEvt.Get(ref item);
            // Entries are appended, so the list holds only this message's entries when the object
            // is fresh from the constructor.
            jMoneyInfos.Add(item);
        }
        return true;
    }
}
