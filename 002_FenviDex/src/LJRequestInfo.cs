/// <summary>
/// A player who asked to become the player's friend, as the request list shows him.
/// </summary>
public class LJRequestInfo : LJAccountBaseInfo
{
}
