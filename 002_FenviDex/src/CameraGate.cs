/*
 * Drives a camera that pans along a fixed path and zooms toward content points. The static rate (0
 * to 1 between the start and end pose) moves with mouse drags, keeps drifting after release, and
 * springs back from the edges. rateZoom rises toward 1 while isZoom is set and falls back to 0
 * otherwise. Its eased value turns the camera toward pointZoom, narrows the field of view and
 * fades the UI group. StartZoom begins a zoom, and can run a page command once the zoom passes
 * 0.7. UnlockShowing is a coroutine that uses the same zoom to play the unlock sequence.
 */
using UnityEngine;
using System.Collections;

public class CameraGate : MonoBehaviour {
	public Camera cameraHorizon;

	public Vector3 eularEnd;
	public Vector3 eularStart;
	public Vector3 posEnd;
	public Vector3 posStart;
	[HideInInspector]
	public ContentPoint pointZoom;

	public CanvasGroup group;
	public GameObject objUnlockShowBlock;

	[HideInInspector]
	public Light light_ex;
	[HideInInspector]
	public bool isZoom;
	[HideInInspector]
	public float rateZoom = 1f;
	string contentPageCmd = string.Empty;
	Page contentPage;
	bool isPageType;

	float aplha_unlock_show;
	float fieldOfView = 60f;
	bool inDrag;
	float maxRate = 1f;
	float minRate;
	float rateScr = 1f;
	float spdRate;
	float spdRatePrev;
	float spdRatePrevPrev;
	bool wait_unlock_show;
	float xMouse;

	public static string last_point = string.Empty;
	/// <summary>
	/// Shared pan position across instances; -1 means unset until Awake clamps it.
	/// </summary>
	public static float rate = -1f;

	public static void CalcMinMaxRate(float aspectScr, out float min, out float max) {
		// d is 0 at aspect Info.RATIO0403 and 1 at Info.RATIO1609, and extrapolates outside them;
		// d=0.5 gives min=-0.03 and max=1.04.
		float d = (aspectScr - Info.RATIO0403) / (Info.RATIO1609 - Info.RATIO0403);

		min = d * 0.04f + (1 - d) * -0.1f;
		max = d * 0.98f + (1 - d) * 1.1f;
	}

	public static bool IsPointerOverGameObject(){
		if(!UnityEngine.EventSystems.EventSystem.current){
			return false;
		}
		
		// Only active touches are checked, so with no touches the result is false.
		for(int i = 0; i < Input.touches.Length; i++){
			if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId)){
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 判断是否可以显示content point，条件是当前焦距变化已经结束
	/// true为可以显示，false为不能显示。
	/// </summary>
	/// <returns><c>true</c>, if content point enable was checked, <c>false</c> otherwise.</returns>
	public bool CheckContentPointEnable() {
		// True only once the zoom has settled: rateZoom is 0 while not zooming, or 1 while
		// zooming.
		if (!isZoom && rateZoom > 0) {
			return false;
		} else if (isZoom && rateZoom < 1) {
			return false;
		}
		return true;
	}

	public void StartZoom(ContentPoint pt, string clickCmd = "") {
		GameDebug.Log("CameraGate StartZoom");
		isZoom = true;
		pointZoom = pt;
		isPageType = !string.IsNullOrEmpty(clickCmd);
		contentPageCmd = clickCmd;
	}

	public IEnumerator UnlockShowing(string label_name, ContentPoint pt, Transform trLocker) {
		// Waits for exactly zero zoom, so the pan and zoom below start from the unzoomed pose.
		while (!PageGate.Ready || rateZoom != 0 || PageTalkBox.obj != null || !enabled) {
			yield return null;
		}

		Any3D.AddGUIQuake(trLocker.gameObject, 12, 1.47f);
		Any3D.AddGUIEffect(trLocker, "unlock", string.Empty, 1, false);

		// A nonzero value means another unlock show is running; that case only fades this locker
		// after a delay.
		if (aplha_unlock_show == 0) {
			aplha_unlock_show = 1;

			StartCoroutine(DisableButtons(2.5f));

			rate = Mathf.Clamp(pt.unlockShowRate, minRate, maxRate);
			yield return new WaitForFixedUpdate();

			last_point = label_name;
			StartZoom(pt);
			// Zooms only to 0.7. wait_unlock_show then freezes rateZoom during the fades, and
			// clearing isZoom lets it zoom back out afterwards.
			while (isZoom && rateZoom < 0.7f) {
				yield return null;
			}

			wait_unlock_show = true;
			isZoom = false;
			trLocker.parent.gameObject.AddComponent<UIColorAnim>().FadeOut(0.8f);
			yield return new WaitForSeconds(0.8f);

			trLocker.gameObject.AddComponent<UIColorAnim>().FadeOut(0.25f);

			PageMgr.AddSystemMessage(STR.Get("UI1102"), string.Empty, string.Empty, string.Empty);

			yield return new WaitForSeconds(1.2f);

			aplha_unlock_show = 0;
			wait_unlock_show = false;
		} else {
			yield return new WaitForSeconds(1.5f);

			trLocker.gameObject.AddComponent<UIColorAnim>().FadeOut(0.25f);
			yield return new WaitForSeconds(1);
		}
		pt.RefreshAfterUnlock();
	}

	public void UpdateCamera() {
		if (isPageType) {
			// Runs the command once, when the zoom passes 0.7. rateZoom stays frozen while the
			// page it opens is focused, and the camera zooms out once that page becomes null.
			if (!string.IsNullOrEmpty(contentPageCmd) && rateZoom > 0.7f) {
				PageMgr.obj.ExcuteCommand(contentPageCmd);
				contentPage = PageMgr.focused;
                BackgroundCapture.BlurFading(PageMgr.focused);
				contentPageCmd = string.Empty;
			} else if (string.IsNullOrEmpty(contentPageCmd) && contentPage == null) {
				isZoom = false;
			}
		}

		bool can_drag = (PageMgr.onlyRootPage || PageLoading.obj != null) && aplha_unlock_show == 0;

		if (inDrag) {
			if (Input.GetMouseButton(0) && can_drag) {
				spdRatePrevPrev = spdRatePrev;
				spdRatePrev = spdRate;
				// The per-frame pixel delta is scaled to 60 fps units and by rateScr. For example,
				// a 10 px move at width 800 and dt=1/60 gives spdRate 1.
				spdRate = (xMouse - Input.mousePosition.x) * rateScr / (60f * Time.unscaledDeltaTime);
				xMouse = Input.mousePosition.x;
			} else {
				// The release speed averages the two previous samples and skips the last one.
				spdRate = (spdRatePrevPrev + spdRatePrev) / 2f;
				inDrag = false;
			}
		} else {
			// aplha_unlock_show 为0时，才可拖动
			if (can_drag && Input.GetMouseButtonDown(0) && Input.mousePosition.y < Screen.height * 0.8f && !IsPointerOverGameObject() && PageTalkBox.obj == null) {
				inDrag = true;
				xMouse = Input.mousePosition.x;
			}
		}

		if (!inDrag) {
			if (rate < minRate + 0.1f) {
				// Within 0.1 of a limit and not dragging, rate eases toward the inner margin at
				// gain 20·dt, and Min/Max stop it from overshooting.
				rate = Mathf.Min(minRate + 0.1f, rate + (minRate + 0.1f - rate) * Time.unscaledDeltaTime * 20);
			} else if (rate > maxRate - 0.1f) {
				rate = Mathf.Max(maxRate - 0.1f, rate + (maxRate - 0.1f - rate) * Time.unscaledDeltaTime * 20);
			}
		}
		rate = Mathf.Clamp(rate + spdRate * Time.unscaledDeltaTime, minRate, maxRate);
		if (rate == minRate || rate == maxRate) {
			spdRate = 0;
		}
		// Inertia decays by 0.9 per 1/60 s; the 0.01 floor keeps it decaying even when dt is 0.
		spdRate *= Mathf.Pow(0.9f, Mathf.Max(0.01f, Time.unscaledDeltaTime) * 60);

		transform.localPosition = Vector3.Lerp(posStart, posEnd, rate);

		float _fieldOfView = fieldOfView;
		Quaternion _quat = Quaternion.Euler(Vector3.Lerp(eularStart, eularEnd, rate));

		// Each frame adds or removes at most 0.03, so a full zoom takes at least about 34 frames.
		float _duration = Mathf.Min(0.03f, Time.unscaledDeltaTime);
		if (contentPage == null && !wait_unlock_show) {
			if (isZoom) {
				rateZoom = Mathf.Min(1, rateZoom + _duration);
			} else {
				rateZoom = Mathf.Max(0, rateZoom - _duration);
			}
		}

		// Ease-in curve: a is 0 at rateZoom 0 and 1 at rateZoom 1, where the field of view shrinks
		// to a quarter.
		float a = (1f - Mathf.Cos(rateZoom * Mathf.PI * 0.5f));
		if (a > 0) {
			if (pointZoom) {
				Vector3 _pos = pointZoom.LookTarget();
				transform.LookAt(_pos);
				_quat = Quaternion.Lerp(_quat, transform.localRotation, a);
			}

			_fieldOfView = fieldOfView - a * (fieldOfView * 0.75f);
		}

		// While aplha_unlock_show is 1, the group stays fully visible even when zoomed.
		float _alpha = Mathf.Max(1 - rateZoom, aplha_unlock_show);

		if (group && group.alpha != _alpha) {
			group.alpha = _alpha;
		}

		if (Application.isPlaying) {
			GetComponent<Camera>().fieldOfView = _fieldOfView;
			cameraHorizon.fieldOfView = _fieldOfView;
		}
		transform.localRotation = _quat;
	}

	void Awake() {
		fieldOfView = Camera.main.fieldOfView;
		cameraHorizon.fieldOfView = fieldOfView;

		CalcMinMaxRate(Camera.main.aspect, out minRate, out maxRate);

		if (objUnlockShowBlock != null) {
			objUnlockShowBlock.SetActive(false);
		}

		// Starts fully zoomed, so the camera zooms out from the point when the scene opens.
		rateZoom = 1;
		if (rate < 0) {
			// An unset rate of -1 becomes minRate+0.1; a kept value from earlier is left as is.
			rate = Mathf.Clamp(rate, minRate + 0.1f, maxRate - 0.1f);
		}
	}

	IEnumerator DisableButtons(float max_duration) {
		objUnlockShowBlock.SetActive(true);
		float max_timeTo = Time.unscaledTime + max_duration;
		while (Time.unscaledTime < max_timeTo) {
			// The block ends early once the unlock show resets its flag.
			if (aplha_unlock_show != 1) {
				break;
			}
			yield return null;
		}
		objUnlockShowBlock.SetActive(false);
		yield return null;
	}

	// Use this for initialization
	void Start() {
		light_ex = transform.FindChild("LightEx").GetComponent<Light>();

		// Drag sensitivity is scaled by screen width.
		rateScr = 80f / Screen.width;
	}

	// Update is called once per frame
	void Update() {
		if (!Application.isPlaying) {
			return;
		}

		UpdateCamera();
	}
}
