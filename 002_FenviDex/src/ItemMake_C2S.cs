/// <summary>
/// Requests making an item with an item id and a quantity, both ints, written and then read in that
/// same order through a JEventBuff.
/// </summary>
public class ItemMake_C2S : JClass.Structure
{
    public int ItemId;
    public int Num;

    public ItemMake_C2S()
    {
        ItemId = 0;
        Num = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ItemId);
        jEvt.Put(Num);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ItemId);
        jEvt.Get(ref Num);
        return true;
    }
}
