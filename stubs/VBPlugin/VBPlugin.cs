// Stand-in for the native analytics/store plugin (Google Analytics, IGA tracking, Google store
// set-up): nothing is sent anywhere; each call is only kept in Sent, newest last, so a run can
// show what the client would have reported.
using System.Collections.Generic;

public class VBPlugin
{
    public static readonly VBPlugin Obj = new VBPlugin();

    public readonly List<string> Sent = new List<string>();

    void Keep(string what)
    {
        lock (Sent)
            Sent.Add(what);
    }

    public void GoogleAnalyticsStart() { Keep("GoogleAnalyticsStart"); }
    public void GoogleAnalyticsSendView(string view) { Keep("GoogleAnalyticsSendView " + view); }
    public void GS_IAPInit() { Keep("GS_IAPInit"); }
    public void IgaSetUserID(string userId) { Keep("IgaSetUserID " + userId); }
    public void IgaFirstTimeExp(string step) { Keep("IgaFirstTimeExp " + step); }
    public void IgaActivity(string activity) { Keep("IgaActivity " + activity); }
    public void IgaDungeonTracking(int dungeonId) { Keep("IgaDungeonTracking " + dungeonId); }
}

/// <summary>
/// Stand-in for the plugin's Android half: there is no Android package installer here, so an
/// APK install is only kept in Requested (folder and file name).
/// </summary>
public class VBPluginAndroid
{
    public static readonly VBPluginAndroid Obj = new VBPluginAndroid();

    public readonly System.Collections.Generic.List<string> Requested = new System.Collections.Generic.List<string>();

    public void InstallAPK(string folder, string fileName)
    {
        lock (Requested)
            Requested.Add(System.IO.Path.Combine(folder, fileName));
    }
}
