using System;

/// <summary>
/// The server's clock as the client sees it: the login answer gives the server time, and from
/// then on the server time is the local clock plus the offset measured at that moment.
/// </summary>
public class TimeMgr
{
    private static TimeMgr Singleton = new TimeMgr();

    public static TimeMgr getInstance()
    {
        return Singleton;
    }

    // server time minus local time, measured when the server time came in
    private TimeSpan offset = TimeSpan.Zero;

    /// <summary>
    /// serverTime is the server's clock in DateTime.ToBinary form, the form every date of the
    /// protocol travels in (see JEventBuff.Get(ref DateTime)); 0 (no time sent) keeps the local
    /// clock.
    /// </summary>
    public void InitServerTime(long serverTime)
    {
        offset = serverTime > 0 ? DateTime.FromBinary(serverTime) - DateTime.Now : TimeSpan.Zero;
    }

    public DateTime ServerDateTime
    {
        get { return DateTime.Now + offset; }
    }
}
