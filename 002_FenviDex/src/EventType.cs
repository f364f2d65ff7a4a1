/// <summary>
/// Server event kinds carried in JEventAccountInfo's event list (m_byEventType) and in
/// Event_config.EventType. The carnival's final reward entry is kind 18: the event lists skip it
/// when they count the carnival's progress (PageDailyEventList) and PageCarnivalReward claims it.
/// Not Proto.EventType, which names battle spawn events.
/// </summary>
public enum EventType
{
    EVT_CARNIVAL_EVT_REWARD = 18,
}
