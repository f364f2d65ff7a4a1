using System;
using System.Collections.Generic;
using CoreMath;
using EngineCore;
using EngineCore.Simulater;
using FastBuf;
using JDRModel;
using JDRModel.AITree;
using Proto;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.States;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// A fighting unit of the battle: its camp and control, state, attributes and HP, buffs,
    /// skills and targets. The view (IJDRUnitView) holds its position and moves it; the unit
    /// decides and tells the view. Each tick its controllor calls Update, which runs the timers,
    /// picks targets, steps the AI tree and turns the pending operation into a skill.
    /// </summary>
    public partial class JDRUnit : VisableElement<IJDRUnitView>
    {
        public enum CampType : byte
        {
            none = 0,
            Camp1 = 1,
            Camp2 = 2,
            Monster = 3,
            MonsterInPrepare = 4,
            NPC = 5,
            Team_A = 6,
            Team_B = 7,
            Battle_2 = 8,
            Battle_3 = 9,
            bossTower = 10,
            bossTower2 = 11,
        }

        public enum ControlBy : byte
        {
            None = 0,
            User = 1,
            AI = 2,
            Player = 3,
        }

        /// <summary>
        /// SkillA..SkillC and Skill1..Skill5 are each consecutive: the control and the skill
        /// manager count from the first of them, and the unit view counts the skill slots from 3
        /// (values 0 to 2 are no skill). The screen buttons, the keys and the view name the same
        /// operations in their own words; those names are the same values.
        /// </summary>
        public enum PlayerOperation
        {
            None = 0,
            Atk,
            Roll,
            SkillA,
            SkillB,
            SkillC,
            Def,
            TagToA,
            TagToB,
            Jump,
            Skill1,
            Skill2,
            Skill3,
            Skill4,
            Skill5,
            switch_auto,
            _tagout,
            _None = None,
            _attack = Atk,
            _defence = Def,
            Evade = Roll,
            Operaion0 = Atk,
            Operaion1 = SkillA,
            Operaion2 = SkillB,
            Operaion3 = SkillC,
            e_Normal_attack = Atk,
            e_AVOID = Roll,
            e_Skill_X = SkillA,
            e_Skill_C = SkillB,
            e_Skill_V = SkillC,
            e_World_Operate = Jump,
        }

        /// <summary>
        /// The unit view keeps one handler per value, 0 to 10. The battle code and the view name
        /// the same states in their own words; those names are the same values.
        /// </summary>
        public enum State : byte
        {
            Normal = 0,
            Attack,
            Pain,
            StageIn,
            Tagout,
            Blitz,
            Defence,
            Blocking,
            Avoid,
            Dead,
            TempBlocking,
            Locomotion = Normal,
            TagIn = StageIn,
            TagOut = Tagout,
            Warming = Blitz,
            Def = Defence,
            Roll = Avoid,
            Die = Dead,
            DIED = Dead,
        }

        public enum eSetTar : byte
        {
            STAR_DEFAULT = 0,
            STAR_NEAREST,
            STAR_FAREST,
            STAR_STRENGTHH,
            STAR_STRENGTHL,
            STAR_HPH,
            STAR_HPL,
            STAR_RANDOM,
            EnemyAll,
            nearest,
            self_team_ramdom,
        }

        /// <summary>
        /// Skill energy runs from 0 to this.
        /// </summary>
        public const float MAX_SKILL_ENERGY = 100f;
        /// <summary>
        /// Damage of a critical hit before AtkCritical_Ratio is added.
        /// </summary>
        public const float CRITICAL_BASE = 1.5f;
        /// <summary>
        /// How long a hit unit stays in Pain when its action row gives no pain_time.
        /// </summary>
        const float DEFAULT_PAIN_TIME = 0.4f;
        /// <summary>
        /// Seconds between tag-outs of one account when nothing shortens it.
        /// </summary>
        const float TAG_COOL_TIME = 5f;
        /// <summary>
        /// Perfect-guard window after a defence starts.
        /// </summary>
        const float BLOCKING_WINDOW = 0.2f;

        public JDRUnit() : base() { }

        #region identity and config
        public CampType campType = CampType.none;
        public ControlBy control_by = ControlBy.None;
        public long AccountUID;
        public byte AccountLv;
        public Unit_config info;
        public JUnitInfo unitInfo;
        public Monster_config monsterInfo;
        public UnitAction_config actionInfo;
        public int fightPower;
        public bool die_for_finish;
        public int zone = -1;
        public bool summoned;
        public bool boss_summoned;
        /// <summary>
        /// A structure: it never moves and ignores cooldowns.
        /// </summary>
        public bool structMove;
        public Dictionary<byte, byte> guildSkillInfo = new Dictionary<byte, byte>();
        public Dictionary<byte, byte> dictAccountSkill = new Dictionary<byte, byte>();

        public float cooltimeRateOri = 1f;
        public float ablityRatio = 1f;
        public float atkRatio = 1f;
        public float maxhpRatio = 1f;
        public float defenceRatio = 1f;

        /// <summary>
        /// Unit ids below 1000 are heroes; higher ones are monsters.
        /// </summary>
        public bool IsHero
        {
            get { return info != null && info.UnitID < 1000; }
        }

        /// <summary>
        /// A monster some monster group names as its boss.
        /// </summary>
        public bool isBoss { get; private set; }

        public WorldPerception _world
        {
            get { return Controllor == null ? null : Controllor.Perception as WorldPerception; }
        }
        #endregion

        #region runtime state
        public State state { get; private set; }
        float timeStateStart;
        bool enabled;

        /// <summary>
        /// A unit out of the fight (a reserve, a monster waiting for its node) is disabled: it does
        /// not act and cannot be targeted.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                Enable = value;
                if (ElementView != null)
                    ElementView.SetVisable(value);
            }
        }

        public AITreeRoot AIRoot;
        public readonly JDRUnitControl myControl = new JDRUnitControl();
        public event OnEventHandle EventHandles;

        public float hp;
        public float hpMax;
        float skillEnergy;
        public float skenergy_reco_ratio = 1f;

        public float CurSkillEnergy
        {
            get { return skillEnergy; }
        }

        public float[] buffVal = new float[(int)LJAttrTypeEnum.ClientMax + 1];
        public float[] buffInterval = new float[(int)LJAttrTypeEnum.ClientMax + 1];
        public float[] attrData = new float[(int)LJAttrTypeEnum.ClientMax + 1];
        public Dictionary<int, JDRBuff> dicBuffs = new Dictionary<int, JDRBuff>();
        public List<int> triggerSigns = new List<int>();
        readonly Dictionary<int, float> affectEffects = new Dictionary<int, float>();

        public float critical_ratio;
        public float criticalAttack_ratio = CRITICAL_BASE;
        public float immuneCritical_ratio;
        public float parry_reduceDmg;
        public float slowDown;

        public bool def_mode;
        public bool god_mode;
        public bool tuff_mode;
        public bool tryBlocking;
        public float timeToTuff;
        public bool sheep;
        bool ghost;
        bool motionStopped;
        float shield;

        public JDRUnit tarBest;
        public JDRUnit tarNearest;
        public JDRUnit aiTarget;
        /// <summary>
        /// The unit that hit this one last.
        /// </summary>
        public JDRUnit lastAttacker;
        public eSetTar TargetWay = eSetTar.STAR_DEFAULT;
        public byte[] randTargetKeyArray;
        public float timeStayTarget;
        public bool stayValideTarget;
        public GVector3 fake_pos = GVector3.zero;

        public float radiusHit = 0.5f;
        public List<BoundReal> listBound = new List<BoundReal>();
        public List<int> listLifeEff = new List<int>();
        readonly List<JDRRichClone> listRich = new List<JDRRichClone>();
        readonly Dictionary<string, float> hitRecords = new Dictionary<string, float>();

        public float jumpBegin = -1f;
        float airEnd = -1f;
        float airHeight;
        public float last_nor_hit_time;
        public float add_to_penalty_def;
        public float angle_speed_attack;
        GVector3 curOpDir = GVector3.zero;
        GVector3? moveDir;
        float freeMoveEnd = -1f;

        float lifeTimerStart = -1f;
        float lifeTimerLength;
        public bool stop_life_timer;

        bool charging;
        float chargeStart;
        float chargeLength;
        public float charge_max_power;
        #endregion

        #region skills
        public JDRSkill CurSkill { get; private set; }
        public int CurSkillId { get; private set; }
        public bool isMaintainAni;
        public List<short> AtkIndexList = new List<short>();
        readonly List<int> skillIds = new List<int>();
        public Dictionary<int, UnitSkill_config> atk_info = new Dictionary<int, UnitSkill_config>();
        public Dictionary<int, UnitSkill_config> skill_info = new Dictionary<int, UnitSkill_config>();
        /// <summary>
        /// Charge multiplier per skill id; basic attacks share key 0.
        /// </summary>
        public Dictionary<int, float> charged_power = new Dictionary<int, float>();
        public Dictionary<int, float> skill_add_damage = new Dictionary<int, float>();
        public Dictionary<int, float> skill_damage_rate = new Dictionary<int, float>();
        public Dictionary<int, float> skill_damage_ratio = new Dictionary<int, float>();
        readonly Dictionary<int, float> dictCoolStart = new Dictionary<int, float>();
        readonly List<TriggerSkillInfo> triggerSkills = new List<TriggerSkillInfo>();
        readonly Dictionary<int, float> triggerLastTime = new Dictionary<int, float>();
        readonly Dictionary<int, int> triggerTimes = new Dictionary<int, int>();
        float rollCoolStart = float.MinValue;
        float defCoolStart = float.MinValue;
        int npcBuffSkill = -1;
        #endregion

        float Now
        {
            get { return _world == null ? 0f : _world.timeSinceLevelLoad; }
        }

        /// <summary>
        /// Resets every runtime value, so a pooled unit starts its next battle clean.
        /// </summary>
        public void InitData()
        {
            state = State.Normal;
            enabled = false;
            Enable = false;
            hp = 0f;
            hpMax = 0f;
            skillEnergy = 0f;
            skenergy_reco_ratio = 1f;
            Array.Clear(buffVal, 0, buffVal.Length);
            Array.Clear(buffInterval, 0, buffInterval.Length);
            Array.Clear(attrData, 0, attrData.Length);
            dicBuffs.Clear();
            triggerSigns.Clear();
            affectEffects.Clear();
            def_mode = god_mode = tuff_mode = tryBlocking = sheep = ghost = motionStopped = false;
            timeToTuff = 0f;
            shield = 0f;
            tarBest = tarNearest = aiTarget = lastAttacker = null;
            TargetWay = eSetTar.STAR_DEFAULT;
            randTargetKeyArray = null;
            timeStayTarget = 0f;
            listLifeEff.Clear();
            listRich.Clear();
            hitRecords.Clear();
            jumpBegin = -1f;
            airEnd = -1f;
            moveDir = null;
            freeMoveEnd = -1f;
            lifeTimerStart = -1f;
            stop_life_timer = false;
            charging = false;
            charge_max_power = 0f;
            CurSkill = null;
            CurSkillId = -1;
            isMaintainAni = false;
            AtkIndexList = new List<short>();
            skillIds.Clear();
            atk_info.Clear();
            skill_info.Clear();
            charged_power.Clear();
            skill_add_damage.Clear();
            skill_damage_rate.Clear();
            skill_damage_ratio.Clear();
            dictCoolStart.Clear();
            triggerSkills.Clear();
            triggerLastTime.Clear();
            triggerTimes.Clear();
            rollCoolStart = defCoolStart = float.MinValue;
            npcBuffSkill = -1;
            summoned = boss_summoned = structMove = die_for_finish = false;
            zone = -1;
            guildSkillInfo.Clear();
            dictAccountSkill.Clear();
        }

        /// <summary>
        /// Attributes arrive in the network scale (x1000). They become the base values the buffs
        /// add to.
        /// </summary>
        public void PutAttrData(Dictionary<int, long> attrs)
        {
            if (attrs == null)
                return;
            foreach (var pair in attrs)
            {
                if (pair.Key < 0 || pair.Key >= attrData.Length)
                    continue;
                attrData[pair.Key] = BattleBuffUtil.RealAttrVal(pair.Value);
                buffVal[pair.Key] = attrData[pair.Key];
            }
            CalcAbility();
        }

        /// <summary>
        /// Hit shapes from the action row's bound column ("bone|radius|bone_ex|x,y,z|x,y,z", several
        /// joined by ';'); without one, a sphere of the unit's radius (Unit_config.radius in cm).
        /// </summary>
        public void BuildBound(float scale)
        {
            var view = _world.View;
            view.ReleaseBoundReal(listBound);
            listBound.Clear();
            float radius = info != null && info.radius > 0 ? info.radius / 100f : 0.5f;
            string bounds = actionInfo == null ? null : actionInfo.bound;
            if (!string.IsNullOrEmpty(bounds) && bounds != "-1")
            {
                foreach (var b in bounds.Split(';'))
                {
                    if (b.Trim().Length == 0)
                        continue;
                    BoundReal real = view.GetBoundReal();
                    real.Set(scale, b.Trim());
                    listBound.Add(real);
                }
            }
            if (listBound.Count == 0)
            {
                BoundReal real = view.GetBoundReal();
                real.Set(scale, "root|" + radius.ToString(System.Globalization.CultureInfo.CurrentCulture) + "||0,0,0|0,0,0");
                listBound.Add(real);
            }
            radiusHit = radius * scale;
        }

        /// <summary>
        /// Height of the body: the top of the highest bound.
        /// </summary>
        public float Height
        {
            get
            {
                float h = 0f;
                foreach (var b in listBound)
                    h = Math.Max(h, Math.Max(b.pos.y, b.pos_ex.y) + b.radius);
                return h;
            }
        }

        protected override void OnJoinState()
        {
            base.OnJoinState();
            SetupSkills();
            isBoss = false;
            if (monsterInfo != null)
            {
                foreach (MonsterGroup_config g in ConfigMgr.getInstance().getList<MonsterGroup_config>())
                {
                    if (g.Boss == monsterInfo.UnitID)
                    {
                        isBoss = true;
                        break;
                    }
                }
            }
            CalcAbility();
            hp = hpMax;
            ChangeState(State.Normal, false);
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            if (AIRoot != null)
                AIRoot.Stop();
        }

        /// <summary>
        /// Sends the view the unit's starting HP, energy, skills and cooldowns.
        /// </summary>
        public void SendInitData()
        {
            var data = new UnitBaseData();
            data.hpMax = (int)Math.Ceiling(hpMax);
            data.hp = (int)Math.Ceiling(hp);
            data.skillEnergyMax = (byte)MAX_SKILL_ENERGY;
            data.skillEnergy = (byte)skillEnergy;
            var cools = new Dictionary<int, float>();
            foreach (var id in skillIds)
            {
                float start;
                cools[id] = dictCoolStart.TryGetValue(id, out start) ? start : float.MinValue;
                data.cool_start_time.Add(cools[id]);
            }
            ElementView.SetInitData(data, new List<int>(skillIds), cools);
        }

        /// <summary>
        /// Switches between user and AI control; the caller then gives the unit its tree.
        /// </summary>
        public void SwitchAiControl()
        {
            control_by = control_by == ControlBy.User ? ControlBy.AI : ControlBy.User;
            myControl.Controy_By = control_by;
            ElementView.SetControlBy(control_by);
        }

        public void ChangeState(State s, bool notify)
        {
            state = s;
            timeStateStart = Now;
            if (notify || s == State.Die)
                ElementView.SetState(s);
        }

        void RaiseEvent(UnitEventType type)
        {
            var handles = EventHandles;
            if (handles != null)
                handles(type);
        }

        public void Update(GTime time)
        {
            if (Died())
                return;
            float now = time.Time;
            UpdateStateTimers(now);
            UpdateTimers(now);
            SelectTargetUpdate();
            if (AIRoot != null)
                AIRoot.Tick();
            myControl.CheckAtk(false);
        }

        void UpdateStateTimers(float now)
        {
            float elapsed = now - timeStateStart;
            switch (state)
            {
                case State.Pain:
                    float pain = actionInfo != null && actionInfo.pain_time > 0f ? actionInfo.pain_time : DEFAULT_PAIN_TIME;
                    if (elapsed >= pain)
                        ChangeState(State.Normal, true);
                    break;
                case State.Blocking:
                case State.TempBlocking:
                    float block = actionInfo != null && actionInfo.blocking_time > 0f ? actionInfo.blocking_time : DEFAULT_PAIN_TIME;
                    if (elapsed >= block)
                        ChangeState(State.Normal, true);
                    break;
                case State.TagIn:
                    if (CurSkill == null && elapsed >= (actionInfo == null ? 0f : actionInfo.tagin_time))
                        ChangeState(State.Normal, true);
                    break;
                case State.TagOut:
                    if (CurSkill == null && elapsed >= (actionInfo == null ? 0f : actionInfo.tagout_time))
                    {
                        ChangeState(State.Normal, false);
                        Enabled = false;
                    }
                    break;
            }
            if (tryBlocking && state == State.Def && elapsed > BLOCKING_WINDOW)
                tryBlocking = false;
        }

        void UpdateTimers(float now)
        {
            if (airEnd > 0f && now >= airEnd)
            {
                airEnd = -1f;
                jumpBegin = -1f;
                ElementView.SetHeightWithoutSync(0f);
            }
            if (lifeTimerStart >= 0f && (stop_life_timer || now - lifeTimerStart >= lifeTimerLength))
            {
                lifeTimerStart = -1f;
                ElementView.EndLifeTimer();
            }
            if (charging && (now - chargeStart >= chargeLength || (control_by == ControlBy.User && myControl.GetOperator() == PlayerOperation.None)))
                EndCharge(now);
            if (hitRecords.Count > 0)
            {
                var over = new List<string>();
                foreach (var pair in hitRecords)
                {
                    if (pair.Value <= now)
                        over.Add(pair.Key);
                }
                foreach (var k in over)
                    hitRecords.Remove(k);
            }
            if (listRich.Count > 0)
            {
                GTime t = _world.View.Simulater.Now;
                foreach (var rich in listRich.ToArray())
                    rich.Update(t);
            }
        }

        /// <summary>
        /// Picks tarBest and tarNearest, unless a stay-target window keeps the current one.
        /// </summary>
        void SelectTargetUpdate()
        {
            if (timeStayTarget > Now && tarBest != null && (!stayValideTarget || (!tarBest.Died() && tarBest.Enabled)))
                return;
            JDRUnit best, nearest;
            float distBest, distSqr;
            _world.SearchTarget(this, out best, out nearest, out distBest, out distSqr, false);
            if (best != tarBest)
                ElementView.SetTargetBest(best == null ? -1 : best.Index);
            tarBest = best;
            tarNearest = nearest;
        }

        public override void PoolClear()
        {
            myControl.PoolClear();
            EventHandles = null;
            AIRoot = null;
            InitData();
            base.PoolClear();
        }
    }
}
