/*
 * Runs the labyrinth field scene and settles how a battle ends for the World. The _start_labyrinth
 * coroutine preloads the leader and boss units and then spawns the hero, the labyrinth enemies and
 * the buff objects from the scene's FieldEvent markers. When the player comes back from a battle
 * it restores that encounter, and it sets m_bLbyReady last. _update_labyrinth does nothing until
 * that flag is set; it then drives the minimap, the hero trail, encounter triggering, light and
 * timer. CheckFinishByDie picks an outcome by world type through DieAllTeam, DelayedReportFinish
 * and ReportFinish, and the group lookups search heroes, then enemies, then heroesEx.
 */
using System;
using System.Xml.XPath;
using UnityEngine;

using TalnoTec;

using JClass;
using JDict;
using FastBuf;


using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;


public partial class World : MonoBehaviour
{
    #region [ 각종 조건 체크용 ]
    /// <summary>
    /// Coroutine that builds the field. If the labyrinth config is missing it stops before
    /// m_bLbyReady is set, so _update_labyrinth stays inert for the rest of the scene.
    /// </summary>
    private IEnumerator _start_labyrinth()
    {
        FieldEvent[] evts = FindObjectsOfType<FieldEvent>();
        // One slot per LabyrinthBuff event, filled in scan order, so the field holds at most ten
        // buff objects.
        lby_buffs = new BuffObject[10];
        // Maps the byte index stored on each field enemy to its dungeon ID. Weak enemies use their
        // slot in m_anRemainDunID, the mid boss uses 10 and the boss uses 11. Dictionary.Add
        // throws if an index repeats.
        lby_idx_dunID = new Dictionary<byte, short>();
        // Trail of recent hero positions, capped at ten entries by _update_labyrinth.
        lby_unit_pos = new List<Vector2>();

        // Cursors into m_anRemainDunID and m_anRemainBuff, advanced as Weak enemy and buff events
        // are met in the order FindObjectsOfType returns them.
        int idxDun = 0;
        int idxBuff = 0;

        Labyrinth_config infoLby = ConfigMgrHelper.GetLabyrinthInfo(Info.lbyFieldProg.m_sLbyID);
        if(infoLby == null)
        {
            GameDebug.LogError("Cannot found LabyrinthID - " + Info.lbyFieldProg.m_sLbyID.ToString());
            yield break;
        }
        GameDebug.Log("Labyrinth Field Start~!" + Info.lbyFieldProg.log);


        #region [ PreLoad ]
        // Whenever PreloadUnit returns true the coroutine waits one frame before the next load,
        // spreading the loads over frames.
        if(PreloadUnit(Info.GetCurrentLeaderInfo()))
        {
            yield return null;
        }

        foreach(short sDungeonID in Info.lbyFieldProg.m_anRemainDunID)
        {
            // Entries of -1 are skipped here, and also get no spawn below.
            if (sDungeonID == -1) continue;
            short sMonID = Info.GetBossID(sDungeonID);
            if (PreloadUnit(ConfigMgrHelper.GetUnitOrMonsterInfo(sMonID)))
            {
                yield return null;
            }
        }

        // The mid boss is preloaded under the same condition that spawns it at the Strong event:
        // it is configured and m_bMidBossKill is false.
        if (infoLby.MidBoss != -1 && !Info.lbyFieldProg.m_bMidBossKill)
        {
            short sMonID = Info.GetBossID((short)infoLby.MidBoss);
            if (PreloadUnit(ConfigMgrHelper.GetUnitOrMonsterInfo(sMonID)))
            {
                yield return null;
            }
        }

        // The boss is preloaded whenever it is configured, even though the Boss event also
        // requires that the floor is not cleared.
        if(infoLby.Boss != -1)
        {
            short sMonID = Info.GetBossID((short)infoLby.Boss);
            if (PreloadUnit(ConfigMgrHelper.GetUnitOrMonsterInfo(sMonID)))
            {
                yield return null;
            }
        }
        #endregion


        // Each event is handled in its own frame because of the yield at the end of the loop body.
        foreach (FieldEvent evt in evts)
        {
            switch (evt.event_category)
            {
                // The leader is the only entry in heroes on this field. On a later visit
                // (firstField false) it is moved back to the position saved in curUserPos.
                case FieldEvent.Category.StartHero:
                    //파티 캐릭 추가
                    mainHero = AddUnit(
                        Info.jAccountInfo.m_nAccountUID,
                        Info.GetCurrentLeaderInfo(),
                        evt.transform,
                        true,
                        UnitBattle.ControlBy.User,
                        fightData.Units.GuildSkillInfo );

                    heroes = new UnitBattle[1];
                    heroes[0] = mainHero;

                    if (!Info.curLbyBattle.firstField)
                    {
                        mainHero.transform.localPosition = Info.curLbyBattle.curUserPos;
                    }

                    cam.SetTarget(mainHero.transform, false) ;
                    break;

                // sDungeon stays -1 when the slot or condition gives nothing, and the case then
                // breaks without spawning.
                case FieldEvent.Category.LabyrinthEnemy:
                    short sDungeon = -1;
                    byte lbyDunIdx = 0;

                    // A Weak event takes the next slot even when that slot holds -1, so enemy
                    // indexes stay aligned with m_anRemainDunID. For example, {5, -1, 7} spawns
                    // dungeon 5 with index 0, nothing for the second event, and dungeon 7 with
                    // index 2.
                    if(evt.enemy == FieldEvent.Enemy.Weak)
                    {
                        sDungeon = Info.lbyFieldProg.m_anRemainDunID[idxDun];
                        lbyDunIdx = (byte)idxDun++;

                    }
                    else if(evt.enemy == FieldEvent.Enemy.Strong)
                    {
                        if(infoLby.MidBoss !=-1 && !Info.lbyFieldProg.m_bMidBossKill )
                        {
                            sDungeon = (short)infoLby.MidBoss;
                            lbyDunIdx = 10;
                        }
                    }
                    else if(evt.enemy== FieldEvent.Enemy.Boss)
                    {
                        if (!Info.isLbyFloorClear && infoLby.Boss != -1)
                        {
                            sDungeon = (short)infoLby.Boss;
                            lbyDunIdx = 11;
                        }
                    }

                    // break leaves only the switch, so the per-event yield still runs.
                    if (sDungeon == -1) break;

                    short _sMonID = Info.GetBossID(sDungeon);

                    // A boss ID of -1 means the dungeon has no monster to place.
                    if (_sMonID == -1) break;

                    var _unit = AddUnit(
                        _sMonID,
                        evt.transform,
                        false,
                        UnitBattle.ControlBy.LbyField );

                    // idxLbyField is the key that _update_labyrinth later looks up in
                    // lby_idx_dunID when this enemy triggers an encounter.
                    _unit.idxLbyField = lbyDunIdx;
                    lby_idx_dunID.Add(lbyDunIdx, sDungeon);
                    
                    break;

                // Each buff event consumes the next m_anRemainBuff entry, including -1. The buff
                // check in _update_labyrinth skips a buffID of -1.
                case FieldEvent.Category.LabyrinthBuff:
                    short sBuffID = -1;
                    sBuffID = Info.lbyFieldProg.m_anRemainBuff[idxBuff];

                    // The object comes from the UnitContainer pool. Its position is passed through
                    // grid.GetVector3, and its rotation is copied from the marker.
                    GameObject goBuff = UnitContainer.single.Get("BuffObject", 1, false);
                    goBuff.name = "Buff";
                    goBuff.transform.localPosition = grid.GetVector3(evt.transform.localPosition);
                    goBuff.transform.localRotation = evt.transform.localRotation;

                    BuffObject objBuff = goBuff.GetComponent<BuffObject>();
                    objBuff.buffID = sBuffID;

                    lby_buffs[idxBuff] = objBuff;

                    ++idxBuff;
                    break;

            }
            yield return null;
        }

        // Runs when returning from a labyrinth battle. On a win the encountered monster is spawned
        // at the hero's spot as lby_dyeing_mon, which is killed on the first update that sees
        // listEnemy non-empty. On a loss the encounter is cancelled.
        if (!Info.curLbyBattle.firstField)
        {
            if (Info.curLbyBattle.isVictory)
            {
                lby_dyeing_mon = AddUnit(
                    (short)Info.curLbyBattle.encountMonID,
                    mainHero.transform,
                    false,
                    UnitBattle.ControlBy.LbyField );

                _lby_victory_encount();
            }
            else //접촉 해제
            {
                LbyCancelEncount();
            }
        }

        // Minimap and smog are built before the ready flag is set because _update_labyrinth reads
        // trMinimap, lineMinimap and smog.
        _create_field_minimap();
        _create_smog();
        m_bLbyReady = true;
    }
    /// <summary>
    /// Per-frame labyrinth logic. It needs both m_bLbyReady and a spawned mainHero.
    /// </summary>
    void _update_labyrinth()
    {
        if(!m_bLbyReady)
        {
            return;
        }
        if(mainHero == null)
        {
            return;
        }


        #region [ 미니맵 시야 ]
        // The minimap is hidden while the party selection is open. SetActive is called only when
        // the current state differs.
        if (trMinimap != null && lineMinimap!=null)
        {
            if (trMinimap.gameObject.activeSelf == m_bOnSelectParty)
            {
                trMinimap.gameObject.SetActive(!m_bOnSelectParty);
            }

            if (trMinimap.gameObject.activeSelf)
            {
                // The line map moves opposite to the hero's scaled position, so the hero stays at
                // the minimap's origin. For example, a hero at (10, 4) with a scale of 0.5 puts
                // the map at (-5, -2).
                Vector2 posMainHero = mainHero.GetPos() * FieldGrid.MINIMAP_SCALE;

                lineMinimap.transform.localPosition = new Vector3(-posMainHero.x, -posMainHero.y, 2.0f);

                Vector3 posTemp = trMinimap.localPosition;

                // The shader receives the minimap's position and the sight range, and the
                // character icon turns by the negative camera-space yaw so it matches the hero's
                // heading.
                lineMinimap.material.SetVector("_Huchi", new Vector2(posTemp.x, posTemp.y));

                lineMinimap.material.SetFloat(
                    "_Range", FieldGrid.MINIMAP_SIGHT);

                trMinimapChar.localEulerAngles =
                    new Vector3(
                        0,
                        0,
                        -mainHero.transform.eulerAngles.y);
            }

            // Buff icons fade in with nearness. posAdd is the icon's offset from the hero on the
            // minimap, and its squared length is compared with fStart. Alpha is (fStart - sqr) /
            // (fStart - fEnd); with fStart 1.2 and fEnd 0.2, an icon at squared distance 0.7 gets
            // alpha 0.5, and anything at or beyond fStart gets 0.
            float fStart = FieldGrid.MINIMAP_SIGHT * 1.2f / 4.0f;
            float fEnd = (FieldGrid.MINIMAP_SIGHT * CUT_HIDE_BUFF_TIME) / 4.0f;

            foreach (SpriteRenderer srMinimapBuff in spriteMinimapBuff)
            {
                if (srMinimapBuff != null && srMinimapBuff.gameObject.activeSelf)
                {
                    Vector2 posBuff = new Vector2(
                            srMinimapBuff.transform.localPosition.x,
                            srMinimapBuff.transform.localPosition.y);

                    Vector2 posMainHero = new Vector2(
                        lineMinimap.transform.localPosition.x,
                        lineMinimap.transform.localPosition.y);

                    Vector2 posAdd = posBuff + posMainHero;

                    float fSqrLength = posAdd.sqrMagnitude;
                    float fColor = 0.0f;

                    float fLength = Mathf.Max(0.0f, fStart - fSqrLength);
                    if (fLength > 0.0f)
                    {
                        fColor = fLength / (fStart - fEnd);
                    }

                    // The color is rewritten only when the alpha changed, which avoids touching
                    // the renderer every frame.
                    if (srMinimapBuff.color.a != fColor)
                    {
                        ((SpriteRenderer)srMinimapBuff).color = new Color(1, 1, 1, fColor);
                    }
                }
            }
        }
        #endregion

        // While the party selection is open, nothing past the minimap runs, including the
        // encounter, buff, light and timer updates.
        if(m_bOnSelectParty) return;
        

        // While the hero idles, its position is sampled every 0.2 seconds of real time. Repeated
        // positions are not added, and the oldest sample is dropped once the trail exceeds ten.
        if(mainHero.state == UnitBattle.State.Idle )
        {
            if(Time.realtimeSinceStartup >= lby_time_hero_trace + 0.2f )
            {
                lby_time_hero_trace = Time.realtimeSinceStartup;

                if(!lby_unit_pos.Contains(mainHero.GetPos()))
                {
                    lby_unit_pos.Add(mainHero.GetPos());
                }

                if(lby_unit_pos.Count>10)
                {
                    lby_unit_pos.RemoveAt(0);
                }
            }
        }

        // Any live field enemies first clear the leftover victory monster, if it is not already
        // dead.
        if(listEnemy.Count>0)
        {
            if (lby_dyeing_mon != null )
            {
                if(lby_dyeing_mon.state != UnitBattle.State.Die)
                {
                    lby_dyeing_mon.Die(false);
                    lby_dyeing_mon = null;
                }
            }

            Vector2 posMainHero = mainHero.GetPos();
            foreach(UnitBattle m in listEnemy)
            {
                if (m.control_by != UnitBattle.ControlBy.LbyField) continue;
                
                //거리가 너무 가까우면 이동 안함
                float fRange = MON_ALERT_RANGE_SQRT + m.radiusRoad * m.radiusRoad;

                Vector2 posDiff = posMainHero - m.GetPos();
                // An encounter needs all of these: in range, both units idle, the field ready and
                // the floor not cleared.
                if (posDiff.sqrMagnitude <= fRange &&  
                    m.state == UnitBattle.State.Idle &&
                    mainHero.state == UnitBattle.State.Idle &&
                    m_bLbyReady && 
                    !Info.isLbyFloorClear)
                {
                    short _MonID = 0;
                    // A missing pair logs an error and returns from the whole update, so the buff,
                    // light and timer steps are skipped for that frame.
                    if (lby_idx_dunID.TryGetValue(m.idxLbyField, out _MonID) == false )
                    {
                        GameDebug.LogError("Cannot found mon_dun pair - " + m.idxLbyField.ToString());
                        return;
                    }

                    // The encounter is recorded before the monster moves. When the monster
                    // arrives, LbyEncount is called as the arrival callback, and
                    // MovingDistantCheck uses the sum of both road radii as the contact distance.
                    Info.curLbyBattle.SetEncountInfo(
                        m.idxLbyField,
                        _MonID,
                        mainHero,
                        m);

                    m.StartMoveTo(mainHero.GetPos(), new UnitBattle.FuncArrived(LbyEncount));
                    m.MovingDistantCheck(mainHero.radiusRoad + m.radiusRoad);
                    mainHero.LbyStartEncount();

                    if(smog)
                    {
                        smog.Twinkle();
                    }
                }
            }
        }


        //버프 체크
        if(m_bLbyReady && Info.jAccountInfo != null)
        {
            // Inside a squared distance of 4 (2 units) from a buff whose ID is not -1, fBuffTick
            // is reset to the current real time once more than 3 seconds have passed since its
            // last reset.
            Vector2 posMainHero = mainHero.GetPos();

            for (byte bytei = 0; bytei < lby_buffs.Length; bytei++)
            {
                if (lby_buffs[bytei] == null || lby_buffs[bytei].buffID == -1) continue;
                
                Vector2 posDiff = posMainHero - lby_buffs[bytei].GetPos();

                if(posDiff.sqrMagnitude <= 4.0f)
                {
                    if (m_bLbyReady && Time.realtimeSinceStartup > fBuffTick + 3f)
                    {
                        fBuffTick = Time.realtimeSinceStartup;
                    }
                }

            }
        }

        // Light and timer run last and only on frames that got past every early return above.
        _update_light();
        _update_timer();
    }
    #endregion


    #region [ light Event ]
    /// <summary>
    /// 활성화된 화면 밝기조정 LightEvent 객체를 리스트에 추가합니다.
    /// </summary>
    public void AddLightEvent( float intensity , float timeMainTain ,  float timeFade)
    {
        // Queued events are averaged each frame by _update_light and removed once their Get
        // returns exactly 1.
        listLightEvt.Add(new LightEvent( intensity , timeMainTain ,  timeFade));
    }
    /// <summary>
    /// LightEvent를 리스트에 추가합니다.
    /// </summary>
    /// <param name="ltEvt"></param>
    public void AddLightEvent(LightEvent ltEvt)
    {
        listLightEvt.Add(ltEvt);
    }

    /// <summary>
    /// Hides everything but layer 8 (mask 256) until timeLength seconds of level time pass. The
    /// background turns black only when no darkness is already pending, and a second call moves the
    /// deadline.
    /// </summary>
    public void StartDark(float timeLength)
    {
        if (timeToDark == 0f)
            cam.GetComponent<Camera>().backgroundColor = Color.black;

        cam.GetComponent<Camera>().cullingMask = 256;
        timeToDark = Time.timeSinceLevelLoad + timeLength;
    }
    /// <summary>
    /// Keeps the clear mode in step with the culling mask. A skybox is used only while layer 0 is
    /// visible, so during StartDark the camera clears to a solid color.
    /// </summary>
    void _update_light()
    {
        if (grid == null)
        {
            return;
        }
        
        if (RenderSettings.skybox)
        {
            var enableSky = (cam.GetComponent<Camera>().cullingMask & 1) != 0;
            if (enableSky)
            {
                if (cam.GetComponent<Camera>().clearFlags == CameraClearFlags.SolidColor)
                {
                    cam.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
                }
            }
            else
            {
                if (cam.GetComponent<Camera>().clearFlags == CameraClearFlags.Skybox)
                {
                    cam.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
                }
            }
        }

        if (timeToDark != 0f && timeToDark < Time.timeSinceLevelLoad)
        {
            cam.GetComponent<Camera>().backgroundColor = colSky;
            // When the darkness deadline passes, the sky color returns and the mask becomes binary
            // 100000001, that is 257, layers 0 and 8. timeToDark 0 means nothing is pending.
            cam.GetComponent<Camera>().cullingMask = System.Convert.ToInt32("100000001", 2); 
            timeToDark = 0f;
        }

        // With no events queued, mainLight keeps whatever intensity it was last given.
        if (listLightEvt.Count == 0)
            return;

        // Events whose Get returns 1 are dropped and excluded from the average. For example,
        // values 0.4, 0.8 and 1 remove the third event and give a rate of 0.6. If every event
        // finished this frame, the rate is 1, which restores full powMainLight.
        List<LightEvent> listDied = new List<LightEvent>();

        int valCount = 0;
        float val = 0f;

        foreach (LightEvent e in listLightEvt)
        {
            float getVal = e.Get();

            if (getVal == 1f)
            {
                listDied.Add(e);
            }
            else
            {
                ++valCount;
                val += getVal;
            }
        }

        foreach (LightEvent e in listDied)
        {
            listLightEvt.Remove(e);
        }

        float fLightRate = 1f;

        if (valCount > 0)
        {
            fLightRate = val / valCount;
        }


        if (null != mainLight)
        {
            mainLight.intensity = powMainLight * fLightRate;
        }

    }
    #endregion



    [HideInInspector]
    public bool EnableAuto
    {
        get { return enableAuto; }
        set { enableAuto = value; }
    }


    /// <summary>
    /// Adds a unit at most once.
    /// </summary>
    public void AddChangeTickUnit(UnitBattle unit)
    {
        if (!listUnitChangeTick.Contains(unit))
            listUnitChangeTick.Add(unit);
    }

    /// <summary>
    /// Negative rates are ignored. Each rate is split across the hero count, so 0.3 with three
    /// heroes adds 0.1 and the display shows 90%, floored and never below 0%.
    /// </summary>
    public void AddDamageRate(float rate)
    {
        if (rate < 0f)
            return;

        accDamageRate += rate / heroes.Length;

        if (PagePlayDungeon.obj != null)
        {
            PagePlayDungeon.obj.txtResultStar.text = Mathf.Max(0, Mathf.FloorToInt((1f - accDamageRate) * 100f)).ToString() + "%";

            // Star sprites are reset only when CalcStar's result changes. Stars before that index
            // get sprite 0 and the rest get sprite 1.
            int index = CalcStar();

            if (lastStarIndex != index)
            {
                int indexStar = 0;
                for (int i = 0; i < PagePlayDungeon.obj.imgStars.Length; ++i)
                {
                    indexStar = (i < index ? 0 : 1);
                    PagePlayDungeon.obj.imgStars[i].GetComponent<UUISpriteSelector>().SetIndex(indexStar);
                }

                lastStarIndex = index;
            }
        }
    }

    /// <summary>
    /// Guarded by appreciate_complete and delayingReportFinish, so deaths after an outcome is
    /// chosen are ignored. With a unit given and arg0 not equal to 1, a death whose side still has
    /// survivors only triggers SwitchHeroAuto and returns. In TeamRaid this check applies to
    /// friendly deaths and looks only at the dying unit's own group.
    /// </summary>
    public void CheckFinishByDie(bool friendly, UnitBattle unit = null, int arg0 = -1)
    {
        if (appreciate_complete || delayingReportFinish) return;
        if (eWorldType == Type.TeamRaid )
        {
            if (friendly)
            {
                if (null != unit && 1 != arg0)
                {
                    if (!IsDieAllRaidTeam(unit, true) )
                    {
                        unit.SwitchHeroAuto();
                        return;
                    }
                }
            }
        }
        
        else if (null != unit && 1 != arg0)
        {
            if (!IsDieAllTeam(friendly))
            {
                unit.SwitchHeroAuto();
                return;
            }
        }

        // Outcome by world type. Battle-like types end only on a friendly wipe. PVP also ends when
        // a bot opponent falls. Abyss ends on either side's wipe and reports a win for the other
        // side. Arena and MineRob types report only after a full wipe, with a delay of 1 second.
        // TeamRaid is won by killing the boss and lost only when the main team and every extra
        // team are dead.
        switch (eWorldType)
        {
            case Type.Battle:
            case Type.BattleBoss:
            case Type.BattleMonster:
            case Type.TWR_Battle:
                if (friendly)
                {
                    DieAssistHero();
                    ReportFinish(false);
                }
                break;

            case Type.PVP:
                if (friendly)
                {
                    DieAllTeam(true);
                    ReportFinish(false);
                }
                else if (Info.isBotPVP)
                {
                    DieAllTeam(false);
                    ReportFinish(true);
                }
                break;

            case Type.Combat:
                if (friendly)
                {
                    DieAllTeam(true);
                    ReportFinish(false);
                }
                break;
            case Type.Abyss:
            case Type.TWR_Abyss:
                // The flag is set before the delayed report so later deaths in the same frame are
                // ignored.
                appreciate_complete = true;
                if (eWorldType == Type.TWR_Abyss)
                {
                    TowerCollectEnemyRemainHP();
                }
                DieAllTeam(friendly);
                StartCoroutine(DelayedReportFinish(!friendly, 0.2f));
                break;
            case Type.Arena:
            case Type.MineRob:
            case Type.TWR_MineRob:
            case Type.TWR_Arena:
                bool finish = IsDieAllTeam(friendly);
                if (finish)
                    StartCoroutine(DelayedReportFinish(!friendly, 1f));
                break;
            case Type.GuildWarPVP:
                if (friendly)
                {
                    DieAllTeam(true);
                    ReportFinish(false);
                }
                break;

            case Type.Raid:
                if (!friendly)
                {
                    StartCoroutine(DelayedReportFinish(true, 0.2f));
                }
                break;
            case Type.TeamRaid:
                if (!friendly && unit.isBoss)
                {
                    StartCoroutine(DelayedReportFinish(true, 0.2f));
                }
                else if(IsDieAllTeam(true) && IsDieAllTeamMembers(true))
                    StartCoroutine(DelayedReportFinish(false, 0.2f));
                break;
            case Type.GuildDun:
                if (!friendly)
                {
                    StartCoroutine(DelayedReportFinish(true, 0.2f));
                }
                else if (IsDieAllTeam(true))
                    StartCoroutine(DelayedReportFinish(false, 0.2f));
                break;
            case Type.PK:
                if (friendly)
                {
                    DieAllTeam(true);
                    ReportFinish(false);
                }
                break;

            // In the tutorial an enemy death opens a talk box instead of ending the battle.
            case Type.Tutorial:
                if (!friendly)
                {
                    PageMgr.CheckAutoStartTalkBox(EAutoStartType.eTutorialBattle, "Tutorial4");
                }
                break;
        }
    }

    /// <summary>
    /// Re-entry is blocked by delayingReportFinish. The coroutine waits until any talk box closes,
    /// then waits timeLength seconds before reporting.
    /// </summary>
    public IEnumerator DelayedReportFinish(bool win, float timeLength = 2f)
    {
        if (delayingReportFinish)
            yield break;

        appreciate_complete = true;
        delayingReportFinish = true;
        if (win && isAdvOrElite)
        {
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eDungeonClear, Info.curSelectedDunID.ToString());
        }
        while (PageTalkBox.obj != null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(timeLength);

        // An Abyss win first heals each hero by hpMax times RECOVER_HP_RATE_FOR_ABYSS, so a rate
        // of 0.3 on 1000 HP heals 300. The heal is shown as a number at half the unit's height,
        // followed by a further CUT_HIDE_BUFF_TIME wait.
        if (eWorldType == Type.Abyss && win)
        {
            yield return new WaitForSeconds(0.4f);
            for (int i = 0; i < heroes.Length; ++i)
            {
                UnitBattle m = heroes[i];
                if (m == null)
                    continue;

                var recoversHp = m.hpMax * RECOVER_HP_RATE_FOR_ABYSS;
                m.ChangeHP(recoversHp, true);
                if (PagePlay.obj && m.gameObject.activeSelf)
                {
                    var pos = m.transform.localPosition;
                    pos.y += m.height * 0.5f;
                    PagePlay.obj.AddDamage(pos, (int)recoversHp, true, false, false, false, false);
                }
            }

            yield return new WaitForSeconds(CUT_HIDE_BUFF_TIME);
        }

        ReportFinish(win);
    }

    /// <summary>
    /// include_party takes precedence and uses mainHero plus mainHeroEx. Otherwise a friendly call
    /// uses heroes, Battle and TWR_Battle use listEnemyZone, and other types use enemies. Returns
    /// true when at least one living unit was killed, despite the variable's name.
    /// </summary>
    public bool DieAllTeam(bool friendly, bool include_party = false)
    {
        UnitBattle[] teams = null;

        if (include_party)
        {
            List<UnitBattle> party = new List<UnitBattle>();

            party.Add(mainHero);
            party.AddRange(mainHeroEx);

            teams = party.ToArray();
        }
        else if (friendly)
            teams = heroes;
        else if (eWorldType == Type.Battle || eWorldType == Type.TWR_Battle)
            teams = listEnemyZone.ToArray();
        else
            teams = enemies;

        if (friendly)
        {
            DieAssistHero();
        }

        bool empty = false;
        foreach (UnitBattle m in teams)
        {
            if (m == null || m.state == UnitBattle.State.Die)
                continue;

            GameDebug.Log(m.name + " is dead!");

            empty = true;

            // Applies a change of twice the current HP before Die, so 150 HP becomes -150.
            m.ChangeHP(m.hp * -2f, false);
            m.Die();
        }

        return empty;
    }

    /// <summary>
    /// Zeroes hp directly without calling Die on any unit.
    /// </summary>
    public void TerminateTeam()
    {
        foreach (UnitBattle m in heroes)
        {
            m.hp = 0;
        }
    }

    /// <summary>
    /// The tag partner sits at index 1 when tag_to_first is set and at index 2 otherwise, so
    /// tagging is possible only if the group has that slot. A group of two with tag_to_first false
    /// gives false.
    /// </summary>
    public bool EnableTag(UnitBattle unitTagOut)
    {
        int indexTagIn = unitTagOut.tag_to_first ? 1 : 2;

        UnitBattle[] units = GetUnitGroup(unitTagOut);

        if (units != null)
        {
            if (indexTagIn < units.Length)
                return true;
        }

        return false;
    }

    //timeBattleStart 가 월드 내 전투 시작했을 때의 시간
    //timeSinceLevelLoad 는 씬 로드 했을 때의 시간
    public float GetElapsed()
    {
        // A timeBattleStart of 0 means the battle has not started and yields 0; otherwise the
        // elapsed time is clamped at zero.
        return timeBattleStart == 0 ? 0 : Mathf.Max(0, Time.timeSinceLevelLoad - timeBattleStart);
    }

    /// <summary>
    /// For non-AI control this returns the first member whose HP rate is not zero. For AI control
    /// it returns the index of the member that GetBestScoreUnit picks. It falls back to 0,
    /// including for a null unit or an unknown group.
    /// </summary>
    public int GetSafeTag(UnitBattle unit, UnitBattle.ControlBy controlby )
    {
        if (unit == null)
            return 0;

        UnitBattle[] group = GetUnitGroup(unit);

        if (group == null)
            return 0;

        for (int i = 0; i < group.Length; ++i)
        {
            if (controlby != UnitBattle.ControlBy.AI)
            {
                if (group[i].GetCurHPRate() != 0)
                    return i;
            }

            else if (controlby == UnitBattle.ControlBy.AI && unit.GetBestScoreUnit(unit) == group[i])
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Matches by unit UID rather than reference. It searches heroes, then enemies, then each
    /// heroesEx team, and returns the first group with a match.
    /// </summary>
    public UnitBattle[] GetUnitGroupBySearchAll(long unitUid)
    {
        if(heroes != null && heroes.Length > 0)
        {
            foreach (var hero in heroes)
            {
                if (hero.unitInfo.m_nUnitUID == unitUid)
                    return heroes;
            }
        }

        if (enemies != null && enemies.Length > 0)
        {
            foreach (var en in enemies)
            {
                if (en.unitInfo.m_nUnitUID == unitUid)
                    return enemies;
            }
        }

        if (heroesEx == null)
            return null;

        foreach (var team in heroesEx)
        {
            if (team == null) continue;

            if (team.Length > 0)
            {
                foreach (var member in team)
                {
                    if (member.unitInfo.m_nUnitUID == unitUid)
                        return team;
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// Matches by reference in the same order as the UID search, and returns null when the unit
    /// belongs to no group.
    /// </summary>
    public UnitBattle[] GetUnitGroup(UnitBattle unit)
    {
        if (unit == null)
            return null;

        if (heroes != null)
        {
            for (int i = 0; i < heroes.Length; ++i)
            {
                var hero = heroes[i];

                if (hero == unit)
                    return heroes;
            }
        }

        if (enemies != null)
        {
            for (int i = 0; i < enemies.Length; ++i)
            {
                var enemy = enemies[i];

                if (enemy == unit)
                    return enemies;
            }
        }

        if (heroesEx == null)
            return null;

        for (int i = 0; i < heroesEx.Count; ++i)
        {
            UnitBattle[] team = heroesEx[i];

            if (team == null)
                continue;

            for (int k = 0; k < team.Length; ++k)
            {
                UnitBattle member = team[k];

                if (member == unit)
                    return team;
            }
        }

        return null;
    }
    /// <summary>
    /// Same search order and result as GetUnitGroup.
    /// </summary>
    public UnitBattle[] GetUnitGroupFullSearch(UnitBattle unit)
    {
        if (unit == null)
            return null;

        if (heroes != null && heroes.Length > 0)
        {
            foreach (var hero in heroes)
            {
                if (hero == unit)
                    return heroes;
            }
        }

        if (enemies != null && enemies.Length > 0)
        {
            foreach (var enemy in enemies)
            {
                if (enemy == unit)
                    return enemies;
            }
        }

        if (heroesEx == null)
            return null;

        foreach (var team in heroesEx)
        {
            if (team == null) continue;

            if(team.Length > 0)
            {
                foreach (var member in team)
                {
                    if (member == unit)
                        return team;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same slot rule as EnableTag and returns the unit that would come in, or null.
    /// </summary>
    public UnitBattle GetUnitTagIn(UnitBattle unitTagOut)
    {
        int indexTagIn = unitTagOut.tag_to_first ? 1 : 2;
        UnitBattle[] units = GetUnitGroup(unitTagOut);

        if (units == null)
            return null;

        if (indexTagIn < units.Length)
            return units[indexTagIn];

        return null;
    }

    /// <summary>
    /// Reads the shared single instance rather than this one. Null entries count as dead, so an
    /// empty or all-null side counts as wiped.
    /// </summary>
    public bool IsDieAllTeam(bool friendly)
    {
        UnitBattle[] teams = friendly ? single.heroes : single.enemies;
        return IsAllTeamDie(teams,friendly);
    }
    public bool IsDieAllRaidTeam( UnitBattle unit , bool friendly )
    {
        // With no unit, this falls back to the friendly side as a whole.
        if (null == unit) return IsDieAllTeam(true);
        UnitBattle[] teams = GetUnitGroup(unit);
        return IsAllTeamDie(teams,friendly);
    }

    public bool IsDieAllTeamMembers(bool friendly)
    {
        // The enemy side has no extra teams, so a false argument always returns true.
        List<UnitBattle[]> heroEx = friendly ? single.heroesEx : new List<UnitBattle[]>();
        foreach (UnitBattle[] team in heroEx)
        {
            if(!IsAllTeamDie(team,friendly)) return false;
        }
        return true;
    }

    private bool IsAllTeamDie( UnitBattle[] check ,bool friendly )
    {
        foreach (UnitBattle m in check)
        {
            if (m == null) continue;
            if (!m.Died()) return false;
        }
        return true;
    }

    /// <summary>
    /// A margin of 1e-05 makes a tie count as not greater.
    /// </summary>
    public bool IsGreaterHeroesHP()
    {
        return CompareHP() > 1e-05f;
    }

    /// <summary>
    /// Sums HP rates rather than raw HP, so each unit weighs the same. For example, two heroes at
    /// 0.5 against one enemy at 0.9 gives 0.1.
    /// </summary>
    public float CompareHP()
    {
        float totalHeroHp = 0f;

        for (int i = 0; i < heroes.Length; ++i)
        {
            if (heroes[i] != null)
                totalHeroHp += heroes[i].GetCurHPRate();
        }

        float totalEnemyHp = 0f;

        for (int i = 0; i < enemies.Length; ++i)
        {
            if (enemies[i] != null)
                totalEnemyHp += enemies[i].GetCurHPRate();
        }

        return totalHeroHp - totalEnemyHp;
    }


    /// <summary>
    /// Only normal and elite dungeons chain. The next ID is the current one plus one, and the
    /// dungeon scene reloads with the info panel open.
    /// </summary>
    public void NextStart()
    {
        if (curDunType != EDunType.eDunNomal && curDunType != EDunType.eDunElite)
            return;

        Info.sNextStartDunID = (short)(Info.curSelectedDunID + 1);

        PageMgr.LoadScene(PageMgr.DungeonSceneName, "open_dun_info");
    }

    /// <summary>
    /// Acts only when the outgoing unit is at the front of its group. It swaps slot 0 with the tag
    /// slot, so [A, B, C] with tag_to_first false becomes [C, B, A]. The incoming unit then takes
    /// the outgoing unit's skill energy.
    /// </summary>
    public void NextTagIn(UnitBattle unitTagOut)
    {
        bool main_tag = (mainHero == unitTagOut);
        int indexTagIn = unitTagOut.tag_to_first ? 1 : 2;

        UnitBattle[] units = GetUnitGroup(unitTagOut);

        if(units == null || units.Length == 0)
            return;

        if(unitTagOut != units[0])
        {
            return;
        }

        UnitBattle unitOut = units[0];

        units[0] = units[indexTagIn];
        units[indexTagIn] = unitOut;
        
        units[0].TagIn(unitTagOut);
        units[0].ContinueSkillEnergy(units[indexTagIn]);
        units[0].RefreshHpUI();

        // When the leader was swapped out, mainHero is taken from heroes[0] and the HP bar and
        // skill icons are rebuilt for it.
        if (main_tag)
        {
            mainHero = heroes[0];
            if (PagePlayDungeon.obj) PagePlayDungeon.obj.SetHPRate(heroes[0].GetCurHPRate());
            if (PagePlayAtk.obj)
                PagePlayAtk.obj.SetSkillIcon(mainHero.skill_info, ConfigMgrHelper.GetEnableSkillList((short)mainHero.unitInfo.m_sUnitID, (int)mainHero.unitInfo.m_nUnitExp, (byte)mainHero.unitInfo.m_byUnitGrade));

            mainHero.RefreshSkillButton();
        }

        // Without a full party, the outgoing unit's cooldown entry is dropped and the incoming
        // unit's tag time is stamped.
        if (!use_full_party)
        {
            single.cool_tag_starttime.Remove(units[indexTagIn].unitInfo.m_nUnitUID);
            single.cool_tag_starttime[units[0].unitInfo.m_nUnitUID] = Time.timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// Marks the battle complete and starts the saturation effect on a loss. It closes an open
    /// message box, maps the world type to a dungeon type (those not listed stay eNone), and shows
    /// the title popup.
    /// </summary>
    public void ReportFinish(bool isSuccess, bool isDraw = false)
    {
        appreciate_complete = true;

        if (!isSuccess)
        {
            saturation.StartSaturation(6000, true, 1f);
        }

        if (null != PageMsgBox.obj)
            PageMgr.RemoveTop(PageMsgBox.obj);

        EDunType eDunType = EDunType.eNone;

        switch (eWorldType)
        {
            case Type.Battle:
            case Type.LabyrinthField:
            case Type.BattleBoss:
            case Type.BattleMonster:
            case Type.Tutorial:
                // These types read the dungeon type from the config of the currently selected
                // dungeon.
                Dungeon_config dungeon = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
                eDunType = (EDunType)dungeon.DunType;
                break;
            
            case Type.Arena:
                eDunType = EDunType.eArena;
                break;

            case Type.Abyss:
                eDunType = EDunType.eAbyss;
                break;

            case Type.MineRob:
                eDunType = EDunType.eMineRob;
                break;

            case Type.Raid:
                eDunType = EDunType.eRaid;
                break;
            case Type.GuildDun:
                eDunType = EDunType.eDunGuild;
                break;
            case Type.TeamRaid:
                eDunType = EDunType.eTeamRaid;
                break;

            case Type.TWR_Battle:
            case Type.TWR_Abyss:
            case Type.TWR_MineRob:
            case Type.TWR_Arena:
                eDunType = EDunType.eTower;
                break;

            default:
                break;
        }

        PageTitle titleUI = (PageTitle)PageMgr.Add("PopupTitle");
        titleUI.ShowTitle(eDunType, isSuccess, isDraw);
    }
    /// <summary>
    /// Hands the report to the ReportFinish_ coroutine with an explicit dungeon type.
    /// </summary>
    public void ReportFinish(EDunType eDunType, bool isSuccess, bool isDraw = false)
    {
        StartCoroutine(ReportFinish_(eDunType, isSuccess, isDraw));
    }
    /// <summary>
    /// Stores the reply flags that are read elsewhere.
    /// </summary>
    public void ReportFinishResult(bool success)
    {
        reportFinishRecieve = true;
        reportFinishResult = success;
    }

    /// <summary>
    /// Finds the participant with this account UID, takes their first unit that is present in
    /// dicCharUID, revives that unit's whole group and stops.
    /// </summary>
    public void Ressurection(int idxDB, long uidAcc)
    {
        foreach (var participant in Info.raidUsers)
        {
            if (participant == null)
                continue;

            if (participant.m_nAccountUID != uidAcc)
                continue;

            foreach (var unit in participant.m_listUnitList)
            {
                if (unit == null) continue;

                UnitBattle hero;
                if (dicCharUID.TryGetValue(unit.GetNetCharUID(participant.m_nAccountUID), out hero) && hero)
                {
                    var group = GetUnitGroup(hero);
                    if (group != null)
                    {
                        Ressurection(group);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Null entries are skipped, and only the first revived unit plays the effect.
    /// </summary>
    public void Ressurection(UnitBattle[] units)
    {
        bool effect = true;

        foreach (var unit in units)
        {
            if (!unit)
                continue;

            unit.Ressurection(effect);
            
            effect = false;
        }
    }
}
