/// <summary>
/// One reward step of an activity: its index, the value the activity must reach, the reward string
/// (ConfigMgrHelper.GetRewardFromString reads it) and the LJActivityRewardState of the step.
/// </summary>
public class LJActivityItem : JClass.Structure
{
    public int Index;
    public int Condition;
    public string RewardInfo;
    public byte RewardStat;

    public LJActivityItem()
    {
        Index = 0;
        Condition = 0;
        RewardInfo = string.Empty;
        RewardStat = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Index);
        jEvt.Put(Condition);
        jEvt.Put(RewardInfo);
        jEvt.Put(RewardStat);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Index);
        jEvt.Get(ref Condition);
        jEvt.Get(ref RewardInfo);
        jEvt.Get(ref RewardStat);
        return true;
    }
}
