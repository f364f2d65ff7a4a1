/*
 * Handles the keyed events that skills and animations fire on units and effects, and runs the
 * labyrinth side of the world: buffs, encounters, minimap and smog. EventMakeEffect spawns an
 * effect and keeps it in recentEff, and a later EventTransEffect in the same sequence places that
 * effect's children. The capsule, slash and sphere handlers write the next attack volume into the
 * static Hit fields and clear ltEvent. RegisterEvent adds a key name to event_keys and binds it to
 * a handler through EventSys.EventKey. The labyrinth helpers work on Info.curLbyBattle and
 * Info.lbyFieldProg. An encounter is opened by LbyEncount and ended by LbyCancelEncount or
 * _lby_victory_encount, and both of those paths reset it through _init_encount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class World : MonoBehaviour
{
    /// <summary>
    /// Spawns the prefab named by cmds[0] on a unit or next to an effect child, then sets its
    /// filter, delay, ownership ids and targets. It can also start one behavior coroutine on each
    /// of the effect's special children, chosen by the first matching flag in the key.
    /// </summary>
    private void EventMakeEffect(Transform transUnit, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        // Cleared first, so a failed lookup or spawn leaves recentEff null and EventTransEffect
        // skips it instead of moving an older effect.
        this.recentEff = null;
        string prefabName = key.cmds[0];

        // The "others" variant is chosen when no unit is given, when the unit has no UnitBattle,
        // or when the unit is not in the main group. For example, "fireball" becomes
        // "fireballothers".
        if (key.Contains("others"))
        {
            if ((bool)transUnit)
            {
                UnitBattle component = transUnit.GetComponent<UnitBattle>();

                if (!(bool)component || !component.IsMainGroup())
                    prefabName += "others";
            }
            else
            {
                prefabName += "others";
            }
        }

        // A cmds[1] such as "random:a|b|c" replaces the prefab name, including any "others"
        // suffix, with one name picked at random. Range(int, int) excludes its maximum, so the
        // index here is 0, 1 or 2. A single name after the colon is ignored.
        if (2 <= key.cmds.Length && key.cmds[1].Contains("random"))
        {
            string[] keyWithValue = key.cmds[1].Split(':');
            string[] concatPrefabName = keyWithValue[1].Split('|');

            if (1 < concatPrefabName.Length)
                prefabName = concatPrefabName[UnityEngine.Random.Range(0, concatPrefabName.Length)];
        }

        // With "from_eff", the event comes from an effect child rather than a unit. The new effect
        // is spawned at that child's position and owned by the same unit as the parent effect.
        bool connect = key.Contains("from_eff");
        EffectSys.Effect effectOrigin = null;

        if (connect)
        {
            EffectSys.EffChild effectChild = transUnit.GetComponent<EffectSys.EffChild>();
            // No EffChild means the transform is not part of an effect, so nothing is spawned.
            if ((UnityEngine.Object)effectChild == (UnityEngine.Object)null)
                return;

            effectOrigin = effectChild.owner;
            recentEff = EffectSys.EffManager.single.Add(prefabName, effectChild.owner.transUnit, effectChild.transform.position, false);

            if ((UnityEngine.Object)recentEff == (UnityEngine.Object)null)
                return;

            // Copies the source child's world rotation into the new starter's local rotation.
            recentEff.transStarter.localRotation = effectChild.transform.rotation;
        }
        else
        {
            // "main" moves the spawn to the first unit of the caller's group, and only when the
            // group has more than one member. A solo unit keeps its own transform.
            if ((bool)transUnit && key.Contains("main"))
            {
                UnitBattle unitBattle = transUnit.GetComponent<UnitBattle>();

                if ((bool)unitBattle)
                {
                    UnitBattle[] unitGroup = GetUnitGroupFullSearch(unitBattle);
                    if (unitGroup != null && unitGroup.Length > 1 && (bool)unitGroup[0])
                        transUnit = unitGroup[0].transform;
                }
            }

            this.recentEff = EffectSys.EffManager.single.Add(prefabName, transUnit, false);
            if ((UnityEngine.Object)this.recentEff == (UnityEngine.Object)null)
                return;
        }

        // The whole of cmds[1] becomes the filter, so a "random:..." command is stored here as
        // well.
        if (1 < key.cmds.Length)
            this.recentEff.filter = key.cmds[1];

        // values[1] is the start delay. values[0] is not read by this method.
        if (1 < key.values.Length)
            this.recentEff.SetDelay(key.values[1]);

        if (key.Contains("after_charge"))
            this.recentEff.afterCharge = true;

        UnitBattle sourceUnit = (UnitBattle)null;

        // A chained effect takes its animation category and consume id from the effect it grew out
        // of, which keeps both tied to the same attack. A fresh effect takes them from the unit
        // instead.
        if (connect)
        {
            sourceUnit = effectOrigin.transUnit.GetComponent<UnitBattle>();
            this.recentEff.aniCreated = effectOrigin.aniCreated;
            this.recentEff.consume_uid = effectOrigin.consume_uid;
        }
        else
        {
            // Without a unit the effect stays spawned, but it gets no ownership ids and no target
            // behavior.
            if (!(bool)transUnit)
                return;

            sourceUnit = transUnit.GetComponent<UnitBattle>();
            this.recentEff.aniCreated = sourceUnit.cat;
            // The sum is taken in uint and then truncated to a byte, so it wraps modulo 256. For
            // example, ani_uid 250 plus make_eff_uid 10 gives 260, which is stored as 4.
            this.recentEff.consume_uid = (byte)((uint)sourceUnit.ani_uid + (uint)key.make_eff_uid);
        }

        UnitBattle unitBattle1 = (UnitBattle)null;

        // "onetarget" aims the effect at the source unit's best target and adds that target to
        // exeptTarget. exeptTarget is the list a later chain passes to FindNextChain.
        if (key.Contains("onetarget") && (bool)sourceUnit.tarBest)
        {
            unitBattle1 = sourceUnit.tarBest;
            this.recentEff.transTarget = unitBattle1.transform;
            this.recentEff.exeptTarget.Add(unitBattle1.transform);
        }

        // "chaintarget" moves on from the parent effect's target to the unit FindNextChain
        // returns, given the parent's exeptTarget and the key's "chaintarget" value. If there is
        // no previous target or no next unit, the effect just spawned is removed and the chain
        // ends there.
        if (key.Contains("chaintarget") && connect)
        {
            if ((UnityEngine.Object)effectOrigin.transTarget == (UnityEngine.Object)null)
            {
                EffectSys.EffManager.single.RemoveEff(this.recentEff.uid);
                return;
            }

            UnitBattle prevTargetUnit = effectOrigin.transTarget.GetComponent<UnitBattle>();
            unitBattle1 = prevTargetUnit.FindNextChain(effectOrigin.exeptTarget, key.GetValue("chaintarget"));

            if ((UnityEngine.Object)unitBattle1 == (UnityEngine.Object)null)
            {
                EffectSys.EffManager.single.RemoveEff(this.recentEff.uid);
                return;
            }

            // The new exeptTarget is the parent's list plus the new target, so it grows by one
            // unit at each step of the chain.
            this.recentEff.exeptTarget.AddRange((IEnumerable<Transform>)effectOrigin.exeptTarget);
            this.recentEff.exeptTarget.Add(unitBattle1.transform);
            this.recentEff.transTarget = unitBattle1.transform;
            // The vector from the previous target to the new one is flattened to y = 0.
            // FromToRotation from forward then turns the starter only around the vertical axis,
            // and the starter begins at the previous target's local position.
            Vector3 position = this.recentEff.transTarget.position - prevTargetUnit.transform.position;
            position.y = 0.0f;
            this.recentEff.transStarter.localRotation = Quaternion.FromToRotation(Vector3.forward, position);
            this.recentEff.transStarter.localPosition = effectOrigin.transTarget.localPosition;
        }

        // Only the first matching flag in this else-if chain applies. Each branch starts its
        // coroutine on the child itself, so the behavior runs under that child and not under
        // World.
        if (key.Contains("tar_dist_z"))
        {
            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
            {
                UnitBattle distSourceUnit = sourceUnit;

                // With no best target, the first child is hidden and the whole method returns, so
                // any remaining children get no coroutine.
                if ((UnityEngine.Object)distSourceUnit.tarBest == (UnityEngine.Object)null)
                {
                    child.gameObject.SetActive(false);
                    return;
                }

                child.StartCoroutine(child.UtilTargetDistZ(distSourceUnit.tarBest.transform));
            }
        } 
        else if (key.Contains("tar_scale_x"))
        {
            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
            {
                // unitBattle1 is set only by the "onetarget" or "chaintarget" branches above.
                // "tar_scale_x" and "tar_pos" therefore need one of those flags in the same key,
                // or the first child is hidden and the method returns.
                if ((UnityEngine.Object)unitBattle1 == (UnityEngine.Object)null)
                {
                    child.gameObject.SetActive(false);
                    return;
                }

                // Without "tar_scale_max_x", the cap is float.MaxValue, which leaves the scale
                // uncapped.
                float maxScaleX = key.Contains("tar_scale_max_x") ? key.GetValue("tar_scale_max_x") : float.MaxValue;
                child.StartCoroutine(child.UtilTargetScaleX(unitBattle1.transform, key.GetValue("tar_scale_x"), maxScaleX));
            }
        }
        else if (key.Contains("tar_pos"))
        {
            float minDist = key.GetValue("min_dist");
            float maxDist = key.GetValue("max_dist");

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
            {
                if ((UnityEngine.Object)unitBattle1 == (UnityEngine.Object)null)
                {
                    child.gameObject.SetActive(false);
                    return;
                }

                child.StartCoroutine(child.UtilTargetPos(unitBattle1.transform, key.GetValue("tar_pos")));
            }
        } 
        else if (key.Contains("tar_homing"))
        {
            // If CollectTargets finds nothing, the method returns and no child gets a homing
            // coroutine.
            UnitBattle unitBattle2 = sourceUnit.CollectTargets((int)key.GetValue("homing_to"), key.GetValue("dist_homing"));

            if ((UnityEngine.Object)unitBattle2 == (UnityEngine.Object)null)
                return;

            float integer = key.GetValue("homing_spd");

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.UtilHoming(unitBattle2, integer));
        } 
        else if (key.Contains("forward_homing"))
        {
            // Unlike "tar_homing", this branch passes the result on even when CollectTargets
            // returns null.
            UnitBattle unitBattle2 = sourceUnit.CollectTargets((int)key.GetValue("homing_to"), key.GetValue("dist_homing"));
            float integer1 = key.GetValue("forward");
            float integer2 = key.GetValue("homing_spd");

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.UtilForwardHoming(unitBattle2, integer1, integer2));
        }
        else if (key.Contains("center_homing"))
        {
            float integer = key.GetValue("homing_spd");

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.UtilCenterHoming(integer));
        }
        else if (key.Contains("thief_daggers"))
        {
            EffectSys.EffChild effChild = sourceUnit.PopRecEffChild();

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.ThiefDagger(effChild));
        }
        else if (key.Contains("aim_me"))
        {
            if (!(bool)sourceUnit)
                return;

            // In raid dungeons the fixed value 16 is used. In every other dungeon type the key's
            // "front" value is used.
            float integer = 16f;

            if (curDunType != JDict.EDunType.eRaid)
                integer = key.GetValue("front");

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.UtilAim(sourceUnit, integer));
        }
        else if (key.Contains("link_me"))
        {
            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.UtilLinkMe());
        }
        else if (key.Contains("target_pos2"))
        {
            // This search uses the fixed distance 64 rather than the key's "dist_homing".
            UnitBattle unitBattle3 = sourceUnit.CollectTargets((int)key.GetValue("homing_to"), 64f);

            foreach (EffectSys.EffChild child in this.recentEff.listSpecialChild)
                child.StartCoroutine(child.UtilTargetPos2(unitBattle3, key.GetValue("min_dist"), key.GetValue("max_dist")));
        }
    }

    /// <summary>
    /// Passes values[0] to SetTimeToCombo on the unit. A transform without UnitBattle is ignored.
    /// </summary>
    private void EventNextAttack(Transform transUnit, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBattle component = transUnit.GetComponent<UnitBattle>();
        if ((UnityEngine.Object)component == (UnityEngine.Object)null)
            return;

        component.SetTimeToCombo(key.values[0]);
    }

    private void EventPush(Transform transUnit, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBattle component = transUnit.GetComponent<UnitBattle>();
        if ((UnityEngine.Object)component == (UnityEngine.Object)null)
            return;

        // "zero" clears the current push before anything else. A first value of 0 then returns, so
        // "zero" with 0 only stops the push.
        if (key.Contains("zero"))
            component.ZeroPush();

        if ((double)key.values[0] == 0.0)
            return;

        // The one- and two-argument AddPush overloads are chosen by how many values the key
        // carries.
        if (2 <= key.values.Length)
            component.AddPush(key.values[0], key.values[1]);
        else
            component.AddPush(key.values[0]);

        // Dust is spawned only when the resulting push has a squared magnitude above 0.1, that is
        // a length above about 0.316.
        if (!key.Contains("dust") || (double)component.push.sqrMagnitude <= 0.100000001490116)
            return;

        EffectSys.EffManager.single.Add("dustdash", transUnit, false);
    }

    /// <summary>
    /// Fires on an effect child and hands it, with its owning effect's uid, to the UnitBattle that
    /// owns that effect through RecordEffectChild. It does nothing if the child or the owner unit
    /// is missing.
    /// </summary>
    private void EventRecordEffect(Transform transEffChild, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        EffectSys.EffChild recordedChild = transEffChild.GetComponent<EffectSys.EffChild>();

        if ((UnityEngine.Object)recordedChild == (UnityEngine.Object)null)
            return;

        EffectSys.Effect owner = recordedChild.owner;
        UnitBattle ownerUnit = owner.transUnit.GetComponent<UnitBattle>();

        if ((UnityEngine.Object)ownerUnit == (UnityEngine.Object)null)
            return;

        ownerUnit.RecordEffectChild(owner.uid, recordedChild);
    }

    /// <summary>
    /// Sets a capsule attack volume that runs from the transform's position along values[1..3],
    /// turned into world space, with values[0] as its radius. TransformDirection ignores scale, so
    /// "use_scale" scales by hand: the radius by |lossyScale.x| and the vector by |lossyScale.y|.
    /// For example, radius 1 at x scale 2 becomes 2.
    /// </summary>
    private void EventSetCapsule(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        this.ltEvent = (World.LightEvent)null;

        Vector3 position = trans.position;
        float integer = key.values[0];
        Vector3 v = new Vector3(key.values[1], key.values[2], key.values[3]);

        if (key.Contains("use_scale"))
        {
            integer *= Mathf.Abs(trans.lossyScale.x);
            v *= Mathf.Abs(trans.lossyScale.y);
        }

        Vector3 direction = trans.TransformDirection(v);

        // The Hit fields are static and hold only the most recently set volume. Each setter
        // overwrites isSlash, isRange, the shape and incBuff together.
        Hit.isSlash = false;
        Hit.isRange = key.Contains("range");
        Hit.capsuleAtk = new Capsule(position, position + direction, integer);
        // -1 means no "add_buff" flag was given.
        Hit.incBuff = key.Contains("add_buff") ? (int)key.GetValue("add_buff") : -1;
    }

    /// <summary>
    /// Coroutine that summons values[1] units of type values[0], one every 0.2 seconds. For each
    /// unit, the summoner's own transform is moved briefly to a random point around it, AddUnit is
    /// called with that transform, and the transform is moved back.
    /// </summary>
    private IEnumerator SummonUnit(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBattle component = trans.GetComponent<UnitBattle>();
        short integer = (short)key.values[0];
        int count = (int)key.values[1];
        int i = 0;

        while (i < count)
        {
            // The distance is drawn from a range built on values[2]. For 3 the range is [3, 4).
            // For 0.5 it is [1, 1.5). For 1, since 1 - 1 is not above 0, it is [1, 2).
            float factor = UnityEngine.Random.Range(key.values[2] - 1f > 0f ? key.values[2] : 1f, key.values[2] + 1f);
            // The angle covers 0 to π, so sin is at least 0 and the offset never lowers local z.
            // The points fall on one half-circle.
            float f = UnityEngine.Random.Range(0.0f, 3.14159274f);
            // The position is saved so it can be restored after AddUnit has read the moved
            // transform. Otherwise the summoner would stay shifted.
            Vector3 prePos = new Vector3(trans.localPosition.x, trans.localPosition.y, trans.localPosition.z);
            Vector3 localPosition = trans.localPosition;
            localPosition += new Vector3(Mathf.Cos(f) * factor, 0f, Mathf.Sin(f) * factor);
            trans.localPosition = localPosition;
            UnitBattle unitSummon = World.single.AddUnit(integer, trans, component.friendly, UnitBattle.ControlBy.AI, null, null, null);
            trans.localPosition = prePos;

            // In TeamRaid worlds, summoned units are also registered with Watcher.
            if (eWorldType == World.Type.TeamRaid)
                Watcher.AddUnit(unitSummon);

            unitSummon.zone = component.zone;
            unitSummon.catInit = UnitBase.AniCat.Blitz;
            unitSummon.IsSummoned = true;
            unitSummon.structMove = true;

            yield return new WaitForSeconds(0.2f);

            ++i;
        }
    }

    /// <summary>
    /// Dispatches on cmds[0]. For on/off modes, only a cmds[1] of exactly "on" turns the mode on;
    /// anything else, or no cmds[1], turns it off. An unknown name is logged as an error.
    /// </summary>
    private void EventSetMode(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBattle component = trans.GetComponent<UnitBattle>();

        if ((UnityEngine.Object)component == (UnityEngine.Object)null)
            return;

        bool turnOn = key.cmds.Length > 1 && key.cmds[1] == "on";
        if (key.cmds[0] == "tuff")
        {
            component.tuff_mode = turnOn;
        }
        else if (key.cmds[0] == "twinkle")
        {
            // values[1] is the twinkle time when present, otherwise UnitBase.defaultTwinkle.
            // values[0] is passed as an int.
            float time = (double)key.values.Length > 1 ? key.values[1] : UnitBase.defaultTwinkle;
            component.Twinkle(time, (int)key.values[0]);
        }
        else if (key.cmds[0] == "god")
        {
            component.god_mode = turnOn;
        }
        else if (key.cmds[0] == "def")
        {
            component.def_mode = turnOn;
        }
        else if (key.cmds[0] == "usual_eff")
        {
            component.ToggleUsualEff(turnOn);
        }
        else if (key.cmds[0] == "air")
        {
            component.StartAirMode(key.values[0], key.values[1]);
        }
        else if (key.cmds[0] == "dark")
        {
            this.StartDark(key.values[0]);
        }
        else if (key.cmds[0] == "quake")
        {
            World.cam.StartQuake(key.values[0]);
        }
        else if (key.cmds[0] == "stay_target")
        {
            // Stores an absolute expiry time. For example, at 12.5 seconds after load with
            // values[0] = 3, the unit keeps its target until 15.5.
            component.timeStayTarget = Time.timeSinceLevelLoad + key.values[0];
            component.stayValideTarget = key.Contains("valide");
        }
        else if (key.cmds[0] == "show_mesh")
        {
            // bool.Parse accepts only "true" or "false" in any case. Any other text throws
            // FormatException.
            component.SetSmrEnable(bool.Parse(key.cmds[1]));
        }
        else if (key.cmds[0] == "angle")
        {
            // The angle is the camera's angRaid plus values[0].
            component.ResetAngle(World.cam.angRaid + key.values[0]);
        }
        else if (key.cmds[0] == "rot")
        {
            component.RotAngle(key.values[0]);

            // When Watcher processes this unit, the new angle is submitted to it by hand after the
            // rotation.
            if (Watcher.IsEnableProcess(component.uid))
                Watcher.SubmitAngleManually(component);
        }
        else if (key.cmds[0] == "saturation")
        {
            // Saturation starts only when this unit is the camera's target, unless the key has
            // "force".
            if ((UnityEngine.Object)component.transform == (UnityEngine.Object)World.cam.target || key.Contains("force"))
                this.saturation.StartSaturation(key.values[0], key.Contains("blue"), 1f);
        }
        else if (key.cmds[0] == "mute")
        {
            ContainerSys.MusicContainer.single.FadeMute((float)key.values[0], false);
        }
        else if (key.cmds[0] == "nor_to_back")
        {
            component.nor_to_back = true;
        }
        else if (key.cmds[0] == "eff_child")
        {
            component.objEffChild.SetActive(turnOn);
        }
        else if (key.cmds[0] == "summon")
        {
            // With values, units are summoned through the SummonUnit coroutine. Without values,
            // component.Summon() is tried first, and when it returns false a "_defalut" effect
            // named after resUnit is spawned and tagged with the unit's animation category.
            if (key.values.Length > 0)
            {
                this.StartCoroutine(this.SummonUnit(trans, key, -1, (EffectSys.EffAni) null));
                return;
            }

            if (component.Summon())
                return;

            EffectSys.Effect effect = EffectSys.EffManager.single.Add(component.resUnit + "_defalut", component.transform, false);

            if (!(bool)effect)
                return;

            effect.aniCreated = component.cat;
        }
        else if (key.cmds[0] == "angle_to_target")
        {
            // Turns toward the unit CollectTargets returns for arguments 0 and 8. If none is
            // found, the angle stays as it is.
            UnitBattle unitBattle = component.CollectTargets(0, 8f);

            if (!(bool)unitBattle)
                return;

            component.AngleToTarget(unitBattle.GetPos(), true);
        }
        else if (key.cmds[0] == "def_penalty")
        {
            component.add_to_penalty_def = (UtilSys.JFloat)key.values[0];
        }
        else
            GameDebug.LogError("Unknown key '" + key.cmds[0] + "'");
    }

    /// <summary>
    /// Sets a slash attack with origin at the transform and normal along its world up. The
    /// direction is forward, with length values[0] times lossyScale.z, and values[1] is the angle.
    /// Unlike the capsule, the scale is not taken as an absolute value here, so a negative z scale
    /// reverses the direction.
    /// </summary>
    private void EventSetSlash(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        this.ltEvent = (World.LightEvent)null;

        float integer = key.values[0] * trans.lossyScale.z;
        float angle = key.values[1];
        Vector3 position = trans.position;

        Vector3 normal = trans.TransformDirection(Vector3.up);
        Vector3 direction = trans.TransformDirection(new Vector3(0f, 0f, integer));
        Hit.isSlash = true;
        Hit.isRange = key.Contains("range");
        Hit.slashAtk = new Slash(position, normal, direction, angle);
        Hit.incBuff = key.Contains("add_buff") ? (int)key.GetValue("add_buff") : -1;
    }

    /// <summary>
    /// Sets a sphere as a single-point capsule with radius values[0]. With "use_scale" the radius
    /// is multiplied by |lossyScale.x|.
    /// </summary>
    private void EventSetSphere(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        this.ltEvent = (World.LightEvent)null;

        Vector3 position = trans.position;
        float integer = key.values[0];

        if (key.Contains("use_scale"))
            integer *= Mathf.Abs(trans.lossyScale.x);

        Hit.isSlash = false;
        Hit.isRange = key.Contains("range");
        Hit.capsuleAtk = new Capsule(position, integer);
        Hit.incBuff = key.Contains("add_buff") ? (int)key.GetValue("add_buff") : -1;
    }

    private void EventSnapShot(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBase snapUnit = trans.GetComponent<UnitBase>();

        if ((UnityEngine.Object)snapUnit == (UnityEngine.Object)null)
            return;

        // For an event at time 0, the Animation is sampled first, so the snapshot or clone takes
        // the pose of the current animation state.
        if ((double)key.time == 0f)
            snapUnit.GetComponent<Animation>().Sample();

        if (key.Contains("rich"))
        {
            // The offset uses the transform's local rotation, not its world rotation, and keeps
            // only x and z. For example, facing +x with values[0] = 2 gives (2, 0).
            Vector3 cloneOffset = trans.localRotation * Vector3.forward * key.values[0];
            snapUnit.RichClone(new Vector2(cloneOffset.x, cloneOffset.z), key.Contains("real"), key.Contains("fake_tar"), key.GetValue("life"));
        }
        else
        {
            // Otherwise values[0] indexes World.colSnap. Out-of-range indices are logged and
            // nothing is snapped.
            int index = (int)key.values[0];

            if (index < 0 || index >= World.colSnap.Length)
            {
                GameDebug.LogError("Out of range idxCol");
            }
            else
            {
                snapUnit.SnapShot(World.colSnap[index]);
            }
        }
    }

    /// <summary>
    /// Adds a timer event from values[0..2] once the gates below pass. Any failed gate returns
    /// silently.
    /// </summary>
    private void EventTimer(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        if (key.Contains("hit"))
        {
            UnitBattle hitUnit = trans.GetComponent<UnitBattle>();

            // With "hit", the timer runs only if the unit's most recent hit has the same animation
            // id as its current animation, compared as bytes.
            if ((byte)hitUnit.recent_hit_ani_uid != hitUnit.ani_uid)
                return;
        }

        // "not_pvp" suppresses the timer in the PvP-type worlds listed here.
        if (key.Contains("not_pvp") && (eWorldType == World.Type.PVP ||
            eWorldType == World.Type.GuildWarPVP ||
            (eWorldType == World.Type.Abyss || eWorldType == World.Type.TWR_Abyss) ||
            (eWorldType == World.Type.PK || eWorldType == World.Type.Combat)))
        {
            return;
        }

        if (key.Contains("only_solo"))
        {
            UnitBattle component = trans.GetComponent<UnitBattle>();

            if (!(bool)component)
                return;

            // "only_solo" requires the unit's side to have at most one unit.
            List<UnitBattle> list = component.friendly ? listFriendly : listEnemy;

            if (1 < list.Count)
                return;
        }

        AddTimerEvent(key.values[0], key.values[1], key.values[2]);
    }

    private void EventTrace(Transform transUnit, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBattle component = transUnit.GetComponent<UnitBattle>();

        if ((UnityEngine.Object)component == (UnityEngine.Object)null)
            return;

        component.angle_speed_attack = key.values[0];
    }

    /// <summary>
    /// Places a named child of recentEff, so it needs an EventMakeEffect earlier in the same
    /// sequence. values[0..2] set the local position, values[3..5] the rotation if there are more
    /// than five values, and values[6] a uniform scale if there are more than six.
    /// </summary>
    private void EventTransEffect(Transform transUnit, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        if ((UnityEngine.Object)this.recentEff == (UnityEngine.Object)null)
            return;

        EffectSys.EffChild child = this.recentEff.GetChild(key.cmds[0]);
        child.transform.localPosition = new Vector3(key.values[0], key.values[1], key.values[2]);

        if (key.Contains("from_gr"))
        {
            // The ground height is sampled at the position just set, so it follows the new x and
            // z. For example, values[1] = 0.5 over ground at height 2 gives y = 2.5.
            float height = World.grid.GetHeight(child.transform.position);
            child.transform.localPosition = new Vector3(key.values[0], key.values[1] + height, key.values[2]);
        }

        if (5 < key.values.Length)
            child.transform.localRotation = Quaternion.Euler(key.values[3], key.values[4], key.values[5]);

        if (6 < key.values.Length)
        {
            child.transform.localScale = Vector3.one * key.values[6];
        }
    }

    /// <summary>
    /// Does nothing; a key bound to it runs without any effect.
    /// </summary>
    private void EventEnd(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
    }

    private void EventShowShadow(Transform trans, EventSys.EventKey key, int skillIndex, EffectSys.EffAni effAni)
    {
        UnitBattle component = trans.GetComponent<UnitBattle>();

        if ((UnityEngine.Object)null == (UnityEngine.Object)component)
            return;

        // The shadow is shown only when values[0] is exactly 1.
        component.ShowShadow(1f == (double)key.values[0]);
    }

    /// <summary>
    /// Records the key name in event_keys and binds it to the handler in EventSys.EventKey under
    /// the same name.
    /// </summary>
    private void RegisterEvent(string key, EventSys.CallEvent run)
    {
        this.event_keys.Add(key);
        EventSys.EventKey.RegisterRunable(key, run);
    }

    /// <summary>
    /// Collects the labyrinth buff in slot idx. Slots out of range, or with buffID -1, are ignored.
    /// </summary>
    public void LbyBuffGet(byte idx, short sID)
    {
        if (0 > idx || lby_buffs.Length <= idx || lby_buffs[(int)idx].buffID == -1)
            return;

        lby_buffs[(int)idx].GetBuff();
        // Clears the remaining-buff slot only if it holds sID. A mismatch is logged, but the buff
        // is still added to the current list and announced.
        if (Info.lbyFieldProg.m_anRemainBuff[(int)idx] == (int)sID)
        {
            Info.lbyFieldProg.m_anRemainBuff[(int)idx] = -1;
        }
        else
        {
            GameDebug.LogError("Invalid Buff ID or index! buffID: " + (object)sID + " idx: " + (object)idx);
        }

        Info.lbyFieldProg.m_listCurBuff.Add(sID);
        FastBuf.LabyrinthBuff_config infoLabyrinthBuff = ConfigMgrHelper.GetLbyBuffInfo(sID);

        if (infoLabyrinthBuff != null)
        {
            FastBuf.MagicEffect_config info = ConfigMgr.getInstance().getByEntry<FastBuf.MagicEffect_config>(infoLabyrinthBuff.MagicEffID);

            if (info != null)
            {
                // The buff description is turned into a single line before it is shown as a system
                // message.
                string str = ConfigMgrHelper.GetMagicEffDesc(JDict.SkillType.Buff, info, (byte)ConfigMgrHelper.GetFieldLv(infoLabyrinth), 1, true, false).Replace("\n", " ");
                PageMgr.AddSystemMessage(str, string.Empty, string.Empty, string.Empty);
            }
        }

        PagePlayMaze.obj.RefreshUIBuffList();
        ContainerSys.SoundContainer.single.Play("Reward");
    }

    /// <summary>
    /// Backs out of a pending encounter. If the enemy exists and an encounter dungeon is set, the
    /// enemy goes back to its original position and the hero rolls away. The encounter state is
    /// reset in every case.
    /// </summary>
    public void LbyCancelEncount()
    {
        UnitBattle enemy = this._get_enemy(Info.curLbyBattle.curIdx);
        if ((UnityEngine.Object)enemy != (UnityEngine.Object)null && Info.curLbyBattle.encountDunID != -1)
        {
            enemy.transform.localPosition = Info.curLbyBattle.curMonOrigin;

            Vector2 direction = new Vector2();
            // With at least two recorded positions, the roll points from the hero toward the
            // second-to-last entry of lby_unit_pos. Otherwise it points straight away from the
            // enemy.
            if (1 < this.lby_unit_pos.Count)
            {
                direction = this.lby_unit_pos[this.lby_unit_pos.Count - 2] - World.mainHero.GetPos();
            }
            else
            {
                direction = World.mainHero.GetPos() - enemy.GetPos();
            }
            // The hero faces a point one unit along the normalized direction, which is why only
            // the direction matters here.
            Vector2 vForward = World.mainHero.GetPos() + direction.normalized;

            World.mainHero.ChangeState(UnitBattle.State.Roll, -1);
            World.mainHero.AngleToTarget(vForward, true);
        }

        this._init_encount();
    }

    /// <summary>
    /// Opens party selection for the labyrinth and shows a message chosen by the labyrinth type. A
    /// type not listed here sends an empty message.
    /// </summary>
    public void LbyEncount()
    {
        m_bOnSelectParty = true;
        Info.OpenPageSetParty(PartyType.Labyrinth);

        string msg = string.Empty;

        switch (Info.curLbyType)
        {
            case JDict.ELbyType.eA_Type:
                msg = "UI0985";
                break;
            case JDict.ELbyType.eB_Type:
                msg = "UI0986";
                break;
            case JDict.ELbyType.eC_Type:
                msg = "UI0845";
                break;
        }

        PageMgr.AddSystemMessage(msg, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Requests the end of the current labyrinth floor, identified by m_sLbyID.
    /// </summary>
    public void LbyFloorFinish()
    {
        FenviDex.JNetClient.Obj.LabyrinthFinish_REQ(Info.lbyFieldProg.m_sLbyID);
    }

    /// <summary>
    /// Builds the maze minimap. Without the play page or its minimap prefab it does nothing.
    /// </summary>
    internal void _create_field_minimap()
    {
        if (!(bool)PagePlayMaze.obj || !(bool)PagePlayMaze.obj.prefab_minimap)
            return;

        GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(PagePlayMaze.obj.prefab_minimap);
        gameObject.name = "Minimap";
        UtilSys.JUtil.InitTransform(gameObject.transform);
        trMinimap = Any.CHILD(gameObject.transform, "Drawable");
        trMinimapChar = Any.CHILD(trMinimap, "MinimapChar");
        lineMinimap = Any.CHILD<LineRenderer>(trMinimap, "MinimapLine");
        lineMinimap.SetVertexCount(World.grid.minimapline.Count);

        // Each grid minimap point becomes a line vertex, with its x and y kept and z set to 0.
        for (int index = 0; index < World.grid.minimapline.Count; ++index)
            lineMinimap.SetPosition(index, new Vector3(World.grid.minimapline[index].x, World.grid.minimapline[index].y, 0.0f));

        spriteMinimapBuff = new SpriteRenderer[lby_buffs.Length];

        // Buff markers are placed in slot order. The loop stops at the first missing buff, so the
        // later entries of spriteMinimapBuff stay null.
        for (int index = 0; index < lby_buffs.Length; ++index)
        {
            if (!(bool)lby_buffs[index])
                break;

            spriteMinimapBuff[index] = Any.CHILD<SpriteRenderer>(lineMinimap.transform, "MinimapBuff" + index.ToString());
            spriteMinimapBuff[index].gameObject.SetActive(true);

            // A buff's world x and z map to minimap x and y, multiplied by
            // FieldGrid.MINIMAP_SCALE.
            Vector3 minimapPos = new Vector3(lby_buffs[index].transform.localPosition.x, lby_buffs[index].transform.localPosition.z, 0.0f);
            spriteMinimapBuff[index].transform.localPosition = minimapPos * FieldGrid.MINIMAP_SCALE;
        }

        float orthographicSize = gameObject.GetComponent<Camera>().orthographicSize;
        // The drawable is offset from the camera's orthographic size. For example, size 5 and
        // RatioScreen 1.5 put it at (7.3, 4.75).
        Vector2 minimapPosition = new Vector2(orthographicSize * Info.RatioScreen - 0.2f, orthographicSize - 0.25f);
        trMinimap.localPosition = (Vector3)minimapPosition;
    }

    /// <summary>
    /// Adds the Smog component to the main camera and parents a reveal object to the hero, 2 units
    /// up, scaled 9 by 9 and tilted 90 degrees about x. It then sets the background color of the
    /// camera's "Smog" child.
    /// </summary>
    internal void _create_smog()
    {
        smog = Camera.main.gameObject.AddComponent<Smog>();

        Transform transform = PagePlayMaze.obj.prefab_reveal.transform;
        GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(PagePlayMaze.obj.prefab_reveal);
        gameObject.name = "Light";
        Transform childTransform = gameObject.transform;
        childTransform.parent = World.mainHero.transform;
        childTransform.localPosition = new Vector3(0.0f, 2f, 0.0f);
        childTransform.localScale = new Vector3(9f, 9f, 1f);
        childTransform.eulerAngles = new Vector3(90f, 0.0f, 0.0f);

        transform = Camera.main.transform.FindChild("Smog");
        transform.GetComponent<Camera>().backgroundColor = new Color(0.125f, 0.125f, 0.125f, 0.0f);
    }

    /// <summary>
    /// Returns the first enemy whose idxLbyField equals byIdx. If there is none, it logs and
    /// returns null.
    /// </summary>
    internal UnitBattle _get_enemy(byte byIdx)
    {
        foreach (UnitBattle unitBattle in listEnemy)
        {
            if (unitBattle.idxLbyField == (int)byIdx)
                return unitBattle;
        }

        GameDebug.Log("Cannot found enemy! ID - " + byIdx.ToString());
        return (UnitBattle)null;
    }

    /// <summary>
    /// Clears the party-selection flag and resets the current labyrinth battle.
    /// </summary>
    private void _init_encount()
    {
        m_bOnSelectParty = false;
        Info.curLbyBattle.Init();
    }

    /// <summary>
    /// Maps each player-controlled friendly unit's UID to its current hp. Dictionary.Add throws if
    /// two of those units share a UID.
    /// </summary>
    private void _lby_finish_encount(bool bSuccess)
    {
        Dictionary<long, float> dictionary = new Dictionary<long, float>();
        foreach (UnitBattle unitBattle in listFriendly)
        {
            if (unitBattle.control_by == UnitBattle.ControlBy.Player)
                dictionary.Add(unitBattle.unitInfo.m_nUnitUID, unitBattle.hp);
        }
    }

    /// <summary>
    /// Handles a won encounter. A boss fight finishes the floor at once when there is no loading
    /// page, or as that page's callback when there is one. Other fights finish the encounter, and
    /// the encounter state is reset either way.
    /// </summary>
    private void _lby_victory_encount()
    {
        World.mainHero.LbyVictoryEncount();

        if (Info.curLbyBattle.isBoss)
        {
            if ((UnityEngine.Object)PageLoading.obj == (UnityEngine.Object)null)
            {
                this.LbyFloorFinish();
            }
            else
            {
                PageLoading.obj.callback_func = new PageLoading.pVoidFunc(this.LbyFloorFinish);
            }
        }
        else
        {
            this._lby_finish_encount(true);
        }

        this._init_encount();
    }
}
