/*
 * Plays keyframed visual effects. JDREffect keeps a tree of named EffectChild objects built
 * through LinkChild. Attach then creates one pooled Animator per EffAni track, and each Update
 * turns the world clock into elapsed time and hands it to every Animator. An Animator either
 * interpolates between keys and writes the result through a delegate chosen in Init, or steps
 * through discrete keys for Active and Event tracks and fires skill events. Init must set
 * transUnit before LinkChild handles UnitRef, UnitRefPos or Link_ parents, and children must be
 * linked before Attach looks them up by name.
 */
using System;
using System.Collections.Generic;
using EngineCore.Simulater;
using EngineCore;
using CoreMath;
using JDRModel;
using TalnoTec.IXRANOWorld.States;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// Plays one EffAni track on one EffectChild and is reused through the object pool, so every
    /// field set in Init is reset in PoolClear.
    /// </summary>
    public class Animator : ObjectPoolBase
    {
        /// <summary>
        /// Init calls AddRef on this child and PoolClear calls DecRef, so the count stays balanced
        /// for the Animator's pooled lifetime.
        /// </summary>
        public EffectChild target;
        /// <summary>
        /// Second child found by the track's extra name. Only AdjustArrive reads it, as the
        /// destination.
        /// </summary>
        public EffectChild extra;
        public JDRUnit unit;
        public JDREffectTemplate.EffAni ani;

        /// <summary>
        /// Writer picked from ani.type in Init. It copies lastValues onto the target.
        /// </summary>
        Action adjust;

        /// <summary>
        /// In smooth mode this is the upper key of the current segment. In event mode it is the
        /// last key already handled, where -1 means none yet.
        /// </summary>
        int idxUpper = 0;

        bool end = false;

        bool eventCheck = false;
        /// <summary>
        /// Key being handled in Event mode. AdjustEventKey reads it, so it must be set before
        /// adjust runs.
        /// </summary>
        JDREventKey eventKey;
        JDRSkillManager Manager;

        /// <summary>
        /// AdjustArrive records the target's world position on its first call and blends away from
        /// that point afterwards.
        /// </summary>
        bool getPosStart = false;
        GVector3 posStart = GVector3.zero;

        /// <summary>
        /// Sum of the loop lengths already played. For example, with loopLength 2 and two rewinds,
        /// elapsed 5.3 becomes local time 1.3.
        /// </summary>
        float loopPitch = 0f;

        /// <summary>
        /// Holds one slot per value channel. The slots start at float.MaxValue so the first
        /// interpolated frame always counts as a change and triggers adjust.
        /// </summary>
        List<float> lastValues = new List<float>(32);

        /// <summary>
        /// Plain constructor. The pool uses the parameterless one and calls Init afterwards.
        /// </summary>
        public Animator(EffectChild effect, JDRSkillManager manager, JDREffectTemplate.EffAni aniTo)
        {
            Init(effect, manager, aniTo);
        }

        public void Init(EffectChild effect, JDRSkillManager manager, JDREffectTemplate.EffAni aniTo)
        {
            target = effect;
            effect.AddRef();
            Manager = manager;
            unit = effect.owner.transUnit;

            ani = aniTo;

            // An empty extra name leaves extra null. Otherwise the name is looked up among the
            // owner's children.
            if (ani.extra.Length > 0)
            {
                extra = target.owner.GetChild(ani.extra);
            }

            // The channel count comes from the first key, so ani.listKey must hold at least one
            // key.
            for (int i = 0; i < ani.listKey[0].values.Length; i++)
            {
                lastValues.Add(float.MaxValue);
            }

            // Event-style tracks start at -1, so key 0 is the first one tested against elapsed.
            eventCheck = ani.type == AniType.Active || ani.type == AniType.Event;
            if (eventCheck)
            {
                idxUpper = -1;
            }

            switch (ani.type)
            {
                case AniType.Pos:
                    adjust = AdjustPosKey;
                    break;
                case AniType.PosX:
                    adjust = AdjustPosXKey;
                    break;
                case AniType.PosY:
                    adjust = AdjustPosYKey;
                    break;
                case AniType.PosZ:
                    adjust = AdjustPosZKey;
                    break;
                case AniType.Scale:
                    adjust = AdjustScaleKey;
                    break;
                case AniType.ScaleX:
                    adjust = AdjustScaleXKey;
                    break;
                case AniType.ScaleY:
                    adjust = AdjustScaleYKey;
                    break;
                case AniType.ScaleZ:
                    adjust = AdjustScaleZKey;
                    break;
                case AniType.Rot:
                    adjust = AdjustRotKey;
                    break;
                case AniType.Euler:
                    adjust = AdjustEulerKey;
                    break;
                case AniType.Rate:
                    adjust = AdjustRateKey;
                    break;
                case AniType.Arrive:
                    adjust = AdjustArrive;
                    break;
                case AniType.Alpha:
                    adjust = AdjustAlphaKey;
                    break;
                case AniType.UV:
                    adjust = AdjustUVKey;
                    break;
                case AniType.TexScale:
                    adjust = AdjustTexScaleKey;
                    break;
                case AniType.TexOffset:
                    adjust = AdjustTexOffsetKey;
                    break;
                case AniType.Active:
                    adjust = AdjustActiveKey;
                    break;
                case AniType.Event:
                    adjust = AdjustEventKey;
                    break;
            }
        }

        /// <summary>
        /// elapsed is measured from the owning effect's start. Subtracting loopPitch gives the time
        /// within the current loop pass.
        /// </summary>
        public void Update(float elapsed)
        {
            if (end)
            {
                return;
            }
            if (!eventCheck)
            {
                _update_smooth(elapsed - loopPitch);
            }
            else
            {
                _update_event(elapsed - loopPitch);
            }
        }

        /// <summary>
        /// Restarts the key index and adds one loop length to loopPitch, so later frames see local
        /// time begin again near zero.
        /// </summary>
        void _rewind()
        {
            idxUpper = eventCheck ? -1 : 0;
            loopPitch += ani.loopLength;
        }

        /// <summary>
        /// Fires every key whose time has passed since the last call, in order, so several keys
        /// crossed in one frame all run. Once the last key has been handled, a later call rewinds
        /// only when the target loops; otherwise the track stays idle.
        /// </summary>
        void _update_event(float elapsed)
        {
            if (target == null)
                return;
            var nextIndex = idxUpper + 1;
            if (nextIndex > ani.listKey.Count - 1)
            {
                // 键间隔比较小或者循环了
                if (target.loop)
                {
                    _rewind();
                }
            }
            else if (nextIndex < 0 || nextIndex > ani.listKey.Count)
            {
                JDRDebug.LogError("EventKey Index Out of Range!!!!!! ");
            }
            else
            {
                while (elapsed >= ani.listKey[nextIndex].time)
                {
                    idxUpper = nextIndex;

                    bool matchOnceInput = false;
                    if (ani.type == AniType.Event)
                    {
                        eventKey = ani.listKey[nextIndex];
                        // Until time_to_repeat, an Event key acts as a jump marker and is not run
                        // itself. With the key at index 5 and values[0] = 2, idxUpper becomes 2,
                        // so the next frame replays keys 3 and 4, whose times have already passed,
                        // and reaches this marker again.
                        if (elapsed < eventKey.time_to_repeat)
                        {
                            idxUpper = nextIndex - 1 - (int)eventKey.values[0];
                            return;
                        }
                        else if (eventKey.time_to_repeat > 0f)
                        {
                            // After the repeat window ends, a marker with a positive
                            // time_to_repeat is skipped rather than run.
                            matchOnceInput = true;
                        }
                    }
                    else
                    {
                        // Active keys are not interpolated. The key's first value is copied as-is
                        // for AdjustActiveKey.
                        lastValues[0] = ani.listKey[nextIndex].values[0];
                    }
                    if (!matchOnceInput)
                    {
                        adjust();
                    }

                    nextIndex++;
                    // Stops after the final key. Rewinding is left to the next call's bounds
                    // check.
                    if (nextIndex > ani.listKey.Count - 1)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Moves idxUpper forward until its key lies later than elapsed, so the current segment
        /// runs from nextIndex to idxUpper. It then interpolates each channel, applies the
        /// segment's easing and calls adjust only when some value changed.
        /// </summary>
        void _update_smooth(float elapsed)
        {
            if (target == null)
                return;
            /// 没有找到有效{key,value}，无需刷新状态
            if ( idxUpper == -1 ) 
            {
                return;
            }
            // Start key of the segment when the loop below does not run: the previous key, clamped
            // at 0.
            var nextIndex = Mathf.Max(0, idxUpper - 1);
            while (ani.listKey[idxUpper].time <= elapsed)
            {
                nextIndex = idxUpper;
                // On reaching the final key, a looping target rewinds and uses key 0 for both
                // ends, so this frame snaps to the first key's values. A non-looping target is
                // destroyed, and the track ends holding the last key.
                if (nextIndex == ani.listKey.Count - 1)
                {
                    // 键间隔比较小或者循环了
                    if (target.loop)
                    {
                        _rewind();
                        nextIndex = idxUpper;
                    }
                    else
                    {
                        GObject.Destroy(target);
                        end = true;
                    }
                    break;
                }
                else
                {
                    idxUpper++;
                }
            }

            bool check = false;

            float startTime = ani.listKey[nextIndex].time;
            float endTime = ani.listKey[idxUpper].time;
            float duration = endTime - startTime;
            Alg alg = ani.listKey[idxUpper].alg;
            float ratio = 0f;
            // A zero-length segment happens when both ends are the same key, as on the first frame
            // or right after a rewind. Dividing would give NaN, so ratio is set to 0.
            if (duration == 0f)
            {
                ratio = 0f;
            }
            else
            {
                ratio = (elapsed - startTime) / duration;
            }

            // Eases the linear ratio using the upper key's curve. At r = 0.5: Inc gives 1 -
            // cos(π/4) ≈ 0.293, Dec gives sin(π/4) ≈ 0.707, Bnc gives 0.5, and DexA gives 0.707 ×
            // 0.75 + 0.125 ≈ 0.655. Dex applies the sine four times for a steeper start, and Set
            // holds the start value until ratio reaches 1.
            switch (alg)
            {
                case Alg.Inc:
                    ratio = 1.0f - Mathf.Cos(ratio * 3.1415927f * 0.5f);
                    break;
                case Alg.Dec:
                    ratio = Mathf.Sin(ratio * 3.1415927f * 0.5f);
                    break;
                case Alg.Bnc:
                    ratio = 0.5f - Mathf.Cos(ratio * 3.1415927f) * 0.5f;
                    break;
                case Alg.Dex:
                    ratio = Mathf.Sin(ratio * 3.1415927f * 0.5f);
                    ratio = Mathf.Sin(ratio * 3.1415927f * 0.5f);
                    ratio = Mathf.Sin(ratio * 3.1415927f * 0.5f);
                    ratio = Mathf.Sin(ratio * 3.1415927f * 0.5f);
                    break;
                case Alg.DexA:
                    {
                        float linear = ratio * 0.25f;
                        ratio = Mathf.Sin(ratio * 3.1415927f * 0.5f) * 0.75f + linear;
                    }
                    break;
                case Alg.Set:
                    ratio = ratio < 1.0f ? 0f : 1.0f;
                    break;
            }

            // After this flip, ratio weights the start key, so the value is start × (1 - eased) +
            // end × eased. For example, start 0, end 10 and eased 0.3 give 3.
            ratio = 1.0f - ratio;

            // Every key must carry at least as many values as the first key, because the channel
            // count comes from lastValues.
            for (int i = 0; i < lastValues.Count; i++)
            {
                var v = ani.listKey[nextIndex].values[i] * ratio + ani.listKey[idxUpper].values[i] * (1.0f - ratio);
                if (lastValues[i] != v)
                {
                    check = true;
                }
                lastValues[i] = v;
            }

            // Unchanged values skip the writer, which avoids rewriting the transform or material
            // every frame.
            if (!check)
            {
                return;
            }

            adjust();
        }

        /// <summary>
        /// Channels 0 to 2 are the local position.
        /// </summary>
        void AdjustPosKey()
        {
            target.transform.localPosition = new GVector3(lastValues[0], lastValues[1], lastValues[2]);
        }

        /// <summary>
        /// Reads the whole position, replaces one axis and assigns it back, so the other two axes
        /// keep their current values.
        /// </summary>
        void AdjustPosXKey()
        {
            var v = target.transform.localPosition;
            v.x = lastValues[0];
            target.transform.localPosition = v;
        }

        void AdjustPosYKey()
        {
                var v = target.transform.localPosition;
                v.y = lastValues[0];
                target.transform.localPosition = v;
        }

        void AdjustPosZKey()
        {
            var v = target.transform.localPosition;
            v.z = lastValues[0];
            target.transform.localPosition = v;
        }

        /// <summary>
        /// Channel 0 is passed to the child's SetRate.
        /// </summary>
        void AdjustRateKey()
        {
            target.SetRate(lastValues[0]);
        }

        /// <summary>
        /// Channel 0 blends between the recorded start position and extra's current world position:
        /// 0 stays at the start, 1 reaches extra and 0.25 goes a quarter of the way. extra is read
        /// every call, so a moving destination is followed.
        /// </summary>
        void AdjustArrive()
        {
            if (!getPosStart)
            {
                getPosStart = true;
                posStart = target.transform.position;
            }

            float x = lastValues[0];
            target.transform.position = posStart * (1.0f - x) + extra.transform.position * x;
        }

        /// <summary>
        /// Channels 0 to 2 form an axis, which is normalized before use, and channel 3 is the angle
        /// given to AxisAngle.
        /// </summary>
        void AdjustRotKey()
        {
            GVector3 axis = new GVector3(lastValues[0], lastValues[1], lastValues[2]);
            target.transform.localRotation = GQuaternion.AxisAngle(lastValues[3], axis.normalized);
        }

        /// <summary>
        /// Channels 0 to 2 are Euler angles for the local rotation.
        /// </summary>
        void AdjustEulerKey()
        {
            target.transform.localRotation = GQuaternion.Euler(lastValues[0], lastValues[1], lastValues[2]);
        }

        /// <summary>
        /// Scale goes through the child's SetScale methods rather than being written to the
        /// transform directly.
        /// </summary>
        void AdjustScaleKey()
        {
            target.SetScale( new GVector3(lastValues[0], lastValues[1], lastValues[2]) );
        }

        void AdjustScaleXKey()
        {
            target.SetScaleX(lastValues[0]);
        }

        void AdjustScaleYKey()
        {
            target.SetScaleY(lastValues[0]);
        }

        void AdjustScaleZKey()
        {
            target.SetScaleZ(lastValues[0]);
        }

        /// <summary>
        /// The texture offset, scale and UV writers each use channels 0 and 1.
        /// </summary>
        void AdjustTexOffsetKey()
        {
            target.SetTexOffset(new CoreMath.GVector2(lastValues[0], lastValues[1]));
        }

        void AdjustTexScaleKey()
        {
            target.SetTexScale(new CoreMath.GVector2(lastValues[0], lastValues[1]));
        }

        void AdjustAlphaKey()
        {
        }

        void AdjustUVKey()
        {
            target.SetUV(new CoreMath.GVector2(lastValues[0], lastValues[1]));
        }

        /// <summary>
        /// A value of at least 1 calls CheckRefUnit on the target, unless the track option is
        /// "renderer".
        /// </summary>
        void AdjustActiveKey()
        {
            if (lastValues[0] < 1.0f)
            {
            }
            else
            {
                if ( ani.option == "renderer" )
                {
                }
                else
                {
                    target.CheckRefUnit();
                }
            }

        }



        /// <summary>
        /// Dispatches on the current event key's name. The groups differ only in which filter and
        /// track they pass to Run: hit-type events get the owner's filter and this track, set_* and
        /// effect events get the filter only, and any other key gets neither.
        /// </summary>
        void AdjustEventKey()
        {
            switch (eventKey.key)
            {
                // Moves the target under the effect root. With diff_ani, the move is skipped when
                // the caster's current skill id equals the effect skill's TypeId.
                case "independent":
                    {
                        if (eventKey.Contains("diff_ani"))
                        {
                            JDRUnit extraTarget = target.owner.transUnit;
                            if (extraTarget != null )
                            {
                                if (  target.owner.TargetSkill.TypeId == extraTarget.CurSkillId ) 
                                {
                                    break;
                                }
                            }
                        }
                        target.transform.SetParent(target.owner.transStarter, true);
                        break;
                    }
                case "hit":
                case "life_eff":
                case "consume_eff":
                case "add_buff":
                    eventKey.Run(Manager, unit, target, target.owner.filter, target.owner.TargetSkill, ani);
                    break;
                case "set_slash":
                case "set_sphere":
                case "set_cylinder":
                case "make_eff":
                case "rec_eff":
                    eventKey.Run(Manager, unit, target, target.owner.filter, target.owner.TargetSkill, null);
                    break;
                default:
                    {
                        eventKey.Run(Manager, unit, target, null, target.owner.TargetSkill, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Stops all further updates. Only PoolClear resets end.
        /// </summary>
        public void SetEnd()
        {
            end = true;
        }

        #region ObjectPool Member

        /// <summary>
        /// Used by the pool. Init must run before Update.
        /// </summary>
        public Animator() { }

        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
        }

        /// <summary>
        /// Releases the child reference taken in Init and resets all state. lastValues is emptied
        /// so the next Init refills it to the new track's channel count.
        /// </summary>
        public override void PoolClear()
        {
            base.PoolClear();
            if (target != null)
            {
                target.DecRef();
            }
            lastValues.Clear();
            ani = null;
            target = null;
            extra = null;
            unit = null;
            adjust = null;
            end = false;
            eventCheck = false;
            eventKey = null;
            getPosStart = false;
            idxUpper = 0;
            loopPitch = 0f;
            posStart.Init();
            Manager = null;
        }

        #endregion
    }

    /// <summary>
    /// One spawned effect instance. It owns the named children, their animators and the removal
    /// timing, and is pooled like Animator.
    /// </summary>
    public class JDREffect : VisableElement<IEffectChild>
    {
        /// <summary>
        /// Null unless the controller's perception is a WorldPerception. Every member that uses the
        /// world clock or the view pool relies on it.
        /// </summary>
        TalnoTec.IXRANOWorld.States.WorldPerception _world { get { return Controllor.Perception as TalnoTec.IXRANOWorld.States.WorldPerception; } }
        /// <summary>
        /// 特效配置类
        /// </summary>
        public JDREffectTemplate template;
        /// <summary>
        /// 生成此特效的技能ID
        /// </summary>
        public int consume_uid = 0;
        /// <summary>
        /// 生成此技能的技能的本次唯一ID
        /// </summary>
        public int skill_gen_id = -1;
        /// <summary>
        /// 特效名称
        /// </summary>
        public string eff_name = "unknown";
        /// <summary>
        /// 上次使用的筛选器
        /// </summary>
        public string filter = null;
        /// <summary>
        /// 是否循环
        /// </summary>
        public bool is_loop = false;
        /// <summary>
        /// 蓄力后瞬间释放的
        /// </summary>
        public bool afterCharge = false;

        /// <summary>
        /// 技能管理器
        /// </summary>
        private JDRSkillManager Manager;

        /// <summary>
        /// 技能释放者
        /// </summary>
        public JDRUnit transUnit = null;

        /// <summary>
        /// 所有关键帧动画
        /// </summary>
        List<Animator> listAnimator = new List<Animator>(16);

        /// <summary>
        /// 最长动画时间，多余的删掉
        /// </summary>
        float timeToRemove = 0f;

        /// <summary>
        /// 产生时间
        /// </summary>
        float timeToStart = 0f;

        /// <summary>
        /// 所有子特效。可选 0 - 多个 。
        /// </summary>
        public Dictionary<string, EffectChild> dicChild = new Dictionary<string, EffectChild>(16);

        public List<EffectChild> listDelayedRemove = new List<EffectChild>(16);

        /// <summary>
        /// 其他渲染器L游戏物体
        /// </summary>
        public List<GObject> listOutterObj = new List<GObject>(16);

        /// <summary>
        ///  特殊条目 
        /// </summary>
        public List<EffectChild> listSpecialChild = new List<EffectChild>(16);

        /// <summary>
        /// 对主动技能的特效排除伤害的目标
        /// </summary>
        public List<int> exeptTarget = new List<int>(16);

        /// <summary>
        /// 特效产生时候的目标
        /// </summary>
        public JDRUnit transTarget = null;

        /// <summary>
        /// 产生此特效的技能
        /// </summary>
        public JDRSkill TargetSkill = null;

        #region unity
        /// <summary>
        /// Root transform of the effect. Children linked with an empty parent hang here.
        /// </summary>
        public GTransform transStarter { get { return ElementView.Transform; } }

        public JDREffect(GControllor controllor, JDRSkillManager mamager, IEffectChild child) : base(controllor, child)
        {
            Manager = mamager;
        }

        /// <summary>
        /// 对每个child产生animation
        /// </summary>
        public void Attach( List<JDREffectTemplate.EffAni> listAni )
        {
            //记录延迟动作的长短
            foreach (JDREffectTemplate.EffAni item in listAni)
            {
                EffectChild child;
                if (!dicChild.TryGetValue(item.target, out child))
                {
                    continue;
                }
                float endTime = 0f;
                if (item.listKey.Count > 0)
                {
                    endTime = item.listKey[item.listKey.Count - 1].time;
                    if (timeToRemove < endTime)
                    {
                        timeToRemove = endTime;
                    }
                }
                child.loop = item.loop;
                if (is_loop) 
                {
                    child.loop = true;
                }
            }
            // 为child生成动画
            foreach (JDREffectTemplate.EffAni aniTo in listAni)
            {
                // A track counts as finite if it is flagged endable, or if its child also has an
                // Active track with more than one key. Any other track makes the whole effect
                // loop, so Update never removes it automatically.
                bool ended = aniTo.endable;
                if (!aniTo.endable && aniTo.type != AniType.Active)
                {
                    foreach (JDREffectTemplate.EffAni item in listAni)
                    {
                        if (item.target == aniTo.target && item.type == AniType.Active && item.listKey.Count > 1)
                        {
                            ended = true;
                        }
                    }
                }

                EffectChild child;
                if (!dicChild.TryGetValue(aniTo.target, out child))
                {
                    continue;
                }
                if (!ended)
                {
                    is_loop = true;
                }
                // Animators come from the view's pool, and Init takes a reference on the child.
                var ani = _world.View.GetAnimator();
                ani.Init(child, Manager, aniTo);
                listAnimator.Add(ani);
            }
        }

        /// <summary>
        /// 激活
        /// </summary>
        public void Init(JDRUnit trans, GVector3 posTo)
        {
            // This reference is balanced by DecRef in PoolClear.
            if(TargetSkill != null) TargetSkill.AddRef();
            transUnit = trans;
            transStarter.Name = eff_name;
            // A zero posTo places the effect at the caster's position when a caster is given;
            // otherwise posTo is used as-is.
            transStarter.localPosition = (transUnit != null && posTo == GVector3.zero) ? transUnit.ElementView.GetPosistion() : posTo;
            Start();
        }

        /// <summary>
        /// Returns null when no child has that name.
        /// </summary>
        public EffectChild GetChild(string child_name)
        {
            EffectChild temp;
            dicChild.TryGetValue(child_name, out temp);
            return temp;
        }

        /// <summary>
        /// Start assigns timeToStart outright, so a delay only lasts when it is added after Init.
        /// </summary>
        public void SetDelay(float delay)
        {
            timeToStart += delay;
        }

        /// <summary>
        /// 设置特效树结构
        /// </summary>
        /// <param name="parent">parent 为 hit ,dir ,pos ,UnitRef , 或 【EffectChild.name】 </param>
        /// <param name="child"></param>
        public void LinkChild(string parent, EffectChild child)
        {
            //设置父节点
            if (string.IsNullOrEmpty(parent))
            {
                if (transStarter == null)
                {
                    JDRDebug.LogError("can not found effect starter");
                    return;
                }
                child.parent = this;
                child.transform.parent = transStarter;
                child.ElementView.SetParent(ElementView);
            }
            else if (parent == "UnitRef")
            {
                child.parent = this;
                child.transform.parent = null;
                child.transform.localPosition = transUnit.ElementView.Transform.localPosition;
                child.transform.localRotation = transUnit.ElementView.Transform.localRotation;
                child.transform.localScale = transUnit.ElementView.Transform.localScale;
            }
            else if (parent == "UnitRefPos")
            {
                child.parent = this;
                child.transform.parent = null;
                child.transform.position = transUnit.ElementView.Transform.position;
            }
            else if (parent.IndexOf("Link_") == 0)
            {
                string childParent = parent.Substring(5);
                child.parent = transUnit;
                child.transform.parent = transUnit.ElementView.Transform;
                child.ElementView.SetParent(transUnit.ElementView);
                listOutterObj.Add(child);
            }
            else
            {
                // Any other name must be an existing child. An unknown parent destroys the new
                // child and returns without registering it.
                EffectChild temp;
                if (!dicChild.TryGetValue(parent, out temp))
                {
                    GObject.Destroy(child);
                    return;
                }
                child.link_effect = temp.link_effect;
                child.parent = temp;
                child.ElementView.SetParent(temp.ElementView);
                child.transform.parent = temp.transform;		//特效树与Unity对象树统一了
            }
            // Children flagged special in their template are also kept in listSpecialChild.
            if (child.template.special == true)
            {
                listSpecialChild.Add(child);
            }
            // On a duplicate name the first child stays registered and the error is logged.
            if (dicChild.ContainsKey(child.name)) { JDRDebug.LogError("EffChild same name '" + child.name + "'"); }
            else dicChild.Add(child.name, child);
        }

        /// <summary>
        /// 第一次update动作
        /// </summary>
        void Start()
        {
            if (template != null)
            {
                eff_name = template.name;
            }
            // Effects whose template ignores time scale run on real time; others use level time.
            // Update must read the same clock.
            timeToStart = template.ignoreTimeScale ? _world.realtimeSinceStartup : _world.timeSinceLevelLoad;
        }

        public void Update()
        {
            // Elapsed time since start on the clock chosen in Start. Every animator gets the same
            // value.
            float elapsed = (template.ignoreTimeScale ? _world.realtimeSinceStartup : _world.timeSinceLevelLoad) - timeToStart;

            for (int i = 0; i < listAnimator.Count; i++)
            {
                var ani = listAnimator[i];
                ani.Update(elapsed);
            }

            // A non-looping effect is destroyed once elapsed passes the latest key time. For
            // example, with timeToRemove 3.0 it goes at about 3.01.
            if (!is_loop && elapsed > timeToRemove)
            {
                GObject.Destroy(this);
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        protected override void OnExitState()
        {
            base.OnExitState();
            _world.View.ReleaseEff(this);
        }

        #endregion

        #region ObjectPool Member

        public JDREffect() { }

        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
            // The pool passes the manager as the third parameter.
            Manager = (JDRSkillManager)paras[2];
        }

        public override void PoolClear()
        {
            // Animators return to the pool before listAnimator is cleared below, and the skill
            // reference from Init is dropped. The effect is removed from the manager's recent list
            // while Manager is still set.
            ReleaseAnimator();
            if(TargetSkill != null) TargetSkill.DecRef();
            if (Manager != null)
            {
                Manager.RemoveRecentEffect(this);
            }
            base.PoolClear();

            consume_uid = 0;
            skill_gen_id = -1;
            eff_name = "unknown";
            filter = null;
            is_loop = false;
            afterCharge = false;
            template = null;
            transUnit = null;

            listAnimator.Clear();
            timeToRemove = 0f;
            timeToStart = 0f;

            dicChild.Clear();
            listDelayedRemove.Clear();
            listOutterObj.Clear();
            listSpecialChild.Clear();
            exeptTarget.Clear();
            transTarget = null;
            TargetSkill = null;

            Manager = null;
        }

        #endregion

        /// <summary>
        /// Hands every animator back to the view, which owns their pooled reuse.
        /// </summary>
        private void ReleaseAnimator()
        {
            _world.View.ReleaseAnimator(listAnimator);
        }
    }
}
