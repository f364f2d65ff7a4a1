/*
 * Represents one timed status effect on a unit, built from a MagicEffect_config plus a level and
 * grade. The constructor resolves the config, hashes ids, scales the duration and spawns a looping
 * visual effect. It then computes one value per effect element into dict_real_val and also
 * registers elements of type 101 on the target. End undoes those registrations and the visual
 * effect, and IsOverTime reports expiry against level-load time. CalculateSign separately turns a
 * matching trigger sign on a unit into a damage multiplier or a hit buff.
 */
using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using JDict;
using ContainerSys;

public class Buff
{
	/// <summary>
	/// Hash of the target uid, effect id and duplicate index; it stays -1 if the config lookup
	/// fails.
	/// </summary>
	public int uid = -1;
	/// <summary>
	/// Stays -1 unless a looping visual effect was spawned, which End then removes.
	/// </summary>
	public int uidEff = -1;
	/// <summary>
	/// Hashes the same string as uid with the level appended and no separator, so the same buff at
	/// another level gets a different id.
	/// </summary>
	public int uidNet = -1;

	/// <summary>
	/// Durations up to this length are never scaled; longer ones scale only the part above it.
	/// </summary>
	private const float MIN_BUFF_LENGTH = 2.0f;

	public bool do_not_sync;
	public MagicEffect_config info;
	public int affectEffectID;
	public bool one_time_live;
	public byte lv = 1;
	public UnitBattle target;
	public float timeLength;
	public float timeToStart;
	public bool valide;
	public int curStack;
	public List<MagicEffectInfo> listEffectElt = new List<MagicEffectInfo>();
	public float val_ratio = 1.0f;
	public byte grade = 1;

	public Dictionary< JClass.LJAttrTypeEnum, float> dict_real_val = new Dictionary< JClass.LJAttrTypeEnum, float>();
	
	public Buff( short id, UnitBattle unitFrom, UnitBattle unitTo, byte levelTo, byte gradeTo, float duration_ratio, float value_ratio, int dupl_idx)
	{
        // Config resolution: the perfect-stun id uses the cached entry, -1000 uses the target's
        // relationEffInfo, and any other id is looked up by entry.
        if (id == ConfigMgrHelper.perfectStunEff.ID)
        {
            info = ConfigMgrHelper.perfectStunEff;
        }
		else if (id == -1000)
        {
            info = unitTo.relationEffInfo;
        }
        else
        {
            info = ConfigMgr.getInstance().getByEntry<FastBuf.MagicEffect_config>(id);
        }

	    // With no config the buff keeps valide false, uid -1 and an empty element list.
	    if( null == info)
	    {
	        return;
	    }

		string str = unitTo.uid.ToString() + "/" + id.ToString() + "/" + dupl_idx.ToString();
		uid = str.GetHashCode();
		str += levelTo.ToString();
        uidNet = str.GetHashCode();

		timeToStart = Time.timeSinceLevelLoad;
		target = unitTo;
		lv = levelTo;
        grade = gradeTo;
        listEffectElt = ConfigMgrHelper.GetMagicEffectInfo(info);
        val_ratio = value_ratio;
		
		// Example: Duration 10 with duration_ratio 0.5 gives (10 - 2) * 0.5 + 2 = 6; Duration 1.5
		// stays 1.5; a ratio of 0 turns any longer buff into exactly 2.
		timeLength = info.Duration <= MIN_BUFF_LENGTH ? info.Duration : Mathf.Max(0, info.Duration - MIN_BUFF_LENGTH) * duration_ratio + MIN_BUFF_LENGTH;

		var eff3 = STR.Get( info.Effect);
		if( !string.IsNullOrEmpty( eff3) && eff3 != "-1" && eff3 != "none")
		{
            //Bleeding; burn
            //effect will be removed with buff
            EffectSys.Effect eff = EffectSys.EffManager.single.Add(eff3, target.transform, false);
            // Only looping effects keep their uid for End to remove; one-shot effects are left to
            // finish on their own.
            if (eff && eff.is_loop)
            {
                uidEff = eff.uid;
            }
		}

		valide = true;
		// A zero length marks a single-tick buff; a negative length never expires in IsOverTime.
		one_time_live = timeLength == 0;

		// Each element's value is (base * level ratio + level key) * (1 + proficiency) * damage
		// rate * direction; without an attacker, base and proficiency stay 0 and direction 1, so
		// the value is key * damage rate.
		int len = listEffectElt.Count;
		for( int k = 0; k < len; k++)
		{
			float val_base = 0.0f;
			float val_elt_prop = 0.0f;
			float val_elt_dir = 1.0f;
            byte type = listEffectElt[k].m_byType;
			float val_elt_key = listEffectElt[k].GetLvValue(lv, gradeTo);
			
			if( unitFrom != null)
			{
				switch( (JDict.SkillAttrType)listEffectElt[k].m_byAttrType)
				{
					case SkillAttrType.None:
					case SkillAttrType.Physic:
					case SkillAttrType.Magic:
					{
						// val_base
						val_base = unitFrom.GetAttackByType( (JDict.SkillAttrType)listEffectElt[k].m_byAttrType);
					
						// val_elt_prop
						val_elt_prop = unitFrom.GetAttackProficientByType( (JDict.SkillAttrType)listEffectElt[k].m_byAttrType);
						
						{
							// The attack base takes the key's sign, so a negative key yields a
							// negative scaled part too.
							if( val_elt_key < 0)
							{
								val_base *= -1.0f;
							}
						}
						
						// val_elt_dir
						val_elt_dir = unitFrom.friendly ? unitFrom._world.hitOtherRate : unitFrom._world.hitSelfRate;

						// 소력 소모 증가
						if (type == 115 && val_elt_key > 0.0f) {
							// For element type 115 with a positive key, proficiency is replaced by
							// the attacker's buffVal[79] rather than added, and direction gets a
							// further percent multiplier.
							val_elt_prop = BattleBuffUtil.RealBuffVal( unitFrom.buffVal[79]);		// 소력감소
							val_elt_dir *= BattleBuffUtil.PercentRevise( 0.05f);					// 기본 소모량 +5% 증가.
						}
					}
					break;
					default:
					break;
				}
			}
			
			float val_elt = ( val_base * listEffectElt[k].GetLvRatio( lv, gradeTo) + val_elt_key) * ( 1.0f + val_elt_prop) * listEffectElt[k].m_fDamageRate * val_elt_dir;
            // Add throws on a repeated key, so each m_byType may appear only once per config; End
            // reads the value back by this key.
            dict_real_val.Add( (JClass.LJAttrTypeEnum)(int)listEffectElt[k].m_byType, val_elt);
			// Type 101 elements register their affect effect id and value on the target; End
			// removes the same pair.
			if( null != unitTo && listEffectElt[k].m_byType == 101)
			{
				unitTo.AddAffectEffectID(listEffectElt[k].m_nAffectEffectID, val_elt);
			}
		}
	}
	
	/// <summary>
	/// Reverses the constructor's side effects: removes the tracked looping effect and unregisters
	/// every type 101 element from the target, then marks the buff invalid.
	/// </summary>
	public void End()
	{
		if( uidEff != -1)
		{
			EffectSys.EffManager.single.RemoveEff( uidEff);
		}
		
		int len = listEffectElt.Count;
		for( int k = 0; k < len; k++)
		{
			if( listEffectElt[k].m_byType == 101)
			{
				// Uses the stored value so the removal matches exactly what the constructor
				// registered.
				target.RemoveEffectID(listEffectElt[k].m_nAffectEffectID, dict_real_val[ (JClass.LJAttrTypeEnum)(int)listEffectElt[k].m_byType]);
			}
		}
		
		uidEff = -1;
		valide = false;
	}

	public bool IsOverTime()
	{
		if( timeLength < 0)
		{
			return false;
		}
		
		// Expired once elapsed level-load time reaches timeLength; a zero length is therefore over
		// on the first check.
		if( Time.timeSinceLevelLoad - timeToStart < timeLength)
		{			
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Returns 1 for no sign (-1) or when the unit carries no matching sign of type 1.
	/// </summary>
	public static float CalculateSign(UnitBattle attacker, UnitBattle unit, int signID, byte skillLevel)
	{
		if (signID == -1)
			return 1f;
	
		int buffID = -1;
		foreach( int sID in unit.triggerSigns)
		{
			if( signID == sID)
			{				
		        FastBuf.MagicSign_config triggerInfo = ConfigMgr.getInstance().getByEntry<FastBuf.MagicSign_config>(signID);
		        // Type 1 returns its DMG as the multiplier at once; type 2 records its effect id
		        // and stops scanning; other types keep scanning.
		        if ( triggerInfo.Type == 1) return triggerInfo.DMG;
                else if ( triggerInfo.Type == 2)
                {
                    buffID = (int)triggerInfo.EffectID;
                    break;
                }
			}
		}
		
		if( buffID != -1)
		{
			// A type 2 sign applies its effect as a hit buff from attacker to unit at the skill
			// level, and the multiplier stays 1.
			World.single.AddAndCheckHitBuff((short)buffID, attacker, unit, skillLevel, 1, true, true, true);
		}
		return 1f;
	}
} // class Buff
