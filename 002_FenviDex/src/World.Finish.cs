using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JEvtSys;
using FenviDex;
using JClass;
using FastBuf;

public partial class World : MonoBehaviour {

    #region      Hierachy
    public void Restart()
    {
        switch (curDunType)
        {
            case JDict.EDunType.eDunNomal:
            case JDict.EDunType.eDunElite:
                Info.sRestartDunID = Info.curSelectedDunID;
                PageMgr.LoadScene(PageMgr.DungeonSceneName, "open_dun_info");
                break;
            case JDict.EDunType.eDunLabyrinth:
                PageMgr.LoadScene(PageMgr.GateScene , "+PopupHardTypeSelect,Type:1");
                break;
            case JDict.EDunType.eArena:
                break;
            case JDict.EDunType.eAbyss:
                FenviDex.JNetClient.Obj.AbyssList_REQ();
                break;
            case JDict.EDunType.eDunGuild:
                PageMgr.obj.ExcuteCommand("back_scene");
                CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "request_guild");
                CommandMgr.sharedMgr().AddAckCallBack((int)JEvtSys.EEventID.eDunEnterGuildFinish_ACK, "open_guild_dun");
                CommandMgr.sharedMgr().AddPageLoadCallBack("GuildDungeonList", "check_guild_dun," + Info.curSelectedDunID);
                break;
        }
    }

    public void SetElapsedForSync(float elapsed)
    {
        if (timeBattleStart == 0)
            return;
        // 초가 지나갔다로 동기화 시킴.
        timeBattleStart = Time.timeSinceLevelLoad - elapsed;

    }

    public void ShowGuildWarMeteo()
    {
        StartCoroutine(_show_guildwar_meteo());
    }
    void _remove_consume_effect()
    {
        while (listRemoveEff.Count > 0)
        {
            if (listRemoveEff[0].IsTimeOver()) listRemoveEff.RemoveAt(0);
            else break;
        }
        foreach (ConsumeUID cuid in listRemoveEff)
        {
            EffectSys.Effect e = cuid.Check();
            if (!e) continue;
            EffectSys.EffManager.single.RemoveEffDelayed(e.uid);
        }
    }

    public void _InitSecuritySet()
    {
        CRandom = new CustomRandom(100u);
    }

    void _ReserveTitle()
    {
        if (PageLoading.obj == null) return;
        if (eWorldType == World.Type.Arena)
        {
            show_title = string.Empty;
        }
		else if(eWorldType == World.Type.TWR_Arena)
		{
			show_title = string.Empty;
		}
        else if (eWorldType == World.Type.Battle || eWorldType == World.Type.BattleBoss || eWorldType == World.Type.BattleMonster
            || eWorldType == World.Type.Abyss || eWorldType == World.Type.MineRob
			|| eWorldType == World.Type.PVP
			|| eWorldType == World.Type.TWR_Battle || eWorldType == World.Type.TWR_Abyss || eWorldType == World.Type.TWR_MineRob
			|| eWorldType == World.Type.PK
            || eWorldType == Type.Combat
            || eWorldType == Type.Tutorial)
        {
            show_title = "Start";
        }
        else if (eWorldType == World.Type.GuildWarPVP)
        {
            if (Info.GuildWarManager.isMatchPVPalreadyFinish == false)
            { 
                show_title = "Start"; 
            }
        }        
        else if (eWorldType == World.Type.Replay)
        {
            if (Watcher.replay.map == "FieldMineRob")
            {
                show_title = "Start";
            }
            else if (Watcher.replay.map == "FieldArena")
            {
                show_title = string.Empty;
            }
        }

        if (!string.IsNullOrEmpty(show_title)) PageLoading.obj.callback_func = _ShowTitle;
    }

    IEnumerator _show_guildwar_meteo()
    {
        int idx = 0;
        float delay = 0.3f;
        float[] x = new float[] { 7.8f, 11.5f, 14.2f, 17.5f,  12.5f };
        float[] z = new float[] { 7.5f,  4.7f,   10f,  7.5f,   7.5f };

        float TimeToReset = Time.timeSinceLevelLoad + delay; // 초

        while (true)
        {
            float elapsed = Time.timeSinceLevelLoad;
            if (idx == 0 || elapsed > TimeToReset)
            {
                TimeToReset = elapsed + delay;
                string eff = Info.GuildWarManager.eff[2];
                ContainerSys.SoundContainer.single.Play("explosion", 1.4f);
                EffectSys.EffManager.single.Add(eff, new Vector3(x[idx], 0, z[idx]));
                if (idx == 3)
                {
                    World.cam.StartQuake(8);
                }
                idx++;
                if (idx == x.Length) break;
            }
            yield return null;
        }
        DieAllTeam(true, false);
        DieAllTeam(false, false);
    }

    void _ShowTitle()
    {
        bool hasScenario = PageMgr.CheckAutoStartTalkBox(EAutoStartType.eDungeonStart, Info.curSelectedDunID.ToString(), false);
        CheckAssistFun(JDict.AssistType.DunType, Info.curSelectedDunID.ToString() + "," + World.mainHero.zone);
        if (isTutorial) show_battle_title = true;
        else
        {
            PageMgr.Add("PopupBattleTitle");
            PageBattleTitle title = PageBattleTitle.obj;
            title.Setup(show_title, hasScenario);
            title.StartTitle(0f);
            title.raycaster.enabled = true;
        }
        PageMgr.ShowBattleBubble(BubbleType.Dun, Info.curSelectedDunID, -1);
    }

    public void ConsumeNearst(Transform owner, byte uid, Vector3 pos)
    {
        EffectSys.Effect foundEffect = null;
        float minDistance = float.MaxValue;
        List<int> removeEff = new List<int>();
        foreach (int eff in listConsumeEff)
        {
            EffectSys.Effect e = EffectSys.EffManager.single.Get(eff);
            if (!e)
            {
                removeEff.Add(eff);
                continue;
            }
            if (e.transUnit != owner && e.consume_uid != uid) continue;
            EffectSys.EffChild c = e.GetChild("hit_center");
            if (!c) continue;
            float distance = (c.transform.position - pos).sqrMagnitude;
            if (distance < minDistance)
            {
                foundEffect = e;
                minDistance = distance;
            }
        }
        if (foundEffect)
        {
            EffectSys.EffManager.single.RemoveEffDelayed(foundEffect.uid);
            removeEff.Add(foundEffect.uid);
        }
        foreach (int eff in removeEff)
        {
            listConsumeEff.Remove(eff);
        }
    }

    public float RIVAL_RATE
    {
        get
        {
            static_var_config conf = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
            return conf.SubdueHit;
        }
    }

    public float RivalRate(UnitBattle attacter, UnitBattle def)
    {
        return 0;
    }

    #endregion

    #region  Record & Replay

    void _StartRecord()
    {
        StartCoroutine(_start_record());
    }

    IEnumerator _start_record()
    {
        while (!fight_started) yield return null;
        Watcher.BeginRecord();
    }

	void _update_riot_time()
	{
		if (hasRoit && GetElapsed() > timeRiot)
		{
			riotRatio = riotRatio_pre;
			hasRoit = false;

			PageMgr.AddSystemMessage(STR.Get("UI21683"));
		}
	}

    #region update

    // 틱마다 HP SP Max 값 업데이트
    void _update_hp_sp_change_tick()
    {
        if (IsStarting()) return;
        int count = listUnitChangeTick.Count;
        if (count > 0)
        { // update every tick
            for (int i = 0; i < count; i++)
            {
                UnitBattle unit = listUnitChangeTick[i];
                if(!unit.Died())
                {
                    unit.ChangeHpSpByBuff();
                }

                if (unit.buffVal[(int)EFFECT_TYPE.CHANGE_HP_OVER_TICK] == 0
                        && unit.buffVal[(int)EFFECT_TYPE.CHANGE_SP_OVER_TICK] == 0
                        && unit.buffVal[(int)EFFECT_TYPE.CHANGE_SP_MAX_OVER_TICK] == 0
                        && unit.buffVal[(int)EFFECT_TYPE.CHANGE_SP_RECOVER_OVER_TICK] == 0)
                {
                    listUnitChangeTick.Remove(unit);
                    i--;
                    count--;
                }
            }
        }
    }

    #endregion

    // 별을 계산하여 리턴
    byte CalcStar()
    {
        float result = 1f - accDamageRate;
        byte byStar = 0;

        float Star2 = ConfigMgrHelper.GetOldStaticConfig("ResultStar2");
        float Star3 = ConfigMgrHelper.GetOldStaticConfig("ResultStar3");

        if (result >= Star3)
        {
            byStar = 3;
        }
        else if (result >= Star2)
        {
            byStar = 2;
        }
        else
        {
            byStar = 1;
        }
        return byStar;
    }

    IEnumerator ReportFinish_(JDict.EDunType eDunType, bool bSuccess, bool isDraw = false)
    {
        if (Watcher.record != null)
            Watcher.record.End();
        bool deleteReplay = false;
        ReportFinishResult(true);
        switch (eDunType)
        {
            case JDict.EDunType.eDunNomal:
            case JDict.EDunType.eDunElite:
            case JDict.EDunType.eDupBoss:
            case JDict.EDunType.eDupMonster:
            case JDict.EDunType.eDunExperience:
                List<long> listPartyUID = new List<long>();
                foreach (KeyValuePair<int, long> item in Info.partyList.GetCurPartyList())
                {
                    // 로컬에서 공격대를 이루는 유닛이라면 서버로 전송하지 않는다.
                    bool bFlag3 = true;
                    foreach (JHelperUnitInfo helper in Info.dictHelperUnit.Values)
                    {
                        if (helper.m_nUnitUID == item.Value)
                        {
                            bFlag3 = false;
                            break;
                        }
                    }
                    if (bFlag3)
                    {
                        listPartyUID.Add(item.Value);
                    }
                }
                byte byStar = CalcStar();

                // 던전의 종류에 따라 분기 결정
                Dungeon_config dunInfo = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
                if (dunInfo.DunType == 1)
                {
                    if (bSuccess)
                    {
						WaitForColloctGold = true;
                        PagePlayDungeon.obj.SetTimeDown();
                        yield return new WaitForSeconds(5.0f);
                        FlyManager.single.FastGetAllGold();
                        yield return new WaitForSeconds(1.5f);
						WaitForColloctGold = false;
                    }

                    JNetClient.Obj.DunAdvFinish_REQ(Info.curSelectedDunID, bSuccess, byStar, listPartyUID);
                }
                else if (dunInfo.DunType == 2)
                {
                    JNetClient.Obj.DunEliteFinish_REQ(Info.curSelectedDunID, bSuccess, byStar, listPartyUID);
                }
                else if (dunInfo.DunType == 10)
                {
                    PagePlayDungeon.obj.WriteBattleData();
                    JNetClient.Obj.DunEvilFinish_REQ(Info.curSelectedDunID, PagePlayDungeon.obj.dictUnitDamages, PagePlayDungeon.obj.Progress, (int)GetElapsed());
                }
                else if (dunInfo.DunType == 11)
                {
                    static_var_config staticInfo = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
                    int useTime = (int)(totalBattleTime - PagePlayDungeon.obj.useTime);
                    JNetClient.Obj.DunGoddessFinish_REQ(PagePlayDungeon.obj.SumPoint, Info.curSelectedDunID, useTime);
                }
                else if (dunInfo.DunType == 16)
                {
                    JNetClient.Obj.ExperienceFinish_REQ(Info.curSelectedExpID, bSuccess, byStar, listPartyUID);
                }

                WaitForReportFinishAck();
                if (bSuccess != false)
                {
                    VBPlugin.Obj.IgaDungeonTracking(Info.curSelectedDunID);
                }

                break;
            case JDict.EDunType.eTutorial:
                FenviDex.JNetClient.Obj.EnterContentsGate();
                break;
            case JDict.EDunType.eDunLabyrinth:
                Info.curLbyBattle.SetResult(bSuccess);
                int iStar = CalcStar();
                if (bSuccess == false)
                    iStar = 0;
                LabyrinthData labyData = ConfigMgrHelper.GetCurSelClientDataByType(ConfigMgrHelper.nCurSelLabytype);
                JNetClient.Obj.FinishBattleAboutLabyrinth_C2S(labyData.CurSelFightType, ConfigMgrHelper.newCurSeletDiff, bSuccess, iStar, 0 /*궁전루비보상*/ );
                CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "req_Labyrinth");

                WaitForReportFinishAck();
                break;
            case JDict.EDunType.eArena:
                JNetClient.Obj.ArenaFinish_REQ(Info.jArenaEnemyInfo.m_nAccountUID, bSuccess);

                WaitForReportFinishAck();
                VBPlugin.Obj.IgaActivity("arena");
                break;
            case JDict.EDunType.eAbyss:
                if (Info.jAbyssInfo == null)
                    yield break;
                Dictionary<long, float> heroHPpercent = new Dictionary<long, float>();
                for (int i = 0; i < heroes.Length; ++i)
                {
                    UnitBattle unit = heroes[i];
                    if (unit == null)
                        continue;

                    float hpPercent = (float)unit.hp / unit.hpMax;

                    heroHPpercent.Add(unit.unitInfo.m_nUnitUID, hpPercent);
                }

                Dictionary<long, float> enemyHPPercent = new Dictionary<long, float>();
                for (int i = 0; i < enemies.Length; ++i)
                {
                    UnitBattle unit = enemies[i];
                    if (unit == null)
                        continue;

                    float hpPercent = (float)unit.hp / unit.hpMax;

                    enemyHPPercent.Add(unit.unitInfo.m_nUnitUID, hpPercent);
                }
                FenviDex.JNetClient.Obj.AbyssFinish_REQ(Info.jAbyssInfo.m_nAbyssUID, heroHPpercent, enemyHPPercent);
                WaitForReportFinishAck();
                VBPlugin.Obj.IgaActivity("abyss");
                break;
            case JDict.EDunType.eMineRob:
                JEvtSys.JEventBuff jBuffEvent = null;
                if (Watcher.record != null) jBuffEvent = Watcher.record.End();
                FenviDex.JNetClient.Obj.MineRobFinish_REQ(bSuccess, jBuffEvent == null ? new List<byte>() : jBuffEvent.m_listBuff);

                WaitForReportFinishAck();
                VBPlugin.Obj.IgaActivity("mine");
                break;
            case JDict.EDunType.eRaid:
                if (FenviDex.JBossClient.Obj != null)
                {
                    if (FenviDex.JBossClient.Obj.BossRaidFinish_REQ(bSuccess) == false)
                    {
                        PagePlayDungeon.obj.ExcuteCommand("back_scene");
                    }
                }
                break;
            case JDict.EDunType.eTeamRaid:

                byte byStarTemp = CalcStar();
                World.single.team_raid_success = bSuccess;
                if (FenviDex.JBossClient.Obj != null)
                {
                    if (FenviDex.JBossClient.Obj.IsAdmin())
                    {
                        CoroutineMgr.single.CombatTeamBattleEnd(bSuccess, bSuccess ? System.Convert.ToInt32(byStarTemp) : 0);
                    }
                }
                break;
            case JDict.EDunType.eDunGuild:
                if (Info.jGuildDunInfo == null)
                    yield break;

                Dictionary<long, float> charHP = new Dictionary<long, float>();
                for (int i = 0; i < heroes.Length; ++i)
                {
                    UnitBattle unit = heroes[i];
                    if (unit == null)
                        continue;

                    float hpPercent = (float)unit.hp / unit.hpMax;
                    charHP.Add(unit.unitInfo.m_nUnitUID, hpPercent);
                }

                bool bDunClear = true; // 몬스터 전부 잡으면 true, 모두 못잡으면 false
                Dictionary<short, float> monsterDamage = new Dictionary<short, float>();
                for (int i = 0; i < enemies.Length; ++i)
                {
                    UnitBattle unit = enemies[i];
                    if (unit == null)
                        continue;
                    float monstHP = Info.jGuildDunInfo.CurHP - unit.hp;
                    bDunClear = ((unit.hp < 0.00001f) && bDunClear);
                    monsterDamage.Add((short)unit.unitInfo.m_sUnitID, monstHP);
                }

                FenviDex.JNetClient.Obj.GuildMapWarEnd_REQ(Info.jGuildDunInfo.GuildDunId, charHP, monsterDamage);
                PageBattleTitleNew popup = (PageBattleTitleNew)PageMgr.Add("PopupBattleTitleNew");
                popup.SetGuildDunReward(bDunClear);

                WaitForReportFinishAck();
                break;
            default:
                if (eWorldType == Type.PVP)
                {
                }
                else if (eWorldType == Type.Combat)
                {
                }
                else if (eWorldType == Type.GuildWarPVP)
                {
                    if (!bSuccess)
                    {
                        Dictionary<long, float> enemyHP = new Dictionary<long, float>();
                        for (int i = 0; i < enemies.Length; ++i)
                        {
                            UnitBattle unit = enemies[i];
                            if (unit == null)
                                continue;

                            float hpPercent = unit.GetCurHPRate();
                            enemyHP.Add(unit.unitInfo.m_nUnitUID, hpPercent);
                        }

                        FenviDex.JGuildClient.Obj.GWarBattlePVPFinish_REQ(enemyHP); // 전투 결과 리포트 전송함

                    }
                }
                else if (eWorldType == Type.PK)
                {
                    FenviDex.JPKClient.Obj.PKBattleEnd_REQ(false, 0);
                }

                break;
        }

        while (!reportFinishRecieve)
        {
            if (JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eDunAdvFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eDunEliteFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eLabyrinthDunFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eArenaFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eAbyssFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eMineRobFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eDunKillDevilFinish_REQ)
                || JNetClient.Obj.CheckSendFailed(JEvtSys.EEventID.eDunGoddessFinish_REQ)
                )
            {
                ReportFinishResult(false);
            }
            yield return null;
        }

        if (Watcher.record != null)
            Watcher.record.End();
        if (deleteReplay != false)
            Watcher.saved_records.Clear();
    }

    void WaitForReportFinishAck()
    {
        reportFinishRecieve = false;
        reportFinishResult = false;
    }

    public Animation FinishBattle(bool bo)
    {
        Animation anim = null;
        List<UnitBattle> listHero = new List<UnitBattle>();
        anim = mainHero.myAnim;
        listHero.Add(mainHero);
        listHero.AddRange(mainHeroEx);
        if (eWorldType == Type.Battle)
        {
            listHero.AddRange(listEnemyZone);
        }

        if (AssistHero != null && !AssistHero.Died())
        {
            AssistHero.gameObject.SetActive(false);
        }

        foreach (UnitBattle unit in listHero)
        {
            if (unit == null || unit.state == UnitBattle.State.Die) continue;
            unit.gameObject.SetActive(false);
        }

        return anim;
    }

    public void RecoverAnimation(UnitBattle unit, bool bo)
    {
        unit.enabled = false;
        unit.RecoverShader();
        string strAniName = unit.resUnit + "_idle";
        AnimationClip clip = null;
        if (bo)
        {
            strAniName = unit.resUnit + "_lobby";
            clip = ContainerSys.AniContainer.single.GetAnimation(strAniName);
            unit.myAnim.AddClip(clip, strAniName);
            strAniName = unit.resUnit + "_idle";
            clip = ContainerSys.AniContainer.single.GetAnimation(strAniName);
            unit.myAnim.AddClip(clip, strAniName);
            StartCoroutine(_StartTitle(unit, unit.resUnit + "_lobby", clip.length - 0.03f));
        }
        else
        {
            strAniName = unit.resUnit + "_die";
            clip = ContainerSys.AniContainer.single.GetAnimation(strAniName);
            unit.myAnim.AddClip(clip, strAniName);
        }

        // SPR-43660 전투 마지막에 록커 액션재생시 어깨무기가 보이고, 어깨무기에 붙어있는 이펙트가 안보이는 현상수정
        CommonFun.SetWeaponAndEffShowStateBeforePlayAni(unit.gameObject, strAniName, (short)unit.unitInfo.m_sUnitID);

        unit.myAnim.Play(strAniName);
        unit.gameObject.SetActive(true);
    }

    IEnumerator _StartTitle(UnitBattle unit, string ani_name, float delay)
    {
        yield return new WaitForSeconds(delay);

        // SPR-43660 전투 마지막에 록커 액션재생시 어깨무기가 보이고, 어깨무기에 붙어있는 이펙트가 안보이는 현상수정
        CommonFun.SetWeaponAndEffShowStateBeforePlayAni(unit.gameObject, ani_name, (short)unit.unitInfo.m_sUnitID);
        unit.myAnim.CrossFade(ani_name, 0.3f);
    }

    public void AdjustQuality()
    {
        if (!collect_shadow)
        {
            dicShadowLow.Clear();
            dicShadowHigh.Clear();
            collect_shadow = true;
            Transform tsObjLow = grid.transform.FindChild("ObjLow");

            Renderer[] listLow = tsObjLow.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in listLow)
            {
                dicShadowLow.Add(r, new ShadowQuality(r.receiveShadows, r.castShadows));
            }

            Transform tsHighLow = grid.transform.FindChild("ObjHigh");
            Renderer[] listHigh = tsHighLow.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in listHigh)
            {
                dicShadowHigh.Add(r, new ShadowQuality(r.receiveShadows, r.castShadows));
            }
        }

        Info.QualityOfShadow = Mathf.Min(2, Info.QualityOfShadow);
        if (Info.QualityOfShadow < 2)
        {
            foreach (KeyValuePair<Renderer, ShadowQuality> kv in dicShadowLow)
            {
                kv.Key.receiveShadows = false;
                kv.Key.castShadows = false;
            }

            foreach (KeyValuePair<Renderer, ShadowQuality> kv in dicShadowHigh)
            {
                kv.Key.receiveShadows = (Info.QualityOfShadow == 0) ? false : kv.Value.receive;
                kv.Key.castShadows = (Info.QualityOfShadow == 0) ? false : kv.Value.cast;
            }
        }
        else
        {
            foreach (KeyValuePair<Renderer, ShadowQuality> kv in dicShadowLow)
            {
                kv.Key.receiveShadows = kv.Value.receive;
                kv.Key.castShadows = kv.Value.cast;
            }

            foreach (KeyValuePair<Renderer, ShadowQuality> kv in dicShadowHigh)
            {
                kv.Key.receiveShadows = kv.Value.receive;
                kv.Key.castShadows = kv.Value.cast;
            }
        }

        if (Info.QualityOfShadow == 0 || Info.QualityOfShadow == 1)
        {
            Light[] lights = GameObject.FindObjectsOfType<Light>();
            foreach (Light l in lights)
            {
                l.shadows = LightShadows.None;
            }
            if (Info.QualityOfShadow == 0)
            {
                // 그림자가 원래부터 하이의 그림자가 차지합니다.
                // Info.QualityOfShadow == 0의 상황에서는 하이의 그림자를 끄도록 합니다.
                foreach (KeyValuePair<Renderer, ShadowQuality> kv in dicShadowHigh)
                {
                    kv.Key.gameObject.SetActive(false);
                }
            }
        }


        foreach (UnitBattle unit in listUnit)
        {
            Renderer[] listUnitRenderer = unit.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in listUnitRenderer)
            {
                r.receiveShadows = (Info.QualityOfShadow == 0) ? false : true;
            }
        }
    }

    #endregion

    #region Raid
    public static float ConvertRaidAngle(Transform tr, float ang)
    {
        ang += GetRaidAngle(tr); // 타격 할때의 방향 맞추기
        if (ang < -180f) ang += 360f;
        else if (ang > 180f) ang -= 360f;
        return ang;
    }
    public static float ConvertRaidCamAngle(float ang)
    {
        ang += GetRaidCamAngle();
        if (ang < -180f) ang += 360f;
        else if (ang > 180f) ang -= 360f;
        return ang;
    }
    public static float GetDistanceRaid(Transform tr)
    {
        return (pos_raid_boss - tr.localPosition).magnitude;
    }
    public static float GetRaidAngle(Transform tr)
    {
        Vector3 pos_ito = pos_raid_boss - tr.localPosition;
        pos_ito.y = 0;
        pos_ito.Normalize();
        float angle = Mathf.Acos(pos_ito.z) * Mathf.Rad2Deg;
        return (pos_ito.x > 0) ? angle : 360f - angle;
    }
    public static float GetRaidCamAngle()
    {
        Vector3 net_vec = cam.transform.TransformDirection(Vector3.forward);
        net_vec.y = 0f;
        net_vec.Normalize();
        float angle = Mathf.Acos(net_vec.z) * Mathf.Rad2Deg;
        return (net_vec.x > 0) ? angle : 360f - angle;
    }

    public void AddLeaveRaidUser(long nAccountUID)
    {
        if (Info.jAccountInfo.m_nAccountUID == nAccountUID) return;
        m_listUserLeaveTo.Add(nAccountUID);
        if (!onProcessLeave)
        {
            onProcessLeave = true;
            StartCoroutine(_leaveRaidUser());
        }
    }

    public void RaidTimeOver()
    {
        // 시간체크하지 않음.
#if UNITY_EDITOR
        Debug.Log("Raid Time Over");
#endif
    }

    IEnumerator _leaveRaidUser()
    {
        while (PageLoading.obj != null) yield return null;
        // 씬 로딩이 끝나고 데이터가 다 들어왔다는 전제하에 움직인다.

        // 오버레이 페이지가 로드되어 있어야 한다.(PagePlayDungeon)
        while (PagePlayDungeon.obj == null) yield return null;

        while (!raid_first_scene_complete) yield return null;

        while (true)
        {
            yield return null;
            if (m_listUserLeaveTo.Count == 0) break;
            long nAccountUID = m_listUserLeaveTo[0];
            JBossUserInfo userLeave = null;
            foreach (JBossUserInfo user in Info.raidUsers)
            {
                if (user.m_nAccountUID == nAccountUID)
                {
                    userLeave = user;
                    break;
                }
            }
            if (userLeave == null)
            {
                m_listUserLeaveTo.RemoveAt(0);
                continue;
            }

            foreach (string charUID in userLeave.listNetCharUIDs)
            {
                UnitBattle unit;
                if (!dicCharUID.TryGetValue(charUID, out unit)) continue;
                unit.Die(false);
                dicCharUID.Remove(charUID);
            }
            PagePlayDungeon.obj.RaidLeaveUser(userLeave);
            m_listUserLeaveTo.RemoveAt(0);
            Info.raidUsers.Remove(userLeave); 
        }
        onProcessLeave = false;
    }

    #endregion

}
