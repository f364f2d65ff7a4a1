/*
 * A breakable world object configured from a Box_config entry. Init copies the hit count, camp
 * rule, drop event, sound, death resource and radius, then builds a capsule at the object's
 * current position. canHit decides by camp which units may strike it, and OnHit counts hits down.
 * On the hit that reaches zero it plays a sound, then either plays a Die animation or swaps in the
 * death resource. Finally it runs the configured event and gold drop and leaves the world list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestObj:GameBaseObj
{
	public string chestID = string.Empty;
	private float radius = 0.8f;
	/// <summary>
	/// A life of -1 makes the chest unhittable in canHit.
	/// </summary>
	private int life = 5;
    public int Life
    {
        set { life = value; }
        get { return life; }
    }
	private int camp = 0;
	private string DieRes = string.Empty;
	private int EventType;	//产生的事件类型. 0 add buff 1 刷新性怪
	private List<int> Eparam1;	//buff id or monster id
	private int Eparam2;		//参数,buff概率,buff范围,
	private string soundName = string.Empty;
	private float soundVolume = 1.0f;
	private Animation chestAnim;
	
	public bool HadGold
	{
		set{hadGold = value;}
		get{return hadGold;}
	}
	private bool hadGold = true;
	private int putGold = 0;
	public int PutGold
	{
		set{putGold = value;}
		get{return putGold;}
	}
	public override void Init(int id)
    {		
		FastBuf.Box_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Box_config>(id);
		if(config == null){
			GameDebug.LogError("Can't find trap " + id);
			return;
		}
		// The world object count is appended to make the name distinct, e.g. "box01_12".
		gameObject.name = config.Res + "_" + World.single.listGameObj.Count;
		life = config.DestroyHit;
		camp = config.DestroyCamp;
		EventType = config.EventType;
		Eparam1 = StrParser.ParseDecIntList(config.Eparam1, -1);
		Eparam2 = config.Eparam2;
		DieRes = config.Res01;
		radius = config.Radius;
		soundName = config.BrokenSound;
		soundVolume = config.BrokenVolume;
		chestAnim = gameObject.GetComponent<Animation>();
		hadGold = config.IsGoldDrop;
		// The capsule uses the position at Init time, so the object must be placed before Init.
		InitCapsule();
	}
	
	public bool canHit(UnitBattle unit)
	{
		if(life == -1){
			return false;
		}
		
		var result = true;
 		// Camp 0 admits only non-friendly units and camp 1 only friendly ones; camp 2 or any other
 		// value admits everyone, because result starts true.
 		switch(camp){
			case 0:
				result = !unit.friendly;
				break;
			case 1:
				result = unit.friendly;
				break;
			case 2:
				result = true;
				break;
		}
		return result;
	}
	
	private void InitCapsule(){
		var trans = GetComponent<Transform>();
		var buttom = trans.position; 
		// The capsule runs from the position to 2 units above it.
		var top = trans.position + new Vector3(0, 2, 0);
		capsule = new Capsule(buttom, top, radius);
	}
	private Capsule capsule;	

	
	public Capsule GetCapsule(){
		return capsule;
	}
	
	public bool OnHit(UnitBattle attacter, ChestObj obj)
    {
		// The hit lowers the life of the chest passed in, and death handling runs only on the hit
		// that makes it exactly zero.
		obj.life -= 1;
		if(obj.life == 0){
			if(!string.IsNullOrEmpty(soundName)){
				ContainerSys.SoundContainer.single.Play(soundName, soundVolume, false);
			}
			//需要放Die动画的.木箱啊.
			if(chestAnim != null)
			{
				var dieStr = "Die";
				var dieClip = chestAnim.GetClip(dieStr);
				// GameObjectDestroy deactivates the object once the Die clip's length has passed;
				// the Animation must contain a clip named Die.
				gameObject.AddComponent<GameObjectDestroy>().LifeTime = dieClip.length;
				chestAnim.Play(dieStr);
			}
			else
			{
				// With no animation, the chest is removed at once and the DieRes object takes its
				// place.
				UnitContainer.single.RemoveWorldObject(obj.gameObject);			
				if(!string.IsNullOrEmpty(DieRes))
				{
					var star = UnitContainer.single.GetWorldObject(DieRes);
					star.transform.position = transform.position;
					if(star.GetComponent<GameObjectDestroy>() == null)
	        	    	star.AddComponent<GameObjectDestroy>();				
				}
			}
			AfterDie(attacter);
			World.single.listGameObj.Remove(obj);
		}

        return obj.life == 0;
    }
	
	private void AfterDie(UnitBattle attacter)
	{
		switch(EventType){
		case 0: //add buff
			// Here Eparam2 is a percentage: a value of 30 passes for draws 0 to 29, which is 30
			// percent.
			if(Random.Range(0, 100) < Eparam2){
				// The integer Random.Range excludes its upper bound, so with three ids
				// indexes 0, 1 and 2 can be drawn.
				var buff = (short)Eparam1[Random.Range(0, Eparam1.Count)];
				// A -1 entry in the list means no buff.
				if(buff != -1)
					AddBuff(attacter, buff);
			}			
			break;
		case 1://monster
			
			var pos = new GameObject();
			pos.transform.localPosition = transform.localPosition;
			// The spawned unit faces opposite the main hero's yaw, e.g. a hero at 30 degrees gives
			// -150.
			pos.transform.eulerAngles = new Vector3(
				transform.localEulerAngles.x,
				World.mainHero.transform.localEulerAngles.y - 180,
				transform.localEulerAngles.z);
			
			CreateUnit((short)Eparam1[0], pos.transform, Eparam2 == 1);//Eparam2 == 1 if friend, else camf
			break;
		}
		// Gold flies out after either event type whenever PutGold is positive.
		if(PutGold>0)
		{
			FlyManager.single.AddGold(transform.position,PutGold,1);
		}
	}
	
	private void AddBuff(UnitBattle attacter, short buffid)
	{	
		
		var pos = attacter.transform.position - transform.position;
		// The buff applies only when the attacker is within Eparam2 units, the same value used as
		// the percentage.
		if(pos.magnitude <= Eparam2)
			TheWorld.AddBuff(buffid, null, attacter, 1, 1, true, true);		
	}
	
	private void CreateUnit(short id, Transform trans, bool friendly)
	{
		var unit = World.single.AddUnit(id, trans, friendly);
		// The new unit joins the main hero's zone.
		unit.zone = World.mainHero.zone;
	}
	
	void LateUpdate() {
	}
}
