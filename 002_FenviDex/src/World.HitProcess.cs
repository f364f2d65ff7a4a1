/*
 * Resolves one attack's hits into damage, knockback, status effects, energy, drain and reflect,
 * on-screen feedback and a list of Painer packets, and also manages the auto-battle mode and buff
 * application for World. ProcessHit reads the static hit settings (hit_chunk flags, hit_data_eff,
 * hit_data_slow) and the event key's values. It resolves a skill or normal-attack config from the
 * animation, then walks the targets, rolling dodge, crit, parry and status chance with the world's
 * CRandom. A packet is added for each processed hit only while Watcher is active. The auto-battle
 * members keep OperateMode, the toggle button, saved per-dungeon-type settings and, in Raid and
 * TeamRaid, other players' broadcast states in step; the buff methods all funnel into _add_buff.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FastBuf;

public partial class World : MonoBehaviour {

	/// <summary>
	/// 攻击命中处理。返回RPC所需包
	/// </summary>
	/// <param name="dictHitTargets">键为要攻击的对象，键值为此次击中对象的位置和方向</param>
	/// <param name="attacker">发出攻击动作的角色</param>
	/// <param name="aniCreated">攻击动画类型</param>
	/// <param name="for_raid">是否为讨伐战</param>
	public static List<WorldData.Painer> ProcessHit ( Dictionary<UnitBattle, List<HitPosInfo>> dictHitTargets, 
													  UnitBattle attacker, byte aniCreated, bool for_raid,
													  EventSys.EventKey key, EffectSys.Effect effAtk,
													  ref bool isHit, ref bool isDef, 
													  ref float total_drain_hp, ref float total_reflectDmg ) {
		// Compared with hitTarget.def_mode further down, so defence mode applies only when the
		// target's def_mode is true.
		bool cmd=true;

		// Returned to the caller; it stays empty unless Watcher.activated, because packets are
		// only built inside that branch.
		List<WorldData.Painer> net_list = new List<WorldData.Painer>();
		
		// The ref outputs are reset here and only ever set to true inside the loop, so they report
		// whether any target was hit or defended during this call.
		isHit = false;
		isDef = false;

		// 添加修正模式，对角色进行位置或速度的指定
		float slow_revise = 0f;
		// key.values[2] is optional; a positive revise is dropped unless the hit carries the down
		// flag, so only knock-down hits apply it.
		if ( key.values.Length > 2 ) {
			slow_revise = key.values[2];
			if ( (hit_chunk & hit_chunk_down) == 0 && slow_revise > 0 ) {
				slow_revise = 0;
			}
		}

		// key.values[0] is the base damage multiplier and key.values[1] the push distance read per
		// hit, so the key must hold at least two values.
		float dmgBase= key.values[0];

		float dmg_cof = 1f;	// 伤害系数

		float dmgAddition	= 0f;	//< 额外增加伤害的点数，对应表SkillData1的sd_plus_damage
		float dmgRate		= 1f;	//< 伤害率，对应表SkillData1的sd_damage_rate
		float dmgRatio		= 1f;	//< 伤害率修饰，对应表SkillData1的sd_damage_ratio
		float immuneReduceDmg;	//< 免伤率

		JDict.SkillAttrType		kSkillAttr	= (JDict.SkillAttrType)attacker.info.Attr;
		JDict.SkillRangeType	kSkillRange	= (JDict.SkillRangeType)attacker.info.Range;
		JDict.AbStateInfo		kAbState	= new JDict.AbStateInfo();
		
		UnitSkill_config		skillCfg	= null;
		byte		skillLv		= 0;	//< 技能等级
		byte		grade		= 1;	//< 角色等级
		
		// 无视buff列表计算使用的特效，用于计算无视异常状态
		int idx;
		short sMagicEffet = -1;
		// Skill animations ATTACK_1..ATTACK_9 map to slot 0..8; any other animation falls through
		// to the normal-attack check below.
		idx = aniCreated - (int)JDict.MOTION.ATTACK_1;
		if ( idx >= 0 && idx < 9 ) {	// ATTACK_1~ATTACK_9
			skillCfg	= attacker.skill_info[idx];
			dmgAddition	= attacker.skill_add_damage[idx];
			dmgRate		= attacker.skill_damage_rate[idx];
			dmgRatio	= attacker.skill_damage_ratio[idx];
			// charged_power slot 0 holds the first charge ratio, so skill slot idx reads idx+1;
			// e.g. ATTACK_3 gives idx 2 and reads charged_power[3].
			dmg_cof		= attacker.charged_power[idx+1];	// 第一个是蓄力数值，跳过
			kSkillAttr	= (JDict.SkillAttrType)attacker.skill_info[idx].AttrType;
			kSkillRange	= (JDict.SkillRangeType)attacker.skill_info[idx].RangeType;
			// Units with fewer stored skill levels than the slot keep skillLv 0, which the
			// fallback after this block replaces with the level derived from unit exp.
			if ( attacker.unitInfo.m_listSkillLv.Count > idx ) {
				skillLv = attacker.unitInfo.m_listSkillLv[idx];
			}
			List<Int16> intList = ConfigMgrHelper.GetSkillMagicEffect(skillCfg);

			// 若当前角色为敌人，则无视角色当前等级；若当前角色是英雄，并且全英雄等级统一，则也无视角色当前等级，避免后插入BOSS挂技能时出现BOSS等级不一致的问题
			grade = (byte)attacker.unitInfo.m_byUnitGrade;

			// Hit.incBuff picks which of the skill's magic effects this hit may apply; an
			// out-of-range index leaves sMagicEffet at -1, meaning no status effect.
			if ( Hit.incBuff >= 0 && Hit.incBuff < intList.Count ) {
				sMagicEffet = intList [Hit.incBuff];
			}	
		} else	{	// 平砍动作
			// Normal attacks ATTACK..ATTACK_6 map to slot 0..5 of the atk_* arrays; animations
			// outside both ranges keep the defaults (no config, rates of 1, level from exp).
			idx = aniCreated - (int)JDict.MOTION.ATTACK;
			if ( idx >= 0 && idx < 6 ) {	// ATTACK~ATTACK_6
				skillCfg    = attacker.atk_info[idx];
				dmgAddition = attacker.atk_add_damage[idx];
				dmgRate		= attacker.atk_damage_rate[idx];
				dmgRatio	= attacker.atk_damage_ratio[idx];
				kSkillAttr	= (JDict.SkillAttrType)attacker.atk_info[idx].AttrType;
				kSkillRange	= (JDict.SkillRangeType)attacker.atk_info[idx].RangeType;
				List<Int16> intList = ConfigMgrHelper.GetSkillMagicEffect (skillCfg);

				// 若当前角色为敌人，则无视角色当前等级；若当前角色是英雄，并且全英雄等级统一，则也无视角色当前等级，避免后插入BOSS挂技能时出现BOSS等级不一致的问题
				grade = (byte)attacker.unitInfo.m_byUnitGrade;

				if ( Hit.incBuff >= 0 && Hit.incBuff < intList.Count ) {
					sMagicEffet = intList [Hit.incBuff];
				}	
				//平砍技能等级使用玩家等级
				skillLv = (byte)ConfigMgrHelper.GetUnitLv((int)attacker.unitInfo.m_nUnitExp);
			}	// end if(idx)
		}

		// The back attack takes its effect from the unit info instead, overriding anything chosen
		// above whenever Hit.incBuff is not negative.
		if ( aniCreated == (int)JDict.MOTION.ATTACK_BACK ) {
			if ( Hit.incBuff >= 0 ) {
				sMagicEffet = ConfigMgrHelper.GetSpecialEff(attacker.info, Hit.incBuff);
			}
		}

		// skillLv is a byte, so this only catches 0; levels from the skill list that are zero also
		// fall back to the exp-based level.
		if ( skillLv <= 0 ) {
			skillLv = (byte)ConfigMgrHelper.GetUnitLv((int)attacker.unitInfo.m_nUnitExp);
		}

		// Without a valid effect id or config, kAbState stays the default instance created above.
		if (sMagicEffet != -1) {
			MagicEffect_config magicConfig = ConfigMgr.getInstance().getByEntry<MagicEffect_config> (sMagicEffet);
			if (magicConfig != null) {
				kAbState = new JDict.AbStateInfo(magicConfig, skillLv);
			}
		}


		// The rotate attack uses the initial charge in slot 0 instead of a per-skill slot.
		if ( aniCreated == (int)JDict.MOTION.ATTACK_ROTATE ) {
			dmg_cof = attacker.charged_power[0];	// 第一个保存着初次蓄力的倍率
		}
		// Any ratio other than 1 scales the base and clears the stored maximum charge; e.g. base
		// 1.5 with ratio 2 gives 3.
		if ( dmg_cof != 1 ) {
			dmgBase *= dmg_cof;
			attacker.charge_max_power = 0;
		}
					
		// 攻击和精通
		float atk = attacker.GetAttackByType(kSkillAttr);
		float prof = attacker.GetAttackProficientByType(kSkillAttr);

		// 多段命中
		string recordString = string.Empty;
		float recordTime = 0f;
		bool isConsumed = false;
		// With next_time present, the same source can hit a target only once per recorded window.
		// The key is the attacker uid plus either the effect name (eff_group, shared by all
		// effects with that name) or the effect uid with an optional group suffix, e.g. attacker 7
		// and effect 42 give "7_42".
		if ( key.Contains("next_time") ) {
			recordTime = key.GetValue("next_time");
			recordString = attacker.uid.ToString()+"_";
			if ( key.Contains("eff_group") )  {
				recordString += effAtk.eff_name;
			} else {
				recordString += effAtk.uid.ToString();
				if ( key.Contains("group") ) {
					recordString += "_"+key.GetValue("group");
				}
			}
		}

		bool isFlyAway = false;
		// 覆盖击飞方向
		Vector3 pushForce = Vector3.forward;
		// For melee hits the push follows the attacker's facing flattened onto the XZ plane; range
		// hits replace it per target with the reversed hit direction.
		if ( !Hit.isRange ) {
			pushForce = attacker.transform.TransformDirection(Vector3.forward);
			pushForce.y = 0;
			pushForce.Normalize();
		}
		// 击退距离从某个特效到目标的XZ平面距离
		bool push_to_arrive = key.Contains("push_to_arrive");
		Vector2 pos = Vector2.zero;
		float orig_len = 0f;
		if ( push_to_arrive ) {
			EffectSys.EffChild eff_child = effAtk.GetChild("arrived");
			if ( null == eff_child ) {
				push_to_arrive = false;
			} else {
				Vector3	pos_v3 = eff_child.transform.position;
				pos = new Vector2(pos_v3.x, pos_v3.z);
				// The key's value becomes a scale on the target-to-point distance, applied per
				// target below.
				orig_len = key.GetValue("push_to_arrive");
			}
		}

		float fSlowrate = Watcher.ExtractRate( hit_data_slow );

		// 伤害桥段直接使用颜色
		hit_real_col = 0;
		hit_real_str_col = string.Empty;
		// Only one colour is chosen, with blue over purple over green; 0 and an empty suffix mean
		// no colour. Both values are static and feed the body colour, twinkle and hit effect
		// names.
		if ( (hit_chunk & hit_chunk_blue) != 0 ) {
			hit_real_col = 2;
			hit_real_str_col = "blue";
		} else if ( (hit_chunk & hit_chunk_purple) != 0 ) {
			hit_real_col = 3;
			hit_real_str_col = "purple";
		} else if ( (hit_chunk & hit_chunk_green) != 0 ) {
			hit_real_col = 1;
			hit_real_str_col = "green";
		}

		// 无敌时间
		float tuff_time = 0f;
		// Seconds of tuff added to boss or hero targets that are hit without defending; 0 disables
		// it.
		if ( key.Contains("make_tuff") ) {
			tuff_time = key.GetValue("make_tuff");
		}

		total_drain_hp = 0f;
		total_reflectDmg = 0f;

		// pushForce is declared outside this loop, so a value set for one target carries into the
		// next unless it is recomputed.
		foreach ( var hitTarget in dictHitTargets.Keys ) {

			float dongef = attacker.GetDodgeRatio( hitTarget );

			List<HitPosInfo> hitInfos = dictHitTargets[hitTarget];
			if ( null != hitInfos ) {
				foreach ( var hitInfo in hitInfos ) {
					Vector3 pos_v3 = hitInfo.pos;
					Vector3 hitDir = hitInfo.dir;
					float hitPush = key.values[1];

					// A target already holding this record key is skipped entirely, with no
					// damage, effects or packet.
					if ( recordTime > 0 ) {
						if ( hitTarget.ContainsHit(recordString) ) {
							continue;
						}
						hitTarget.RecordHit(recordString, recordTime);
					}

					float riotDmg = 0f;
					bool not_present = false;		// 异常状态未命中
					bool isQueued = false;
					bool hitted	= false;
					bool isParry= false;
					bool isTuff	= false;
					bool isImmune = false;
					bool isDefHit = false;
					// Read before HitLogic so the packet reports whether the target was already
					// jumping when hit.
					bool isPrevJump = hitTarget.jumpBegin != -1;
					float criAddRatio = 1f;
					float parryReduceDmg = 0f;
					
					// 闪避
					bool isMiss = attacker._world.CRandom.RandDouble(0, 1) < dongef;
					if ( !isMiss ) {

						float dmgCrit = attacker.critical_ratio - hitTarget.immuneCritical_ratio;	// 暴击率=自己暴击率-目标的免暴率
						
						// 1 plus the attacker's proficiency minus the larger of the target's
						// attribute and gender reductions; e.g. prof 0.2 with reductions 0.1 and
						// 0.3 gives 0.9, which counts as immune below because it is under 1.
						immuneReduceDmg = 1 + prof - Mathf.Max(
							hitTarget.GetReduceDmgRatioByType(kSkillAttr), 
							hitTarget.GetReduceDmgRatioByGender(attacker.info.Woman) );	// 伤害免疫率

						float parry = BattleBuffUtil.RealBuffVal(hitTarget.buffVal[(int)JDict.AbState.PARRY]);	// 受击招架
						
						float def = hitTarget.GetDefenceByType(kSkillAttr);			// 目标防御力
						
						isImmune	= immuneReduceDmg < 1;
						// Hits flagged as no-damage never count as defended, even when the target
						// is in defence mode.
						bool def_mode = (hit_chunk & hit_chunk_no_dmg) == 0 && hitTarget.def_mode == cmd;

						//巡逻时无防御
						if( single.isTutorial && TalkBoxMgr.single.TutorialIndex==3
							&& World.mainHero.cat != UnitBase.AniCat.Roll) 
						{
							def_mode = true;
							TalkBoxMgr.single.TutorialIndex ++;
						}

						// Defended hits keep 30% of damage in raids and 10% elsewhere.
						float def_ratio = def_mode ? (for_raid ? 0.3f : 0.1f) : 1;	// 伤害系数
						
						// 如果是从模型体的各个部位调用进来的物理击退，则击退向量强制为发生碰撞者指向目标角色的投影向量
						// 还有，击退后不需要投影了，这种type为RANGE的，都是用于击退的
						if ( Hit.isRange ) {
							pushForce = -hitDir;
							pushForce.Normalize();
							// 重设hitDir让打击特效时可以触发的部位远离攻击方
							hitDir = attacker.core.position - pos_v3;
							hitDir.Normalize();
						} else {
							hitDir = attacker.core.position - pos_v3;
							hitDir.Normalize();
						}
						
						if ( hitTarget._aigroup != null ) {
							hitTarget._aigroup.AddHitTime(kSkillRange, 1);
							int rangeType = (int)kSkillRange;
							hitTarget._aigroup.FireEvent(TriggerAI.TriggerAIType.TriggerAIType_HitDistance, rangeType.ToString());
						}
						

						// Each hit lowers a monster attacker's desire by DesireDes, floored at 0;
						// e.g. desire 5 and DesireDes 8 give 0.
						if ( !attacker.friendly ) {
							if ( attacker.monsterInfo != null ) {
								if ( attacker.desire - attacker.monsterInfo.DesireDes >= 0 ) {
									attacker.desire -= attacker.monsterInfo.DesireDes;
								} else {
									attacker.desire = 0;
								}
							}
						}
						
						// 以击退参照进行击退距离的调整
						if ( push_to_arrive ) {
							// Push runs from the target to the arrival point and scales with the
							// distance; e.g. 4 units with a key value of 0.5 gives a push of 2.
							pushForce = new Vector3(pos.x, 0, pos.y) - hitTarget.transform.localPosition;
							pushForce.y = 0f;
							hitPush = pushForce.magnitude * orig_len;
							pushForce.Normalize();
						}
											
						// 暴击
						if ( attacker._world.CRandom.RandDouble(0, 1) < dmgCrit ) {
							criAddRatio = attacker.criticalAttack_ratio;
						} else {
							criAddRatio = 1f;
						}
						
						// 招架反伤
						if ( attacker._world.CRandom.RandDouble(0, 1) < parry ) {
							isParry = true;
							parryReduceDmg = hitTarget.parry_reduceDmg;
						} else {
							isParry = false;
							parryReduceDmg = 0;
						}
						
						float minratio = ConfigMgrHelper.GetOldStaticConfig("MinDamageRatio");
						
						// A cube buff sets the multiplier to 0 and sheep scales it by 0.67; the
						// floor of 1 applied below still leaves such hits at least 1 damage before
						// later multipliers.
						float shepubuff = 1;
						if(hitTarget.buffVal[(int)JDict.AbState.CUBE] > 0)//立方体Buff状态的话 免疫所有伤害
							shepubuff = 0;
						if ((bool)hitTarget.sheep)//羊状态的话 伤害变低
							shepubuff *= 0.67f;

						// minratio of attack always gets through and the rest scales with attack
						// over defence; e.g. atk 100, def 60, minratio 0.2 gives 20 + 40*0.8 = 52,
						// and with dmgRatio 1.5 and dmgAddition 10 becomes 88.
						float left = atk * minratio; // + 基础攻击力依赖于武器等级
						left += Mathf.Max(0, atk - def) * (1 - minratio);
						left = left * dmgRatio + dmgAddition;

						float thisDamage = shepubuff * left * dmgRate * 
										   immuneReduceDmg *
										   criAddRatio - parryReduceDmg;

						// Continuing the example, 88 with dmgBase 1.2 and a defended def_ratio of
						// 0.1 gives 10.56; the floor is 1.
						float hitDmg = Mathf.Max(1, thisDamage * dmgBase * def_ratio);	// 最终伤害

						// 如果攻击者中了施加伤害增加的buff，则最终生成的伤害额外提高一定程度
						if ( attacker.buffVal[101] > 0 ) {
							hitDmg *= 1 + attacker.EnhanceDamageRatio(hitTarget);
						}


						hitDmg *= BattleBuffUtil.PercentRevise(RECOVER_HP_RATE_FOR_ABYSS); //愤怒盾牌小兵 抗回复型BUFF

						// 版本1.2.7追回：计算攻击者面向对受击者是否是“被夹击”，如果是则获得性能参数
						if ( null != skillCfg ) {
							// Applied only when a skill or attack config was resolved above.
							hitDmg *= Buff.CalculateSign(attacker, hitTarget, skillCfg.SignID, skillLv);
						}

						// 添加外部伤害调节系数，如果是自己的话，增加系统里设定的己方倍率，如果是是为了不影响对方的感官也增加了敌人的倍率配置
						if ( hitTarget.friendly ) {
							hitDmg *= attacker._world.hitOtherRate;
						} else {
							hitDmg *= attacker._world.hitSelfRate;
						}

						// During the unfinished tutorial battle, damage from non-hero attackers is
						// replaced by a random integer from 5 to 29, since the integer
						// Random.Range excludes its upper bound.
						if( single.isTutorial && !TalkBoxMgr.single.FinishBattle && !attacker.IsHero )
						{
							hitDmg = UnityEngine.Random.Range(5, 30);
						}

						// 如果是格挡系统发起的攻击，则不回充伤害
						if ( (hit_chunk & hit_chunk_no_dmg) == 0 ) {
							
							// The attacker gains SkillEnergyHit times its recovery ratio, capped
							// by a dmgBase of 1; the target gains energy by the share of max HP
							// lost, e.g. 50 damage on 1000 max HP gives a factor of 5, raised
							// further only when the world's extra HP ratio times 0.4 exceeds 1.
							if ( ! def_mode ) {
								float atker_recover = ConfigMgrHelper.GetOldStaticConfig("SkillEnergyHit");
								
								// 攻击到自己残血则加速回能
								atker_recover *= attacker.skenergy_reco_ratio;
								
								// 最小回复是施放一般攻击增加的能量
								attacker.AddSkillEnergy (atker_recover * Mathf.Min(1, dmgBase));

								// 版本解锁二阶段：对手造成一次伤害只增加自己HP的百分比*一倍
								// 被攻击者获得能量=“配置数值*能量恢复倍率*攻击者本次造成的伤害/被攻击者最大生命值*100”
								hitTarget.AddSkillEnergy (ConfigMgrHelper.GetOldStaticConfig("SkillEnergyHitted") * hitTarget.skenergy_reco_ratio * (hitDmg / hitTarget.hpMax * 100f) * Mathf.Max(1f, attacker._world.GetAdditionalHPRatio(hitTarget.friendly, false) * 0.4f));
							
							} else {
								// 自己防御成功的时候获得少量的能量
								hitTarget.UseSkillEnergy (ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDefence"), 0);
								
								// 处理受击时触发技能
								hitTarget.TriggerSkillStart (JDict.TriggerSkillType.ByDefence, attacker, -1, -1 );
							}
						}
						
						// 减速状态从0至1，等待Update计时恢复
						hitTarget.slowDown = fSlowrate;
						
						// 计算技能异常状态是否命中
						if ( sMagicEffet >= 0 && !hitTarget.Died() ) {
							hitted = attacker._world.CRandom.RandDouble(0, 1) <= attacker.GetAbStateRatio(hitTarget, kAbState);
							
							// 屏蔽前防御状态和格挡状态下的异常状态添加
							if ( (hit_chunk & hit_chunk_no_dmg) == 0 ) {
								if ( hitTarget.state == UnitBattle.State.Def 
									 || hitTarget.state == UnitBattle.State.Blocking ) {
									hitted = false;
								}
							}
						}
						
						// 确定是否有Buff异常
						isQueued = hitTarget.buffVal[(int)JDict.AbState.QUEUE] != 0;
						
						// Halved after the push_to_arrive distance is computed, so heavy units
						// also travel half of that.
						if ( ActionInfo.single.GetUnit(hitTarget.info.ActionID).heavy ) {
							hitPush *= 0.5f;	// 重型单位击退减半
						}
						
						// 只造成异常而不造成伤害的技能，则不进行伤害和格挡响应
						if ( (hit_chunk & hit_chunk_no_dmg) == 0 ) {
							// The rival rate adds a share of the damage before riotRatio scales
							// the total; e.g. hitDmg 100, rival 0.2, riotRatio 1 gives 120.
							float park = hitDmg * attacker._world.RivalRate(attacker, hitTarget);	// 试炼竞技加成
							riotDmg = (hitDmg + park) * attacker._world.riotRatio;

							// On-hit trigger skills start before HitLogic applies the damage, so
							// they see the target's pre-hit state.
							attacker.TriggerSkillStart (JDict.TriggerSkillType.ByHit, hitTarget, -1, -1);

							hitTarget.HitLogic(pushForce, riotDmg, hitPush, slow_revise, (hit_chunk & hit_chunk_down) != 0, isQueued);		// 承受伤害
							hitTarget.AddActiveHitBuff( skillCfg, attacker, hitTarget, skillLv, grade ); // 计算主动攻击Buff
							hitTarget.AddPassiveHitBuff( attacker );

							// Only damage to friendly, non-assist units is accumulated, as a
							// fraction of their max HP.
							if ( hitTarget.friendly && !hitTarget.IsAssist ) {
								attacker._world.AddDamageRate(riotDmg / hitTarget.hpMax);
							}

							// 启动衰减，攻击类技能在使用后的5秒内攻击发生衰减
							if ( null == skillCfg && !def_mode ) {
								attacker.last_nor_hit_time = attacker.timeSinceLevelLoad;
								attacker.CheckExtensionPenaltyRollInHit();
							}
						} else	// 格挡系统发动的攻击，打到不掉血
						if ( !hitTarget.IsTuffMode() || def_mode ) {	// 进入霸体的时候不会被击飞
							hitTarget.push += new Vector2(pushForce.x, pushForce.z) * hitPush;
						}
						
						// 异常状态响应显示
						if ( hitted ) {
							Hit_2_Buff(sMagicEffet, attacker, hitTarget, skillCfg, skillLv, grade, false);
						} else if ( sMagicEffet >= 0 ) {
							not_present = true;
						}
						
						if ( not_present && PagePlay.obj ) {
							PagePlay.obj.AddWord(pos_v3, STR.Get("UI0696"));
						}
						
						if ( isParry && PagePlay.obj ) {
							PagePlay.obj.AddWord(pos_v3, STR.Get("UI24120"));
						}
						
						// 击飞回初始位置
						if ( (hit_chunk & hit_chunk_flyto_ori1) != 0 && hitTarget.hp == 0 ) {
							attacker._world.FlyToOri(attacker, hitTarget, "flyto_ori");
						}

						if ( attacker._world.isTutorial && !hitTarget.friendly	) {
							PageMgr.CheckAutoStartTalkBox(EAutoStartType.eAttackHit,string.Empty);
						}
						
						// 如果是格挡系统发起的攻击，则不回血
						if ( (hit_chunk & hit_chunk_no_dmg) == 0 ) {
							if ( attacker.buffVal[(int)JDict.AbState.DRAINHP] > 0 
								 || attacker.buffVal[(int)JDict.AbState.DRAINHP_FIXED] > 0 ) {
								if ( !def_mode ) {
									float drain_hp = BattleBuffUtil.RealBuffVal(attacker.buffVal[(int)JDict.AbState.DRAINHP])*hitDmg + attacker.buffVal[(int)JDict.AbState.DRAINHP_FIXED];
									drain_hp *= attacker._world.GetAdditionalHPRatio(attacker.friendly, true);
									attacker.ChangeHP (drain_hp, false);
									total_drain_hp += drain_hp;
								}
							}
							
							// 版本1.2.7追回：反伤叠加中毒和攻击力增幅减益，均只在攻击发生时考虑，后两者的反伤值固定
							if ( ! attacker.IsGodMode() ) {
								if ( hitTarget.buffVal[(int)JDict.AbState.REFLECTDMG] > 0 
								   || hitTarget.buffVal[(int)JDict.AbState.REFLECTDMG_FIXED] > 0 
								   || attacker.buffVal[(int)JDict.AbState.REFLECTPOISION] > 0 ) {
									// The target's percentage reflect plus the attacker's poison
									// reflect scale the damage, then the flat reflect is added;
									// e.g. a combined rate of 0.1 on 200 damage plus 5 gives 25,
									// stored as a negative total.
									float reflectDmg = BattleBuffUtil.RealBuffVal(hitTarget.buffVal[(int)JDict.AbState.REFLECTDMG]+attacker.buffVal[(int)JDict.AbState.REFLECTPOISION])*hitDmg + hitTarget.buffVal[(int)JDict.AbState.REFLECTDMG_FIXED];

									// 教程中的出生英雄不会收到反伤
									if ( attacker._world.isTutorial && mainHero == hitTarget ) {
										reflectDmg = 0f;
									}
									
									// 掉血触发
									attacker.ChangeHP(-reflectDmg, false);
									
									// 累计返还伤害到通知包
									total_reflectDmg -= reflectDmg;
								}
							}
						}
						
						// 霸体状况进行调整
						isTuff = hitTarget.IsTuffMode();
						
						// 霸体效果显示
						if ( ! def_mode && tuff_time > 0 ) {
							if ( hitTarget.isBoss || hitTarget.IsHero ) {
								hitTarget.timeToTuff = Mathf.Max(hitTarget.timeToTuff, hitTarget.timeSinceLevelLoad + tuff_time);
							}
						}
						
						// With the body-colour flag the colour is applied directly; otherwise the
						// target twinkles unless it is already being coloured or effects are
						// turned off.
						if ( (hit_chunk & hit_chunk_body_col) != 0 ) {
							hitTarget.BodyColor( hit_real_col );
						} else if ( !hitTarget.IsBodyColoring() && (hit_chunk & hit_chunk_no_eff) == 0 ) {
							hitTarget.Twinkle( hit_real_col );
						}

						// 格挡优先发动
						if ( def_mode ) {
							string effdef_name = "hit_defence";
							EffectSys.EffManager.single.Add (effdef_name, hitTarget.transform, false);
							isDef = true;
							isDefHit = true;
							// Blocking runs when the target is trying to block and the skill is
							// not a pressure attack; otherwise the target only flashes and the
							// camera shakes.
							if ( isFlyAway || (hitTarget.tryBlocking && (skillCfg == null || !skillCfg.PressureAttack)) ) {
								isFlyAway = false;
								attacker._world.Blocking (attacker, hitTarget);
							} else {
								hitTarget.Twinkle (0.15f, 2);	// 色调加强受击
								cam.StartQuake(0.4f);
							}
						} else {
							isHit = true;
							// 受击表现
							if ( (hit_chunk & hit_chunk_no_eff) == 0 ) {
								string strEffShot = string.Empty;
								// Values under 255 pick a numbered custom effect, e.g. 7 gives
								// "hit_custom07"; otherwise slash, inverted slash or blow is used
								// with the colour suffix, e.g. "hit_slashblue".
								if ( hit_data_eff < 255 ) {
									strEffShot = "hit_custom"+hit_data_eff.ToString("00");		// 受击特效
								} else {
									if ( (hit_chunk & hit_chunk_slash) != 0 ) {
										strEffShot = (hit_chunk & hit_chunk_inv) != 0 ? "hit_slashinv" : "hit_slash";
									} else {
										strEffShot = "hit_blow";
									}
									strEffShot += hit_real_str_col;
								}
								
								EffectSys.Effect effshot = EffectSys.EffManager.single.Add (strEffShot, pos_v3);
								if ( effshot ) {
									// Turns the effect toward the attacker along the hit direction
									// computed earlier.
									effshot.transStarter.LookAt (pos_v3 + hitDir);
								}
							}
						}
					}	// end 闪避
					
					// 消耗伤害
					if ( attacker._world.listConsumeEff.Contains(effAtk.uid) ) {
						isConsumed = true;
						
						// 直接销毁该特效
						if ( (hit_chunk & hit_chunk_consume_one) != 0 ) {
							// With the consume-one flag the effect is removed next frame and taken
							// off the list; otherwise a removal is queued by transUnit and
							// consume_uid.
							EffectSys.EffManager.single.RemoveEffNextFrame(effAtk.uid);
							attacker._world.listConsumeEff.Remove(effAtk.uid);
						} else {
							// 发起集中销毁
							attacker._world.listRemoveEff.Add ( new ConsumeUID(effAtk.transUnit, effAtk.consume_uid) );
						}
					}
					
					
					if ( (hit_chunk & hit_chunk_no_dmg) == 0 ) {
						// The number is shown negated and rounded; misses and immune hits are
						// flagged for display.
						PagePlay.obj.AddDamage(pos_v3, -Mathf.RoundToInt(riotDmg), hitTarget.friendly, criAddRatio > 1, isMiss, isImmune, false, false);
					}
					
					if ( single.isTutorial && attacker.IsHero ) {
						// Hero hits are counted until AtkCheckCount; reaching it starts the
						// coroutine that guides the player to use a skill.
						if ( TalkBoxMgr.single.AtkCount <= TalkBoxMgr.single.AtkCheckCount) {
							TalkBoxMgr.single.AtkCount++;
							//使用完第二次平砍后 使用技能
							if(TalkBoxMgr.single.AtkCount == TalkBoxMgr.single.AtkCheckCount)
							{
								attacker.StartCoroutine(attacker.GuideUseSkill());
							}
						}
					}
					
					/////////////////////////////
					// for Abyss Watcher
					/////////////////////////////
					
					if ( Watcher.activated ) {
						// 注入目标
						UnitToWatch unit_to_watch = Watcher.GetUnit( hitTarget.uid );
						// Units being watched resubmit their animation and angle so observers stay
						// in step with the hit.
						if ( unit_to_watch != null ) {
							unit_to_watch.Submit( (ushort)(UnitToWatch.chunk_ani|UnitToWatch.chunk_angle) );
						}
						
						WorldData.Painer painer = new WorldData.Painer();
						// 归属
						painer.uidNetChar = hitTarget.GetNetCharUID();
						
						// 造价形体
						painer.idBuff = sMagicEffet;
						
						// 伤害
						painer.dmg = Mathf.CeilToInt(riotDmg);				//< [查看器]伤害
						painer.energy = (byte)hitTarget.CurSkillEnergy;		//< [查看器]下个必杀转换比率
						painer.hp_rate = Watcher.CompressHPRate( hitTarget.GetCurHPRate() );	//< [查看器]uint16hp比率
						
						// 标志位
						if ( not_present ) {
							painer.option |= WorldData.Painer.option_immune_buff;
						}
						if ( hitted ) {
							painer.option |= WorldData.Painer.option_success_buff;
						}
						if ( isPrevJump ) {
							painer.option |= WorldData.Painer.option_prev_jump;
						}
						if ( criAddRatio > 1 )	{
							painer.option |= WorldData.Painer.option_cri;
						}
						if ( isMiss ) {
							painer.option |= WorldData.Painer.option_dodge;
						}
						if ( isImmune ) {
							painer.option |= WorldData.Painer.option_immune;
						}
						if ( hitTarget.hp <= 0 ) {
							painer.option |= WorldData.Painer.option_die;
						}
						// Only one of freeze, defence or tuff is flagged, in that order of
						// precedence; the blocking flag needs a defended hit on a target in
						// Blocking state.
						if ( isQueued ) {
							painer.option |= WorldData.Painer.option_freeze;
						}
						else if ( isDefHit ) {
							painer.option |= WorldData.Painer.option_def;
							if ( hitTarget.state == UnitBattle.State.Blocking ) {
								painer.option |= WorldData.Painer.option_blocking;
							}
						} else if ( isTuff ) {
							painer.option |= WorldData.Painer.option_tuff;
						}
						if ( isParry ) {
							painer.option |= WorldData.Painer.option_parry;
						}
						
						// 对角色的形变
						painer.jump = Watcher.CompressPush( slow_revise );
						
						// Unit and hit positions, direction and push are compressed into the
						// packet's small fields.
						Vector3 unitPosition = hitTarget.transform.localPosition;
						painer.unit_pos[0] = Watcher.CompressPos( unitPosition.x );
						painer.unit_pos[1] = Watcher.CompressHeight( unitPosition.y );
						painer.unit_pos[2] = Watcher.CompressPos( unitPosition.z );
						
						// 受击点
						painer.hit_pos[0] = Watcher.CompressPos(pos_v3.x);	//< [查看器]受击
						painer.hit_pos[1] = Watcher.CompressHeight(pos_v3.y);
						painer.hit_pos[2] = Watcher.CompressPos(pos_v3.z);
						
						painer.hit_dir[0] = Watcher.CompressDir(pushForce.x);		//< [查看器]角度
						painer.hit_dir[1] = Watcher.CompressDir(pushForce.y);
						painer.hit_dir[2] = Watcher.CompressDir(pushForce.z);
						painer.hit_push = Watcher.CompressPush(hitPush);		//< [查看器]推力
						
						painer.idSkill = skillCfg != null ? (short)skillCfg.SkillID : (short)0;		//< [查看器]技能ID
						painer.skill_lv = skillLv;
						painer.grade = grade;
						net_list.Add(painer);
					}
					// Ends the inner loop after one processed position, so each target takes at
					// most one hit per call.
					break;
				}	// end isTargetHit
			}	// end targsetPresent
			
			// A consumed effect stops the remaining targets from being hit.
			if ( isConsumed ) {
				break;
			}
		}
		return net_list;
	}

#region 自动战斗

	/// <summary>
	/// 自动战斗状态
	/// <para>注意：只有HAND模式要使模型可操作！</para>
	/// </summary>
	[HideInInspector]
	public FightOperateMode OperateMode {
		get { return operateMode; }
		// Assigning the mode also updates the dungeon page's auto toggle when that page exists.
		set {
			operateMode = value;
			if ( PagePlayDungeon.obj != null && PagePlayDungeon.obj.tggAuto != null ) {
				PagePlayDungeon.obj.tggAuto.SetAuto((int)value);
			}
		}
	}

	/// <summary>
	/// 是否自动状态，以属性名AUTO为准
	/// </summary>
	public bool IsAuto {
		// ASSIST counts as auto too; IsAssist separates it.
		get { return OperateMode == FightOperateMode.AUTO || OperateMode == FightOperateMode.ASSIST; }
	}
	/// <summary>
	/// 是否自动助战状态，以属性名ASSIST为准
	/// </summary>
	public bool IsAssist {
		get { return OperateMode == FightOperateMode.ASSIST; }
	}


	/// <summary>
	/// 运行时状态检查game obj的自动标志，如发现变化则广播
	/// </summary>
	public void CheckPartyAuto(int uid) {
		// GUILD_DUNGEON没有AUTO，且共闯一关
		if ( eWorldType != Type.Raid && eWorldType != Type.TeamRaid ) {
			// Party auto states only apply in Raid and TeamRaid.
			return;
		}

		// The uid parameter is used only for this Watcher check.
		if ( ! Watcher.IsEnableProcess(uid) ) {
			return;
		}

		List<JClass.JBossUserInfo> userinfos = null;
		switch ( eWorldType ) {
		case Type.Raid:
			userinfos = Info.raidUsers;
			break;
		case Type.TeamRaid:
			userinfos = Info.teamRaidUsers;
			break;
		}

		if ( null == userinfos ) {
			return;
		}

		// For each recorded account state, find that other player and flip their heroes whose
		// controller disagrees with it.
		foreach ( var pai in dicAutoParty ) {

			foreach ( JClass.JBossUserInfo userinfo in userinfos ) {
				if ( userinfo == null ) {
					continue;
				}
				if ( Info.isMyAccount(userinfo) ) {
					continue;
				}
				if ( userinfo.m_nAccountUID == pai.Key ) {
					foreach ( JClass.JUnitInfo unitinfo in userinfo.m_listUnitList ) {
						UnitBattle hero;
						if ( dicCharUID.TryGetValue(unitinfo.GetNetCharUID (userinfo.m_nAccountUID), out hero ) ) {
							
							if ( hero.summoned ) {
								continue;
							}
							
							if ( hero.gameObject.activeSelf == false ) {
								continue;
							}

							// A nonzero state moves a player-controlled hero to AI only when it
							// has no pressed button and is not forced to move; a zero state
							// returns an AI hero to player control.
							if ( pai.Value != 0 && hero.control_by == UnitBattle.ControlBy.PLAYER ) {
								if ( hero.btnState == UnitBattle.ButtonState.None && ! hero.mustMoving ) {
									hero.ToggleAuto();
								}
							} else if ( pai.Value == 0 && hero.control_by == UnitBattle.ControlBy.AI ) {
								hero.ToggleAuto();
							}
							
						}
					}
					// Account uids are assumed unique, so the search stops at the first match.
					break;
				}
			}
		}
	}

	/// <summary>
	/// 直接向BossServer广播自己的自动状态，如果有改变
	/// </summary>
	public void CheckReportAuto() {
		// GUILD_DUNGEON没有AUTO，且共闯一关
		if ( eWorldType != Type.Raid && eWorldType != Type.TeamRaid ) {
			return;
		}

		// The last mode is stored before broadcasting, so each change is sent once.
		if ( lastOperateMode != OperateMode ) {
			lastOperateMode = OperateMode;
			FenviDex.JBossClient.Obj.BroadCastAuto(Info.jAccountInfo.m_nAccountUID, (int)OperateMode);
		}
	}

	/// <summary>
	/// 收到BossUser的广播之后，记录下来到字典里
	/// </summary>
	public void RecvAutoState(long uidAcc, int isAuto) {
		// The player's own broadcasts are ignored; others' latest states overwrite earlier ones.
		if ( Info.jAccountInfo.m_nAccountUID == uidAcc ) {
			return;
		}
		if ( dicAutoParty.ContainsKey(uidAcc) ) {
			dicAutoParty[uidAcc] = isAuto;
		} else {
			dicAutoParty.Add (uidAcc, isAuto);
		}
	}

	/// <summary>
	/// 根据按钮进行自动状态的切换，要考虑到副本状态
	/// </summary>
	public void SetAutoFromButton() {
		if ( PagePlayDungeon.obj == null || PagePlayDungeon.obj.tggAuto == null ) {
			return;
		}

		Any3D.AddGUIEffect(PagePlayDungeon.obj.tggAuto.transform, "btnpressround");

		// Adds one to the mode's integer value and wraps to HAND when the result is 3.
		int state = (int)OperateMode+1;
		if ( state == 3 ) {
			OperateMode = FightOperateMode.HAND;
		} else {
			OperateMode = (FightOperateMode)state;
		}

		int opMode = (int)OperateMode;
		// The new mode is saved under a key per dungeon type; types not listed here are not saved.
		switch ( curDunType ) {
		case JDict.EDunType.eMax:
			PlayerSettingAccount.SetInt("Battle_is_auto_normal", opMode);
			break;
		case JDict.EDunType.eDunNomal:
		case JDict.EDunType.eDunElite:
			PlayerSettingAccount.SetInt("Battle_is_auto_dungeon1", opMode);
			break;
		case JDict.EDunType.eDunLabyrinth:
			PlayerSettingAccount.SetInt("Battle_is_auto_maze", opMode);
			break;
		case JDict.EDunType.eRaid:
			PlayerSettingAccount.SetInt("Battle_is_auto_raid", opMode);
			break;
		case JDict.EDunType.eDunGuild:
			PlayerSettingAccount.SetInt("Battle_is_auto_guild_dun", opMode);
			break;
		case JDict.EDunType.eTeamRaid:
			PlayerSettingAccount.SetInt("Battle_is_auto_team_raid", opMode);
			break;
		}
	}

	/// <summary>
	/// 初始化auto状态，将HAND状态写成0，而ASSIST写成2去掉1状态
	/// </summary>
	void InitAutoState(FightOperateMode operate = FightOperateMode.HAND) {
		// Assigning first also syncs the toggle button before any override below.
		OperateMode = operate;

		// 如果是高速战斗，则直接使用AUTO功能。review:暂时通过jAccountInfo判断
		if ( Info.jAccountInfo != null && Info.jAccountInfo.m_autoPlayedCount >= 0 ) {

			OperateMode = FightOperateMode.AUTO;
			return;
		}

		// Saved values default to 0 and are cast directly to FightOperateMode; types not listed
		// keep the operate argument.
		switch ( curDunType ) {
		case JDict.EDunType.eMax:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_normal", 0 );
			break;
		case JDict.EDunType.eDunNomal:
		case JDict.EDunType.eDunElite:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_dungeon1", 0 );
			break;
		case JDict.EDunType.eDunLabyrinth:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_maze", 0 );
			break;
		case JDict.EDunType.eAbyss:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_abyss", 0 );
			break;
		case JDict.EDunType.eRaid:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_raid", 0 );
			// Raids also restore the auto-revive flag from PlayerPrefs.
			is_auto_raid_revial = PlayerPrefs.GetInt("is_auto_raid_revial", 0) != 0;
			break;
		case JDict.EDunType.eDunGuild:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_guild_dun", 0 );
			break;
		case JDict.EDunType.eTutorial:
			OperateMode = FightOperateMode.HAND;
			break;
		case JDict.EDunType.eTeamRaid:
			OperateMode = (FightOperateMode)PlayerSettingAccount.GetInt("Battle_is_auto_team_raid", 0 );
			break;
		}
	}

#endregion //- 自动战斗

#region 打Buff
	/// <summary>
	/// 添加BUFF，增加确定质能运损的系数
	/// </summary>
	public int AddBuff(short id, UnitBattle unitFrom, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool net_sync = true, int dupl_idx = 0) {
		// Both ratios are 1, so the buff applies at full duration and value.
		return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, net_sync, 1f, 1f, dupl_idx);
	}
	/// <summary>
	/// 质能运损之buff系数:`dur_ratio`是关于时间长短，`val_ratio`是关于数值大小。
	/// </summary>
	public int AddBuffWithAllRatio(short id, UnitBattle unitFrom, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool net_sync, float dur_ratio, float val_ratio, int dupl_idx = 0) {
		// Duration ratio is clamped to 0..1 and value ratio floored at 0; e.g. 1.5 and -0.2 become
		// 1 and 0.
		return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, net_sync, Mathf.Clamp(dur_ratio, 0f, 1f), Mathf.Max(0f, val_ratio), dupl_idx);
	}
	/// <summary>
	/// 质能运损之持续时间系数
	/// </summary>
	public int AddBuffWithDurationRatio(short id, UnitBattle unitFrom, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool net_sync, float dur_ratio, int dupl_idx = 0) {
		return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, net_sync, Mathf.Clamp(dur_ratio, 0f, 1f), 1f, dupl_idx);
	}
	/// <summary>
	/// 质能运损之buff影响数值表现力系数
	/// </summary>
	public int AddBuffWithValRatio(short id, UnitBattle unitFrom, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool net_sync, float val_ratio, int dupl_idx) {
		return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, net_sync, 1f, Mathf.Max(0f, val_ratio), dupl_idx);
	}
	/// <summary>
	/// 添加攻击命中状态Buff。[版本>1.2.7]恢复额削弱Buff生效
	/// </summary>
	public int AddAndCheckHitBuff(short id, UnitBattle attacker, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool inform = false, bool net_sync = true, int dupl_idx = 0) {
		// Returns -1 when either unit is null or the ability-state ratio is negative; with no
		// effect config found, the buff is still added.
		if ( null != unitTo && null != attacker ) {
			bool present = true;
			MagicEffect_config effect = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(id);
			if ( effect != null ) {
				JDict.AbStateInfo kAbState = new JDict.AbStateInfo();
				
				kAbState = new JDict.AbStateInfo(effect, lv);
				present = attacker.GetAbStateRatio(unitTo, kAbState) >= 0;
			}
			if ( present ) {
				return _add_buff(id, attacker, unitTo, lv, grade, show_icon, net_sync, 1f, 1f, dupl_idx);
			}
		}
		return -1;
	}
	/// <summary>
	/// Team Buff
	/// </summary>
	public HashSet<int> AddTeamBuff(short id, UnitBattle unitFrom, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool net_sync = true) {
		// Without a group the buff goes to unitTo alone; ids returned from all units are merged,
		// so duplicates appear once.
		UnitBattle[] units = GetUnitGroup(unitTo);
		HashSet<int> effectIds = new HashSet<int>();
		// 非NET友方无team
		if ( units == null ) {
			int iRet = AddBuff(id, unitFrom, unitTo, lv, grade, show_icon, net_sync, 0);
			effectIds.Add (iRet);
			return effectIds;
		}
		foreach ( UnitBattle unit in units ) {
			if ( unit == null ) {
				continue;
			}
			int iRet = AddBuff(id, unitFrom, unit, lv, grade, show_icon, net_sync, 0);
			effectIds.Add (iRet);
		}
		
		return effectIds;
	}

	/// <summary>
	/// Team Debuff
	/// </summary>
	public void EndTeamBuff(UnitBattle unitFrom, int effectID) {
		// 技能方所属联队
		UnitBattle[] units = GetUnitGroup(unitFrom);
		// This clears the effect from every unit in the caster's group. Null entries are
		// skipped, as in AddTeamBuff.
		if ( units != null && units.Length > 0 ) {
			// The group comes from the caster rather than the buffed unit, and nothing is cleared
			// when GetUnitGroup returns null.
			for ( int i = 0, size = units.Length; i < size; i++ ) {
				if ( units[i] != null ) {
					units[i].ClearUpBuffByID(effectID);
				}
			}
		}
	}

	/// <summary>
	/// 添加Buff
	/// </summary>
	public void General_Add_Buff( short idBuff, byte lv, byte grade, UnitBattle unitFrom, UnitBattle target, MagicEffect_config effCfg, byte skillIdx ) {
		if ( null == target || null == effCfg ) {
			return;
		}
		
		// Team Buff
		if ( effCfg.Party == 1 ) {
			AddTeamBuff ( idBuff, unitFrom, target, lv, grade, true );
		} else {
			AddBuff ( idBuff, unitFrom, target, lv, grade, true, true, 0 );
		}
	}
	#endregion //- 打Buff

}
