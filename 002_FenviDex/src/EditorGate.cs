/*
 * Runs a battle session driven by this gate. The constructor resolves the dungeon type and
 * background scene from config, or from the TeamRaid override. OnEnter only creates the Loader
 * coroutine, and OnTick then advances it one step per frame until the scenes are loaded and a
 * WorldState is built, started and its perception stored in per. OnInit takes a WorldState and
 * fills it with synthetic heroes and enemies at the FieldEvent components of the loaded scene.
 * After loading, OnTick advances world time and ticks the state, input methods forward requests
 * through per, and static helpers draw collision capsules and slashes as debug lines.
 */
using EngineCore.Simulater;
using JDRModel.AITree;
using TalnoTec;
using TalnoTec.IXRANOWorld;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EngineCore;
using Proto;
using ToolExtands;

public class EditorGate : JDRGate, IAIDebuger, IStateLoader
{
    /// <summary>
    /// Replaced by the constructor argument. OnInit reads indices 0 to 2: an entry below 1000
    /// spawns a unit built by TestUnitInfo, and any other value spawns a config monster.
    /// </summary>
    int[] targetHeroID = new int[3];
    /// <summary>
    /// Replaced by the constructor argument. OnInit copies the first three entries and turns the
    /// whole list into null if any of them is zero or below.
    /// </summary>
    int[] monsterGroupIDs = new int[3];
    int heroID;
    int teamMemHeroID1;
    int teamMemHeroID2;
    /// <summary>
    /// Stays -1 only when TeamRaid is set. In that case Loader passes 7000 to InitAfterLoadScene
    /// and marks the perception as Proving.
    /// </summary>
    int DunID;
    int MonsterLevel;
    string levelName;
    /// <summary>
    /// Snapshot of for_raid taken at construction. Loader uses it to pick the raid or normal camera
    /// scene.
    /// </summary>
    bool isRaid;
    EDunType dunType;

    public EditorGate(int dunID, int monsterLevel, int heroID, int[] targetEnemies, int[] monsterGroupIDs, int teamMemHeroID1, int teamMemHeroID2)
    {
        DunID = dunID;
        StarterGame.enableOpDelay = true;
        MonsterLevel = monsterLevel;
        // A -1 reaches the config lookup below only under TeamRaid, and the TeamRaid block then
        // sets dunType and levelName itself.
        if (DunID == -1 && !StarterGame.TeamRaid)//if me fight test
            DunID = 7000;
        // When no row is found, dunType keeps its default value and levelName stays null, unless
        // TeamRaid sets both below.
        FastBuf.Dungeon_config dunCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(DunID);
        if (dunCfg != null)
        {
            dunType = (EDunType)dunCfg.DunType;
            levelName = dunCfg.Background;
        }
        // TeamRaid overrides whatever the config gave, so this block must come after the lookup.
        if (StarterGame.TeamRaid)
        {
            dunType = EDunType.WorldBoss;
            levelName = "FieldForestRaid3";
        }
        this.heroID = heroID;
        this.targetHeroID = targetEnemies;
        this.monsterGroupIDs = monsterGroupIDs;
        this.teamMemHeroID1 = teamMemHeroID1;
        this.teamMemHeroID2 = teamMemHeroID2;
        // Reads for_raid, so it must run after dunType has its final value.
        this.isRaid = for_raid;
    }

    /// <summary>
    /// True for five raid-like dungeon types. It feeds isRaid and, through it, the camera scene
    /// choice.
    /// </summary>
    public bool for_raid { get { return dunType == EDunType.Proving || dunType == EDunType.WorldBoss || dunType == EDunType.Denfense || dunType == EDunType.District || EDunType.Abyss == dunType; } }
    /// <summary>
    /// In OnInit a true value makes every enemy-start event spawn the three targetHeroID units,
    /// whatever the monster group list holds.
    /// </summary>
    public bool for_pvp { get { return dunType == EDunType.Open_PVP || dunType == EDunType.Mid_Pvp || dunType == EDunType.Low_Pvp || dunType == EDunType.Peak_Pvp || EDunType.Arena == dunType || EDunType.Tutor_Pvp == dunType; } }

    public bool use_separate_born_place { get { return EDunType.Arena == dunType; } }

    AsyncOperation oper;
    public override void Login()
    {
    }

    public override void DoLoad()
    {
    }

    GState state;
    IEnumerator loadWork;
    WorldPerception per;
    /// <summary>
    /// No loading step runs here, only in the first OnTick that calls MoveNext. The world clock is
    /// zeroed and started before any scene loads, and the EngineCore debug-draw hooks are pointed
    /// at the static drawers of this class.
    /// </summary>
    public override void OnEnter()
    {
        loadWork = Loader();
        WorldView.S.SetNow(0f, 0f);
        WorldView.S.SetScaledTime(0f);
        WorldView.S.OnStart();
        EngineCore.Capsule.OnDebugDraw = DrawDebugCapsule;
        EngineCore.Slash.OnDebugDraw = DrawDebugSlash;
    }

    public override JDRUnitView GetMainUnitView()
    {
        return WorldView.Singleton.mainUnitView;
    }

    /// <summary>
    /// Advances the loader once per frame, so each yield return null in Loader costs exactly one
    /// frame.
    /// </summary>
    public override void OnTick()
    {
        if (loadWork != null)
        {
            // Once Loader finishes, the field is cleared and later ticks skip it.
            if (!loadWork.MoveNext())
                loadWork = null;
        }

        if (WorldView.Singleton.mainUnitView != null)
        {
            WorldView.Singleton.mainUnitView.ShowTargetPos();
            // When a boss is the main enemy and it leaves the view, the target indicator points at
            // the boss instead.
            if (WorldView.S.mainEnemyUnitView != null && WorldView.S.mainEnemyUnitView.IsBoss)
            {
                var boss_pos = Camera.main.WorldToViewportPoint(WorldView.S.mainEnemyUnitView.transform.position);
                // Only x and y of the viewport point are tested, against a range of -0.01 to 1.01.
                // For example, x = 1.005 still counts as on screen, while x = 1.02 does not.
                if (new Rect(-0.01f, -0.01f, 1.02f, 1.02f).Contains(boss_pos) == false)//can't add any space, it will cause flick
                {
                    WorldView.Singleton.mainUnitView.ShowTargetPos(WorldView.S.mainEnemyUnitView.transform.position);
                }
            }
        }

        // state is null until Loader builds it, so world time and simulation only advance after
        // loading, while WorldView.S.Tick runs every frame.
        if (state != null)
        {
            WorldView.S.TickTime(Time.deltaTime);
            // Uses the now value just advanced, so the state sees this frame's time.
            GState.Tick(state, WorldView.S.now);
        }
        WorldView.S.Tick();
        UpdateVisualCollision();
    }

    /// <summary>
    /// Stops the state only if loading got far enough to create it. The shadow quality cached by
    /// Loader is written back in either case.
    /// </summary>
    public override void OnExit()
    {
        if (state != null)
        {
            state.Stop(WorldView.S.now);
            WorldView.S.OnExit();
        }
        Info.QualityOfShadow = Info.CachedQualityOfShadow;
    }

    Vector3 lastMoveDir = Vector3.zero;
    public override void OnMoveUnitTo(Vector3 moveDir)
    {
        // With no current move direction, a zero vector or a unit that cannot move is ignored.
        // Once the unit has a direction, even a zero vector passes this guard.
        if (!WorldView.Singleton.mainUnitView.moveDir.HasValue)
        {
            if (moveDir == Vector3.zero || !WorldView.Singleton.mainUnitView.IsCanMove())
                return;
        }

        // Stored before the per check, so directions given during loading are still kept.
        lastMoveDir = moveDir;

        if (per == null)
            return;
        var unitView = WorldView.Singleton.mainUnitView;
        if (unitView.IsCanMove() && !unitView.IsAvoidUnableState())
            per.RequestMoveToDir(WorldView.Singleton.mainUnitView.Index, moveDir.ToGVer3());
    }

    /// <summary>
    /// Dereferences per with no check, so it needs Loader to have created the state first.
    /// </summary>
    public override void RequestOperation(JDRUnit.PlayerOperation op, Vector3 dir)
    {
        per.RequestOperation(WorldView.Singleton.mainUnitView.Index, op, dir.ToGVer3());
    }

    private float lastUseSkillTime = -1;
    /// <summary>
    /// The constructor sets enableOpDelay to true, so by default the request is sent after a random
    /// 50 to 100 percent of OpDelayTime. For example, 0.2 gives 0.1 to 0.2 seconds. The closure
    /// reads per and the main unit index when it fires, while startTime keeps the caller's value.
    /// </summary>
    public override void RequestFireSkill(int skillID, JDRUnit.PlayerOperation op, Vector3 dir, float startTime)
    {
        if (StarterGame.enableOpDelay)
        {
            var delay = UnityEngine.Random.Range(0.5f, 1.0f) * StarterGame.OpDelayTime;
            CoroutineMgr.single.PerformAfterSeconds(delay, () =>
            {
                per.RequestFireSkill(WorldView.Singleton.mainUnitView.Index, skillID, (byte)op, dir.ToGVer3(), startTime);
            })
              ;
        }
        else
        {
            per.RequestFireSkill(WorldView.Singleton.mainUnitView.Index, skillID, (byte)op, dir.ToGVer3(), startTime);
        }
    }

    /// <summary>
    /// Commands are dropped silently until per exists.
    /// </summary>
    public override void SetDebugCommand(byte command)
    {
        if (per != null)
            per.SetDebugCommand(command);
    }
    public override void RequestQuit()
    {
    }

    /// <summary>
    /// The main unit view's Index is the key into the state. The as cast yields null if that
    /// element is not a JDRUnit.
    /// </summary>
    TalnoTec.IXRANOWorld.Elements.JDRUnit GetMainUnit()
    {
        return state[WorldView.Singleton.mainUnitView.Index] as TalnoTec.IXRANOWorld.Elements.JDRUnit;
    }

    /// <summary>
    /// Needs a main enemy view and a built state. SetNode relies on it.
    /// </summary>
    public TalnoTec.IXRANOWorld.Elements.JDRUnit GetMainEnemy()
    {
        return state[WorldView.Singleton.mainEnemyUnitView.Index] as TalnoTec.IXRANOWorld.Elements.JDRUnit;
    }

    /// <summary>
    /// Builds a synthetic unit record with fixed grade, upgrade step, experience and five skill
    /// levels of 50. Each BaseStatType gets the keys type and type+1000, and each AbilityType gets
    /// type+50 and type+1050.
    /// </summary>
    JUnitInfo TestUnitInfo(short sTableID)
    {
        //unit info
        JUnitInfo oJunitInfo = new JUnitInfo();
        oJunitInfo.m_sUnitID = sTableID;//hero config id, if change to 101,102, it means test monster form config
        oJunitInfo.m_byUnitGrade = 3;
        oJunitInfo.m_byUpgStep = 5;
        oJunitInfo.m_nUnitExp = 80000;
        // Derived from the table id. For example, 105 gives UID 1050000 and FightValue 5105.
        oJunitInfo.m_nUnitUID = sTableID * 10000;
        oJunitInfo.FightValue = 5000 + sTableID;
        for (int i = 0; i < 5; i++)
        {
            oJunitInfo.m_listSkillLv.Add(50);
        }

        foreach (BaseStatType type in Enum.GetValues(typeof(BaseStatType)))
        {
            oJunitInfo.Attrs.Add((int)type, 100000);
            oJunitInfo.Attrs.Add((int)type + 1000, 1000);
        }
        foreach (AbilityType type in Enum.GetValues(typeof(AbilityType)))
        {
            // HealDec is the only ability left out of the attribute table.
            if (type != AbilityType.HealDec)
            {
                oJunitInfo.Attrs.Add((int)type + 50, 500000);
                oJunitInfo.Attrs.Add((int)type + 1050, 1000);
            }
        }

        // Assigned after the loops, so these two keys override any value the loops wrote.
        oJunitInfo.Attrs[51] = 3000000;
        oJunitInfo.Attrs[56] = 0;

        return oJunitInfo;
    }
    /// <summary>
    /// Returns a single-entry map from skill id to level. TestAccountSkill builds the same shape.
    /// </summary>
    Dictionary<byte, byte> TestGuildSkill(byte skillID, byte lv)
    {
        Dictionary<byte, byte> oInput = new Dictionary<byte, byte>();
        oInput.Add(skillID, lv);
        return oInput;
    }
    Dictionary<byte, byte> TestAccountSkill(byte skillID, byte lv)
    {
        Dictionary<byte, byte> oInput = new Dictionary<byte, byte>();
        oInput.Add(skillID, lv);
        return oInput;
    }

    /// <summary>
    /// Converts scene FieldEvent components into protocol messages, one per input and in the same
    /// order. A null input gives null, and an empty array gives an empty list.
    /// </summary>
    List<Proto.FieldEvent> NetFieldEvents(FieldEvent[] evts)
    {
        if (evts == null)
            return null;

        List<Proto.FieldEvent> listEvents = new List<Proto.FieldEvent>();
        for (int i = 0; i < evts.Length; i++)
        {
            listEvents.Add(new Proto.FieldEvent());
            // Enum values are shifted up by one between scene and protocol. For example, scene
            // enemy value 0 becomes protocol value 1.
            listEvents[i].enemyType = (Proto.EnemyType)(evts[i].enemy + 1);
            listEvents[i].eventType = (Proto.EventType)(evts[i].event_category + 1);
            listEvents[i].force_enemy_id = evts[i].force_enemy_id;
            listEvents[i].index = evts[i].index;
            // The position comes from the component's transform, while pos_cancel is copied from
            // its own field.
            listEvents[i].position = new Proto.PVector3()
            {
                x = evts[i].transform.position.x,
                y = evts[i].transform.position.y,
                z = evts[i].transform.position.z,
            };

            listEvents[i].pos_cancel = new Proto.PVector3()
            {
                x = evts[i].pos_cancel.x,
                y = evts[i].pos_cancel.y,
                z = evts[i].pos_cancel.z,
            };
            listEvents[i].round = evts[i].round;
            listEvents[i].timer = evts[i].timer;
            listEvents[i].zone = evts[i].zone;
        }

        return listEvents;
    }

    /// <summary>
    /// Loads the background scene, then PackCoroutine, the camera scene and JDRPagePlay, polling
    /// each until done, one frame per OnTick. Only after all of them are in does it build, init and
    /// start the WorldState and take its perception, so per stays null until that point.
    /// </summary>
    IEnumerator Loader()
    {
        SceneContainer.single.Get(levelName, "field/");
        // Single mode replaces the current scenes. The later loads are additive so they sit
        // alongside this one.
        AsyncOperation loader1 = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
        while (!loader1.isDone)
        {
            yield return null;
        }

        //================================for test==================================
        SceneContainer.single.Get("PackCoroutine");
        SceneContainer.single.RemoveCache(levelName, "field/");
        AsyncOperation loader3 = SceneManager.LoadSceneAsync("PackCoroutine", LoadSceneMode.Additive);
        while (!loader3.isDone)
        {
            yield return null;
        }
        // Cached before any change so that OnExit can restore it. District dungeons turn shadows
        // off.
        Info.CachedQualityOfShadow = Info.QualityOfShadow;
        bool removeShadow = EDunType.District == dunType;
        if (removeShadow)
            Info.QualityOfShadow = 0;
        var cameraSceneName = isRaid ? "FieldCameraRaid" : "FieldCamera";
        SceneContainer.single.Get(cameraSceneName, "field/");
        AsyncOperation laoder2 = SceneManager.LoadSceneAsync(cameraSceneName, LoadSceneMode.Additive);
        while (!laoder2.isDone)
        {
            yield return null;
        }
        SceneContainer.single.RemoveCache(cameraSceneName, "field/");

        SceneContainer.single.Get("JDRPagePlay");
        AsyncOperation loader0 = SceneManager.LoadSceneAsync("JDRPagePlay", LoadSceneMode.Additive);
        while (!loader0.isDone)
        {
            yield return null;
        }

        SceneContainer.single.RemoveCache(cameraSceneName, "field/");

        // Waits one more frame before the world is built on the loaded scenes.
        yield return null;
        // A DunID of zero or below, including the TeamRaid -1, falls back to 7000 here.
        WorldView.S.InitAfterLoadScene(DunID > 0 ? DunID : 7000);
        // Passes this gate into the state, which gives it access to the IStateLoader and
        // IAIDebuger members of this class.
        state = new WorldState(WorldView.S, this);
        state.Init();
        state.Start(WorldView.S.now);
        per = state.Perception as WorldPerception;
        // Waits one frame after Start before operations are enabled.
        yield return null;

        per.SetPreOperateEnable(true);
        per.AllLoadingFinish();
        if (DunID == -1)//if me fight test
        {
            per.DunType = EDunType.Proving;
        }

        per.SetTimeLimit(-1);

        if (null != PageLoading.obj)
        {
            PageLoading.obj.CompleteLoading();
        }
        // With op delay on, units are marked ready and the loop below waits until CGFinished
        // becomes true. Otherwise CGFinished is set here and the loop exits at once.
        if (StarterGame.enableOpDelay)
        {
            WorldView.S.AllUnitsReady = true;
        }
        else
        {
            WorldView.S.CGFinished = true;
        }

        while (!WorldView.S.CGFinished)
        {
            yield return null;
        }

        // Raised only after that wait, as the last step of loading.
        WorldView.S.TickStart = true;
    }

    /// <summary>
    /// Fills the world from the FieldEvent components of the loaded scene. Hero-start events
    /// receive the player side and enemy-start events receive opponents. Battle config and test
    /// monster level are set on the perception before any unit is added.
    /// </summary>
    public void OnInit(WorldState world)
    {
        WorldPerception worldPer = ((GState)world).Perception as TalnoTec.IXRANOWorld.States.WorldPerception;
        //Robot
        int createRobots = 3;

        //ai tree config
        TextAsset defaultTree = Bundle.single.LoadObject("DefaultTree", "AITrees_package", string.Empty, false, false) as TextAsset;
        // Parsed once and given to each main hero created below. Teammates do not receive it.
        TreeNode treeRoot = JDRModel.XmlParser.DeSerialize<TreeNode>(defaultTree.text);

        // Main heroes use this account id, teammates use 1002 and 1003, and enemies use 50.
        long accountUid = 1001;

        WorldView.Singleton.AccountUID = accountUid;

        FieldEvent[] startEvents = UnityEngine.Object.FindObjectsOfType<FieldEvent>();

        // Shadows the field of the same name. Any id of zero or below makes the whole list null,
        // so {5, 0, 7} gives null, not {5}.
        List<int> monsterGroupIDs = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            if (this.monsterGroupIDs[i] <= 0)
            {
                monsterGroupIDs = null;
                break;
            }
            monsterGroupIDs.Add(this.monsterGroupIDs[i]);
        }
        worldPer.SetBattleCfgID(DunID, monsterGroupIDs, NetFieldEvents(startEvents));
        worldPer.SetTestMonsterLevel((byte)MonsterLevel);
        for (int i = 0; i < startEvents.Length; i++)
        {
            switch (startEvents[i].event_category)
            {
                case FieldEvent.Category.StartHero:
                case FieldEvent.Category.TeamStartHero:
                    TalnoTec.IXRANOWorld.Elements.JDRUnit main = null;

                    // Each hero event spawns createRobots sets at the same spot, with ids stepping
                    // by j. For example, heroID 100 gives 100, 101 and 102. Teammates are added
                    // only when their id is positive, and are AI- or player-controlled according
                    // to the enableTeam flags.
                    for (int j = 0; j < createRobots; j++)
                    {
                        int evtHeroID = this.heroID + j;
                        // The short cast keeps the low 16 bits, so ids above 32767 wrap around.
                        main = worldPer.AddUnit(accountUid, (byte)50, string.Empty, string.Empty, TestUnitInfo((short)evtHeroID), new CoreMath.GVector3(startEvents[i].transform.position.x, startEvents[i].transform.position.y, startEvents[i].transform.position.z), CoreMath.GVector3.right, JDRUnit.CampType.Team_A, JDRUnit.ControlBy.Player, TestGuildSkill(1, 30), TestAccountSkill(1, 30), 1.0f, 1f, 1f, 1f, 1f, 1f);
                        worldPer.ChangeAiTree(main, treeRoot);
                        if (teamMemHeroID1 > 0)
                        {
                            evtHeroID = this.teamMemHeroID1 + j;
                            main = worldPer.AddUnit(accountUid + 1, (byte)52, string.Empty, string.Empty, TestUnitInfo((short)evtHeroID), new CoreMath.GVector3(startEvents[i].transform.position.x, startEvents[i].transform.position.y, startEvents[i].transform.position.z), CoreMath.GVector3.right, JDRUnit.CampType.Team_A, StarterGame.enableTeam1AI ? JDRUnit.ControlBy.AI : JDRUnit.ControlBy.Player, TestGuildSkill(1, 30), TestAccountSkill(1, 30), 1.0f, 1f, 1f, 1f, 1f, 1f);
                        }

                        if (teamMemHeroID2 > 0)
                        {
                            evtHeroID = this.teamMemHeroID2 + j;
                            main = worldPer.AddUnit(accountUid + 2, (byte)52, string.Empty, string.Empty, TestUnitInfo((short)evtHeroID), new CoreMath.GVector3(startEvents[i].transform.position.x, startEvents[i].transform.position.y, startEvents[i].transform.position.z), CoreMath.GVector3.right, JDRUnit.CampType.Team_A, StarterGame.enableTeam2AI ? JDRUnit.ControlBy.AI : JDRUnit.ControlBy.Player, TestGuildSkill(1, 30), TestAccountSkill(1, 30), 1.0f, 1f, 1f, 1f, 1f, 1f);
                        }
                    }
                    break;
                case FieldEvent.Category.StartEnemy:
                case FieldEvent.Category.TeamStartEnemy:
                case FieldEvent.Category.EnemyWait:
                    // Enemies spawn in pvp dungeons, or when the monster group list became null
                    // and the first target id is above 1000. Otherwise these events add nothing
                    // here.
                    if (for_pvp || (monsterGroupIDs == null && targetHeroID[0] > 1000))
                    {
                        int monsterLevel = 1;
                        var cur_dun_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(this.DunID);
                        if (cur_dun_cfg != null)
                            monsterLevel = cur_dun_cfg.Level;
                        if (dunType == EDunType.Open_PVP)
                        {
                            monsterLevel = 52;
                        }

                        for (int j = 0; j < createRobots; j++)
                        {
                            TalnoTec.IXRANOWorld.Elements.JDRUnit unit = null;
                            // Ids below 1000 become TestUnitInfo units on Team_B at the level
                            // given to the constructor. Other ids use the config-monster overload
                            // on the Monster camp.
                            if (targetHeroID[j] < 1000)
                            {
                                unit = worldPer.AddUnit(50, (byte)MonsterLevel, string.Empty, string.Empty,/*if change 'target_enemy' to 101 or 102,it means unit is monster*/TestUnitInfo((short)targetHeroID[j]), new CoreMath.GVector3(startEvents[i].transform.position.x, startEvents[i].transform.position.y, startEvents[i].transform.position.z), CoreMath.GVector3.left, JDRUnit.CampType.Team_B, JDRUnit.ControlBy.AI, TestGuildSkill(2, 30), TestAccountSkill(1, 40), 1.0f, 1f, 1f, 1f, 1f, 1f);
                            }
                            else
                            {
                                unit = worldPer.AddUnit(50, (short)targetHeroID[j], new CoreMath.GVector3(startEvents[i].transform.position.x, startEvents[i].transform.position.y, startEvents[i].transform.position.z), CoreMath.GVector3.left, JDRUnit.CampType.Monster, JDRUnit.ControlBy.AI, false, -1, 1f);
                            }

                            // A failed add skips AI setup for that slot.
                            if (unit == null)
                                continue;

                            // With enablAI, the unit gets the tree named in its Unit_config, with
                            // debugging on. If no config row exists, it keeps whatever tree
                            // AddUnit gave it. Without enablAI, the tree is set to null.
                            if (StarterGame.enablAI)
                            {
                                var unit_cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(targetHeroID[j]);
                                if (unit_cfg != null)
                                {
                                    TextAsset asset = Bundle.single.LoadObject(unit_cfg.AiTree, "AITrees_package", string.Empty, false, false) as TextAsset;
                                    TreeNode root = JDRModel.XmlParser.DeSerialize<TreeNode>(asset.text);
                                    worldPer.ChangeAiTree(unit, root);
                                    unit.AIRoot.IsDebug = true;
                                }
                            }
                            else
                            {
                                worldPer.ChangeAiTree(unit, null);
                            }
                        }
                    }
                    break;
            }
        }
        worldPer.SetTimeLimit(-1);
    }

    /// <summary>
    /// Swaps the main enemy's tree for the given root and returns the new AIRoot. It needs per and
    /// the main enemy view, so it only works after loading.
    /// </summary>
    public TalnoTec.IXRANOWorld.AIBehaviorTree.AITreeRoot SetNode(TreeNode root)
    {
        per.ChangeAiTree(GetMainEnemy(), root);
        return GetMainEnemy().AIRoot;
    }

    /// <summary>
    /// Draws a capsule as a camera-facing outline: two side lines between the end points at radius
    /// r, full circles around the axis at both ends, and an outer arc at each cap.
    /// </summary>
    public static void DrawDebugCapsule(EngineCore.Capsule cap, string id)
    {
        var instance = Lines.single;
        if (instance == null)
            return;
        var cam = Camera.current == null ? Camera.main : Camera.current.name == "SceneCamera" ? Camera.current : Camera.main;
        if (cam == null)
            return;
        var ucolor = Color.yellow;
        // Axes shorter than 0.002 skip the side lines and end circles, leaving only the two cap
        // arcs.
        bool less002Standard = cap.u.magnitude < 0.002f;
        var unitAxis = cap.u.ToVer3().normalized;
        var v3Cam = cam.transform;
        var relative1 = v3Cam.localPosition - cap.s.ToVer3();
        var relative2 = v3Cam.localPosition - cap.e.ToVer3();

        // The cross product gives a point perpendicular to both the axis and the direction to the
        // camera, at radius r. Repeating it from that point moves it toward the edge seen from the
        // camera.
        var cuttingPt1 = Vector3.Cross(cap.u.ToVer3(), relative1).normalized * cap.r;
        cuttingPt1 = Vector3.Cross(cap.u.ToVer3(), v3Cam.localPosition - (cap.s.ToVer3() + cuttingPt1)).normalized * cap.r;
        // Using the negated axis gives the edge on the opposite side.
        var cuttingPt2 = Vector3.Cross(-cap.u.ToVer3(), relative1).normalized * cap.r;
        cuttingPt2 = Vector3.Cross(-cap.u.ToVer3(), v3Cam.localPosition - (cap.s.ToVer3() + cuttingPt2)).normalized * cap.r;
        // Perpendicular to the view and to the edge-to-edge line, and flipped to point against u
        // so the start cap bulges away from the end. outerPt02 below is flipped to point along u.
        var outerPt0 = Vector3.Cross(relative1, cuttingPt2 - cuttingPt1).normalized * cap.r;
        if (Vector3.Dot(outerPt0, cap.u.ToVer3()) > 0)
            outerPt0 = -outerPt0;

        var cuttingPt12 = Vector3.Cross(cap.u.ToVer3(), relative2).normalized * cap.r;
        cuttingPt12 = Vector3.Cross(cap.u.ToVer3(), v3Cam.localPosition - (cap.e.ToVer3() + cuttingPt12)).normalized * cap.r;
        var cuttingPt22 = Vector3.Cross(-cap.u.ToVer3(), relative2).normalized * cap.r;
        cuttingPt22 = Vector3.Cross(-cap.u.ToVer3(), v3Cam.localPosition - (cap.e.ToVer3() + cuttingPt22)).normalized * cap.r;
        var outerPt02 = Vector3.Cross(relative2, cuttingPt22 - cuttingPt12).normalized * cap.r;
        if (Vector3.Dot(outerPt02, cap.u.ToVer3()) < 0)
            outerPt02 = -outerPt02;

        if (!less002Standard)
        {
            instance.Lock(id + "CylinderL", ucolor);
            instance.Add(cuttingPt1 + cap.s.ToVer3());
            instance.Add(cuttingPt12 + cap.e.ToVer3());
            instance.Lock(id + "CylinderR", ucolor);
            instance.Add(cuttingPt2 + cap.s.ToVer3());
            instance.Add(cuttingPt22 + cap.e.ToVer3());

            instance.Lock(id + "CylinderID", ucolor);
            // 361 one-degree steps, 0 through 360, close the circle.
            for (int p = 0; p < 361; p++)
                instance.Add(cap.s.ToVer3() + Quaternion.AngleAxis(p, unitAxis) * cuttingPt1);
            instance.Lock(id + "CylinderIU", ucolor);
            for (int p = 0; p < 361; p++)
                instance.Add(cap.e.ToVer3() + Quaternion.AngleAxis(p, unitAxis) * cuttingPt12);
        }

        instance.Lock(id + "CylinderOD", ucolor);
        //generate outer disk
        float fromOuterDeg;
        float toOuterDeg;
        Vector3 outerAxisFrom;
        Vector3 outerAxisTo;
        // The angles from edge to tip and from tip to the other edge are truncated to whole
        // degrees, and one point is drawn per degree.
        Quaternion.FromToRotation(cuttingPt1, outerPt0).ToAngleAxis(out fromOuterDeg, out outerAxisFrom);
        Quaternion.FromToRotation(outerPt0, cuttingPt2).ToAngleAxis(out toOuterDeg, out outerAxisTo);
        var fromOuterInt = (int)fromOuterDeg;
        var toOuterInt = (int)toOuterDeg;
        var fromOuterMag = cuttingPt1.magnitude;
        var midOuterMag = outerPt0.magnitude;
        var toOuterMag = cuttingPt2.magnitude;
        var oFromAxis = cuttingPt1.normalized;
        for (int p = 0; p < fromOuterInt; p++)
        {
            // The radius blends linearly from the edge's length to the tip's. Halfway through a
            // 90-degree arc, it is the average of the two.
            float rIndex = p / (float)fromOuterInt;
            instance.Add(cap.s.ToVer3() + Quaternion.AngleAxis(p, outerAxisFrom) * oFromAxis * (fromOuterMag * (1 - rIndex) + midOuterMag * rIndex));
        }
        oFromAxis = outerPt0.normalized;
        // The second arc runs one step further so that it ends on the opposite edge.
        for (int p = 0; p < (toOuterInt + 1); p++)
        {
            float rIndex = p / (float)toOuterInt;
            instance.Add(cap.s.ToVer3() + Quaternion.AngleAxis(p, outerAxisTo) * oFromAxis * (midOuterMag * (1 - rIndex) + toOuterMag * rIndex));
        }
        // Starts a new line for the end cap, built the same way around cap.e.
        instance.Lock(id + "CylinderOU", ucolor);

        Quaternion.FromToRotation(cuttingPt12, outerPt02).ToAngleAxis(out fromOuterDeg, out outerAxisFrom);
        Quaternion.FromToRotation(outerPt02, cuttingPt22).ToAngleAxis(out toOuterDeg, out outerAxisTo);
        fromOuterInt = (int)fromOuterDeg;
        toOuterInt = (int)toOuterDeg;
        fromOuterMag = cuttingPt12.magnitude;
        midOuterMag = outerPt02.magnitude;
        toOuterMag = cuttingPt22.magnitude;
        oFromAxis = cuttingPt12.normalized;
        for (int p = 0; p < fromOuterInt; p++)
        {
            float rIndex = p / (float)fromOuterInt;
            instance.Add(cap.e.ToVer3() + Quaternion.AngleAxis(p, outerAxisFrom) * oFromAxis * (fromOuterMag * (1 - rIndex) + midOuterMag * rIndex));
        }
        oFromAxis = outerPt02.normalized;
        for (int p = 0; p < (toOuterInt + 1); p++)
        {
            float rIndex = p / (float)toOuterInt;
            instance.Add(cap.e.ToVer3() + Quaternion.AngleAxis(p, outerAxisTo) * oFromAxis * (midOuterMag * (1 - rIndex) + toOuterMag * rIndex));
        }

        instance.Unlock();
    }

    /// <summary>
    /// Draws a fan: a polyline from the right edge through p to the left edge, then one point per
    /// degree from -a to +a around u applied to dirF. For example, a = 30.7 truncates to 30 and
    /// gives 61 points.
    /// </summary>
    public static void DrawDebugSlash(EngineCore.Slash slash, string id)
    {
        var instance = Lines.single;
        if (instance == null)
            return;
        var color = Color.yellow;

        var basicWidth = 0.015f;
        instance.Lock(id, color, basicWidth);
        instance.Add(slash.p.ToVer3() + slash.dirR.ToVer3());
        instance.Add(slash.p.ToVer3());
        instance.Add(slash.p.ToVer3() + slash.dirL.ToVer3());
        var intA = (int)slash.a;
        for (int p = -intA; p < intA + 1; p++)
        {
            instance.Add(slash.p.ToVer3() + Quaternion.AngleAxis(p, slash.u.ToVer3()) * slash.dirF.ToVer3());
        }
    }

    /// <summary>
    /// Runs only when the Lines overlay exists and is active and a current camera exists. It then
    /// draws every bound of each unit view's element at the view's position, with ids prefixed by
    /// the zero-padded index, so index 7 gives Unit07_.
    /// </summary>
    public void UpdateVisualCollision()
    {
        if (!Lines.single) return;
        if (!Lines.single.gameObject.activeSelf) return;
        if (Camera.current == null) return;

        foreach (var entry in WorldView.Singleton.ElementViews)
        {
            var target = entry.Value as IJDRUnitView;
            if (target == null)
                return;
            var unit = per.State[target.Index] as JDRUnit;

            var prefixID = "Unit" + unit.Index.ToString("00") + "_";

            foreach (var bnd in unit.listBound)
            {
                DrawDebugCapsule(bnd.GetCapsule(target.GetPosistion()), prefixID);
            }
        }
    }
}
