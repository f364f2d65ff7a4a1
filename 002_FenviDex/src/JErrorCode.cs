/// <summary>
/// Per-entry result codes of batch replies; they share the JError values.
/// </summary>
public enum JErrorCode
{
    // Not enough gold ("lord" coins) for the entry.
    Account_NO_Lord = (int)JEvtSys.JError.eFRET_GOLD_NOT_ENOUGH,
}
