/// <summary>
/// Describes a room list query as reward type, order type, page index and page count. Serialize and
/// Deserialize handle the two bytes and then the two ints in that same order, which both sides must
/// keep.
/// </summary>
public class AdventureRoomList_C2S : JClass.Structure
{
    public byte rewardType;
    public byte orderType;
    public int pageIndex;
    public int pageCount;

    public AdventureRoomList_C2S()
    {
        rewardType = 0;
        orderType = 0;
        pageIndex = 0;
        pageCount = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(rewardType);
        jEvt.Put(orderType);
        jEvt.Put(pageIndex);
        jEvt.Put(pageCount);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref rewardType);
        jEvt.Get(ref orderType);
        jEvt.Get(ref pageIndex);
        jEvt.Get(ref pageCount);
        return true;
    }
}
