/// <summary>
/// A player the server recommends as a friend.
/// </summary>
public class LJRecommendedInfo : LJAccountBaseInfo
{
}
