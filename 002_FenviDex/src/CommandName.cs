/// <summary>
/// Command names CommandMgr.RunCommand knows, for AddAckCallBack.
/// </summary>
public static class CommandName
{
    public const string open_guild = "open_guild";
}
