/// <summary>
/// Answer the player gives to a friend request, as the int code the request carries.
/// </summary>
public static class FriendRequestResult
{
    public const int fReResult_Refuse = 0;
    public const int fReResult_Accept = 1;
}
