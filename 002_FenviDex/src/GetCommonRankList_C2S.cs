/// <summary>
/// Asks for a rank list with three ints, a list type followed by a begin rank and an end rank,
/// written and read in that fixed order.
/// </summary>
public class GetCommonRankList_C2S : JClass.Structure
{
    public int iRankListType;
    public int iBeginRank;
    public int iEndRank;

    public GetCommonRankList_C2S()
    {
        iRankListType = 0;
        iBeginRank = 0;
        iEndRank = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(iRankListType);
        jEvt.Put(iBeginRank);
        jEvt.Put(iEndRank);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref iRankListType);
        jEvt.Get(ref iBeginRank);
        jEvt.Get(ref iEndRank);
        return true;
    }
}
