/// <summary>
/// Sends one reward type byte, the only value written to and read from the JEventBuff, starting at
/// zero.
/// </summary>
public class AdventureRoomQuickEnter_C2S : JClass.Structure
{
    public byte rewardType;

    public AdventureRoomQuickEnter_C2S()
    {
        rewardType = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(rewardType);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref rewardType);
        return true;
    }
}
