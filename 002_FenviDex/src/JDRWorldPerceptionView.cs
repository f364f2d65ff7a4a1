/*
 * Receives notifications from the battle logic through IWorldPerceptionView and turns them into
 * presentation: unit and skill views, hit reactions, sounds, camera, light and screen effects. The
 * constructor registers named animation-event handlers with EventKey, and DestroyEvent unregisters
 * the same keys. Each handler reads the EventKey's cmds, values and flags and acts mostly on the
 * JDRUnitView found on the parent of the transform it is given. EventMakeEffect leaves its newest
 * effect in recentEff for EventTransEffect to adjust. Consumed-effect bookkeeping lives in two
 * dictionaries reached through the WorldView singleton's Per, so a removal request and the effect
 * it targets can arrive in either order; the Get and Create factories construct a new object on
 * every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;
using FastBuf;
using JDRModel.AITree;
using ToolExtands;
using EffectSys;
using EventSys;
using CallEvent = EventSys.CallEvent;
using TalnoTec.IXRANOWorld.States;
using static JDRWorldLight;
using TalnoTec;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using EngineCore.Simulater;


/*
  表现层的世界感知类,用于接受和处理来自战斗逻辑层的通知
  通知内容主要包括:战斗开始/结束,单位的创建,释放技能,法术特效播放,受击效果等
 */

public class JDRWorldPerceptionView : IWorldPerceptionView
{

    /// <summary>
    /// Effect created by the latest EventMakeEffect call. It is reset to null at the start of every
    /// such call, so a call that exits early leaves nothing for EventTransEffect to change.
    /// </summary>
    private Effect recentEff;
    /// <summary>
    /// Holds the three light values when an add_light key carries attach_hit, instead of sending
    /// them straight to WorldLight.
    /// </summary>
    private LightEvent ltEvent = null;
    public WorldView View;
    /// <summary>
    /// Every key passed to RegisterEvent, so DestroyEvent can unregister exactly the set that was
    /// registered.
    /// </summary>
    private List<string> event_keys = new List<string>();
    /// <summary>
    /// Skill index to the uids of its consumed effects, in recording order. A uid's position in the
    /// list is the effect index that OnSkillRemoveEffect receives.
    /// </summary>
    public Dictionary<int, List<int>> listConsumeEff = new Dictionary<int, List<int>>();
    /// <summary>
    /// Skill index to the effect positions the logic layer asked to remove. AddConsumeEffect checks
    /// it so that an effect recorded after its removal request is removed at once.
    /// </summary>
    public Dictionary<int, List<int>> listConsumeRemoveEff = new Dictionary<int, List<int>>();
    /// <summary>
    /// Running skill views keyed by their index. StartSkill and StartSkillRandom fill it, Tick
    /// advances it and StopSkill empties it. Dictionary.Add throws on an index that is already
    /// present.
    /// </summary>
    public Dictionary<int, JDRSkillView> Skills = new Dictionary<int, JDRSkillView>();
    /// <summary>
    /// Filled by AddSkill only; Tick walks Skills, not this dictionary.
    /// </summary>
    public Dictionary<int, JDRSkillView> _skills = new Dictionary<int, JDRSkillView>();
    public List<JDRSkillView> _removeSkills = new List<JDRSkillView>();

    /// <summary>
    /// Parsed extensions cached by UnitID and filled lazily by GetUnitConfigExtend.
    /// </summary>
    protected Dictionary<int, Unit_configExtend> unitconfigExtendDict = new Dictionary<int, Unit_configExtend>();

    /// <summary>
    /// Tint palette for EventSnapShot, indexed by values[0]; valid indexes are 0 to 4.
    /// </summary>
    private static UnityEngine.Color[] colSnap = new UnityEngine.Color[]{
        new UnityEngine.Color(0.79f, 0.49f, 0.16f, 1f),
        new UnityEngine.Color(0.15f, 0.74f, 0.17f, 1f),
        new UnityEngine.Color(0.17f, 0.26f, 0.81f, 1f),
        new UnityEngine.Color(0.41f, 0.17f, 0.81f, 1f),
        new UnityEngine.Color(1f, 0.15f, 0.15f, 1f)
    };

    /// <summary>
    /// Keeps the world view, initialises battle constants through ConfigMgrHelper, then registers
    /// all event handlers.
    /// </summary>
    public JDRWorldPerceptionView(WorldView View)
    {
        this.View = View;
        ConfigMgrHelper.InitBattleConst();
        InitEvent();
    }

    /// <summary>
    /// Binds each event key name used by animation data to its handler. Because RegisterEvent
    /// records every key, a key added here is also removed by DestroyEvent.
    /// </summary>
    private void InitEvent()
    {

        RegisterEvent("make_eff", EventMakeEffect);
        RegisterEvent("life_eff", EventLifeEffect);
        RegisterEvent("rec_eff", EventRecordEffect);
        RegisterEvent("trans_eff", EventTransEffect);
        RegisterEvent("consume_eff", EventConsumeEffect);
        RegisterEvent("next_atk", EventNextAttack);
        RegisterEvent("trace", EventTrace);
        RegisterEvent("free_move", EventFreeMove);
        RegisterEvent("cam_mode", EventCamMode);
        RegisterEvent("timer", EventTimer);
        RegisterEvent("charge", EventCharge);
        RegisterEvent("maintain", EventMaintain);
        RegisterEvent("life_time", EventLifeTime);
        RegisterEvent("set_mode", EventSetMode);
        RegisterEvent("snap_shot", EventSnapShot);
        RegisterEvent("add_light", EventAddLight);

        RegisterEvent("add_buff", EventAddBuff);
        RegisterEvent("audio", EventAudio);
        RegisterEvent("add_ctrl", EventAddCtrl);
        RegisterEvent("show_shadow", EventShowShadow);
    }

    /// <summary>
    /// The key is recorded before it is handed to EventKey, so the local list and the registry stay
    /// in step.
    /// </summary>
    private void RegisterEvent(string key, CallEvent run)
    {
        event_keys.Add(key);
        EventKey.RegisterRunable(key, run);
    }

    /// <summary>
    /// Unregisters every recorded key and empties the list, so a second call has nothing to
    /// unregister.
    /// </summary>
    public void DestroyEvent()
    {
        foreach(var i in event_keys)
        {
            EventKey.UnregisterRunable(i);
        }
        event_keys.Clear();
    }

    //特效创建事件
    private void EventMakeEffect(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        // Cleared first so an early return leaves no stale effect behind.
        recentEff = null;
        // Keys flagged optimize are skipped entirely while the world view has enable_optimize
        // switched on.
        if (key.Contains("optimize") && XSingleton<WorldView>.Singleton.enable_optimize)
        {
            return;
        }

        // cmds[0] names the effect; the steps below may add a suffix to it or replace it.
        var effName = key.cmds[0];

        // With others, the suffix others is added unless the source unit view is in the main
        // group; with no transform it is always added. Example: cmds[0] fire on a unit outside the
        // main group plays fireothers.
        if (key.Contains("others"))
        {
            if (transUnit)
            {
                var u = transUnit.parent.GetComponent<JDRUnitView>();
                if (u == null || !u.IsMainGroup())
                {
                    effName += "others";
                }
            }
            else { effName += "others"; }
        }

        //随机播放特效
        if (key.cmds.Length >= 2 && key.cmds[1].Contains("random"))
        {
            // cmds[1] of the form random:a|b picks one name after the colon uniformly. With a
            // single name the earlier name is kept. Example: random:fx1|fx2 gives two names, and
            // the integer Random.Range(0, 2) returns 0 or 1.
            var rands = key.cmds[1].Split(':');
            var effs = rands[1].Split('|');
            if (effs.Length > 1)
            {
                effName = effs[UnityEngine.Random.Range(0, effs.Length)];
            }
        }

        // from_eff means the transform is a child node of an existing effect. The new effect is
        // attached to that effect's owner unit rather than to the transform's parent.
        var useSrcChildParent = key.Contains("from_eff");

        Effect eff = null;
        if (useSrcChildParent)
        {
            // Returns quietly when the transform carries no EffChild, or when its owner has lost
            // its unit or the unit's parent.
            var child = transUnit.GetComponent<EffectSys.EffChild>();
            if (child == null) { return; }
            eff = child.owner;
            if (null == eff || null == eff.transUnit || null == eff.transUnit.parent) { return; }
            // self_homing starts the new effect at the owner's starter position; otherwise it
            // starts at the child's current world position.
            if (key.Contains("self_homing"))
            {
                recentEff = EffManager.single.Add(effName, child.owner.transUnit, child.owner.transStarter.position, false);
            }
            else
            {
                recentEff = EffManager.single.Add(effName, child.owner.transUnit, child.transform.position, false);
            }
            if (recentEff == null) { return; }
            // The derived effect inherits the source effect's skill index. The child's world
            // rotation becomes the new starter's local rotation.
            recentEff.skillIndex = eff.skillIndex;
            recentEff.transStarter.localRotation = child.transform.rotation;
        }
        else
        {
            // For a first-level effect, the source unit view is the component on the transform's
            // parent.
            var srcUnit = transUnit.parent.GetComponent<JDRUnitView>();
            //忽略从mesh发出的effect
            if (transUnit && key.Contains("main") && srcUnit)
            {
                // With main, the effect source moves to the model of the first visible view of the
                // same camp, in ElementViews order. This happens only when the camp has more than
                // one visible view.
                var views = GetUnitViewsByCamp(srcUnit.Camp);
                if (views != null && views.Count > 1 && views[0])
                {
                    transUnit = views[0].GetModelTransform();
                }
            }
            // EffManager can return null, and then nothing further is set up.
            recentEff = EffManager.single.Add(effName, transUnit, false);
            if (recentEff == null) { return; }
            recentEff.skillIndex = skillIndex;
        }

        //修改特效过滤类型
        if (key.cmds.Length > 1)
        {
            // Any second command becomes the effect's filter, so a random:... cmds[1] is stored as
            // the filter as well.
            recentEff.filter = key.cmds[1];
        }

        //延迟播放
        if (key.values.Length > 1)
        {
            // values[1], when present, delays playback; values[0] is not read here.
            recentEff.SetDelay(key.values[1]);
        }

        if (key.Contains("after_charge")) { recentEff.afterCharge = true; }

        //方向处理
        var srcUview = useSrcChildParent ?
            eff.transUnit.parent.GetComponent<JDRUnitView>() : transUnit.parent.GetComponent<JDRUnitView>();

        //受生产时机影响,指向animation来判断生产时机
        if (useSrcChildParent)
        {
            // A derived effect takes the source effect's animation and consume uid, so it follows
            // the same creation timing and consumer. A first-level effect takes the unit model's
            // current animation.
            recentEff.UaniCreated = eff.UaniCreated;
            //记录技能消费方技能特效
            recentEff.consume_uid = eff.consume_uid;
        }
        else
        {
            recentEff.UaniCreated = srcUview.Umodel.curAni;
        }

        JDRUnitView target = null;
        // onetarget aims the effect at the unit's best target and adds that target to the
        // exclusion list, so later chain links skip it.
        if (key.Contains("onetarget") && srcUview.TargetBest)
        {
            target = srcUview.TargetBest;
            recentEff.transTarget = target.transform;
            recentEff.exeptTarget.Add(target.transform);
        }
        // chaintarget extends a chain from the source effect's target to the unit returned by
        // FindNextChain, excluding every unit already on the chain. When there is no previous or
        // no next target, the effect just added is removed. Example: after links hit A then B, the
        // third link passes [A, B] and adds its own target.
        if (key.Contains("chaintarget") && useSrcChildParent)
        {
            if (eff.transTarget == null)
            {
                EffManager.single.RemoveEff(recentEff.uid);
                return;
            }

            var srcView = eff.transUnit.parent.GetComponent<JDRUnitView>();
            target = srcView.FindNextChain(eff.exeptTarget, key.GetValue("chaintarget"));

            if (target == null)
            {
                EffManager.single.RemoveEff(recentEff.uid);
                return;
            }
            recentEff.exeptTarget.AddRange(eff.exeptTarget);
            recentEff.exeptTarget.Add(target.transform);
            recentEff.transTarget = target.transform;

            //对齐上一个子特效
            var dirNext = recentEff.transTarget.position - eff.transTarget.transform.position;
            // Zeroing y keeps the link's rotation in the horizontal plane, pointing from the
            // previous target toward the new one without pitch.
            dirNext.y = 0;
            recentEff.transStarter.localRotation = Quaternion.FromToRotation(Vector3.forward, dirNext);
            // The starter takes the previous target's local position, so the new link begins where
            // the last one ended.
            recentEff.transStarter.localPosition = eff.transTarget.localPosition;
        }

        // Only the first matching flag below runs, and each one starts a coroutine on every
        // special child of the effect. A branch that finds no target deactivates the child it is
        // visiting and leaves the handler.
        if (key.Contains("tar_dist_z"))
        {
            foreach (var ech in recentEff.listSpecialChild)
            {
                var view = srcUview;
                if (view.TargetBest == null)
                {
                    ech.gameObject.SetActive(false);
                    return;
                }
                ech.StartCoroutine(ech.UtilTargetDistZ(view.TargetBest.transform));
            }
            return;
        }
        else if (key.Contains("tar_scale_x"))
        {
            foreach (var ech in recentEff.listSpecialChild)
            {
                if (target == null)
                {
                    ech.gameObject.SetActive(false);
                    return;
                }
                // Without tar_scale_max_x the stretch has no upper bound (float.MaxValue).
                var max = key.Contains("tar_scale_max_x") ? key.GetValue("tar_scale_max_x") : float.MaxValue;
                ech.StartCoroutine(ech.UtilTargetScaleX(target.GetModelTransform(), key.GetValue("tar_scale_x"), max));
            }
            return;
        }
        else if (key.Contains("tar_pos"))
        {//	src_pos,tar_pos
            var min = key.GetValue("min_dist");
            var max = key.GetValue("max_dist");
            foreach (var ech in recentEff.listSpecialChild)
            {
                if (target == null)
                {
                    ech.gameObject.SetActive(false);
                    return;
                }
                // Each special child moves toward the target model using tar_pos as its parameter.
                ech.StartCoroutine(ech.UtilTargetPos(target.GetModelTransform(), key.GetValue("tar_pos")));
            }
            return;
        }
        else if (key.Contains("self_homing"))
        {
            var spd = key.GetValue("homing_spd");
            foreach (var ech in recentEff.listSpecialChild)
            {
                // Children home back onto the source unit view at homing_spd.
                ech.StartCoroutine(ech.UtilHoming(srcUview, spd));
            }
            return;
        }
        else if (key.Contains("tar_homing"))
        {
            // homing_to, cast to int, and dist_homing choose a target through CollectTargets; with
            // no target no coroutine starts.
            var tar = srcUview.CollectTargets((int)key.GetValue("homing_to"), key.GetValue("dist_homing"));
            if (tar == null) { return; }
            var spd = key.GetValue("homing_spd");
            foreach (var ech in recentEff.listSpecialChild)
            {
                ech.StartCoroutine(ech.UtilHoming(tar, spd));
            }
            return;
        }
        else if (key.Contains("forward_homing"))
        {
            // Unlike tar_homing, the result of CollectTargets goes to UtilForwardHoming even when
            // it is null, together with the forward value.
            var tar = srcUview.CollectTargets((int)key.GetValue("homing_to"), key.GetValue("dist_homing"));
            var forward = key.GetValue("forward");
            var spd = key.GetValue("homing_spd");
            foreach (var ech in recentEff.listSpecialChild)
            {
                ech.StartCoroutine(ech.UtilForwardHoming(tar, forward, spd));
            }
            return;
        }
        else if (key.Contains("center_homing"))
        {
            var spd = key.GetValue("homing_spd");
            foreach (var ech in recentEff.listSpecialChild)
            {
                // Only a speed is needed; the children home without a unit to aim at.
                ech.StartCoroutine(ech.UtilCenterHoming(spd));
            }
            return;
        }
        else if (key.Contains("thief_daggers"))
        {
            // One effect child is popped from the unit view, and that same child is handed to
            // every special child.
            var child = srcUview.PopRecEffChild();
            foreach (var ech in recentEff.listSpecialChild)
            {
                ech.StartCoroutine(ech.ThiefDagger(child));
            }
            return;
        }
        else if (key.Contains("aim_me"))
        {
            if (srcUview)
            {
                // The aim angle is 16 by default and is replaced by front only when the world
                // view's for_raid is set.
                var frontDegree = 16f;
                if (XSingleton<WorldView>.S.for_raid)
                {
                    frontDegree = key.GetValue("front");
                }
                foreach (var ech in recentEff.listSpecialChild)
                {
                    ech.StartCoroutine(ech.UtilAim(srcUview, frontDegree));
                }
            }
            return;
        }
        else if (key.Contains("link_me"))
        {
            foreach (var ech in recentEff.listSpecialChild)
            {
                // Children link back to the effect's own unit; this branch does not return early,
                // but no later branch can run.
                ech.StartCoroutine(ech.UtilLinkMe());
            }
        }
        else if (key.Contains("target_pos2"))
        {
            // Targets are searched within a fixed distance of 64, and min_dist and max_dist bound
            // the positioning.
            var tar = srcUview.CollectTargets((int)key.GetValue("homing_to"), 64f);
            foreach (var ech in recentEff.listSpecialChild)
            {
                ech.StartCoroutine(ech.UtilTargetPos2(tar, key.GetValue("min_dist"), key.GetValue("max_dist")));
            }
        }
    }

    //记录消费方技能特效
    private void AddConsumeEffect(Effect eff, int id)
    {
        // Appends the uid under the skill index and notes its position. If a removal for that
        // position already arrived, the effect is removed straight away. Example: the third effect
        // of skill 7 gets index 2, and if OnSkillRemoveEffect(7, 2) ran earlier, rlist holds 2 and
        // the effect is removed.
        int index = -1;
        if (XSingleton<WorldView>.Singleton.Per.listConsumeEff.TryGetValue(id, out var list))
        {
            list.Add(eff.uid);
            index = list.Count - 1;
        }
        else
        {
            var effList = new List<int>();
            effList.Add(eff.uid);
            XSingleton<WorldView>.Singleton.Per.listConsumeEff.Add(id, effList);
            index = effList.Count - 1;
        }
        //检查是否有remove序列已存在
        if (XSingleton<WorldView>.Singleton.Per.listConsumeRemoveEff.TryGetValue(id, out var rlist))
        {
            foreach (var ind in rlist)
            {
                if (ind == index)
                {
                    EffectSys.EffManager.single.RemoveEff(eff.uid);
                    break;
                }
            }
        }
    }
    //记录消费方技能remove特效序列
    private void AddConsumeRemoveEffect(int effid, int id)
    {
        // Appends the requested position under the skill index; duplicate positions are kept,
        // since AddConsumeEffect only searches for a match.
        if (XSingleton<WorldView>.Singleton.Per.listConsumeRemoveEff.ContainsKey(id))
        {
            XSingleton<WorldView>.Singleton.Per.listConsumeRemoveEff[id].Add(effid);
        }
        else
        {
            List<int> li = new List<int>();
            li.Add(effid);
            XSingleton<WorldView>.Singleton.Per.listConsumeRemoveEff.Add(id, li);
        }
    }
    //buff添加事件
    private void EventAddBuff(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
    }

    //光效添加事件
    private void EventAddLight(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        // attach_hit keeps the three values as a LightEvent in ltEvent; otherwise they start a
        // light event on WorldLight at once. Both paths need at least three values.
        if (key.Contains("attach_hit"))
        {
            ltEvent = new LightEvent(key.values[0], key.values[1], key.values[2]);
        }
        else
        {
            XSingleton<WorldView>.Singleton.WorldLight.AddLightEvent(key.values[0], key.values[1], key.values[2]);
        }
    }

    private void EventAudio(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        // Volume is values[0], or 1 when values is null or empty.
        float val = key.values == null || key.values.Length < 1 ? 1 : key.values[0];

        var sound_name = key.cmds[0];

        if (key.Contains("head_res"))
        {
            var view = transUnit.parent.GetComponent<JDRUnitView>();
            if (view == null || view.Sheep) { return; }
            // Example: Res orc and cmds[0] roar play orc_roar. Views whose Sheep is set, and
            // missing views, play nothing.
            sound_name = view.UnitInfo.Res + "_" + sound_name;
        }
        else if (key.Contains("head_body"))
        {
            var view = transUnit.parent.GetComponent<JDRUnitView>();
            if (view == null || view.Sheep) { return; }
            var body = view.UnitInfo.Body;
            // Units without a body name play nothing under head_body.
            if (string.IsNullOrEmpty(body)) { return; }
            sound_name = body + "_" + sound_name;
        }
        else if (key.Contains("rand_ex"))
        {
            // Random.Range(0, 2) returns 0 or 1, so the ex variant plays about half the time.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                sound_name += "ex";
            }
        }

        // No sound container means no sound. in_mute is passed through as the third argument.
        if (ContainerSys.SoundContainer.single)
        {
            ContainerSys.SoundContainer.single.Play(sound_name, val, key.Contains("in_mute"));
        }
    }

    //摄像机动作模式切换
    private void EventCamMode(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        // Every mode needs a camera, so the handler stops without one.
        if (XSingleton<WorldView>.Singleton.MyCamera == null) { return; }
        var fc = XSingleton<WorldView>.Singleton.MyCamera;
        // fadeout needs no unit; it fades the Charge mode over values[0].
        if (key.Contains("fadeout"))
        {
            XSingleton<WorldView>.Singleton.MyCamera.FadeOut(FieldCamera.Mode.Charge, key.values[0]);
            return;
        }
        var view = trans.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
        var mode = FieldCamera.Mode.Charge;
        Transform fixTarget = null;
        // Only events from the main unit view zoom. stop ends the zoom; otherwise values[0] and
        // values[1] start it.
        if (key.cmds[0] == "zoom")
        {
            if (XSingleton<WorldView>.Singleton.mainUnitView == view)
            {
                if (key.Contains("stop"))
                {
                    fc.EndZoom();
                }
                else
                {
                    fc.StartZoom(key.values[0], key.values[1]);
                }
            }
            return;
        }
        else if (key.cmds[0] == "charge")
        {
            // charge fixes the camera on the main unit's best target and is dropped when there is
            // none.
            if (XSingleton<WorldView>.Singleton.mainUnitView.TargetBest == null) { return; }
            fixTarget = XSingleton<WorldView>.Singleton.mainUnitView.TargetBest.transform;
        }
        else if (key.cmds[0] == "scrolled")
        {
            // A summoned unit that is already locally dead does not start scrolling. values[2] to
            // values[4] give the scroll position.
            if (view.summoned && view.GetLocalState() == JDRUnit.State.Die) { return; }
            mode = FieldCamera.Mode.Scrolled;
            fc.sc_pos = new Vector3(key.values[2], key.values[3], key.values[4]);
        }
        else if (key.cmds[0] == "static")
        {
            mode = FieldCamera.Mode.Static;
        }
        else if (key.cmds[0] == "blocking")
        {
            // blocking applies to the main unit view only, with three values; the start and end
            // extras are set only when start is present.
            if (view != XSingleton<WorldView>.Singleton.mainUnitView) { return; }
            fc.StartSpecial(FieldCamera.Mode.Blocking, null, 0f, key.values[0], key.values[1], key.values[2]);
            if (key.Contains("start"))
            {
                fc.start_extra = key.GetValue("start");
                fc.end_extra = key.GetValue("end");
            }
            return;
        }
        // Charge, Scrolled and Static apply only when the event's unit is the camera's target. Any
        // other command reaches this point in Charge mode with no fixed target.
        if (view.transform != fc.target) { return; }
        fc.StartSpecial(mode, fixTarget, 0, key.values[0], key.values[1]);
    }

    //行为模式切换
    private void EventAddCtrl(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
    }

    private void EventShowShadow(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        var view = trans.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
        // values[0] equal to 1 shows the shadow; any other value hides it.
        view.ShowShadow(key.values[0] == 1);
    }

    //施法强化事件
    private void EventCharge(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        var view = trans.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
        // Passes values[0], the event time plus values[0], and values[1] minus 1. Example: time
        // 0.5 with values [0.3, 2] gives 0.3, 0.8 and 1.
        view.StartCharge(key.values[0], key.time + key.values[0], key.values[1] - 1f);
    }

    //特效生命限制
    private void EventLifeTime(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        var unit = trans.parent.GetComponent<JDRUnitView>();
        if (unit == null) { return; }
        // Needs at least one value, which becomes the unit's life timer length.
        if (key.values.Length < 1) { return; }
        unit.StartLifeTimer(key.values[0]);
    }

    //特效动作维持事件
    private void EventMaintain(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        var unit = transUnit.parent.GetComponent<JDRUnitView>();
        if (unit == null) { return; }

        // While the unit holds its animation, there are two exits. exist_tar on a non-summoned
        // unit whose best target is gone, dead or inactive calls _ExitEventMaintain. life_timer
        // clears the flag once GetLifeTimerRate equals exactly 1.
        if (unit.isMaintainAni) //解除特效维持
        {
            if (!unit.summoned && key.Contains("exist_tar"))
            {
                //许愿池特效离开范围 但黑洞不会消失
                if (unit.TargetBest == null || unit.TargetBest.Died() || !unit.TargetBest.gameObject.activeSelf)
                {
                    _ExitEventMaintain(unit, key);
                }
            }
            var timer = key.Contains("life_timer");
            if (timer && unit.GetLifeTimerRate() == 1f)
            {
                unit.isMaintainAni = false;
            }
        }

        // Only a unit still maintaining has ReverseAni called with values[0], so each maintain key
        // repeats this until an exit condition clears the flag.
        if (!unit.isMaintainAni) { return; }

        unit.ReverseAni(key.values[0]);
    }

    private void _ExitEventMaintain(JDRUnitView unit, EventKey key)
    {
    }

    //特效消费事件
    private void EventConsumeEffect(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        // The transform here is the effect's own. Its stored skillIndex, not the skillIndex
        // parameter, keys the consume list.
        var eff = transUnit.GetComponent<Effect>();

        if (eff == null) { return; }

        this.AddConsumeEffect(eff, eff.skillIndex);

        return;
    }

    //特效移动控制事件
    private void EventFreeMove(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        var unit = transUnit.parent.GetComponent<JDRUnitView>();
        if (unit == null) { return; }
    }

    //单位生命特效控制事件
    private void EventLifeEffect(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        JDRUnitView view = null;
        // remove clears the unit's life effects. With main, and a group of more than one member
        // whose first entry exists, the first view of the group is cleared instead.
        if (key.Contains("remove"))
        {
            view = transUnit.parent.GetComponent<JDRUnitView>();
            if (view != null)
            {
                if (key.Contains("main"))
                {
                    var group = XSingleton<WorldView>.Singleton.GetUnitGroup(view);
                    if (group != null && group.Length > 1 && group[0])
                    {
                        view = group[0];
                    }
                }
                view.ClearLifeEff(false);
            }
            return;
        }
        var eff = transUnit.GetComponent<Effect>();

        if (eff == null) { return; }

        // Otherwise the transform is an effect, and its uid joins the life-effect list of the unit
        // that owns it.
        view = eff.transUnit.parent.GetComponent<JDRUnitView>();

        if (view == null) { return; }

        view.listLifeEff.Add(eff.uid);
    }

    //连击事件
    private void EventNextAttack(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        var view = transUnit.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
        // values[0] and the event time go to SetTimeToCombo.
        view.SetTimeToCombo(key.values[0], key.time);
    }

    //特效子节点位置记录
    private void EventRecordEffect(Transform transEffChild, EventKey key, int skillIndex, EffAni effAni)
    {
        // Stores the effect child on the owning unit view under its owner effect's uid. Any
        // missing link among child, owner effect, unit, parent and view ends the call.
        var child = transEffChild.GetComponent<EffChild>();
        if (child == null) { return; }
        var eff = child.owner;

        if (null == eff || null == eff.transUnit || null == eff.transUnit.parent) { return; }

        var view = eff.transUnit.parent.GetComponent<JDRUnitView>();

        if (view == null) { return; }
        view.RecordEffectChild(eff.uid, child);
    }

    //角色状态特效控制
    private void EventSetMode(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        var view = trans.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
        // on is true only when cmds[1] is exactly on; eff_child uses it to toggle the view's
        // effect child object.
        var on = key.cmds.Length > 1 && key.cmds[1] == "on";
        if (key.cmds[0] == "tuff")
        {
        }
        else if (key.cmds[0] == "twinkle")
        {//闪烁

            // twinkle uses values[1] when given and the view's DefaultTwinkle otherwise; values[0]
            // is cast to int for the second argument.
            var val = key.values.Length > 1 ? key.values[1] : view.DefaultTwinkle;
            view.Twinkle(val, (int)key.values[0]);
        }
        else if (key.cmds[0] == "god")
        {
        }
        else if (key.cmds[0] == "def")
        {
        }
        else if (key.cmds[0] == "usual_eff")
        {
        }
        else if (key.cmds[0] == "air")
        {
            view.StartAirMode(key.values[0], key.values[1]);
        }
        else if (key.cmds[0] == "dark")
        {//全屏变暗
            // The optimize flag is passed to WorldLight along with the duration values[0].
            XSingleton<WorldView>.Singleton.WorldLight.StartDark(key.values[0], key.Contains("optimize"));
        }
        else if (key.cmds[0] == "quake")
        {
            // Shakes the camera with values[0] as the quake amount.
            XSingleton<WorldView>.Singleton.MyCamera.StartQuake(key.values[0]);
        }
        else if (key.cmds[0] == "stay_target")
        {
        }
        else if (key.cmds[0] == "show_mesh")
        {
        }
        else if (key.cmds[0] == "angle")
        {
        }
        else if (key.cmds[0] == "rot")
        {
        }
        else if (key.cmds[0] == "saturation")
        {//饱和度模式

            // Saturation applies only to the camera's target unless force is set; blue is passed
            // as a flag.
            if (view.transform == XSingleton<WorldView>.Singleton.MyCamera.target || key.Contains("force"))
            {
                XSingleton<WorldView>.Singleton.Satu.StartSaturation(key.values[0], key.Contains("blue"), 1f);
            }
        }
        else if (key.cmds[0] == "mute")
        {
            if (ContainerSys.MusicContainer.single != null)
            {
                // Fades music to mute over values[0] when a music container exists.
                ContainerSys.MusicContainer.single.FadeMute(key.values[0], false);
            }
        }
        else if (key.cmds[0] == "nor_to_back")
        {
        }
        else if (key.cmds[0] == "eff_child")
        {
            view.ObjEffChild.SetActive(on);
        }
        else if (key.cmds[0] == "summon")
        {
        }
        else if (key.cmds[0] == "angle_to_target")
        {
        }
        else if (key.cmds[0] == "def_penalty")
        {
        }
        else
        {
            // Any command not listed here is logged as an error and ignored.
            GameDebug.LogError("Unknown key '" + key.cmds[0] + "'");
        }
    }

    //角色快照事件
    private void EventSnapShot(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        var view = trans.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
        // At event time zero the animation is sampled first, so the snapshot captures the current
        // frame's pose.
        if (key.time == 0)
        {
            var ani = trans.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Sample();
            }
        }
        if (key.Contains("rich"))
        {
            // The clone offset lies along the unit's facing, scaled by values[0]; only x and z are
            // kept. Example: facing +z with values[0] 2 gives offset (0, 2), and a negative value
            // places it behind.
            Vector3 backDir = view.transform.localRotation * Vector3.forward * key.values[0];
            view.Umodel.RichClone(new UnityEngine.Vector2(backDir.x, backDir.z),
                key.Contains("real"), key.Contains("fake_tar"), key.GetValue("life"));
        }
        else
        {
            // Otherwise values[0] indexes colSnap; indexes outside 0 to 4 are logged and ignored.
            var idxCol = (int)key.values[0];
            if (idxCol < 0 || idxCol >= colSnap.Length)
            {
                GameDebug.LogError("Out of range idxCol");
                return;
            }
            view.Umodel.SnapShot(colSnap[idxCol]);
        }

    }

    private void EventTimer(Transform trans, EventKey key, int skillIndex, EffAni effAni)
    {
        // Each flag is a guard that can end the call. hit requires the recent hit animation id,
        // truncated to a byte, to equal AniId; for example 257 compares as 1.
        if (key.Contains("hit"))
        {
            var view = trans.parent.GetComponent<JDRUnitView>();
            if ((byte)view.RecentHitAniId != view.AniId) { return; }
        }
        if (key.Contains("not_pvp"))
        {
            // not_pvp stops in training, tower PvP and the listed guide dungeon types.
            if (XSingleton<WorldView>.Singleton.DunType == EDunType.Training || XSingleton<WorldView>.Singleton.DunType == EDunType.TowerPvp ||
                XSingleton<WorldView>.Singleton.DunType == EDunType.NewGuide || XSingleton<WorldView>.Singleton.DunType == EDunType.NewGuide2 ||
                XSingleton<WorldView>.Singleton.DunType == EDunType.NewGuide8)
            { return; }
        }
        if (key.Contains("only_solo"))
        {
            // only_solo reads the view from the transform itself rather than its parent, and stops
            // when the camp has more than one visible view.
            var view = trans.GetComponent<JDRUnitView>();
            if (!view) { return; }
            var list = XSingleton<WorldView>.Singleton.Per.GetUnitViewsByCamp(view.Camp);
            if (list.Count > 1) { return; }
        }
    }
    //仇恨锁定事件
    private void EventTrace(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        var view = transUnit.parent.GetComponent<JDRUnitView>();
        if (view == null) { return; }
    }
    //特效节点操作事件
    private void EventTransEffect(Transform transUnit, EventKey key, int skillIndex, EffAni effAni)
    {
        // Acts on the effect created by the latest EventMakeEffect; cmds[0] names the child to
        // move.
        if (recentEff == null) { return; }
        EffectSys.EffChild child = recentEff.GetChild(key.cmds[0]);
        if (child != null)
        {
            // values[0] to values[2] set the local position. from_gr then adds the grid height
            // sampled at the child's resulting world position.
            child.transform.localPosition = new Vector3(key.values[0], key.values[1], key.values[2]);
            if (key.Contains("from_gr"))
            {
                var gr_height = XSingleton<WorldView>.Singleton.Grid.GetHeight(child.transform.position);
                child.transform.localPosition =
                    new Vector3(key.values[0], key.values[1] + gr_height, key.values[2]);
            }
            // Rotation needs at least six values and scale at least seven; values[6] scales all
            // three axes equally.
            if (key.values.Length > 5)
            {
                child.transform.localRotation = Quaternion.Euler(key.values[3], key.values[4], key.values[5]);
            }
            if (key.values.Length > 6)
            {
                child.transform.localScale = Vector3.one * key.values[6];
            }
        }
        else
        {
            GameDebug.LogWarning("can not find child : " + key.cmds[0]);
        }
    }

    /// <summary>
    /// Advances every running skill view in Skills with the current world time.
    /// </summary>
    public void Tick(float timeNow)
    {
        foreach (var i in Skills)
        {
            i.Value.Tick(timeNow);
        }
    }

    public void AttachView(JDRVisableElement view)
    {
        // The first view registered for an index wins; a later view with the same index is
        // ignored.
        if (View.ElementViews.ContainsKey(view.Index))
        {
            return;
        }
        View.ElementViews.Add(view.Index, view);
    }

    public void DeAttachView(JDRVisableElement view)
    {
        DeAttachView(view.Index);
    }

    public void DeAttachView(int index)
    {
        View.ElementViews.Remove(index);
    }

    private T Create<T>() where T : JDRVisableElement
    {
        // Creates a GameObject named after the type under the world view's object; SetParent with
        // false keeps its local transform values. The component is then linked back to this
        // perception view through SetOwner.
        var ub = new GameObject(typeof(T).Name);
        ub.transform.SetParent(XSingleton<WorldView>.S.gameObject.transform, false);
        var u = ub.AddComponent<T>();
        u.SetOwner(this);
        return u;
    }

    public JDRUnitView GetUnitView(int index)
    {
        // An element that is not a JDRUnitView yields null through the as cast.
        return this.View.ElementViews[index] as JDRUnitView;
    }

    public List<JDRUnitView> GetUnitViewsByCamp(TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType camp)
    {
        // Returns a new list of visible unit views in the camp, in ElementViews order; with no
        // match it is empty, not null.
        var views = new List<JDRUnitView>();
        foreach (var u in View.ElementViews)
        {
            var view = u.Value as JDRUnitView;
            if (view != null && view.IsVisable && view.Camp == camp)
            {
                views.Add(view);
            }
        }
        return views;
    }

    public List<JDRUnitView> GetUnitViewsByDifferentCamp(TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType camp)
    {
        // Same walk as GetUnitViewsByCamp, keeping visible unit views of every other camp.
        var res = new List<JDRUnitView>();
        foreach (var u in View.ElementViews)
        {
            var view = u.Value as JDRUnitView;
            if (view != null && view.IsVisable && view.Camp != camp)
            {
                res.Add(view);
            }
        }
        return res;
    }

    public void PlayHitSound(uint hit_chunk)
    {
        // The no_sound bit silences everything. Otherwise one impact sound plays, chosen in the
        // order fire, ice, body, with hitsword as the fallback, and the def bit adds armordef.
        // Example: fire and def both set play hitfire and armordef.
        if ((hit_chunk & WorldPerception.hit_chunk_no_sound) == 0)
        {
            if ((hit_chunk & WorldPerception.hit_chunk_fire) != 0)
            {
                ContainerSys.SoundContainer.single.Play("hitfire", 1.35f, false);
            }
            else if ((hit_chunk & WorldPerception.hit_chunk_ice) != 0)
            {
                ContainerSys.SoundContainer.single.Play("hitice", 1.2f, false);
            }
            else if ((hit_chunk & WorldPerception.hit_chunk_body) != 0)
            {
                ContainerSys.SoundContainer.single.Play("hitbody", 1.35f, false);
            }
            else
            {
                ContainerSys.SoundContainer.single.Play("hitsword", 1.35f, false);
            }
            if ((hit_chunk & WorldPerception.hit_chunk_def) != 0)
            {
                ContainerSys.SoundContainer.single.Play("armordef");
            }
        }
    }

    public void AddSkill(JDRSkillView skill)
    {
        // Keyed by the skill's Index; a repeated index throws from Dictionary.Add.
        _skills.Add(skill.Index, skill);
    }

    public void RemoveSkill(JDRSkillView skill)
    {
        this._removeSkills.Add(skill);
    }

    float IWorldPerceptionView.GetGridHeight(CoreMath.GVector3 pos)
    {
        // Samples the grid at x and z; the input's y is not used.
        return XSingleton<WorldView>.S.Grid.GetHeight(pos.x, pos.z);
    }
    CoreMath.GVector2 IWorldPerceptionView.CheckAtRoad(int zone, CoreMath.GVector2 posNow, float radius)
    {
        Vector2 destPos;
        // The logic layer's 2D y maps to the grid's second coordinate, and the point the grid
        // writes to destPos is returned.
        XSingleton<WorldView>.S.Grid.CheckAtRoad(zone, new Vector2(posNow.x, posNow.y), radius, out destPos);
        return new CoreMath.GVector2(destPos.x, destPos.y);
    }
    void IWorldPerceptionView.AllLoadingFinish(List<StartGroup> startGroup, short totalTimeLength, bool preOperateEnabled)
    {
        // Builds an account-to-group map and registers each account's names before InitGroups. A
        // repeated AccountID in startGroup throws from Dictionary.Add.
        Dictionary<long, List<int>> dict = new Dictionary<long, List<int>>();
        foreach (var i in startGroup)
        {
            dict.Add(i.AccountID, i.Group);
            XSingleton<WorldView>.Singleton.AddAccountInfo(i.AccountID, i.NickName, i.BloodLeagueName);
        }
        XSingleton<WorldView>.Singleton.PreOperateEnabled = preOperateEnabled;
        XSingleton<WorldView>.Singleton.TotalTimeLength = totalTimeLength;
        XSingleton<WorldView>.Singleton.InitGroups(dict);
    }

    void IWorldPerceptionView.ShowNextNode(List<int> monsterUIDs, byte nodeIdx)
    {
        XSingleton<WorldView>.Singleton.ShowNextNode(monsterUIDs, nodeIdx);
    }

    void IWorldPerceptionView.AllUnitsReady(float startTime)
    {
        // The start time is pulled back by half the last unscaled frame time. Example: a start of
        // 3.0 with a 0.02 s frame gives 2.99.
        XSingleton<WorldView>.S.TimeToStart = startTime - Time.unscaledDeltaTime * 0.5f;
        XSingleton<WorldView>.Singleton.AllUnitsReady = true;
    }

    void IWorldPerceptionView.TagIn(int tagInIndex, int tagOutIndex, float coolTime, bool summon)
    {
        XSingleton<WorldView>.Singleton.TagIn(tagInIndex, tagOutIndex, coolTime, summon);
    }

    void IWorldPerceptionView.BroadcastHit(Proto.PHitInfo hit_info, List<Proto.PPainer> listPainer)
    {
        // Copies the network hit record into a HitInfo that every involved view processes.
        HitInfo hit = new HitInfo((uint)hit_info.hit_chunk,
            hit_info.skillID,
            hit_info.hit_data_slow,
            hit_info.hit_data_quake,
            hit_info.hit_data_eff,

            hit_info.attacker_index,
            hit_info.attacker_energy,
            hit_info.attacker_hpRate,
            hit_info.attacker_changeHP);

        var view = (JDRUnitView)this.View[hit_info.attacker_index];

        if (null != view)
        {
            // The attacker's view becomes the world's current Attacker and processes the hit
            // before any victim does.
            XSingleton<WorldView>.Singleton.Attacker = view;
            view.ProcessHit(hit);
        }

        // hitMain records whether any main-group unit was hit. allDodge stays true only while
        // every painer carries the dodge option, so it is also true for an empty list.
        bool hitMain = false;
        var allDodge = true;
        foreach (var i in listPainer)
        {
            var painer = new Painer
            {
                change_hp = i.change_hp,
                dmg = i.dmg,
                energy = i.energy,
                grade = i.grade,
                hit_dir = i.hit_dir.ToArray(),
                hit_pos = i.hit_pos.Select(pos => (ushort)pos).ToArray(),
                hit_push = i.hit_push,
                hp_rate = i.hp_rate,
                idBuff = i.idBuff,
                idSkill = i.idSkill,
                jump = i.jump,
                option = (ushort)i.option,
                skill_lv = i.skill_lv,
                uidNetChar = i.uidNetChar,
                unitIndex = i.unitIndex,
                unit_pos = i.unit_pos.Select(pos => (ushort)pos).ToArray(),
            };
            // Each victim view processes the shared hit with its own painer; indexes without a
            // view are skipped.
            var target_view = (JDRUnitView)this.View[painer.unitIndex];
            if (null != target_view)
            {
                target_view.ProcessHit(hit, painer);
                if (target_view.IsMainGroup()) { hitMain = true; }
            }
            if ((painer.option & Painer.option_dodge) == 0) { allDodge = false; }
        }

        PlayHitSound((uint)hit_info.hit_chunk);

        // The quake amount is derived from hit_data_quake once and used only for the camera shake
        // below.
        var quake_ratio = Watcher.ExtractRate(hit_info.hit_data_quake);

        if (null != JDRPagePlay.obj)
        {
            // The combo grows when the main unit attacked, at least one target did not dodge and
            // the no_combo bit is clear. A reset follows whenever a main-group unit was hit, so
            // such a hit ends with a reset even after an add.
            if (!allDodge && view == XSingleton<WorldView>.Singleton.mainUnitView && (hit_info.hit_chunk & (long)WorldPerception.hit_chunk_no_combo) == 0)
            {
                JDRPagePlay.obj.AddCombo();
            }
            if (hitMain) { JDRPagePlay.obj.ResetCombo(); }
        }

        // The def bit suppresses the shake. Otherwise a positive quake shakes the camera only when
        // the attacker or a victim belongs to the main group.
        if ((hit_info.hit_chunk & (long)WorldPerception.hit_chunk_def) != 0)
        {
        }
        else if (hit_info.hit_data_quake > 0)
        {
            if ((view != null && view.IsMainGroup()) || hitMain)
            {
                this.View.MyCamera.StartQuake(quake_ratio);
            }
        }
    }

    void IWorldPerceptionView.RefreshNPCBuff()
    {
        // The system message is shown only once world time is past 10 seconds.
        if (XSingleton<WorldView>.S.TimeNow > 10f) { PageMgr.AddSystemMessage(STR.Get("UI25504"), string.Empty, string.Empty, string.Empty); }
    }

    void IWorldPerceptionView.StartRiot(float riotRatio)
    {
        // The riot ratio is formatted into the localised UI21683 message.
        PageMgr.AddSystemMessage(STR.Get("UI21683", riotRatio.ToString()), string.Empty, string.Empty, string.Empty);
    }

    void IWorldPerceptionView.CompleteWithResult(List<Proto.BattleResult> results, bool time_over)
    {
        // The battle is finished first. A title pops up only when neither title page is open, for
        // the first result whose camp matches the main unit's camp, with result 1 passed as the
        // flag.
        this.View.FinishBattle(time_over);

        if (PageBattleTitleNew.obj == null && PageTitle.obj == null)
        {
            foreach (var result in results)
            {
                if (result.camp == (byte)this.View.mainUnitView.Camp)
                {
                    var title = (PageTitle)PageMgr.Add("PopupTitle");
                    title.ShowTitle(JDict.EDunType.eNone, 1 == result.result, false);
                    break;
                }
            }
        }
        if (null != PageWaiting.obj)
        {
            // Any open waiting page is closed.
            PageMgr.OperateWattingPage(false);
        }

        // 载入界面点击回调失效
        if (PageLoading.obj)
        {
            PageLoading.obj.callback_func = null;
        }
    }

    /// <summary>
    /// The world view itself is the time simulator, so slow-downs requested through
    /// AddTimerEventDelay go to it.
    /// </summary>
    ITimeSimulater IWorldPerceptionView.Simulater { get { return this.View; } }

    IJDRUnitView IWorldPerceptionView.CreateUnitView(long AccountID, Proto.PUnitInfo unitInfo, CoreMath.GVector3 pos, float scale, byte camp, byte contorl_by, int uIndex)
    {
        // An existing unit view at that index is returned as it is, without re-initialising, so
        // repeated notifications create no duplicates.
        if (null != this.View[uIndex] as JDRUnitView)
        {
            return this.View[uIndex] as JDRUnitView;
        }
        var view = this.Create<JDRUnitView>();
        // Unit info is generated from the protocol data, and the camp and controller bytes are
        // cast to their enums before Init.
        view.Init(TalnoTec.IXRANOWorld.CommonData.BattleData.GenerateJUnitInfo(unitInfo), (JDRUnit.CampType)camp, (JDRUnit.ControlBy)contorl_by, pos.ToVer3(), unitInfo, scale);
        view.AccountID = AccountID;
        view.Index = uIndex;
        //单独运行创建模型
        if (XSingleton<JDRAppliaction>.S.Current is LocalGate || XSingleton<JDRAppliaction>.S.Current is EditorGate)
        {
            // Only under LocalGate or EditorGate is the model created here, with the given
            // position and scale and Vector3.up as forward.
            this.View.CreateUnitModel(new Proto.Notify_CreateUnit()
            {
                Pos = (Proto.PVector3)pos,
                Forward = Vector3.up.ToPVer3(),
                Enable = true,
                Scale = scale
            }, view, false);
        }
        return view;
    }

    void IWorldPerceptionView.StartSkill(int typeId, int ownerIndex, int aiTargetIndex, int selfIndex, float startTime, Proto.PVector2 unitForward)
    {
        // Skill views are keyed by selfIndex, and a repeated index throws from Dictionary.Add. The
        // null target list marks a skill without preset targets.
        JDRSkillView skill = new JDRSkillView();
        skill.Owner = this;
        skill.Index = selfIndex;
        skill.Init(typeId, ownerIndex, aiTargetIndex, startTime, null);
        this.Skills.Add(selfIndex, skill);
    }

    void IWorldPerceptionView.StartSkillRandom(int typeId, int ownerIndex, int aiTargetIndex, int selfIndex, float startTime,
        Proto.PVector2 unitForward, List<byte> targetArray)
    {
        // Same as StartSkill, but the target list goes to Init.
        JDRSkillView skill = new JDRSkillView();
        skill.Owner = this;
        skill.Index = selfIndex;
        skill.Init(typeId, ownerIndex, aiTargetIndex, startTime, targetArray);
        this.Skills.Add(selfIndex, skill);
    }

    void IWorldPerceptionView.OnSkillRemoveEffect(int index, int effectIndex)
    {
        // Removes the effect already recorded at that position, if any, then records the request
        // either way. Example: request (7, 3) with three effects recorded removes nothing now, and
        // the fourth effect of skill 7 is removed when AddConsumeEffect records it.
        var effId = -1;
        if (XSingleton<WorldView>.Singleton.Per.listConsumeEff.TryGetValue(index, out var list))
        {
            if (list.Count > effectIndex)
            {
                effId = list[effectIndex];
                EffectSys.EffManager.single.RemoveEff(effId);
            }
        }
        AddConsumeRemoveEffect(effectIndex, index);
    }

    void IWorldPerceptionView.StopSkill(int index)
    {
        JDRSkillView skill = null;
        // An unknown index is ignored; OnSkillEnd runs before the view leaves Skills.
        if (this.Skills.TryGetValue(index, out skill))
        {
            skill.OnSkillEnd();
            this.Skills.Remove(index);
        }
    }

    IEffectChild IWorldPerceptionView.CreateEffectChildView(string name)
    {
        // The child view gets its own GameObject via Create and is then named.
        EffectChildView view = this.Create<EffectChildView>();
        view.SetObjName(name);
        return view;
    }

    void IWorldPerceptionView.AddTimerEventDelay(float scaleTime, float delay, float timeMainTain, float timeFade)
    {
        // Goes through the interface because Simulater is implemented explicitly and cannot be
        // reached on this type directly.
        var self = this as IWorldPerceptionView;
        self.Simulater.SlowDown(scaleTime, delay, timeMainTain, timeFade);
    }

    BehaviorTree.Composite IWorldPerceptionView.GetAIRoot(TreeNode node)
    {
        // Parses the node into a new behaviour tree root on every call.
        return AITreeParse.CreateFrom(node);
    }

    void IWorldPerceptionView.ReleaseAIRoot(TreeNode node, BehaviorTree.Composite root)
    {
    }

    public void Clear()
    {

    }

    public JDREffect CreateEff(GControllor controllor, JDRSkillManager manager, IEffectChild child)
    {
        // Builds a new effect and initialises it through ObjectPoolBase's PoolInit with
        // controller, child and manager.
        var eff = new JDREffect();
        ((ObjectPoolBase)eff).PoolInit(controllor, child, manager);
        return eff;
    }

    public JDRUnit CreateUnit()
    {
        return new JDRUnit();
    }

    public TalnoTec.IXRANOWorld.Elements.Animator GetAnimator()
    {
        return new TalnoTec.IXRANOWorld.Elements.Animator();
    }

    public JDRBuff GetBuff()
    {
        return new JDRBuff();
    }

    public TalnoTec.IXRANOWorld.Elements.EffectChild GetEffectChild()
    {
        return new TalnoTec.IXRANOWorld.Elements.EffectChild();
    }

    public List<TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo> GetMagicEffectInfo(MagicEffect_config cfg)
    {
        // Copies each config entry field by field into the logic layer's MagicEffectInfo, keeping
        // their order.
        return ConfigMgrHelper.GetMagicEffectInfo(cfg).ConvertAll(e => new TalnoTec.IXRANOWorld.CommonData.MagicEffectInfo(e.m_byType, e.m_byAttrType, e.m_fGrowth, e.m_fInterval, e.m_fValue, e.m_fBaseRatio, e.m_fGrowthRatio, e.m_fDamageRate, e.m_strDesc, e.m_nAffectEffectID));
    }

    public JDRSkill GetSkill(int id, JDRUnit unit, int type, GControllor controllor, JDRSkillManager manager)
    {
        // Builds a new skill and initialises it through ObjectPoolBase's PoolInit with controller,
        // unit, manager and type.
        JDRSkill skill = new JDRSkill(id);
        ((ObjectPoolBase)skill).PoolInit(controllor, unit, manager, type);
        return skill;
    }

    public void ObjectPoolUpdate()
    {
    }

    public void ReleaseAnimator(IEnumerable<TalnoTec.IXRANOWorld.Elements.Animator> animators)
    {
    }

    public void ReleaseBuff(JDRBuff buff)
    {
    }

    public void ReleaseEff(JDREffect effect)
    {
    }

    public void ReleaseEffectChild(TalnoTec.IXRANOWorld.Elements.EffectChild effectChild)
    {
    }

    public void ReleaseEffectView(IEffectChild childEffect)
    {
    }

    public void ReleaseSkill(JDRSkill skill)
    {
    }

    public void ReleaseUnit(IEnumerable<JDRUnit> units)
    {
    }

    public void ReleaseUnit(JDRUnit unit)
    {
    }

    public void BroadcastHitWrapper(HitInfo hit_info, List<Painer> listHitPainer)
    {
        // Converts logic-side hit data into protocol form and feeds it to BroadcastHit, so local
        // and network hits share one path. Positions narrowed to short come back through the
        // ushort cast unchanged; 40000 becomes -25536 and then 40000 again.
        var info = new PHitInfo
        {
            hit_chunk = (int)hit_info.hit_chunk,
            attacker_changeHP = hit_info.attacker_changeHP,
            attacker_energy = hit_info.attacker_energy,
            attacker_hpRate = hit_info.attacker_hpRate,
            attacker_index = hit_info.attacker_index,
            hit_data_eff = hit_info.hit_data_eff,
            hit_data_quake = hit_info.hit_data_quake,
            hit_data_slow = hit_info.hit_data_slow,
            skillID = hit_info.skillID
        };
        var pps = listHitPainer.Select(t => new PPainer
        {
            change_hp = t.change_hp,
            dmg = t.dmg,
            energy = t.energy,
            grade = t.grade,
            hit_dir = t.hit_dir.ToList(),
            hit_pos = t.hit_pos.Select(v => (short)v).ToList(),
            hit_push = t.hit_push,
            hp_rate = t.hp_rate,
            idBuff = t.idBuff,
            idSkill = t.idSkill,
            jump = t.jump,
            option = (short)t.option,
            skill_lv = t.skill_lv,
            uidNetChar = t.uidNetChar,
            unitIndex = t.unitIndex,
            unit_pos = t.unit_pos.Select(v => (short)v).ToList()
        }).ToList();
        (this as IWorldPerceptionView).BroadcastHit(info, pps);
    }

    AITreeRoot IWorldPerceptionView.GetAITreeRoom()
    {
        // Each Get method in this block returns a newly constructed object.
        return new AITreeRoot();
    }

    void IWorldPerceptionView.ReleaseAITreeRoom(AITreeRoot aiTreeRoom)
    {
    }

    Proto.PUnitInfo IWorldPerceptionView.GetPUnitInfo()
    {
        return new Proto.PUnitInfo();
    }

    void IWorldPerceptionView.ReleasePUnitInfo(PUnitInfo info)
    {
    }

    EngineCore.Slash IWorldPerceptionView.GetSlash()
    {
        return new EngineCore.Slash();
    }

    void IWorldPerceptionView.ReleaseSlash(EngineCore.Slash slash)
    {
    }

    EngineCore.Capsule IWorldPerceptionView.GetCapsule()
    {
        return new EngineCore.Capsule();
    }

    void IWorldPerceptionView.ReleaseCapsule(EngineCore.Capsule capsule)
    {
    }

    Painer IWorldPerceptionView.GetPainer()
    {
        return new Painer();
    }

    void IWorldPerceptionView.ReleasePainere(Painer painer)
    {
    }

    void IWorldPerceptionView.ReleasePaineres(List<Painer> painers)
    {
    }

    void IWorldPerceptionView.Clear()
    {
    }

    void IWorldPerceptionView.ObjectPoolUpdate()
    {
    }

    public virtual Unit_configExtend GetUnitConfigExtend(Unit_config cfg)
    {
        // Parses a config once per UnitID and returns the cached instance afterwards; a later
        // config with the same UnitID gets the first parse.
        if (!this.unitconfigExtendDict.TryGetValue(cfg.UnitID, out var configExtend))
        {
            configExtend = new Unit_configExtend();
            configExtend.Parse(cfg);
            this.unitconfigExtendDict[cfg.UnitID] = configExtend;
        }

        return configExtend;
    }

    public TalnoTec.IXRANOWorld.Elements.JDRRichClone GetRich()
    {
        return new TalnoTec.IXRANOWorld.Elements.JDRRichClone();
    }

    public void ReleaseRich(JDRRichClone rich)
    {
    }

    public void ReleaseRich(IEnumerable<JDRRichClone> riches)
    {
    }

    public EngineCore.BoundReal GetBoundReal()
    {
        return new EngineCore.BoundReal();
    }

    public void ReleaseBoundReal(IEnumerable<EngineCore.BoundReal> boundReals)
    {
    }

    public long GetSimulaterId()
    {
        // This view always reports simulator id 0.
        return 0;
    }
}
