/// <summary>
/// Holds a JBossUserInfo object and an int count. The object is written first and passed by ref to
/// Get starting from the instance the constructor creates, then the count follows.
/// </summary>
public class AdventureRoomSetTeam_S2C : JClass.Structure
{
    public JClass.JBossUserInfo userInfo;
    public int currentEmployRoomCnt;

    public AdventureRoomSetTeam_S2C()
    {
        userInfo = new JClass.JBossUserInfo();
        currentEmployRoomCnt = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(userInfo);
        jEvt.Put(currentEmployRoomCnt);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref userInfo);
        jEvt.Get(ref currentEmployRoomCnt);
        return true;
    }
}
