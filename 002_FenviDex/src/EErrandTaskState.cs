/// <summary>
/// State of a daily errand task as the server reports it.
/// </summary>
public enum EErrandTaskState
{
    eNotAchieve = 0,
    eCounted = 1,
}
