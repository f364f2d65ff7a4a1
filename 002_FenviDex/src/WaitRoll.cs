/*
 * Spinner that steps 30 degrees clockwise every timeGap seconds, using unscaled time so it keeps
 * turning when the time scale is zero. The angle wraps within 0 to 330.
 */
using UnityEngine;
using FastBuf;

public class WaitRoll : MonoBehaviour {
	public float timeGap = 0.05f;	// 每格隔时间
	int angle = 0;	// 单位为度
	float timeToChange = 0;

	void Update() {
		timeToChange += Time.unscaledDeltaTime;
		if (timeToChange >= timeGap) {
			angle -= 30;
			if (angle < 0)
				angle += 360;
			
			transform.eulerAngles = new Vector3(0, 0, angle);
			// The leftover time is carried into the next step rather than reset to zero.
			timeToChange -= timeGap;
		}		
	}

}
