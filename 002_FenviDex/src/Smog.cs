using UnityEngine;

/// <summary>
/// Fog of war of the labyrinth, put on the main camera: the "Smog" camera under it paints the
/// fog and the hero's reveal light cuts it open. Twinkle makes the fog flash bright for a moment
/// when a monster is met; intensity is the fog's brightness factor, 1 when calm.
/// </summary>
public class Smog : MonoBehaviour
{
    const float TWINKLE_TIME = 0.5f;
    const float TWINKLE_POWER = 2f;

    public float intensity = 1f;
    float twinkleLeft;

    public void Twinkle()
    {
        twinkleLeft = TWINKLE_TIME;
    }

    void Update()
    {
        if (twinkleLeft > 0f)
        {
            twinkleLeft = Mathf.Max(0f, twinkleLeft - Time.unscaledDeltaTime);
            // Bright at once, then fading back to calm over the twinkle time.
            intensity = Mathf.Lerp(1f, TWINKLE_POWER, twinkleLeft / TWINKLE_TIME);
        }
        else
        {
            intensity = 1f;
        }
    }
}
