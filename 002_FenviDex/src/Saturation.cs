using UnityEngine;

/// <summary>
/// Camera image effect that drains the colour from the screen for a while: on a hit the battle
/// flashes it for a quarter second, on a lost battle it stays (999 s). StartSaturation turns the
/// component on; it turns itself off when the time is over, or at once on Stop. blue tints the grey picture blue,
/// power (0..1) is how far the colour is drained. Time is unscaled, so slow motion does not
/// stretch it.
/// </summary>
public class Saturation : MonoBehaviour
{
    public bool blue;
    public float power;
    float timeEnd;

    public void StartSaturation(float timeLength, bool blue, float power = 1f)
    {
        this.blue = blue;
        this.power = Mathf.Clamp(power, 0f, 1f);
        timeEnd = Time.unscaledTime + timeLength;
        enabled = true;
    }

    /// <summary>Ends the effect at once (the revive page does so when the lost battle goes on).</summary>
    public void Stop()
    {
        timeEnd = Time.unscaledTime;
        enabled = false;
    }

    void Update()
    {
        if (Time.unscaledTime >= timeEnd)
            enabled = false;
    }
}
