using UnityEngine;

/// <summary>
/// Deactivates rather than destroys its object after LifeTime seconds of unscaled time, so pooled
/// effects can be restarted.
/// </summary>
public class GameObjectDestroy : MonoBehaviour {
	public float LifeTime = 1.0f;
	private float beginTime;
	// Use this for initialization
	void Start () {
		beginTime = Time.unscaledTime;
	}
	
	// Update is called once per frame
	void Update () {
		var now = Time.unscaledTime;
		if(now - beginTime > LifeTime){
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets the timer and reactivates the object for reuse.
	/// </summary>
	public void Restart()
	{
		beginTime = Time.unscaledTime;
		gameObject.SetActive(true);
	}
}
