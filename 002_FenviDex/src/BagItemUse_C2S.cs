/// <summary>
/// Requests use of a bag item with an item id and a use count, both ints, written in that order and
/// read back in that order from a JEventBuff.
/// </summary>
public class BagItemUse_C2S : JClass.Structure
{
    public int ItemId;
    public int UseNum;

    public BagItemUse_C2S()
    {
        ItemId = 0;
        UseNum = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ItemId);
        jEvt.Put(UseNum);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ItemId);
        jEvt.Get(ref UseNum);
        return true;
    }
}
