/*
 * Runs the named events of a skill's timeline for one world perception. The constructor fills a
 * table that maps event names to handler methods, so a caller can look up a key and invoke the
 * handler with a unit, effect child, event key, animation entry and skill. The handlers share
 * mutable state. set_slash, set_sphere and set_cylinder store a hit shape, center and radius that
 * a later hit event reads, so a shape event has to run before hit. make_eff remembers the effect
 * it spawned so trans_eff can adjust it. PoolClear hands the shape objects back to the view and
 * resets the shared fields.
 */
using System;
using System.Collections.Generic;
using TalnoTec.IXRANOWorld.States;
using EngineCore;
using EngineCore.Simulater;
using JDRModel;
using CoreMath;
using FastBuf;
using System.Linq;
using TalnoTec.IXRANOWorld.CommonData;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// A pooled object. Its hit-shape fields describe only the most recently configured shape,
    /// because every shape event overwrites them.
    /// </summary>
    public class JDRSkillManager : ObjectPoolBase
    {
        /// <summary>
        /// A name already bound is never rebound. If the name exists and this delegate is not
        /// stored under any key, an error is logged. If the delegate is already stored under any
        /// key, the call does nothing. Only a new name is added.
        /// </summary>
        public void RegisterRunable(string name, CallEvent runable)
        {
            if (dicRunable.ContainsKey(name) && !dicRunable.ContainsValue(runable))
            {
                JDRDebug.LogError("Duplicated key used! " + name);
            }
            else if (!dicRunable.ContainsKey(name))
            {
                dicRunable.Add(name, runable);
            }
        }
        /// <summary>
        /// Removing a name that is not in the table does nothing, because Dictionary.Remove returns
        /// false for a missing key.
        /// </summary>
        private void UnregisterRunable(string name)
        {
            dicRunable.Remove(name);
        }

        /// <summary>
        /// Set by each shape event to its add_buff value cast to int, or to -1 when that event has
        /// no add_buff. PoolClear resets it to -1.
        /// </summary>
        public int incBuff = -1;

        /// <summary>
        /// Set from the range flag of the latest shape event. PoolClear sets it back to true.
        /// </summary>
        public bool isRange = true;
        /// <summary>
        /// Chooses the shape EventHit tests against: true uses slashAtk, false uses capsuleAtk. It
        /// also decides whether BuildHitChunk sets the slash bit.
        /// </summary>
        public bool isSlash = true;

        /// <summary>
        /// Taken from Per.View on the first sphere or capsule event and reused after that.
        /// PoolClear releases it.
        /// </summary>
        public Capsule capsuleAtk = null;
        /// <summary>
        /// Taken from Per.View on the first slash event and reused after that. PoolClear releases
        /// it.
        /// </summary>
        public Slash slashAtk = null;
        /// <summary>
        /// Together with hitRadius, this gives the cheap horizontal pre-filter in OutOfHitRadius,
        /// which runs before the exact shape test.
        /// </summary>
        GVector3 hitCenter;
        /// <summary>
        /// Set by each shape event: slash length, twice the sphere radius, or the widest capsule
        /// extent.
        /// </summary>
        float hitRadius;

        public WorldPerception Per;

        /// <summary>
        /// The event table is filled at construction, so every key in InitEvent can be dispatched
        /// as soon as the instance exists.
        /// </summary>
        public JDRSkillManager(WorldPerception per)
        {
            this.Per = per;
            InitEvent();
        }

        /// <summary>
        /// Maps an event key string to its handler. Other code can add handlers by name through
        /// RegisterRunable.
        /// </summary>
        public Dictionary<string, CallEvent> dicRunable = new Dictionary<string, CallEvent>();
        /// <summary>
        /// The keys passed to RegisterEvent, in call order.
        /// </summary>
        private List<string> event_keys = new List<string>();
        /// <summary>
        /// The effect spawned by the latest make_eff. EventTransEffect reads it, and
        /// RemoveRecentEffect clears it when that pooled effect is released.
        /// </summary>
        private JDREffect recentEff = null;


        /// <summary>
        /// Each key must match the event name used in skill data exactly. Note that set_cylinder is
        /// bound to EventSetCapsule.
        /// </summary>
        public void InitEvent()
        {

            RegisterEvent("make_eff", EventMakeEffect);
            RegisterEvent("life_eff", EventLifeEffect);
            RegisterEvent("rec_eff", EventRecordEffect);
            RegisterEvent("trans_eff", EventTransEffect);
            RegisterEvent("consume_eff", EventConsumeEffect);
            RegisterEvent("next_atk", EventNextAttack);
            RegisterEvent("push", EventPush);
            RegisterEvent("trace", EventTrace);
            RegisterEvent("cam_mode", EventCamMode);
            RegisterEvent("timer", EventTimer);
            RegisterEvent("charge", EventCharge);
            RegisterEvent("set_mode", EventSetMode);
            RegisterEvent("snap_shot", EventSnapShot);
            RegisterEvent("free_move", EventFreeMove);
            RegisterEvent("set_slash", EventSetSlash);
            RegisterEvent("set_sphere", EventSetSphere);
            RegisterEvent("set_cylinder", EventSetCapsule);
            RegisterEvent("add_light", EventAddLight);
            RegisterEvent("add_buff", EventAddBuff);
            RegisterEvent("hit", EventHit);
            RegisterEvent("maintain", EventMaintain);
            RegisterEvent("life_time", EventLifeTime);
            RegisterEvent("audio", EventAudio);
            RegisterEvent("add_ctrl", EventAddCtrl);
            RegisterEvent("end", EventEnd);
            RegisterEvent("show_shadow", EventShowShadow);
        }

        /// <summary>
        /// The key is added to event_keys even when RegisterRunable declines to bind it.
        /// </summary>
        private void RegisterEvent(string key, CallEvent run)
        {
            event_keys.Add(key);
            RegisterRunable(key, run);
        }

        /// <summary>
        /// Spawns an effect, stores it in recentEff, then applies at most one of the targeting or
        /// motion options below to the effect's special children. The name comes from cmds[0], with
        /// others appended when that flag is present. A random:a|b list in cmds[1] replaces the
        /// name with one of its entries. With from_eff, the effect is placed at the calling child
        /// and joins the parent's consume chain. Otherwise it is attached to the unit and starts a
        /// new chain.
        /// </summary>
        public void EventMakeEffect(JDRUnit u, EffectChild c, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            JDRUnit unit = u;

            string effName = key.cmds[0];
            if (key.Contains("others"))
            {
                effName += "others";
            }
            // Example: cmds[1] = "random:a|b" splits into cmdDatas {"random", "a|b"} and then
            // datas {"a", "b"}. A list with a single entry leaves effName unchanged.
            if (key.cmds.Length >= 2 && key.cmds[1].Contains("random"))
            {
                string[] cmdDatas = key.cmds[1].Split(':');
                string[] datas = cmdDatas[1].Split('|');
                if (datas.Length > 1)
                {
                    effName = datas[Randomer.Range(0, datas.Length - 1)];
                }
            }
            // A from_eff event needs the calling child, whose owner is the parent effect. Without
            // a child the event is dropped.
            bool bFromEff = key.Contains("from_eff");
            JDREffect tempEff = null;
            if (bFromEff)
            {
                if (c == null) return;
                tempEff = c.owner;
                // self_homing spawns at the parent's starter position. Any other from_eff spawn
                // starts at the child's current position.
                if (key.Contains("self_homing")) recentEff = Per.Add(effName, c.owner.transUnit, c.owner.transStarter.position, false, skill);
                else recentEff = Per.Add(effName, c.owner.transUnit, c.transform.position, false, skill);
                if (recentEff == null) return;
                recentEff.transStarter.rotation = c.transform.rotation;
                if (key.cmds.Length > 1)
                {
                    // Whatever cmds[1] holds becomes the new effect's filter.
                    recentEff.filter = key.cmds[1];
                }
                if (key.values.Length > 1)
                {
                    // values[1], when present, is passed to SetDelay.
                    recentEff.SetDelay(key.values[1]);
                }
                if (key.Contains("after_charge"))
                {
                    recentEff.afterCharge = true;
                }
                // From here on, unit is the unit that launched the parent effect, so all targeting
                // below works from that unit.
                unit = tempEff.transUnit;
                recentEff.consume_uid = tempEff.consume_uid;
            }
            else
            {
                // With main, a unit in a group of two or more is replaced by the group's first
                // member, if that member is not null.
                if (unit != null && key.Contains("main"))
                {
                    JDRUnit[] units = Per.GetUnitGroup(unit);
                    if (units != null && units.Length > 1 && units[0] != null)
                        unit = units[0];
                }
                recentEff = Per.Add(effName, unit, false, skill);
                if (recentEff == null) return;
                if (key.cmds.Length > 1)
                {
                    recentEff.filter = key.cmds[1];
                }
                if (key.values.Length > 1)
                {
                    recentEff.SetDelay(key.values[1]);
                }
                if (key.Contains("after_charge"))
                {
                    recentEff.afterCharge = true;
                }
                // A root effect uses its own Index as consume_uid. Effects spawned from it with
                // from_eff copy that value.
                recentEff.consume_uid = recentEff.Index;
            }

            JDRUnit lockTar = null;
            // onetarget locks the unit's best target and adds it to the exclusion list, so chained
            // effects will not pick it again.
            if (key.Contains("onetarget") && unit.tarBest != null)
            {
                lockTar = unit.tarBest;
                recentEff.transTarget = lockTar;
                recentEff.exeptTarget.Add(lockTar.Index);
            }
            // Chaining acts only for from_eff spawns. The next target is searched from the
            // parent's unit, excluding every index the parent already excluded. If the parent had
            // no target, or no next target is found, the new effect is destroyed and the event
            // ends.
            if (key.Contains("chaintarget"))
            {
                if (bFromEff)
                {
                    if (tempEff.transTarget == null)
                    {
                        GObject.Destroy(recentEff);
                        return;
                    }
                    JDRUnit prev = tempEff.transUnit;
                    // The chaintarget value is rounded up before the search, so 2.1 becomes 3.
                    lockTar = Per.FindNextTarget(prev, Mathf.CeilToInt(key.GetValue("chaintarget")), tempEff.exeptTarget, false);
                    if (lockTar == null)
                    {
                        GObject.Destroy(recentEff);
                        return;
                    }
                    // Example: the parent excluded {3, 7} and the search finds unit 9, so the new
                    // effect excludes {3, 7, 9}.
                    recentEff.exeptTarget.AddRange(tempEff.exeptTarget);
                    recentEff.exeptTarget.Add(lockTar.Index);
                    recentEff.transTarget = lockTar;
                    // The new effect starts at the previous target and faces the new one. y is
                    // zeroed so the facing stays horizontal.
                    GVector3 dir = recentEff.transTarget.ElementView.GetPosistion() - tempEff.transTarget.ElementView.GetPosistion();
                    dir.y = 0;
                    recentEff.transStarter.localRotation = GQuaternion.LookRotation(dir);
                    recentEff.transStarter.localPosition = tempEff.transTarget.ElementView.GetPosistion();
                }
            }
            // These options form one else-if chain, so only the first one present is applied. The
            // target checks inside the loops do not change between iterations, so a missing target
            // returns before any child is set up.
            if (key.Contains("tar_dist_z"))
            {
                foreach (var child in recentEff.listSpecialChild)
                {
                    if (unit.tarBest == null)
                    {
                        return;
                    }
                    child.UtilTargetDistZ(unit.tarBest);
                }
            }
            else if (key.Contains("tar_scale_x"))
            {
                // lockTar is set only by onetarget or chaintarget above. Without either, this
                // option returns without touching any child.
                foreach (var child in recentEff.listSpecialChild)
                {
                    if (lockTar == null)
                    {
                        return;
                    }
                    child.UtilTargetScaleX(lockTar, key.GetValue("tar_scale_x"));
                }
            }
            else if (key.Contains("tar_pos"))
            {
                var min_dist = key.GetValue("min_dist");
                var max_dist = key.GetValue("max_dist");
                foreach (var child in recentEff.listSpecialChild)
                {
                    if (lockTar == null)
                    {
                        return;
                    }
                    child.UtilTargetPos(lockTar, (key.GetValue("tar_pos")));
                }
            }
            else if (key.Contains("self_homing"))
            {
                var homingSpd = key.GetValue("homing_spd");
                foreach (var child in recentEff.listSpecialChild)
                {
                    child.UtilHoming(unit, homingSpd);
                }
            }
            else if (key.Contains("tar_homing"))
            {
                var homingTo = (int)key.GetValue("homing_to");
                // The homing target comes from CollectTargets, using homing_to and dist_homing. If
                // none is found, no child is given homing.
                JDRUnit homingTar = Per.CollectTargets(unit, (int)key.GetValue("homing_to"), key.GetValue("dist_homing"), false);
                if (homingTar == null)
                {
                    return;
                }
                var homingSpd = key.GetValue("homing_spd");
                foreach (var child in recentEff.listSpecialChild)
                {
                    child.UtilHoming(homingTar, homingSpd);
                }
            }
            else if (key.Contains("forward_homing"))
            {
                // homingTar is passed to every child even when CollectTargets returns null.
                JDRUnit homingTar = Per.CollectTargets(unit, (int)key.GetValue("homing_to"), key.GetValue("dist_homing"), false);
                var mor_dist = key.GetValue("forward");
                var homingSpd = key.GetValue("homing_spd");
                foreach (var child in recentEff.listSpecialChild)
                    child.UtilForwardHoming(homingTar, mor_dist, homingSpd);
            }
            else if (key.Contains("center_homing"))
            {
                var homingSpd = key.GetValue("homing_spd");
                foreach (var child in recentEff.listSpecialChild)
                    child.UtilCenterHoming(homingSpd);
            }
            else if (key.Contains("thief_daggers"))
            {
                // thief_daggers ends the event without configuring any child.
                return;
            }
            else if (key.Contains("aim_me"))
            {
                if (unit != null)
                {
                    // In raid mode the front multiplier is fixed at 16. Otherwise it is read from
                    // the front value.
                    float frontMul = 16f;
                    if (!Per.for_raid) frontMul = key.GetValue("front");
                    foreach (var child in recentEff.listSpecialChild)
                        child.UtilAim(unit, frontMul);
                }
            }
            else if (key.Contains("link_me"))
            {
                foreach (var child in recentEff.listSpecialChild)
                    child.UtilLinkMe();
            }
            else if (key.Contains("target_pos2"))
            {
                // The target search for target_pos2 uses a fixed distance of 64 with homing_to as
                // the second argument.
                JDRUnit tar = Per.CollectTargets(unit, (int)key.GetValue("homing_to"), 64f, false);
                foreach (var child in recentEff.listSpecialChild)
                    child.UtilTargetPos2(tar, key.GetValue("min_dist"), key.GetValue("max_dist"));
            }
        }

        /// <summary>
        /// Tests horizontal distance only. It compares squared x/z distance against the square of
        /// hitRadius rounded up, which avoids a square root. Example: hitRadius 2.3 gives a limit
        /// of 3, so a unit 2.9 away passes and one 3.1 away is skipped. A null unit counts as
        /// outside.
        /// </summary>
        private bool OutOfHitRadius(JDRUnit unit)
        {
            if (unit == null)
            {
                return true;
            }
            GVector3 v = hitCenter - unit.ElementView.GetPosistion();
            return v.x * v.x + v.z * v.z > Math.Ceiling(hitRadius) * Math.Ceiling(hitRadius);
        }
        /// <summary>
        /// Tests every unit in the state against whichever shape the latest shape event configured.
        /// All hits go to Per.ProcessHit in a single call, and only when at least one unit was hit.
        /// </summary>
        public void EventHit(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            bool friendlyAtk = key.Contains("friendly");
            bool no_myself = key.Contains("no_myself");
            bool only_myself = key.Contains("only_myself");
            uint hit_chunk = 0;
            // These starting values are replaced, because BuildHitChunk assigns every out
            // parameter.
            byte hit_data_eff = 255, hit_data_flyto_ori_eff1 = 0, hit_data_flyto_ori_eff2 = 0, hit_data_quake = 0, hit_data_slow = 255;
            BuildHitChunk(key, out hit_chunk, out hit_data_eff, out hit_data_flyto_ori_eff1, out hit_data_flyto_ori_eff2, out hit_data_quake, out hit_data_slow);

            Dictionary<JDRUnit, List<HitPosInfo>> dictHitTargets = new Dictionary<JDRUnit, List<HitPosInfo>>();
            // The callback returns false in every branch. Hits are collected into dictHitTargets
            // rather than returned.
            Per.State.Each<JDRUnit>(delegate (JDRUnit val)
            {
                if (OutOfHitRadius(val))
                {
                    return false;
                }
                else
                {
                    bool ret = false;
                    // only_myself takes precedence over friendly. With neither flag, only units of
                    // a different camp qualify.
                    if (only_myself)
                    {
                        ret = val == unit;
                    }
                    else if (friendlyAtk)
                    {
                        if (no_myself) ret = val.campType == unit.campType && val != unit;
                        else ret = val.campType == unit.campType;
                    }
                    else
                    {
                        ret = val.campType != unit.campType;
                    }
                    // Invulnerable units are skipped before the exact test. The target's capsule
                    // is built from its first bound at its current position.
                    if (ret && !val.Invulnerable(unit))
                    {
                        List<HitPosInfo> listPos = new List<HitPosInfo>();
                        Capsule capsule = val.listBound[0].GetCapsule(val.ElementView.GetPosistion());
                        GVector3 vAtkPos, vTarPos;
                        if (isSlash)
                        {
                            if (Hit.IsHitSlashCapsule(slashAtk, capsule, out vAtkPos, out vTarPos))
                            {
                                // Each hit unit is stored with a one-element list holding the
                                // contact points on the attack shape and on the target.
                                listPos.Add(new HitPosInfo(vAtkPos, vTarPos));
                                dictHitTargets.Add(val, listPos);
                            }
                        }
                        else
                        {
                            if (Hit.IsHitCapsules(capsuleAtk, capsule, out vAtkPos, out vTarPos))
                            {
                                listPos.Add(new HitPosInfo(vAtkPos, vTarPos));
                                dictHitTargets.Add(val, listPos);
                            }
                        }
                    }
                    return false;
                }
            });
            if (dictHitTargets.Count > 0)
            {
                // The name string joins the load name, the default name and the owner's index with
                // |, for example "a|b|12".
                Per.ProcessHit(dictHitTargets, unit, child, effAni.eff_name_to_load + "|" + effAni.default_name + "|" + child.owner.Index, key, hit_chunk, hit_data_eff, hit_data_flyto_ori_eff1, hit_data_flyto_ori_eff2, hit_data_quake, hit_data_slow);
            }
        }
        /// <summary>
        /// Packs the key's flags into a bit mask plus byte parameters for ProcessHit. The defaults
        /// are 255 for eff and slow and 0 for the rest. eff is written as 255 again when the key
        /// has no eff value.
        /// </summary>
        private void BuildHitChunk(JDREventKey key, out uint hit_chunk, out byte hit_data_eff, out byte hit_data_flyto_ori_eff1, out byte hit_data_flyto_ori_eff2, out byte hit_data_quake, out byte hit_data_slow)
        {
            hit_chunk = 0;
            hit_data_eff = 255;
            hit_data_flyto_ori_eff1 = 0;
            hit_data_flyto_ori_eff2 = 0;
            hit_data_quake = 0;
            hit_data_slow = 255;

            if (key.Contains("flyto_ori1"))
            {
                hit_chunk |= WorldPerception.hit_chunk_flyto_ori1;
                // The flyto values are cast to byte, so any fractional part is dropped.
                hit_data_flyto_ori_eff1 = (byte)(key.GetValue("flyto_ori1"));
            }
            if (key.Contains("flyto_ori2"))
            {
                hit_chunk |= WorldPerception.hit_chunk_flyto_ori2;
                hit_data_flyto_ori_eff2 = (byte)(key.GetValue("flyto_ori2"));
            }
            if (key.Contains("down")) hit_chunk |= WorldPerception.hit_chunk_down;
            if (key.Contains("no_delay")) hit_chunk |= WorldPerception.hit_chunk_no_delay;
            if (key.Contains("no_eff")) hit_chunk |= WorldPerception.hit_chunk_no_eff;
            if (key.Contains("no_dmg")) hit_chunk |= WorldPerception.hit_chunk_no_dmg;
            if (key.Contains("no_sound")) hit_chunk |= WorldPerception.hit_chunk_no_sound;
            if (key.Contains("no_combo")) hit_chunk |= WorldPerception.hit_chunk_no_combo;
            if (key.Contains("body_color")) hit_chunk |= WorldPerception.hit_chunk_body_col;
            if (key.Contains("inv")) hit_chunk |= WorldPerception.hit_chunk_inv;

            // The slash bit depends on the latest shape event, not on this key.
            if (isSlash) hit_chunk |= WorldPerception.hit_chunk_slash;

            // Only one element bit is set, with fire checked first, then ice, then body. The color
            // bits below follow the same first-match rule.
            if (key.Contains("fire")) hit_chunk |= WorldPerception.hit_chunk_fire;
            else if (key.Contains("ice")) hit_chunk |= WorldPerception.hit_chunk_ice;
            else if (key.Contains("body")) hit_chunk |= WorldPerception.hit_chunk_body;

            if (key.Contains("blue")) hit_chunk |= WorldPerception.hit_chunk_blue;
            else if (key.Contains("purple")) hit_chunk |= WorldPerception.hit_chunk_purple;
            else if (key.Contains("green")) hit_chunk |= WorldPerception.hit_chunk_green;

            if (key.Contains("slow"))
            {
                // The slow and quake values are packed into one byte each by the Mathf helpers.
                hit_data_slow = Mathf.CompressRate(key.GetValue("slow"));
            }
            if (key.Contains("quake"))
            {
                hit_data_quake = Mathf.CompressQuake(key.GetValue("quake"));
            }
            if (key.Contains("eff"))
            {
                hit_data_eff = (byte)(key.GetValue("eff"));
            }
            else
            {
                hit_data_eff = 255;
            }
        }

        /// <summary>
        /// Looks up a magic effect id from the skill's config by index and applies it with the unit
        /// as both caster and target. With from_eff, the unit is the one that owns the calling
        /// effect.
        /// </summary>
        public void EventAddBuff(JDRUnit u, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            JDRUnit unit = u;
            if (key.Contains("from_eff"))
            {
                unit = child.owner.transUnit;
            }
            UnitSkill_config conf = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skill.TypeId);
            byte magicLv = 1;
            List<int> arrSkillTypeIds = ConfigMgrHelper.GetUnitSKill(unit.info);
            byte unitLv = 1;
            // A hero takes its magic level from the per-skill level list, at the position of this
            // skill in the unit's skill list, and uses its grade as the unit level. Any other unit
            // uses a level derived from its experience, and its unit level stays 1.
            if (unit.IsHero)
            {
                // The type id is narrowed to 16 bits before the search. If it is not found, indx
                // is -1 and magicLv stays 1.
                int indx = arrSkillTypeIds.IndexOf((int)(short)skill.TypeId);
                if (unit.unitInfo.m_listSkillLv.Count > indx && indx > -1)
                {
                    magicLv = unit.unitInfo.m_listSkillLv[indx];
                }
                unitLv = (byte)unit.unitInfo.m_byUnitGrade;
            }
            else
            {
                magicLv = (byte)(ConfigMgrHelper.GetUnitLv((int)unit.unitInfo.m_nUnitExp));
            }
            // The magic index is values[0] truncated to int, or 0 when the key has no values.
            int indxMagic = (key.values.Length > 0 ? (int)(key.values[0]) : 0);

            List<short> arrMagicIds = ConfigMgrHelper.GetSkillMagicEffect(conf);
            // Example: with three magic ids, indices 0 to 2 are valid, and 3 logs an error and
            // stops.
            if (indxMagic < 0 || indxMagic > arrMagicIds.Count - 1)
            {
                JDRDebug.LogError("UnitID:" + unit.unitInfo.m_sUnitID + " unit.CurSkillId" + skill.TypeId + " Not found magic idx(" + indxMagic + ") from skill");
                return;
            }
            short magicID = arrMagicIds[indxMagic];
            MagicEffect_config magicEffect = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(magicID);
            if (magicEffect == null)
                return;
            if (unit.buffVal != null)
            {
                // When the unit has buff values, entry 97 is added to the level. The result is
                // stored in a byte.
                magicLv += ((byte)(unit.buffVal[97]));
            }
            unit._world.General_Add_Buff(magicID, magicLv, unitLv, unit, unit, magicEffect, (byte)indxMagic);
        }

        /// <summary>
        /// Calls StartCharge with values[0], then key.time plus values[0], then values[1] minus 1.
        /// Example: time 1.5 and values {0.5, 3} pass 0.5, 2.0 and 2.
        /// </summary>
        public void EventCharge(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                return;
            }
            unit.StartCharge(key.values[0], key.time + key.values[0], key.values[1] - 1);
        }

        public void EventFreeMove(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            // The two values are passed in reverse order: values[1] first, then values[0].
            unit.StartFreeMove(key.values[1], key.values[0]);
        }

        public void EventLifeTime(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                return;
            }
            // Without a value there is no duration, so no timer is started.
            if (key.values.Length < 1) return;
            unit.StartLifeTimer(key.values[0]);
        }

        /// <summary>
        /// While isMaintainAni is set, this checks whether the held animation should stop. For a
        /// non-summoned, user-controlled unit it stops when the current operator no longer matches
        /// what is being maintained. A still-maintained unit then calls ReverseAni with values[0].
        /// A stopped unit is switched back on only by refresh, and in that case ReverseAni is not
        /// called on this pass.
        /// </summary>
        public void EventMaintain(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                return;
            }
            if (unit.isMaintainAni)
            {
                if (!unit.summoned)
                {
                    if (unit.control_by == JDRUnit.ControlBy.User)
                    {
                        if (unit.MaintainingAtk())
                        {
                            // With nor_refresh, only a switch to the attack operator ends the
                            // hold, and the operator is then reset to None. Without it, any
                            // operator other than None ends the hold.
                            if (key.Contains("nor_refresh"))
                            {
                                if (unit.myControl.GetOperator() == JDRUnit.PlayerOperation.Atk)
                                {
                                    _ExitEventMaintain(unit, key);
                                    unit.SetOperator(JDRUnit.PlayerOperation.None, GVector3.zero, false);
                                }
                            }
                            else
                            {
                                if (unit.myControl.GetOperator() != JDRUnit.PlayerOperation.None)
                                {
                                    _ExitEventMaintain(unit, key);
                                }
                            }
                        }
                        else if (unit.MaintainingSkill())
                        {
                            // A held skill continues only while the operator equals Skill1 offset
                            // by SkillOpIndex(-1).
                            if (unit.myControl.GetOperator() != (JDRUnit.PlayerOperation.Skill1 + unit.SkillOpIndex(-1)))
                            {
                                _ExitEventMaintain(unit, key);
                            }
                        }
                        else
                        {
                            _ExitEventMaintain(unit, key);
                        }
                    }
                    // exist_tar applies to every non-summoned unit, not only to user-controlled
                    // ones. It ends the hold when the best target is missing, dead or disabled.
                    if (key.Contains("exist_tar"))
                    {
                        if (unit.tarBest == null || unit.tarBest.Died() || !unit.tarBest.Enabled)
                        {
                            _ExitEventMaintain(unit, key);
                        }
                    }
                }
                if (key.Contains("life_timer"))
                {
                    // The hold ends only when the life timer rate is exactly 1.
                    if (unit.GetLifeTimerRate() == 1f)
                    {
                        unit.isMaintainAni = false;
                    }
                }
            }
            if (!unit.isMaintainAni)
            {
                if (key.Contains("refresh"))
                {
                    unit.isMaintainAni = true;
                }
            }
            else
            {
                unit.ReverseAni(key.values[0]);
            }
        }

        /// <summary>
        /// With life_timer, the unit's life timer is also flagged to stop.
        /// </summary>
        private void _ExitEventMaintain(JDRUnit unit, JDREventKey key)
        {
            if (key.Contains("life_timer"))
            {
                unit.stop_life_timer = true;
            }
            unit.isMaintainAni = false;
        }

        public void EventPush(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                JDRDebug.LogError("can not found unit!");
                return;
            }
            // zero clears the push first. A values[0] of 0 then ends the event, so zero can be
            // used alone. At least one value is required.
            if (key.Contains("zero"))
            {
                unit.ZeroPush();
            }
            if (key.values[0] == 0f)
            {
                return;
            }
            if (key.values.Length > 1)
            {
                unit.AddPush(key.values[0], key.values[1]);
            }
            else
            {
                unit.AddPush(key.values[0]);
            }
        }

        public void EventSetMode(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                return;
            }
            // A mode turns on only when cmds[1] is exactly "on". Any other value, or no cmds[1] at
            // all, turns it off.
            bool bOn = key.cmds.Length > 1 && key.cmds[1] == "on";
            if (key.cmds[0] == "tuff")
            {
                unit.tuff_mode = bOn;
            }
            else if (key.cmds[0] == "twinkle")
            {
                return;
            }
            else if (key.cmds[0] == "god")
            {
                unit.god_mode = bOn;
            }
            else if (key.cmds[0] == "def")
            {
                unit.def_mode = bOn;
            }
            else if (key.cmds[0] == "usual_eff")
            {
                return;
            }
            else if (key.cmds[0] == "air")
            {
                unit.StartAirMode(key.values[0], key.values[1]);
            }
            else if (key.cmds[0] == "dark")
            {
                return;
            }
            else if (key.cmds[0] == "quake")
            {
                return;
            }
            else if (key.cmds[0] == "stay_target")
            {
                // Stored as an absolute time: the time since level load plus values[0].
                unit.timeStayTarget = Per.timeSinceLevelLoad + key.values[0];
                unit.stayValideTarget = key.Contains("valide");
            }
            else if (key.cmds[0] == "show_mesh")
            {
                // cmds[1] must be "true" or "false", ignoring case, otherwise bool.Parse throws.
                bool bOnLocal = bool.Parse(key.cmds[1]);
                unit.ElementView.ShowMesh(bOnLocal);
            }
            else if (key.cmds[0] == "angle")
            {
                unit.SetAngle(key.values[0]);
            }
            else if (key.cmds[0] == "rot")
            {
                unit.RotAngle(key.values[0]);
            }
            else if (key.cmds[0] == "summon")
            {
                // With values, Summon spawns the listed units. Without values, the unit's own
                // Summon runs. If that returns false, a default effect named from the unit's Res
                // is spawned instead.
                if (key.values.Length != 0)
                {
                    Summon(unit, key);
                }
                else
                {
                    if (!unit.Summon())
                    {
                        Per.Add(unit.info.Res + "_defalut", unit, false, null);
                    }
                }
            }
            else if (key.cmds[0] == "angle_to_target")
            {
                // Searches for a target with arguments 0 and 8. If one is found, the unit turns to
                // face its position.
                JDRUnit tar = Per.CollectTargets(unit, 0, 8f, false);
                if (tar != null)
                {
                    unit.AngleToTarget(tar.ElementView.GetPosistion(), -1f);
                }
            }
            else if (key.cmds[0] == "def_penalty")
            {
                unit.add_to_penalty_def = key.values[0];
            }
        }

        /// <summary>
        /// Reads values[0] as the unit id, values[1] as the count, values[2] as the distance, and
        /// values[3], when present, as the multiple. Each summon is placed at a random angle
        /// between 0 and π, which covers one half circle around the unit, and is then moved onto
        /// the road.
        /// </summary>
        private void Summon(JDRUnit unit, JDREventKey key)
        {
            short summonId = (short)key.values[0];
            int summonNum = (int)key.values[1];
            float multiple = 1f;
            if (key.values.Length > 3)
            {
                multiple = (float)key.values[3];
            }

            for (int i = 0; i < summonNum; i++)
            {
                // The distance lies between values[2] and values[2] + 1 when values[2] is above 1,
                // and between 1 and values[2] + 1 otherwise. Example: 3 gives 3 to 4, and 0.5
                // gives 1 to 1.5.
                float disMore = Randomer.Range(key.values[2] - 1 > 0 ? key.values[2] : 1f, key.values[2] + 1f);
                float dirMore = Randomer.Range(0, Mathf.PI);
                GVector3 pos = unit.ElementView.GetPosistion();
                pos += new GVector3(Mathf.Cos(dirMore) * disMore, 0, Mathf.Sin(dirMore) * disMore);
                // The road check works on the x/z plane as a 2D point. The original height is
                // kept.
                GVector2 newPos = Per.View.CheckAtRoad((int)unit.zone, new GVector2(pos.x, pos.z), unit.radiusHit);
                pos = new GVector3(newPos.x, pos.y, newPos.y);
                // A summon inherits the account, facing, camp and control mode of the summoner,
                // and starts enabled in the Normal state.
                JDRUnit summoned = Per.AddUnit(unit.AccountUID, (int)summonId, pos, unit.ElementView.GetDir(), unit.campType, unit.control_by, false, -1, multiple);
                summoned.zone = unit.zone;
                summoned.structMove = true;
                summoned.boss_summoned = true;
                summoned.Enabled = true;
                summoned.ChangeState(JDRUnit.State.Normal, false);
            }
        }

        /// <summary>
        /// values[0] is the slash length, scaled by the child's z scale, and values[1] is the
        /// angle. The slash starts at the child's position and turns around the child's up axis
        /// along its forward direction. hitRadius equals the length, which bounds the horizontal
        /// pre-filter.
        /// </summary>
        public void EventSetSlash(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            float length = key.values[0] * child.transform.scale.z;
            float angle = key.values[1];

            GTransform trans = child.transform;
            hitCenter = trans.position;
            GVector3 rotation = trans.TransformDirection(GVector3.up);
            GVector3 dist = trans.TransformDirection(GVector3.forward * length);

            isSlash = true;
            isRange = key.Contains("range");
            if (slashAtk == null)
            {
                slashAtk = Per.View.GetSlash();
            }
            slashAtk.Set(hitCenter, rotation, dist, angle);
            hitRadius = length;
            incBuff = key.Contains("add_buff") ? (int)(key.GetValue("add_buff")) : -1;

            if (Slash.OnDebugDraw != null)
            {
                Slash.OnDebugDraw(slashAtk, "Slash" + unit.Index + "_" + key.uid);
            }
        }

        /// <summary>
        /// values[0] is the radius, scaled by the absolute x scale when use_scale is set. hitRadius
        /// is twice the radius, so a radius of 1.5 gives 3.
        /// </summary>
        public void EventSetSphere(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            hitCenter = child.transform.position;
            float radius = key.values[0];
            if (key.Contains("use_scale"))
            {
                radius *= (Mathf.Abs(child.transform.scale.x));
            }

            isSlash = false;
            isRange = key.Contains("range");
            if (capsuleAtk == null)
            {
                capsuleAtk = Per.View.GetCapsule();
            }
            capsuleAtk.SetValue(hitCenter, radius);
            hitRadius = 2 * radius;
            incBuff = key.Contains("add_buff") ? (int)(key.GetValue("add_buff")) : -1;
            if (Capsule.OnDebugDraw != null)
            {
                Capsule.OnDebugDraw(capsuleAtk, "Capsule" + unit.Index + "_" + key.uid);
            }
        }

        /// <summary>
        /// values[0] is the radius, and values[1..3] is the local offset from the child to the
        /// capsule's second end, rotated into world space. use_scale scales the radius by the
        /// absolute x scale and the offset by the absolute y scale.
        /// </summary>
        public void EventSetCapsule(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            hitCenter = child.transform.position;
            float radius = key.values[0];
            GVector3 capPos = new GVector3(key.values[1], key.values[2], key.values[3]);
            if (key.Contains("use_scale"))
            {
                radius *= Mathf.Abs(child.transform.scale.x);
                capPos *= Mathf.Abs(child.transform.scale.y);
            }
            GVector3 pos = child.transform.TransformDirection(capPos);
            isSlash = false;
            isRange = key.Contains("range");
            if (capsuleAtk == null)
            {
                capsuleAtk = Per.View.GetCapsule();
            }
            capsuleAtk.SetValue(hitCenter, hitCenter + pos, radius);
            // hitRadius is the largest absolute offset component plus twice the radius. Example:
            // offset (0, 0, 4) and radius 1 give max(2, 2, 6) = 6.
            hitRadius = Mathf.Max(Math.Abs(pos.x) + 2 * radius, Math.Abs(pos.y) + 2 * radius);
            hitRadius = Mathf.Max(hitRadius, Math.Abs(pos.z) + 2 * radius);
            incBuff = key.Contains("add_buff") ? (int)(key.GetValue("add_buff")) : -1;
            if (Capsule.OnDebugDraw != null)
            {
                Capsule.OnDebugDraw(capsuleAtk, "Capsule" + unit.Index + "_" + key.uid);
            }
        }

        /// <summary>
        /// Needs the child and its owner. The owner effect is added to the skill, when there is
        /// one, and its index is queued in Per.listConsumeEff.
        /// </summary>
        public void EventConsumeEffect(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (child == null || child.owner == null)
            {
                return;
            }
            if (skill != null) skill.AddEffect(child.owner);
            Per.listConsumeEff.Add(child.owner.Index);
        }

        public void EventNextAttack(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit != null)
            {
                // Passes values[0] and the key's own time to SetTimeToCombo.
                unit.SetTimeToCombo(key.values[0], key.time);
            }
        }

        public void EventAddCtrl(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }
        /// <summary>
        /// Works on the effect from the latest make_eff, using the child named by cmds[0].
        /// values[0..2] set the local position. More than five values also set Euler rotation from
        /// values[3..5], and more than six set a uniform scale from values[6].
        /// </summary>
        public void EventTransEffect(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (recentEff == null)
            {
                return;
            }
            var tran = recentEff.GetChild(key.cmds[0]);
            if (tran == null)
            {
                return;
            }
            tran.transform.localPosition = new GVector3(key.values[0], key.values[1], key.values[2]);
            if (key.Contains("from_gr"))
            {
                tran.transform.localPosition = new GVector3(key.values[0], key.values[1], key.values[2]);
            }
            if (key.values.Length > 5)
            {
                tran.transform.localRotation = GQuaternion.Euler(key.values[3], key.values[4], key.values[5]);
            }
            if (key.values.Length > 6)
            {
                tran.transform.localScale = new GVector3(key.values[6], key.values[6], key.values[6]);
            }
        }
        public void EventEnd(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }

        public void EventShowShadow(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }

        public void EventTrace(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                return;
            }
            // values[0] becomes the unit's attack turn speed.
            unit.angle_speed_attack = key.values[0];
        }

        public void EventTimer(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
                return;
            // not_pvp skips the timer in PvP worlds. The timer call passes values[0], 0, values[1]
            // and values[2], so three values are required.
            if (key.Contains("not_pvp"))
            {
                if (unit._world.for_pvp)
                    return;
            }
            if (key.Contains("only_solo"))
            {
                if (unit == null)
                    return;
            }
            Per.View.AddTimerEventDelay(key.values[0], 0, key.values[1], key.values[2]);
        }

        public void EventLifeEffect(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null)
            {
                return;
            }
            // remove clears the life effects of the unit, or of its group's first member when main
            // is set. Without remove, the calling child's owner index is added to the unit's
            // life-effect list, so a child is required.
            if (key.Contains("remove"))
            {
                JDRUnit tmpUnit = unit;
                if (key.Contains("main"))
                {
                    JDRUnit[] units = unit._world.GetUnitGroup(unit);
                    if (units != null && units.Length > 1 && units[0] != null)
                        tmpUnit = units[0];
                }
                tmpUnit.ClearLifeEff(false);
            }
            else
            {
                if (unit == null)
                {
                    return;
                }
                unit.listLifeEff.Add(child.owner.Index);
            }
        }
        public void EventAddLight(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }

        public void EventAudio(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }

        public void EventCamMode(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }
        /// <summary>
        /// Only the rich option acts. It takes the unit's facing scaled by values[0] and passes
        /// that as a horizontal x/z offset to RichClone, together with the real and fake_tar flags
        /// and the life value.
        /// </summary>
        public void EventSnapShot(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
            if (unit == null) return;
            else if (key.Contains("rich"))
            {
                GVector3 vForward = GVector3.forward * unit.ElementView.Transform.localRotation;//通过朝向求得Forward移动方向
                vForward *= key.values[0];
                unit.RichClone(new GVector2(vForward.x, vForward.z), key.Contains("real"), key.Contains("fake_tar"), key.GetValue("life"));
            }
        }
        public void EventRecordEffect(JDRUnit unit, EffectChild child, JDREventKey key, JDREffectTemplate.EffAni effAni, JDRSkill skill)
        {
        }
        /// <summary>
        /// Compares PoolId, so only a release of the very pooled effect stored here clears the
        /// reference.
        /// </summary>
        public void RemoveRecentEffect(JDREffect effect)
        {
            if (recentEff != null && recentEff.PoolId == effect.PoolId)
            {
                recentEff = null;
            }
        }
        #region 对象池
        /// <summary>
        /// Returns both shape objects to the view before the base clear, then restores every shared
        /// field to its default. The event table and key list are not touched, so a reused instance
        /// can dispatch events without calling InitEvent again.
        /// </summary>
        public override void PoolClear()
        {
            if (slashAtk != null)
            {
                Per.View.ReleaseSlash(slashAtk);
            }
            if (capsuleAtk != null)
            {
                Per.View.ReleaseCapsule(capsuleAtk);
            }
            base.PoolClear();
            incBuff = -1;
            isRange = true;
            isSlash = true;
            capsuleAtk = null;
            slashAtk = null;
            hitCenter.Init();
            hitRadius = 0f;
            recentEff = null;
        }
        #endregion
    }
}
