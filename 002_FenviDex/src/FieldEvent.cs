/*
 * Holds the editor settings of one placed field event, such as its category, enemy rank, zone,
 * round, timer and aggro values, plus a target object set at runtime. CopyFrom fills an event from
 * the source mapped to it in a source-to-copy dictionary, and Awake registers the unit of a
 * StartHero event as World.mainHero.
 */
using System.Collections.Generic;
using UnityEngine;
using ContainerSys;
using Proto;

/* [ BLITZ AND WAVE ]
 * 	rnd	all of your round is started from 0 in inspector 
 */
public class FieldEvent : MonoBehaviour
{
	public enum Category {
		StartHero,
		EnemyWait,
		EnemyBlitzNear,
		EnemyBlitzTimer,
		EnemyBlitzDependent,
		
		LabyrinthEnemy,
		LabyrinthBuff,
		
		TeamStartHero,
		TeamStartEnemy,
		StartEnemy,
		EnemyBlitzRound,
		WorldObject,
		StartNPC,
		Null,
	}
	public enum Enemy {
		Weak,
		Strong,
		Boss,
		BossAssistant
	}

	public int force_enemy_id = -1;
	public int index;
	public FieldEvent awake_event;
	public bool die_for_finish = false;
	public Enemy enemy;
	public Category event_category;
	[HideInInspector]
	public GameObject objTar;
	public Vector3 pos_cancel = new Vector3();
	public int round;
	public float timer;
	[HideInInspector]
	public Transform trTar;
	public int zone = -1;
	public float SqrAggro = 64;
	public float FieldOfView = -1;
	[HideInInspector]
	public int put_gold = 0;
	[HideInInspector]
	public int put_gold_piece = 0;
	[HideInInspector]
	public bool	put_item = false;

	/// <summary>
	/// Finds this event among the values to get its source, so the map runs from source to copy;
	/// with no match it logs an error and changes nothing. index, target and gold or item fields
	/// are not copied.
	/// </summary>
	public void CopyFrom(Dictionary<FieldEvent, FieldEvent> replaceEvt) {
		FieldEvent selfTarget = null;
		foreach (KeyValuePair<FieldEvent, FieldEvent> pair in replaceEvt) {
			if (pair.Value == this) {
				selfTarget = pair.Key;
				break;
			}
		}
		if (!selfTarget) {
			GameDebug.LogError("Can not copy " + name + " event");
			return;
		}

		transform.localPosition = selfTarget.transform.localPosition;
		transform.localRotation = selfTarget.transform.localRotation;
		transform.localScale = selfTarget.transform.localScale;
		
		event_category = selfTarget.event_category;
		enemy = selfTarget.enemy;
		zone = selfTarget.zone;
		timer = selfTarget.timer;
		round = selfTarget.round;
		FieldOfView = selfTarget.FieldOfView;
		SqrAggro = selfTarget.SqrAggro;
		// The awake link is mapped through the same dictionary so the copy points at the copied
		// event; a source link missing from the map throws.
		awake_event = selfTarget.awake_event == null ? null : replaceEvt[selfTarget.awake_event];
		die_for_finish = selfTarget.die_for_finish;
		pos_cancel = selfTarget.pos_cancel;
		force_enemy_id = selfTarget.force_enemy_id;
	}

	public void SetTarget(GameObject obj) {
		objTar = obj;
		trTar = obj.transform;
	}

	void Awake() {
		// Sets World.mainHero from this object's UnitBattle, which is null when the component is
		// absent.
		if (event_category == Category.StartHero)
			World.mainHero = GetComponent<UnitBattle>();
	}
}
