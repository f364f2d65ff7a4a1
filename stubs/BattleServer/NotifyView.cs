// Stand-in for the battle server's view of a room (the game's battle server is not shipped): 003's
// WorldState runs the battle and talks to its view through IWorldPerceptionView and IJDRUnitView.
// Here both are DispatchProxy objects: a call marked [NeedNotify] becomes the Notify_* message the
// attribute names (its fields set from the call's arguments in the attribute's order, a unit's
// Index field from the unit view), handed to the room; every call also goes to the plain object
// behind the proxy when it has a method of that name and parameters (pools, positions, indexes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

namespace BattleServer
{
    public class NotifyProxy : DispatchProxy
    {
        object target;
        Action<ISerializerable> send;
        Func<int> index;

        public static T Wrap<T>(object target, Action<ISerializerable> send, Func<int> index = null)
        {
            T proxy = Create<T, NotifyProxy>();
            NotifyProxy p = (NotifyProxy)(object)proxy;
            p.target = target;
            p.send = send;
            p.index = index;
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            object result = null;
            MethodInfo own = target.GetType().GetMethod(method.Name, method.GetParameters().Select(p => p.ParameterType).ToArray());
            if (own != null)
                result = own.Invoke(target, args);
            else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);
            NeedNotifyAttribute att = method.GetCustomAttribute<NeedNotifyAttribute>();
            if (att != null)
            {
                object notify = Activator.CreateInstance(att.NotifyType);
                for (int i = 0; i < att.FieldNames.Length; i++)
                {
                    FieldInfo f = att.NotifyType.GetField(att.FieldNames[i]);
                    object v = args[i];
                    if (v != null && !f.FieldType.IsInstanceOfType(v)) v = Convert.ChangeType(v, f.FieldType);
                    f.SetValue(notify, v);
                }
                if (index != null)
                    att.NotifyType.GetField(att.IndexFieldName).SetValue(notify, index());
                send((ISerializerable)notify);
            }
            return result;
        }
    }

    /// <summary>
    /// A unit as the server sees it: its index, transform and what its owner sets. It announces
    /// itself (Notify_CreateUnit, which carries the init data the client's views take) when the
    /// world gives it its init data, and tells the room when it leaves the world.
    /// </summary>
    public class UnitView
    {
        readonly GTransform transform = new GTransform();
        public Room Room;
        public Notify_CreateUnit Create;
        PVector2? moveDir;
        bool negative;
        public void OnJoinWorld(int index) { Index = index; }
        /// <summary>The view owns the position: a moving unit walks its unit info's speed along its move direction.</summary>
        public void Move(float dt)
        {
            if (moveDir == null || Create == null) return;
            PVector2 d = moveDir.Value;
            GVector3 pos = GetPosistion();
            SetPosWithoutSync(new GVector3(pos.x + d.x * Create.UnitInfo.speed * dt, pos.y, pos.z + d.y * Create.UnitInfo.speed * dt));
        }
        public void SetMoveDir(PVector2 dir, PVector2 position) { moveDir = dir; SetDir(dir); }
        public void SetMoveNegDir(PVector2 dir, PVector2 position) { moveDir = dir; }
        public void StopMove(PVector2 forward, PVector2 postion) { moveDir = null; }
        public void SetAngle(float angle, float nowAngle, float AngleSpeed)
        {
            double a = angle * Math.PI / 180.0;
            SetDir(new PVector2 { x = (float)Math.Sin(a), y = (float)Math.Cos(a) });
        }
        public void OnExitWorld(int index) { if (Room != null) Room.Send(new Notify_ElementExitState { Index = index }); }
        public void SetInitData(UnitBaseData initData, List<int> listSkillID, Dictionary<int, float> dictCoolStart)
        {
            if (Room == null) return;
            GVector3 pos = GetPosistion(), dir = GetDir();
            Create.Index = Index;
            Create.initData = initData;
            Create.Pos = new PVector3 { x = pos.x, y = pos.y, z = pos.z };
            Create.Forward = new PVector3 { x = dir.x, y = dir.y, z = dir.z };
            Room.Send(Create);
            Room.Send(new Notify_ElementJoinState { Index = Index });
        }
        public int Index { get; set; }
        public GTransform Transform { get { return transform; } }
        public GTransform RootTransform { get { return transform; } }
        public GVector3 GetDir() { return transform.forward; }
        public GVector3 GetPosistion() { return transform.position; }
        public void SetDir(PVector2 dir) { transform.localRotation = GQuaternion.LookRotation(new GVector3(dir.x, 0f, dir.y)); }
        public void SetPosWithoutSync(GVector3 pos) { transform.localPosition = pos; }
        public void SetPos(PVector3 pos) { transform.localPosition = new GVector3(pos.x, pos.y, pos.z); }
        public bool SetMoveDirOwner(PVector2 dir, PVector2 position) { return true; }
    }

    /// <summary>
    /// A perception view's plain part (the room's and the battle logic tests'): fresh objects where
    /// the client pools them, a flat field.
    /// </summary>
    public abstract class FreshWorldView : WorldPerceptionViewDefault
    {
        public JDRUnit CreateUnit() { return new JDRUnit(); }
        public JDREffect CreateEff(GControllor controllor, JDRSkillManager manager, IEffectChild child)
        {
            var eff = new JDREffect();
            eff.PoolInit(controllor, child, manager);
            return eff;
        }
        public JDRSkill GetSkill(int id, JDRUnit unit, int type, GControllor controllor, JDRSkillManager manager)
        {
            var skill = new JDRSkill(id);
            skill.PoolInit(controllor, unit, manager, (JDRSkill.JDRSkillType)type);
            return skill;
        }
        public Composite GetAIRoot(TreeNode node) { return AITreeParse.CreateFrom(node); }
        public Animator GetAnimator() { return new Animator(); }
        public EffectChild GetEffectChild() { return new EffectChild(); }
        public JDRBuff GetBuff() { return new JDRBuff(); }
        public float GetGridHeight(GVector3 pos) { return 0f; }
        public GVector2 CheckAtRoad(int zone, GVector2 posNow, float radius) { return posNow; }
    }

    /// <summary>
    /// The room's perception view behind the proxy: fresh objects where the client pools them, a
    /// flat field, unit views that announce themselves (Notify_CreateUnit, join and exit states).
    /// </summary>
    public class RoomView : FreshWorldView, IWorldView
    {
        readonly Room room;
        public IWorldPerceptionView Self;

        public RoomView(Room room)
        {
            this.room = room;
            Self = NotifyProxy.Wrap<IWorldPerceptionView>(this, room.Send);
        }

        public IWorldPerceptionView CreatePerView() { return Self; }
        public ITimeSimulater Simulater { get { return room.Clock; } }
        public override long GetSimulaterId() { return room.Index; }

        public IJDRUnitView CreateUnitView(long account, PUnitInfo unitInfo, GVector3 pos, float scale, byte camp, byte control_by, int uIndex)
        {
            var unit = new UnitView { Index = uIndex, Room = room };
            room.Units.Add(unit);
            unit.SetPosWithoutSync(pos);
            unit.Create = new Notify_CreateUnit { UnitInfo = unitInfo, AccountID = account, Enable = true, Camp = camp, ControlBy = control_by, Scale = scale };
            return NotifyProxy.Wrap<IJDRUnitView>(unit, room.Send, () => unit.Index);
        }

        public IEffectChild CreateEffectChildView(string name) { return NotifyProxy.Wrap<IEffectChild>(new UnitView(), room.Send); }

        /// <summary>The effect slots as the client reads them (ConfigMgrHelper.GetMagicEffectInfo: EffType above 0, the interval in seconds).</summary>
        public List<MagicEffectInfo> GetMagicEffectInfo(MagicEffect_config c)
        {
            var list = new List<MagicEffectInfo>();
            if (c.EffType1 > 0) list.Add(new MagicEffectInfo((byte)c.EffType1, (byte)c.EffAttrType1, c.EffGrowth1, c.interval1 * 0.001f, c.EffValue1, c.BaseRatio1, c.GrowthRatio1, c.DamageRate1, c.EffDesc1, c.NeedBUFF1));
            if (c.EffType2 > 0) list.Add(new MagicEffectInfo((byte)c.EffType2, (byte)c.EffAttrType2, c.EffGrowth2, c.interval2 * 0.001f, c.EffValue2, c.BaseRatio2, c.GrowthRatio2, c.DamageRate2, c.EffDesc2, c.NeedBUFF2));
            if (c.EffType3 > 0) list.Add(new MagicEffectInfo((byte)c.EffType3, (byte)c.EffAttrType3, c.EffGrowth3, c.interval3 * 0.001f, c.EffValue3, c.BaseRatio3, c.GrowthRatio3, c.DamageRate3, c.EffDesc3, c.NeedBUFF3));
            return list;
        }

        /// <summary>The hit in wire form, sent on as BroadcastHit (the client's JDRWorldPerceptionView does the same).</summary>
        public override void BroadcastHitWrapper(HitInfo hit_info, List<Painer> listHitPainer)
        {
            var info = new PHitInfo
            {
                hit_chunk = (int)hit_info.hit_chunk, attacker_changeHP = hit_info.attacker_changeHP, attacker_energy = hit_info.attacker_energy,
                attacker_hpRate = hit_info.attacker_hpRate, attacker_index = hit_info.attacker_index, hit_data_eff = hit_info.hit_data_eff,
                hit_data_quake = hit_info.hit_data_quake, hit_data_slow = hit_info.hit_data_slow, skillID = hit_info.skillID
            };
            var pps = listHitPainer.Select(t => new PPainer
            {
                change_hp = t.change_hp, dmg = t.dmg, energy = t.energy, grade = t.grade, hit_dir = t.hit_dir.ToList(),
                hit_pos = t.hit_pos.Select(v => (short)v).ToList(), hit_push = t.hit_push, hp_rate = t.hp_rate, idBuff = t.idBuff,
                idSkill = t.idSkill, jump = t.jump, option = (short)t.option, skill_lv = t.skill_lv, uidNetChar = t.uidNetChar,
                unitIndex = t.unitIndex, unit_pos = t.unit_pos.Select(v => (short)v).ToList()
            }).ToList();
            Self.BroadcastHit(info, pps);
        }

        public void CompleteWithResult(List<BattleResult> results, bool time_over) { room.Complete(results); }
    }
}
