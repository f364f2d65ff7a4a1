/// <summary>
/// Reply message ids that CommandMgr ack callbacks wait for.
/// </summary>
public enum ID
{
    ID_S2C_GUILD_LIST = 79,
}
