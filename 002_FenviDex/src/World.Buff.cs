/*
 * Manages buffs held by units and the opening sequence of a common boss fight. Adding a buff sets
 * its stack, registers it in dicBuff, the target's dicBuffs and, when shown, the icon maps, then
 * recomputes the unit's values from every live buff of the same type. Clearing a buff undoes those
 * steps in reverse, and the per-frame update clears expired buffs through the same path. For boss
 * fights, one coroutine spawns the party and boss at field markers, a second plays the camera
 * intro, and the boss update pushes heroes out of the boss's radius and separates crowded enemies.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EffectSys;
using UtilSys;
using ContainerSys;

using JDict;
using UnityEngine;


public partial class World : MonoBehaviour
{
    /// <summary>
    /// Tears a buff down in a fixed order: End, drop its trigger sign, recompute abnormal state and
    /// every element type it touched, then remove it from the unit's and the world's maps. An
    /// unknown uid returns at once.
    /// </summary>
    public void ClearBuff(int uid)
    {
        Buff buff;
        if (!dicBuff.TryGetValue(uid, out buff))
            return;

        buff.End();

        var u = buff.target;

        u.triggerSigns.Remove(buff.info.SignID);

        // The buff is still in dicBuff here, so these recomputations count it only if it still
        // reports valide after End().
        _CalcBuffAbnormal((AbnormalState)buff.info.AbState, buff.target);

        var _buff_to_calc = new List<short>();
        foreach (var ee in buff.listEffectElt)
        {
            _CalcBuffElt(ee.m_byType, u);

            _buff_to_calc.Add(ee.m_byType);
        }

        if(buff.target != null)
        {
            // Ability values are recomputed once for all touched types instead of once per
            // element.
            buff.target.CalcAbilityByType(_buff_to_calc);

            buff.target.dicBuffs.Remove(uid);
        }

        dicBuff.Remove(uid);

        // The icon page is refreshed only when the buff was showing an icon.
        if (dicBuffForIcon.ContainsKey(uid))
        {
            dicBuffForIcon.Remove(uid);
            if (PagePlay.obj)
            {
                PagePlay.obj.RefreshBuffIcon(u);
            }
        }

        dicBuffNetForIcon.Remove(buff.uidNet);
    }
    /// <summary>
    /// Clears at most one buff, the first whose first effect type matches. The loop must stop there
    /// because ClearBuff removes from dicBuff, which is being enumerated.
    /// </summary>
    public void ClearBuffByType(JClass.LJAttrTypeEnum type)
    {
        foreach (var b in dicBuff.Values) {
            if (b.info.EffType1 == (int)type)
            {
                ClearBuff(b.uid);
                break;
            }
        }
    }
    /// <summary>
    /// Does a linear scan over the values instead of a key lookup, and stops at the first buff
    /// whose uid matches.
    /// </summary>
    public void ReviseBuffTime(int uid, float timeToStart)
    {
        foreach (var value in dicBuff.Values)
        {
            if (value.uid == uid)
            {
                value.timeToStart = timeToStart;
                break;
            }
        }
    }
    public void ReviseBuffTime(HashSet<int> uids, float timeToStart)
    {
        foreach (var uid in uids)
        {
            ReviseBuffTime(
                uid,
                timeToStart
            );
        }
    }
    //clear all buffs of a unit
    public void ClearUnitBuff(long unitUID)
    {
        // Uids are collected first because ClearBuff removes from dicBuff, which cannot change
        // while it is being enumerated.
        var list = new List<int>();

        foreach (var b in dicBuff.Values)
        {
            if (b.target.uid != unitUID)
                continue;
            list.Add(b.uid);
        }

        foreach (var uid in list)
        {
            ClearBuff(uid);
        }
    }
    /// <summary>
    /// Returns null when the net uid is absent. Only buffs shown with an icon are entered in this
    /// map, by _add_buff.
    /// </summary>
    public Buff GetBuffByNetUID(int uidNet)
    {
        Buff buff;
        dicBuffNetForIcon.TryGetValue(uidNet, out buff);
        return buff;
    }
    /// <summary>
    /// Removes the visual effects of the target's icon buffs. Buffs with a negative length keep
    /// theirs, and resetting uidEff to -1 stops a second call from removing the same effect again.
    /// </summary>
    public void RemoveBuffEff(UnitBase target)
    {
        foreach (var b in dicBuffForIcon)
        {
            if (b.Value.target != target)
                continue;
            if (b.Value.uidEff == -1)
                continue;
            if (b.Value.timeLength < 0f)
                continue;

            EffectSys.EffManager.single.RemoveEff(b.Value.uidEff);
            b.Value.uidEff = -1;
        }
    }
    public List<Buff> TryGetUnitBuffForIcon(UnitBattle tar)
    {
        var ret = new List<Buff>();
        foreach (var b in dicBuffForIcon)
        {
            if (b.Value.target != tar)
                continue;
            ret.Add(b.Value);
        }
        return ret;
    }
    /// <summary>
    /// Net ids of buffs added with net_sync false are left out, because _add_buff marks those
    /// do_not_sync.
    /// </summary>
    public List<int> TryGetUnitBuffNetIDForIcon(UnitBattle tar)
    {
        var ret = new List<int>();
        foreach (var b in dicBuffNetForIcon)
        {
            if (b.Value.target != tar)
                continue;
            if (b.Value.do_not_sync)
                continue;

            ret.Add(b.Key);
        }
        return ret;
    }
    /// <summary>
    /// curBuff is the last buff that _add_buff fully applied, so this reports that buff's stack, or
    /// 0 before any.
    /// </summary>
    public int GetCurbuffStack()
    {
        if (curBuff == null)
            return 0;
        return curBuff.curStack;
    }
    /// <summary>
    /// Applies one buff and returns its uid, or -1 when the target is null or dead, the id is -1,
    /// or a stack trigger cancels it. Reaching the configured stack count can replace the buff with
    /// its next buff through recursion.
    /// </summary>
    private int _add_buff(short id, UnitBattle unitFrom, UnitBattle unitTo, byte lv, byte grade, bool show_icon, bool net_sync, float dur_ratio, float val_ratio, int dupl_idx)
    {
        if (null == unitTo)
        {
            return -1;
        }
        if (id == -1)
        {
            return -1;
        }
        if (unitTo.Died())
        {
            return -1;
        }
        var newBuff = new Buff(id, unitFrom, unitTo, lv, grade, dur_ratio, val_ratio, dupl_idx);
        if (net_sync == false)
        {
            newBuff.do_not_sync = true;
        }


        Buff oldBuff;
        var info = newBuff.info;

        // Reapplying a uid already present ends the old buff and replaces it. With info.stack 3
        // and an old stack of 2, the new buff gets 3; with info.stack 1 it stays at 1.
        if (dicBuff.TryGetValue(newBuff.uid, out oldBuff))
        {
            oldBuff.End();
            if (info.stack == 1)
            {
                newBuff.curStack = info.stack;
            }
            else
            {
                newBuff.curStack = oldBuff.curStack + 1;
            }
            dicBuff[newBuff.uid] = newBuff;
        }
        else
        {
            newBuff.curStack = 1;
            dicBuff.Add(newBuff.uid, newBuff);
        }

        // Example: stack 3 reached with NextBuffID 12 clears this buff and applies buff 12 with
        // the same arguments, returning its uid. Without a next id the stack is clamped to 3.
        // Because a stack of 1 always meets a limit of 1, such a buff chains at once when a next
        // id exists.
        if (newBuff.curStack >= info.stack)
        {
            if (info.NextBuffID >= 0)
            {
                ClearBuff(newBuff.uid);

				int rex = _add_buff((short)info.NextBuffID, unitFrom, unitTo, lv, grade, show_icon, net_sync, dur_ratio, val_ratio, dupl_idx);
				return rex;
            }
            else
            {
                newBuff.curStack = info.stack;
            }
        }
        // A skill fired by this stack count cancels the buff. It is cleared from all maps and -1
        // is returned.
        if (unitTo.TriggerSkillStart(JDict.TriggerSkillType.ByBuffStack, null, newBuff.info.ID, newBuff.curStack))
        {
            if (newBuff != null)
            {
                ClearBuff(newBuff.uid);
            }
            return -1;
        }
        if (unitTo.dicBuffs.ContainsKey(newBuff.uid))
        {
            unitTo.dicBuffs[newBuff.uid] = newBuff;
        }
        else
        {
            unitTo.dicBuffs.Add(newBuff.uid, newBuff);
        }

        curBuff = newBuff;
		
		// The caller's show_icon can only be narrowed. An icon appears only when info is present
		// and its Icon string is non-empty and contains "magic".
		if(newBuff.info != null &&
				newBuff.info.Icon != string.Empty)
		{
			if (newBuff.info.Icon.Contains("magic") == false)
			{
				show_icon = false;
			}
		}
		else
		{
			show_icon = false;
		}
        if (show_icon)
        {
            if (dicBuffForIcon.ContainsKey(newBuff.uid))
            {
                dicBuffForIcon[newBuff.uid] = newBuff;
            }
            else
            {
                dicBuffForIcon.Add(newBuff.uid, newBuff);
            }

            if (dicBuffNetForIcon.ContainsKey(newBuff.uidNet))
            {
                dicBuffNetForIcon[newBuff.uidNet] = newBuff;
            }
            else
            {
                dicBuffNetForIcon.Add(newBuff.uidNet, newBuff);
            }
        }

        // Any time-stop, stun or sleep element resets the unit's button state. One match is
        // enough, hence the break.
        foreach (var eltValue in newBuff.listEffectElt)
        {
            if (eltValue.m_byType == (int)JClass.LJAttrTypeEnum.TimeStop
                || eltValue.m_byType == (int)JClass.LJAttrTypeEnum.Stun
                || eltValue.m_byType == (int)JClass.LJAttrTypeEnum.Sleep)
            {
                unitTo.btnState = UnitBattle.ButtonState.None;
                break;
            }
        }

        if (newBuff.info.AbState != 0)
        {
            unitTo.AbnormalBodyColor();
        }

        _CalcBuff(newBuff, unitTo);

        // The sign is added only once, so a reapplied buff does not duplicate it in triggerSigns.
        if (!unitTo.triggerSigns.Contains(newBuff.info.SignID))
            unitTo.triggerSigns.Add(newBuff.info.SignID);

        if (PagePlay.obj
            && show_icon)
        {
            PagePlay.obj.RefreshBuffIcon(unitTo);
        }




        return newBuff.uid;
    }
    /// <summary>
    /// Recomputes the unit's totals for each magic effect type of the buff. HP and skill-energy
    /// types are applied once for instant buffs (timeLength 0), or put on the tick list for timed
    /// ones.
    /// </summary>
    private void _CalcBuff(Buff newBuff, UnitBattle unitTo)
    {
        _CalcBuffAbnormal((AbnormalState)newBuff.info.AbState, unitTo);

        var calc = new List<short>();
        var infoByList = ConfigMgrHelper.GetMagicEffectInfo(newBuff.info);
        foreach (var magicEffect in infoByList)
        {
            var eltValue = magicEffect;

            int type = eltValue.m_byType;

            _CalcBuffElt(type, unitTo);

            calc.Add ((short)(eltValue.m_byType));

            switch((JClass.LJAttrTypeEnum)type)
            {
            case JClass.LJAttrTypeEnum.ChangeHP_Per5s:
            case JClass.LJAttrTypeEnum.ChangeHP:
            case JClass.LJAttrTypeEnum.ChangeHpByRatio:
                // For ChangeHpByRatio the stored value is turned into a ratio by RealBuffVal and
                // multiplied by hpMax. If that gives 0.1 and hpMax is 2000, the unit changes by
                // 200 HP. Other HP types apply the stored value directly.
                if(newBuff.timeLength == 0f)
                {
                    float fv = 0;
                    if(newBuff.dict_real_val.TryGetValue((JClass.LJAttrTypeEnum)type, out fv))
                    {
                        unitTo.ChangeHP(
                            type == (int)(JClass.LJAttrTypeEnum.ChangeHpByRatio) ?
                            BattleBuffUtil.RealBuffVal(fv) * unitTo.hpMax : fv, true);
                    }
                }
                else
                {
                    AddChangeTickUnit(unitTo);
                    unitTo.ChangeHpSpByBuff();
                }
                break;
            case JClass.LJAttrTypeEnum.SkEnergyChange_Per5s:
            case JClass.LJAttrTypeEnum.SkEnergyChange:
                if(newBuff.timeLength == 0f)
                {
					// Energy is taken from the element's level and grade value, not from
					// dict_real_val as the HP case does.
					float v = eltValue.GetLvValue(newBuff.lv, newBuff.grade);
                    unitTo.AddSkillEnergy(v);
                }
                else
                {
                    AddChangeTickUnit(unitTo);
                    unitTo.ChangeHpSpByBuff();
                }
                break;
            default:
                break;
            }
        }

        if (unitTo != null)
        {
            unitTo.CalcAbilityByType(calc);
        }
    }
    /// <summary>
    /// Rebuilds one abnormal-state slot from every valid buff on the unit with that state. Any
    /// timed buff (length 0 or more) gives WithBodyCol and ends the scan. Buffs with a negative
    /// length give only OnlyEff, and no match writes None.
    /// </summary>
    private void _CalcBuffAbnormal(AbnormalState abState, UnitBattle unitTo)
    {
        if (abState == AbnormalState.None)
            return;

        ABNState state = ABNState.None;
        foreach (var b in dicBuff.Values)
        {
            if (unitTo != b.target)
                continue;
            if (!b.valide)
                continue;

            if (b.info.AbState == (int)abState)
			{
				if (b.timeLength < 0f)
				{
					state = ABNState.OnlyEff;
				}
				else
				{
					state = ABNState.WithBodyCol;
					break;
				}
            }
        }

        unitTo.abnormal[(int)abState] = state;
    }
    /// <summary>
    /// Sets buffVal[typeTo] to the unit's base attribute plus the stacked values of matching
    /// elements. Example: buffs worth 5 at stack 2 and 5 at stack 1 give 15, and a base of 10 gives
    /// 25.
    /// </summary>
    private void _CalcBuffElt(int typeTo, UnitBattle unitTo)
    {
        float sum = 0f;
        float interval = 0f;

        foreach (Buff b in dicBuff.Values)
        {
            if (unitTo != b.target)
                continue;
            if (!b.valide)
                continue;

            // Instant buffs are skipped because _CalcBuff already applied them once. A missing
            // real value counts as 0.
            foreach (var eltValue in b.listEffectElt)
            {
                if (typeTo != eltValue.m_byType)
                    continue;

                //INSTANT TICK HIDE   
                if (b.timeLength == 0f)
                {
                    continue;
                }

                float rv = 0;
                if(b.dict_real_val.TryGetValue((JClass.LJAttrTypeEnum)(int)eltValue.m_byType, out rv))
                {
                }
                else
                {
                    rv = 0;
                }
                sum += rv * b.curStack;
                // When several elements match, the interval of the last one scanned wins.
                interval = eltValue.m_fInterval;
            }
        }

        // The bounds check comes after the sum, so types beyond buffVal are scanned but never
        // written.
        if (typeTo >= unitTo.buffVal.Length)
        {
            return;
        }

        unitTo.buffVal[typeTo] = sum + unitTo.attrData[typeTo];
        // The per-5s HP and energy types keep their existing interval.
        if (typeTo != (int)JClass.LJAttrTypeEnum.ChangeHP_Per5s && typeTo != (int)JClass.LJAttrTypeEnum.SkEnergyChange_Per5s)
        {
            unitTo.buffInterval[typeTo] = interval;
        }

        // Invisibility and polymorph switch on any positive total and switch off otherwise, so
        // they follow the current sum.
        if (typeTo == (int)JClass.LJAttrTypeEnum.Invisible)
        {
            if (sum > 0)
            {
                unitTo.StartGhost();
            }
            else
            {
                unitTo.EndGhost();
            }
        }
        else if (typeTo == (int)JClass.LJAttrTypeEnum.Polymorph)
        {
            if (sum > 0)
            {
                if (!unitTo.sheep)
                    unitTo.ChangeSheep(); // 인스턴스 생성
            }
            else
            {
                if (unitTo.sheep)
                    unitTo.sheep.mustDestroy = true; // 인스턴스 삭제 예약
            }
        }
    }
    /// <summary>
    /// Cuts each invisibility buff on the unit so that at most CUT_HIDE_BUFF_TIME of its length
    /// remains. Setting timeToStart to now - (timeLength - CUT) makes timeToStart + timeLength
    /// equal now + CUT. Example: length 10, cut 1, now 100 moves a start of 95 to 91. Buffs already
    /// past that point are not moved.
    /// </summary>
    public void CutHideBuff(long unitUID)
    {
        foreach (var b in dicBuff.Values)
        {
            if (b.target.uid != unitUID)
                continue;
            for (int ei = 0; ei < b.listEffectElt.Count; ei++)
            {
                if (b.listEffectElt [ei].m_byType == (int)JClass.LJAttrTypeEnum.Invisible 
                    && b.timeToStart > Time.timeSinceLevelLoad - ( b.timeLength - CUT_HIDE_BUFF_TIME))
                {
					b.timeToStart = Time.timeSinceLevelLoad - ( b.timeLength - CUT_HIDE_BUFF_TIME);
                }
            }
        }
    }
    /// <summary>
    /// Does nothing once appraisal has completed or the finish report is delayed, so buffs freeze
    /// then.
    /// </summary>
    private void _update_buff()
    {
        if (appreciate_complete || delayingReportFinish)
            return;

        var delBuff = new List<int>();

        foreach (var b in dicBuff.Values)
        {
            // A one_time_live buff survives its first expired check, which clears the flag, and is
            // removed on the next.
            if (b.IsOverTime())
            {
                if(b.one_time_live)
                {
                    b.one_time_live = false;
                    continue;
                }

                delBuff.Add(b.uid);
            }
        }

        // Removal is deferred to this second loop because ClearBuff changes dicBuff.
        foreach (int t in delBuff)
        {
            ClearBuff(t);
        }
    }

    /// <summary>
    /// Fills the true and false keys of both tag-in maps, then sorts hero special effects by side.
    /// The first resource marker adds a debuff to the opposing side's list (!friendly), and the
    /// second adds a buff to the hero's own side.
    /// </summary>
    private void CheckTagInEff()
    {
        tagin_buff.Add(true, new List<JShort>());
        tagin_buff.Add(false, new List<JShort>());

        tagin_debuff.Add(true, new List<JShort>());
        tagin_debuff.Add(false, new List<JShort>());

        foreach (var x in this.dicCharUID.Values)
        {
            // Unity's bool conversion also skips units whose objects have been destroyed.
            if (false == x)
                continue;
            if (null == x.info)
                continue;
            if (x.IsHero == false)
                continue;

            var heroRes = x.info.Res.ToLower();
            if (heroRes.Contains("tyburn"))
            {
                tagin_debuff[!x.friendly].Add(ConfigMgrHelper.GetSpecialEff(x.info , 0));
                continue;
            }

            if (heroRes.Contains("samanda"))
            {
                tagin_buff[x.friendly].Add(ConfigMgrHelper.GetSpecialEff(x.info , 0));
                continue;
            }
        }
    }
    public static void ToggleShowCollision()
    {
    }
    public static void UpdateVisualCollision()
    {
    }

    /// <summary>
    /// Plays the boss intro on unscaled time, so timeScale does not slow it. It shows the paused
    /// boss, then pans to each hero in turn, then fades a full-screen image in and out while
    /// control passes to the main hero.
    /// </summary>
    IEnumerator _common_boss_first_scene()
    {
        this.fps = this.gameObject.AddComponent<FPSChecker>();

        PagePlayDungeon.obj.cgButtons.gameObject.SetActive(false);

        //서로 바라보게 한다.
        for (int i = 0; i < 3; ++i)
        {
            if (raid_first_scene_hero[i] == null)
                continue;
            raid_first_scene_hero[i].transform.position = pos_heroes[i];
            raid_first_scene_hero[i].RotateTo(pos_boss);
            raid_first_scene_hero[i].ChangeState(UnitBattle.State.Normal);
        }
        listEnemy[0].transform.position = pos_boss;
        listEnemy[0].RotateTo(pos_heroes[0]);
        // The boss is posed on the first frame of its Blitz state if it has that animation,
        // otherwise of Normal, and held paused until loading ends.
        if (listEnemy[0].IsExistAni(UnitBase.AniCat.Blitz))
            listEnemy[0].ChangeState(UnitBattle.State.Blitz);
        else
            listEnemy[0].ChangeState(UnitBattle.State.Normal);
        listEnemy[0].SetAniPos(0f);
        listEnemy[0].PauseAni();
        float totalTime = 28;

        cam.SetTarget(listEnemy[0].transform);
        cam.StartSpecial(FieldCamera.Mode.Introduce, listEnemy[0].transform, 0f, 0f, totalTime);
        cam.intro_rate = 0f;
        cam.intro_euler_s = BOSS_RAID_S0;
        cam.intro_euler_e = BOSS_RAID_E0;
        cam.intro_look_s = BOSS_RAID_L0;
        cam.intro_look_e = BOSS_RAID_L0;
        cam.intro_dist = BOSS_RAID_D0;

        // Waits as long as the loading page object exists, so the music and the pan start only
        // after loading.
        while (PageLoading.obj)
            yield return null;

        MusicContainer.single.Stop();
        MusicContainer.single.Play("ambush", true);

        listEnemy[0].SetAniPos(0f);
        listEnemy[0].ResumeAni();

        if (listEnemy[0].IsHero)
            PagePlayDungeon.obj.StartSubtitle(listEnemy[0].info, -1f);
        else
            PagePlayDungeon.obj.StartSubtitle(listEnemy[0].monsterInfo, -1f);

        float elapsed = 0;

        while (elapsed < SHOW_BOSS_TIME)
        {
            // Rate is computed before elapsed grows, so it starts at 0 and the last frame stays
            // just below 1.
            float rate = elapsed / SHOW_BOSS_TIME;
            elapsed += Time.unscaledDeltaTime;
            cam.intro_rate = rate;
            yield return null;
        }

        // The timer is released by this same name once the fade-in is done.
        AddTimerEvent(0.03f, 16, "raid_first_scene");

        string[] heads = new string[] { "우리가 간다", "대성 통곡 중", "의리에 산다" };
        string[] nicks = new string[] { "로리엔", "불로소득", "후치친구" };
        for (int i = 0; i < 3; ++i)
        {
            if (raid_first_scene_hero[i] == null)
                continue;
            // The fixed subtitle text appears only when there is no account or its UID is -1.
            if (Info.jAccountInfo == null || Info.jAccountInfo.m_nAccountUID == -1)
            {
                PagePlayDungeon.obj.StartSubtitle(heads[i], nicks[i], -1f);
            }
            elapsed = 0f;
            cam.intro_rate = 0f;

            raid_first_scene_hero[i].PlayAnimation(UnitBase.AniCat.Warming);
            raid_first_scene_hero[i].SetAniPos(0.3f);
            cam.ex_target = raid_first_scene_hero[i].transform;
            cam.intro_euler_e = HERO_RAID_ES;
            cam.intro_look_e = HERO_RAID_LS;
            cam.intro_dist.y = HERO_RAID_D.x;

            // The first hero's shot starts from the boss framing, and each later shot starts from
            // the previous hero. That hero slot must therefore be set.
            if (i == 0)
            {
                cam.posStatic = pos_boss;
                cam.intro_euler_s = BOSS_RAID_E0;
                cam.intro_look_s = BOSS_RAID_L0;
                cam.intro_dist.x = BOSS_RAID_D0.y;
            }
            else
            {
                cam.posStatic = raid_first_scene_hero[i - 1].transform.position;
                cam.intro_euler_s = HERO_RAID_EE;
                cam.intro_look_s = HERO_RAID_LE;
                cam.intro_dist.x = HERO_RAID_D.y;
            }

            float time_length = i == 0 ? MOVING_HERO_TIME : MOVING_NEXT_HERO_TIME;
            while (elapsed < time_length)
            {
                float rate = elapsed / time_length;
                elapsed += Time.unscaledDeltaTime;
                cam.intro_rate = rate;
                yield return null;
            }

            cam.intro_rate = 0f;
            // After the move the camera holds on the hero with a fixed start and end framing for
            // SHOW_HERO_TIME.
            cam.posStatic = cam.ex_target.position;
            cam.intro_euler_s = HERO_RAID_ES;
            cam.intro_euler_e = HERO_RAID_EE;
            cam.intro_look_s = HERO_RAID_LS;
            cam.intro_look_e = HERO_RAID_LE;
            cam.intro_dist = HERO_RAID_D;
            elapsed = 0f;
            while (elapsed < SHOW_HERO_TIME)
            {
                float rate = elapsed / SHOW_HERO_TIME;
                elapsed += Time.unscaledDeltaTime;
                cam.intro_rate = rate;
                yield return null;
            }
        }

        PagePlay.obj.imgFull.gameObject.SetActive(true);
        elapsed = 0;
        // The white overlay fades from alpha 0 to 1 over RAID_FADE_IN, which hides the switch of
        // camera target and mode.
        while (elapsed < RAID_FADE_IN)
        {
            float rate = elapsed / RAID_FADE_IN;
            elapsed += Time.unscaledDeltaTime;
            PagePlay.obj.imgFull.color = new Color(1f, 1f, 1f, rate);
            yield return null;
        }

        cam.SetTarget(mainHero.transform);
        cam.mode = FieldCamera.Mode.None;
        cam.enableUnitBrain = true;

        ReleaseTimer("raid_first_scene");

        PagePlayDungeon.obj.cgButtons.gameObject.SetActive(true);
        enableAuto = true;

        // The fade-out counts down from RAID_FADE_OUT to 0, so alpha runs from 1 to 0. isRaidFade
        // is set after the first yielded frame, and again after the loop in case no frame ran.
        elapsed = RAID_FADE_OUT;
        while (elapsed > 0f)
        {
            float rate = elapsed / RAID_FADE_OUT;
            elapsed -= Time.unscaledDeltaTime;
            PagePlay.obj.imgFull.color = new Color(1f, 1f, 1f, rate);
            yield return null;

            if (!cam.isRaidFade)
                cam.isRaidFade = true;
        }
        if (!cam.isRaidFade)
            cam.isRaidFade = true;
        PagePlay.obj.imgFull.gameObject.SetActive(false);
        raid_first_scene_complete = true;

        fight_started = true;
    }
    /// <summary>
    /// Spawns the party and the boss at the StartHero and EnemyWait markers, then sets up the
    /// dungeon UI. One frame is yielded per field event and per skill icon name.
    /// </summary>
    IEnumerator _start_common_boss()
    {
        this.enableAuto = false;

        raid_first_scene_hero = new UnitBattle[3];

        FieldEvent[] evts = FindObjectsOfType<FieldEvent>();
        Vector3 pos_base = Vector3.zero;
        foreach (FieldEvent evt in evts)
        {
            switch (evt.event_category)
            {
                case FieldEvent.Category.StartHero:
                    pos_base = evt.transform.position;
                    break;
                case FieldEvent.Category.EnemyWait:
                    pos_boss = evt.transform.position;
                    break;
            }
        }

        // Hero slots are placed from the start marker toward the boss. Example: base (0,0,0) and
        // boss (0,0,10) put slot 0 at (0,0,4). The reversed direction, turned 25° about Y, puts
        // slot 1 near (-0.85,0,2.19) and slot 2 near (-1.69,0,0.37).
        Vector3 dir = pos_boss - pos_base;
        dir.Normalize();
        pos_heroes[0] = pos_base + dir * 4f;
        dir = Quaternion.Euler(0f, 25f, 0f) * -dir;
        pos_heroes[1] = pos_heroes[0] + dir * 2f;
        pos_heroes[2] = pos_heroes[0] + dir * 4f;

        foreach (FieldEvent evt in evts)
        {
            switch (evt.event_category)
            {
                case FieldEvent.Category.StartHero:
                    // Heroes are spawned only for a valid account UID. All of them start at slot
                    // 0, and only slot 0 of the intro array is filled here; the intro skips null
                    // slots.
                    if (FenviDex.JNetClient.Obj.m_nAccountUID != -1)
                    {
                        heroes = new UnitBattle[fightData.Units.Units.Count];

                        int cnt = 0;
                        foreach (JClass.JUnitInfo u in fightData.Units.Units)
                        {
                            heroes[cnt] = AddUnit(
                                Info.jAccountInfo.m_nAccountUID,
                                u,
                                evt.transform,
                                true,
                                UnitBattle.ControlBy.User,
                                fightData.Units.GuildSkillInfo
                                );

                            if (eWorldType == World.Type.GuildDun)
                            {
                                var rr = (float)Info.GuildDunHeroHpRate(u.m_nUnitUID);
                                if (rr <= 0f)
                                {
                                    GameDebug.LogError("Guild Dungeon Party Unit Invalid HP!");
                                }
                                heroes[cnt].hp_prev_rate = rr;
                            }

                            cnt++;
                        }
                        for (int i = 0; i < heroes.Length; ++i)
                        {
                            heroes[i].transform.position = pos_heroes[0];
                        }
                        mainHero = heroes[0];
                        raid_first_scene_hero[0] = mainHero;
                        cam.SetTarget(mainHero.transform);
                    }
                    break;
                case FieldEvent.Category.EnemyWait:
                    // enemyId stays -1 outside guild dungeons, so this case breaks without
                    // spawning a boss.
                    Int16 enemyId = -1;
                    float boss_hr = 1f;
                    if (eWorldType == Type.GuildDun)
                    {
                        if (Info.jGuildDunInfo != null)
                        {
                            // The boss starts at the guild's stored HP ratio. Example: CurHP 300
                            // of MaxHP 1000 gives 0.3.
                            boss_hr = (float)Info.jGuildDunInfo.CurHP / (float)Info.jGuildDunInfo.MaxHP;
                            if (boss_hr <= 0f)
                            {
                                GameDebug.LogError("Guild Boss Invalid HP!");
                            }
                        }

                        var gdunInfo = Info.GetGuildDunAwardConfig();

                        if (gdunInfo == null)
                        {
                            JLog.FATAL("Invalid Guild Dun ID!! - ");
                            break;
                        }

                        enemyId = (Int16)gdunInfo.GuildBossID;
                    }

                    if (enemyId == -1 || enemyId == 0)
                        break;

                    enemies = new UnitBattle[1];

                    UnitBattle enemy = AddUnit(
                        enemyId,
                        evt.transform,
                        false,
                        UnitBattle.ControlBy.AI);

                    enemy.zone = evt.zone;
                    enemy.structMove = true;

                    ActionUnitInfo ai = ActionInfo.single.GetUnit(enemy.info.ActionID);

                    enemy.scale = ai.size.z;
                    enemy.isBoss = true;
                    enemy.catInit = UnitBase.AniCat.Blitz;
                    enemy.hp_prev_rate = boss_hr;
                    raidBoss = enemy;

                    enemies[0] = enemy;
                    break;
            }

            // The far clip and the UI init run after each field event, not once after the loop.
            cam.GetComponent<Camera>().farClipPlane = 35f;

            if (PagePlayDungeon.obj)
            {
                PagePlayDungeon.obj.initCommonBossUI_After_All_AddUnits();
            }

            yield return null;
        }

        if (PagePlayDungeon.obj)
        {
            var skillicons = PagePlayDungeon.obj.GetMyHeroSkillIconNames();

            foreach (var skillIconName in skillicons)
            {
                yield return null;
            }

            PagePlayDungeon.obj.ChangePortrait();

            if (heroes.Length > 0 && heroes[0] != null)
                PagePlayDungeon.obj.SetHPRate(heroes[0].GetCurHPRate(), true);
        }

        show_battle_title = true;

        AddDamageRate(0f);
    }
    /// <summary>
    /// Per-frame boss update. It runs HP/SP ticks, pushes friendly units out of the boss radius,
    /// separates crowded enemies, then updates effects, light and timers.
    /// </summary>
    private void _update_common_boss()
    {
        _update_hp_sp_change_tick();

        if (listEnemy.Count > 0)
        {
            pos_raid_boss = listEnemy[0].transform.localPosition;
            // Friendly units are pushed outward until they are needLength from the boss. Both
            // positions are flattened to y 0, so height does not add to the measured
            // distance.
            float needMoveLength = listEnemy[0].GetMoveRateByAirMode() * MIN_RAID_BOSS_LENGTH;
            Vector3 von = pos_raid_boss;
            von.y = 0f;
            foreach (UnitBattle u in listFriendly)
            {
                Vector3 voh = u.transform.localPosition;
                Vector3 voh_ = voh;
                voh_.y = 0f;
                Vector3 del = voh_ - von;
                if (del.magnitude < needMoveLength)
                {
                    // Example: with needMoveLength 3, a unit at a flat distance of 2 moves 1
                    // outward and keeps its own height. A unit exactly at the boss centre has a
                    // zero direction and is not moved.
                    float diff = needMoveLength - del.magnitude;
                    voh += del.normalized * diff;
                    u.transform.localPosition = voh;
                }
            }
        }

        _collect_distance_from_hero();
        _prevent_duplicate_unit();

        _remove_consume_effect();

        _update_light();

        _update_timer();
    }
    /// <summary>
    /// The friendly side targets enemies in the zone, and the other side targets friendly units.
    /// </summary>
    public List<UnitBattle> GetTargetList(bool friendly)
    {
        return friendly ? listEnemyZone : listFriendly;
    }
    /// <summary>
    /// Pushes each pair of live, movable enemies apart on the XZ plane. Overlapping pairs get half
    /// the overlap plus a time-based ramp that fades to 0 at minDist beyond touching. The push is
    /// scaled by the slower move rate.
    /// </summary>
    private void _prevent_duplicate_unit()
    {
        float minDist = 1f;
        int cnt = listEnemyZone.Count;
        for (int i = 0; i < cnt; ++i)
        {
            UnitBattle a = listEnemyZone[i];
            Vector2 v2a = new Vector2(a.transform.localPosition.x, a.transform.localPosition.z);
            if (a.hp <= 0f)
                continue;
            float ra = a.GetMoveRateByAirMode();
            if (ra <= 0f)
                continue;
            ActionUnitInfo aai = ActionInfo.single.GetUnit(a.info.ActionID);
            bool aa = !aai.heavy && a.IsStepAni(UnitBase.AniCat.Max);
            for (int j = i + 1; j < cnt; ++j)
            {
                UnitBattle b = listEnemyZone[j];
                if (b.hp <= 0f)
                    continue;
                float rb = Mathf.Min(b.GetMoveRateByAirMode(), ra);
                if (rb <= 0f)
                    continue;
                Vector2 v2b = new Vector2(b.transform.localPosition.x, b.transform.localPosition.z);
                Vector2 dist = v2b - v2a;
                float diameter = a.radiusRoad + b.radiusRoad;
                float diameter_w = diameter + minDist;
                float dm = dist.magnitude;
                if (dm > diameter_w)
                    continue;

                dist.Normalize();
				float defaultDist = 0f;
                if (dm < diameter)
					defaultDist = (diameter - dm) * 0.5f;
                // Example: radii 0.5 and 0.5 give a diameter of 1. At dm 0.6 the push is 0.2 + 1 *
                // dt * 2. At dm 1.5 only the ramp applies, at half strength, and beyond 2 there is
                // no push.
                float inc = 1f - Mathf.Max(0f, (dm - diameter) / minDist);
                defaultDist += inc * Time.deltaTime * 2;
                defaultDist *= rb;

                ActionUnitInfo bai = ActionInfo.single.GetUnit(b.info.ActionID);
                bool bb = !bai.heavy && b.IsStepAni(UnitBase.AniCat.Max);
                // Each unit moves in the opposite direction, but only when it is not heavy and
                // IsStepAni(AniCat.Max) holds for it, so the other unit may still move alone.
                if (aa) a.Move((dist * (-defaultDist)));
                if (bb) b.Move((dist * (defaultDist)));
            }
        }
    }
    /// <summary>
    /// Only chest objects are kept in listGameObj.
    /// </summary>
    void AddBoxToScene(ChestObj gbo, GameObjectType type)
    {
        if (gbo && type == GameObjectType.Chest)
        {
            listGameObj.Add(gbo);
        }
    }
    /// <summary>
    /// Replaces the placed world objects with traps from the dungeon's '|'-separated TrapID list,
    /// matched by index. Trap entries beyond the count of worldObjs are skipped. Each new object
    /// copies the position, rotation, scale and SeeThrough settings of the object it matches.
    /// </summary>
    IEnumerator GenerateWorldObjects()
    {
        FastBuf.Distribution_config dungeon_config = ConfigMgr.getInstance().getByEntry<FastBuf.Distribution_config>(Info.curSelectedDunID);
        if (dungeon_config == null)
        {
            GameDebug.LogWarning(string.Format("Dungeon {0} has no trap distribution config", Info.curSelectedDunID));
            yield return null;
        }
        else
        {
            var traps = dungeon_config.TrapID.Split('|');
            for (var i = 0; i < traps.Length; ++i)
            {
                if (worldObjs.Count <= i)
                {
                    continue;
                }
                else
                {
                    // int.Parse throws on an entry that is not a number, which stops the
                    // coroutine.
                    var entryID = int.Parse(traps[i]);
                    var articleCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Article_config>(entryID);
                    var gbo = GameBaseObj.GenerateGameObj((GameObjectType)articleCfg.Type, entryID);
                    GameObject v = worldObjs[i].gameObject;
                    SeeThrough seeThrough = v.GetComponent<SeeThrough>();
                    if(seeThrough != null)
                    {
                        SeeThrough addSeeThrough = gbo.gameObject.AddComponent<SeeThrough>();
                        addSeeThrough.size = seeThrough.size;
                        addSeeThrough.use_z = seeThrough.use_z;
                        addSeeThrough.check_bottom = seeThrough.check_bottom;
                        addSeeThrough.enabled = true;
                    }

                    gbo.gameObject.transform.localPosition = v.transform.localPosition;

                    gbo.gameObject.transform.localRotation = v.transform.localRotation;
                    gbo.gameObject.transform.localScale = v.transform.localScale;
                    gbo.TheWorld = this;
                    gbo.Init(entryID);
                    if (articleCfg.Type == (int)GameObjectType.Chest)//box
                    {
						AddBoxToScene((ChestObj)gbo, (GameObjectType)articleCfg.Type);
					}
                }
            }
        }
    }

}
