using UnityEngine;

/// <summary>
/// Angle helpers of the battle view (turning a unit toward its target angle), in degrees.
/// </summary>
public static class MathHelper
{
    /// <summary>Shortest signed turn from current to target, -180..180.</summary>
    public static float DeltaAngle(float current, float target)
    {
        return Mathf.DeltaAngle(current, target);
    }

    /// <summary>Turns current toward target by at most maxDelta, the short way round.</summary>
    public static float MoveTowardsAngle(float current, float target, float maxDelta)
    {
        return Mathf.MoveTowardsAngle(current, target, maxDelta);
    }
}
