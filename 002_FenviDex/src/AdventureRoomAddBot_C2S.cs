/// <summary>
/// Sends one room identifier string, the only value written to or read from the JEventBuff; it
/// starts as an empty string.
/// </summary>
public class AdventureRoomAddBot_C2S : JClass.Structure
{
    public string roomId;

    public AdventureRoomAddBot_C2S()
    {
        roomId = string.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(roomId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref roomId);
        return true;
    }
}
