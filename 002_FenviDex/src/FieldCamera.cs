/*
 * Positions a Unity camera each frame by blending a follow view of target with a scripted shot
 * chosen by mode. Update turns the time since timeToMode into a fade rate using the fade-in, hold
 * and fade-out lengths set by StartSpecial. At rate 0 only the follow pose is used; otherwise the
 * mode's _calc_ method fills ex_pos_cam, ex_pos_tar and ex_dir_up, and the two poses are eased
 * together. The follow pose comes from _calc_basic, or from _calc_basic_raid when the grid is for
 * raid, and a decaying shake from StartQuake is added on top. Awake derives view-angle values, and
 * Start looks up the grid that Update reads.
 */
using UnityEngine;
using Proto;

public class FieldCamera : MonoBehaviour
{
	/* noraml basic variables */
	public float basic_target_height = 1.0f;	// to look toward regardless target position scale(y)
	public float basic_look_yaw = 40.0f;		// angle between floor to cameara-target direction.
	public float basic_look_dist = 11.5f;		// distance to target
	public float basic_look_dist_max = 11.5f;	// max distance to target
	/// <summary>
	/// Awake multiplies this by the screen aspect ratio once, so the sideways limit grows on wide
	/// screens.
	/// </summary>
	public float basic_max_h_tar_sec = 1.8f;	// must be smaller than clipping.x
	public float basic_max_v_tar_sec = 1.5f;	// must be smaller than clipping.y
	/// <summary>
	/// _basic_clamp uses x and z as left and right margins from the world edges, and y as the least
	/// z where the lower edge of the view may meet the ground.
	/// </summary>
	public Vector4 clipping = new Vector4(0.0f, 1.8f, 0.0f, 0.0f);	// x-left(0), y-up(1.8),  z-right(0), w-bottom(0)

	/* charge variables */
	public float ch_dist = -3.0f;				// the charger's offset distance which is ~ point of emperor
	public float ch_dist_tar = -2.0f;			// the target's offset distance which is ~ point of officer
	public float ch_angle_up = 30.0f;			// the front's angle of up toward the ground
	/// <summary>
	/// The y angle is multiplied by positive, which _calc_charge sets to -1 or 1 at the start of
	/// each shot, so the framing mirrors with the facing side.
	/// </summary>
	public Vector2 ch_euler = new Vector2(45.0f, -35.0f);	// the charger relation angle between officer and emperor
	public Vector2 ch_euler_tar = new Vector2(10.0f, 40.0f);	// the target relation angle between officer and emperor

	/* exclusive variables */
	public float ex_dist = -4.5f;				// the charger's offset distance which is ~ point of emperor
	public float ex_dist_tar = -2.0f;			// the target's offset distance which is ~ point of officer
	public float ex_angle_up = 10.0f;			// the front's angle of up toward the ground
	public Vector2 ex_euler = new Vector2(35.0f, -40.0f);	// the charger relation angle between officer and emperor
	public Vector2 ex_euler_tar = new Vector2(10.0f, 10.0f);	// the target relation angle between officer and emperor

	/* finalize variables */
	public float fn_dist = 6.0f;				// the charger's offset distance which is ~ point of emperor
	public Vector2 fn_dir_up = new Vector2(0.0f, 1.0f);	// the front's angle of up
	public float fn_upper = 1.0f;				// offset "y" from point of two points
	/// <summary>
	/// Tilts the backward offset about the x axis before the orbit rotation is applied.
	/// </summary>
	public float fn_pos_angle = 30.0f;			// angle to r to slanted camera could see targets.

	/* introduce variables */
	[HideInInspector]
	public Vector3 intro_euler_s = Vector3.zero;// up direction start angle
	[HideInInspector]
	public Vector3 intro_euler_e = Vector3.zero;// up direction end angle
	[HideInInspector]
	public Vector3 intro_look_s = Vector3.zero;	// start look position
	[HideInInspector]
	public Vector3 intro_look_e = Vector3.zero;	// end look position
	[HideInInspector]
	public Vector2 intro_dist = new Vector2(4.0f, 4.0f);
	[HideInInspector]
	public float intro_rate;					// 0: start position 1: end position

	/* scroll mode */
	[HideInInspector]
	public Vector3 sc_pos = Vector3.zero;		// scrolled position offset

	/* common variables */
	public Transform target;					// only move
	[HideInInspector]
	public float start_extra = 1.0f;
	[HideInInspector]
	public float end_extra = 1.0f;
	[HideInInspector]
	public Mode mode;
	[HideInInspector]
	public Transform ex_target;					// only exclusive variable
	[HideInInspector]
	public float angRaid;						// angle of rotation around target
	[HideInInspector]
	public UnitBattle targetUnit;
	[HideInInspector]
	public bool win = true;						// only finalize variable
	[HideInInspector]
	public bool enableUnitBrain = true;
	[HideInInspector]
	public bool isRaidFade;
	[HideInInspector]
	public Vector3 posStatic = Vector3.zero;	// static mode: point to look

	private Vector3 raid_prev_pos_cam = Vector3.zero;
	private float scr_ratio = 1.0f;
	/// <summary>
	/// While true, the next _calc_charge call picks the mirror side and stores it in positive as -1
	/// or 1.
	/// </summary>
	private bool unknown_positive = true;
	private float positive = 1.0f;
	/// <summary>
	/// These offsets are in the target's local space and are turned by its rotation in
	/// _calc_bloking.
	/// </summary>
	private Vector3 pos_cam_bloking = new Vector3(2, 1.5f, -2.5f);
	private Vector3 pos_tar_bloking = new Vector3(0.5f, 1, 0);
	private Vector3 up_bloking = new Vector3(0.15f, 1, 0);
	private Vector3 up_bloking_ex = new Vector3(0.45f, 1, 0);
	private float timeFadeInLength;				// to start on
	private float timeFadeOut;					// to start off
	private float timeFadeOutLength;			// time to fade out. among of time disappear
	/// <summary>
	/// Start of the shot; Update measures elapsed time from here, and it can lie ahead of now by
	/// the start delay.
	/// </summary>
	private float timeToMode;					// mode where time to apply
	private float timeMaintain;					// time length by not moving
	private float timeTotal;

	/// <summary>
	/// Half view angles in radians, set in Awake.
	/// </summary>
	private float fov_h = 1.0f;
	private float fov_v = 1.0f;
	private float basic_look_yaw_rad;
	/// <summary>
	/// Unit vector from the target toward the camera at basic_look_yaw above the ground; at 40
	/// degrees it is about (0, 0.643, -0.766).
	/// </summary>
	private Vector3 basic_scroll;
	private FieldGrid grid;

	// for quake effect
	private float densityQuake;
	private float angleQuake;
	private float rateQuake;
	private Vector2 prevQuake = Vector2.zero;

	// variables to calc values per frame
	private Vector3 ex_pos_cam;
	private Vector3 ex_pos_tar;
	private Vector3 ex_dir_up;

	private Vector3 basic_pos_cam;				// point to camera
	private Vector3 basic_pos_tar;				// point to target

	/// <summary>
	/// Smoothed offset toward the second look point; _calc_basic moves it toward its goal each
	/// frame by the fraction basic_spd_tar_sec.
	/// </summary>
	private Vector3 basic_pos_tar_sec = Vector3.zero;	// target second view's offset each frame.
	private Vector3 basic_pos_tar_sec_extern;	// point to target second internal
	private float basic_spd_tar_sec;
	private bool valideBasicPosTarSec;

	/// <summary>
	/// Raid distances between 5 and 12 map onto the min and max offsets below.
	/// </summary>
	private float raid_min_dist = 5.0f;
	private float raid_dist = 12.0f;
	private float raid_max_dist = 12.0f;
	private Vector3 raid_min_look = new Vector3(0.0f, 1.5f, 0.0f);
	private Vector3 raid_max_look = new Vector3(0.9f, 1.0f, 0.0f);
	private Vector3 raid_min_pos = new Vector3(0.0f, 5.5f, -9.0f);
	private Vector3 raid_max_pos = new Vector3(2.2f, 1.6f, -3.5f);

	/// <summary>
	/// When set, _calc_basic blends from posReplacedPos to the target's position over one second of
	/// unscaled time.
	/// </summary>
	private float timeToReplaceTar;
	private Vector3 posReplacedPos = Vector3.zero;

	/// <summary>
	/// With fade and an existing target, the old position is stored so the follow view slides over
	/// one second instead of jumping. Sets enabled because Awake disables the component when no
	/// target is set.
	/// </summary>
	public void SetTarget(Transform tar, bool fade = false) {
		if (fade && target) {
			timeToReplaceTar = Time.unscaledTime;
			posReplacedPos = target.localPosition;
		}
		target = tar;
		targetUnit = target.GetComponent<UnitBattle>();
		enabled = true;
	}
	/// <summary>
	/// Only acts for the current target; it starts the same one-second slide from the position the
	/// target has at the time of the call.
	/// </summary>
	public void TeleportTarget(Transform tar) {
		if (tar != target)
			return;
		timeToReplaceTar = Time.unscaledTime;
		posReplacedPos = target.localPosition;
	}

	public void StartSpecial(Mode modeTo, Transform tar, float timeDelayTo, float timeFadeTo, float timeMaintainTo) {
		// Uses the same length for fade-in and fade-out.
		StartSpecial(modeTo, tar, timeDelayTo, timeFadeTo, timeFadeTo, timeMaintainTo);
	}
	/// <summary>
	/// Sets up the shot timeline measured from timeToMode. For example, delay 0.5, fade-in 1,
	/// fade-out 1 and maintain 2 give timeFadeOut 3 and timeTotal 4, so the shot ramps in from 0.5
	/// s, holds from 1.5 s, fades from 3.5 s and ends 4.5 s after the call. mode is set first so
	/// _get_time picks the right clock.
	/// </summary>
	public void StartSpecial(Mode modeTo, Transform tar, float timeDelayTo, float timeFadeInTo, float timeFadeOutTo, float timeMaintainTo) {
		mode = modeTo;
		ex_target = tar;
		timeToMode = _get_time() + timeDelayTo;
		timeFadeInLength = timeFadeInTo;
		timeFadeOutLength = timeFadeOutTo;
		timeMaintain = timeMaintainTo;
		timeFadeOut = timeFadeInLength + timeMaintain;
		timeTotal = timeFadeOut + timeFadeOutLength;
		// Lets a Charge shot choose its mirror side again.
		unknown_positive = true;
		start_extra = 1.0f;
		end_extra = 1.0f;
		// Unit HP display stays hidden until Update ends the mode.
		if (PagePlayDungeon.obj)
			PagePlayDungeon.obj.UnitHpActive(false);
		posStatic = target.localPosition;
		// These modes stop every listed unit's movement and button state for the shot.
		if (mode == Mode.Exclusive || mode == Mode.Finalize || mode == Mode.Introduce) {
			enableUnitBrain = false;
			foreach (UnitBattle unit in World.listUnit) {
				if (!unit)
					continue;
				unit.mustMoving = false;
				unit.btnState = UnitBattle.ButtonState.None;
			}
		}
		// Blocking and Exclusive compute their pose at progress 0 here only to place the flare,
		// and Finalize places it midway between the two units.
		if (Info.QualityOfShadow > 1) {
			if (mode == Mode.Blocking) {
				_calc_bloking(0.0f);
				Vector3 dir = target.TransformDirection(Vector3.forward);
				Vector3 posFlare = ex_pos_cam + dir.normalized * -1;
				if (FieldFlare.obj != null)
					FieldFlare.obj.Generate(posFlare);
			} else if (mode == Mode.Exclusive) {
				_calc_exclusive(0.0f);
				Vector3 dir = ex_target.localPosition - target.transform.localPosition;
				Vector3 posFlare = ex_pos_cam + dir.normalized * 2;
				if (FieldFlare.obj != null)
					FieldFlare.obj.Generate(posFlare);
			} else if (mode == Mode.Finalize) {
				Vector3 posFlare = (target.transform.localPosition + ex_target.localPosition) * 0.5f;
				if (FieldFlare.obj != null)
					FieldFlare.obj.Generate(posFlare);
			}
		}
	}

	/* remained time opened to use outer */
	public void FadeOut(Mode modeTo, float timeLength) {
		// Only acts on the named mode before its fade-out has begun. Moving timeFadeOut to the
		// current elapsed time and zeroing fade-in makes Update start the fade-out now over
		// timeLength; timeTotal is left as it was, so the progress passed to the _calc_ methods
		// still divides by the old total.
		if (mode != modeTo)
			return;
		float rate = _get_time() - timeToMode;
		if (rate >= timeFadeOut)
			return;	// don't need

		timeFadeInLength = 0.0f;
		timeFadeOut = rate;
		timeFadeOutLength = timeLength;
	}

	public void StartQuake(float density) {
		// A shake only starts when the intensity option equals 1; it begins in a random direction.
		if (Info.optionInfo.Get(JOptionInfo.EOptionType.IntensityBattleScreen) != 1)
			return;
		rateQuake = 0;
		angleQuake = Random.Range(0, 360.0f);
		densityQuake = density;
		prevQuake = Vector2.zero;
	}

	/* basic target second view point setting */
	public void SetBasicTargetSec(Vector3 pos) {
		// give moving level. defaulty 0.0f
		bool isMove = !valideBasicPosTarSec;
		valideBasicPosTarSec = true;
		if ((basic_pos_tar_sec_extern - pos).sqrMagnitude > 0.2f)
			isMove = true;
		basic_pos_tar_sec_extern = pos;
		if (isMove)
			basic_spd_tar_sec = 0.0f;
	}
	public void NoneBasicTargetSec() {
		// Resetting the speed makes _calc_basic ease the offset back to zero from slow.
		if (!valideBasicPosTarSec)
			return;
		valideBasicPosTarSec = false;
		basic_spd_tar_sec = 0.0f;
	}

	private float zoomMax = 1.0f;
	private const float time_fade_zoom = 0.15f;
	private float timeToZoom;
	private float timeLengthToZoom;

	public void StartZoom(float zoom, float maintain) {
		// Requests shorter than 0.4 s are ignored; zoom scales basic_look_dist at full zoom.
		if (maintain < 0.4f)
			return;
		timeToZoom = Time.unscaledTime;
		timeLengthToZoom = maintain;
		zoomMax = zoom;
	}

	public void EndZoom() {
		// Moves timeToZoom back so the zoom enters its fade-out at the same rate it has now.
		// During fade-in with length 1 and elapse 0.1, timeToZoom moves back by 0.8, so elapse
		// becomes 0.9 and the rate stays 0.1 / 0.15 = 0.667. During the hold it jumps to the
		// fade-out's start, and during the fade-out nothing changes.
		if (timeLengthToZoom == 0.0f)
			return;
		float elapse = Time.unscaledTime - timeToZoom;
		if (elapse < time_fade_zoom) {
			timeToZoom -= timeLengthToZoom - elapse * 2.0f;
		} else if (elapse < timeLengthToZoom - time_fade_zoom) {
			timeToZoom -= timeLengthToZoom - time_fade_zoom - elapse;
		}
	}

	/// <summary>
	/// Ramps 0 to 1 over 0.15 s, holds, then ramps back down. Length 1 and elapse 0.9 give (1 -
	/// 0.9) / 0.15 = 0.667. Once past the end it zeroes timeLengthToZoom, which marks no zoom.
	/// </summary>
	private float _calc_rate_zoom() {
		if (timeLengthToZoom == 0.0f)
			return 0.0f;
		float elapse = Time.unscaledTime - timeToZoom;
		if (elapse < time_fade_zoom) {
			return elapse / time_fade_zoom;
		} else if (elapse < timeLengthToZoom - time_fade_zoom) {
			return 1.0f;
		} else if (elapse < timeLengthToZoom) {
			return (timeLengthToZoom - elapse) / time_fade_zoom;
		}
		timeLengthToZoom = 0.0f;
		return 0.0f;
	}

	private float _calc_rate_zoom_scroll() {
		// Gives 1 with no zoom and zoomMax at full zoom; zoomMax 0.5 at rate 0.5 gives 0.75. It
		// scales the second-look offset.
		float rate = _calc_rate_zoom();
		rate = 1.0f - rate * (1.0f - zoomMax);
		return rate;
	}

	public void Update() {
		if (grid.for_raid) {
		}
		float rate = 0.0f;
		// Negative while a start delay is still running, which keeps rate at 0.
		float elapse = _get_time() - timeToMode;
		if (mode != Mode.None) {
			if (elapse >= 0) {
				if (elapse < timeFadeInLength) {
					rate = elapse / timeFadeInLength;
				} else if (elapse < timeFadeOut) {
					rate = 1.0f;
				} else if (elapse < timeFadeOut + timeFadeOutLength) {
					// Units get their control back as soon as the fade-out begins.
					enableUnitBrain = true;
					rate = 1.0f - (elapse - timeFadeOut) / timeFadeOutLength;
				} else {
					// Shot finished: Finalize stops the music, Exclusive raises the end-cinematic
					// talk box keyed by the dungeon id and the hero's zone, and the follow view
					// takes over.
					rate = 0.0f;
					if (mode == Mode.Finalize) {
						ContainerSys.MusicContainer.single.stopFading = true;
						ContainerSys.MusicContainer.single.Stop();
					} else if (mode == Mode.Exclusive) {
						if (World.single) {
							PageMgr.CheckAutoStartTalkBox(EAutoStartType.eEndCinematic,
							                              Info.curSelectedDunID + "," + World.mainHero.zone,
							                              false,
							                              null);
						}
					}
					if (PagePlayDungeon.obj)
						PagePlayDungeon.obj.UnitHpActive(true);
					enableUnitBrain = true;
					mode = Mode.None;
				}
			}
		}
		// The follow pose is skipped only during a full hold, except in Scrolled, whose
		// _calc_scrolled reads basic_pos_tar.
		if (rate != 1.0f || mode == Mode.Scrolled) {
			if (grid.for_raid) {
				_calc_basic_raid();
			} else {
				_calc_basic();
			}
		}
		Vector3 quake = _calc_pos_quake();
		// At rate 0 only the follow pose is used; team raid worlds lift it by 2 units.
		if (rate == 0.0f) {
			Vector3 posBasic = basic_pos_cam + quake;
			if (World.single != null && World.single.eWorldType == World.Type.TeamRaid) {
				posBasic = new Vector3(posBasic.x, posBasic.y + 2.0f, posBasic.z);
			}
			transform.localPosition = posBasic;
			transform.LookAt(basic_pos_tar + basic_pos_tar_sec * _calc_rate_zoom_scroll() + quake, Vector3.up);
			return;
		}
	
		// The timed shots get progress as elapsed time over timeTotal, which runs from 0 to 1 over
		// the whole shot.
		switch (mode) {
		case Mode.Exclusive:		_calc_exclusive(elapse / timeTotal); break;
		case Mode.Blocking:			_calc_bloking(elapse / timeTotal); break;
		case Mode.Scrolled:			_calc_scrolled(); break;
		case Mode.Static:			_calc_static(); break;
		case Mode.Charge:			_calc_charge(); break;
		case Mode.Introduce:		_calc_introduce(); break;
		case Mode.Finalize:			_calc_finalize(elapse / timeTotal); break;
		}

		// Cosine easing: 0.25 becomes about 0.146 and 0.5 stays 0.5, so the blend starts and ends
		// smoothly.
		rate = 0.5f - Mathf.Cos(rate * Mathf.PI) * 0.5f;
		float rateNone = 1.0f - rate;
		Vector3 pos = basic_pos_cam * rateNone + ex_pos_cam * rate;
		pos += quake;
		transform.localPosition = pos;
		// Blends view directions rather than target points, then looks at a point one unit along
		// the result.
		Vector3 dirUp = ex_pos_tar - pos;
		Vector3 dirBasic = basic_pos_tar + basic_pos_tar_sec - pos;
		Vector3 dir = Vector3.Slerp(dirBasic.normalized, dirUp.normalized, rate);
		pos += dir;
		Vector3 tup = Vector3.Slerp(Vector3.up, ex_dir_up, rate);
		transform.LookAt(pos, tup);
	}

	/* calculate value */
	private void _basic_clamp() {
		// Runs only when the camera's height, from the previous frame, is at least 7.
		if (transform.localPosition.y >= 7.0f) {
			// only 2D GAME
			float rightAngle = -basic_look_yaw_rad - fov_v;
			Vector3 dirMain = new Vector3(0, Mathf.Sin(rightAngle), Mathf.Cos(rightAngle));
			// Casts the lower edge of the view to the ground (y = 0) and shifts camera and target
			// in z so that hit lies at or beyond clipping.y.
			float out_z = clipping.y - (basic_pos_cam.z + dirMain.z * (basic_pos_cam.y / -dirMain.y));
			if (out_z > 0) {
				basic_pos_cam.z += out_z;
				basic_pos_tar.z += out_z;
			}
			// A custom_max_z of -1 turns off the far z limit.
			if (grid.custom_max_z != -1) {
				out_z = basic_pos_tar.z - grid.custom_max_z;
				if (out_z > 0) {
					basic_pos_cam.z -= out_z;
					basic_pos_tar.z -= out_z;
				}
			}
			rightAngle = -basic_look_yaw_rad + fov_v;
			Vector3 dirSub = new Vector3(Mathf.Sin(fov_h), Mathf.Sin(rightAngle), 0);
			float sizeWorldHere = grid.sizeX * FieldGrid.PART_V;
			// Only the world edge on the camera's half of the grid is checked; the width is
			// grid.sizeX times FieldGrid.PART_V.
			if (basic_pos_cam.x < sizeWorldHere * 0.5f) {
				float out_x = clipping.x - (basic_pos_cam.x - dirSub.x * (basic_pos_cam.y / -dirSub.y));
				if (out_x > 0) {
					basic_pos_cam.x += out_x;
					basic_pos_tar.x += out_x;
				}
			} else {
				float out_x = sizeWorldHere - clipping.z - (basic_pos_cam.x + dirSub.x * (basic_pos_cam.y / -dirSub.y));
				if (out_x < 0) {
					basic_pos_cam.x += out_x;
					basic_pos_tar.x += out_x;
				}
			}
		}
	}

	private void _calc_basic() {
		// With no target the previous pose is kept.
		if (!target)
			return;

		// get target pos
		float rateReplaceTar = 1.0f;
		if (timeToReplaceTar > 0) {
			// 0.25 s after a replace the blend is 75 percent old position and 25 percent new;
			// after 1 s it stays at the target.
			rateReplaceTar = Mathf.Min(Time.unscaledTime - timeToReplaceTar, 1.0f);
		}
		if (rateReplaceTar == 1) {
			basic_pos_tar = target.localPosition;
		} else {
			basic_pos_tar = posReplacedPos * (1 - rateReplaceTar) + target.localPosition * rateReplaceTar;
		}
		basic_pos_tar.y += basic_target_height;

		// invoke second view point
		Vector3 dir_tar_sec;
		if (valideBasicPosTarSec) {
			dir_tar_sec = basic_pos_tar_sec_extern;
			dir_tar_sec.y += basic_target_height;
			// Aims halfway to the second point, then clamps x and z by the limits scaled by the
			// direction; a point straight to the side gets a z limit of 0.
			dir_tar_sec = dir_tar_sec - basic_pos_tar;
			dir_tar_sec *= 0.5f;
			Vector2 sec = new Vector2(dir_tar_sec.x, dir_tar_sec.z);
			Vector2 dir_max_sec = sec.normalized;
			dir_max_sec.x = Mathf.Abs(dir_max_sec.x * basic_max_h_tar_sec);
			dir_max_sec.y = Mathf.Abs(dir_max_sec.y * basic_max_v_tar_sec);
			dir_tar_sec.x = Mathf.Clamp(sec.x, -dir_max_sec.x, dir_max_sec.x);
			dir_tar_sec.z = Mathf.Clamp(sec.y, -dir_max_sec.y, dir_max_sec.y);
		} else {
			dir_tar_sec = Vector3.zero;
		}

		// The follow fraction grows by 0.05 per second up to 1, so the offset catches up slowly at
		// first.
		basic_spd_tar_sec = Mathf.Min(1.0f, basic_spd_tar_sec + Time.unscaledDeltaTime * 0.05f);
		basic_pos_tar_sec += (dir_tar_sec - basic_pos_tar_sec) * basic_spd_tar_sec;

		// calc basic camera
		float rate_zoom = _calc_rate_zoom();
		float zoom_basic_look_dist = basic_look_dist * zoomMax;
		// Distance blends from basic_look_dist_max toward basic_look_dist times zoomMax; 11.5 and
		// zoomMax 0.6 at full zoom give 6.9.
		float basic_look_dist_out = basic_look_dist_max * (1.0f - rate_zoom) + zoom_basic_look_dist * rate_zoom;
		basic_pos_cam = basic_pos_tar + basic_pos_tar_sec * _calc_rate_zoom_scroll() + basic_scroll * basic_look_dist_out;
		_basic_clamp();
	}

	private void _calc_basic_raid() {
		raid_dist = World.GetDistanceRaid(target);
		// Distances 5 to 12 map to 0 to 1; at 0.5 the position curve gives 0.707 but the look
		// curve only 0.293, so the camera moves before the look point does.
		float rate = (raid_dist - raid_min_dist) / (raid_max_dist - raid_min_dist);
		rate = Mathf.Clamp(rate, 0, 1);
		float rate_look = 1 - Mathf.Cos(rate * Mathf.PI * 0.5f);
		float rate_pos = Mathf.Sin(rate * Mathf.PI * 0.5f);
		Vector3 offset_cam = Vector3.Lerp(raid_min_pos, raid_max_pos, rate_pos);
		Vector3 offset_look = Vector3.Lerp(raid_min_look, raid_max_look, rate_look);
		Quaternion rota = Quaternion.Euler(0, angRaid, 0);
		Vector3 pos_look = target.localPosition;
		Vector3 pos_cam = pos_look + rota * offset_cam;
		pos_look += rota * offset_look;
		if (isRaidFade)
			basic_pos_cam = Vector3.MoveTowards(raid_prev_pos_cam, pos_cam, Time.unscaledDeltaTime * 16.0f);
		else
			basic_pos_cam = pos_cam;
		// Stored so the next eased move starts from this frame's position.
		raid_prev_pos_cam = basic_pos_cam;
		basic_pos_tar = pos_look;
	}

	private void _calc_bloking(float rate) {
		// Scales the camera offset from start_extra to end_extra and tilts the up vector from
		// up_bloking to up_bloking_ex over the shot.
		float rateExtra = start_extra * (1 - rate) + end_extra * rate;
		ex_pos_tar = target.localPosition + target.localRotation * pos_tar_bloking;
		ex_pos_cam = target.localPosition + target.localRotation * pos_cam_bloking * rateExtra;
		ex_dir_up = target.localRotation * Vector3.Lerp(up_bloking, up_bloking_ex, rate);
	}

	private void _calc_charge() {
		Vector3 posEmp = target.localPosition;
		// The second point is one unit ahead on the target's level, so it is always pushed out to
		// 6 units.
		Vector3 posOff = posEmp + target.localRotation * Vector3.forward;
		posOff.y = posEmp.y;
		Vector3 dir = posOff - posEmp;
		if (dir.sqrMagnitude < 6 * 6) {
			dir.Normalize();
			posOff = posEmp + dir * 6;
		} else
			dir.Normalize();
		// The side is chosen once from dir.x; after fade-out begins later calls return early and
		// the pose stays frozen.
		if (unknown_positive) {
			unknown_positive = false;
			positive = dir.x < 0 ? -1.0f : 1.0f;
		} else {
			float rate = _get_time() - timeToMode;
			if (rate >= timeFadeOut)
				return;	// don't need
		}
		Vector3 dir2D = new Vector3(dir.x, 0, dir.z);
		dir2D.Normalize();
		// Yaw from the flat direction: (1,0,0) gives 90 and (-1,0,0) gives 270. Both points share
		// a height, so pitch comes out 0, written as 360.
		float angYaw = Mathf.Acos(dir2D.z) * Mathf.Rad2Deg;
		float yaw = dir2D.x > 0 ? angYaw : 360.0f - angYaw;
		float angPitch = Mathf.Acos(Mathf.Min(1.0f, dir2D.magnitude)) * Mathf.Rad2Deg;
		float pitch = dir.y > 0 ? angPitch : 360.0f - angPitch;
		Quaternion quatPar = Quaternion.Euler(pitch, yaw, 0);

		ex_pos_cam = posEmp + quatPar * Quaternion.Euler(ch_euler.x, ch_euler.y * positive, 0) * new Vector3(0, 0, ch_dist);
		ex_pos_tar = posOff + quatPar * Quaternion.Euler(ch_euler_tar.x, ch_euler_tar.y * positive, 0) * new Vector3(0, 0, ch_dist_tar);

		Quaternion rot = Quaternion.AngleAxis(90, Vector3.up);
		// Crossing the direction with itself turned 90 degrees about y gives a vertical up, which
		// is rolled about the direction by the mirrored angle.
		Vector3 ver = Vector3.Cross(dir, rot * dir2D);
		ex_dir_up = Quaternion.AngleAxis(ch_angle_up * positive, dir) * ver;
	}

	private void _calc_exclusive(float rate) {
		Vector3 posEmp = target.localPosition;
		// The second unit is ex_target; closer than 6 units it is pushed out to 6 along the flat
		// direction.
		Vector3 posOff = ex_target.localPosition;
		posOff.y = posEmp.y;
		Vector3 dir = posOff - posEmp;
		if (dir.sqrMagnitude < 6 * 6) {
			dir.Normalize();
			posOff = posEmp + dir * 6;
		} else
			dir.Normalize();
		Vector3 dir2D = new Vector3(dir.x, 0, dir.z);
		dir2D.Normalize();
		float angYaw = Mathf.Acos(dir2D.z) * Mathf.Rad2Deg;
		float yaw = dir2D.x > 0 ? angYaw : 360.0f - angYaw;
		float angPitch = Mathf.Acos(Mathf.Min(1.0f, dir2D.magnitude)) * Mathf.Rad2Deg;
		float pitch = dir.y > 0 ? angPitch : 360.0f - angPitch;
		Quaternion quatPar = Quaternion.Euler(pitch, yaw, 0);

		ex_pos_cam = posEmp + quatPar * Quaternion.Euler(ex_euler) * new Vector3(0, 0, ex_dist);
		ex_pos_tar = posOff + quatPar * Quaternion.Euler(ex_euler_tar) * new Vector3(0, 0, ex_dist_tar);

		Quaternion rot = Quaternion.AngleAxis(90, Vector3.up);
		Vector3 ver = Vector3.Cross(dir, rot * dir2D);
		// The roll grows by 10 degrees from start to end of the shot.
		ex_dir_up = Quaternion.AngleAxis(ex_angle_up + rate * 10, dir) * ver;
	}

	private void _calc_finalize(float rate) {
		Vector3 pos1 = target.localPosition;
		Vector3 pos2 = ex_target.localPosition;
		Vector3 pos = (pos1 + pos2) * 0.5f;
		pos.y += fn_upper;
		// One full orbit over the shot around the raised midpoint, with up turning with the orbit.
		Quaternion rot = Quaternion.AngleAxis(rate * 360, Vector3.up);
		Vector3 dir = Vector3.back;
		dir = Quaternion.AngleAxis(fn_pos_angle, Vector3.right) * dir * fn_dist;
		ex_pos_cam = pos + rot * dir;
		ex_pos_tar = pos;
		ex_dir_up = rot * fn_dir_up;
	}

	private void _calc_introduce() {
		Quaternion rotStart = Quaternion.Euler(intro_euler_s);
		Quaternion rotFin = Quaternion.Euler(intro_euler_e);
		// intro_rate is not advanced here, so the pose only moves as other code changes
		// intro_rate.
		Quaternion rot = Quaternion.Lerp(rotStart, rotFin, intro_rate);
		ex_dir_up = rot * Vector3.up;
		ex_pos_tar = Vector3.Lerp(posStatic, ex_target.transform.position, intro_rate) + rot * Vector3.Lerp(intro_look_s, intro_look_e, intro_rate);
		ex_pos_cam = ex_pos_tar + rot * Vector3.back * Mathf.Lerp(intro_dist.x, intro_dist.y, intro_rate);
	}
	
	private Vector3 _calc_pos_quake() {
		if (densityQuake < 0.1f)
			return Vector3.zero;
		
		// Each push lasts at least about 1/30 s. A push of density 1 weakens by 0.8 per push and
		// stops below 0.1, after 11 pushes; each new push turns 120 to 240 degrees.
		rateQuake = Mathf.Min(1.0f, rateQuake + Time.unscaledDeltaTime * 30.0f);
		Vector2 diff = Quaternion.Euler(0, 0, angleQuake) * (Vector3.right * densityQuake);
		Vector2 pos = prevQuake * (1.0f - rateQuake) + diff;
		
		if (rateQuake == 1) {
			rateQuake = 0;
			prevQuake = pos;
			
			densityQuake *= 0.8f; // magic number
			angleQuake += UnityEngine.Random.Range(120.0f, 240.0f);
			if (angleQuake > 360)
				angleQuake -= 360;
		}
		// The offset is in the camera's own x and y, so the shake stays in the screen plane.
		return transform.TransformDirection(pos);
	}

	private void _calc_scrolled() {
		Quaternion rota = Quaternion.Euler(0, angRaid, 0);
		// Camera at sc_pos turned by angRaid around the target, looking at the follow point.
		ex_pos_cam = target.localPosition + rota * sc_pos;
		ex_pos_tar = basic_pos_tar;
		ex_dir_up = Vector3.up;
	}

	private void _calc_static() {
		ex_dir_up = Vector3.up;
		ex_pos_tar = posStatic;
		ex_pos_tar.y += basic_target_height;
		Quaternion rota = Quaternion.Euler(0, angRaid, 0);
		ex_pos_cam = ex_pos_tar + rota * basic_scroll * basic_look_dist;
	}

	private float _get_time() {
		// Scrolled uses level time, which follows the time scale; other modes use unscaled time,
		// so pausing or slow motion doesn't stretch them.
		if (mode == Mode.Scrolled)
			return Time.timeSinceLevelLoad;
		else
			return Time.unscaledTime;
	}

	void Awake () {
		if (target==null)
			enabled = false;

		enableUnitBrain = true;
		scr_ratio = (float)Screen.width / (float)Screen.height;
		// Half vertical angle in radians; a 60 degree view at 16:9 gives fov_v 0.524 and fov_h =
		// asin(0.5 * 1.778), about 1.095.
		fov_v = GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad * 0.5f;
		fov_h = Mathf.Asin (Mathf.Sin (fov_v) * scr_ratio);
		basic_max_h_tar_sec *= scr_ratio;
		basic_look_yaw_rad = basic_look_yaw * Mathf.Deg2Rad;
		basic_scroll = new Vector3 (0, Mathf.Sin (basic_look_yaw_rad), -Mathf.Cos (basic_look_yaw_rad));
	}

	void Start() {
		grid = (FieldGrid)GameObject.FindObjectOfType(typeof(FieldGrid));
		// Falls back to World.grid when the scene holds no FieldGrid.
		if (grid == null && World.grid != null) {
			grid = World.grid;
		}
	}

	/* Finite State Machine Variables */
	public enum Mode {
		None,
		Exclusive,
		Charge,
		Blocking,
		Scrolled,
		Static,
		// one time action
		Finalize,
		Introduce,
		Idle
	}
}
