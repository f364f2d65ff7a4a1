/// <summary>
/// Sends one int state value, written to and read from a JEventBuff as the only field.
/// </summary>
public class AdventureRoomReady_C2S : JClass.Structure
{
    public int state;

    public AdventureRoomReady_C2S()
    {
        state = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(state);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref state);
        return true;
    }
}
