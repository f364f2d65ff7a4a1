/*
 * Animates a pushed clone of a unit. For timeLength seconds it slides by a decaying push on the
 * owner's grid. A real clone then hands its position, and once the camera, back to the owner.
 * Other clones flatten, swell and shrink away. When fake_tar is set, every unit on the owner's
 * side gets the clone as fake_pos. The onetime_event flag guards the camera teleport for real
 * clones and the vanish effect for the rest, since each kind only reaches one of those branches.
 */
using UnityEngine;
using EffectSys;
using System.Collections.Generic;


public class UnitClonedRich : MonoBehaviour
{
	/// <summary>
	/// Start reads effect, so this must be called before Start for the aggro effect to spawn.
	/// </summary>
	public void SetTime(float length) {
		effect = true;
		timeLength = length;
	}
	
	const float startTimeOffset = 0.5f;
	float timeLength = 0.5f;

	[HideInInspector] public bool real;
	[HideInInspector] public bool fake_tar;
	[HideInInspector] public UnitBattle owner;
	[HideInInspector] public Vector2 push;

	private int idEff = -1;
	bool effect = false;
	bool onetime_event = false;
	
	//simple timer
	float timeToStart = 0.0f;

 	/// <summary>
 	/// Points fake_pos of every unit on the owner's side at tr, or clears it with null; it does
 	/// nothing without an owner or world, or on a raid grid.
 	/// </summary>
 	private void _set_fake_pos(Transform tr) {
		if (!owner || !World.single) return;
		if (World.grid && World.grid.for_raid) return;
		List<UnitBattle> list = owner.friendly ? World.single.listFriendly : World.single.listEnemy;

		foreach(UnitBattle unit in list)
			unit.fake_pos = tr;
	}

	private void OnDestroy()
	{
		// Releases the effect registered in Start by its uid.
		if(idEff > -1) EffManager.single.RemoveEff(idEff);
	}

	// Use this for initialization
	void Start()
	{
		timeToStart = Time.timeSinceLevelLoad;

		if( !real ) //병목 적은 몹일수록 음슥 거리지는 일이 너무 많다. 겹치는 포인트를 조금씩 깨준다.
			timeLength += UnityEngine.Random.Range(0.0f, startTimeOffset);

		if(effect){
			GameObject obj = new GameObject("Effect");
			obj.transform.parent = transform;
			UtilSys.JUtil.InitTransform(obj.transform);

			Effect eff = EffManager.single.Add("richmond_aggro", transform, false);
			if (eff)
				idEff = eff.uid;
		}
	}
	
	// Update is called once per frame
	void Update()
	{

		float time = Time.timeSinceLevelLoad-timeToStart;
		if( time < timeLength ) {
			// Push decays geometrically: each frame consumes 10*dt of what remains (about a sixth
			// at 60 fps), so total travel approaches the initial push.
			Vector2 move = Time.deltaTime * 10.0f * push;
			push -= move;
			
			Vector3 pos = transform.localPosition;
			pos.x += move.x;
			pos.z += move.y;
			
			if(real) {
				// When CheckAtRoad returns true, the offset it writes into move is added, keeping
				// a real clone's path adjusted against the road.
				if(owner.grid.CheckAtRoad(owner.zone, new Vector2 (pos.x, pos.z), owner.radiusRoad, out move)) {
					pos.x += move.x;
					pos.z += move.y;
				}
			}
			
			transform.localPosition = owner.grid.GetVector3(pos);


			//World의 카메라 타겟을 owner로 바꿔줌 , 유저 위치등이 바뀌므로 리플레이 저장때 갖고 있어야한다.
			if (real && time > timeLength * 0.5f) {
				// onetime_event limits the camera teleport to the first frame past half the
				// duration.
				if( ! onetime_event ) {
					onetime_event = true;
					World.cam.TeleportTarget (owner.transform);
				}

				// In the second half the owner is moved onto the clone each frame and faced at 180
				// degrees.
				owner.transform.localPosition = transform.localPosition;
				owner.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			}
			
			if(fake_tar)
				_set_fake_pos(transform);
		}
		else if( real ) {
			owner.SetSmrEnable(true);
			Destroy(gameObject);
		} else {
			// From here time counts from the end of the slide.
			time -= timeLength;

			if( time > 0.2f && ! onetime_event ) {
				onetime_event = true;
				EffManager.single.Add ("vanishing_dark_free", transform.localPosition);
			}

			// Over 0.4 s r eases from 0 to 1 along 1 - cos, so z flattens toward 0.02 while x and
			// y grow to 1.5; past v = 1.3 (0.52 s) s drops by 2 per unit of v and hits zero at v =
			// 2.05, about 0.82 s.
			float v = time / 0.4f;
			float a = Mathf.Min (1.0f, v);
			float r = 1.0f - Mathf.Cos (a * Mathf.PI * 0.5f);
			float s = 1.0f;
			if(v > 1.3f) {
				s = Mathf.Max (0.0f, 1.5f - (v-1.3f) * 2.0f);
			} else {
				s = 1.0f + r * 0.5f;
			}
			transform.localScale = new Vector3(s, s, Mathf.Max (0.02f, 1.0f - r));
			// Only a finishing non-real clone clears fake_pos here.
			if(s == 0.0f) {
				if(fake_tar)
					_set_fake_pos(null);
				Destroy(gameObject);
			}
		}
	}
}
