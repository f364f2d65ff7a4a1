/*
 * Pulses the scale between minScale and maxScale with an absolute sine and spins around Z at
 * rotSpeed degrees per second, using unscaled time. It runs only while its parent Page has focus,
 * or always when there is no parent Page. The parent is looked up once, on the first Update.
 */
using UnityEngine;
using FastBuf;
using JClass;

public class ZoneArrow : MonoBehaviour {
	public float maxScale = 1.3f;
	public float minScale = 1f;
	public float rotSpeed = 180f;
	public float speed = 1;

	private Page parentPage;

	void OnEnable() {
		timer = 0;
	}

	private float timer;
	private bool first = true;
	void Update() {
		if (first) {
			parentPage = GetComponentInParent<Page>();
			first = false;
		}

		if (parentPage != null && PageMgr.focused != parentPage) {
			return;
		}

		timer += Time.unscaledDeltaTime;
		// With speed 1, |sin(πt)| repeats every second, e.g. t = 0.5 gives maxScale and t = 1
		// gives minScale.
		float scale = minScale + Mathf.Abs(Mathf.Sin(timer * Mathf.PI * speed)) * (maxScale - minScale);
		transform.localScale = Vector3.one * scale;
		transform.localEulerAngles = transform.localEulerAngles + Vector3.forward * rotSpeed * Time.unscaledDeltaTime;
	}
}
