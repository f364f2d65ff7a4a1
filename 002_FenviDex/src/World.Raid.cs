/*
 * Runs the raid and replay flow of the battle World. _start_raid reads field event markers to
 * place the boss and work out three hero slots, then preloads unit assets in time-sliced batches.
 * It then spawns the local party, the other raid users' parties and the boss. _raid_first_scene
 * relies on the positions and raid_first_scene_hero slots that _start_raid fills: it plays the
 * scripted intro camera, fades through a full-screen image while units are registered with
 * Watcher, starts the fight and reports an FPS figure. _update_raid and _update_replay are
 * per-frame ticks. _start_replay rebuilds the unit arrays from char UIDs in Watcher.replay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ContainerSys;
using UtilSys;


//////////////////////////////////////////////////////////////////////
public partial class World : MonoBehaviour
{
    /// <summary>
    /// Scripted raid intro coroutine. listEnemy[0] is the unit placed at pos_boss and is treated as
    /// the boss throughout.
    /// </summary>
    System.Collections.IEnumerator _raid_first_scene()
    {
        // The checker runs through the whole intro; the fps it has measured is read and reported
        // four seconds after the fight starts.
        fps = gameObject.AddComponent<FPSChecker>();

        // The control buttons stay hidden for the whole intro and are shown again once the camera
        // is handed back to the main hero.
        PagePlayDungeon.obj.cgButtons.gameObject.SetActive(false);

        for (int i = 0; i < 3; i++)
        {
            // A slot is null when no unit was spawned for that raid user index; every loop over
            // the slots skips it.
            if (raid_first_scene_hero[i] == null)
            {
                continue;
            }
            raid_first_scene_hero[i].transform.position = pos_heroes[i];
            raid_first_scene_hero[i].RotateTo(pos_boss);
            raid_first_scene_hero[i].ChangeState(UnitBattle.State.Normal);
        }

        listEnemy[0].transform.position = pos_boss;
        listEnemy[0].RotateTo(pos_heroes[0]);
        listEnemy[0].ChangeState(UnitBattle.State.Blitz);

        // The boss animation is frozen on its first frame while the loading page is still up, and
        // resumed from frame 0 once loading is gone.
        listEnemy[0].SetAniPos(0);
        listEnemy[0].PauseAni();

        float totalTime = 28f;

        cam.SetTarget(listEnemy[0].transform, false);

        // In Introduce mode the camera blends each *_s value toward its *_e value by intro_rate (0
        // to 1). intro_dist holds the start distance in x and the end distance in y. Start and end
        // look are equal here, so only the angle and the distance move in the boss shot.
        cam.StartSpecial(FieldCamera.Mode.Introduce, listEnemy[0].transform, 0, 0, totalTime);
        cam.intro_rate = 0;
        cam.intro_euler_s = BOSS_RAID_S0;
        cam.intro_euler_e = BOSS_RAID_E0;
        cam.intro_look_s = BOSS_RAID_L0;
        cam.intro_look_e = BOSS_RAID_L0;
        cam.intro_dist = BOSS_RAID_D0;

        // The intro does not go on until the loading page object has been destroyed; Unity's null
        // check on a destroyed object is false.
        while (PageLoading.obj)
        {
            yield return null;
        }
        ContainerSys.MusicContainer.single.Stop();
        ContainerSys.MusicContainer.single.Play("ambush", true);

        listEnemy[0].SetAniPos(0);
        listEnemy[0].ResumeAni();

        if (listEnemy[0].IsHero)
        {
            PagePlayDungeon.obj.StartSubtitle(listEnemy[0].info, -1f);
        }
        else
        {
            PagePlayDungeon.obj.StartSubtitle(listEnemy[0].monsterInfo, -1f);
        }

        // rate is taken before elapsed grows, so the last frame stays below 1. For example, a 1 s
        // shot with 0.25 s frames gives 0, 0.25, 0.5 and 0.75. Unscaled time keeps the intro
        // independent of Time.timeScale.
        float elapsed = 0;
        while (elapsed < SHOW_BOSS_TIME)
        {
            float rate = (elapsed / SHOW_BOSS_TIME);
            elapsed += Time.unscaledDeltaTime;
            cam.intro_rate = rate;
            yield return null;
        }

        // The timer is released by name after the fade-in, just before control returns to the
        // player.
        AddTimerEvent(0.03f, 16f, "raid_first_scene");

        string[] heads = new string[] { "우리가 간다", "대성 통곡 중", "의리에 산다" };
        string[] nicks = new string[] { "로리엔", "불로소득", "후치친구" };
        for (int i = 0; i < 3; i++)
        {
            if (raid_first_scene_hero[i] == null)
            {
                continue;
            }
            // With no account, or an account UID of -1, each slot shows the fixed title and
            // nickname at its own index. Otherwise raidUsers[i] is used, and no caption is shown
            // when that index is missing.
            if (Info.jAccountInfo == null || Info.jAccountInfo.m_nAccountUID == -1)
            {
                PagePlayDungeon.obj.StartSubtitle(heads[i], nicks[i], -1f);
            }
            else
            {
                if (Info.raidUsers.Count > i)
                {
                    PagePlayDungeon.obj.StartSubtitle(Info.raidUsers[i].GetNickTitle(), Info.raidUsers[i].GetName(), -1f);
                }
            }
            // First leg: the camera moves from the end pose of the previous shot to this hero.
            // That is the boss pose for the first hero shown and the previous shown hero's end
            // pose after that.
            elapsed = 0;
            cam.intro_rate = 0;
            raid_first_scene_hero[i].PlayAnimation(UnitBase.AniCat.Warming);
            raid_first_scene_hero[i].SetAniPos(0.3f);
            cam.ex_target = raid_first_scene_hero[i].transform;
            cam.intro_euler_e = HERO_RAID_ES;
            cam.intro_look_e = HERO_RAID_LS;
            cam.intro_dist.y = HERO_RAID_D.x;
            // Walks back to the nearest non-null slot. For slots [A, null, C], C's leg starts at i
            // = 2, so prev steps 1 then 0 and the camera starts from A's end pose. A's own leg
            // finds prev = -1 and starts from the boss.
            int prev = i - 1;
            while (prev >= 0 && raid_first_scene_hero[prev] == null)
            {
                --prev;
            }
            if (prev < 0)
            {
                cam.posStatic = pos_boss;

                cam.intro_euler_s = BOSS_RAID_E0;
                cam.intro_look_s = BOSS_RAID_L0;
                cam.intro_dist.x = BOSS_RAID_D0.y;
            }
            else
            {
                cam.posStatic = raid_first_scene_hero[prev].transform.position;
                cam.intro_euler_s = HERO_RAID_EE;
                cam.intro_look_s = HERO_RAID_LE;
                cam.intro_dist.x = HERO_RAID_D.y;
            }
            float time_length = (prev < 0 ? World.MOVING_HERO_TIME : World.MOVING_NEXT_HERO_TIME);
            while (elapsed < time_length)
            {
                float rate = (elapsed / time_length);
                elapsed += Time.unscaledDeltaTime;

                cam.intro_rate = rate;
                yield return null;
            }

            // Second leg: the camera stays on the hero and blends ES/LS to EE/LE over the full
            // HERO_RAID_D range. Those end values are the ones the next hero's first leg starts
            // from.
            cam.intro_rate = 0;
            cam.posStatic = cam.ex_target.position;
            cam.intro_euler_s = HERO_RAID_ES;
            cam.intro_euler_e = HERO_RAID_EE;

            cam.intro_look_s = HERO_RAID_LS;
            cam.intro_look_e = HERO_RAID_LE;
            cam.intro_dist = HERO_RAID_D;
            elapsed = 0;

            while (elapsed < SHOW_HERO_TIME)
            {
                float rate = (elapsed / SHOW_HERO_TIME);
                elapsed += Time.unscaledDeltaTime;
                cam.intro_rate = rate;
                yield return null;
            }
        }

        // Fades the full-screen image in, alpha 0 toward 1, so the camera switch and unit
        // registration below happen behind it.
        PagePlay.obj.imgFull.gameObject.SetActive(true);
        elapsed = 0;
        while (elapsed < RAID_FADE_IN)
        {
            float rate = (elapsed / RAID_FADE_IN);
            elapsed += Time.unscaledDeltaTime;
            PagePlay.obj.imgFull.color = new Color(1, 1, 1, rate);
            yield return null;
        }
        cam.SetTarget(mainHero.transform, false);

        cam.mode = FieldCamera.Mode.None;
        cam.enableUnitBrain = true;

        ReleaseTimer("raid_first_scene");
        PagePlayDungeon.obj.cgButtons.gameObject.SetActive(true);

        // The admin flag is passed to Watcher. Enemy units are registered only when Watcher
        // reports this client as host.
        bool isAdmin = FenviDex.JBossClient.Obj.IsAdmin();

        Watcher.Activate(isAdmin, FenviDex.JBossClient.Obj);

        foreach (UnitBattle id in heroes)
        {
            Watcher.AddUnit(id);
        }

        if (Watcher.isHost)
        {
            foreach (UnitBattle id in listEnemy)
            {
                Watcher.AddUnit(id);
            }
        }

        Watcher.logUnit();

        enableAuto = true;

        // The fade-out counts down, so alpha goes from 1 toward 0. isRaidFade is set after the
        // first yield. The check after the loop covers a RAID_FADE_OUT of zero or less, where the
        // loop body never runs.
        elapsed = RAID_FADE_OUT;
        while (elapsed > 0)
        {
            float rate = (elapsed / RAID_FADE_OUT);
            elapsed -= Time.unscaledDeltaTime;
            PagePlay.obj.imgFull.color = new Color(1, 1, 1, rate);
            yield return null;
            if (cam.isRaidFade == false)
            {
                cam.isRaidFade = true;
            }
        }
        if (cam.isRaidFade == false)
        {
            cam.isRaidFade = true;
        }

        PagePlay.obj.imgFull.gameObject.SetActive(false);
        raid_first_scene_complete = true;

        // On a non-host client, an AI-controlled boss is toggled out of auto.
        if (Watcher.isHost == false)
        {
            if (listEnemy[0].control_by == UnitBattle.ControlBy.AI)
            {
                listEnemy[0].ToggleAuto();
            }
        }

        fight_started = true;

        // WaitForSeconds uses scaled time, unlike the unscaled intro timings above.
        yield return new WaitForSeconds(4f);

        if (fps)
        {
            // On Note 4 devices the measured value is replaced by 1.
            float limitfps = (Info.IsNote4Device ? 1f : fps.fps);

            // Destroy on a component takes effect at the end of the frame, so fps.fps is still
            // readable on the next lines.
            Destroy(fps);

            {
                string fpsmessage = "Report FPS = " + fps.fps.ToString("0.0");
                JLog.WHITE(fpsmessage);

                if (FenviDex.JBossClient.Obj != null)
                {
                    byte ping = FenviDex.JBossClient.Obj.GetPing();
                    // For example, 30 fps with a ping of 50 gives 180. ping is a byte (0 to 255),
                    // so 1 + 200 - 255 = -54 can happen, and the check below clamps it to 1.
                    float fpsreal = limitfps + 200f - ping;

                    if (fpsreal <= 0)
                    {
                        // 임시방편
                        fpsreal = 1.0f;
                    }

                    FenviDex.JBossClient.Obj.BossRaidFPS_NOT(fpsreal);
                }
            }
        }
    }

    /// <summary>
    /// Sets up the raid scene. Auto battle stays off until the intro enables it, and the three
    /// intro slots start as null.
    /// </summary>
    System.Collections.IEnumerator _start_raid()
    {
        hit_rack = false;
        enableAuto = false;
        raid_first_scene_hero = new UnitBattle[3];

        FieldEvent[] evts = GameObject.FindObjectsOfType<FieldEvent>();

        Dictionary<short, float> dictUnitScore = null;

        Vector3 pos_base = Vector3.zero;
        // If there are several markers of one category, the last one found wins. With no StartHero
        // marker the base stays at the origin.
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
        // Slot 0 sits 4 units from the base toward the boss. Slots 1 and 2 lie 2 and 4 units
        // beyond it along the reversed direction turned 25 degrees about Y. With the base at
        // (0,0,0) and the boss at (0,0,10), slot 0 is (0,0,4), slot 1 about (-0.85,0,2.19) and
        // slot 2 about (-1.69,0,0.38).
        Vector3 dir = pos_boss - pos_base;
        dir.Normalize();
        pos_heroes[0] = pos_base + dir * 4.0f;

        dir = Quaternion.Euler(0, 25.0f, 0) * -dir;
        pos_heroes[1] = pos_heroes[0] + dir * 2.0f;
        pos_heroes[2] = pos_heroes[0] + dir * 4.0f;

        foreach (JClass.JBossUserInfo user in Info.raidUsers)
        {
            if (user == null || user.m_listUnitList == null)
            {
                continue;
            }
            foreach (JClass.JUnitInfo info in user.m_listUnitList)
            {
                // A frame is yielded only when PreloadUnit reports that its time slice is spent,
                // so several small loads can share one frame.
                if (PreloadUnit(info))
                {
                    yield return null;
                }
            }
        }

        {
            FastBuf.Raid_config infoRaid = ConfigMgr.getInstance().getByEntry<FastBuf.Raid_config>(PageRaid.playRaidID);
            if (infoRaid != null)
            {
                if (PreloadUnit(Info.GetUnitInfo((long)infoRaid.RaidBossID)))
                {
                    yield return null;
                }
            }
        }

        // Second pass over the same markers spawns the units. The clip plane, the UI init and the
        // frame yield run once for each event, whatever its category.
        foreach (FieldEvent evt in evts)
        {
            switch (evt.event_category)
            {
                case FieldEvent.Category.StartHero:
                    {
                        // Nothing is spawned for heroes while the net client's account UID is -1.
                        if(FenviDex.JNetClient.Obj.m_nAccountUID != (long)-1)
                        {
                            //create main hero for all
                            for (int idxUser = 0; idxUser < Info.raidUsers.Count; idxUser++)
                            {
                                JClass.JBossUserInfo user = Info.raidUsers[idxUser];
                                if (user == null)
                                {
                                    continue;
                                }
                                if (Info.isMyAccount(user))
                                {
                                    Dictionary<int, long> party = Info.partyList.GetCurPartyList();
                                    heroes = new UnitBattle[party.Count];

                                    // count only grows for ids whose unit info is found, so
                                    // skipped ids leave trailing null entries in heroes.
                                    int count = 0;
                                    foreach (long id in party.Values)
                                    {
                                        JClass.JUnitInfo info = Info.GetUnitInfo(id);
                                        if (info == null)
                                        {
                                            continue;
                                        }
                                        heroes[count] = AddUnit(Info.jAccountInfo.m_nAccountUID, info, evt.transform, true, UnitBattle.ControlBy.User, Info.jAccountInfo.m_jGuildSkillInfo, Info.jAccountInfo.m_dictAccountSkill, dictUnitScore);
                                        // Every unit of a user is placed on the slot that matches
                                        // the user's index in raidUsers.
                                        heroes[count].transform.position = pos_heroes[idxUser];

                                        ++count;
                                    }
                                    mainHero = heroes[0];
                                    raid_first_scene_hero[idxUser] = mainHero;

                                    cam.SetTarget(mainHero.transform, false);
                                }
                                else
                                {
                                    // A user with no units is skipped, which leaves that intro
                                    // slot null.
                                    if (user.m_listUnitList.Count <= 0)
                                    {
                                        GameDebug.LogError("RaidUser has no unit!! Party is empty!");
                                        continue;
                                    }
                                    UnitBattle[] players = new UnitBattle[user.m_listUnitList.Count];
                                    for (int i = 0; i < players.Length; ++i)
                                    {
                                        players[i] = AddUnit(user.m_nAccountUID, user.m_listUnitList[i], evt.transform, true, UnitBattle.ControlBy.User, user.m_jGuildSkillInfo, null, null);

                                        // 소환주도 다른 계정도 막혀있어서 개인별 스킬 정보는 없음.
                                        if (i == 0)
                                        {
                                            // The first unit is the user's main unit; the others
                                            // are flagged to be deactivated after the start.
                                            mainHeroEx.Add(players[i]);
                                        }
                                        else
                                        {
                                            players[i].deactive_after_start = true;
                                        }
                                    }

                                    heroesEx.Add(players);
                                    raid_first_scene_hero[idxUser] = players[0];
                                    // 원위치.(적의 위치 조정시 조정되므로)
                                    for (int i = 0; i < players.Length; ++i)
                                    {
                                        players[i].transform.position = pos_heroes[idxUser];
                                    }
                                }
                            }
                        }
                    }
                    break;
                case FieldEvent.Category.EnemyWait:
                    {
                        short boss_id = -1;
                        FastBuf.Raid_config infoRaid = ConfigMgr.getInstance().getByEntry<FastBuf.Raid_config>(PageRaid.playRaidID);
                        if (infoRaid == null)
                        {
                            JLog.FATAL("Invalid Raid ID!! - " + PageRaid.playRaidID);
                            // This break leaves only the switch, so the clip plane, the UI init
                            // and the yield below still run.
                            break;
                        }
                        else
                        {
                            boss_id = (short)infoRaid.RaidBossID;
                        }
                        // Both -1 and 0 count as no boss.
                        if (boss_id != -1 && boss_id != 0)
                        {
                            // An admin client controls the boss directly; otherwise the boss runs
                            // on AI.
                            UnitBattle.ControlBy admin_info = (FenviDex.JBossClient.Obj.IsAdmin() ? UnitBattle.ControlBy.Admin : UnitBattle.ControlBy.AI);

                            UnitBattle unit_boss = AddUnit(boss_id, evt.transform, false, admin_info, null);
                            unit_boss.zone = evt.zone;
                            unit_boss.structMove = true;

                            ActionUnitInfo dic = ActionInfo.single.GetUnit(unit_boss.info.ActionID);
                            // The boss scale comes from the z size of its action data.
                            unit_boss.scale = dic.size.z;

                            unit_boss.isBoss = true;
                            // Starts in the Blitz category, the same state the intro puts
                            // listEnemy[0] into.
                            unit_boss.catInit = UnitBase.AniCat.Blitz;
                            raidBoss = unit_boss;
                        }
                    }
                    break;
            }
            
            cam.GetComponent<Camera>().farClipPlane = 35.0f;

            if (PagePlayDungeon.obj)
            {
                PagePlayDungeon.obj.initRaidUI_After_All_AddUnits();
            }

            yield return null;
        }

        if (PagePlayDungeon.obj)
        {
            // One frame is spent for each skill icon name before the portrait and HP bar are set.
            List<string> skillicons = PagePlayDungeon.obj.GetMyHeroSkillIconNames();

            foreach (string iconname in skillicons)
            {
                yield return null;
            }

            PagePlayDungeon.obj.ChangePortrait();

            // The HP bar follows the first hero, but only when that entry exists.
            if (heroes.Length > 0 && heroes[0] != null)
            {
                PagePlayDungeon.obj.SetHPRate(heroes[0].GetCurHPRate(), true);
            }
        }

        show_battle_title = true;
        AddDamageRate(0f);
    }

    void _update_raid()
    {
        _update_hp_sp_change_tick();

        // Pushes every friendly unit out of a horizontal circle around listEnemy[0]. The radius is
        // GetMoveRateByAirMode times MIN_RAID_BOSS_LENGTH. With a radius of 3, a hero 2 units away
        // is moved 1 unit further out along the line away from the boss, and its height is kept. A
        // hero exactly at the boss's center has a zero direction and is not moved.
        if (listEnemy.Count > 0)
        {
            pos_raid_boss = listEnemy[0].transform.localPosition;
            float length = listEnemy[0].GetMoveRateByAirMode() * MIN_RAID_BOSS_LENGTH;  // 이게 길면 걑과 난리

            Vector3 pos_boss = pos_raid_boss;
            pos_boss.y = 0;
            foreach (UnitBattle b in listFriendly)
            {
                Vector3 pos_hero = b.transform.localPosition;
                Vector3 pos_hero2 = pos_hero;
                pos_hero2.y = 0;

                Vector3 dist = pos_hero2 - pos_boss;
                if (dist.magnitude < length)
                {
                    float len = length - dist.magnitude;
                    pos_hero += dist.normalized * len;
                    b.transform.localPosition = pos_hero;
                }
            }
        }

        _collect_distance_from_hero();
        _prevent_duplicate_unit();
        _remove_consume_effect();
        _update_light();
        _update_timer();
    }
    public void SetRaidUserDmg(bool friendly, float fDmg)
    {
        if (eWorldType != Type.Raid)
            return;

        // Only runs in raid worlds, and only for non-friendly damage that is zero or negative.
        if (friendly || 0 < fDmg)
            return;

        string strSetCharUID = string.Empty;
        if (m_attacker != null)
            strSetCharUID = m_attacker.GetNetCharUID();

        float fCurDmg = fDmg * -1.0f;
    }

    public void SetAutoRevialFromButton()
    {
    }

    public void StartRaidAutoRevial()
    {
    }

    private UnitBattle _GetByNetCharUID(string setNetCharUID)
    {
        UnitBattle tempKey = null;

        // Gives null when no unit is stored for the UID.
        dicCharUID.TryGetValue(setNetCharUID, out tempKey);
                
        return tempKey;
    }

    /// <summary>
    /// Rebuilds replay unit arrays. Entry 0 of replay.heroes is the main hero, so the heroes array
    /// gets Count - 1 slots from entry 1 on.
    /// </summary>
    System.Collections.IEnumerator _start_replay()
    {
        isHost = false;

        Watcher.isHost = false;
        Watcher.activated = true;

        battletype_hpRatio = Watcher.replay.hpRatio_battleType;

        int nHerosCount = Watcher.replay.heroes.Count - 1;
        int nEnemiesCount = Watcher.replay.enemies.Count;

        heroes = new UnitBattle[nHerosCount];
        enemies = new UnitBattle[nEnemiesCount];

        foreach(UnitRecordInfo v in Watcher.replay.dicUnits.Values)
        {
            // Each recorded unit is created on its own frame; the lookups below then resolve by
            // net char UID.
            v.CreateUnit();
            yield return null;
        }

        mainHero = dicCharUID[Watcher.replay.heroes[0]];
        for (int i = 0; i < nHerosCount; ++i)
        {
            heroes[i] = _GetByNetCharUID(Watcher.replay.heroes[i + 1]);
        }

        mainHeroEx.Clear();
        heroesEx.Clear();

        int cntHeroEx = Watcher.replay.heroExCnt.Count;
        int idxRead = 0;
        // heroEx is a flat list of groups, each a main UID followed by heroExCnt[i] member UIDs.
        // For heroExCnt [2,1] and heroEx [A,a1,a2,B,b1], group 0 has main A and players [a1,a2],
        // and idxRead moves to 3. Group 1 has main B and players [b1], and idxRead moves to 5.
        for (int i = 0; i < cntHeroEx; ++i)
        {
            mainHeroEx.Add(_GetByNetCharUID(Watcher.replay.heroEx[idxRead]));

            int nCnt = Watcher.replay.heroExCnt[i];
            UnitBattle[] players = new UnitBattle[nCnt];
            for (int idxEx = 0; idxEx < nCnt; ++idxEx)
            {
                players[idxEx] = _GetByNetCharUID(Watcher.replay.heroEx[idxRead + 1 + idxEx]);
            }

            heroesEx.Add(players);

            idxRead += Watcher.replay.heroExCnt[i] + 1;
        }

        int cntAliveEnemies = 0;
        for (int i = 0; i < nEnemiesCount; ++i)
        {
            enemies[i] = _GetByNetCharUID(Watcher.replay.enemies[i]);
            // Unresolved UIDs leave null entries, which are not counted as alive.
            if (enemies[i])
            {
                ++cntAliveEnemies;
            }
        }

        bool friendly_is_me = true;
        if (Info.jAccountInfo != null)
        {
            // If the recorded enemy nickname is this account's nickname, the viewer was the enemy
            // side. The camera then follows enemies[0], and the friendly marker goes on the enemy
            // team.
            if(Watcher.replay.nickEnemy == Info.jAccountInfo.m_strNick)
            {
                friendly_is_me = false;
            }
        }

        if (friendly_is_me == false)
        {
            cam.SetTarget(enemies[0].transform, false);
        }
        else
        {
            cam.SetTarget(mainHero.transform, false);
        }
        if (cntAliveEnemies > 0)
        {
            UnitBattle[] team = (friendly_is_me ? heroes : enemies);
            foreach (UnitBattle b in team)
            {
                if (b == null) continue;

                EffectSys.EffManager.single.Add("friendly", b.transform, false);
            }
        }

        yield return null;
    }

    void _update_replay()
    {
        // Playback does not advance while the loading page exists.
        if (PageLoading.obj)
        {
            return;
        }
        Watcher.replay.Play();
        _remove_consume_effect();
        _update_light();
        _update_timer();
    }

    bool PreloadUnit(JClass.JUnitInfo info)
    {
        // A timeToPreload of 0 means no slice is running, so the first call opens one. A null or
        // unknown unit returns false without touching the slice.
        if (timeToPreload == 0)
        {
            timeToPreload = Time.realtimeSinceStartup;
        }

        if (info == null)
        {
            return false;
        }

        FastBuf.Unit_config infoUnit = ConfigMgrHelper.GetUnitOrMonsterInfo(info.m_sUnitID);
        if (infoUnit == null)
        {
            return false;
        }

        // Kept in listPreload so the loaded asset stays referenced until ClearPreloadUnit destroys
        // it. A null asset is not tracked.
        GameObject asset = UnitContainer.single.Get(infoUnit.Res, info.m_byUnitGrade, infoUnit.IsNew == 1);

        // 개인무기 중 신규황은
        if (infoUnit.IsNew == 1 && info.PersonalEquipId > 0 && info.PersonalEquipScore > 0)
        {
            UnitContainer.single.AddPersonaWeaponForHeroByIdAndScore(asset, info.PersonalEquipId, info.PersonalEquipScore);
        }

        if (asset)
        {
            listPreload.Add(asset);
        }

        // The slice is 0.7 of one target frame. At 30 fps that is about 23 ms, after which true is
        // returned and a new slice starts. With Unity's default targetFrameRate of -1 the slice is
        // negative, so every load returns true.
        float time_frame = (0.7f / Application.targetFrameRate);
        if ((timeToPreload + time_frame) < Time.realtimeSinceStartup)
        {
            timeToPreload = Time.realtimeSinceStartup;
            return true;
        }
        else
        {
            float rate = (Time.realtimeSinceStartup - timeToPreload) / time_frame;
            return false;
        }
    }

    bool PreloadUnit(FastBuf.Unit_config dict)
    {
        if (timeToPreload == 0)
        {
            timeToPreload = Time.realtimeSinceStartup;
        }

        if (dict == null)
        {
            return false;
        }
        // Same slicing as the unit info overload, but it always loads grade 1 and uses 0.75 of a
        // frame.
        GameObject asset = UnitContainer.single.Get(dict.Res, 1, dict.IsNew == 1);
        if (asset)
        {
            listPreload.Add(asset);
        }

        float time_frame = (0.75f / Application.targetFrameRate);
        if ((timeToPreload + time_frame) < Time.realtimeSinceStartup)
        {
            timeToPreload = Time.realtimeSinceStartup;
            return true;
        }
        else
        {
            float rate = (Time.realtimeSinceStartup - timeToPreload) / time_frame;
            return false;
        }
    }

    void ClearPreloadUnit()
    {
        foreach (GameObject asset in listPreload)
        {
            if (asset)
            {
                GameObject.Destroy(asset);
            }
        }
        listPreload.Clear();
    }

    void _cheat_finish()
    {
        if (isTutorial)
        {
            // The tutorial reports victory after a 0.1 s delay; tower battles first collect the
            // enemies' remaining HP.
            StartCoroutine(DelayedReportFinish(_cheat_victory, 0.1f));
        }
        else
        {
            if(eWorldType == Type.TWR_Battle)
            {
                TowerCollectEnemyRemainHP();
            }

            ReportFinish(_cheat_victory);
        }
    }

    void _load_system_option()
    {
    }

    void _save_system_option()
    {
    }

    void _update_system()
    {

    }

    /// <summary>
    /// Sets the camera's secondary target to the unit in listUnit farthest from the current target
    /// on the ground plane. A summoned target uses mainHero instead. With units 3 and 7 away, the
    /// one 7 away is picked.
    /// </summary>
    void _collect_distance_with_team()
    {
        UnitBattle tmain = cam.targetUnit;

        if (tmain == null)
        {
            return;
        }

        Vector2 posMain = tmain.GetPos();

        UnitBattle tfarthest = null;
        float distfarthest = 0;
        if (tmain.summoned)
        {
            tfarthest = mainHero;
        }
        else
        {
            foreach (UnitBattle t in listUnit)
            {
                if (t == tmain)
                {
                    continue;
                }
                float dist = Vector2.Distance(posMain, t.GetPos());

                if (dist > distfarthest)
                {
                    distfarthest = dist;
                    tfarthest = t;
                }
            }
        }
        // There is no secondary target when no other unit is more than 0 away, or when the
        // summoned path has no mainHero.
        if (tfarthest == null)
        {
            cam.NoneBasicTargetSec();
            return;
        }

        Vector2 posSec = tfarthest.GetPos();
        // Keeps the main target's local height and takes the farthest unit's ground position.
        cam.SetBasicTargetSec(new Vector3(posSec.x, tmain.transform.localPosition.y, posSec.y));
    }

    System.Collections.IEnumerator _SimulateP2P()
    {
        JLog.P2P("[P2P] Try JP2PClient Connect..");
        FenviDex.JP2PClient.Obj.Connect();
        float timeToWait = Time.realtimeSinceStartup;
        // Polls every frame. After 5 s of real time without a connection it logs an error and
        // stops without joining.
        while (FenviDex.JP2PClient.Obj.IsConnected() == false)
        {
            if ((timeToWait + 5f) < Time.realtimeSinceStartup)
            {
                GameDebug.LogError("Time Out P2P Connect");
                yield break;
            }
            yield return null;
        }

        JLog.P2P("[P2P] Try PVP_TestJoin..");
        FenviDex.JP2PClient.Obj.PVP_TestJoin();
    }
}
