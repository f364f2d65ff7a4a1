using UnityEngine;

/// <summary>
/// Shakes a UI object in place (a hit on a portrait, an unlocking lock). Now starts a quake of
/// power units that dies down linearly over timeOutTo seconds (a short default when 0); a new call
/// during a quake restarts it from the original place. When it ends the object is back where it was.
/// </summary>
public class GUIQuake : MonoBehaviour
{
    const float DEFAULT_TIME = 0.3f;

    float power;
    float timeLength;
    float elapsed;
    bool quaking;
    Vector3 origin;

    public void Now(float power, float timeOutTo)
    {
        if (!quaking)
            origin = transform.localPosition;
        this.power = power;
        timeLength = timeOutTo > 0f ? timeOutTo : DEFAULT_TIME;
        elapsed = 0f;
        quaking = true;
        enabled = true;
    }

    void Update()
    {
        if (!quaking)
            return;
        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= timeLength)
        {
            transform.localPosition = origin;
            quaking = false;
            enabled = false;
            return;
        }
        float now = power * (1f - elapsed / timeLength);
        transform.localPosition = origin + new Vector3(Random.Range(-now, now), Random.Range(-now, now), 0f);
    }
}
