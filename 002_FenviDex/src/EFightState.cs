/// <summary>
/// End state of a match-server battle; 3 is a load timeout (the match clients also test 1 for
/// a clear).
/// </summary>
public enum EFightState
{
    eTimeOut = 3,
}
