/// <summary>
/// Pairs an account number with an int ping value. The 64-bit account is written before the ping
/// and read back in that same order.
/// </summary>
public class AdventureRoomPing_S2C : JClass.Structure
{
    public long accountUid;
    public int ping;

    public AdventureRoomPing_S2C()
    {
        accountUid = 0;
        ping = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(accountUid);
        jEvt.Put(ping);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref accountUid);
        jEvt.Get(ref ping);
        return true;
    }
}
