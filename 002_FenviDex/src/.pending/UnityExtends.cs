using System;
using UnityEngine;

/// <summary>
/// Extension forms of helpers the pages call on transforms and dates.
/// </summary>
public static class UnityExtends
{
    /// <summary>Puts the transform at its parent's origin, unrotated, at scale 1.</summary>
    public static void InitTransform(this Transform tran)
    {
        UtilSys.JUtil.InitTransform(tran);
    }

    /// <summary>The transform as a RectTransform, or null when it is a plain Transform.</summary>
    public static RectTransform AsRect(this Transform tran)
    {
        return tran as RectTransform;
    }

    /// <summary>How long from now until time (negative when time has passed).</summary>
    public static TimeSpan TimespanSinceJan1st1970(this DateTime now, DateTime time)
    {
        return time - now;
    }
}
