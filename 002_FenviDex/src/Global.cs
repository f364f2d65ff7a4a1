/// <summary>
/// Settings that belong to the signed-in account: GetAccountId gives the id the local
/// notifications (and other per-account PlayerPrefs) are kept under.
/// </summary>
public static class Global
{
    /// <summary>The account UID, or empty before sign-in.</summary>
    public static string GetAccountId()
    {
        if (Info.jAccountInfo == null || Info.jAccountInfo.m_nAccountUID < 0)
            return string.Empty;
        return Info.jAccountInfo.m_nAccountUID.ToString();
    }
}
