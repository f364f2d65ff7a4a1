/*
 * Drives the client-side battle view. It keeps a simulated clock in step with incoming time values
 * and per-frame ticks, and holds the visible elements by index. It sorts units into per-account
 * groups and friendly and enemy lists, and passes their state on to the play page UI, camera,
 * lights and audio. Incoming data reaches it through SetNow, CreateUnitView, InitGroups,
 * ShowNextNode and TagIn. Tick runs each frame only once TickStart has been set and until
 * BattleCompleted. Slowdowns are stacked as timer events and folded into Time.timeScale on each
 * TickTime, and InitAfterLoadScene must run after scene load because later steps use the grid,
 * camera and light it binds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalnoTec.IXRANOWorld.States;

using EngineCore.Simulater;

using Assets.Script.JDRGameView;

using FastBuf;
using ToolExtands;
using TimerEvent = World.TimerEvent;

/// <summary>
/// Implements IWorldView by handing out a JDRWorldPerceptionView, and ITimeSimulater by exposing
/// now and turning SlowDown requests into timer events. Several methods reach this same instance
/// through XSingleton&lt;WorldView&gt;.
/// </summary>
public class WorldView : XSingleton<WorldView>, IWorldView, ITimeSimulater
{

    #region Debug TEST

    /// <summary>
    /// Every visible element keyed by its element index. The indexer, Tick, SearchTarget and the
    /// death checks all read this map, and a missing key reads as null through the indexer.
    /// </summary>
    public Dictionary<int, JDRVisableElement> ElementViews=new Dictionary<int, JDRVisableElement>();

    /// <summary>
    /// Flipped on each Blocking call, so consecutive blocks alternate between two sound names.
    /// </summary>
    static bool blocking_sound_ex=false;

	#endregion

    /// <summary>
    /// Shared as the boss position for raids. UpdateCollision overwrites it every tick with the
    /// first enemy's local position in team_raid and invokingspirit dungeons.
    /// </summary>
    static public Vector3 pos_raid_boss = new Vector3(16f, 0f, 16f);
    /// <summary>
    /// Values index debug_command. The gaps at 6, 9 and 11 leave unused slots, and Max follows 12,
    /// so it equals 13 and the array has 13 entries.
    /// </summary>
    public enum Debug_Command
    {
        StopAI = 1,
        FastCool = 2,
        DmgLog = 3,
        GodCamp1 = 4,
        GodCamp2OrMonster = 5,
        TimeScaleTenth = 7,
		Capsule = 8,
        DevilAtkCamp2OrMonster = 10,
        DevilAtkCamp1 = 12,
        Max
    }

    /// <summary>
    /// Set in InitAfterLoadScene from the dungeon's DunType. It stays null when the dungeon config
    /// is missing, which makes enable_optimize false.
    /// </summary>
    FastBuf.BattleType_config battle_type_info;
    /// <summary>
    /// Every mode check below reads this value, which InitAfterLoadScene sets from the dungeon
    /// config.
    /// </summary>
    public TalnoTec.IXRANOWorld.CommonData.EDunType DunType;
    public JDRWorldPerceptionView Per;
    public JDRWorldLight WorldLight;
    public Light MainLight;
    public Saturation Satu;
    public JDRUnitView Attacker;
    public Color ColorSky = Color.black;
    /// <summary>
    /// Unique ids of consumable effects. ConsumeNearst removes the one it picks and any id whose
    /// effect no longer resolves.
    /// </summary>
    public List<int> listConsumeEff = new List<int>();
    public List<TalnoTec.IXRANOWorld.Elements.ConsumeUID> listRemoveEff = new List<TalnoTec.IXRANOWorld.Elements.ConsumeUID>();

    /// <summary>
    /// Replaces any previous perception view; OnDestroy and CreateUnitView use the one stored in
    /// Per.
    /// </summary>
    IWorldPerceptionView IWorldView.CreatePerView()
    {
        Per = new JDRWorldPerceptionView(this);
        return Per;
    }

    #region ITimeSimulater

    /// <summary>
    /// Active time scale requests. OrganizeTimeScale reads each one every tick and drops those that
    /// report a negative scale.
    /// </summary>
    List<TimerEvent> listTimerEvt=new List<TimerEvent>();

    GTime ITimeSimulater.Now
    {
        get
        {
            return now;
        }
    }

    /// <summary>
    /// Slowdown requests use the four-argument TimerEvent constructor, and their effect only shows
    /// on the next TickTime.
    /// </summary>
    void ITimeSimulater.SlowDown(float scaleTime,float delay,float timeMainTain, float timeFade)
    {
        AddTimerEventDelay(scaleTime, delay,timeMainTain,timeFade);
    }

    /// <summary>
    /// Builds a fresh GTime on every read from four parts: simulated time and delta from TickTime,
    /// real time measured from startTime as set by SetNow, and Unity's unscaled frame delta.
    /// </summary>
    public GTime now
    {
        get{
            return new GTime(time,deltaTime, Time.realtimeSinceStartup - startTime,
                             Time.unscaledDeltaTime);
        }
    }

    void AddTimerEventDelay(float scaleTime,float delay, float timeMainTain, float timeFade)
    {
        listTimerEvt.Add(new TimerEvent(scaleTime, delay, timeMainTain, timeFade));
    }

    /// <summary>
    /// Variant tagged with a reason. ReleaseTimer can later remove the first event with the same
    /// reason, as clear_teamraid_cg does with "raid_first_scene".
    /// </summary>
    public void AddTimerEventDelay(float scaleTime, float timeMainTain, string reason)
    {
        listTimerEvt.Add(new TimerEvent(scaleTime, timeMainTain, reason));
    }

    /// <summary>
    /// Removes only the first matching event. The break right after Remove is required because
    /// changing the list would invalidate the foreach enumerator. If nothing matches, the list is
    /// left unchanged.
    /// </summary>
    private void ReleaseTimer(string reason)
    {
        foreach (TimerEvent t in listTimerEvt)
        {
            if (t.reason == reason)
            {
                listTimerEvt.Remove(t);
                break;
            }
        }
    }

    void ZeroTimer(string reason)
    {
        //1.到達結束reason
        listTimerEvt.Add(new TimerEvent(reason));
    }


    /// <summary>
    /// Work is skipped only when nothing is queued and time already runs at normal speed. When the
    /// last event expires the list is empty but timeScale may still be low, so one more pass runs
    /// and resets it to 1.
    /// </summary>
    void _update_timer()
    {
        if(listTimerEvt.Count==0 &&
            Time.timeScale==1f)
        {
            return;
        }

        float min_scale;
        OrganizeTimeScale(out min_scale);

        Time.timeScale = min_scale;
    }

    /// <summary>
    /// Takes the smallest non-negative scale among live events, capped at 1, so stacked slowdowns
    /// never speed time up. Events reporting 0.5 and 0.03 give 0.03, and an empty list gives 1.
    /// Expired events are gathered first and removed after the loop, because removing inside the
    /// foreach would throw.
    /// </summary>
    void OrganizeTimeScale(out float min_scale) 
    {
        List < TimerEvent > remove_list = new List<TimerEvent>();

        min_scale = 1f;
        foreach (TimerEvent p in listTimerEvt)
        {
            float s=p.Get();

            if (s < 0f)
            {
                remove_list.Add(p);
            }
            else if (s < min_scale)
            {
                min_scale = s;
            }
        }

        foreach (TimerEvent t in remove_list)
        {
            listTimerEvt.Remove(t);
        }

    }
    #endregion


    /// <summary>
    /// Aligns both clocks to the given values. Simulated time jumps to now, and startTime is chosen
    /// so that now.Realtime equals realtime at this instant and then advances with the device
    /// clock. Example: realtimeSinceStartup 100 and realtime 30 give startTime 70, and five seconds
    /// later Realtime reads 35.
    /// </summary>
    public void SetNow(float now, float realtime)
    {
        time = now;
        // 此处可能会出错，因短间内隔连续服务器推，导致时间可能会有问题
        deltaTime = 0.01f;
        startTime = Time.realtimeSinceStartup - realtime;
    }
    /// <summary>
    /// Only this setter and TickTime change the scaled clock that the tag cooldown is measured
    /// against.
    /// </summary>
    public void SetScaledTime(float scaledTime)
    {
        _scaledTime = scaledTime;
    }
    public float TimeNow
    {
        get
        {
            return now.Time;
        }
    }
    public float DetalTime
    {
        get
        {
            return now.DeltaTime;
        }
    }
    public float ScaledTime
    { 
        get
        {
            return _scaledTime;
        }
    }
    /// <summary>
    /// Same value as TimeNow, the simulated time.
    /// </summary>
    public float EventKeytime
    {
        get
        {
            return now.Time;
        }
    }

    float time;
    float startTime;
    float deltaTime;
	float _scaledTime;
    public bool pause;

    /// <summary>
    /// True once real time reaches TimeToStart, which the TickStart setter stamps and SetNow's
    /// clock measures against.
    /// </summary>
    public bool IsStarted
    {
        get
        {
            return now.Realtime >= TimeToStart;
        }
    }

    /// <summary>
    /// While true, Tick stops refreshing the battle time display; ShowNextNode clears it.
    /// </summary>
    public bool nodePaused;
    /// <summary>
    /// Node index from ShowNextNode. Tick subtracts three seconds per node from the displayed
    /// battle time.
    /// </summary>
    int nodeCount;
    /// <summary>
    /// Copied from the camera on each Tick; clear_teamraid_cg turns the camera's flag back on.
    /// </summary>
    public bool EnableUnitBrain;

    public bool BaseSceneLoadFinish;
    
	/// 如果正在等待开始
    /// Update  仅在AllUnitsReady设置
    /// FixedUpate  whether AllUnitsReady or TickStart 设置
    public bool TickStart
    {
        get
        {
            return _tick_start;
        }
        // Any assignment, true or false, stamps BattleStartTime with the current simulated time
        // and TimeToStart with the current real time, so IsStarted becomes true at once.
        set
        {
            _tick_start = value;
            BattleStartTime = TimeNow;
            TimeToStart = now.Realtime;
        }
    }

    bool _allUnitsReady;
    public bool AllUnitsReady
    {
        get
        {
            return _allUnitsReady;
        }
        // Only a true value has side effects. If the start time is still ahead, the opening
        // cutscene is launched; otherwise both CG flags are set so nothing waits on a cutscene.
        set
        {
            _allUnitsReady = value;

            if (value)
            {
                if(TimeToStart>now.Realtime)
                {
                    StartCoroutine(StartCGPlay());
                }
                else
                {
                    CGStarted=true;
                    CGFinished=true;
                }
            }
        }
    }

    public bool BattleCompleted;

    /// <summary>
    /// start_time in server time stamp
    /// </summary>
    public float BattleStartTime;
    /// <summary>
    /// time to start battle in client time stamp
    /// </summary>
    public float TimeToStart;

    /// <summary>
    /// Whole seconds the battle lasted, rounded up by FinishBattle.
    /// </summary>
    public int RealTimeLength;
    public Int16 TotalTimeLength;//由于是播放动画 播放时间可能只是大致值

    public bool PreOperateEnabled;

    /// <summary>
    /// CGStarted marks that the opening sequence began and CGFinished that it ended. They are set
    /// by the title callback, the raid coroutine, its timeout and the AllUnitsReady setter.
    /// </summary>
    public bool CGStarted;
    public bool CGFinished;

    bool _tick_start;
    /// <summary>
    /// Pauses the resource cache update and clears effects before the battle. The frame target ends
    /// at 40 whatever the graphic option is.
    /// </summary>
    public void OnStart()
    {
        ResourceCacheManager.IsPauseUpdate = true;
        if (EffectSys.EffManager.single)
            EffectSys.EffManager.single.RemoveAll();

        if (Info.optionInfo.Get(JOptionInfo.EOptionType.Graphic) == 1)
        {
            Application.targetFrameRate = 40;
        }
        else
        {
            Application.targetFrameRate = 40;
        }
    }

    /// <summary>
    /// Undoes OnStart's cache pause, clears effects, lets the perception view release its events
    /// and purges the shared view cache.
    /// </summary>
    protected void OnDestroy()
    {
        GameDebug.Log("WorldView OnDestroy  At : " + Time.timeSinceLevelLoad);
        ResourceCacheManager.IsPauseUpdate = false;
        if (EffectSys.EffManager.single)
            EffectSys.EffManager.single.RemoveAll();

        if (Per!=null)
        {
            Per.DestroyEvent();
        }

        XSingleton<Assets.Script.JDRGameView.GameViewCache>.Singleton.Purge();
    }
    float delayAddUnitTime;
    /// <summary>
    /// Folds timer events into Time.timeScale before advancing the clocks. Simulated time grows by
    /// the passed deltaTime, while the scaled clock grows by Unity's Time.deltaTime, which already
    /// reflects the time scale.
    /// </summary>
    public void TickTime(float deltaTime)
    {
        _update_timer();

        this.deltaTime = deltaTime;
        time += deltaTime;

		_scaledTime = _scaledTime+ Time.deltaTime;
    }

    /// <summary>
    /// Per-frame view update. It is skipped after the battle completes and before TickStart has
    /// been set.
    /// </summary>
    public void Tick()
    {
        if (BattleCompleted) return;

        if(!TickStart)
        {
            return;
        }

        // Every element view is updated with the simulated time, not with real time.
        var it = ElementViews.GetEnumerator();
        while (it.MoveNext())
        {
            it.Current.Value.UpdateView(time);
        }

        if (Per != null)
        {
            Per.Tick(time);
        }

        UpdateTagCooltime();

        if (WorldLight != null)
        {
            WorldLight.UpdateLight();
        }

        if (MyCamera != null)
        {
            EnableUnitBrain = MyCamera.enableUnitBrain;
        }

        if (null != JDRPagePlay.obj&&!nodePaused)
        {
            // The shown time drops by three seconds per node index: TimeNow 50, BattleStartTime 10
            // and nodeCount 2 display 34.
            JDRPagePlay.obj.UpdateBattleTime(TimeNow - BattleStartTime-nodeCount*3f);
        }

        UpdateCollision();

        // Deferred unit models are built at most one per 0.12 real seconds, so a burst of units
        // joining mid-battle is spread over frames. The timestamp is taken after each build.
        if (delayAddUnits.Count > 0 && Time.realtimeSinceStartup - delayAddUnitTime >= 0.12f)
        {
            delayAddUnitInfo delayAddInfo = delayAddUnits.Dequeue();
            CreateUnitModel(delayAddInfo.data, delayAddInfo.view, true);
            delayAddUnitTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Restores normal speed in case a slowdown was still active.
    /// </summary>
    public void OnExit()
    {
        Time.timeScale = 1f;
    }


    /// <summary>
    /// Marks the battle over so Tick stops, closes any open message box and pushes the full length
    /// to the timer display.
    /// </summary>
    public void FinishBattle(bool time_over)
    {
        BattleCompleted = true;

        if (time_over)
        {
            // Rewinds the start so elapsed time equals TotalTimeLength, up to float rounding.
            // Without time over, 95.2 elapsed seconds give RealTimeLength 96.
            BattleStartTime = TimeNow - TotalTimeLength;
        }

        if (null!=PageMsgBox.obj)
        {
            PageMgr.RemoveTop(PageMsgBox.obj);
        }

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.UpdateBattleTime(TotalTimeLength);
        }

        RealTimeLength = (int)Mathf.Ceil(TimeNow-BattleStartTime);
    }

    /// <summary>
    /// Binds scene objects after load, so the scene needs a FieldGrid, a main camera carrying
    /// FieldCamera and Saturation, and a FieldLight. Grid is assigned first because AdjustQuality
    /// reads its children at the end.
    /// </summary>
    public void InitAfterLoadScene(int dunID)
    {
        Grid = GameObject.FindObjectOfType<FieldGrid>();

        MyCamera = Camera.main.GetComponent<FieldCamera>();
        MyCamera.enabled = true;
        Satu = MyCamera.GetComponent<Saturation>();

        FastBuf.Dungeon_config dun_info = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(dunID);
        // A missing dungeon config leaves DunType and battle_type_info unchanged.
        if (dun_info != null)
        {
            DunType = (TalnoTec.IXRANOWorld.CommonData.EDunType)dun_info.DunType;

            battle_type_info = ConfigMgr.getInstance().getByEntry<FastBuf.BattleType_config>(dun_info.DunType);            
        }

        EffectSys.EffManager.single.SetCamera(MyCamera.transform);

        FieldLight light = GameObject.FindObjectOfType<FieldLight>();

        ColorSky = light.sky;

        MainLight = light.GetComponent<Light>();

        // Adds layer 8 to what the main light affects and keeps the other layers in the mask.
        MainLight.cullingMask |= 1 << 8;
        MainLight.shadowStrength = 0.8f;

        MyCamera.GetComponent<Camera>().backgroundColor = ColorSky;
        WorldLight = new JDRWorldLight();

        // A zero far clip value on the light keeps the camera's own far clip.
        if (light.FarClipPlane!=0f)
        {
            MyCamera.GetComponent<Camera>().farClipPlane = light.FarClipPlane;
        }

        RenderSettings.skybox = light.use_sky_box;
        // The camera switches to skybox clearing only when the light supplies a skybox. Otherwise
        // it keeps its clear flags and uses the sky color as background.
        if((bool)RenderSettings.skybox)
        {
            MyCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
        }

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.InitAfterLoadScene();
        }

        AdjustQuality();

        StartCoroutine(StartBGMusic());
    }

    /// <summary>
    /// Waits while the loading page exists, then stops the current music and loops one of six
    /// tracks picked at random. The integer Random.Range excludes its upper bound, so every index
    /// from 0 to 5 can be chosen.
    /// </summary>
    IEnumerator StartBGMusic()
    {
        while (null!=PageLoading.obj)
        {
            yield return null;
        }
        string[] bgms=new string[]
        {
            "Ambush",
            "Annihilation",
            "Argonauts",
            "DragonLandsHybrid",
            "TheSorcerer",
            "UniversalOblivion"
        };

        string bgm=bgms[UnityEngine.Random.Range(0,bgms.Length)];
        ContainerSys.MusicContainer.single.Stop();
        ContainerSys.MusicContainer.single.Play(bgm, true);
    }

    /// <summary>
    /// Shows the battle title popup. CGFinished is set only when the popup reports that the title
    /// has finished.
    /// </summary>
    void _ShowTitle(string title)
    {
        PageMgr.Add("PopupBattleTitle");

        var popup=PageBattleTitle.obj;

        popup.Setup(title, false);
		popup.StartTitle (0f);

        popup.ShowTitleFinishCallBack=()=>{
            CGFinished=true;
        };

        popup.raycaster.enabled=true;
    }

    public FieldGrid Grid
    {
        get;
        private set;
    }
    public long AccountUID
    {
        get;
        set;
    }
    public FieldCamera MyCamera
    {
        get;
        private set;
    }

    public JDRUnitView mainUnitView
    {
        get;
        private set;
    }

    public JDRUnitView cameraTarget
    {
        get;
        private set;
    }

    public JDRUnitView mainEnemyUnitView
    {
        get;
        private set;
    }

    /// <summary>
    /// Makes the unit the player's main view: the camera follows it and its bars refresh. When the
    /// play page is open, skill icons and buffs are bound to it as well.
    /// </summary>
    public void SetMainUnitView(JDRUnitView main)
    {
        mainUnitView = main;

        MyCamera.target = main.transform;
        cameraTarget = main;

        main.RefreshHpUI();
        main.RefreshSpUI();

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.SetSkillIcon(main.list_skill_info, ConfigMgrHelper.GetEnableSkillList(
                (short)main.unitInfo.m_sUnitID, (int)main.unitInfo.m_nUnitExp, (byte)main.unitInfo.m_byUnitGrade, 1));
            JDRPagePlay.obj.BindBuffs(main);
        }
    }

    /// <summary>
    /// The main enemy drives the boss portrait and its HP bar; its SP bar is not refreshed here.
    /// </summary>
    public void SetMainEnemyView(JDRUnitView enemy)
    {
        mainEnemyUnitView = enemy;

        enemy.RefreshHpUI();
        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.BindBuffs(enemy);
        }
    }

    /// <summary>
    /// Returns null both for an unknown index and for a view that is not a T.
    /// </summary>
    public T Get<T>(int index) where T : class,
    TalnoTec.IXRANOWorld.Elements.IVisableElementView
    {
        return this[index] as T;
    }

    public JDRVisableElement this[int index]
    {
        get
        {
            JDRVisableElement view;
            if (ElementViews.TryGetValue(index, out view))
            {
                return view;
            }

            return null;
        }
    }

    public void SetDebugCommand(byte command)
    {
    }

    #region Groups

    /// <summary>
    /// Unit arrays per account id, with slot 0 as the active leader. InitGroups fills them,
    /// ShowNextNode stores monster waves under the bossTower camp value, and TagIn swaps slots in
    /// place.
    /// </summary>
    Dictionary<Int64, JDRUnitView[]> dictGroups = new Dictionary<Int64, JDRUnitView[]>();


	public float TagCoolTime
	{
		get{return _tag_cool_time;}
		set{_tag_cool_time=value;	}
	}


	/// <summary>
	/// Starting values of -10 and 10 make the cooldown read as finished (rate 1, zero left) until
	/// the scaled clock passes 1.
	/// </summary>
	float cool_tag_starttime=-10f;
	float _tag_cool_time=10f;

	#region debug_cmd
	/// <summary>
	/// One flag per Debug_Command value, indexed by the enum's number.
	/// </summary>
	public bool[] debug_command=new bool[(int)Debug_Command.Max];
    #endregion

    #endregion

    #region Group Sides
    /// <summary>
    /// Flat side lists. InitGroups puts the main unit first in listFriendly, and listEnemy gets
    /// every enemy from InitGroups and from each node. The first enemy entry is treated as the boss
    /// in collision and camera code.
    /// </summary>
    List<JDRUnitView> listFriendly = new List<JDRUnitView>();
    List<JDRUnitView> listEnemy = new List<JDRUnitView>();

    /// <summary>
    /// Looks up the group by the unit's AccountID. Returns null for a null unit or for an account
    /// without a group.
    /// </summary>
    public JDRUnitView[] GetUnitGroup(JDRUnitView unit)
    {
        if (null == unit)
            return null;

        if (dictGroups.ContainsKey(unit.AccountID))
            return dictGroups[unit.AccountID];

        return null;
    }

    /// <summary>
    /// Returns slot 0 of the account's group, or null when the account has no group or its array is
    /// empty.
    /// </summary>
    public JDRUnitView GetMainHero(long accountUID)
    {
        JDRUnitView[] group=null;
        if(dictGroups.TryGetValue(accountUID,out group))
        {
            if (group!=null && group.Length > 0)
            {
                return group[0];
            }
        }

        return null;
    }

    /// <summary>
    /// Plays the lose tune unless music is fading, desaturates the view and hides the icons. In
    /// raids the camera then moves to the first living Ex1 group member, falling back to Ex2, and a
    /// system message is shown only if one of them was found.
    /// </summary>
    public void MainGroupAllDied()
    {
        if (!ContainerSys.MusicContainer.single.isFading)
        {
            ContainerSys.MusicContainer.single.Play("Lose", false);
        }

        if (null != XSingleton<WorldView>.Singleton.Satu)
        {
            XSingleton<WorldView>.Singleton.Satu.StartSaturation(999f, true);
        }


        if(null!=JDRPagePlay.obj)
        {
            JDRPagePlay.obj.ShowIcons(false);
        }


		if (for_raid) 
		{
			bool res = XSingleton < WorldView >.S.ChangeCameraTarget (TeamViewType.Ex1, 0);
			if (!res) {
				res = XSingleton<WorldView>.S.ChangeCameraTarget (TeamViewType.Ex2, 0);
			}

			if (res) 
			{
				PageMgr.AddSystemMessage (STR.Get ("UI25395"), "", "", "");
			}
		}
    }

    /// <summary>
    /// Refuses null or dead units, so the camera never settles on a dead unit.
    /// </summary>
    public bool ChangeCameraTarget(JDRUnitView unit)
    {
        if (null == unit)
            return false;
        if (unit.Died())
            return false;

        MyCamera.SetTarget(unit.transform, true);
        cameraTarget=unit;
        return true;
    }

    /// <summary>
    /// With checkSelfDie, the camera may only switch while every unit of the main account is dead,
    /// and a negative index always fails. For friendly teams it takes the first friendly unit of
    /// that team type, then the unit at index in that unit's group. The inner break stops after the
    /// first match even when index is out of range. Enemy never switches, and Boss uses
    /// listEnemy[0].
    /// </summary>
    public bool ChangeCameraTarget(TeamViewType teamType, int index, bool checkSelfDie = true)
    {
        if(checkSelfDie)
        {
            if(!DiedAllGroup(mainUnitView))
            {
                return false;
            }
        }

        if (index < 0)
        {
            return false;
        }

        switch (teamType)
        {
            case TeamViewType.Self:
            case TeamViewType.Ex1:
            case TeamViewType.Ex2:
                foreach (JDRUnitView unit in listFriendly)
                {
                    if (null != unit && teamType == unit.TeamType)
                    {
                        JDRUnitView[] group = GetUnitGroup(unit);
                        if (group != null)
                        {
                            if (group.Length > index)
                            {
                                return ChangeCameraTarget(group[index]);
                            }
                        }
                        break;
                    }
                }
                break;
            case TeamViewType.Enemy:
                break;
            case TeamViewType.Boss:
                if (listEnemy.Count > 0 && null != listEnemy [0])
                {
                    return ChangeCameraTarget(listEnemy[0]);
                }
                break;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// legend_invasion counts the unit's position in the flat side lists. Other modes return its
    /// index inside whichever group array holds it, so 0 means the active leader. Returns -1 when
    /// the unit is not found.
    /// </summary>
    public int SlotIndex(JDRUnitView unit)
    {
        if (DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.legend_invasion)
        {
            if (listFriendly.Contains(unit))
            {
                return listFriendly.IndexOf(unit);
            }
            if (listEnemy.Contains(unit))
            {
                return listEnemy.IndexOf(unit);
            }
        }
        else
        {
            foreach (JDRUnitView[] group in dictGroups.Values)
            {
                if (group == null || group.Length < 1)
                {
                    continue;
                }

                for (int i = 0; i < group.Length; i++)
                {
                    if (unit == group[i])
                    {
                        return i;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Null slots are skipped, so the list can be shorter than the group. A null or empty group
    /// gives an empty list.
    /// </summary>
    List<Int16> UnitIDsFromGroup(JDRUnitView[] group)
    {
        List<Int16> ids = new List<Int16>();
        if (group == null)
        {
            return ids;
        }

        if (group.Length <= 0)
        {
            return ids;
        }

        for (int i = 0; i < group.Length; i++)
        {
            if (null != group[i])
            {
                ids.Add((Int16)group[i].UnitInfo.UnitID);
            }
        }

        return ids;
    }

	/// <summary>
	/// This and use_full_party are both true only in client_pvp.
	/// </summary>
	public bool refuse_user_operate
	{
		get
		{
			return DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.client_pvp;
		}
	}

	/// <summary>
	/// When true, InitGroups enables every group member instead of only slot 0, and TagIn skips
	/// repositioning, the cooldown and the tag states.
	/// </summary>
	public bool use_full_party
	{
		get
		{
			return 	DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.client_pvp;		  
		}
	}

	/// <summary>
	/// Raid-like modes. SearchTarget widens range and angle for them, and MainGroupAllDied moves
	/// the camera to allies.
	/// </summary>
	public bool for_raid
	{
		get
		{
			return DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.team_raid ||
                   DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.invokingspirit ||
                   DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.holy_war ||
                   DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.tale_of_hero ||
                    TalnoTec.IXRANOWorld.CommonData.EDunType.client_local == DunType;
		}
	}
	public bool for_pvp
	{
		get
		{
			return 	DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.pvp ||
					DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.guild_pvp ||
					DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.arena ||
					DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.legend_arena ||
					DunType==TalnoTec.IXRANOWorld.CommonData.EDunType.legend_invasion ||
					TalnoTec.IXRANOWorld.CommonData.EDunType.client_pvp == DunType;
		}
	}
	
	/// <summary>
	/// False when no battle type config was loaded.
	/// </summary>
	public bool enable_optimize
	{
		get
		{
			if (battle_type_info == null) return false;

			return battle_type_info.EnableEffectOptimize;
		}
	}	

	#endregion

    #region Boss TeamRaid TopRight PortraitsR

    /// <summary>
    /// legend_invasion shows three-versus-three portraits from the side lists and refreshes bars
    /// for each unit. Other modes refresh bars for every unit in every group, then pick a portrait
    /// slot from group[0]: main group, friendly extra, enemy hero group or boss. A group whose
    /// first slot is null gets only its bars refreshed.
    /// </summary>
    public void UpdatePortaits()
    {
        //每个组头像和血量在PagePlay界面显示刷新
        if (DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.legend_invasion)
        {
            if(null!= JDRPagePlay.obj)
            {
                JDRPagePlay.obj.SetPortrait3V3(this.listFriendly);
                JDRPagePlay.obj.SetEnemyPortrait3V3(this.listEnemy.Select(t => (Int16)t.unitInfo.m_sUnitID).ToList<Int16>());

                int count = listFriendly.Count;
                for (int i = 0; i < count; i++)
                {
                    listFriendly[i].RefreshHpUI();
                    listFriendly[i].RefreshSpUI();
                }

                count = listEnemy.Count;
                for (int i = 0; i < count; i++)
                {
                    listEnemy[i].RefreshHpUI();
                    listEnemy[i].RefreshSpUI();
                }

            }
        }
        else
        {
        
            foreach(JDRUnitView[] group in dictGroups.Values)
            {
                if(group==null)
                {
                    continue;
                }

                if(group.Length<=0)
                {
                    continue;
                }

                foreach(JDRUnitView unit in group)
                {
                    if(null!=unit)
                    {
                        unit.RefreshHpUI();
                        unit.RefreshSpUI();
                    }
                }

                // Without a play page, bars are still refreshed but portraits are skipped.
                if(null==JDRPagePlay.obj)
                {
                    continue;
                }

                if (null != group [0]) 
                {
				    if (group [0].IsMainGroup ()) {
                        JDRPagePlay.obj.SetSelfPortrait (UnitIDsFromGroup (group));
				    } else if (group [0].IsFriendlyToMainUnit ()) {
					    JDRPagePlay.obj.SetExPortrait (group [0]);
				    } else if (!group [0].IsFriendlyToMainUnit ()) {
					    if (group [0].IsHero) {
						    JDRPagePlay.obj.SetEnemyPortrait (UnitIDsFromGroup (group));
					    } else {
						    JDRPagePlay.obj.SetBossPortait ((short)group [0].unitInfo.m_sUnitID);
					    }
				    }
                }
            }
        }
    }

    /// <summary>
    /// Needs both a main enemy and the play page; otherwise nothing happens.
    /// </summary>
    public void UpdateMonsterPortraits()
    {
        if(null!=mainEnemyUnitView && null!=JDRPagePlay.obj)
        {
            JDRPagePlay.obj.SetBossPortait((short)mainEnemyUnitView.unitInfo.m_sUnitID);
            mainEnemyUnitView.RefreshHpUI();
        }
    }

    #endregion

	#region 判断死亡

    /// <summary>
    /// False as soon as any unit view of the same camp has HP above zero. True for a null unit or
    /// when no such unit is alive.
    /// </summary>
    public bool DiedAllCamp(JDRUnitView unit)
    {
        if (null == unit)
            return true;//如果自己都找不到，那显然已经死亡了吧

        foreach(JDRVisableElement view in ElementViews.Values)
        {
            if(view is JDRUnitView)
            {
                JDRUnitView _view = view as JDRUnitView;
                if(null != _view)
                {
                    if(_view.Camp==unit.Camp && _view.HP > 0)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Matches by AccountID rather than camp and uses Died() instead of HP. True for a null unit.
    /// </summary>
    public bool DiedAllGroup(JDRUnitView unit)
    {
        if (null == unit)
            return true;//如果自己都找不到，那显然已经死亡了吧

        foreach (var v in ElementViews)
        {
            if (v.Value is JDRUnitView)
            {
                JDRUnitView _view = v.Value as JDRUnitView;
                if (_view.AccountID == unit.AccountID && (!_view.Died()))
                {
                    return false;
                }
            }
        }

        return true;
    }

    #endregion

    #region Init & CreateUnit & CreateView

    /// <summary>
    /// Element indexes that must have views before the battle counts as ready. InitGroups adds
    /// every id it is given, and ShowNextNode adds the monsters of wave 0.
    /// </summary>
    List<int> listStartUnits = new List<int>();

    /// <summary>
    /// False while the list is empty, so readiness cannot be reported before groups or the first
    /// node arrive. Otherwise every listed index must resolve to a unit view.
    /// </summary>
    public bool UnitsReady()
    {
        if (listStartUnits.Count == 0)
            return false;

        foreach (int id in listStartUnits)
        {
            if (null == (this[id] as JDRUnitView))
                return false;
        }

        return true;
    }

    /// <summary>
    /// An existing view for the index is reused and only gets its init data and mesh refreshed. A
    /// new view is created at the fixed spot (20, 0, 20), attached and joined to the world, and
    /// CreateUnitModel later moves it to its real position and facing.
    /// </summary>
    public void CreateUnitView(Proto.Notify_CreateUnit data)
    {
        if (null == data)
            return;
        
        TalnoTec.IXRANOWorld.Elements.IJDRUnitView idres = (this[data.Index] as TalnoTec.IXRANOWorld.Elements.IJDRUnitView);
        if (null == idres)
        {
            idres = ((IWorldPerceptionView)Per).CreateUnitView(data.AccountID, data.UnitInfo, new CoreMath.GVector3(20f, 0f, 20f), data.Scale, data.Camp, data.ControlBy, data.Index);
            Per.AttachView(idres as JDRUnitView);
            idres.OnJoinWorld(idres.Index);

            // Once the battle has started, model building goes through delayAddUnits, which Tick
            // drains one per 0.12 seconds. Before that, the model is built right away.
            if (TickStart)//如果已经开打了
            {
                delayAddUnits.Enqueue(new delayAddUnitInfo()
                {
                    data = data,
                    view = idres
                });
            }
            else
            {
                CreateUnitModel(data, idres);
            }
        }

        // Runs for both new and reused views.
        if (null != idres)
        {
            idres.SetInitData(data.initData);
            idres.ShowMesh(true);
        }
    }

    /// <summary>
    /// Pairs a create message with its view, so the deferred model build uses the same data.
    /// </summary>
    struct delayAddUnitInfo
    {
        public Proto.Notify_CreateUnit data;
        public TalnoTec.IXRANOWorld.Elements.IJDRUnitView view;
    }
    Queue<delayAddUnitInfo> delayAddUnits = new Queue<delayAddUnitInfo>();

    /// <summary>
    /// Builds the model, then places it with the message's position, facing and visibility. A null
    /// message or view does nothing, and delayCreate is true only for builds from the deferred
    /// queue.
    /// </summary>
    public void CreateUnitModel(Proto.Notify_CreateUnit data, TalnoTec.IXRANOWorld.Elements.IJDRUnitView view, bool delayCreate = false)
    {
        if (null == data)
        {
            return;
        }

        if (null == view)
        {
            return;
        }

        (view as JDRUnitView).CreateModel(data.Scale, delayCreate);

        view.SetPos(data.Pos.ToGVer3());
        view.SetDir(data.Forward.ToGVer3());
        view.SetVisable(data.Enable);// as BaseControl AI时需要根据Visable改变控制
    }

	/// <summary>
	/// Walks the start groups in dictionary order and stops at the first unit of the main group.
	/// That unit becomes the Self team main view, and auto play on the page is set from its
	/// ControlBy. Returns false when no main-group unit has a view yet.
	/// </summary>
	public bool InitSelfMainHero( Dictionary<long, List<int>> startGroups)
    {
		JDRUnitView view = null;
        foreach (var v in startGroups)
        {
            if (null == v.Value || v.Value.Count < 1)
                continue;

            for (int i = 0; i < v.Value.Count; i++)
            {
				view = XSingleton<WorldView>.Singleton[v.Value[i]] as JDRUnitView;
				if (null != view && view.IsMainGroup())
				{
					view.TeamType=TeamViewType.Self;
					XSingleton<WorldView>.Singleton.SetMainUnitView(view);

					if (null != JDRPagePlay.obj)
					{
						JDRPagePlay.obj.InitAuto(view.ControlBy);
					}

					return true;
				}
            }
        }

        return false;
    }

    Dictionary<Int64, string> dictAccountNicks = new Dictionary<Int64, string>();
    Dictionary<Int64, string> dictAccountBloodLeagues = new Dictionary<Int64, string>();

    /// <summary>
    /// A repeated account id overwrites both entries.
    /// </summary>
    public void AddAccountInfo(Int64 accountUID, string nickName, string bloodLeagueName)
    {
        dictAccountNicks[accountUID] = nickName;
        dictAccountBloodLeagues[accountUID] = bloodLeagueName;
    }

    /// <summary>
    /// Returns an empty string when the account was never added.
    /// </summary>
    public string GetNickName(Int64 accountUID)
    {
        if (dictAccountNicks.ContainsKey(accountUID))
            return dictAccountNicks[accountUID];

        return string.Empty;
    }

    public string GetBloodLeagueName(Int64 accountUID)
    {
        if (dictAccountBloodLeagues.ContainsKey(accountUID))
            return dictAccountBloodLeagues[accountUID];

        return string.Empty;
    }

    /// <summary>
    /// Views for the start ids must already exist: without a main hero it logs and returns, leaving
    /// the groups empty. The main view goes into listFriendly first, then each account's ids become
    /// a group array in order. Ids without a view and views with camp none are left out of the
    /// array, so its tail holds nulls.
    /// </summary>
    public void InitGroups(Dictionary<Int64, List<int>> startGroups)
    {
		JDRModel.JDRDebug.Log ("WorldView.Singleton.InitGroups-----------------");

		if (!InitSelfMainHero (startGroups)) {
			GameDebug.LogError ("No Main Hero for My Self");
			return;
		}

        //把自信拉出来刷新，因为自动战斗的技能更换影响主英雄识别
        mainUnitView.UpdateMainHero();

        listFriendly.Add(mainUnitView);

        JDRUnitView view = null;
        int friendlyGroupCount = 0;
        foreach (var v in startGroups)
        {
            if (null == v.Value || v.Value.Count < 1)
                continue;

            JDRUnitView[] group = new JDRUnitView[v.Value.Count];

            int groupIndex = 0;
            for (int i = 0; i < v.Value.Count; i++)
            {
                // Added before the view check, so an id without a view keeps UnitsReady false.
                listStartUnits.Add(v.Value[i]);

                view = XSingleton<WorldView>.Singleton[v.Value[i]] as JDRUnitView;
                if (null != view)
                {
                    if (view.Camp == TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.none) continue;

                    view.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Locomotion);
                    if (view.Died())
                    {
                        view.Enable(false);
                    }
                    else if (view.Camp == TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.bossTower)//组队任务的战塔不处理，会后端发来
                    {
                        view.Enable(true);
                    }
                    else if (view.Camp == TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.bossTower2)//国战塔不处理，会后端发来
                    {
                        ;//激活操作已经放在这个逻辑之前了
                    }
                    else
                    {
                        // Outside full party, only the first id of each group starts enabled; the
                        // others wait as tag-in reserves.
                        view.Enable(use_full_party || 0==i);
                    }

                    group[groupIndex] = view;
                    ++groupIndex;

                    if (view.IsMainGroup())
                    {
                        view.TeamType=TeamViewType.Self;
                        view.InitControl();
                        if (view != mainUnitView)
                        {
                            listFriendly.Add(view);
                        }
                    }
                    else if (view.IsFriendlyToMainUnit())
                    {
                        // Friendly groups outside the main group get Ex1, Ex2 and so on, in order
                        // of appearance.
                        view.TeamType=(TeamViewType)(((int)TeamViewType.Ex1)+friendlyGroupCount);
                        listFriendly.Add(view);
                    }
                    else
                    {
                        listEnemy.Add(view);
                        if(view.IsHero)
                        {
                            view.TeamType=TeamViewType.Enemy;
                        }
                        // The first enemy met becomes the main enemy, and later enemies keep it.
                        if (null == XSingleton<WorldView>.Singleton.mainEnemyUnitView)
                        {
                            XSingleton<WorldView>.Singleton.SetMainEnemyView(view);
                        }
                    }
                }
            }

            // The counter uses the view from the group's last id. A group counts as a friendly
            // extra only if that view exists and is friendly but not in the main group.
            if (null != view && !view.IsMainGroup() && view.IsFriendlyToMainUnit())
            {
                ++friendlyGroupCount;
            }

            dictGroups[v.Key] = group;
        }

        UpdatePortaits();

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.UpdateBattleTime(TimeNow - BattleStartTime);
        }

        //如果主将已经全灭
        if (DiedAllGroup(mainUnitView))
        {
            MainGroupAllDied();
        }
    }

    #endregion

    #region New Node

    /// <summary>
    /// Registers a monster wave; a null or empty list does nothing. nodeIdx becomes nodeCount for
    /// the timer offset, and the wave's views are reset to locomotion, added to listEnemy and put
    /// in a new group array. Towers of either tower camp are enabled, folded into bossTower, tagged
    /// Boss and made the main enemy.
    /// </summary>
    public void ShowNextNode(List<int> monsterUIDs, byte nodeIdx)
    {
        if (null == monsterUIDs || monsterUIDs.Count == 0)
            return;


		XSingleton<WorldView>.S.nodePaused=false;
		nodeCount=nodeIdx;

        //有可能本新的怪群全都已经在场上，那么就不做任何显示
        //有可能本新的时间只是大部分怪，则不应该再重新赋予血条信息，否则出现BUG有的怪物没有血条现象
        JDRUnitView view = null;
        // Sized to the id count, so ids without a view leave null slots.
        JDRUnitView[] group = new JDRUnitView[monsterUIDs.Count];
        for (int i = 0; i < monsterUIDs.Count; i++)
        {
            view = XSingleton<WorldView>.Singleton[monsterUIDs[i]] as JDRUnitView;
            if (null != view)
            {
                view.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Locomotion);//重置unit状态，转入默认动作
                if (view.Camp == TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.bossTower || view.Camp == TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.bossTower2)
                {
                    view.Enable(true);
                    view.Camp = TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.bossTower;
                    view.TeamType = TeamViewType.Boss;
                    XSingleton<WorldView>.Singleton.SetMainEnemyView(view);
                }
                listEnemy.Add(view);

                group[i] = view;
            }

            // Only the ids of wave 0 count toward UnitsReady.
            if (nodeIdx == 0)
            {
                listStartUnits.Add(monsterUIDs[i]);//团队战的时候怪物在节点里，不在dungeonReadyToPlay消息里，在tower消息里
            }
        }

        // Replaces the previous wave's array under the bossTower key, but only when the first
        // monster has a view.
        if (null!=group[0])
        {
            dictGroups[(long)TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.bossTower] = group;
        }

        UpdateMonsterPortraits();

        // The page shows a 1-based node count, so nodeIdx 0 displays 1.
        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.SetBattleNodeCount(nodeIdx + 1);
        }

    }

	#endregion

    #region Attack Defend

    /// <summary>
    /// Drives the tag cooldown bar once for each bench slot (index 1 and up) of the main group,
    /// sending the same values each time. Updates stop one second after the cooldown ends, so the
    /// final zero is shown. Example: a cooldown of 10 with 6.5 seconds passed gives rate 0.65 and
    /// 3.5 left, shown as 4. Under one second the value keeps tenths rounded up, so 0.43 becomes
    /// 0.5. A zero cooldown gives rate 1.
    /// </summary>
    void UpdateTagCooltime()
    {
        if (null == JDRPagePlay.obj)
        {
            return;
        }

        if (ScaledTime > cool_tag_starttime + TagCoolTime + 1f)
        {
            return;
        }

        JDRUnitView[] group = GetUnitGroup(mainUnitView);

        if (null != group)
        {
            for (int i = 1; i < group.Length; i++)
            {
                float timepassed = ScaledTime - cool_tag_starttime;
                float rate =Mathf.Min(1f,TagCoolTime==0f?1f: timepassed / TagCoolTime);
                float time_left = TagCoolTime - timepassed;
                if (time_left < 1f)
                {
                    float max_timeleft = Mathf.CeilToInt(time_left * 10f) / 10f;
                    JDRPagePlay.obj.UpdateTagCooltime(rate, max_timeleft);
                } else
                {
                    JDRPagePlay.obj.UpdateTagCooltime(rate, Mathf.CeilToInt(time_left));
                }
            }
        }
    }

    /// <summary>
    /// Plays the block sounds, alternating the first between two names, mutes music for 2.3 seconds
    /// and puts the defender into a block pose and state. The camera, light and saturation effects
    /// only run when the camera follows either side.
    /// </summary>
    public void Blocking(JDRUnitView atker, JDRUnitView painer)
    {
        ContainerSys.SoundContainer.single.Play(blocking_sound_ex ? "blocking" : "blockingex", 2f, false);
        ContainerSys.SoundContainer.single.Play("defstrong");
        blocking_sound_ex = !blocking_sound_ex;
        ContainerSys.MusicContainer.single.FadeMute(2.3f, false);

        painer.PlayAnimation(AniCat.Blocking, null);
        painer.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.TempBlocking);

        if ((null != atker && MyCamera.target == atker.transform)
            ||
            (null != painer && MyCamera.target == painer.transform))
        {
            //阻挡不硬直，播快镜，不然打击感不强
            MyCamera.StartSpecial(FieldCamera.Mode.Blocking, null, 0f, 0.25f, 1);

            WorldLight.StartDark(0.25f);
            Satu.StartSaturation(0.25f, false);
        }
    }

    /// <summary>
    /// Among tracked consumable effects, skips those where both the owner transform and the consume
    /// uid differ. It picks the one whose hit_center child is closest to pos by squared distance,
    /// which ranks the same as distance without a square root. The winner is removed with a delay
    /// and, like effects that no longer exist, dropped from the list after the loop, because
    /// removing during the foreach would throw.
    /// </summary>
    public void ConsumeNearst(Transform owner, byte uid, Vector3 pos)
    {
        EffectSys.Effect nearestEff = null;
        float nearestDistSqr = float.MaxValue;
        List<int> removeList = new List<int>();

        foreach (int effUID in listConsumeEff)
        {
            EffectSys.Effect eff = EffectSys.EffManager.single.Get(effUID);
            if (!eff)
            {
                removeList.Add(effUID);
                continue;
            }

            if (eff.transUnit != owner && eff.consume_uid != uid)
            {
                continue;
            }

            EffectSys.EffChild center = eff.GetChild("hit_center");
            if (!center)
            {
                continue;
            }

            float distSqr = (center.transform.position - pos).sqrMagnitude;
            if (distSqr < nearestDistSqr)
            {
                nearestEff = eff;
                nearestDistSqr = distSqr;
            }
        }

        if (nearestEff)
        {
            EffectSys.EffManager.single.RemoveEffDelayed(nearestEff.uid);
            removeList.Add(nearestEff.uid);
        }

        foreach (int effUID in removeList)
        {
            listConsumeEff.Remove(effUID);
        }
    }

	#endregion

    #region Tag In Out

    /// <summary>
    /// Swaps a reserve into the active slot; both indexes must resolve to unit views or nothing
    /// happens. Outside full party, the incoming unit takes the outgoing unit's position, and tag
    /// states are applied to both units at the end, to the incoming one also for summons.
    /// </summary>
    public void TagIn(int tagInIndex, int tagOutIndex, float coolTime, bool summon)
    {
        JDRUnitView view_tag_in = this[tagInIndex] as JDRUnitView;
        JDRUnitView view_tag_out = this[tagOutIndex] as JDRUnitView;

        if (null == view_tag_in || null == view_tag_out)
            return;

        view_tag_in.summoned = summon;
        if (!XSingleton<WorldView>.S.use_full_party)
        {
            ((TalnoTec.IXRANOWorld.Elements.IJDRUnitView)view_tag_in).SetPos(view_tag_out.GetPosistion());
        }
		// Summons skip the group swap, the main view change, the cooldown and the portrait update.
		if (!summon)
		{
			JDRUnitView[] group = GetUnitGroup(view_tag_in);
			if (null == group)
			{
				return;
			}

			int slotIndex = SlotIndex(view_tag_in);

			// The incoming unit must sit in a bench slot of its own group. Slot 0 or an index past
			// the array ends the call, so the swap and the final TagIn state are skipped.
			if (slotIndex < 1 || slotIndex >= group.Length)
			{
				return;
			}

			else if (view_tag_in == group[0])
			{
				return;
			}

			group[0] = view_tag_in;
			// Swap example: group [A, B, C] with C tagging in from slot 2 for A becomes [C, B, A],
			// and C takes A's energy.
			group[slotIndex] = view_tag_out;

			view_tag_in.Energy = view_tag_out.Energy;

			JDRUnitView newMainUnitView = view_tag_in;
			if (newMainUnitView.IsMainGroup()) 
			{				
				SetMainUnitView(newMainUnitView);

				// The cooldown starts on the scaled clock only for the player's own tags outside
				// full party.
				if(!XSingleton<WorldView>.S.use_full_party)
				{
					TagCoolTime = coolTime;
					cool_tag_starttime = ScaledTime;
				}
			}
			else if (!newMainUnitView.IsFriendlyToMainUnit()) 
			{
				SetMainEnemyView(newMainUnitView);
			}

            if (!XSingleton<WorldView>.S.use_full_party)
            {
                view_tag_out.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.TagOut);
            }

            UpdatePortaits();

			// When the player is watching another unit of the newcomer's group, the camera
			// switches to follow the newcomer.
			if (XSingleton<WorldView>.S.cameraTarget != XSingleton<WorldView>.S.mainUnitView)
			{
				if (view_tag_in.IsSameGroup(XSingleton<WorldView>.S.cameraTarget))
				{
					//正在观看新上场喽啰的战斗，应替换视角
					XSingleton<WorldView>.S.ChangeCameraTarget(view_tag_in);
				}
			}
		}
        if (!XSingleton<WorldView>.S.use_full_party)
        {
            view_tag_in.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.TagIn);
        }
    }

    #endregion

    #region Logic Read Only

    /// <summary>
    /// Skips units of the owner's camp or account, invisible units and units in another zone, and
    /// measures horizontal distance. Only the nearest targeting way scores units: a unit nearer
    /// than all before it becomes nearest, and also best if it is within range and faced. Range is
    /// 81 outside raids and unlimited in raids. Facing needs a dot above 0.1, or above -0.8 in
    /// raids, unless ignoreDot is set.
    /// </summary>
    public void SearchTarget(JDRUnitView owner, out JDRUnitView tarBest, out JDRUnitView tarNearest, out float distBest, out float distTargetSqr, bool ignoreDot)
    {
        JDRUnitView bestTarget = null;
        JDRUnitView nearest = null;
        float bestDist = float.MaxValue;
        float nearDist = float.MaxValue;
        float selectr = 81f;
        float maxDot = 0.1f;
        float maxDotForRaid = -0.8f;
        float dotR = for_raid?maxDotForRaid:maxDot;
        CoreMath.GVector3 ownerPos = owner.GetPosistion();
        CoreMath.GVector3 ownerDir = owner.GetDir();

        float maxDist = for_raid?float.MaxValue:selectr;

        List<JDRUnitView> list_target_set=new List<JDRUnitView>();

        foreach (KeyValuePair<int, JDRVisableElement> val in ElementViews)
        {
            if(!(val.Value is JDRUnitView)){
                continue;
            }
            JDRUnitView target = val.Value as JDRUnitView;

            if (target.Camp == owner.Camp)
            {
                continue;
            }
            if (target.AccountID == owner.AccountID)
            {
                continue;
            }

            if(!target.IsVisable)
            {
                continue;
            }

            if(owner.zone!=target.zone)
            {
                continue;
            }

            CoreMath.GVector3 ownerToTar = target.GetPosistion() - ownerPos;
            ownerToTar.y = 0;
            float ownerToTarget = ownerToTar.Length;

            switch(owner.TargetWay){
                case TalnoTec.IXRANOWorld.Elements.JDRUnit.eSetTar.nearest:
                    if (ownerToTarget < nearDist)
                    {
                        nearest = target;
                        nearDist = ownerToTarget;

                        if (ownerToTarget < maxDist)
                        {
                            float dot = CoreMath.GVector3.Dot(ownerDir.normalized, ownerToTar.normalized);
                            if ((dot > dotR)||ignoreDot)
                            {
                                bestTarget = target;
                                // Best distance is measured to the target's hit edge and never
                                // drops below zero: 5 away with radius 1.2 gives 3.8.
                                bestDist = Mathf.Max(0f, ownerToTarget - target.radiusHit);
                            }
                        }
                    }
                    break;
            }

            // Every unit that passed the filters goes into the random pool, whatever the targeting
            // way.
            list_target_set.Add(target);
        }

        // For self_team_ramdom, the nearest output is replaced by a random pool member. tarBest
        // stays null, since only the nearest way sets it.
        if (owner.TargetWay == TalnoTec.IXRANOWorld.Elements.JDRUnit.eSetTar.self_team_ramdom)
        {
            nearest = JDRModel.Randomer.RandList<JDRUnitView>(list_target_set);    
        }

        tarBest = bestTarget;
        tarNearest = nearest;
        // Receives the horizontal Length to the nearest target, or float.MaxValue when no target
        // was scored.
        distTargetSqr = nearDist;
        distBest = bestDist;
    }
    #endregion

    #region Logic Write

    /// <summary>
    /// In team_raid and invokingspirit, pushes each friendly unit out of a circle around the first
    /// enemy on the horizontal plane, keeping the unit's height. The radius is the boss's air mode
    /// rate times 1.5. With rate 1, a unit 1.0 away moves 0.5 further out to sit at 1.5. A unit
    /// exactly at the boss center has a zero direction and is not moved.
    /// </summary>
    private void UpdateCollision()
    {
        if (DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.team_raid ||
            DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.invokingspirit)
        {
            if (listEnemy.Count > 0)
            {
                pos_raid_boss = listEnemy[0].transform.localPosition;
                float byAirMode = listEnemy[0].GetMoveRateByAirMode();
                float colli_len = byAirMode * MIN_RAID_BOSS_LENGTH;
                Vector3 posBoss = pos_raid_boss;
                posBoss.y = 0f;
                foreach (JDRUnitView unit in listFriendly)
                {
                    if (null == unit)
                    {
                        continue;
                    }
                    Vector3 posPlayer = unit.transform.localPosition;
                    Vector3 posPlayerFlat = posPlayer;
                    posPlayerFlat.y = 0f;
                    Vector3 verPlayerToBossFlat = posPlayerFlat - posBoss;
                    if (verPlayerToBossFlat.magnitude < colli_len)
                    {
                        float summonDis = colli_len - verPlayerToBossFlat.magnitude;
                        posPlayer = posPlayer + verPlayerToBossFlat.normalized * summonDis;
                        unit.transform.localPosition = posPlayer;
                    }
                }
            }
        }
    }

    #endregion

    #region CG Team Raid

    /// <summary>
    /// Runs only while the start time is still ahead, and the battle type's EnterCGType picks the
    /// sequence. NormalStart waits for loading and shows the title. BossHeroWarming plays the raid
    /// intro and, for a RemoteGate application, starts a timeout that force-finishes it. Other
    /// types, or a missing config, set neither CG flag here.
    /// </summary>
    IEnumerator StartCGPlay()
    {
        JDRModel.JDRDebug.Log("first scene ------ this.TimeToStart : " + this.TimeToStart.ToString() + " Time.realtimeSinceStartup " + now.Realtime.ToString());

        if (TimeToStart > now.Realtime)//第三次进入启动后服务器
        {
			var battle_type=ConfigMgr.getInstance().getByEntry<FastBuf.BattleType_config>((int)DunType);
			if(battle_type!=null)
			{
				switch((BattleCGType)battle_type.EnterCGType)
				{
					case BattleCGType.NormalStart:		CGStarted=true;				
						while(null!=PageLoading.obj)
						{
							yield return null;
						}
						_ShowTitle("Start");
						break;
						
					case BattleCGType.BossHeroWarming:
						if(XSingleton<JDRAppliaction>.S.Current is RemoteGate)
						{
							StartCoroutine(_check_first_scene_cg_timeout());
						}
						first_scene_cg=StartCoroutine(_team_raid_first_scene());
						yield return first_scene_cg;
						break;                    
				}
			}
        }
        else
        {
            CGFinished = true;
        }
    }

    /// <summary>
    /// Needs both main views. The first hero spot is 4 units from the main unit toward the boss,
    /// and the other two are 2 and 4 units from it along the direction back toward the main unit
    /// turned 25 degrees about Y. The heroes are the friendly units at slot 0 of their group, and
    /// their positions are saved in pos_ori so clear_teamraid_cg can put them back.
    /// </summary>
    bool init_raid_pos()
    {
        if (null == mainEnemyUnitView || null == mainUnitView)
        {
            return false;
        }

        pos_boss = mainEnemyUnitView.transform.position;
        Vector3 pos_main = mainUnitView.transform.position;
        Vector3 boss2main = pos_boss - pos_main;
        boss2main.Normalize();
        pos_heroes[0] = pos_main + boss2main * 4f;
        boss2main = Quaternion.Euler(0f, 25f, 0f) * (-boss2main);
        pos_heroes[1] = pos_heroes[0] + boss2main * 2f;
        pos_heroes[2] = pos_heroes[0] + boss2main * 4f;

        first_scene_hero = listFriendly.Where(t => 0 == SlotIndex(t)).ToArray();
        for (int i = 0; i < first_scene_hero.Length; ++i)
        {
            pos_ori[i] = first_scene_hero[i].transform.position;
        }

        return true;
    }

    /// <summary>
    /// Camera intro settings for the boss shot: distances, start and end euler angles, and look
    /// offset.
    /// </summary>
    static Vector2 BOSS_RAID_D0=new Vector2(7f,12f);
    static Vector3 BOSS_RAID_E0=new Vector3(20f,-20f,-15f);
	static Vector3 BOSS_RAID_L0=new Vector3(0f,1.2f,0f);
	static Vector3 BOSS_RAID_S0=new Vector3(20f,20f,15f);

    /// <summary>
    /// Camera intro settings for the hero shots.
    /// </summary>
    static Vector2 HERO_RAID_D=new Vector2(3f, 2.5f);
    static Vector3 HERO_RAID_EE = new Vector3(0, -10, 10);
    static Vector3 HERO_RAID_ES = new Vector3(0, -30, -10);
    static Vector3 HERO_RAID_LE = new Vector3(0.5f,1f,0);
    static Vector3 HERO_RAID_LS = new Vector3(0, 1, 0);
    public static float RAID_REVIAL_TIME = 2;

    /// <summary>
    /// Radius factor used by UpdateCollision.
    /// </summary>
    static float MIN_RAID_BOSS_LENGTH = 1.5f;
    /// <summary>
    /// Cutscene phase lengths in seconds; _team_raid_first_scene adds them up into totalTime.
    /// </summary>
    static float MOVING_HERO_TIME = 0.4f;
    static float MOVING_NEXT_HERO_TIME = 0.2f;
    static float RAID_FADE_IN = 0.4f;
    static float RAID_FADE_OUT = 0.6f;

    static float SHOW_BOSS_TIME = 3f;
    static float SHOW_HERO_TIME = 2f;

    /// <summary>
    /// Watchdog for the raid intro. Once real time reaches TimeToStart, an unfinished intro is cut
    /// short: both flags are set, camera and heroes are restored, the intro coroutine is stopped
    /// and the fade image is hidden.
    /// </summary>
    IEnumerator _check_first_scene_cg_timeout()
    {
        while (TimeToStart > now.Realtime )
        {
            yield return null;
        }
        if(CGFinished)
        {
            yield break;
        }

        JDRModel.JDRDebug.Log("_check_first_scene_cg_timeout------");
        CGStarted=true;
        CGFinished=true;
        clear_teamraid_cg(MyCamera);

		if(null!=first_scene_cg)
		{
			StopCoroutine(first_scene_cg);
		}

		JDRPagePlay.obj.m_imgFullScr.gameObject.SetActive(false);

    }

    /// <summary>
    /// Stages the raid intro so that it ends at TimeToStart: heroes and boss are posed, then the
    /// coroutine waits until the remaining time fits totalTime. With one hero, totalTime is 3 + 2 +
    /// 0.4 + 0.4 + 0.6 = 6.4 seconds, and each extra hero adds 2.2, so three heroes give 10.8.
    /// </summary>
    IEnumerator _team_raid_first_scene()
    {
        if (null == JDRPagePlay.obj)
        {
            yield break;
        }
        JDRPagePlay.obj.ShowAllInfo(false);

        // Without a main unit and a main enemy, it only waits five seconds and shows the UI again,
        // leaving the CG flags untouched.
        if (!init_raid_pos())
        {
            yield return new WaitForSeconds(5f);
            JDRPagePlay.obj.ShowAllInfo(true);
            yield break;
        }

        // At most three heroes are posed, and null entries are skipped.
        for (int i = 0; i < 3; i++)
        {
            if (i >= first_scene_hero.Length)
            {
                break;
            }
            if (null == first_scene_hero[i])
            {
                continue;
            }
            first_scene_hero[i].transform.position = pos_heroes[i];
            first_scene_hero[i].RotateTo(pos_boss);
            first_scene_hero[i].ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Locomotion);
        }
        mainEnemyUnitView.transform.position = pos_boss;
        mainEnemyUnitView.RotateTo(pos_heroes[0]);
        if (mainEnemyUnitView.IsExistAni(AniCat.Blitz))
        {
            mainEnemyUnitView.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Warming);
        }
        else
        {
            mainEnemyUnitView.ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Locomotion);
        }
        // The boss animation is frozen on its first frame until the boss shot starts.
        mainEnemyUnitView.SetAniPos(0);
        mainEnemyUnitView.PauseAni();

        var totalTime = SHOW_BOSS_TIME + SHOW_HERO_TIME + MOVING_HERO_TIME + RAID_FADE_IN + RAID_FADE_OUT + (first_scene_hero.Length-1) * (SHOW_HERO_TIME + MOVING_NEXT_HERO_TIME);
        // Compares against real time, so the slowdown applied later does not stretch this wait.
        while (TimeToStart - now.Realtime > totalTime)
        {
            yield return null;
        }

        
        JDRModel.JDRDebug.Log("first scene ------ totalTime : " + totalTime.ToString());

        CGStarted = true;

        if (null != PageLoading.obj)
        {
            PageLoading.obj.CompleteLoading();
        }

        //剧情 boss
        JDRModel.JDRDebug.Log("first scene ------ SHOW_BOSS_TIME Begin");

        mainEnemyUnitView.SetAniPos(0);
        mainEnemyUnitView.ResumeAni();

        if (mainEnemyUnitView.IsHero)
        {
            JDRPagePlay.obj.StartSubtitle(mainEnemyUnitView.UnitInfo, -1f);
        }
        else
        {
            JDRPagePlay.obj.StartSubtitle(mainEnemyUnitView.MonsterInfo, -1f);
        }
        float elapsed = 0;

		// A LocalGate application waits two extra frames and adds their durations, so the camera
		// special still covers the whole sequence.
		if(XSingleton<JDRAppliaction>.S.Current!=null && XSingleton<JDRAppliaction>.S.Current is LocalGate)
		{
			totalTime+=Time.unscaledDeltaTime;
			yield return null;
			totalTime+=Time.unscaledDeltaTime;
			yield return null;
		}

        var cam = MyCamera;
        cam.SetTarget(mainEnemyUnitView.transform);
        cam.StartSpecial(FieldCamera.Mode.Introduce, mainEnemyUnitView.transform, 0f, 0f, totalTime);
        cam.intro_rate = 0;
        cam.intro_euler_s = BOSS_RAID_S0;
        cam.intro_euler_e = BOSS_RAID_E0;
        cam.intro_look_s = BOSS_RAID_L0;
        cam.intro_look_e = BOSS_RAID_L0;
        cam.intro_dist = BOSS_RAID_D0;

        // Phases advance with unscaled time because the slowdown below would otherwise stretch
        // them. rate is taken before the frame is added, so it stays below 1 inside the loop.
        while (elapsed < SHOW_BOSS_TIME)
        {
            var rate = elapsed / SHOW_BOSS_TIME;
            elapsed += Time.unscaledDeltaTime;
            cam.intro_rate = rate;
            yield return null;
        }

        JDRModel.JDRDebug.Log("first scene ------ SHOW_BOSS_TIME : End");

        // From here, game time runs at 0.03 scale under the raid_first_scene reason until
        // clear_teamraid_cg releases it.
        AddTimerEventDelay(0.03f, totalTime,"raid_first_scene");
        string[] heads = { "Wzar", "Oath", "Fate" };
        string[] nicks = { "Siren", "Edega", "Moka" };

        for (int i = 0; i < 3; i++)
        {
            if (i >= first_scene_hero.Length)
            {
                break;
            }
            if (null == first_scene_hero[i])
            {
                continue;
            }
            // Without account info, or with account UID -1, subtitles use fixed names from the two
            // arrays; otherwise they show the hero's league and nickname.
            if (null == Info.jAccountInfo || Info.jAccountInfo.m_nAccountUID == -1)
            {
                JDRPagePlay.obj.StartSubtitle(heads[i] , nicks[i], -1f);
            }
            else 
            {
                if (first_scene_hero.Length > i)
                {
                    JDRPagePlay.obj.StartSubtitle(GetBloodLeagueName(first_scene_hero[i].AccountID), GetNickName(first_scene_hero[i].AccountID), -1f);
                }
            }

            elapsed = 0;

            cam.intro_rate = 0;

             first_scene_hero[i].ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Warming);

            first_scene_hero[i].PlayAnimation(AniCat.Warming, null);
             first_scene_hero[i].SetAniPos(0.3f);

            cam.ex_target=first_scene_hero[i].transform;
            cam.intro_euler_e = HERO_RAID_ES;
            cam.intro_look_e = HERO_RAID_LS;
            cam.intro_dist.y = HERO_RAID_D.x;

            // The first hero shot starts from the boss framing, and later ones start from the
            // previous hero.
            if (i == 0)
            {
                cam.posStatic = pos_boss;
                cam.intro_euler_s = BOSS_RAID_E0;
                cam.intro_look_s = BOSS_RAID_L0;
                cam.intro_dist.x = BOSS_RAID_D0.y;
            }
            else
            {
                cam.posStatic = first_scene_hero[i - 1].transform.position;
                cam.intro_euler_s = HERO_RAID_EE;
                cam.intro_look_s = HERO_RAID_LE;
                cam.intro_dist.x = HERO_RAID_D.y;
            }

			float time_length=i==0?MOVING_HERO_TIME:MOVING_NEXT_HERO_TIME;
			while (elapsed < time_length) 
			{
                var rate = elapsed / time_length;
                elapsed += Time.unscaledDeltaTime;

                cam.intro_rate = rate;

                yield return null;
            }

            // The second phase orbits the current hero with the hero start and end settings for
            // SHOW_HERO_TIME.
            cam.intro_rate = 0f;
            cam.posStatic = cam.ex_target.position;
            cam.intro_euler_s = HERO_RAID_ES;
            cam.intro_euler_e = HERO_RAID_EE;
            cam.intro_look_s = HERO_RAID_LS;
            cam.intro_look_e = HERO_RAID_LE;
            cam.intro_dist = HERO_RAID_D;
            elapsed = 0;

            while (elapsed < SHOW_HERO_TIME)
            {
                var rate = elapsed / SHOW_HERO_TIME;
                elapsed += Time.unscaledDeltaTime;

                cam.intro_rate = rate;

                yield return null;
            }

        }

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.EndSubTitle();
            JDRPagePlay.obj.m_imgFullScr.gameObject.SetActive(true);
        }
		
        JDRModel.JDRDebug.Log("first scene ------ SHOW_Hero_TIME : End");
        elapsed = 0;

        // Fades the full-screen image to opaque, restores the scene behind it, then fades it out.
        // isRaidFade is set after the first frame of the fade-out, or after the loop if it never
        // ran.
        while (elapsed < RAID_FADE_IN)
        {
            var rate = elapsed / RAID_FADE_IN;
            elapsed += Time.unscaledDeltaTime;

            JDRPagePlay.obj.m_imgFullScr.color = new Color(1, 1, 1, rate);

            yield return null;
        }

        JDRModel.JDRDebug.Log("first scene ------ RAID_FADE_IN : End");

        clear_teamraid_cg(cam);

        elapsed = RAID_FADE_OUT;

        while (elapsed > 0)
        {
            var rate = elapsed / RAID_FADE_OUT;
            elapsed -= Time.unscaledDeltaTime;
            if (null != JDRPagePlay.obj)
            {
                JDRPagePlay.obj.m_imgFullScr.color = new Color(1, 1, 1, rate);
            }
            yield return null;
            if (!cam.isRaidFade)
            {
                cam.isRaidFade = true;
            }
        }
        JDRModel.JDRDebug.Log("first scene ------ RAID_FADE_OUT : End");

        if (!cam.isRaidFade)
        {
            cam.isRaidFade = true;
        }
        // CGFinished is set before the image is hidden, and the UI is shown one frame later.
        CGFinished = true;

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.m_imgFullScr.gameObject.SetActive(false);
        }
        yield return null;

        if (null != JDRPagePlay.obj)
        {
            JDRPagePlay.obj.ShowAllInfo(true);
        }
    }

    /// <summary>
    /// Used by both the normal end of the intro and the timeout, and needs init_raid_pos to have
    /// filled first_scene_hero. The camera returns to the main unit with no special mode and unit
    /// brain on. The slowdown is released (no effect if already gone), the UI is shown, and each
    /// intro hero returns to its saved position in locomotion.
    /// </summary>
    private void clear_teamraid_cg(FieldCamera cam)
    {
        cam.SetTarget(mainUnitView.transform);
        cam.mode = FieldCamera.Mode.None;
        cam.enableUnitBrain = true;
        ReleaseTimer("raid_first_scene");
        JDRPagePlay.obj.ShowAllInfo(true);
        for (int i = 0; i < first_scene_hero.Length; i++)
        {
            first_scene_hero[i].transform.position = pos_ori[i];
            first_scene_hero[i].ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State.Locomotion);
        }
    }

    /// <summary>
    /// Saved and target positions for up to three intro heroes, and the boss spot they face.
    /// </summary>
    Vector3[] pos_ori = new Vector3[3];
    Vector3[] pos_heroes = new Vector3[3];
    Vector3 pos_boss = Vector3.zero;
    JDRUnitView[] first_scene_hero;
    /// <summary>
    /// Handle to the running intro, so the timeout can stop it.
    /// </summary>
    Coroutine first_scene_cg = null;

    #endregion

    #region Optimize

    bool collect_shadow;

    /// <summary>
    /// Records the original shadow flags of renderers under the grid's ObjLow and ObjHigh children
    /// once, then applies Info.QualityOfShadow after clamping it to at most 2 and writing it back.
    /// Level 0 turns off all renderer and light shadows and deactivates the ObjHigh objects. Level
    /// 1 keeps ObjHigh's original flags but turns off ObjLow's and the light shadows. Level 2 only
    /// restores the recorded renderer flags.
    /// </summary>
    public void AdjustQuality()
    {
        if (!collect_shadow)
        {
            dicShadowLow.Clear();
            dicShadowHigh.Clear();
            collect_shadow = true;

            var low = Grid.transform.FindChild("ObjLow");
            var rdsl = low.GetComponentsInChildren<Renderer>();
            foreach (var r in rdsl)
            {
                dicShadowLow.Add(r, new ShadowQuality(r.receiveShadows, r.castShadows));
            }

            var high = Grid.transform.FindChild("ObjHigh");
            var rdsh = high.GetComponentsInChildren<Renderer>();
            foreach (var r in rdsh)
            {
                dicShadowHigh.Add(r, new ShadowQuality(r.receiveShadows, r.castShadows));
            }
        }

        Info.QualityOfShadow = Mathf.Min(2, Info.QualityOfShadow);

        if (Info.QualityOfShadow < 2)
        {
            foreach (var kv in dicShadowLow)
            {
                kv.Key.receiveShadows = false;
                kv.Key.castShadows = false;
            }
            foreach (var kv in dicShadowHigh)
            {
                kv.Key.receiveShadows = Info.QualityOfShadow == 0 ? false : kv.Value.receive;
                kv.Key.castShadows = Info.QualityOfShadow == 0 ? false : kv.Value.cast;
            }

        }
        else if (Info.QualityOfShadow == 2)
        {
            foreach (var kv in dicShadowLow)
            {
                kv.Key.receiveShadows = kv.Value.receive;
                kv.Key.castShadows = kv.Value.cast;
            }
            foreach (var kv in dicShadowHigh)
            {
                kv.Key.receiveShadows = kv.Value.receive;
                kv.Key.castShadows = kv.Value.cast;
            }
        }

        if (Info.QualityOfShadow == 0 || Info.QualityOfShadow == 1)
        {
            Light[] lights = GameObject.FindObjectsOfType<Light>();
            foreach (var l in lights)
            {
                l.shadows = LightShadows.None;
            }

            if(Info.QualityOfShadow == 0)
            {
                foreach (var kv in dicShadowHigh)
                {
                    kv.Key.gameObject.SetActive(false);
                }
            }
        }
    }

    Dictionary<Renderer, ShadowQuality> dicShadowHigh=new Dictionary<Renderer, ShadowQuality>();
    Dictionary<Renderer, ShadowQuality> dicShadowLow=new Dictionary<Renderer, ShadowQuality>();

    /// <summary>
    /// Original receive and cast flags of one renderer, captured on the first AdjustQuality call.
    /// </summary>
    public struct ShadowQuality{
        public ShadowQuality(bool recvTo,bool castTo){
            receive=recvTo;
            cast=castTo;
        }
        public bool receive;
        public bool cast;
    }

    /// <summary>
    /// Read from BattleType_config.EnterCGType in StartCGPlay; None has no branch there.
    /// </summary>
    public enum BattleCGType{
        None,
        NormalStart,
        BossHeroWarming,
    }
    #endregion
}
