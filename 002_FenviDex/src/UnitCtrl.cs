/*
 * Per-unit controllers that remove themselves once the owner's cat no longer matches the value
 * captured at Start; the trace variant turns the owner toward tarBest.
 */
using UnityEngine;
using EventSys;

public class UnitCtrl : MonoBehaviour
{
	[HideInInspector] public	UnitBattle	owner;
	[HideInInspector] public	EventKey	key;
	private	UnitBase.AniCat cat;

	protected virtual void Start()
	{
		cat = owner.cat;
	}

	protected virtual void Update()
	{
		if (owner.cat != cat)
			Destroy (this);
	}
}

public class UnitCtrlTrace : UnitCtrl
{
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void Update()
	{
		base.Update();

		if(owner.IsFreeMove() && owner.tarBest) {
			Vector2 pos = owner.tarBest.GetPos();
			owner.AngleToTarget (pos, true);
			
			// 0.1 is a squared distance, so movement stops within about 0.32 units of the target.
			owner.mustMoving = (owner.GetPos () - pos).sqrMagnitude > 0.1f;
		}
	}
}
