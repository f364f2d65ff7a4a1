using UnityEngine;

public class CityCamera : MonoBehaviour
{
    public Color RimColor;

    // Use this for initialization
    void Start()
    {

    }

    public void MoveDelta(Vector3 delta)
    {
        // The camera shifts by delta in world space with no limits.
        this.gameObject.transform.position += new Vector3(delta.x , delta.y , delta.z);
    }

    // Update is called once per frame
    void Update()
    {


    }
}
