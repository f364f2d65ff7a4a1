/*
 * Runs a battle simulated on the client: it loads the play page, the dungeon's field scene and a
 * camera scene additively, then builds a WorldState bound to the WorldView singleton and drives it
 * every frame. The Loader iterator is not run by Unity's coroutine scheduler; DoLoad only creates
 * it, and OnTick steps it once per frame until it finishes. OnInit receives the new state,
 * registers the scene's field events and spawns units from the per-side data given to the
 * constructor. Player input goes to the WorldPerception once Loader has stored it. Battle results
 * flow to the public callbacks and, for fight-tower battles, to a network request, while static
 * helpers draw collision shapes with Lines.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using EngineCore.Simulater;
using EngineCore;
using CoreMath;
using System.Collections;
using System.Xml.Serialization;
using Proto;
using JClass;
using TalnoTec.IXRANOWorld;
using TalnoTec.IXRANOWorld.States;
using TalnoTec.IXRANOWorld.Elements;
using JEvent = TalnoTec.IXRANOWorld.Elements.JDRUnit.PlayerOperation;
using Debug = JDRModel.JDRDebug;
using BindingWorld = XSingleton<WorldView>;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.CommonData;
using ToolExtands;
using XNet.Libs.Utility;
using FastBuf;
using JUnit = TalnoTec.IXRANOWorld.Elements.JDRUnit;

/// <summary>
/// Gate for one local battle in the dungeon given by DunID; it also serves as the state loader and
/// AI debugger for the world it creates.
/// </summary>
public class LocalGate : JDRGate, IAIDebuger, IStateLoader
{
    /// <summary>
    /// Invoked by CompleteWithResults after any fight-tower request has been sent, with the same
    /// result list.
    /// </summary>
    public Action<List<BattleResult>> CompleteAllCallBack;
    public Action<byte> CompleteNodeCallBack;

    int DunID;
    string levelName;
    /// <summary>
    /// Unit data keyed by side: OnInit reads key 1 as the player's side and key 2 as the enemy
    /// side.
    /// </summary>
    Dictionary<byte, List<LocalFightUserData>> dictUnitInfos;
    EDunType dunType;
    AsyncOperation oper;
    WorldState state;
    /// <summary>
    /// Loader iterator stepped by OnTick; null before DoLoad and after the iterator has finished.
    /// </summary>
    IEnumerator loadWork;
    /// <summary>
    /// Perception of the running state; null until Loader has created the state.
    /// </summary>
    WorldPerception per;

	/// <summary>
	/// When the dungeon config entry is missing, dunType keeps its default value and levelName
	/// stays null. FightTowerID stays -1, so no fight-tower request is sent at the end.
	/// </summary>
	public LocalGate(int dunID, Dictionary<byte,List<LocalFightUserData>> _dictUnitInfos)
	{
		DunID = dunID;
		Dungeon_config dungeonConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(this.DunID);
		if (dungeonConfig != null)
		{
            dunType = (EDunType)dungeonConfig.DunType;
            levelName = dungeonConfig.Background;
		}
		dictUnitInfos = _dictUnitInfos;
	}
    
    /// <summary>
    /// Same as the other constructor, but also stores a fight-tower ID, which enables the
    /// end-of-battle request for camp 1.
    /// </summary>
    public LocalGate(int dunID, int fightTowerID, Dictionary<byte, List<LocalFightUserData>> _dictUnitInfos)
    {
        DunID = dunID;
        FightTowerID = fightTowerID;
        Dungeon_config dungeonConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(this.DunID);
        if (dungeonConfig != null)
        {
            dunType = (EDunType)dungeonConfig.DunType;
            levelName = dungeonConfig.Background;
        }
        dictUnitInfos = _dictUnitInfos;
    }

    #region attributes
    /// <summary>
    /// Chooses the "FieldCameraRaid" camera scene in Loader instead of "FieldCamera".
    /// </summary>
    public bool for_raid { get { return dunType == EDunType.World || dunType == EDunType.MaterialWorld || dunType == EDunType.ExpWorld || dunType == EDunType.RaidChallengeWorld || EDunType.ExpMaterialWorld == dunType; } }
    public bool for_pvp { get { return dunType == EDunType.DragonNestPVP || dunType == EDunType.DragonNestPVP_Final || dunType == EDunType.UndergroundPVP || dunType == EDunType.FreeFight || dunType == EDunType.Tournament || EDunType.RaidChallengeDrangonNest == dunType; } }
    /// <summary>
    /// True only for Tournament; OnInit then places one unit per participant at each spawn point
    /// instead of every unit.
    /// </summary>
    public bool use_separate_born_place { get { return EDunType.Tournament == dunType; } }

    #endregion
    #region key operations
    public override void Login()
    {
    }

    /// <summary>
    /// Only creates the iterator; none of its body runs until OnTick calls MoveNext.
    /// </summary>
    public override void DoLoad()
    {
        loadWork = Loader();
    }

    /// <summary>
    /// Resets the world clock and scaled time to zero before the world starts.
    /// </summary>
    public override void OnEnter()
    {
        BindingWorld.S.SetNow(0.0f, 0.0f);
        BindingWorld.S.SetScaledTime(0.0f);
        BindingWorld.S.OnStart();
    }

    public override JDRUnitView GetMainUnitView()
    {
        return BindingWorld.Singleton.mainUnitView;
    }

    /// <summary>
    /// Order each frame: advance loading, update the boss pointer, advance the clock and the state,
    /// tick the world view, then draw debug collision.
    /// </summary>
    public override void OnTick()
    {
        // MoveNext runs the loader to its next yield; false means it has finished, so the
        // reference is dropped and not stepped again.
        if (loadWork != null && !loadWork.MoveNext())
        {
            loadWork = null;
        }

        if (BindingWorld.Singleton.mainUnitView != null)
        {
            // The target pointer is cleared every frame and set again below only while the boss is
            // off screen.
            BindingWorld.Singleton.mainUnitView.ShowTargetPos(null);
            if (BindingWorld.S.mainEnemyUnitView != null && BindingWorld.S.mainEnemyUnitView.IsBoss)
            {
                var viewpoint = UnityEngine.Camera.main.WorldToViewportPoint(BindingWorld.S.mainEnemyUnitView.transform.position);

                // The rect covers viewport -0.01 to 1.01, so a boss at x = 1.005 still counts as
                // visible and gets no pointer, while one at x = 1.02 is outside and does.
                if (!new Rect(-0.01f, -0.01f, 1.02f, 1.02f).Contains(viewpoint))
                {
                    BindingWorld.Singleton.mainUnitView.ShowTargetPos(BindingWorld.S.mainEnemyUnitView.transform.position);
                }
            }
        }

        if (state != null)
        {
            // The clock advances as soon as the state exists, but state logic runs only after
            // Loader sets TickStart once the intro CG has finished.
            BindingWorld.S.TickTime(Time.deltaTime);

            var time = (ITimeSimulater)BindingWorld.S;

            if (BindingWorld.S.TickStart)
            {
                GState.Tick(state, time.Now);
            }
        }

        BindingWorld.S.Tick();


        this.UpdateVisualCollision();
    }

    /// <summary>
    /// Stops the state at the current world time. The shadow quality cached in Loader is restored
    /// even when no state was created.
    /// </summary>
    public override void OnExit()
    {
        if (state != null)
        {
            var time = (ITimeSimulater)BindingWorld.S;
            state.Stop(time.Now);
            BindingWorld.S.OnExit();
        }

        Info.QualityOfShadow = Info.CachedQualityOfShadow;
    }

    Vector3 lastMoveDir = Vector3.zero;
    public override void OnMoveUnitTo(Vector3 moveDir)
    {
        // When the main unit is not already moving, a zero direction or a unit that cannot move is
        // ignored; while it moves, a zero direction passes on to the move request.
        if (!BindingWorld.Singleton.mainUnitView.moveDir.HasValue)
        {
            if (moveDir == Vector3.zero || !BindingWorld.Singleton.mainUnitView.IsCanMove())
            {
                return;
            }
        }

        // Recorded before the perception check, so it is kept even while loading is still running.
        lastMoveDir = moveDir;

        if (per == null)
        {
            return;
        }
        var unitView = BindingWorld.Singleton.mainUnitView;
        // The move request is also skipped while the unit is in a state that cannot be avoided.
        if (unitView.IsCanMove() && !unitView.IsAvoidUnableState())
        {
            per.RequestMoveToDir(BindingWorld.Singleton.mainUnitView.Index, moveDir.ToGVer3());
        }
    }

    /// <summary>
    /// Uses the perception directly, so it needs Loader to have finished.
    /// </summary>
    public override void RequestOperation(JEvent op, Vector3 dir)
    {
        per.RequestOperation(BindingWorld.Singleton.mainUnitView.Index, op, dir.ToGVer3());
    }

    float lastUseSkillTime = -1.0f;
    public override void RequestFireSkill(int skillID, JEvent op, Vector3 dir, float startTime)
    {
        // With the operation delay on, the skill is sent after 0.5 to 1.0 times OpDelayTime; for
        // OpDelayTime = 0.4 that is 0.2 to 0.4 seconds. startTime is passed on unchanged, not
        // shifted by the delay.
        if (StarterGame.enableOpDelay)
        {
            var delayTime = UnityEngine.Random.Range(0.5f, 1.0f) * StarterGame.OpDelayTime;

            CoroutineMgr.single.PerformAfterSeconds(delayTime, () =>
            {
        per.RequestFireSkill(BindingWorld.Singleton.mainUnitView.Index, skillID, (byte)op, dir.ToGVer3(), startTime);
            });
        }
        else
        {
        per.RequestFireSkill(BindingWorld.Singleton.mainUnitView.Index, skillID, (byte)op, dir.ToGVer3(), startTime);
        }
    }

    public override void SetDebugCommand(byte command)
    {
        if (per != null)
        {
            per.SetDebugCommand(command);
        }
    }

    /// <summary>
    /// Sends the back-scene command first, then clears the application's current gate.
    /// </summary>
    public override void RequestQuit()
    {
        PageMgr.obj.ExcuteCommand("back_scene");
        XSingleton<JDRAppliaction>.Singleton.ChangeGate(null);
    }

    #endregion
    #region world world response

    /// <summary>
    /// Runs the fight-tower handling only when there is at least one result, but invokes
    /// CompleteAllCallBack in every case, including an empty list.
    /// </summary>
    void CompleteWithResults(List<BattleResult> results)
    {
        
            if (results.Count > 0)
            {
                if (Debug.IsDebug())
                {
                    // Logs only the first entry's camp and result.
                    Debug.Debug(" CompleteWithResults : Camp " + results[0].camp + " Result : " + results[0].result);
                }

                FightTourBattleEndCallBack(results);
            }
        
               
      if (CompleteAllCallBack != null)
      {
                CompleteAllCallBack(results);
      }
        
    }

    /// <summary>
    /// Forwards a finished node index from the state to CompleteNodeCallBack, logging it in debug
    /// builds.
    /// </summary>
    void ComleteNode(byte nodeIndex)
    {
        if (Debug.IsDebug())
        {
            Debug.Debug(" ComleteNode : " + nodeIndex);
        }
        if(CompleteNodeCallBack != null)
        {
            CompleteNodeCallBack(nodeIndex);
        }

    }
    /// <summary>
    /// -1 means this battle is not a fight-tower battle; only the second constructor sets another
    /// value.
    /// </summary>
    int FightTowerID = -1;

    #endregion
    #region helpers

    /// <summary>
    /// Looks the main unit up in the state by its view's index; the cast gives null when that
    /// element is not a JDRUnit.
    /// </summary>
    JDRUnit GetMainUnit() 
    {
        return state[BindingWorld.Singleton.mainUnitView.Index] as JDRUnit;
    }
    public JDRUnit GetMainEnemy()
    {
        return state[BindingWorld.Singleton.mainEnemyUnitView.Index] as JDRUnit;
    }

    /// <summary>
    /// Converts the scene's FieldEvent components to protocol events, one per component in the same
    /// order; null input gives null.
    /// </summary>
    List<Proto.FieldEvent> NetFieldEvents(FieldEvent[] evts)
    {
        if (evts == null)
        {
            return null;
        }

        List<Proto.FieldEvent> evs = new List<Proto.FieldEvent>();

        for (int i = 0; i < evts.Length; i++)
        {
            evs.Add(new Proto.FieldEvent());

            // Both enums are offset by one: a scene value of 0 becomes protocol value 1.
            evs[i].enemyType = (EnemyType)((int)evts[i].enemy + 1);
            evs[i].eventType = (Proto.EventType)((int)evts[i].event_category + 1);
            evs[i].force_enemy_id = evts[i].force_enemy_id;
            evs[i].index = evts[i].index;

            // The position comes from the component's transform in world space, while pos_cancel
            // is copied field by field as stored.
            evs[i].position = new PVector3()
            {
                x = evts[i].transform.position.x,
                y = evts[i].transform.position.y,
                z = evts[i].transform.position.z,
            };

            evs[i].pos_cancel = new PVector3()
            {
                x = evts[i].pos_cancel.x,
                y = evts[i].pos_cancel.y,
                z = evts[i].pos_cancel.z,
            };

            evs[i].round = evts[i].round;
            evs[i].timer = evts[i].timer;
            evs[i].zone = evts[i].zone;
        }

        return evs;
    }

    /// <summary>
    /// Copies a unit description into the simulation's unit info type, wrapping grade, step,
    /// experience and IDs in the J value types.
    /// </summary>
    TalnoTec.IXRANOWorld.CommonData.JUnitInfo NetUnitInfo(JClass.JUnitInfo _unitInfo)
    {
        TalnoTec.IXRANOWorld.CommonData.JUnitInfo info = new TalnoTec.IXRANOWorld.CommonData.JUnitInfo();
        info.m_byUnitGrade = (JByte)(byte)_unitInfo.m_byUnitGrade;
        info.m_byUpgStep = (JByte)(byte)_unitInfo.m_byUpgStep;
        info.m_nUnitExp = (JInt)(int)_unitInfo.m_nUnitExp;
        info.m_nUnitUID = _unitInfo.m_nUnitUID;
        info.m_sUnitID = (JShort)(short)_unitInfo.m_sUnitID;
        info.m_listSkillLv = _unitInfo.m_listSkillLv;
        info.m_dictAdditionalSkill = _unitInfo.m_dictAdditionalSkill;
        info.Attrs = _unitInfo.Attrs;
        info.CurHp = _unitInfo.CurHp;
        info.m_sCostumeID = (JShort)(short)_unitInfo.m_sCostumeID;
        info.m_listCostumeID = _unitInfo.m_listCostumeID;
        info.FightValue = _unitInfo.FightValue;
        info.PersonalEquipId = _unitInfo.PersonalEquipId;
        info.PersonalEquipScore = _unitInfo.PersonalEquipScore;
        return info;
    }

    /// <summary>
    /// Narrows each short key to byte; in the default unchecked context key 256 becomes 0, and two
    /// keys that narrow to the same byte make Add throw.
    /// </summary>
    Dictionary<byte, byte> NetAccountSkill(Dictionary<short, byte> _accountSkill)
    {
        Dictionary<byte, byte> _dictAccountSkill = new Dictionary<byte, byte>();
        foreach (var item in _accountSkill)
        {
            _dictAccountSkill.Add((byte)item.Key, item.Value);
        }
        return _dictAccountSkill;
    }
    #endregion


    /// <summary>
    /// Steps: play page, field scene, camera scene, world setup, state creation, then wait for the
    /// CG before ticking starts. Each yield hands control back to OnTick for one frame.
    /// </summary>
    IEnumerator Loader()
    {
		PageMgr.LoadScene("JDRPagePlay", string.Empty);

        CommandMgr.sharedMgr().AddSceneLoadCallBack("JDRPagePlay", "new_battle_scene_load_finish");
        // Waits until the play page reports that its base scene has finished loading.
        while (!BindingWorld.Singleton.BaseSceneLoadFinish)
        {
            yield return null;
        }

        // Get and RemoveCache bracket each additive load with the same scene name and folder.
        SceneContainer.single.Get(this.levelName, "field/");
		var loader1 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(this.levelName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!loader1.isDone)
        {
            yield return null;
        }
		SceneContainer.single.RemoveCache(this.levelName, "field/");

		// The current shadow quality is cached before any change so OnExit can restore it.
		Info.CachedQualityOfShadow = Info.QualityOfShadow;
        bool removeShadow = EDunType.RaidChallengeWorld == this.dunType;
        if (removeShadow)
        {
            // Raid challenge worlds run with shadow quality 0.
            Info.QualityOfShadow = 0;
        }
		string cameraSceneName = for_raid ? "FieldCameraRaid" : "FieldCamera";
		SceneContainer.single.Get(cameraSceneName, "field/");
		var laoder2 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(cameraSceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!laoder2.isDone)
        {
            yield return null;
        }
		SceneContainer.single.RemoveCache(cameraSceneName, "field/");

        // World view setup for this dungeon runs only after both additive scenes are fully loaded.
        BindingWorld.S.InitAfterLoadScene(DunID);

        XSingleton<JDRAppliaction>.Singleton.LoadingSceneFinish(dunType);

        // One frame passes after the loading-finished notice before the state is built.
        yield return null;

        // The state gets this gate as its loader, so OnInit receives it to register events and
        // spawn units.
        state = new WorldState(BindingWorld.S, this);
        state.Init();
        var time = (ITimeSimulater)BindingWorld.S;
        state.Start(time.Now);

        // Result callbacks are wired after Start, so they route through CompleteWithResults and
        // ComleteNode.
        state.CompleteAllCallBack = (List<BattleResult> results) =>
        {
            CompleteWithResults(results);
        };

        state.CompleteNodeCallBack = (byte nodeIndex) =>
        {
            ComleteNode(nodeIndex);
        };

        // From here on, input methods reach the perception instead of being dropped or failing.
        per = state.Perception as WorldPerception;
        per.SetPreOperateEnable(true);

        per.AllLoadingFinish();

        if (null != PageLoading.obj)
        {
            PageLoading.obj.CompleteLoading();
        }

        // The start time is set one second after the current real time.
        BindingWorld.S.TimeToStart = BindingWorld.S.now.Realtime + 1.0f;
        BindingWorld.S.AllUnitsReady = true;

        // Waits for the intro CG; setting TickStart afterwards lets OnTick begin ticking the
        // state.
        while (!BindingWorld.S.CGFinished)
        {
            yield return null;
        }

        BindingWorld.S.TickStart = true;
    }

    /// <summary>
    /// Sets the battle config from the scene's field events, then spawns units for every hero and
    /// enemy spawn point found in the loaded scenes.
    /// </summary>
    public void OnInit(WorldState world)
    {
        var per = world.Perception as WorldPerception;

        // The default AI tree is loaded from the AITrees package and parsed from XML.
        var assetRet = (TextAsset)Bundle.single.LoadObject("DefaultTree", "AITrees_package", string.Empty, false, false);
        
        var node = JDRModel.XmlParser.DeSerialize<JDRModel.AITree.TreeNode>(assetRet.text);

        BindingWorld.Singleton.AccountUID = Info.jAccountInfo.m_nAccountUID;

        // Finds every FieldEvent in the loaded scenes; the same array feeds both the config and
        // the spawn loop.
        var fieldEvents = GameObject.FindObjectsOfType<FieldEvent>();
        var testDungeonID = DunID;
        per.SetBattleCfgID(testDungeonID, null, NetFieldEvents(fieldEvents));

        // Without unit data, or without a side-1 entry, the battle config is set but no units are
        // spawned.
        if (dictUnitInfos == null)
        {
            return;
        }

        List<LocalFightUserData> _listSelf = null;
        if (!dictUnitInfos.TryGetValue(1, out _listSelf))
        {
            return;
        }

        List<LocalFightUserData> _listEnemy = null;
        // The enemy list may be absent; enemy spawn points are then skipped.
        dictUnitInfos.TryGetValue(2, out _listEnemy);

        // create units
        int _indexSelf = 0;
        int _indexEnemy = 0;
        for (int i = 0; i < fieldEvents.Length; i++)
        {
            switch (fieldEvents[i].event_category)
            {
                case FieldEvent.Category.StartHero:
                case FieldEvent.Category.TeamStartHero:
                    // Each matching spawn point places units of every participant in the self
                    // list.
                    for (int i2 = _listSelf.Count, j2 = 0; j2 < i2; ++j2)
                    {
                        LocalFightUserData _item = _listSelf[j2];
                        int _length2 = _item.unitsInfo.Count;
                        if (use_separate_born_place)
                        {
                            if (_indexSelf < _length2)
                            {
                                // Only the unit placed while the counter is 0 gets control value
                                // 0; later ones use the participant's own ControlBy.
                                JUnit jUnit = per.AddUnit(_item.AccountID, _item.AccountLv, _item.NickName, _item.BloodLeagueName, NetUnitInfo(_item.unitsInfo[_indexSelf]), new GVector3(fieldEvents[i].transform.position.x, fieldEvents[i].transform.position.y, fieldEvents[i].transform.position.z), GVector3.right, (JDRUnit.CampType)_item.CampType, (JDRUnit.ControlBy)(_indexSelf == 0 ? 0 : _item.ControlBy), _item.guildSkillInfo, _item.guildSkillInfo);
                            }
                            // Advances even when the participant has no unit at this index, so the
                            // next participant uses the next index.
                            _indexSelf++;
                        }
                        else
                        {
                            // Without separate spawn places, every unit of the participant appears
                            // at this point, and each further matching point places them all
                            // again.
                            for (int j = 0; j < _length2; j++)
                            {
                                JUnit jUnit = per.AddUnit(_item.AccountID, _item.AccountLv, _item.NickName, _item.BloodLeagueName, NetUnitInfo(_item.unitsInfo[j]), new GVector3(fieldEvents[i].transform.position.x, fieldEvents[i].transform.position.y, fieldEvents[i].transform.position.z), GVector3.right, (JDRUnit.CampType)_item.CampType, (JDRUnit.ControlBy)_item.ControlBy, _item.guildSkillInfo, _item.guildSkillInfo);
                            }
                        }
                    }
                    break;
                case FieldEvent.Category.TeamStartEnemy:
                case FieldEvent.Category.StartEnemy:
                case FieldEvent.Category.EnemyWait:
                    if (_listEnemy == null)
                    {
                        break;
                    }
                    // Same placement as the hero case, except that ControlBy always comes from the
                    // participant.
                    for (int i3 = _listEnemy.Count, j3 = 0; j3 < i3; ++j3)
                    {
                        LocalFightUserData _item = _listEnemy[j3];
                        int _length3 = _item.unitsInfo.Count;
                        if (use_separate_born_place)
                        {
                            if (_indexEnemy < _length3)
                            {
                                JUnit jUnit = per.AddUnit(_item.AccountID, _item.AccountLv, _item.NickName, _item.BloodLeagueName,
                                                          NetUnitInfo(_item.unitsInfo[_indexEnemy]),
                                                          new GVector3(fieldEvents[i].transform.position.x,
                                                                       fieldEvents[i].transform.position.y,
                                                                       fieldEvents[i].transform.position.z), GVector3.right,
                                                          (JDRUnit.CampType)_item.CampType,
                                                          (JDRUnit.ControlBy)_item.ControlBy, _item.guildSkillInfo,
                                                          _item.guildSkillInfo);
                            }
                            _indexEnemy++;
                        }
                        else
                        {
                            for (int j = 0; j < _length3; j++)
                            {
                                JUnit jUnit = per.AddUnit(_item.AccountID, _item.AccountLv, _item.NickName, _item.BloodLeagueName, NetUnitInfo(_item.unitsInfo[j]), new GVector3(fieldEvents[i].transform.position.x, fieldEvents[i].transform.position.y, fieldEvents[i].transform.position.z), GVector3.right, (JDRUnit.CampType)_item.CampType, (JDRUnit.ControlBy)_item.ControlBy, _item.guildSkillInfo, _item.guildSkillInfo);
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Replaces the main enemy's AI tree with the given root and returns the root the unit now
    /// holds.
    /// </summary>
    public AITreeRoot SetNode(JDRModel.AITree.TreeNode root)
    {
        per.ChangeAiTree(GetMainEnemy(), root);
        return GetMainEnemy().AIRoot;
    }


    /// <summary>
    /// Draws a capsule as a wireframe: side lines and end rings, plus outline arcs at both ends
    /// facing the camera.
    /// </summary>
    public static void DrawDebugCapsule(EngineCore.Capsule cap, string id)
    {
        var lines = Lines.single;
        if (lines == null)
        {
            return;
        }

        // Uses the scene-view camera when it is the one currently rendering, and the main camera
        // otherwise.
        Camera cam = Camera.current == null ? Camera.main :
            (Camera.current.name == "SceneCamera" ? Camera.current : Camera.main);
        if (cam == null)
        {
            return;
        }

        Color col = Color.yellow;
        // An axis shorter than 0.002 is treated as having no length; the side lines and rings are
        // then skipped and only the end outlines are drawn.
        bool front = cap.u.magnitude < 0.002f;
        Vector3 u = cap.u.ToVer3().normalized;
        Transform lastTransform = cam.transform;

        Vector3 s2Cam = lastTransform.localPosition - cap.s.ToVer3();
        Vector3 e2Cam = lastTransform.localPosition - cap.e.ToVer3();
        // Each side offset is a radius-length vector perpendicular to the axis and to the view
        // direction, computed twice so the second pass uses the offset point on the surface.
        Vector3 cSr = Vector3.Cross(-cap.u.ToVer3(), s2Cam).normalized * cap.r;
        cSr = Vector3.Cross(-cap.u.ToVer3(), lastTransform.localPosition - (cap.s.ToVer3() + cSr)).normalized *
              cap.r;
        Vector3 cSl = Vector3.Cross(cap.u.ToVer3(), s2Cam).normalized * cap.r;
        cSl = Vector3.Cross(cap.u.ToVer3(), lastTransform.localPosition - (cap.s.ToVer3() + cSl)).normalized *
              cap.r;
        // The middle offset is perpendicular to the view and the left-right span, flipped to point
        // against the axis at the start end and along it at the end end, so each end arc bulges
        // outward.
        Vector3 cSm = Vector3.Cross(s2Cam, cSr - cSl).normalized * cap.r;
        cSm = cSm * ((Vector3.Dot(cSm, cap.u.ToVer3()) > 0.0f ? -1.0f : 1.0f));
        Vector3 cEr = Vector3.Cross(-cap.u.ToVer3(), e2Cam).normalized * cap.r;
        cEr = Vector3.Cross(-cap.u.ToVer3(), lastTransform.localPosition - (cap.e.ToVer3() + cEr)).normalized *
              cap.r;
        Vector3 cEl = Vector3.Cross(cap.u.ToVer3(), e2Cam).normalized * cap.r;
        cEl = Vector3.Cross(cap.u.ToVer3(), lastTransform.localPosition - (cap.e.ToVer3() + cEl)).normalized *
              cap.r;
        Vector3 cEm = Vector3.Cross(e2Cam, cEr - cEl).normalized * cap.r;
        cEm = cEm * ((Vector3.Dot(cEm, cap.u.ToVer3()) < 0.0f ? -1.0f : 1.0f));

        if (!front)
        {
            lines.Lock(id + "CylinderL", col);
            lines.Add(cSl + cap.s.ToVer3());
            lines.Add(cEl + cap.e.ToVer3());
            lines.Lock(id + "CylinderR", col);
            lines.Add(cSr + cap.s.ToVer3());
            lines.Add(cEr + cap.e.ToVer3());
            lines.Lock(id + "CylinderID", col);
            // 361 points cover 0 to 360 degrees inclusive, so each ring closes on its first point.
            for (int i = 0; i < 361; ++i)
            {
                lines.Add(cap.s.ToVer3() + Quaternion.AngleAxis(i, u) * cSl);
            }
            lines.Lock(id + "CylinderIU", col);
            for (int i = 0; i < 361; ++i)
            {
                lines.Add(cap.e.ToVer3() + Quaternion.AngleAxis(i, u) * cEl);
            }
        }

        lines.Lock(id + "CylinderOD", col);
        float leftAngle, rightAngle;
        Vector3 leftAxis, rightAxis;
        // The outline arc goes from left to middle and then from middle to right, one point per
        // whole degree; a 90 degree left angle gives 90 points.
        Quaternion.FromToRotation(cSl, cSm).ToAngleAxis(out leftAngle, out leftAxis);
        Quaternion.FromToRotation(cSm, cSr).ToAngleAxis(out rightAngle, out rightAxis);
        int leftSteps_1 = (int)leftAngle;
        int rightSteps_1 = (int)rightAngle;
        float dis_l_ul = cSl.magnitude;
        float dis_l_ur = cSm.magnitude;
        float dis_l_dr = cSr.magnitude;
        Vector3 cur_l_dir = cSl.normalized;
        for (int i = 0; i < leftSteps_1; ++i)
        {
            // The radius is blended linearly between the two offset lengths as the angle advances.
            float ratio = i * 1.0f / leftSteps_1;
            lines.Add(cap.s.ToVer3() +
                              Quaternion.AngleAxis(i, leftAxis) * cur_l_dir * (dis_l_ul * (1.0f - ratio) + dis_l_ur * ratio));
        }
        cur_l_dir = cSm.normalized;
        // The second half of each arc adds one more point so it ends exactly on the right offset.
        for (int i = 0; i < rightSteps_1 + 1; ++i)
        {
            float ratio = i * 1.0f / rightSteps_1;
            lines.Add(cap.s.ToVer3() + Quaternion.AngleAxis(i, rightAxis) * cur_l_dir * (dis_l_ur * (1.0f - ratio) + dis_l_dr * ratio));
        }
        lines.Lock(id + "CylinderOU", col);
        Quaternion.FromToRotation(cEl, cEm).ToAngleAxis(out leftAngle, out leftAxis);
        Quaternion.FromToRotation(cEm, cEr).ToAngleAxis(out rightAngle, out rightAxis);
        int leftSteps_2 = (int)leftAngle;
        int rightSteps_2 = (int)rightAngle;
        float dis_r_ul = cEl.magnitude;
        float dis_r_ur = cEm.magnitude;
        float dis_r_dr = cEr.magnitude;
        Vector3 cur_r_dir = cEl.normalized;
        for (int i = 0; i < leftSteps_2; ++i)
        {
            float ratio = i * 1.0f / leftSteps_2;
            lines.Add(cap.e.ToVer3() +
                              Quaternion.AngleAxis(i, leftAxis) * cur_r_dir * (dis_r_ul * (1.0f - ratio) + dis_r_ur * ratio));
        }
        cur_r_dir = cEm.normalized;
        for (int i = 0; i < rightSteps_2 + 1; ++i)
        {
            float ratio = i * 1.0f / rightSteps_2;
            lines.Add(cap.e.ToVer3() +
                              Quaternion.AngleAxis(i, rightAxis) * cur_r_dir * (dis_r_ur * (1.0f - ratio) + dis_r_dr * ratio));
        }
        lines.Unlock();
    }

    /// <summary>
    /// Draws a slash as one polyline: right edge, apex, left edge, then an arc one degree per point
    /// from -a to +a around u; a = 30 gives 61 arc points.
    /// </summary>
    public static void DrawDebugSlash(EngineCore.Slash slash, string id)
    {
        var lines = Lines.single;
        if (lines == null)
        {
            return;
        }

        Color col = Color.yellow;
        float width = 0.015f;

        lines.Lock(id, col, width);

        lines.Add(slash.p.ToVer3() + slash.dirR.ToVer3());
        lines.Add(slash.p.ToVer3());
        lines.Add(slash.p.ToVer3() + slash.dirL.ToVer3());

        int halfAngle = (int)slash.a;
        for (int i = -halfAngle; i < halfAngle + 1; ++i)
        {
            lines.Add(slash.p.ToVer3() + Quaternion.AngleAxis(i, slash.u.ToVer3()) * slash.dirF.ToVer3());
        }
    }

    /// <summary>
    /// Draws each unit's collision bounds when the Lines object exists and is active and a camera
    /// is currently rendering.
    /// </summary>
    public void UpdateVisualCollision()
    {

        if (!Lines.single)
        {
            return;
        }

        if (!Lines.single.gameObject.activeSelf)
        {
            return;
        }

        if (Camera.current == null)
        {
            return;
        }

        foreach (var item in BindingWorld.Singleton.ElementViews)
        {
            var view = item.Value as IJDRUnitView;

            // A view that is not an IJDRUnitView ends the whole pass, not just this item.
            if (view == null)
            {
                return;
            }

            var unit = per.State[view.Index] as JDRUnit;

            int boundIndex = 0;
            // For unit index 3 the name is "Unit03_"; every bound of that unit is drawn under this
            // same name.
            string baseName = "Unit" + unit.Index.ToString("00") + "_";
            foreach (var bound in unit.listBound)
            {
                DrawDebugCapsule(bound.GetCapsule(view.GetPosistion()), baseName);
            }
        }
    }

    /// <summary>
    /// For each result of camp 1, a result of 0 counts as defeat and any other value as victory;
    /// the request is sent only when FightTowerID is set.
    /// </summary>
    void FightTourBattleEndCallBack(List<BattleResult> results)
    {
        foreach (var re in results)
        {
            if (re.camp == 1)
            {
                bool isVictory = (re.result == 0) ? false : true;
                if (FightTowerID != -1)
                {
                    FenviDex.JNetClient.Obj.RequestFigtTourBattleEnd(FightTowerID, isVictory);
                }
            }
        }
    }

}
