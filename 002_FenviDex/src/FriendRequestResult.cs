/// <summary>
/// Answer the player gives to a friend request.
/// </summary>
public enum FriendRequestResult
{
    fReResult_Refuse = 0,
    fReResult_Accept = 1,
}
