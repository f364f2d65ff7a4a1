/// <summary>
/// Tagged log lines over GameDebug: FATAL and ERR go out as errors, the rest as plain lines.
/// </summary>
public static class JLog
{
    public static void LOG(string msg)
    {
        GameDebug.Log(msg);
    }

    public static void WHITE(string msg)
    {
        GameDebug.Log("<color=#ffffff>" + msg + "</color>");
    }

    public static void P2P(string msg)
    {
        GameDebug.Log("[P2P] " + msg);
    }

    public static void ERR(string msg)
    {
        GameDebug.LogError(msg);
    }

    public static void FATAL(string msg)
    {
        GameDebug.LogError("[FATAL] " + msg);
    }
}
