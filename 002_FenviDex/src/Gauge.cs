using UnityEngine;

/// <summary>
/// Small bar standing on a unit in the guild war board (the move cooldown). SetOwner hangs it
/// under the unit at the given height; SetRate fills it, 0 empty to 1 full, by scaling its child
/// "Bar" along x (the gauge itself when it has no such child).
/// </summary>
public class Gauge : MonoBehaviour
{
    Transform bar;
    float fullScaleX = 1f;

    void Awake()
    {
        bar = transform.Find("Bar");
        if (bar == null)
            bar = transform;
        fullScaleX = bar.localScale.x;
    }

    public void SetOwner(UnitBase owner, float height)
    {
        transform.parent = owner.transform;
        transform.localPosition = new Vector3(0f, height, 0f);
    }

    public void SetRate(float rate)
    {
        Vector3 scale = bar.localScale;
        scale.x = fullScaleX * Mathf.Clamp(rate, 0f, 1f);
        bar.localScale = scale;
    }
}
