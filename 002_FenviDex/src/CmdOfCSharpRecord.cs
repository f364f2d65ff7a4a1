/// <summary>
/// Who asked for a list, recorded in PageActivity.requestData so the reply knows whether to open
/// the page.
/// </summary>
public static class CmdOfCSharpRecord
{
    public const int eEventList = 1;
}
