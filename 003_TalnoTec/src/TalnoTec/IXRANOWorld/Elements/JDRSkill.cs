/*
 * Runs a unit's skill as a timeline of keyed events read from an XML file. JDRSkill picks an event
 * resource name from its skill type and the unit's action config, looks up the JDRSkillEvent
 * cached under that key in XmlDocConfigManager (loading the file on a miss), and records the world
 * time at which playback started. Each Update passes the elapsed time to JDRSkillEvent.Update,
 * which runs every key whose time has passed and advances the skill's idxEvtKey; IsEnd compares
 * that index with the key count. BeginSkill and EndSkill pair up through the attached flag to
 * notify the unit and the view, and PoolClear and PoolInit reset and refill the object for reuse.
 */
using System.Collections.Generic;
using System;
using JDRModel;
using System.Xml;
using Proto;
using FastBuf;
using System.Linq;

namespace TalnoTec.IXRANOWorld.Elements
{
    public class JDRSkill : EngineCore.Simulater.GObject
    {
        public const int DefSkillID = -2;                       //防御技能ID
        public const int RollSkillID = -3;                      //闪避技能ID
        public const int TagInSkillID = -4;                     //出场技能ID
        public const int TagOutkillID = -5;                     //下场技能ID

        public JDRSkillType type;
        public int TypeId;//自身的类型编号
        public JDRUnit Unit = null;//所属单位
        /// <summary>
        /// Loaded only for the Normal type; other types keep null, so ToString falls back to Index.
        /// </summary>
        private UnitSkill_config skillConfig = null;

        private JDRSkillManager SkillManager;
        private JDRSkillEvent nowEvt = null;//当前进行到那个技能段落
        private float timeStartEvt = 0;//技能开始播放的时间
        /// <summary>
        /// -1 means no key has run yet; the next key JDRSkillEvent.Update tries is always idxEvtKey
        /// + 1.
        /// </summary>
        private int idxEvtKey = -1;//当前执行到的事件关键帧索引

        public int AIHashCode;//AI哈希值
        public float timeStartCharge = 0;//蓄力开始时间
        public float timeEndCharge = 0;//蓄力结束时间
        public float charge_max_power = 0;//蓄力倍率

        public UnitSkill_config Config { get { return skillConfig; } }

        /// <summary>
        /// Has no controller and does not call InitSkill, so no event is loaded and nothing plays.
        /// </summary>
        public JDRSkill(int id) : base()
        {
            TypeId = id;
        }

        /// <summary>
        /// Loads the event and starts playback at once, so the controller's Perception must already
        /// be a WorldPerception for Play to read the world time.
        /// </summary>
        public JDRSkill(int id, JDRUnit unit, JDRSkillType type, EngineCore.Simulater.GControllor controllor, JDRSkillManager manager) : base(controllor)
        {
            TypeId = id;
            Unit = unit;
            SkillManager = manager;
            this.type = type;

            InitSkill();
        }

        private void InitSkill()
        {
            string nameSkill = "";
            // Each branch yields a resource name; Roll and TagIn have built-in defaults that the
            // unit's action config can override, while Def always uses its default.
            if (this.type == JDRSkillType.Normal)
            {
                // Both failures here return before Play, so nowEvt, idxEvtKey and timeStartEvt
                // keep whatever values they held before.
                skillConfig = CommonData.ConfigMgr.getInstance().getByEntry<UnitSkill_config>(TypeId);
                if (skillConfig == null)
                {
                    JDRModel.JDRDebug.LogError("can not found skill config. " + TypeId);
                    return;
                }
                if (string.IsNullOrEmpty(skillConfig.Res_Evt))
                {
                    JDRModel.JDRDebug.LogError("can not found skill xml. " + TypeId);
                    return;
                }
                nameSkill = skillConfig.Res_Evt;
            }
            else if (this.type == JDRSkillType.Roll)
            {
                nameSkill = "common_roll";
                if (Unit != null)
                {
                    var action = CommonData.ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(Unit.info.ActionID);
                    if (action != null)
                    {
                        if (!string.IsNullOrEmpty(action.Roll_Res_Evt))
                            nameSkill = action.Roll_Res_Evt;
                    }
                }
            }
            else if (this.type == JDRSkillType.TagIn)
            {
                nameSkill = "common_tagin";
                if (Unit != null)
                {
                    var action = CommonData.ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(Unit.info.ActionID);
                    if (action != null)
                    {
                        if (!string.IsNullOrEmpty(action.Tagin_Res_Evt))
                            nameSkill = action.Tagin_Res_Evt;
                    }
                }
            }
            else if (this.type == JDRSkillType.Def)
            {
                nameSkill = "common_def";
            }
            else if (this.type == JDRSkillType.TagOut)
            {
                // TagOut has no default name, so without a non-empty Tagout_Res_Evt the name stays
                // empty and the error below is logged.
                if (Unit != null)
                {
                    var action = CommonData.ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(Unit.info.ActionID);
                    if (action != null)
                    {
                        if (!string.IsNullOrEmpty(action.Tagout_Res_Evt))
                            nameSkill = action.Tagout_Res_Evt;
                    }
                }
            }
            if (string.IsNullOrEmpty(nameSkill))
            {
                JDRModel.JDRDebug.LogError("load : resEvt is empty!");
            }


            // Heroes and other units read from separate folders, e.g. a hero's roll with no
            // override becomes "Unit/Event/common_roll".
            string keySpace = Unit != null && Unit.IsHero ? "Unit/Event/" : "Unit/EventMonster/";

            string keyEvent = keySpace + nameSkill;

            JDRSkillEvent evt = null;
            if (!CommonData.XmlDocConfigManager.S.TryToGetEventKey(keyEvent, out evt))
            {
                // Cache miss: the file path is resolved and, if found, parsed and added to the
                // cache under the same key.
                string path = JDRModel.JDRResourceManager.LoadFromDataPath(keyEvent, ".xml");
                if (string.IsNullOrEmpty(path))
                {
                    JDRDebug.LogWarning("can not found '" + keyEvent + "' skill");
                }
                else
                {
                    evt = CommonData.XmlDocConfigManager.S.AddEventKey(keyEvent, path);
                    if (evt == null)
                    {
                        JDRModel.JDRDebug.LogWarning(keyEvent + " can't loaded!");
                    }
                }
            }

            // May be null if loading failed; Update then does nothing and IsEnd stays false.
            nowEvt = evt;

            Play();
        }

        //登记技能产生的效果
        public void AddEffect(JDREffect effect)
        {
            // The id is the effect's position in the list before adding, e.g. the first effect
            // gets 0 and the third gets 2.
            effect.skill_gen_id = effects.Count;
            effects.Add(effect.Index);
        }
        //设置播到技能的那个时段
        public void SetAniPos(float pos)
        {
            // Moves the start time back so GetAniPos returns pos right away, e.g. world time 10
            // and pos 2 give a start of 8.
            timeStartEvt = _world.timeSinceLevelLoad - pos;
        }
        //获得技能播到什么时段了
        public float GetAniPos()
        {
            return _world.timeSinceLevelLoad - timeStartEvt;
        }
        //为了配合反向播放
        public void ReverseSkill(float pos)
        {
            if (nowEvt != null)
            {
                SetAniPos(pos);
                // Rewinds the key index so that keys timed at or after pos run again on later
                // updates.
                nowEvt.Reverse(ref idxEvtKey, pos);
            }
        }
        //播放技能
        public void Play()
        {
            // Restarts from the first key, measuring elapsed time from now.
            idxEvtKey = -1;
            timeStartEvt = _world.timeSinceLevelLoad;
        }
        //更新技能
        public void Update()
        {
            // The index is passed by ref, so the event writes its progress straight into this
            // skill's field.
            if (nowEvt != null && Unit != null)
                nowEvt.Update(ref idxEvtKey, _world.timeSinceLevelLoad - timeStartEvt, Unit, SkillManager, this);
        }

        public bool IsEnd()
        {
            // True once the last key has run, or at once for an event with no keys.
            if (nowEvt != null && nowEvt.IsEndIdx(idxEvtKey))
                return true;
            return false;
        }

        public void OnDestroy()
        {
            // EndSkill runs first so the unit and view are told before the object is destroyed.
            EndSkill();
            Destroy(this);
        }

        public JDRSkillEvent GetEvent()
        {
            return nowEvt;
        }

        /// <summary>
        /// Null if the controller's perception is not a WorldPerception.
        /// </summary>
        private States.WorldPerception _world { get { return Controllor.Perception as States.WorldPerception; } }

        protected override void OnJoinState()
        {
            base.OnJoinState();
        }

        public void BeginSkill()
        {
            Unit.OnSkillBegin(TypeId, this);
            // Pre-operate times of 0.0000001 or less are sent as exactly 0.
            float preoprate = Unit.myControl.PreOperateTime > 0.0000001f ? Unit.myControl.PreOperateTime : 0;
            if (Unit.randTargetKeyArray == null)
            {
                // The target index is -1 when the unit has no AI target; the random variant also
                // passes the unit's random target keys.
                _world.View.StartSkill(TypeId, Unit.Index, Unit.aiTarget == null ? -1 : Unit.aiTarget.Index, Index, preoprate, (PVector2)Unit.ElementView.GetDir());
            }
            else
            {
                _world.View.StartSkillRandom(TypeId, Unit.Index, Unit.aiTarget == null ? -1 : Unit.aiTarget.Index, Index, preoprate, (PVector2)Unit.ElementView.GetDir(), Unit.randTargetKeyArray.ToList());
            }
            // Marks the skill as started so EndSkill acts only once per BeginSkill.
            attached = true;
        }

        public void EndSkill()
        {
            // Guarded by attached, so repeated calls, or a call without BeginSkill, do nothing.
            if (attached)
            {
                AIHashCode = 0;
                attached = false;
                if (Unit != null)
                    Unit.OnSkillEnd(this, true);

                _world.View.StopSkill(Index);
            }
        }

        public override bool IsRealEnd()
        {
            // Also waits until no references remain.
            return base.IsRealEnd() && RefCount < 1;
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            _world.View.ReleaseSkill(this);
        }

        public override string ToString()
        {
            if (skillConfig != null)
                return string.Format("id:{0}", skillConfig.SkillID);
            return string.Format("{0}", Index);
        }
        /// <summary>
        /// 池清空
        /// </summary>
        public override void PoolClear()
        {
            // The unit is told before the reference is cleared, because the reset below nulls it.
            if (Unit != null)
            {
                Unit.PoolSkillEnd(this);
            }
            Unit = null;
            attached = false;
            AIHashCode = 0;
            skillConfig = null;
            SkillManager = null;
            nowEvt = null;
            effects.Clear();
            timeStartEvt = 0;
            idxEvtKey = -1;
            timeStartCharge = 0;
            timeEndCharge = 0;
            charge_max_power = 0;

            base.PoolClear();
        }
        /// <summary>
        /// 池分配
        /// </summary>
        /// <param name="paras"></param>
        public override void PoolInit(params object[] paras)
        {
            // Reads only indexes 1 to 3 of paras; TypeId is not set here, so it must already hold
            // the wanted id before InitSkill uses it for the Normal type.
            base.PoolInit(paras);
            Unit = (JDRUnit)paras[1];
            SkillManager = (JDRSkillManager)paras[2];
            this.type = (JDRSkill.JDRSkillType)paras[3];
            InitSkill();
        }
        #region DATA

        /// <summary>
        /// Holds the Index of each registered effect in registration order; an effect's
        /// skill_gen_id is its position here.
        /// </summary>
        private List<int> effects = new List<int>(32);

        private bool attached = false;
        #endregion


        /// <summary>
        /// Each alias shares the value of the kind it names, so e.g. Dodge == Roll is true and a
        /// switch cannot list both.
        /// </summary>
        public enum JDRSkillType
        {
            Normal, Roll, Def, TagIn, TagOut,
            // The unit and skill views name the same kinds in their own words.
            Soldier = Normal, Avoid = Roll, Dodge = Roll, Defence = Def, Defend = Def, Tagin = TagIn, Transform = TagOut
        }
    }

    /// <summary>
    /// Parsed from an XML document whose root children are Key, Option and TheEnd elements; the key
    /// list is then read by index through the ref index that each skill owns.
    /// </summary>
    public class JDRSkillEvent
    {
        public HashSet<string> listEff { get; private set; }
        public HashSet<string> listSndHeadBody { get; private set; }
        public HashSet<string> listSndHeadRes { get; private set; }
        public HashSet<string> listSndPure { get; private set; }
        public int num_make_eff { get; private set; }
        public float range { get; private set; }

        /// <summary>
        /// Keys in document order; Update and Reverse assume their times do not decrease.
        /// </summary>
        private List<JDREventKey> listKey { get; set; }

        public JDRSkillEvent(XmlDocument doc)
        {
            listEff = new HashSet<string>();
            listSndHeadBody = new HashSet<string>();
            listSndHeadRes = new HashSet<string>();
            listSndPure = new HashSet<string>();
            num_make_eff = 0;

            range = 0;

            listKey = new List<JDREventKey>();

            XmlElement root = doc.DocumentElement;
            XmlNodeList list = root.ChildNodes;
            bool hasRange = false;
            bool breakParse = false;
            // Time of the latest charge key so far; MaxValue means none has been seen, so no
            // effect is marked.
            float chargetime = float.MaxValue;
            foreach (XmlNode node in list)
            {
                // After TheEnd, the remaining nodes are skipped rather than parsed.
                if (breakParse) continue;

                if (node.GetType() == typeof(XmlElement))
                {
                    XmlElement e = (XmlElement)node;
                    string tag = e.Name;
                    if (tag.StartsWith("Key"))
                    {
                        JDREventKey key = new JDREventKey(e);

                        if (key.key == "make_eff")
                        {
                            // Each effect key gets a serial id by document order: 0, 1, 2 and so
                            // on.
                            key.Setmake_eff_uid(num_make_eff);
                            this.listEff.Add(key.cmds[0]);
                            num_make_eff++;
                            // Marks an effect timed at or after a charge key that came earlier in
                            // the document.
                            if (chargetime <= key.time)
                                key.AddValue("after_charge", 0);
                        }
                        else if (key.key == "audio")
                        {
                            string snd = key.cmds[0];
                            // Sounds are sorted by the key's flags; a plain sound with rand_ex
                            // also records a name with "ex" appended.
                            if (key.Contains("head_res"))
                            {
                                listSndHeadRes.Add(snd);
                            }
                            else if (key.Contains("head_body"))
                            {
                                listSndHeadBody.Add(snd);
                            }
                            else
                            {
                                listSndPure.Add(snd);
                                if (key.Contains("rand_ex"))
                                {
                                    listSndPure.Add(snd + "ex");
                                }
                            }
                        }
                        if (key.key == "charge")
                            chargetime = key.values[0];
                        listKey.Add(key);
                        // Only the first push key with at least two values counts, e.g. values 2
                        // and 1.5 give 2 * 0.5 + 1.5 = 2.5.
                        if (!hasRange && key.key == "push")
                        {
                            if (key.values.Length > 1)
                            {
                                hasRange = true;
                                range = key.values[0] * 0.5f + key.values[1];
                            }
                        }
                    }
                    else if (tag.StartsWith("Option"))
                    {
                        if (e.HasAttribute("Range"))
                        {
                            // Overwrites range without setting hasRange, so a later qualifying
                            // push key can still replace it.
                            range = float.Parse(e.GetAttribute("Range"));
                        }
                    }
                    else if (tag.StartsWith("TheEnd"))
                    {
                        breakParse = true;
                    }
                    else
                    {
                        JDRModel.JDRDebug.LogError("Unknown event '" + tag + "'");
                    }

                }
                else if (node.GetType() == typeof(XmlComment))
                {
                }
                else
                {
                    // Any node other than an element or comment is reported.
                    JDRModel.JDRDebug.LogError("Something wrong!!!");
                }
            }
        }

        public float GetTime(int idx)
        {
            // Indexes outside the key list give 0 rather than throwing.
            if (idx < 0 || idx >= listKey.Count)
            {
                return 0f;
            }

            return listKey[idx].time;
        }

        public void Reverse(ref int idxLast, float elapsed)
        {
            // Accepts idxLast from 0 up to Count; -1 means nothing has run, so there is nothing to
            // rewind.
            if (idxLast < 0 || idxLast > this.listKey.Count)
            {
                return;
            }

            // Treats idxLast itself as not yet run and steps back past keys timed at or after
            // elapsed, e.g. times 0, 0.5, 1.0, idxLast 2 and elapsed 0.3 give idxLast 0.
            int now = idxLast - 1; // curKey

            while (now > -1 && elapsed <= this.listKey[now].time)
            {
                now -= 1;
            }

            idxLast = now;
        }

        public void Update(ref int idxLast, float elapsed, JDRUnit unit, JDRSkillManager manager, JDRSkill skill)
        {
            int next = idxLast + 1; // nextKey

            // Nothing to do once the last key has run.
            if (next > this.listKey.Count - 1)
            {
                return;
            }

            while (elapsed >= listKey[next].time)
            {
                // Reached a key but still before its repeat time: the index jumps back by
                // values[0] keys, e.g. next 5 with values[0] 2 sets idxLast to 2, so key 3 is
                // tried next.
                if (elapsed < this.listKey[next].time_to_repeat)
                {
                    idxLast = next - 1 - (int)this.listKey[next].values[0];
                    return;
                }

                idxLast = next;
                // Runs with the caller's unit, manager and skill; the other arguments are passed
                // as null.
                listKey[next].Run(manager, unit, null, null, skill, null);
                // idxLast aliases the skill's idxEvtKey, so if Run moved that field backward, e.g.
                // through ReverseSkill, stop and resume from there next update.
                if (idxLast < next)
                {
                    return;
                }


                next += 1;
                if (next > this.listKey.Count - 1)
                {
                    return;
                }
            }
        }

        public bool IsEndIdx(int idxLast)
        {
            // True when no key is left after idxLast, including an empty list with idxLast -1.
            if (idxLast + 1 > this.listKey.Count - 1)
            {
                return true;
            }

            return false;

        }
    }

}
