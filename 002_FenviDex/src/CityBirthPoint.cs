using UnityEngine;

public class CityBirthPoint : MonoBehaviour
{
    [SerializeField]
    public bool CameraCenter;
    // Use this for initialization
    void Awake()
    {
        // A PageGate must exist in the scene when this wakes.
        PageGate pagegate = GameObject.FindObjectOfType<PageGate>();
        pagegate.RegBirthPoint(this,CameraCenter);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
