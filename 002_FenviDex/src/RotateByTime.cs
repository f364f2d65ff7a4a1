/*
 * Spins its GameObject about the world Y axis by Speed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class RotateByTime : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Angle by Second")]
    public float Speed = 10f;

    private void Start()
    {
    }

    private void Update()
    {
        gameObject.transform.eulerAngles += new Vector3(0, Time.deltaTime * Speed, 0);
    }
}
