// Test doubles for the battle logic's view side: a clock, a resource loader serving inline
// text, and views that keep what the logic tells them.
using System;
using System.Collections.Generic;
using System.Text;
using BehaviorTree;
using CoreMath;
using EngineCore;
using EngineCore.Simulater;
using FastBuf;
using JDRModel;
using JDRModel.AITree;
using Proto;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;

/// <summary>
/// Time moves only when a test calls Step. Now passes Time and Delta for both pairs of GTime's
/// arguments, so the two pairs always agree.
/// </summary>
class TestClock : ITimeSimulater
{
    public float Time;
    public float Delta;
    public GTime Now { get { return new GTime(Time, Delta, Time, Delta); } }
    /// <summary>
    /// This does nothing, so time under test never scales: Step(0.1f) always adds exactly 0.1 to
    /// Time.
    /// </summary>
    public void SlowDown(float scaleTime, float delay, float timeMainTain, float timeFade) { }
    /// <summary>
    /// Delta is replaced, not summed. Starting from zero, Step(0.5f) twice leaves Time at 1.0 and
    /// Delta at 0.5.
    /// </summary>
    public void Step(float dt) { Delta = dt; Time += dt; }
}

/// <summary>
/// Serves files from a dictionary keyed by path plus extension.
/// </summary>
class TestLoader : IResousceLoader
{
    /// <summary>
    /// Keys are the path joined directly to the extension as Get receives it. LoadText adds the dot
    /// itself, so LoadText("cfg/ai", "json") looks up "cfg/ai.json". LoadBytes and LoadFromDataPath
    /// expect ex to carry its own dot.
    /// </summary>
    public readonly Dictionary<string, string> Files = new Dictionary<string, string>();

    string Get(string path, string ex)
    {
        string text;
        // A missing key gives null rather than an exception, and every loader method passes that
        // null on.
        return Files.TryGetValue(path + ex, out text) ? text : null;
    }

    public byte[] LoadBytes(string path, string ex)
    {
        var t = Get(path, ex);
        // Each call encodes the stored text as UTF-8 into a new array.
        return t == null ? null : Encoding.UTF8.GetBytes(t);
    }

    public string LoadText(string path, string ex) { return Get(path, "." + ex); }
    public string LoadFromDataPath(string path, string ex) { return Get(path, ex); }
}

/// <summary>
/// Only Index and the transform hold state. The other members accept their calls and do nothing.
/// </summary>
class TestEffectView : IEffectChild
{
    readonly GTransform transform = new GTransform();
    public int Index { get; set; }
    public GTransform Transform { get { return transform; } }
    public void SetParent(IVisableElementView el) { }
    public void OnJoinWorld(int index) { }
    public void OnExitWorld(int index) { }
    public void SetWorldElement(GObject el) { }
    public void CacheClear() { }
}

/// <summary>
/// Keeps the last state set and every HP change amount. Position and facing live in one transform
/// that tests can read back.
/// </summary>
class TestUnitView : IJDRUnitView
{
    readonly GTransform transform = new GTransform();
    public JDRUnit.State State;
    public readonly List<float> HpChanges = new List<float>();
    public int Index { get; set; }
    public GTransform Transform { get { return transform; } }
    /// <summary>
    /// RootTransform is the same object as Transform, so moving either moves the unit.
    /// </summary>
    public GTransform RootTransform { get { return transform; } }
    public float AdjustAngle { get { return 0f; } }

    /// <summary>
    /// The spawn position becomes the local position.
    /// </summary>
    public TestUnitView(GVector3 pos) { transform.localPosition = pos; }

    public GVector3 GetDir() { return transform.forward; }
    public GVector3 GetPosistion() { return transform.position; }
    /// <summary>
    /// The 2D direction is laid on the ground plane as (x, 0, y). For example, dir (1, 0) turns the
    /// unit to face +x.
    /// </summary>
    public void SetDir(PVector2 dir) { transform.localRotation = GQuaternion.LookRotation(new GVector3(dir.x, 0f, dir.y)); }
    public void SetPosWithoutSync(GVector3 pos) { transform.localPosition = pos; }
    /// <summary>
    /// Unlike SetDir, this keeps the height component.
    /// </summary>
    public void SetPos(PVector3 pos) { transform.localPosition = new GVector3(pos.x, pos.y, pos.z); }
    public void SetState(JDRUnit.State state) { State = state; }
    /// <summary>
    /// Only the amount is kept, in call order. The current value, maximum and flags are dropped.
    /// </summary>
    public void ChangeHP(float amount, float curValue, float max, bool byBuff = false, bool isHeal = false) { HpChanges.Add(amount); }

    public void OnJoinWorld(int index) { }
    public void OnExitWorld(int index) { }
    public void SetWorldElement(GObject el) { }
    public void CacheClear() { }
    public void SetVisable(bool visable) { }
    public void SetControlBy(JDRUnit.ControlBy control_by) { }
    public void SetHeightWithoutSync(float height) { }
    public void SetAiRoot(ITreeRoot root, TreeNode nodeRoot) { }
    /// <summary>
    /// The owner's move is always reported as accepted.
    /// </summary>
    public bool SetMoveDirOwner(PVector2 dir, PVector2 position) { return true; }
    public void StopMoveOwner(PVector2 forward, PVector2 postion) { }
    public void SetInitData(UnitBaseData initData, List<int> listSkillID, Dictionary<int, float> dictCoolStart) { }
    public void StartFreeMove(float timeLengthToFreeMove, float spdFreeMove) { }
    public void SetAngle(float angle, float nowAngle, float AngleSpeed) { }
    public void SetMoveDir(PVector2 dir, PVector2 position) { }
    public void SetMoveNegDir(PVector2 dir, PVector2 position) { }
    public void StopMove(PVector2 forward, PVector2 postion) { }
    public void SetTargetBest(int TargetIndex) { }
    public void FireSkillFailedState(int skillID, byte state, float remainCD) { }
    public void FireSkillFailedTime(int skillID, float curTime, float remainCD) { }
    public void FireSkillFailedDefault(int skillID, float remainCD) { }
    public void OnBuffAdd(int uid, short typeId, byte lv, byte curStack, float timeLength, bool show_icon) { }
    public void OnBuffEnd(int uid) { }
    public void SetCDRate(byte cdType, float rate) { }
    public void Die(bool for_finish) { }
    public void ChangeSkillEnergy(byte amount, byte curValue, byte max) { }
    public void UpdateShield(float curRate) { }
    public void ChangeSheep() { }
    public void StartGhost() { }
    public void EndGhost() { }
    public void StopMotion() { }
    public void ResumeMotion() { }
    public void EndCharge() { }
    public void EndLifeTimer() { }
    public void DoPush(PVector2 forward, PVector2 dir, PVector2 position, float pushTo, PVector2 wishPosition) { }
    public void ZeroPush(PVector2 forward, PVector2 position) { }
    public void ShowTalkTopic(string keyIndex, int showType) { }
    public void ShowMesh(bool enbale) { }
}

/// <summary>
/// The world's view: fresh objects where a client pools them (BattleServer's FreshWorldView), new
/// units at the positions queued in Spawn; it keeps the hits and results it is told about.
/// </summary>
class TestWorldView : BattleServer.FreshWorldView, IWorldView, IWorldPerceptionView
{
    /// <summary>
    /// The same clock is handed out through Simulater, so a test drives world time by stepping it.
    /// </summary>
    public readonly TestClock Clock = new TestClock();
    /// <summary>
    /// Each broadcast hit is stored once, in arrival order.
    /// </summary>
    public readonly List<HitInfo> Hits = new List<HitInfo>();
    /// <summary>
    /// A flat list of each painer's dmg over all hits. Splitting it per hit needs the painer count
    /// of each hit.
    /// </summary>
    public readonly List<int> HitDamage = new List<int>();
    /// <summary>
    /// Stays null until CompleteWithResult runs.
    /// </summary>
    public List<BattleResult> Results;

    /// <summary>
    /// The world view doubles as the perception view, so perception calls land on this object too.
    /// </summary>
    public IWorldPerceptionView CreatePerView() { return this; }
    public ITimeSimulater Simulater { get { return Clock; } }

    /// <summary>
    /// Account, unit info, scale, camp, control and index are ignored. The view only starts at pos.
    /// </summary>
    public IJDRUnitView CreateUnitView(long account, PUnitInfo unitInfo, GVector3 pos, float scale, byte camp, byte control_by, int uIndex)
    {
        return new TestUnitView(pos);
    }
    public IEffectChild CreateEffectChildView(string name) { return new TestEffectView(); }

    /// <summary>
    /// One entry per configured effect slot, as the client's table reader builds them.
    /// </summary>
    public List<TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo> GetMagicEffectInfo(MagicEffect_config c)
    {
        var list = new List<TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo>();
        // A slot with a negative EffType is skipped. A config with EffType1 = -1 and EffType2 = 3
        // gives one entry, built from the second slot's fields. Each entry gets -1 as its last
        // argument.
        if (c.EffType1 >= 0) list.Add(new TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo((byte)c.EffType1, (byte)c.EffAttrType1, c.EffGrowth1, c.interval1, c.EffValue1, c.BaseRatio1, c.GrowthRatio1, c.DamageRate1, c.EffDesc1, -1));
        if (c.EffType2 >= 0) list.Add(new TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo((byte)c.EffType2, (byte)c.EffAttrType2, c.EffGrowth2, c.interval2, c.EffValue2, c.BaseRatio2, c.GrowthRatio2, c.DamageRate2, c.EffDesc2, -1));
        if (c.EffType3 >= 0) list.Add(new TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo((byte)c.EffType3, (byte)c.EffAttrType3, c.EffGrowth3, c.interval3, c.EffValue3, c.BaseRatio3, c.GrowthRatio3, c.DamageRate3, c.EffDesc3, -1));
        return list;
    }

    /// <summary>
    /// Overrides the base's broadcast wrapper and records the hit and its damage instead.
    /// </summary>
    public override void BroadcastHitWrapper(HitInfo hit_info, List<Painer> listHitPainer)
    {
        Hits.Add(hit_info);
        // Appends one damage value per painer. A hit with two painers of 30 and 45 adds 30, then
        // 45.
        foreach (var p in listHitPainer)
            HitDamage.Add(p.dmg);
    }

    /// <summary>
    /// Stores the list reference; time_over is ignored. A later call replaces the earlier results.
    /// </summary>
    public void CompleteWithResult(List<BattleResult> results, bool time_over) { Results = results; }

    public void ReleaseUnit(JDRUnit unit) { }
    public void ReleaseUnit(IEnumerable<JDRUnit> units) { }
    public void ReleaseAIRoot(TreeNode node, Composite root) { }
    public void ReleaseSkill(JDRSkill skill) { }
    public void ReleaseEff(JDREffect effect) { }
    public void ReleaseEffectView(IEffectChild childEffect) { }
    public void ReleaseAnimator(IEnumerable<Animator> animators) { }
    public void ReleaseEffectChild(EffectChild effectChild) { }
    public void ReleaseBuff(JDRBuff buff) { }
    public void Clear() { }
    public void ObjectPoolUpdate() { }
    public void StartSkill(int typeId, int ownerIndex, int aiTargetIndex, int selfIndex, float startTime, PVector2 unitForward) { }
    public void StartSkillRandom(int typeId, int ownerIndex, int aiTargetIndex, int selfIndex, float startTime, PVector2 unitForward, List<byte> targetArray) { }
    public void OnSkillRemoveEffect(int index, int effectIndex) { }
    public void StopSkill(int index) { }
    public void AllLoadingFinish(List<StartGroup> startGroups, short totalTimeLength, bool PreOperateEnabled) { }
    public void ShowNextNode(List<int> monsterUIDs, byte nodeIdx) { }
    public void AllUnitsReady(float startTime) { }
    public void TagIn(int tagInIndex, int tagOutIndex, float coolTime, bool summon) { }
    public void BroadcastHit(PHitInfo hit_info, List<PPainer> listPainer) { }
    public void RefreshNPCBuff() { }
    public void StartRiot(float riotRatio) { }
    public void AddTimerEventDelay(float scaleTime, float delay, float timeMainTain, float timeFade) { }
}

/// <summary>
/// Adds the units a test asks for once the world starts, then starts the battle.
/// </summary>
class TestStateLoader : IStateLoader
{
    /// <summary>
    /// Each factory runs once per OnInit, in list order. It gets the world's perception and returns
    /// the unit it made.
    /// </summary>
    public readonly List<Func<WorldPerception, JDRUnit>> Spawns = new List<Func<WorldPerception, JDRUnit>>();
    /// <summary>
    /// Not cleared between OnInit calls, so a second init would append a second set of units.
    /// </summary>
    public readonly List<JDRUnit> Units = new List<JDRUnit>();

    public void OnInit(WorldState world)
    {
        // The cast requires the world's Perception to be a WorldPerception. Any other type throws
        // InvalidCastException before anything spawns.
        var per = (WorldPerception)world.Perception;
        foreach (var spawn in Spawns)
            Units.Add(spawn(per));
        // Called after every factory has run, so all test units exist before loading is reported
        // finished and the battle begins.
        per.AllLoadingFinish();
    }
}
