/// <summary>
/// Sends a single int ping value, written to and read from a JEventBuff, starting at zero.
/// </summary>
public class AdventureRoomPing_C2S : JClass.Structure
{
    public int ping;

    public AdventureRoomPing_C2S()
    {
        ping = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ping);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ping);
        return true;
    }
}
