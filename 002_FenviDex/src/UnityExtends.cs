using System;

/// <summary>
/// Extension form of a date helper the platform code calls (the transform helpers are in
/// TransformExt).
/// </summary>
public static class UnityExtends
{
    /// <summary>How long from now until time (negative when time has passed).</summary>
    public static TimeSpan TimespanSinceJan1st1970(this DateTime now, DateTime time)
    {
        return time - now;
    }
}
