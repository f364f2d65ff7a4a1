/// <summary>
/// Requests a combine with an item id and a combine count, both ints, sent in that order and read
/// back in that order from a JEventBuff.
/// </summary>
public class ItemCombining_C2S : JClass.Structure
{
    public int ItemId;
    public int ComNum;

    public ItemCombining_C2S()
    {
        ItemId = 0;
        ComNum = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ItemId);
        jEvt.Put(ComNum);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ItemId);
        jEvt.Get(ref ComNum);
        return true;
    }
}
