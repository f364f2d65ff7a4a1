/*
 * Each Escape press switches the SpaceDistortion component and the Distortion child object on or
 * off together.
 */
using UnityEngine;

public class ToggleDistortion : MonoBehaviour
{
	bool distortion = true;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			distortion = !distortion;

			GetComponent<SpaceDistortion>().enabled = distortion;
			transform.FindChild("Distortion").gameObject.SetActive(distortion);
		}
	}
}
