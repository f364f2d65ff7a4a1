/// <summary>
/// Holds one 64-bit target account number as its only field, written and read through a JEventBuff,
/// starting at zero.
/// </summary>
public class AdventureRoomKick_S2C : JClass.Structure
{
    public long targetAccount;

    public AdventureRoomKick_S2C()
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
