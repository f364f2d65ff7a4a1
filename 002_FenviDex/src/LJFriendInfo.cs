/// <summary>
/// One friend in the friend list, with the daily gift state both ways: whether the player already
/// sent his gift, whether the friend sent one, and whether that one was collected.
/// </summary>
public class LJFriendInfo : LJAccountBaseInfo
{
    public int NobilityLv;
    public bool IsPresentToFriend;
    public bool IsPresentToMe;
    public bool IsReward;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(NobilityLv);
        jEvt.Put(IsPresentToFriend);
        jEvt.Put(IsPresentToMe);
        jEvt.Put(IsReward);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref NobilityLv);
        jEvt.Get(ref IsPresentToFriend);
        jEvt.Get(ref IsPresentToMe);
        jEvt.Get(ref IsReward);
        return true;
    }
}
