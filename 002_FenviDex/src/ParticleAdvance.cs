using UnityEngine;

/// <summary>
/// Keeps the particle systems under this object running on real time while the game's time scale
/// is slowed or stopped (effects that ignore time scale): each frame they are stepped by the part
/// of the unscaled frame time that the scaled time left out.
/// </summary>
public class ParticleAdvance : MonoBehaviour
{
    ParticleSystem[] systems;

    void Start()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        float lag = Time.unscaledDeltaTime - Time.deltaTime;
        if (lag <= 0f || systems == null)
            return;
        foreach (ParticleSystem ps in systems)
        {
            if (ps != null && ps.isPlaying)
                ps.Simulate(lag, false, false);
        }
    }
}
