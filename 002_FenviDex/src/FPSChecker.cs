/*
 * Keeps a smoothed frames-per-second value in fps, using a moving average of unscaled frame time.
 */
using UnityEngine;

public class FPSChecker : MonoBehaviour
{
    [HideInInspector]
    public float fps;
    private float deltaTime = 0.0f;

    void Update()
    {
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.02f;

        fps = 1.0f / deltaTime;
    }
}
