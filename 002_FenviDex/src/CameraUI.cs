/*
 * Spins the object about its vertical axis at speed degrees per real-time second, ignoring time
 * scale, and wraps the yaw past 360.
 */
using UnityEngine;

/// <summary>
/// UI镜头
/// </summary>
public class CameraUI : MonoBehaviour
{
    public float speed = 1f;

    void Update()
    {
        Vector3 euler = this.transform.eulerAngles;
        euler.y += Time.unscaledDeltaTime * speed;
        if (euler.y > 360f)
        {
            euler.y -= 360f;
        }
        this.transform.localRotation = Quaternion.Euler(euler);
    }
}
