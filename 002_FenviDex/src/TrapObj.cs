/*
 * A trap driven by a Trap_config entry. LateUpdate waits until the main hero comes within
 * FirstDistance, then checks the lifetime. SeprateSingleAttack keeps a buff on each target inside
 * TriggerHit and clears it when the target leaves or dies. TotalAttack accumulates time, and every
 * TriggerInterval, if anyone is inside TriggerRadius, replays the release effect, buffs every
 * target within TriggerHit and counts down TriggerLimit. DestroyObj clears the remaining buffs and
 * spawns the Res3 effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapObj:GameBaseObj
{
    public override void Init(int id)
    {
		TrapConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Trap_config>(id);

		if(TrapConfig == null){
			GameDebug.LogError("Can't find trap " + id);
			return;
		}

		AttackTarget = (TrapTarget)TrapConfig.TriggerCamp;
		AttackType = (TrapType)TrapConfig.TrapType;

		destroySeconds = TrapConfig.DetroySeconds;
		// The clock starts at Init, so time spent before activation counts toward destroySeconds.
		startTime = Time.timeSinceLevelLoad;
		// -1 means unlimited triggers.
		ReleaseCount = TrapConfig.TriggerLimit;
        TimeCount = 0;
    }
    
    void LateUpdate()
    {
    	if(TrapConfig == null)
    		return;

		if(Activated == false)	//没触发就小范围检查
		{
			var dis = (gameObject.transform.position - World.mainHero.gameObject.transform.position).magnitude;
			if(dis <= TrapConfig.FirstDistance)
			{
				Activated = true;
			}
			// Activation only sets the flag; attacks begin on the next frame.
			return;
		}
		
		// -1 disables the time limit; e.g. 10 seconds with a start of 5 destroys the trap once
		// timeSinceLevelLoad reaches 15.
		if(destroySeconds != -1 && Time.timeSinceLevelLoad - startTime >= destroySeconds)
		{
			DestroyObj();
			return;
		}
		
		if(AttackType == TrapType.SeprateSingleAttack)
		{
			DoSeprateAttack();			
		}
		else if(AttackType == TrapType.TotalAttack)
		{
			TimeCount += Time.deltaTime;
			
			if(TimeCount >= TrapConfig.TriggerInterval){
				
				var isTrigger = IsTrigger();	//总伤检查范围

                // Subtracting keeps the leftover time, e.g. an interval of 1.0 and a TimeCount of
                // 1.3 leave 0.3.
                TimeCount -= TrapConfig.TriggerInterval;
                if (isTrigger)
                {                	
                	if(ReleaseEffect != null)
                	{						
						// The existing effect is reused by restarting its timer and reactivating
						// it.
						ReleaseEffect.GetComponent<GameObjectDestroy>().Restart();
                	}
                	else
                	{
                    	ReleaseEffect = UnitContainer.single.GetWorldObject(TrapConfig.Res2);
	        	        if(ReleaseEffect.GetComponent<GameObjectDestroy>() == null)
	        	            ReleaseEffect.AddComponent<GameObjectDestroy>();
                	}
                    ReleaseEffect.transform.position = gameObject.transform.position;
					
					AttackAll();
					//伤害
					//清除对象。
					if(ReleaseCount != -1)
					{
						// E.g. with a limit of 3, the third successful trigger brings the count to
						// 0 and destroys the trap.
						ReleaseCount--;
						if(ReleaseCount <= 0)
						{
							DestroyObj();
							return;
						}
					}
                }
            }
    	}
    }
	
	private void DestroyObj()
	{		
		// Destroy takes effect after the current update, so the cleanup below still runs on this
		// object.
		Destroy(gameObject);						
		foreach (var b in WorkingBuff){
			// Buffs on dead units are not cleared.
			if(b.Key.state != UnitBattle.State.Die)
				TheWorld.ClearBuff(b.Value);
		}
		WorkingBuff.Clear();
		var effObj = UnitContainer.single.GetWorldObject(TrapConfig.Res3);
		effObj.transform.position = transform.position;
		if(effObj.GetComponent<GameObjectDestroy>() == null)
	    	effObj.AddComponent<GameObjectDestroy>();			
	}
	
	
	/****************************************/
	//Total
    private bool AttackAll()
    {
		var target = FindTarget();
		foreach(var item in target){
			TheWorld.AddBuff((short)TrapConfig.BuffId, null, item, 1, 1, true, true);
		}
		
		// True when at least one unit was buffed.
		return target.Count > 0;
    }
	
	private bool IsTrigger()
	{
        List<UnitBattle> candidates = new List<UnitBattle>();
        // Player selects the friendly list, Enemy selects the enemy list, and Both selects both.
        if (AttackTarget == TrapTarget.Both || AttackTarget == TrapTarget.Player)
        {
            foreach (var f in TheWorld.listFriendly)
            {
                if ((f.transform.position - gameObject.transform.position).magnitude <= TrapConfig.TriggerRadius)
                {
                    candidates.Add(f);
                }
            }
        }
        if (AttackTarget == TrapTarget.Both || AttackTarget == TrapTarget.Enemy)
        {
            foreach (var f in TheWorld.listEnemy)
            {
                if ((f.transform.position - gameObject.transform.position).magnitude <= TrapConfig.TriggerRadius)
                {
                    candidates.Add(f);
                }
            }
        }
        // TriggerRadius decides whether the trap fires, while FindTarget uses TriggerHit to choose
        // who is hit.
        return candidates.Count > 0;
	}
	
	
	/****************************************/
	//Sepreate
    private void DoSeprateAttack()
    {		
        // Units are collected first because the dictionary cannot be changed while it is being
        // enumerated.
        List<UnitBattle> destroyB = new List<UnitBattle>();
		foreach (var b in WorkingBuff){		//删除超出范围 或 处于死亡状态的作用单位
			if (b.Key.state == UnitBattle.State.Die || (b.Key.transform.position - gameObject.transform.position).magnitude > TrapConfig.TriggerHit){
	            destroyB.Add(b.Key);
			}
		}		
		foreach (var item in destroyB){
			// Buffs on dead units are not cleared before the entry is dropped.
			if(item.state != UnitBattle.State.Die)
				TheWorld.ClearBuff(WorkingBuff[item]);
			WorkingBuff.Remove(item);
		}
		
		var target = FindTarget();
		foreach(var item in target){
			if(!WorkingBuff.ContainsKey(item))
            {
				var keyid = TheWorld.AddBuff((short)TrapConfig.BuffId, null, item, 1, 1, true, false);
				// The key returned by AddBuff is kept so the buff can be cleared when the unit
				// leaves or the trap is destroyed.
				WorkingBuff[item] = keyid;
                FastBuf.MagicEffect_config effconfig = ConfigMgr.getInstance().getByEntry<FastBuf.MagicEffect_config>((short)TrapConfig.BuffId);
                if (effconfig != null)
                {
                    List<UtilSys.JShort> buffVec = new List<UtilSys.JShort>();
                    buffVec.Add((short)TrapConfig.BuffId);
                }
            }
		}		
    }
	
	private List<UnitBattle> FindTarget()
	{
		List<UnitBattle> candidates = new List<UnitBattle>();
        if (AttackTarget == TrapTarget.Both || AttackTarget == TrapTarget.Player)	//我
        {
            foreach (var f in TheWorld.listFriendly)
            {
                if ((f.transform.position - gameObject.transform.position).magnitude <= TrapConfig.TriggerHit)	//伤害检查范围
                {
                    candidates.Add(f);
                }
            }
        }
        if (AttackTarget == TrapTarget.Both || AttackTarget == TrapTarget.Enemy)
        {
            foreach (var f in TheWorld.listEnemy)
            {
                if ((f.transform.position - gameObject.transform.position).magnitude <= TrapConfig.TriggerHit)
                {
                    candidates.Add(f);
                }
            }
        }
		return candidates;
	}
		
	private Dictionary<UnitBattle, int> WorkingBuff = new Dictionary<UnitBattle, int>();		//连续作用对象,不知道移除时会不会没了,所以我记录一下
    private TrapType AttackType;			//具体类型
    private TrapTarget AttackTarget;		//作用目标
    private float TimeCount;				//触发间隔
	private int ReleaseCount = -1; 			//触发几次之后从场景消失
    private FastBuf.Trap_config TrapConfig;
    private GameObject ReleaseEffect;		//触发时候的效果

	/// <summary>
	/// False until the hero first comes within FirstDistance.
	/// </summary>
	private bool Activated;
	
	private int destroySeconds;			//使用时间
	private float startTime;	

}
