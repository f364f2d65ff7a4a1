using UnityEngine;

/// <summary>
/// Turns its object between two local euler rotations (a card flip). TurnToStartRotation snaps to
/// the start angle; TurnToTargetRotation / TurnToRotation turn over the given time in Update.
/// Disabling the component stops a turn where it is.
/// </summary>
public class TurnRoundAnim : MonoBehaviour
{
    public Vector3 startRotation = Vector3.zero;
    public Vector3 targetRotation = Vector3.zero;

    private bool turning = false;
    private Vector3 fromRotation;
    private Vector3 toRotation;
    private float duration;
    private float elapsed;
    private bool hideOnEnd;

    public void TurnToStartRotation()
    {
        turning = false;
        transform.localRotation = Quaternion.Euler(startRotation);
    }

    public void TurnToTargetRotation(float time, bool bHideOnEnd)
    {
        TurnToRotation(targetRotation, time, bHideOnEnd);
    }

    /// <summary>
    /// Turns from the current angle to rot in time seconds; with bHideOnEnd the object is
    /// deactivated when the turn ends.
    /// </summary>
    public void TurnToRotation(Vector3 rot, float time, bool bHideOnEnd)
    {
        enabled = true;
        fromRotation = transform.localRotation.eulerAngles;
        // Euler angles come back in 0..360: take the short way round for each axis.
        fromRotation = new Vector3(NearAngle(fromRotation.x, rot.x), NearAngle(fromRotation.y, rot.y), NearAngle(fromRotation.z, rot.z));
        toRotation = rot;
        duration = time;
        elapsed = 0f;
        hideOnEnd = bHideOnEnd;
        turning = true;
        if (duration <= 0f)
        {
            Finish();
        }
    }

    static float NearAngle(float from, float to)
    {
        while (from - to > 180f) from -= 360f;
        while (to - from > 180f) from += 360f;
        return from;
    }

    void Update()
    {
        if (!turning)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            Finish();
            return;
        }
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(fromRotation, toRotation, elapsed / duration));
    }

    void Finish()
    {
        turning = false;
        transform.localRotation = Quaternion.Euler(toRotation);
        if (hideOnEnd)
        {
            gameObject.SetActive(false);
        }
    }
}
