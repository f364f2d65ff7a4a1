/*
 * Each frame, keeps this object parked at a set distance and height in front of a target and
 * turned toward it. The static LookAt adds or reuses the component and sets its parameters.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform target = null;
	public float distance = 0f;
	public float height = 0f;
	public Vector3 offset = new Vector3();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!target)
			return;

		float baseY = target.position.y;
		// Example: a target at (0,0,0) facing +z, with distance 3 and height 2, puts this object
		// at (0,2,3). A negative distance places it behind the target.
		Vector3 pos = target.position + target.forward * distance;
		pos.y = baseY + height;
		transform.position = pos;
		transform.LookAt(target.position + offset);
	}

	public static void LookAt(GameObject obj, Transform target, float distance, float height, Vector3 lookOffset) {
		LookAtTarget look = obj.GetComponent<LookAtTarget>();
		if(look == null) {
			look = obj.AddComponent<LookAtTarget>();
		}
		
		look.target = target;
		look.distance = distance;
		look.height = height;
		look.offset = lookOffset;
	}
	
}
