/*
 * Sets up and runs a dungeon battle inside the partial World class. A startup coroutine sorts the
 * scene's field events into heroes, NPCs, world objects and a queue of enemy spawns, spreads gold
 * and item drops over that queue, and then prepares the dungeon UI. Each frame the dungeon update
 * starts SpawnEnemy while the queue is non-empty. SpawnEnemy takes monster IDs from the weak,
 * strong, boss-assistant and boss tables built at startup and honours spawn rounds when the grid
 * enables them. The hit section fills the shared static hit_chunk bit field and hit_data values
 * from event keys (BuildHitChunk), and ReadHit decodes a hit byte list into those same fields to
 * choose sounds, colours, delays and camera quakes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using UtilSys;
using JClass;
using JDict;
using UnityEngine;
using JEvtSys;
using Random = UnityEngine.Random;
using FastBuf;

public partial class World : MonoBehaviour
{
    /// <summary>
    /// Startup coroutine for dungeon worlds. It must finish its event pass before the per-frame
    /// update can spawn anything, because _update_dungeon_round waits for mainHero and reads
    /// waitSpawnEvts, and SpawnEnemy reads the monster tables built here.
    /// </summary>
    IEnumerator _start_dungeon()
    {
        FieldEvent[] evts = FindObjectsOfType<FieldEvent>();
        autoPoints = FindObjectsOfType<FieldAutoPoint>();
        // Sorts the auto points in place with AutoPointComparer, so later code that walks
        // autoPoints sees them in that comparer's order.
        Array.Sort(autoPoints, new AutoPointComparer());
        
        // One list of events is kept per zone, with the zone count taken as the idx_zone length
        // divided by four. For example, 12 entries give 3 lists. When the count is zero the whole
        // event setup is skipped and only the UI part below runs.
        int numZone = grid.idx_zone.Length / 4;
        if (numZone > 0)
        {
            evts_by_zone = new List<FieldEvent>[numZone];
            for (int i = 0; i < numZone; i++)
            {
                evts_by_zone[i] = new List<FieldEvent>();
            }

            Dungeon_config dunInfo = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
            short monGroup = (short)dunInfo.MonGroup;
            orders = new List<bool>();
            // Returns monster IDs grouped by monster-type byte and fills orders through ref.
            // SpawnEnemy later reads orders[0] for weak and orders[1] for strong monsters to
            // switch to name-indexed selection.
            var dicMonID = ConfigMgrHelper.GetListMonIdAndOrder(monGroup, ref orders);
            if (dicMonID == null)
            {
                GameDebug.LogError("Not Find Monster Group Info - " + Info.curSelectedDunID + ", " + monGroup);
                yield break;
            }
            foreach (var item in dicMonID)
            {
                List<short> l = new List<short>();
                for (int i = 0; i<item.Value.Count; i++)
                {
                    // Entries of -1 are dropped, so the arrays hold only real IDs. For example,
                    // [5, -1, 7] becomes [5, 7].
                    if (item.Value[i] != -1)
                        l.Add(item.Value[i]);
                }
                // Arrays are sized to the filtered count before they are filled. Boss has no array
                // because only one boss ID is kept.
                switch (item.Key)
                {
                    case (byte)MonType.Weak:
                    weak = new short[l.Count];
                    break;
                    case (byte)MonType.Strong:
                    strong = new short[l.Count];
                    break;
                    case (byte)MonType.BossAssistant:
                    bossAssistant = new short[l.Count];
                    break;
                }
                for(int i =0; i<l.Count; i++)
                {
                    short idx = l[i];
                    switch (item.Key)
                    {
                        case (byte)MonType.Weak:
                        weak[i] = idx;
                        break;
                        case (byte)MonType.Strong:
                        strong[i] = idx;
                        break;
                        // Each boss entry overwrites the last one, so the final non -1 entry in
                        // the list becomes the boss.
                        case (byte)MonType.Boss:
                        boss = idx;
                        break;
                        case (byte)MonType.BossAssistant:
                        bossAssistant[i] = idx;
                        break;
                    }
                }
            }
            
            // Round-robin cursors into the weak, strong and boss-assistant arrays. They are reset
            // so the first spawn of each type takes index 0.
            idxWeak = 0;
            idxStrong = 0;
            idxBossAssistant = 0;
            
            List<int> npcIDs = StrParser.ParseDecIntList(dunInfo.NPCGroup);
            
            int idxNpc = 0;
            foreach (FieldEvent evt in evts)
            {
                switch(evt.event_category)
                {
                    case FieldEvent.Category.StartHero:
                        if (fightData != null)
                        {
                            List<JUnitInfo> units;
                            // A ForceHeroID of 0 or -1 means no forced hero, and the whole party
                            // from fightData is spawned.
                            if (dunInfo.ForceHeroID == 0 || dunInfo.ForceHeroID == -1)
                            {
                                heroes = new UnitBattle[fightData.Units.Units.Count];
                                units = fightData.Units.Units;
                            }
                            else
                            {
                                // A forced hero is built from the first party unit's info. Its
                                // unit ID is replaced, its exp is set to TotalExp from
                                // UnitLevel_config entry 50, its UID becomes -1 and its grade
                                // becomes 3.
                                heroes = new UnitBattle[1];
                                units = new List<JUnitInfo>();

                                JUnitInfo info = fightData.Units.Units[0];
                                info.m_sUnitID = (JShort)(short)dunInfo.ForceHeroID;
                                UnitLevel_config indt = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(50);
                                info.m_nUnitExp = (JInt)indt.TotalExp;
                                info.m_nUnitUID = -1;
                                info.m_byUnitGrade = (JByte)(byte)3;

                                units.Add(info);
                            }

                            int iii = 0;
                            foreach (JUnitInfo info in units)
                            {
                                heroes[iii] = AddUnit(Info.jAccountInfo.m_nAccountUID, info, evt.transform, true,
                                    UnitBattle.ControlBy.User, fightData.Units.GuildSkillInfo, null, null);
                                heroes[iii].isAdventure = true;

                                // In labyrinth battles each hero starts at the HP rate saved in
                                // the labyrinth progress. An error is logged if that rate is zero
                                // or less, but the rate is still applied.
                                if (isLbyBattle)
                                {
                                    float hpratio = Info.lbyFieldProg.GetHPRate(info.m_nUnitUID);
                                    if( hpratio <= 0f )
                                    {
                                        GameDebug.LogError("Labyrinth Party Unit Invalid HP!");
                                    }
                                    heroes[iii].hp_prev_rate = hpratio;

                                    // Each buff ID currently active in the labyrinth is looked up.
                                    // Buff IDs with no config entry are skipped, and the rest are
                                    // applied to the hero at the labyrinth's field level.
                                    foreach ( int id in Info.lbyFieldProg.m_listCurBuff)
                                    {
                                        LabyrinthBuff_config indt = ConfigMgrHelper.GetLbyBuffInfo((short)id);
                                        if (indt != null)
                                        {
                                            single.AddBuff((short)indt.MagicEffID, null, heroes[iii], 1, (byte)ConfigMgrHelper.GetFieldLv(infoLabyrinth), true, true);
                                        }
                                    }
                                }
                                ++iii;
                            }
                        }
                        else if (isTutorial)
                        {
                            heroes = new UnitBattle[1];
                            heroes[0] = AddUnit(Info.jAccountInfo.m_sUnitID, evt.transform, true, UnitBattle.ControlBy.User, null, null, null);
                            // Tutorial units are recorded with their start event so that
                            // BackToInit can put them back at that event's position and rotation.
                            unitInitDic.Add(heroes[0], evt);
                        }
                        // The first hero becomes mainHero and the camera target.
                        // _update_dungeon_round does nothing until mainHero is set.
                        mainHero = heroes[0];
                        cam.SetTarget(mainHero.transform);
                        break;
                    case FieldEvent.Category.StartNPC:
                        // NPC IDs are handed out in turn and wrap around. With IDs [4, 9] and
                        // three StartNPC events, the events get 4, 9 and then 4.
                        if (npcIDs.Count > 0)
                        {
                            single.AddNPC(npcIDs[idxNpc], evt.transform, 1);
                            ++idxNpc;
                            if (idxNpc == npcIDs.Count)
                                idxNpc = 0;
                        }
                        break;
                    case FieldEvent.Category.WorldObject:
                        // The event's name is parsed as a decimal number and used as the
                        // world-object key, so two events with the same number would collide in
                        // worldObjs.
                        int idx_obj = StrParser.ParseDecInt(evt.name);
                        worldObjs.Add(idx_obj, evt);
                        break;
                    default:
                        // Every other category is an enemy spawn point, and it waits in
                        // waitSpawnEvts until SpawnEnemy creates its unit.
                        waitSpawnEvts.Add(evt);
                        break;
                }
            }

            
            StartCoroutine(GenerateWorldObjects());

            // Gold and item drops are set on the events before any spawn, because SpawnEnemy
            // copies put_gold, put_gold_piece and put_item from each event onto the unit it
            // creates.
            Distribute(waitSpawnEvts, totalGoldPut, totalItemPut);
            yield return null;
        }
        
        if (PagePlayDungeon.obj)
        {
            if (eWorldType == World.Type.BattleBoss || isTutorial)
            {
                PagePlayDungeon.obj.InitBossFrame();
            }

            else if (eWorldType == Type.BattleMonster)
            {
                PagePlayDungeon.obj.InitMonsterUI();
            }

            List<string> skillicons = PagePlayDungeon.obj.GetMyHeroSkillIconNames();
            // Yields one frame for each skill icon name, so the coroutine waits as many frames as
            // the hero has skill icons before the portrait and HP rate are set.
            for (int i = 0; i < skillicons.Count; i++)
            {
                yield return null;
            }

            PagePlayDungeon.obj.ChangePortrait();

            if (heroes.Length > 0 && heroes[0] != null)
                PagePlayDungeon.obj.SetHPRate(heroes[0].GetCurHPRate(), true);
        }
        AddDamageRate(0);

        // last_zone holds the index of the highest zone. For example, it is 2 when there are 3
        // zone lists.
        if (evts_by_zone != null)
            last_zone = evts_by_zone.Length - 1;
    }

    /// <summary>
    /// Per-frame dungeon step. Spawning and zone updates run before the distance, effect, light and
    /// timer updates, and the two position corrections run last so they act on this frame's final
    /// positions.
    /// </summary>
    void _update_dungeon()
    {
        _update_dungeon_round();
        _update_hp_sp_change_tick();
        _update_zone();
        _collect_distance_from_hero();

        _prevent_duplicate_unit();
        _remove_consume_effect();
        _update_light();
        _update_timer();
        UpdateAssistPos();
        UpdateMainPos();
    }

    void _update_dungeon_round()
    {
        if (mainHero == null)
            return;

        // SpawnEnemy is restarted only when the queue has events and no pass is running. The
        // spawning flag keeps two passes from running at once.
        if (waitSpawnEvts.Count > 0)
        {
            if(!spawning)
            {
                StopCoroutine(SpawnEnemy());
                StartCoroutine(SpawnEnemy());
            }
        }
        else if(spawning)
        {
            StopCoroutine(SpawnEnemy());
            spawning = false;
        }
    }

    /// <summary>
    /// One spawn pass over waitSpawnEvts. It creates at most one unit per frame and clears the
    /// spawning flag when the pass ends or bails out.
    /// </summary>
    IEnumerator SpawnEnemy()
    {
        spawning = true;

        // In round mode, a zone with RoundDownCondition enemies or fewer moves on to the next
        // round, capped at 1000. A zone with RoundUpCondition enemies or more ends the pass with
        // no spawn.
        if (grid.SpawnRound)
        {
            if (listEnemyZone.Count <= grid.RoundDownCondition)
            {
                if (curRound < 1000)
                    curRound++;
            }
            else if (listEnemyZone.Count >= grid.RoundUpCondition)
            {
                spawning = false;
                yield break;
            }
        }

        // Seconds since the zone was entered. It lets timed events from later rounds spawn early.
        float elapsed = Time.timeSinceLevelLoad - timeEnterZone;

        // Spawned events are gathered here and taken out of waitSpawnEvts only after the loop,
        // because changing a List during foreach throws InvalidOperationException.
        List<FieldEvent> removeEvts = new List<FieldEvent>();

        foreach (FieldEvent evt in waitSpawnEvts)
        {
            // An event from a later round is skipped unless it has a non-zero timer that has run
            // out and the zone is below RoundUpCondition. For example, an event with round 3 and
            // timer 10 during round 2 spawns once 10 seconds have passed since entering the zone.
            if (grid.SpawnRound && evt.round > curRound)
            {
                if (evt.timer == 0 || elapsed < evt.timer || listEnemyZone.Count >= grid.RoundUpCondition)
                    continue;
            }

            short monster = -1;
            if (evt.enemy == FieldEvent.Enemy.Weak)
            {
                // With no weak monsters the whole pass stops, and this event and every later one
                // stay queued.
                if (weak.Length == 0)
                    break;

                // In ordered mode, the first underscore-separated part of the event name picks the
                // index, wrapped by modulo. For example, the name "7_a" with 5 weak IDs gives
                // index 2. A name that does not parse leaves monster at -1, which ends the pass
                // below.
                if (orders.Count > 0 && orders[0])
                {
                    var args = StrParser.ParseStringList(evt.name, "_");
                    if (args != null && args.Count > 0)
                    {
                        idxWeak = StrParser.ParseDecInt(args[0], -1);
                        if (idxWeak != -1)
                        {
                            idxWeak = idxWeak >= weak.Length ? idxWeak % weak.Length : idxWeak;
                            monster = weak[idxWeak];
                        }
                    }
                }
                else
                {
                    // Otherwise the weak IDs are used in turn, with the cursor wrapping back to 0
                    // after the last one.
                    monster = weak[idxWeak];
                    idxWeak++;
                    if (idxWeak == weak.Length)
                        idxWeak = 0;
                }
            }

            else if (evt.enemy == FieldEvent.Enemy.Strong)
            {
                if (strong.Length == 0)
                    break;

                // Same selection as the weak case, switched on by orders[1] and using the strong
                // array and idxStrong.
                if (orders.Count > 1 && orders[1])
                {
                    var args = StrParser.ParseStringList(evt.name, "_");
                    if (args != null && args.Count > 0)
                    {
                        idxStrong = StrParser.ParseDecInt(args[0], -1);
                        if (idxStrong != -1)
                        {
                            idxStrong = idxStrong >= strong.Length ? idxStrong % strong.Length : idxStrong;
                            monster = strong[idxStrong];
                        }
                    }
                }
                else
                {
                    monster = strong[idxStrong];
                    idxStrong++;
                    if (idxStrong == strong.Length)
                        idxStrong = 0;
                }
            }

            else if (evt.enemy == FieldEvent.Enemy.BossAssistant)
            {
                if (bossAssistant.Length == 0)
                    break;

                // Boss assistants are always used in turn, with no name-indexed mode.
                monster = bossAssistant[idxBossAssistant];
                idxBossAssistant++;
                if (idxBossAssistant == bossAssistant.Length)
                    idxBossAssistant = 0;
            }

            else // boss
            {
                monster = boss;
            }

            // An ID of -1 or 0 ends the pass, leaving this event and the rest queued for a later
            // pass.
            if (monster == -1 || monster == 0)
                break;

            UnitBattle unit = AddUnit(monster, evt.transform, false, UnitBattle.ControlBy.AI, null, null, null);
            unit.zone = evt.zone;

            unit.put_gold = evt.put_gold;
            unit.put_gold_piece = evt.put_gold_piece;
            unit.put_item = evt.put_item;

            // A FieldOfView of -1 on the event keeps the unit's own value.
            if (evt.FieldOfView != -1)
            {
                unit.FieldOfView = evt.FieldOfView;
            }

            ActionUnitInfo actionInfo = ActionInfo.single.GetUnit(unit.info.ActionID);

            // Units that must die to finish are made structMove and use the action's size.z as
            // scale. When size.z lies between size.x and size.y it is raised by 10 percent, so 2.0
            // within [1.5, 2.5] becomes 2.2.
            if (evt.die_for_finish)
            {
                unit.structMove = true;
                unit.scale = actionInfo.size.z;
                if (actionInfo.size.z >= actionInfo.size.x && actionInfo.size.z <= actionInfo.size.y)
                    unit.scale = actionInfo.size.z * 1.1f;
            }
            else
            {
                unit.scale = actionInfo.GetRandomScale();
            }

            // The event transform's z scale multiplies the unit scale. For example, 1.1 times 2
            // gives 2.2.
            if (evt.transform.localScale.z != 1)
                unit.scale *= evt.transform.localScale.z;

            if (evt.event_category == FieldEvent.Category.EnemyBlitzRound)
            {
                unit.catInit = UnitBase.AniCat.Blitz;
            }

            else if (evt.event_category != FieldEvent.Category.EnemyWait)
            {
                // Events that are neither EnemyBlitzRound nor EnemyWait spawn their unit
                // deactivated, point at it, and join their zone's list in evts_by_zone, so the
                // event's zone index must be within that array.
                unit.catInit = UnitBattle.AniCat.Blitz;
                unit.name = unit.name + "_Blitz";
                unit.deactive_after_start = true;
                evt.SetTarget(unit.gameObject);
                evts_by_zone[evt.zone].Add(evt);
            }
            // A boss spawn moves a music track into the scene and marks the unit as unitBoss,
            // which UpdateMainPos uses.
            if (evt.enemy == FieldEvent.Enemy.Boss)
            {
                Pool.InScene(ContainerSys.MusicContainer.single.Get("bringtherain"), true);

                unit.isBoss = true;
                unitBoss = unit;
            }

            unit.EnemyType = evt.enemy;

            if (isTutorial)
            {
                unitInitDic.Add(unit, evt);
            }

            removeEvts.Add(evt);
            // Yields after each spawn, so a pass spreads its units over frames.
            yield return null;
        }
        foreach (FieldEvent evt in removeEvts)
        {
            waitSpawnEvts.Remove(evt);
        }
        spawning = false;
    }

    /// <summary>
    /// Assigns gold and item drops to spawn events and to chests that can hold gold. Gold is handed
    /// out in pieces: each piece is worth about gold divided by the total piece count, and the boss
    /// event gets whatever is left over.
    /// </summary>
    public void Distribute(List<FieldEvent> units, int gold, int item)
    {
        if (gold > 0)
        {
            int r1 = 0;
            foreach (FieldEvent u in units)
            {
                if (u.enemy == FieldEvent.Enemy.Boss)
                {
                    // Integer Random.Range excludes its upper bound, so a boss gets 2 pieces here.
                    // Likewise, Range(1, 2) below always gives 1.
                    u.put_gold_piece = UnityEngine.Random.Range(2, 3);
                }
                else if (UnityEngine.Random.Range(0, 100) < 60)
                {
                    // Each non-boss event has a 60 percent chance to be set to one piece. Events
                    // that lose the roll keep their existing put_gold_piece, which still counts in
                    // r1.
                    if (u.enemy == FieldEvent.Enemy.Strong)
                    {
                        u.put_gold_piece = UnityEngine.Random.Range(1, 2);
                    }else
                        u.put_gold_piece = 1;
                }
                r1 += u.put_gold_piece;
            }

            // Each chest with HadGold has a 60 percent chance to get one piece, and that piece
            // also counts toward r1.
            foreach (ChestObj c in listGameObj)
            {
                if (c.HadGold)
                {
                    if (UnityEngine.Random.Range(0, 100) < 60)
                    {
                        c.PutGold = UnityEngine.Random.Range(1, 2);
                        r1 += c.PutGold;
                    }
                }
            }

            // Integer gold per piece. For example, 1000 gold over 10 pieces gives 100. A boss
            // event adds 2 pieces, so r1 is at least 2 when a boss is present.
            int limit_sep = gold / r1;
            int refund = 0;

            foreach (ChestObj c in listGameObj)
            {
                if (c.PutGold > 0)
                {
                    // A chest gets 1 to 9 less per piece than limit_sep, clamped at 0. With
                    // limit_sep 100 and a roll of 4, one piece becomes 96. The amount is added to
                    // refund.
                    int amt = c.PutGold * (limit_sep - UnityEngine.Random.Range(1, 10));
                    amt = amt < 0 ? 0 : amt;
                    refund += c.PutGold = amt;
                }
            }

            FieldEvent boss_event = null;
            foreach (FieldEvent u in units)
            {
                if (u.put_gold_piece > 0)
                {
                    // An event's gold per piece ranges from 9 less to 2 more than limit_sep,
                    // clamped at 0. Events with no pieces keep their existing put_gold.
                    int amt = u.put_gold_piece * (limit_sep - UnityEngine.Random.Range(-2, 10));
                    amt = amt < 0 ? 0 : amt;
                    refund += u.put_gold = amt;
                }

                if (u.enemy == FieldEvent.Enemy.Boss)
                {
                    boss_event = u;
                }
            }

            // The boss event gets gold minus everything already handed out, so the total equals
            // gold. For example, 1000 minus 930 adds 70 to the boss.
            boss_event.put_gold += gold - refund;
        }

        if (item > 0)
        {
            // Items go only to non-boss events. Each chosen event is removed from the pool, so no
            // event gets more than one item.
            List<FieldEvent> o1 = new List<FieldEvent>();
            foreach (FieldEvent u in units)
            {
                if (u.enemy != FieldEvent.Enemy.Boss)
                {
                    o1.Add(u);
                }
            }

            for (int k = 0; k < item; k++)
            {
                int idx = UnityEngine.Random.Range(0, o1.Count);
                o1[idx].put_item = true;
                o1.RemoveAt(idx);
            }
        }
    }

    /// <summary>
    /// Keeps the assist hero from overlapping the main hero on the ground plane by pushing it
    /// straight away by the overlap. With hit radii 0.5 and 0.5 and a flat distance of 0.6, it
    /// moves 0.4 outward and keeps its height.
    /// </summary>
    void UpdateAssistPos()
    {
        if (AssistHero != null)
        {
            float dist = mainHero.radiusHit + AssistHero.radiusHit;

            Vector3 posMain = mainHero.transform.localPosition;
            posMain.y = 0;

            Vector3 posAssistant = AssistHero.transform.localPosition;
            Vector3 posAssistantBackup = posAssistant;
            posAssistant.y = 0;

            Vector3 delta = posAssistant - posMain;
            // When both units stand at the same flat point, delta.normalized is zero and no push
            // happens.
            if (delta.magnitude < dist)
            {
                float add = dist - delta.magnitude;
                posAssistant = posAssistantBackup + delta.normalized * add;
                AssistHero.transform.localPosition = posAssistant;
            }
        }
    }

    /// <summary>
    /// Pushes the main hero out of the boss's hit radius using the same overlap rule as
    /// UpdateAssistPos. Here posMain holds the boss position and posAssistant the hero position.
    /// </summary>
    void UpdateMainPos()
    {
        if (unitBoss != null && mainHero.IsStepAni(UnitBase.AniCat.Max))
        {
            // No correction is made while the boss's air-mode move rate is anything other than 1.
            if (unitBoss.GetMoveRateByAirMode() != 1.0f)
            {
                return;
            }

            float dist = mainHero.radiusHit + unitBoss.radiusHit;

            Vector3 posMain = unitBoss.transform.localPosition;
            posMain.y = 0;

            Vector3 posAssistant = mainHero.transform.localPosition;
            Vector3 posAssistantBackup = posAssistant;
            posAssistant.y = 0;

            Vector3 delta = posAssistant - posMain;
            if (delta.magnitude < dist)
            {
                float add = dist - delta.magnitude;
                posAssistant = posAssistantBackup + delta.normalized * add;
                mainHero.transform.localPosition = posAssistant;
            }
        }
    }

    /// <summary>
    /// Tutorial reset: each recorded unit gets its colour back and is moved to the local position
    /// and rotation of the event it spawned from.
    /// </summary>
    public void BackToInit()
    {
        if (isTutorial == true && unitInitDic.Count > 0)
        {
            foreach (KeyValuePair<UnitBattle, FieldEvent> k in unitInitDic)
            {
                k.Key.RevertColor();
                k.Key.transform.localPosition = k.Value.transform.localPosition;
                k.Key.transform.localRotation = k.Value.transform.localRotation;
            }
        }
    }

    #region ## HIT
    public CustomRandom CRandom
    {
        get
        {
            return m_cusRandom;
        }
        set
        {
            m_cusRandom = value;
        }
    }


    /// <summary>
    /// Resolves a perfect block. The defender drops its guard flags, plays the blocking animation
    /// and state, and faces the attacker, while the attacker is stunned from the defender's
    /// position.
    /// </summary>
    public void Blocking(UnitBattle atker, UnitBattle painer)
    {
        // The two blocking sounds alternate on each call because blocking_sound_ex is flipped
        // right after.
        ContainerSys.SoundContainer.single.Play((blocking_sound_ex == true) ? ("blocking") : ("blockingex"), 2.0f);
        ContainerSys.SoundContainer.single.Play("defstrong");

        blocking_sound_ex = !blocking_sound_ex;
        ContainerSys.MusicContainer.single.FadeMute(2.3f);

        painer.tryBlocking = false;
        painer.def_mode = false;

        // A 0.08 second combo window is opened right after the block.
        painer.SetTimeToCombo(0.08f);

        painer.ResumeAni();
        painer.PlayAnimation(UnitBase.AniCat.Blocking);
        painer.ChangeState(UnitBattle.State.Blocking);

        painer.push = Vector2.zero;
        painer.AngleToTarget(atker.GetPos(), true);

        // The camera effect, darkening and saturation run for 250 ms and only when the camera
        // follows one of the two units.
        if (cam.target == atker.transform || cam.target == painer.transform)
        {
            cam.StartSpecial(FieldCamera.Mode.Blocking, null, 0.0f, 250.0f * 0.001f, 1, 1.0f * 1.6f);
            StartDark(250.0f * 0.001f);
            saturation.StartSaturation(250.0f * 0.001f, false, 1.0f);
        }
        AddTimerEventDelay(defSpd, 0.1f, defMaintain, defFade);

        painer.PerfectGuard();
        atker.StunByPerfectGuard(painer.GetPos());
    }

    /// <summary>
    /// Plays nothing when the no_sound bit is set. Otherwise it plays one material sound, with
    /// fire, ice and body checked in that order and the sword sound as the fallback, plus an extra
    /// armour sound when the def bit is set.
    /// </summary>
    public void PlayHitSound()
    {
        if ((hit_chunk & hit_chunk_no_sound) == 0)
        {
            if ( (hit_chunk & hit_chunk_fire) != 0)
            {
                ContainerSys.SoundContainer.single.Play("hitfire", 1.35f);
            }
            else if( (hit_chunk & hit_chunk_ice) != 0)
            {
                ContainerSys.SoundContainer.single.Play("hitice", 1.2f);
            }
            else if ( (hit_chunk & hit_chunk_body) != 0)
            {
                ContainerSys.SoundContainer.single.Play("hitbody", 1.35f);
            }
            else
            {
                ContainerSys.SoundContainer.single.Play("hitsword", 1.35f);
            }

            if ((hit_chunk & hit_chunk_def) != 0)
                ContainerSys.SoundContainer.single.Play("armordef");
        }
    }

    /// <summary>
    /// Applies a buff from a hit in a way that depends on the world type. Battle worlds scale by
    /// the target's abnormal-state reduction and a damage ratio, team raids scale only the
    /// duration, and other worlds add the buff unscaled. It returns early when the unit or its
    /// world is null.
    /// </summary>
    public static void Hit_2_Buff(short idBuff, 
        UnitBattle attacker, UnitBattle unit, 
        FastBuf.UnitSkill_config dictskill, 
        byte skill_lv, byte grade,
        bool buff_net_sync = true)
    {
        if (null == unit
            || null == unit._world)
        {
            return;
        }

        if (unit._world.IsWorldTypeBattle())
        {
            float ratio = 1.0f;
            float reduce = unit.GetAbnormalReduce();

            // An unfriendly attacker hitting a friendly unit scales the reduction by
            // abStateRatio_enemy.
            if (attacker.friendly == false && unit.friendly)
            {
                reduce *= unit._world.abStateRatio_enemy;

                // Non-hero attackers using a skill with an ID below 10000 also scale the ratio by
                // the HeroMonsterNormalAttackDamageRate config value.
                if (!attacker.IsHero && null != dictskill  &&  dictskill.SkillID < 10000)
                {
                    ratio *= ConfigMgrHelper.GetOldStaticConfig("HeroMonsterNormalAttackDamageRate");
                }
            }

            unit._world.AddBuffWithAllRatio(idBuff, attacker, unit, skill_lv, grade, true, buff_net_sync, reduce, ratio);
        }
        else if( unit._world.eWorldType == Type.TeamRaid )
        {
            // In team raids the duration ratio is abStateRatio_enemy only for
            // unfriendly-on-friendly hits, and 1 otherwise.
            float ratio = 1.0f;

            if (attacker.friendly == false && unit.friendly)
            {
                ratio = unit._world.abStateRatio_enemy;
            }

            unit._world.AddBuffWithDurationRatio(idBuff, attacker, unit, skill_lv, grade, true, buff_net_sync, ratio);
        }
        else
        {
            unit._world.AddBuff(idBuff, attacker, unit, skill_lv, grade, true, buff_net_sync);
        }
    }

    /// <summary>
    /// Decodes a hit byte list into the shared hit fields and applies it to each hit unit. Values
    /// are read one after another, so the reads must stay in the writer's order and with the
    /// writer's types.
    /// </summary>
    public void ReadHit(List<byte> list)
    {
        JEventBuff buff = new JEventBuff();
        buff.m_listBuff = list;

        // The raw bytes are recorded before any value is read from them.
        if (Watcher.record != null)
            Watcher.record.RecordTo(buff.m_listBuff, Watcher.action_hit);

        ushort count = 0;

        buff.Get(ref count);

        byte unit_num = 0;
        byte skill_energy = 0;
        byte reserved_a = 0;
        byte reserved_b = 0;

        string uid_attacker = string.Empty;
        string uid_backup = string.Empty;
        string uid_owner = string.Empty;
        string uid_consume = string.Empty;

        buff.Get(ref hit_chunk)
            .Get(ref reserved_a)
            .Get(ref uid_backup)
            .Get(ref uid_consume)
            .Get(ref uid_owner)
            .Get(ref reserved_b)
            .Get(ref hit_data_slow)
            .Get(ref hit_data_quake)
            .Get(ref hit_data_eff)
            .Get(ref uid_attacker)
            .Get(ref hit_real_consume_uid)
            .Get(ref skill_energy)
            .Get(ref unit_num);

        m_attacker = null;
        // An attacker UID not found in dicCharUID stops decoding, and the rest of the hit is
        // ignored.
        dicCharUID.TryGetValue(uid_attacker, out m_attacker);

        if (m_attacker == null)
        {
            return;
        }

        // A change_hp hit carries the attacker's compressed HP rate and a change amount, which is
        // shown as a damage number at half the attacker's height.
        if ((hit_chunk & hit_chunk_change_hp) != 0)
        {
            byte hp_rate = 0;
            short change = 0;
            buff.Get(ref hp_rate);
            buff.Get(ref change);

            m_attacker.hp = Watcher.ExtractHPRate(hp_rate) * m_attacker.hpMax;
            m_attacker.RefreshHpUI(false, false, false);

            Vector3 pos = m_attacker.transform.localPosition;
            pos.y += m_attacker.height * 0.5f;
            PagePlay.obj.AddDamage(pos, change, m_attacker.friendly, false, false, false, false, false);
        }

        bool isMine = m_attacker == mainHero;

        m_attacker.SetSkillEnergy(skill_energy);

        hit_real_slow = Watcher.ExtractRate(hit_data_slow);
        hit_real_quake = Watcher.ExtractRate(hit_data_quake);
        hit_real_col = 0;
        hit_real_str_col = string.Empty;

        // The colour checks go blue, then purple, then green, and the first match wins, giving
        // codes 2, 3 and 1. No colour bit leaves code 0 with an empty name.
        if ((hit_chunk & hit_chunk_blue) != 0)
        {
            hit_real_col = 2;
            hit_real_str_col = "blue";
        }
        else if ((hit_chunk & hit_chunk_purple) != 0)
        {
            hit_real_col = 3;
            hit_real_str_col = "purple";
        }
        else if ((hit_chunk & hit_chunk_green) != 0)
        {
            hit_real_col = 1;
            hit_real_str_col = "green";
        }

        // Each hit unit's fields follow in sequence, so one unit read out of order would misalign
        // every unit after it.
        for (byte i = 0; i < unit_num; i++)
        {
            WorldData.Painer cache = new WorldData.Painer();

            buff.Get(ref cache.uidNetChar)
                .Get(ref cache.energy)
                .Get(ref cache.option)
                .Get(ref cache.dmg)
                .Get(ref cache.hp_rate)
                .Get(ref cache.jump)
                .Get(ref cache.unit_pos[0])
                .Get(ref cache.unit_pos[1])
                .Get(ref cache.unit_pos[2])
                .Get(ref cache.hit_pos[0])
                .Get(ref cache.hit_pos[1])
                .Get(ref cache.hit_pos[2])
                .Get(ref cache.hit_dir[0])
                .Get(ref cache.hit_dir[1])
                .Get(ref cache.hit_dir[2])
                .Get(ref cache.hit_push);


            // Buff fields are present only when the success_buff option bit is set.
            if ( (cache.option & WorldData.Painer.option_success_buff) != 0)
            {
                buff.Get(ref cache.idBuff)
                    .Get(ref cache.idSkill)
                    .Get(ref cache.skill_lv)
                    .Get(ref cache.grade);
            }

            // Sub-buff IDs are read and dropped, which moves the reader past them to the next
            // unit's fields.
            byte sub_num = 0;
            buff.Get(ref sub_num);
            for( int j = 0; j < sub_num; ++j)
            {
                short idSubBuff = -1;
                buff.Get(ref idSubBuff);
            }

            cache.Process();
        }

        PlayHitSound();


        // A short hit delay runs unless no_delay is set, and only while hit_rack is true.
        if ((hit_chunk & hit_chunk_no_delay) == 0 && hit_rack)
            AddTimerEventDelay(0, 0.03f, 0.05f, 0.05f);

        if (PagePlayAtk.obj)
        {
            if (mainHero == m_attacker && (hit_chunk & hit_chunk_no_combo) == 0)
            {
                PagePlayAtk.obj.AddCombo();
            }
        }

        // A def hit gets a longer delay instead of a quake. Otherwise a quake runs only when the
        // local hero is the attacker or isMyPain is set.
        if ((hit_chunk & hit_chunk_def) != 0)
        {
            AddTimerEventDelay(0, 0.03f, 0.05f, 0.2f);
        }
        else if (hit_real_quake > 0)
        {
            if (isMine || isMyPain)
            {
                cam.StartQuake(hit_real_quake);
            }
        }

        m_attacker.recent_hit_ani_uid = m_attacker.ani_uid;
    }
    #endregion //## HIT

    #region ## READ_EVT_CHUNK
    /// <summary>
    /// Rebuilds the static hit_chunk bits and hit_data values from an event key's options. Every
    /// call starts from zero bits, slow 255, quake 0.
    /// </summary>
    static void BuildHitChunk(EventSys.EventKey key)
    {
        hit_chunk = 0;
        hit_data_slow = 255;        // none
        hit_data_quake = 0;        // none

        if (key.Contains("flyto_ori1"))
        {
            hit_chunk |= (uint)hit_chunk_flyto_ori1;
            hit_data_flyto_ori_eff1 = (byte)key.GetValue("flyto_ori1");
        }

        if (key.Contains("flyto_ori2"))
        {
            hit_chunk |= (uint)hit_chunk_flyto_ori2;
            hit_data_flyto_ori_eff2 = (byte)key.GetValue("flyto_ori2");
        }


        if (key.Contains("down"))
        {
            hit_chunk |= (uint)hit_chunk_down;
        }

        if (key.Contains("no_delay"))
        {
            hit_chunk |= (uint)hit_chunk_no_delay;
        }

        if (key.Contains("no_eff"))
        {
            hit_chunk |= (uint)hit_chunk_no_eff;
        }

        if (key.Contains("no_dmg"))
        {
            hit_chunk |= (uint)hit_chunk_no_dmg;
        }

        if (key.Contains("no_sound"))
        {
            hit_chunk |= (uint)hit_chunk_no_sound;
        }

        if (key.Contains("no_combo"))
        {
            hit_chunk |= (uint)hit_chunk_no_combo;
        }

        if (key.Contains("body_color"))
        {
            hit_chunk |= (uint)hit_chunk_body_col;
        }

        if (key.Contains("inv"))
        {
            hit_chunk |= (uint)hit_chunk_inv;
        }

        // The slash bit comes from Hit.isSlash, not from the key.
        if (Hit.isSlash)
        {
            hit_chunk |= (uint)hit_chunk_slash;
        }
        
        // Only one material bit is set, with fire, ice and body checked in that order, which
        // matches the check order in PlayHitSound.
        if( key.Contains("fire") )
        {
            hit_chunk |= hit_chunk_fire;
        }
        else if (key.Contains("ice"))
        {
            hit_chunk |= hit_chunk_ice;
        }
        else if (key.Contains("body"))
        {
            hit_chunk |= hit_chunk_body;
        }

        // Only one colour bit is set, with blue, purple and green checked in that order, which
        // matches the check order in ReadHit.
        if (key.Contains("blue"))
        {
            hit_chunk |= (uint)hit_chunk_blue;
        }
        else if (key.Contains("purple"))
        {
            hit_chunk |= (uint)hit_chunk_purple;
        }
        else if (key.Contains("green"))
        {
            hit_chunk |= (uint)hit_chunk_green;
        }

        if (key.Contains("slow"))
        {
            hit_data_slow = (byte)Watcher.CompressRate(key.GetValue("slow"));
        }
        if (key.Contains("quake"))
        {
            hit_data_quake = Watcher.CompressQuake(key.GetValue("quake"));
        }
        // An eff value of 255 means no effect, following the same convention as slow.
        if (key.Contains("eff"))
        {
            hit_data_eff = (byte)key.GetValue("eff");
        }
        else
        {
            hit_data_eff = 255;        // none
        }
    }
    #endregion // ~READ_EVT_CHUNK
}
