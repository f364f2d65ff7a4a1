/// <summary>
/// Holds an int state followed by a 64-bit account number. Serialize and Deserialize both use that
/// order, so swapping the fields changes the format.
/// </summary>
public class AdventureRoomReady_S2C : JClass.Structure
{
    public int state;
    public long accountUid;

    public AdventureRoomReady_S2C()
    {
        state = 0;
        accountUid = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(state);
        jEvt.Put(accountUid);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref state);
        jEvt.Get(ref accountUid);
        return true;
    }
}
