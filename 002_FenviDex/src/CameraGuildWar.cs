/*
 * Keeps a guild-war camera's ground position as two rates, one per axis, blended between posStart
 * and posEnd. The rates live in static fields, so they are shared by every instance and outlive
 * any one of them. Update does nothing until StartPos sets the base. After that it turns mouse
 * drags into per-axis speeds, lets them fling and decay after release, eases back into the field
 * range and moves the camera. Move and the delayed return to the player's unit animate the rates
 * through coroutines, and a new drag cancels them. Each frame also lets archers pick a tile by
 * raycast and eases the field of view in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using FastBuf;

public class CameraGuildWar : MonoBehaviour
{
	public Vector3 posEnd;
	public Vector3 posStart;
	bool inDrag;
	bool setBase;
	[HideInInspector]
	public float rateZoom = 1.0f;
	float maxRate = 1.0f;
	float maxFieldRate;
	float minFieldRate;
	float minRate;
	float spdRate_x;
	float spdRate_z;
	float spdRatePrev_x;
	float spdRatePrev_z;
	float spdRatePrevPrev_x;
	float spdRatePrevPrev_z;
	float xMouse;
	float zMouse;
	Vector3 posPrevSelTile = Vector3.zero;


	/// <summary>
	/// Only touches are checked. With no active touches it returns false, so a mouse press over UI
	/// is not filtered here.
	/// </summary>
	public static bool IsPointerOverGameObject()
	{
		for (int i = 0; i < Input.touches.Length; ++i)
		{
			if (EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
				return true;
		}
		return false;
	}

	public void Move(byte pos_x, byte pos_z)
	{
		float rate_x = 0;
		float rate_z = 0;

		// The rates come back through the ref parameters, and _move eases the static rates toward
		// them.
		_calc_rate(pos_x, pos_z, ref rate_x, ref rate_z);

		StartCoroutine(_move(rate_x, rate_z));
	}

	public void StartPos(byte pos_x, byte pos_z)
	{
		float rate_x = 0;
		float rate_z = 0;

		_calc_rate(pos_x, pos_z, ref rate_x, ref rate_z);

		// Sets the position at once with no easing, and setBase lets Update start moving the
		// camera.
		CameraGuildWar.rate_x = rate_x;
		CameraGuildWar.rate_z = rate_z;

		setBase = true;
	}
	
	IEnumerator _back_view_unit(float delay)
	{
		if (Info.GuildWarManager.ownUser == null)
			yield break;

		// Archers are skipped because for them the camera position itself picks tiles in
		// _update_check_select_tile.
		if (Info.GuildWarManager.ownUser.m_byJob == (byte)JDict.EJobType.eArcher)
			yield break;

		float rec = Time.timeSinceLevelLoad;

		// Waits in unscaled-independent level time and gives up if the player starts a new drag
		// during the wait.
		while (Time.timeSinceLevelLoad < rec + delay)
		{
			if (inDrag)
				yield break;

			yield return null;
		}

		byte pos_x = Info.GuildWarManager.ownUser.m_byPosX;
		// The unit's m_byPosY supplies the camera's z axis.
		byte pos_z = Info.GuildWarManager.ownUser.m_byPosY;

		this.Move(pos_x, pos_z);
	}
	
	void _calc_rate(byte pos_x, byte pos_z, ref float cur_rate_x, ref float cur_rate_z)
	{
		// The field extent on each axis turns a scaled tile coordinate into a rate between
		// posStart and posEnd.
		float pw = Mathf.Abs(posStart.x - posEnd.x);
		float ph = Mathf.Abs(posStart.z - posEnd.z);

		float i_x = pos_x * (1.0f + GuildWarWorld.MOVE_RATE);
		float i_z = pos_z * (1.0f + GuildWarWorld.MOVE_RATE);

		cur_rate_x = (i_x - 2.0f) / pw;
		cur_rate_z = (i_z) / ph;

	}

	IEnumerator _move(float cur_rate_x, float cur_rate_z)
	{
		// Pulls a target outside the field range back to the field bound before the fling speed is
		// added.
		if (cur_rate_x < minFieldRate)
			cur_rate_x = Mathf.Min(minFieldRate, cur_rate_x + (minFieldRate - cur_rate_x));
		else if (cur_rate_x > maxFieldRate)
			cur_rate_x = Mathf.Max(maxFieldRate, cur_rate_x + (maxFieldRate - cur_rate_x));
		if (cur_rate_z < minFieldRate)
			cur_rate_z = Mathf.Min(minFieldRate, cur_rate_z + (minFieldRate - cur_rate_z));
		else if (cur_rate_z > maxFieldRate)
			cur_rate_z = Mathf.Max(maxFieldRate, cur_rate_z + (maxFieldRate - cur_rate_z));

		// The current fling speed is added as an offset, and the result is held inside the hard
		// range [minRate, maxRate].
		cur_rate_x = Mathf.Clamp(cur_rate_x + spdRate_x, minRate, maxRate);
		cur_rate_z = Mathf.Clamp(cur_rate_z + spdRate_z, minRate, maxRate);

		float elapsed = 0;
		float s_x = rate_x;
		float s_z = rate_z;

		while (true)
		{
			if (inDrag)
				break;

            // Eases over one second of unscaled time with a quarter-sine curve. Example: at
            // elapsed 0.5, rate is sin(π/4) ≈ 0.71 of the way. The loop ends exactly when elapsed
            // is clamped to 1.
            elapsed = Mathf.Min(1.0f, elapsed + Time.unscaledDeltaTime);
			float rate = Mathf.Sin(elapsed * Mathf.PI * 0.5f);
			rate_x = Mathf.Lerp(s_x, cur_rate_x, rate);
			rate_z = Mathf.Lerp(s_z, cur_rate_z, rate);
			if(elapsed == 1.0f)
				break;
			yield return null;
		}
	}

	float rateScr_x = 1.0f;
	float rateScr_z = 1.0f;
	void _update_check_select_tile()
	{
		if (Info.GuildWarManager.ownUser == null)
			return;

		if(Info.GuildWarManager.ownUser.m_byJob != (byte)JDict.EJobType.eArcher)
			return;

		// The ray points 45° below the world forward axis and does not follow the camera's
		// rotation.
		Vector3 direction = Quaternion.Euler(45, 0.0f, 0.0f) * Vector3.forward;
		RaycastHit info;
		if (false == Physics.Raycast(transform.position, direction, out info, 100.0f))
			return;

		// Clicks only when the hit object's local position changes, so one tile is not clicked
		// again every frame. The position is stored before the component checks, so hits on
		// non-tiles also reset it.
		if (posPrevSelTile == info.transform.localPosition)
			return;

		posPrevSelTile = info.transform.localPosition;

		GuildWarTile wtile = info.transform.GetComponent<GuildWarTile>();
		if (wtile == null)
			return;

		if (wtile.map_tile == null)
			return;

		Info.GuildWarManager.Click(wtile.map_tile);
	}

	public static float fovFinal = 45.0f;
	public static float rate_x = -1.0f;
	public static float rate_z = -1.0f;
	void _update_zoom_out()
	{
		if (GetComponent<Camera>().fieldOfView == CameraGuildWar.fovFinal)
			return;

		float rateSpd = Mathf.Min(0.03f, Time.unscaledDeltaTime);

		// rateZoom drops by at most 0.03 per frame, so the zoom takes at least about 34 frames. At
		// rateZoom 1, sin = 1 and fov = fovFinal + 30 = 75. At 0 it settles on fovFinal and the
		// early return then skips the work.
		rateZoom = Mathf.Max(0.0f, rateZoom - rateSpd);
		float sin = 1.0f - Mathf.Cos(rateZoom * Mathf.PI * 0.5f);
		float fov = CameraGuildWar.fovFinal;
		if (sin > 0.0f)
			fov = CameraGuildWar.fovFinal + sin * 30.0f;
		GetComponent<Camera>().fieldOfView = fov;
	}

	void Awake()
	{
		float aspect = (float)Screen.width / (float)Screen.height;
		// Maps the aspect ratio to 0 at Info.RATIO0403 and 1 at Info.RATIO1609. At 0 the hard
		// range is [-0.1, 1.1] and the field is [0.0, 1.0]. At 1 it is [0.04, 0.98] and [0.14,
		// 0.88].
		float rateRatio = (aspect - Info.RATIO0403) / (Info.RATIO1609 - Info.RATIO0403);

		minRate = rateRatio * 0.04f + (1.0f - rateRatio) * (-0.1f); ;
		maxRate = rateRatio * 0.98f + (1.0f - rateRatio) * (1.1f); ;
		minFieldRate = minRate + 0.1f;
		maxFieldRate = maxRate - 0.1f;

		// Only rate_x is reset from its -1 default here. rate_z is pulled into range later by
		// Update's soft clamp.
		if (CameraGuildWar.rate_x < 0.0f)
			CameraGuildWar.rate_x = 0.0f ;
	}

	void Start()
	{
		// Both scales divide by the screen width. Example: at width 1000, a 10-pixel move over a
		// 1/60 s frame gives 10×0.035/(120/60)×1.2 = 0.21 rate per second on x.
		rateScr_x = 35.0f / Screen.width;
		rateScr_z = 50.0f / Screen.width;
	}
	
	void Update()
	{
		if (setBase == false)
			return;

		// Drags are accepted only while the root page is alone or a loading page exists.
		bool show = PageMgr.onlyRootPage || PageLoading.obj != null;

		if (inDrag)
		{
			if (Input.GetMouseButton(0) && show)
			{
				spdRatePrevPrev_x = spdRatePrev_x;
				spdRatePrev_x = spdRate_x;
				// Dragging left (x falling) or up (y rising) gives positive speed. The last two
				// speeds are kept for the release fling.
				spdRate_x = ((xMouse - Input.mousePosition.x) *rateScr_x) / (120.0f * Time.unscaledDeltaTime) * 1.2f;
				xMouse = Input.mousePosition.x;
				spdRatePrevPrev_z = spdRatePrev_z;
				spdRatePrev_z = spdRate_z;
				spdRate_z = ((Input.mousePosition.y - zMouse) * rateScr_z) / (130.0f * Time.unscaledDeltaTime) * 1.2f;
				zMouse = Input.mousePosition.y;
			}
			else
			{
				// On release, the fling speed is the average of the two frames before the last
				// one.
				spdRate_x = (spdRatePrevPrev_x + spdRatePrev_x)*0.5f;
				spdRate_z = (spdRatePrevPrev_z + spdRatePrev_z)*0.5f;
				inDrag = false;

				StartCoroutine(this._back_view_unit(2.5f));
			}
		}
		else if (Input.GetMouseButtonDown(0) && show == true && CameraGuildWar.IsPointerOverGameObject() == false)
		{
			inDrag = true;
			xMouse = Input.mousePosition.x;
			zMouse = Input.mousePosition.y;
		}

		if (inDrag == false)
		{
			// Outside a drag, any excess beyond the field bound shrinks by a fraction dt×20 per
			// frame. At 60 fps that is about a third.
			if (rate_x < minFieldRate)
				rate_x = Mathf.Min(minFieldRate, rate_x + (minFieldRate - rate_x) * Time.unscaledDeltaTime * 20.0f);
			else if (rate_x > maxFieldRate)
				rate_x = Mathf.Max(maxFieldRate, rate_x + (maxFieldRate - rate_x) * Time.unscaledDeltaTime * 20.0f);
			if (rate_z < minFieldRate)
				rate_z = Mathf.Min(minFieldRate, rate_z + (minFieldRate - rate_z) * Time.unscaledDeltaTime * 20.0f);
			else if (rate_z > maxFieldRate)
				rate_z = Mathf.Max(maxFieldRate, rate_z + (maxFieldRate - rate_z) * Time.unscaledDeltaTime * 20.0f);
			}

		rate_x = Mathf.Clamp(rate_x + spdRate_x * Time.unscaledDeltaTime, minRate, maxRate);
		// Hitting a hard bound stops that axis's speed. Otherwise speed decays by 1 − dt×8 per
		// frame, about 0.87 at 60 fps.
		if (rate_x == minRate || rate_x == maxRate)
			spdRate_x = 0.0f;
		float rateDec = Mathf.Max(0.0f, 1.0f - Time.unscaledDeltaTime * 8.0f);
		spdRate_x *= rateDec;
		rate_z = Mathf.Clamp(rate_z + spdRate_z * Time.unscaledDeltaTime, minRate, maxRate);
		if (rate_z == minRate || rate_z == maxRate)
			spdRate_z = 0.0f;
		spdRate_z *= rateDec;


		// A rate of 0 places the camera at posStart and 1 at posEnd. Values outside 0..1
		// extrapolate past them.
		float x = posStart.x * (1.0f - rate_x) + posEnd.x * rate_x ;
		float z = posStart.z * (1.0f - rate_z) + posEnd.z * rate_z ;

		transform.localPosition = new Vector3(x, transform.localPosition.y, z);

		_update_check_select_tile();
		_update_zoom_out();
	}
}
