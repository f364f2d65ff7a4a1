// Stand-in for the analytics SDK's GameAnalytics class: only the progression status names the
// client passes on to its own event log (PushMgr.SetTDMsg). No analytics service runs here and
// nothing is sent anywhere.
public static class GameAnalytics
{
    public enum EGAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3,
    }
}
