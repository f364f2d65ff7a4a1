/// <summary>
/// Holds one 64-bit target account number, written to and read from a JEventBuff as its only field,
/// starting at zero.
/// </summary>
public class AdventureRoomKick_C2S : JClass.Structure
{
    public long targetAccount;

    public AdventureRoomKick_C2S()
    {
        targetAccount = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(targetAccount);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref targetAccount);
        return true;
    }
}
