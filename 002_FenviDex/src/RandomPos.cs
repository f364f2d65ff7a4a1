/*
 * Teleports the object to random points within range of its start on every axis, pausing
 * updateTime plus up to maxRandomTime seconds between moves.
 */
using UnityEngine;
using System.Collections;

public class RandomPos : MonoBehaviour 
{
	Vector3 startPosition;
	public float maxRandomTime = 1.5f;
	public float range = 2;
	public float updateTime = 1;
	
	Transform thisTransform;
	
	private void OnEnable ( )
	{
		StartCoroutine(update());
	}
	
	
	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;
		startPosition = transform.position;
		// OnEnable, which runs before Start, already began a loop; this stops it so only one loop
		// runs.
		StopAllCoroutines();
		StartCoroutine(update());
	}
	
	IEnumerator update ( )
	{
		yield return new WaitForSeconds(updateTime + Random.Range(0, maxRandomTime));
		
		thisTransform.position = 	startPosition + Vector3.left 		* Random.Range (-range,range) +
									Vector3.up 			* Random.Range (-range,range) +
									Vector3.back 		* Random.Range (-range,range);
				
		StartCoroutine(update());
	}
}
