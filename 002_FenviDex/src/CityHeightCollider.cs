/*
 * Snaps positions onto this object's mesh collider by casting a ray straight down onto that
 * collider alone. One overload returns the input unchanged and logs a warning on a miss. The other
 * reports the hit through its return value and leaves the output equal to the input.
 */
using UnityEngine;

public class CityHeightCollider : MonoBehaviour {
	
    private MeshCollider HeightAdjuster;

    private UnityEngine.Camera MainCamera; // the camera displaying the scene
    // Use this for initialization
    void Awake()
    {
        HeightAdjuster = this.gameObject.GetComponent<MeshCollider>();
    }

    void Start()
    {
        MainCamera = GameObject.FindObjectOfType<CityCamera>().gameObject.GetComponent<UnityEngine.Camera>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {  
    }

    public Vector3 AdjustPos(Vector3 pos_in)
    {
        Ray ray;
        ray = new Ray();
        // The ray starts 100 above the point and reaches 200, so it finds surfaces from 100 above
        // to 100 below the point; for an input y of 5, ground between y 105 and -95 is found.
        ray.origin = pos_in+new Vector3(0,100,0);
        ray.direction = -Vector3.up;
        RaycastHit hit;
        hit = new RaycastHit();

        if (HeightAdjuster.Raycast(ray, out hit , 200))
        {
            return hit.point;
        }

        GameDebug.LogWarning(string.Format("Position doesn't find height on city collider : {0}", pos_in.ToString() ));

        return pos_in;
    }
    public bool AdjustPos(Vector3 pos_in , out Vector3 pos_out)
    {
        pos_out = pos_in;

        Ray ray;
        ray = new Ray();
        ray.origin = pos_in + new Vector3(0, 100, 0);
        ray.direction = -Vector3.up;
        RaycastHit hit;
        hit = new RaycastHit();

        if (HeightAdjuster.Raycast(ray, out hit, 200))
        {
            pos_out = hit.point;
            return true;
        }

        return false;
    }
	
}
