/*
 * Presents one battle unit on screen and locally predicts its input. It keeps a display copy of
 * the unit's HP, energy, cooldowns, buffs and facing, and runs a per-frame state machine that
 * picks a handler from update_state by the current localstate. Outside commands arrive through the
 * explicit IJDRUnitView members (movement, pushes, skill start and end, HP changes, death) and
 * snap or blend this view toward them. When pre-operation is enabled, ReleaseSkill starts a skill
 * at once and sends the request; OnSkillStart or FireSkillFailed then confirms or rolls back that
 * guess through CurSkillId, preOperateReviewed and cool_start. Init must run before CreateModel
 * and InitControl, because both read the skill lists and configs that Init fills.
 */
using BehaviorTree;
using CoreMath;
using EffectSys;
using FastBuf;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;
using Proto;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ToolExtands;
using UnityEngine;
using Debug = JDRModel.JDRDebug;
using State = TalnoTec.IXRANOWorld.Elements.JDRUnit.State;
using PlayerOperation = TalnoTec.IXRANOWorld.Elements.JDRUnit.PlayerOperation;

public class JDRUnitView : JDRVisableElement, IJDRUnitView, IVisableElementView
{

    /// <summary>
    /// Created once by InitControl; every use is null-guarded, so a unit without a control skips
    /// all pre-operation logic.
    /// </summary>
    private TalnoTec.IXRANOWorld.Elements.JDRUnitControl myControl;

    public JDRUnit.eSetTar TargetWay
    { get { return _targetWay; } set { _targetWay = value; } }

    public JDRUnitView TargetBest { get; set; }
    public JDRUnitView TargetNearest { get; set; }

    [HideInInspector]
    public GameObject ObjEffChild;

    public float Height { get; set; }
    public byte Energy { get; set; }
    public byte EnergyMax { get; set; }
    public float ShieldRate { get; set; }

    /// <summary>
    /// Reads the WorldView singleton on every access instead of caching it.
    /// </summary>
    public WorldView _world
    {
        get
        {
            return WorldView.Singleton;
        }
    }

    public int LastSkillId { get; private set; }
    public int LastSkillIndex { get; private set; }

    public long AccountID { get; internal set; }
    public bool Sheep { get; set; }

    /// <summary>
    /// Runtime unit record passed to Init; UnitInfo (capitalised) is the separate config row looked
    /// up from this record's unit id.
    /// </summary>
    public JUnitInfo unitInfo { get; set; }

    /// <summary>
    /// Set together with RootNode through IJDRUnitView.SetAiRoot.
    /// </summary>
    public BehaviorTree.ITreeRoot Root;
    public TreeNode RootNode;
    private JDRUnitView tarNearest;
    /// <summary>
    /// Set by OnSkillStart and cleared by OnSkillEnd; while it is non-empty, CollectTargets remaps
    /// the wanted index through it.
    /// </summary>
    public List<byte> targetKeyArray;
    public TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType Camp;
    public TalnoTec.IXRANOWorld.Elements.JDRUnit.ControlBy ControlBy;
    public JDRUnitView AITarget;
    /// <summary>
    /// These two fields are overwritten by SelectTargetUpdate with the distances returned by the
    /// world's target search.
    /// </summary>
    public float distBest = float.MaxValue;
    public float distTargetSqr = float.MaxValue;

    public float radiusHit = 0.5f;

    /// <summary>
    /// Stored as 0/1 bytes and written through the god_mode, tuff_mode and def_mode bool
    /// properties.
    /// </summary>
    private byte _god_mode;
    private byte _tuff_mode;
    private byte _def_mode;
    /// <summary>
    /// Compared against ScaledTime in IsGodMode and IsTuffMode; the mode holds while the current
    /// time is below these values.
    /// </summary>
    private float timeToGod = 0;
    private float timeToTuff = 0;
    private JDRSkillView CurSkill;
    private CoreMath.GVector3 curOpDir = CoreMath.GVector3.zero;
    public bool isGhosting = false;
    private bool preOperateReviewed = true;
    public bool summon_protecting = false;
    /// <summary>
    /// -1 means no skill; ReleaseSkill and FireSkillFailed also use -2 for defence and -3 for
    /// avoid. OnSkillStart treats a start whose id equals this as confirmation of a locally
    /// predicted skill.
    /// </summary>
    private int CurSkillId = -1;
    public bool summoned = false;

    private bool structMove = false;
    /// <summary>
    /// True from ReleaseSkill until the release coroutine's first frame, so a second release in the
    /// same frame is refused.
    /// </summary>
    private bool waitPreSendOperate = false;
    private Coroutine releaseSkillCoroutine = null;

    /// <summary>
    /// Absolute ScaledTime stamps set by StartAirMode: movement rate is 0 until timeToAirMode, then
    /// rises to 1 by timeToAirModeFade.
    /// </summary>
    private float timeToAirMode;
    private float timeToAirModeFade;

    /// <summary>
    /// Threshold on the value returned by Umodel.StateDie(); StateDie hides the GameObject once
    /// that value drops below it.
    /// </summary>
    private const float MAX_WAITING_REVISE_ATK_TIME = 0.200f;
    /// <summary>
    /// Used as the time left on a hide buff after CutHideBuff, and also passed as the drift
    /// tolerance in StopMove.
    /// </summary>
    private const float CUT_HIDE_BUFF_TIME = 0.8f;

    /// <summary>
    /// Starts as the raw value 255 rather than _None.
    /// </summary>
    private PlayerOperation _btnState = (PlayerOperation)255;

    private Effect friendEffect;
    private float cool_start_avoid;
    private float cool_start_defence;

    public float angle_speed_attack;

    /// <summary>
    /// Index mirror of TargetBest; IJDRUnitView.SetTargetBest treats zero and negative indexes as
    /// no target.
    /// </summary>
    public int targetBest = -1;

    /// <summary>
    /// HP -1 marks death (see Die); Died() only trusts HP while HpMax is at least 1.
    /// </summary>
    public int HP = 1;
    public float HpMax = 1f;
    /// <summary>
    /// ProcessHit copies the current AniId here, which is incremented on each PlayAnimation that
    /// has a model.
    /// </summary>
    public int RecentHitAniId = -1;

    public int AniId = -1;
    public float DefaultTwinkle = 0.15f;

    /// <summary>
    /// gtransform is made a child of groot in Awake; both objects are reused and refreshed by the
    /// IJDRUnitView Transform and RootTransform getters.
    /// </summary>
    private CoreMath.GTransform gtransform = new CoreMath.GTransform();
    private CoreMath.GTransform groot = new CoreMath.GTransform();

    private CoreMath.GVector3 GetViewPos()
    {
        return GetPosistion();
    }

    /// <summary>
    /// A non-zero fake_pos makes StateAttack aim attackers at this point instead of the real
    /// transform, unless the attacker sets ImmuneFakePos.
    /// </summary>
    public Vector3 fake_pos = Vector3.zero;
    public bool ImmuneFakePos;
    public bool CheckFakePos(JDRUnitView attacker)
    {
        // The squared-length test treats any vector shorter than about 0.0003 as unset.
        return !(fake_pos.sqrMagnitude <= 1e-07f || attacker.ImmuneFakePos);
    }

    /// <summary>
    /// The angle is measured from +z (the 2D y axis): acos of the normalised y gives 0 to 180
    /// degrees and the sign comes from x. Example: offset (1,0) gives 90, (-1,0) gives -90, (0,-1)
    /// gives 180. With sync, speed_angle 1 makes _adjust_angle snap at once, and speed_angle stays
    /// 1 afterwards.
    /// </summary>
    public void AngleToTarget(Vector2 tar,bool sync=false)
    {
        Vector2 diff = tar - GetVector2Pos();
        float angle = Mathf.Acos(diff.normalized.y) * Mathf.Rad2Deg;
        target_angle = diff.x > 0 ? angle : -angle;
        if(sync)
        {
            speed_angle = 1;
            _adjust_angle();
        }
    }

    /// <summary>
    /// The free-move window opened by StartFreeMove, measured on WorldView's EventKeytime clock
    /// rather than ScaledTime.
    /// </summary>
    private bool IsFreeMoving()
    {
        float curTime = WorldView.Singleton.EventKeytime - timeStartToFreeMove;
        if(curTime < timeLengthToFreeMove)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Eases speed with cos(pi*rate/2): full speed at the start, about 0.707 halfway, zero at the
    /// end. Example: spdFreeMove 6, 0.02 s frame, halfway through gives 6*0.02*0.707, about 0.085
    /// units. moveDir must be non-null; StateAttack checks HasValue before calling.
    /// </summary>
    void _FreeMoving()
    {
        float curTime = WorldView.Singleton.EventKeytime - timeStartToFreeMove;
        if (curTime < timeLengthToFreeMove)
        {
            float rate = curTime / timeLengthToFreeMove;
            rate = Mathf.Cos(Mathf.PI * rate * 0.5f);
            float dis = spdFreeMove * Time.deltaTime * rate;
            Move(moveDir.Value * dis);
        }
    }

    /// <summary>
    /// Null means not walking; ChangeLocalState clears it on entering any state other than Normal.
    /// </summary>
    private Vector3? _moveDir = null;
    public Vector3? moveDir
    {
        get
        {
            return _moveDir;
        }
        set
        {
            _moveDir = value;
        }
    }

    public List<BoundReal> ListBound = new List<BoundReal>();
    public float TranScale = 1f;
    /// <summary>
    /// Rebuilds the hit bounds from the unit's action config. The size factor is action.size.z
    /// times scale. Example: size.z 1.2 and scale 1, with a first bound of radius 0.5 at pos_ex.y
    /// 1, give Height (1+0.5)*1.2 = 1.8 and RadiusHit 0.6. RadiusRoad uses action.ground when it is
    /// positive and falls back to RadiusHit otherwise.
    /// </summary>
    public void BuildBound( float scale)
    {
        ListBound.Clear();
        ActionUnitInfo action = ActionInfo.single.GetUnit(UnitInfo.ActionID);
        float tran_scale = action.size.z * scale;
        TranScale = tran_scale;
        foreach (BoundInfo info in action.listBound)
        {
            ListBound.Add(new BoundReal(transform, info));
        }

        // With no bounds configured, Height and RadiusHit keep their previous values.
        if (action.listBound.Count > 0)
        {
            BoundInfo first = action.listBound[0];
            Height = (first.pos_ex.y + first.radius) * tran_scale;
            RadiusHit = first.radius * tran_scale;
        }

        RadiusRoad = action.ground > 0 ? action.ground * tran_scale : RadiusHit;
    }

    /// <summary>
    /// list_skill_info keeps every configured skill of type 1 or 2, in config order.
    /// dict_skill_info and active_skill_ids keep only the enabled ones, and a duplicate enabled
    /// SkillID makes Dictionary.Add throw. cool_start is sized to list_skill_info, so its indexes
    /// match GetSkillIdxByID.
    /// </summary>
    private void InitSkill()
    {
        if (this.UnitInfo == null)
        {
            return;
        }

        List<int> listAllSkillID = ConfigMgrHelper.GetUnitSKill(this.UnitInfo);
        List<int> listEnableSkill_temp = ConfigMgrHelper.GetEnableSkillList((short)((JUnitMinInfo)this.unitInfo).m_sUnitID, (int)((JUnitMinInfo)this.unitInfo).m_nUnitExp, (byte)((JUnitMinInfo)this.unitInfo).m_byUnitGrade, 1);
        for (int i = 0; i < listAllSkillID.Count; i++)
        {
            UnitSkill_config config = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(listAllSkillID[i]);

            if (config != null)
            {
                if (config.Type == 1 || config.Type == 2)
                {
                    list_skill_info.Add(config);

                    if (listEnableSkill_temp.Contains(listAllSkillID[i]))
                    {
                        dict_skill_info.Add(config.SkillID, config);
                        active_skill_ids.Add(config.SkillID);
                    }
                }
            }
        }

        // Each cooldown starts half elapsed. Example: cooldown 10 at ScaledTime 100 stores 95, so
        // the skill is ready at 105.
        this.cool_start = new float[this.list_skill_info.Count];

        for (int i = 0; i < this.list_skill_info.Count; i++)
        {
            this.cool_start[i] = WorldView.Singleton.ScaledTime - GetCooltimeByIndex(i) * 0.5f;
        }
    }

    /// <summary>
    /// Only enabled skills get an index; the index is the skill's position in list_skill_info, the
    /// same list that cool_start and GetCooltimeByIndex use.
    /// </summary>
    private int GetSkillIdxByID(int skillID)
    {
        if (active_skill_ids.Contains(skillID)) return list_skill_info.FindIndex(s => s.SkillID == skillID);

        return -1;
    }

    /// <summary>
    /// Resets angle_speed_attack even when the state is unchanged. Clears moveDir on any state
    /// except Normal and resets the combo timer on any state except Attack, then runs the entry
    /// actions of the new state.
    /// </summary>
    public void ChangeLocalState(TalnoTec.IXRANOWorld.Elements.JDRUnit.State newState)
    {
        angle_speed_attack = 0;
        if (localstate == newState)
        {
            return;
        }

        // Effect children are shown again when leaving StageIn and hidden on entering Tagout;
        // ObjEffChild comes from CreateModel.
        if(localstate == State.StageIn && newState != State.StageIn)
        {
            ObjEffChild.SetActive(true);
        }
        else if (newState == State.Tagout)
        {
            ObjEffChild.SetActive(false);
        }

        if(newState != State.Normal)
        {
            this.moveDir = null;
        }

        localstate = newState;

        if (newState != State.Attack)
        {
            SetTimeToCombo(0);
        }
        switch (localstate)
        {
            case State.Attack:
                {
                    isMaintainAni = true;
                    break;
                }
            // Entering Normal drops the current skill id, resets turn speed and clears all three
            // protection flags set by Avoid, Blitz, StageIn, Tagout or a skill release.
            case State.Normal:
                {
                    isMaintainAni = false;
                    PlayAnimation(AniCat.Nor);
                    ClearRecEffChilds();

                    speed_angle = 1;
                    CurSkillId = -1;

                    tuff_mode = false;
                    god_mode = false;
                    def_mode = false;
                    break;
                }
            case State.Pain:
                {
                    CurSkillId = -1;

                    if (isGhosting) CutHideBuff();
                    if (myControl != null) myControl.ClearState();
                    break;
                }
            // Starting the avoid cooldown here means IsCanRoll measures AVOID_COOLTIME from the
            // moment the roll begins.
            case State.Avoid:
                {
                    cool_start_avoid = WorldView.Singleton.ScaledTime;
                    god_mode = true;
                    if (myControl != null) myControl.ClearState();
                    break;
                }
            case State.Defence:
                {
                    isMaintainAni = true;
                    cool_start_defence = WorldView.Singleton.ScaledTime;
                    if (myControl != null) myControl.ClearState();
                    break;
                }
            case State.Blitz:
                {
                    PlayAnimation(AniCat.Blitz);
                    tuff_mode = true;
                    break;
                }

            case State.StageIn:
                {
                    // Assigning adjusted_angle also rotates the transform, so the unit faces 0
                    // degrees at once.
                    adjusted_angle = 0;
                    target_angle = 0;
                    adjusted_angle = 0;
                    god_mode = true;
                    PlayAnimation(AniCat.Tagin);

                    if (!summoned && friendEffect != null)
                    {
                        friendEffect.gameObject.SetActive(true);
                    }
                    break;
                }
            case State.Tagout:
                {
                    SetAniSpd(1);
                    if (Umodel != null) Umodel._recover_shader();
                    if (WorldView.Singleton.MyCamera != null)
                    {
                        // A unit whose lowercased Res equals "richmond" keeps its facing on
                        // tag-out unless summoned; other units turn to 0 degrees, and summoned
                        // ones to 45.
                        if (UnitInfo.Res.ToLower() != "richmond" || summoned)
                        {
                            ResetAngle(summoned ? 45 : 0f);
                        }

                        // Outside full-party mode, a summoned unit of the main group hands the
                        // camera back to the main unit view when it leaves.
                        if(!WorldView.S.use_full_party)
                        {
                            if (summoned && IsMainGroup())
                            {
                                WorldView.Singleton.MyCamera.SetTarget(WorldView.Singleton.mainUnitView.transform, true);
                            }
                        }
                    }
                    god_mode = true;
                    PlayAnimation(AniCat.Tagout);

                    if (friendEffect != null)
                        friendEffect.gameObject.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Takes one of two paths. If pre-operation is on and CurSkillId already equals typeId, the
    /// skill was started locally by _ReleaseSkill, so only the animation is realigned. Otherwise
    /// the skill starts here from scratch: CurSkillId is recorded, the state changes and the
    /// animation plays. An aiTargetIndex of -1 keeps the existing AITarget.
    /// </summary>
    public void OnSkillStart(int typeId, JDRSkillView skillView, JDRSkill.JDRSkillType skillType, System.Action<int> onSkillAnimFinish, float startTime, int aiTargetIndex, List<byte> targetArray)
    {
        if (aiTargetIndex != -1)
        {
            JDRUnitView tar = _world[aiTargetIndex] as JDRUnitView;
            AITarget = tar;
        }

        LastSkillId = typeId;
        LastSkillIndex = skillView.Index;
        CurSkill = skillView;
        targetKeyArray = targetArray;
        // A pending local release is cancelled so its coroutine does not start a second animation
        // for the same skill.
        ClearReleaseSkillCoroutine();

        if (WorldView.Singleton.PreOperateEnabled && skillView != null && CurSkillId == typeId)
        {
            if (startTime > 1e-07f)
            {
                // Marks the prediction as confirmed, which stops StateAttack's 0.396 s fallback
                // and lets OnSkillEnd change state again.
                preOperateReviewed = true;
                // The elapsed time is scaled by 0.6, and the local animation only jumps forward
                // when it lags by more than 0.067. Example: now 10.5 and start 10.2 give 0.18; a
                // local position of 0.1 lags by 0.08, so it jumps to 0.18.
                float skillAniPos = WorldView.S.ScaledTime - startTime;
                skillAniPos *= 0.6f;
                if (skillType == JDRSkill.JDRSkillType.Normal)
                {
                    skillView.SetAniPos(skillAniPos);
                    if (skillAniPos - GetAniPos() > 0.067f)
                    {
                        SetAniPos(skillAniPos);
                    }
                }
                else if (skillType == JDRSkill.JDRSkillType.Avoid)
                {
                    skillView.SetAniPos(skillAniPos);
                    if (skillAniPos - GetAniPos() > 0.067f)
                    {
                        SetAniPos(skillAniPos);
                    }
                }
                else if (skillType == JDRSkill.JDRSkillType.Defence)
                {
                    // Defence clamps the skill view to the 0.1 hold point and runs StateDef at
                    // once, so the guard pause applies this frame.
                    skillView.SetAniPos(Mathf.Min(skillAniPos, 0.1f));
                    StateDef();
                }
            }
        }
        else
        {
            CurSkillId = typeId;
            if (skillType == JDRSkill.JDRSkillType.Normal)
            {
                // Only enabled special skills have an index; normal attacks get -1 and leave
                // cool_start untouched.
                int sIndex = GetSkillIdxByID(typeId);
                if (sIndex >= 0 && sIndex < cool_start.Length)
                    cool_start[sIndex] = WorldView.S.ScaledTime;
                ChangeLocalState(State.Attack);
                PlaySkillAni(typeId, onSkillAnimFinish, skillView.Index);
            }
            else if (skillType == JDRSkill.JDRSkillType.Avoid)
            {
                ChangeLocalState(State.Avoid);
                PlayAnimation(AniCat.Roll, onSkillAnimFinish, skillView.Index);
            }
            else if (skillType == JDRSkill.JDRSkillType.Defence)
            {
                ChangeLocalState(State.Defence);
                PlayAnimation(AniCat.Def, onSkillAnimFinish, skillView.Index);
            }
        }
    }

    /// <summary>
    /// Releases the current skill only when the ending index matches it. If a local prediction is
    /// still unconfirmed it stops before any state change, so the predicted skill is not cut short.
    /// A summoned unit always ends in Tagout, even after passing through Normal.
    /// </summary>
    public void OnSkillEnd(int skillIndex)
    {
        if (CurSkill != null && CurSkill.Index == skillIndex)
        {
            CurSkill = null;
            isMaintainAni = false;
            EndCharge();
            EndLifeTimer();
            targetKeyArray = null;
        }

        if (!preOperateReviewed) return;

        if (skillIndex == LastSkillIndex && GetLocalState() != State.Pain && GetLocalState() != State.Tagout && GetLocalState() != State.Dead)
        {
            ChangeLocalState(State.Normal);
        }

        if (summoned)
        {
            ChangeLocalState(State.Tagout);
        }
    }

    /// <summary>
    /// HpMax below 1 means HP is not tracked yet and the unit counts as alive; HP 0 still counts as
    /// alive, and only a negative HP or the Dead state counts as death.
    /// </summary>
    public bool Died()
    {
        if (HpMax < 1) return false;
        return HP < 0f || GetLocalState() == State.Dead;
    }

    /// <summary>
    /// The attacker argument is not read; targetability depends only on this unit's visibility,
    /// death, summon, NPC camp and ghost flags.
    /// </summary>
    public bool UnTargetable(JDRUnitView attacker)
    {
        return !IsVisable || Died() || summoned || Camp == JDRUnit.CampType.NPC || isGhosting;
    }

    public bool Invulnerable(JDRUnitView attacker)
    {
        return IsGodMode() || Died() || summoned;
    }

    /// <summary>
    /// With NewNetBattle the account to match comes from Info.jAccountInfo; otherwise it comes from
    /// WorldView.AccountUID.
    /// </summary>
    public bool IsMainGroup()
    {
        if (Info.NewNetBattle)
        {
            return AccountID == Info.jAccountInfo.m_nAccountUID;
        }
        else
        {
            return AccountID == WorldView.Singleton.AccountUID;
        }
    }

    public bool IsSameGroup(JDRUnitView unit)
    {
        if (unit == null) return false;
        return this.AccountID == unit.AccountID;
    }

    /// <summary>
    /// When a combo window is opened during a predicted skill, the time the animation has already
    /// run past key_time is subtracted. Example: val 0.5, skill animation at 0.3 and key_time 0.1
    /// leave 0.3.
    /// </summary>
    public void SetTimeToCombo(float val, float key_time = 0)
    {
        if (myControl == null) return;
        if (val > 1e-07f && myControl.PreOperateTime > 1e-07f && CurSkill != null)
        {
            val -= (CurSkill.GetAniPos() - key_time);
        }
        myControl.SetTimeToCombo(val);
    }

    public void StartAirMode(float timeLength, float timeFade)
    {
        timeToAirMode = WorldView.S.ScaledTime + timeLength;
        timeToAirModeFade = timeToAirMode + timeFade;
    }

    /// <summary>
    /// Returns 0 before the air window ends, rises linearly to 1 during the fade, then stays at 1.
    /// Example: started at 10 with length 2 and fade 1 gives 0 at 11, 0.5 at 12.5 and 1 from 13.
    /// Before any StartAirMode both stamps are 0, so it returns 1.
    /// </summary>
    public float GetMoveRateByAirMode()
    {
        if (timeToAirModeFade <= WorldView.S.ScaledTime)
        {
            return 1f;
        }
        if (timeToAirMode < WorldView.S.ScaledTime)
        {
            float passed = WorldView.S.ScaledTime - timeToAirMode;
            return passed / (timeToAirModeFade - timeToAirMode);
        }
        return 0f;
    }

    /// <summary>
    /// Links the logic transforms once so RootTransform carries position and Transform carries
    /// rotation and scale.
    /// </summary>
    public void Awake()
    {
        gtransform.parent = groot;
        gtransform.Name = groot.Name = gameObject.name;
    }

    /// <summary>
    /// Picks the nearest targetable enemy in the same zone that is within maxRange and not in
    /// listExcept. It compares squared distances: maxRange 3 is tested as 9. On a tie the first
    /// unit found is kept, and it returns null when nothing qualifies.
    /// </summary>
    public JDRUnitView FindNextChain(List<Transform> listExcept, float maxRange)
    {
        List<JDRUnitView> targets = OwnerView.GetUnitViewsByDifferentCamp(Camp);
        if (targets.Count == 0) return null;
        Vector2 myPos = this.GetVector2Pos();
        float maxDis = maxRange * maxRange;
        float minDis = float.MaxValue;
        JDRUnitView next = null;

        foreach (JDRUnitView current in targets)
        {
            if (current.UnTargetable(this)) continue;
            if (zone != current.zone) continue;
            if (listExcept.Contains(current.transform)) continue;

            Vector2 dif = current.GetVector2Pos() - myPos;
            float dis = dif.sqrMagnitude;

            if (dis > maxDis) continue;
            if (dis < minDis)
            {
                minDis = dis;
                next = current;
            }
        }
        return next;
    }

    /// <summary>
    /// -1 returns the AI target as is. Otherwise the in-range, same-zone enemies are sorted by
    /// Index, so the choice does not depend on list order. Example: three candidates and idxWanted
    /// 4 with no key array gives result[1]. With targetKeyArray [2,0] and idxWanted 3, the key at
    /// 3%2=1 is 0, so result[0] is returned.
    /// </summary>
    public JDRUnitView CollectTargets(int idxWanted, float maxRange)
    {
        if (idxWanted == -1)
        {
            return AITarget;
        }

        List<JDRUnitView> targets = OwnerView.GetUnitViewsByDifferentCamp(Camp);
        if (targets.Count == 0) return null;
        Vector2 myPos = this.GetVector2Pos();
        float maxDis = maxRange * maxRange;
        List<JDRUnitView> result = new List<JDRUnitView>();
        foreach (JDRUnitView current in targets)
        {
            if (current.UnTargetable(this)) continue;
            if (zone != current.zone) continue;

            Vector2 dif = current.GetVector2Pos() - myPos;
            float dis = dif.sqrMagnitude;

            if (dis > maxDis) continue;
            result.Add(current);
        }
        if (result.Count == 0) return null;
        result.Sort((JDRUnitView l, JDRUnitView r) =>
        {
            if (l.Index > r.Index)
            {
                return 1;
            }
            else if (l.Index == r.Index)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });
        if (result.Count > 0)
        {
            if (targetKeyArray != null && targetKeyArray.Count > 0)
            {
                idxWanted = targetKeyArray[idxWanted % targetKeyArray.Count];
            }
            JDRUnitView r = result[idxWanted % result.Count];
            return r;
        }
        return null;
    }

    /// <summary>
    /// FIFO of recorded effect children. PopRecEffChild always removes the head but returns null
    /// when EffManager no longer has that uid; entering Normal clears the whole queue.
    /// </summary>
    private List<KeyValuePair<int, EffectSys.EffChild>> recEffChilds = new List<KeyValuePair<int, EffectSys.EffChild>>();
    public EffectSys.EffChild PopRecEffChild()
    {
        if (recEffChilds.Count == 0) return null;
        EffectSys.EffChild child = null;
        KeyValuePair<int, EffectSys.EffChild> pair = recEffChilds[0];
        if (EffectSys.EffManager.single.Exist(pair.Key))
        {
            child = pair.Value;
        }
        recEffChilds.RemoveAt(0);
        return child;
    }
    public void RecordEffectChild(int uid, EffectSys.EffChild child)
    {
        recEffChilds.Add(new KeyValuePair<int, EffectSys.EffChild>(uid, child));
    }

    public void ClearRecEffChilds()
    {
        recEffChilds.Clear();
    }

    /// <summary>
    /// A positive buffVal[120] forbids movement in every state; Attack allows movement only inside
    /// the free-move window.
    /// </summary>
    public bool IsCanMove()
    {
        if (buffVal[120] > 0) return false;
        if (GetLocalState() == State.Attack && WorldView.Singleton.EventKeytime - timeStartToFreeMove < timeLengthToFreeMove)
        {
            return true;
        }
        if (GetLocalState() == State.Normal) return true;
        return false;
    }

    public Transform GetModelTransform()
    {
        if (Umodel != null)
        {
            return Umodel.transform;
        }
        return null;
    }

    public Vector3 GetPos()
    {
        return transform.position;
    }

    /// <summary>
    /// Maps world x/z to the 2D plane used by all range checks.
    /// </summary>
    public Vector2 GetVector2Pos()
    {
        Vector3 pos = GetPos();
        return new Vector2(pos.x, pos.z);
    }

    /// <summary>
    /// Positions always go through Grid.GetVector3 before being applied.
    /// </summary>
    private void SetPosByVec3(Vector3 pos)
    {
        transform.position = WorldView.Singleton.Grid.GetVector3(pos);
    }

    /// <summary>
    /// Only drift larger than maxOffset is corrected, so small differences from local movement are
    /// left alone. The current height is zeroed before the distance is measured.
    /// </summary>
    void TrySyncPos(Vector3 wish, float maxOffset = 2f)
    {
        Vector3 curPos = GetPos();
        curPos.y = 0;
        if (Vector3.Distance(wish, curPos) > maxOffset)
        {
            SetPosByVec3(wish);
            Debug.Log(string.Format("wish:{0} now :{1} distance:{2} MaxOffSet:{3}", wish, curPos, Vector3.Distance(wish, curPos), maxOffset));
        }
    }

    /// <summary>
    /// Plays nothing until InitAnimBySkill has registered this skill, which may take several frames
    /// when creation is delayed.
    /// </summary>
    public void PlaySkillAni(int skillId, System.Action<int> onAnimFinish, int param)
    {
        KeyValuePair<AniCat, string> pair;
        if (aniNamesBySkill.TryGetValue(skillId, out pair))
        {
            ClearLifeEff(true);
            PlayAnimation(pair.Key, onAnimFinish, param);
        }
    }

    /// <summary>
    /// Shows the unit, drops all tracked life effects and restores the shadow. A Down animation
    /// arms the ground-impact check in ProcessDown, and Pain cancels any jump in progress. Def is
    /// resumed because StateDef may have left the model paused. Attack, pain or down animations
    /// while ghosting shorten the hide buff.
    /// </summary>
    public void PlayAnimation(AniCat catTo, System.Action<int> OnAnimFinish = null, int param = -1)
    {
        Enable(true);
        ClearLifeEff(false);
        if (!IsNPC) ShowShadow(true);

        if (Umodel != null)
        {
            switch (catTo)
            {
                case AniCat.Down:
                    checkCungEvt = true;
                    break;
                case AniCat.Pain:
                    jumpBegin = -1;
                    break;
            }

            Umodel.PlayAnimation(catTo, OnAnimFinish, param);
            if (catTo == AniCat.Def)
            {
                Umodel.ResumeAni();
            }

            AniId++;
        }

        if (isGhosting)
        {
            if (IsAtkAni(catTo) || catTo == AniCat.Pain || catTo == AniCat.Down)
            {
                CutHideBuff();
            }
        }
    }

    public void PauseAni()
    {
        if (Umodel != null) Umodel.PauseAni();
    }
    public void ResumeAni()
    {
        if (Umodel != null) Umodel.ResumeAni();
    }

    public bool IsExistAni(AniCat cat)
    {
        if (Umodel != null) return Umodel.IsExistAni(cat);
        return false;
    }

    public FastBuf.Unit_config UnitInfo;
    public FastBuf.Monster_config MonsterInfo;
    private FastBuf.UnitAction_config actionInfoCfg;

    /// <summary>
    /// Special skill i is bound to AniCat.Attack_8 + i and normal attack i to AniCat.Attack1 + i.
    /// _ReleaseSkill computes the same categories from GetSkillIdxByID and AtkIndexList. With
    /// delayCreate it yields one frame per clip, and a repeated SkillID makes Dictionary.Add throw.
    /// </summary>
    IEnumerator InitAnimBySkill(bool delayCreate)
    {
        if (Umodel == null)
        {
            yield break;
        }

        if (UnitInfo != null)
        {
            for (int i = 0; i < list_skill_info.Count; i++)
            {
                FastBuf.UnitSkill_config skillCfg = list_skill_info[i];
                if (skillCfg != null)
                {
                    AniCat curCat = (AniCat)(AniCat.Attack_8 + i);
                    string animName = skillCfg.Res_Ani.ToLower();
                    Umodel.AddAniClip(curCat, animName);
                    aniNamesBySkill.Add(skillCfg.SkillID, new KeyValuePair<AniCat, string>(curCat, animName));
                    if (delayCreate)
                        yield return null;
                }
            }

            List<short> normalSkills = ConfigMgrHelper.GetUnitAtk(UnitInfo);
            for (int i = 0; i < normalSkills.Count; i++)
            {
                short normalSkill = normalSkills[i];
                FastBuf.UnitSkill_config skillCfg = ConfigMgr.getInstance().getByEntry<FastBuf.UnitSkill_config>(normalSkill);
                if (skillCfg != null)
                {
                    AniCat curCat = (AniCat)(AniCat.Attack1 + i);
                    string animName = skillCfg.Res_Ani.ToLower();
                    Umodel.AddAniClip(curCat, animName);
                    aniNamesBySkill.Add(skillCfg.SkillID, new KeyValuePair<AniCat, string>(curCat, animName));
                    if (delayCreate)
                        yield return null;
                }
            }
        }
    }

    private bool IsImportantAni()
    {
        return false;
    }

    /// <summary>
    /// For buffs containing an effect of type 123, timeToStart is pulled back so that timeToStart +
    /// timeLength is at most now + 0.8. Example: length 5, started at 10, now 11: the limit is 6.8,
    /// so timeToStart becomes 6.8 and the buff runs until 11.8. Buffs that already have less time
    /// left are unchanged.
    /// </summary>
    public void CutHideBuff()
    {
        foreach (var pair in buffViews.Values)
        {
            for (int i = 0; i < pair.listEffectElt.Count; i++)
            {
                if (pair.listEffectElt[i].m_byType == 123 && pair.timeToStart > WorldView.Singleton.EventKeytime - (pair.timeLength - CUT_HIDE_BUFF_TIME))
                {
                    pair.timeToStart = WorldView.Singleton.EventKeytime - (pair.timeLength - CUT_HIDE_BUFF_TIME);
                }
            }
        }
    }

    /// <summary>
    /// Relies on all attack categories lying between Attack1 and Attack_Max in AniCat.
    /// </summary>
    public bool IsAtkAni(AniCat check)
    {
        return check >= AniCat.Attack1 && check <= AniCat.Attack_Max;
    }

    #region 公共状态/*{{{*/
    protected new void LateUpdate()
    { }
    #endregion/*}}}*/

    #region 各种状态切换/*{{{*/
    /// <summary>
    /// Dead units ignore input. With pre-operation, movement and skill operations are handed to the
    /// control, filtered by the avoid-unable state and by buffVal[117] for attacks, and processed
    /// at once when idle or attacking. Otherwise, including tag operations, the operation is sent
    /// as a request together with the current facing.
    /// </summary>
    public void FireOperation(PlayerOperation op, Vector3 curDir)
    {
        if (Died())
        {
            return;
        }

        btnState = op;
        if (WorldView.Singleton.PreOperateEnabled && !JDRUnitControl.IsTagOp(btnState) && btnState != PlayerOperation._None && btnState != PlayerOperation._tagout)
        {
            if (myControl != null) myControl.SetOperator(op);

            if (IsAvoidUnableState()) return;
            if (JDRUnitControl.IsAtkOp(op) && buffVal[117] > 0) return;
            if (JDRUnitControl.IsTagOp(op) && buffVal[118] > 0) return;

            if (myControl != null && (GetLocalState() == State.Normal || GetLocalState() == State.Attack))
            {
                myControl.OpUpdate();
            }
        }
        else if (XSingleton<JDRAppliaction>.S.Current != null)
        {
            IJDRUnitView v = this;
            XSingleton<JDRAppliaction>.S.Current.RequestOperation(op, v.GetDir().ToVer3());
        }
    }

    private void OpUpdate()
    {
        if (myControl != null) myControl.OpUpdate();
    }

    /// <summary>
    /// Only the main unit runs the control loop here. Walking turns the unit to moveDir and moves
    /// it by curSpeed times WorldView's DetalTime, and an active push suppresses walking.
    /// </summary>
    private void StateNormal()
    {
        if (WorldView.Singleton.PreOperateEnabled && !IsAvoidUnableState() && this == WorldView.S.mainUnitView)
        {
            OpUpdate();
            if (myControl != null) myControl.SkillUpdate(true, summoned);
        }

        if (moveDir.HasValue && !IsPush())
        {
            float angle = Quaternion.LookRotation(moveDir.Value).eulerAngles.y;
            ResetAngle(angle);
            Move(transform.forward.normalized * curSpeed * WorldView.S.DetalTime);
        }
    }

    /// <summary>
    /// Runs in this order: fall back if the prediction goes unconfirmed, finish the skill, run the
    /// control loop, turn toward the target, then free-move. A true return from SkillUpdate means
    /// the control consumed the frame, so turning and free-move are skipped.
    /// </summary>
    private void StateAttack()
    {
        // A locally predicted skill that is still unconfirmed 0.396 s after PreOperateTime returns
        // the unit to Normal.
        if (myControl != null && WorldView.Singleton.PreOperateEnabled && !preOperateReviewed && WorldView.S.ScaledTime - myControl.PreOperateTime >= 0.396f)
        {
            ChangeLocalState(State.Normal);
            preOperateReviewed = true;
        }

        if (Umodel == null) return;

        if (!Umodel.IsAniPlaying(AniCat.Max))
        {
            if (summoned)
            {
                ChangeLocalState(State.Tagout);
            }
            else
            {
                ChangeLocalState(State.Normal);
            }
        }

        if (WorldView.Singleton.PreOperateEnabled && this == WorldView.S.mainUnitView && !IsAvoidUnableState())
        {
            OpUpdate();
            if (myControl != null && myControl.SkillUpdate(false, summoned)) return;
        }

        // TargetBest's fake_pos is used whenever CheckFakePos allows it, and the turn speed is
        // taken from the skill's angle_speed_attack.
        if (angle_speed_attack > 0 && TargetBest != null)
        {
            Vector3 tarPos = TargetBest.CheckFakePos(this) ? TargetBest.fake_pos : TargetBest.transform.position;
            AngleToTarget(new Vector2(tarPos.x, tarPos.z), false);
            speed_angle = angle_speed_attack;
        }

        if (moveDir.HasValue && !IsPush())
        {
            _FreeMoving();
        }
    }

    /// <summary>
    /// When the hit animation ends, a knockdown first plays Stand and stays in Pain until that
    /// finishes; any other pain returns to Normal.
    /// </summary>
    private void StatePain()
    {
        if (Umodel != null && !Umodel.IsAniPlaying(AniCat.Max))
        {
            Umodel.SetAniSpeed(1f);
            if (Umodel.curAni == AniCat.Down)
            {
                PlayAnimation(AniCat.Stand);
            }
            else
            {
                ChangeLocalState(State.Normal);
            }
        }
    }

    /// <summary>
    /// Destroy here is the private marker cleanup, not Unity's, and it runs every frame of the
    /// state.
    /// </summary>
    private void StateTagIn()
    {
        Destroy();
        if (Umodel != null && !Umodel.IsAniPlaying(AniCat.Max))
        {
            ChangeLocalState(State.Normal);
        }
    }

    /// <summary>
    /// The unit stays in Tagout but is deactivated once the exit animation ends.
    /// </summary>
    private void StateTagOut()
    {
        Destroy();
        if (Umodel != null && !Umodel.IsAniPlaying(AniCat.Max))
        {
            Enable(false);
        }
    }

    private void StateBlitz()
    {
        if (Umodel != null && !Umodel.IsAniPlaying(AniCat.Max))
        {
            ChangeLocalState(State.Normal);
        }
    }

    private void StateRoll()
    {
        if (Umodel == null) return;

        if (!Umodel.IsAniPlaying(AniCat.Max))
        {
            god_mode = false;
            ChangeLocalState(State.Normal);
        }
    }

    /// <summary>
    /// Decides each frame whether the guard is held. The main unit holds while the defence button
    /// is still pressed and Energy is above 0. Units outside the main group hold while their
    /// current skill id is -2. Other main-group units keep the current flag.
    /// </summary>
    private void StateDef()
    {
        if (Umodel == null) return;

        if (isMaintainAni && !summoned)
        {
            if (this == WorldView.S.mainUnitView)
            {
                if (btnState != PlayerOperation._defence || Energy <= 0)
                {
                    isMaintainAni = false;
                }
            }
            else if (!IsMainGroup())
            {
                if (CurSkill == null || CurSkill.SkillID != -2)
                {
                    isMaintainAni = false;
                }
            }
        }

        float aniPos = Umodel.GetAniPos();
        // The guard pose is reached at animation position 0.1: a held guard pauses and pins there,
        // and a released one clears def_mode and resumes.
        if (aniPos >= 0.1f)
        {
            if (isMaintainAni)
            {
                if (Umodel.curAni == AniCat.Def)
                {
                    Umodel.PauseAni();
                    SetAniPos(0.1f);
                }
            }
            else if (Umodel.IsAniPaused())
            {
                def_mode = false;
                Umodel.ResumeAni();
            }
        }

        if (!Umodel.IsAniPlaying(AniCat.Max))
        {
            def_mode = false;
            ChangeLocalState(State.Normal);
        }
        // Refreshed every frame, so the defence cooldown counts from the end of the guard.
        // Example: held until 20 with DEFENCE_COOLTIME 3, defence is next allowed after 23.
        cool_start_defence = WorldView.S.ScaledTime;
    }

    private void StateBlocking()
    {
        if (Umodel == null) return;

        if (!Umodel.IsAniPlaying(AniCat.Max))
        {
            ChangeLocalState(State.Normal);
        }
    }

    private void StateDie()
    {
        if (Umodel != null && Umodel.StateDie() < MAX_WAITING_REVISE_ATK_TIME)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expired uids are queued first because removing from buffViews inside its own foreach would
    /// throw.
    /// </summary>
    private Queue<int> remove = new Queue<int>();
    private void UpdateBuffViews()
    {
        foreach (var pair in buffViews)
        {
            if (pair.Value.isOverTime(WorldView.Singleton.EventKeytime))
            {
                remove.Enqueue(pair.Key);
            }
        }

        while (remove.Count > 0)
        {
            int uid = remove.Dequeue();
            RemoveBuff(uid);
        }
    }

    /// <summary>
    /// Pushes the cooldown display (skill i maps to button Attack1 + i, plus avoid and defence) and
    /// drives the move-target marker. The first frame with a target creates the "nextdir" effect.
    /// Later frames put it on the unit, place its dist child 2.5 units ahead and rotate it toward
    /// the target. Clearing the target removes the effect.
    /// </summary>
    public void UpdateMainHero()
    {
        if (cool_start != null)
        {
            for (int i = 0; i < cool_start.Length; i += 1)
            {
                UpdateCooltime((SkillButton.Type)(SkillButton.Type.Attack1 + i), cool_start[i], GetCooltimeByIndex(i));
            }

            UpdateCooltime(SkillButton.Type.Avoid, cool_start_avoid, AVOID_COOLTIME);
            UpdateCooltime(SkillButton.Type.Defence, cool_start_defence, DEFENCE_COOLTIME);
        }

        if (posMoveToFinal != null)
        {
            if (trEffDir)
            {
                Vector3 pos, vTargetToSelf;
                Vector3 targetPos = posMoveToFinal.Value;
                vTargetToSelf = targetPos - GetPos();
                pos = GetPos();
                trEffDir.position = pos;
                trEffDirDist.localPosition = Vector3.forward * 2.5f;
                trEffDir.localRotation = Quaternion.LookRotation(vTargetToSelf.normalized);
            }
            else
            {
                EffectSys.Effect eff = EffManager.single.Add("nextdir", this.transform.localPosition);
                uidEffDir = eff.uid;
                trEffDir = eff.transform.FindChild("Starter");
                trEffDirDist = eff.GetChild("dist").transform;
            }
        }
        else
        {
            Destroy();
        }
    }

    private Transform trEffDir;
    private Transform trEffDirDist;
    private Vector3? posMoveToFinal = null;
    public void ShowTargetPos(Vector3? pos = null)
    {
        posMoveToFinal = pos;
    }

    /// <summary>
    /// Clears the move-target marker and removes its effect if one exists; it is also called from
    /// the tag states and OnDead.
    /// </summary>
    private void Destroy()
    {
        posMoveToFinal = null;
        if (uidEffDir > -1)
        {
            EffManager.single.RemoveEff(uidEffDir);
            trEffDir = null;
            uidEffDir = -1;
            trEffDirDist = null;
        }
    }

    /// <summary>
    /// The fill rate is capped at 1 and is 1 for a zero cooldown. Under one second left, the number
    /// shown is rounded up to tenths: 0.43 shows 0.5. Otherwise it is rounded up to whole seconds:
    /// 2.1 shows 3.
    /// </summary>
    private void UpdateCooltime(SkillButton.Type type, float start, float cooltime)
    {
        if (JDRPagePlay.obj == null)
        {
            return;
        }

        float now = WorldView.S.ScaledTime;
        float passed = now - start;

        float rate = Math.Min(1, cooltime == 0 ? 1 : passed / cooltime);
        float seconds_remain = cooltime - passed;

        if (seconds_remain < 1)
        {
            float show_second = (float)(Math.Ceiling(seconds_remain * 10) / 10);
            JDRPagePlay.obj.UpdateCooltime(type, rate, show_second);
        }
        else
        {
            int show_second = (int)Math.Ceiling(seconds_remain);
            JDRPagePlay.obj.UpdateCooltime(type, rate, show_second);
        }
    }

    public float GetCooltimeByID(int skillID)
    {
        return GetCooltimeByIndex(GetSkillIdxByID(skillID));
    }

    /// <summary>
    /// Unknown or disabled skills return 999. Example: Cooltime 8 with cooltimeRate 0.75 gives 6.
    /// Non-hero units further scale skills with SkillID below 10000 by the
    /// HeroMonsterSkillCooltimeRate config value.
    /// </summary>
    public float GetCooltimeByIndex(int index)
    {
        if (index < 0 || index >= list_skill_info.Count)
        {
            return 999f;
        }

        float tmpRate = 1f;
        float calc_cooltime = list_skill_info[index].Cooltime * cooltimeRate * tmpRate;

        if (!this.IsHero && list_skill_info[index].SkillID < 10000)
        {
            calc_cooltime *= ConfigMgrHelper.GetOldStaticConfig("HeroMonsterSkillCooltimeRate");
        }
        return calc_cooltime;
    }

    private float _target_angle;
    private float _adjusted_angle;

    private float target_angle
    {
        get { return _target_angle; }
        set
        {
            _target_angle = value;
        }
    }
    /// <summary>
    /// Every assignment rotates the transform at once; target_angle, by contrast, only stores the
    /// goal for _adjust_angle.
    /// </summary>
    private float adjusted_angle
    {
        get { return _adjusted_angle; }
        set
        {
            transform.localRotation = Quaternion.Euler(0, value, 0);
            _adjusted_angle = value;
        }
    }

    /// <summary>
    /// Turns toward target_angle by deltaTime*60*180*speed_angle degrees this frame, snapping when
    /// the remaining gap is smaller or speed_angle is at least 0.9. Example: at 60 fps with
    /// speed_angle 0.2 the step is 36 degrees. The result is wrapped into -180 to 180.
    /// </summary>
    public void _adjust_angle()
    {
        if (target_angle == adjusted_angle)
        {
            return;
        }

        float deltaAngle = MathHelper.DeltaAngle(adjusted_angle, target_angle);
        float spdDelta = Time.deltaTime * 60f * 180f * speed_angle;
        if (System.Math.Abs(deltaAngle) < spdDelta ||
            speed_angle >= 0.9f)
        {
            adjusted_angle = target_angle;
            return;
        }

        float angle = MathHelper.MoveTowardsAngle(adjusted_angle, target_angle, spdDelta);

        if (angle > 180)
            angle -= 360;
        else if (angle < -180)
            angle += 360;
        adjusted_angle = angle;
    }

    /// <summary>
    /// Uses the same acos-from-+z rule as AngleToTarget but in 3D local space, and applies the
    /// angle at once.
    /// </summary>
    public void RotateTo(Vector3 pos)
    {
        Vector3 dif = pos - transform.localPosition;
        dif.y = 0;
        dif.Normalize();
        float angle = Mathf.Acos(dif.z) * Mathf.Rad2Deg;
        angle = dif.x > 0 ? angle : -angle;
        ResetAngle(angle);
    }

    float spdFreeMove;
    float timeLengthToFreeMove;
    float timeStartToFreeMove;
    /// <summary>
    /// Opens the window read by IsFreeMoving, _FreeMoving, IsCanMove and SetMoveDirOwner on the
    /// EventKeytime clock.
    /// </summary>
    public void StartFreeMove(float timeLength, float speed)
    {
        timeStartToFreeMove = WorldView.Singleton.EventKeytime;
        timeLengthToFreeMove = timeLength;
        spdFreeMove = speed;
    }

    /// <summary>
    /// Snaps the goal and the current angle together, so no gradual turn follows.
    /// </summary>
    public void ResetAngle(float angle)
    {
        target_angle = angle;
        adjusted_angle = angle;
    }

    public void Twinkle(float timeToTwinkle, int idxCol)
    {
        if (Umodel != null) Umodel.Twinkle(timeToTwinkle, idxCol);

    }

    public void Twinkle(int idxCol)
    {
        if (Umodel != null) Umodel.Twinkle(idxCol);
    }

    public void AbnormalBodyColor()
    {
        if (Umodel != null) Umodel.AbnormalBodyColor();
    }

    /// <summary>
    /// Nothing runs before the tick starts or after the battle ends. A dead unit in any state other
    /// than Tagout or Dead stops here, while the Dead state still runs StateDie. After the state
    /// handler come turning, float position, push, fall and knockdown height, buff expiry and, for
    /// the main unit only, HUD updates.
    /// </summary>
    public void Update()
    {
        if (WorldView.Singleton.BattleCompleted || !WorldView.Singleton.TickStart)
        {
            return;
        }

        State curState = GetLocalState();
        if (curState != State.Tagout && curState != State.Dead)
        {
            if (Died()) return;
        }

        if (update_state[(int)GetLocalState()] != null)
            update_state[(int)GetLocalState()]();

        _adjust_angle();
        if (!Died() && Umodel != null)
            Umodel.UpdateFloatPos();
        UpdatePush();
        ProcessDown();
        UpdateBuffViews();
        if (WorldView.Singleton.mainUnitView == this)
        {
            UpdateMainHero();
        }

        // Reading Transform refreshes the shared logic transforms from the Unity transform,
        // including groot's position through RootTransform.
        IJDRUnitView view = this;
        GTransform syncTransform = view.Transform;
    }
    #endregion/*}}}*/

    /// <summary>
    /// Only tag operations and _None are forwarded to the control here; FireOperation forwards the
    /// others in the pre-operation path.
    /// </summary>
    public TalnoTec.IXRANOWorld.Elements.JDRUnit.PlayerOperation btnState
    {
        get
        {
            return _btnState;
        }
        set
        {
            _btnState = value;
            if (myControl != null && (JDRUnitControl.IsTagOp(value) || value == PlayerOperation._None))
            {
                myControl.SetOperator(value);
            }
        }
    }

    public TalnoTec.IXRANOWorld.Elements.JDRUnit.State GetLocalState()
    {
        return localstate;
    }

    /// <summary>
    /// Maps each State value to its per-frame handler; states without an entry do nothing in
    /// Update.
    /// </summary>
    private void _init_state()
    {
        update_state[(int)State.Normal] = StateNormal;
        update_state[(int)State.Attack] = StateAttack;
        update_state[(int)State.Pain] = StatePain;
        update_state[(int)State.StageIn] = StateTagIn;
        update_state[(int)State.Tagout] = StateTagOut;
        update_state[(int)State.Blitz] = StateBlitz;
        update_state[(int)State.Defence] = StateDef;
        update_state[(int)State.Blocking] = StateBlocking;
        update_state[(int)State.Avoid] = StateRoll;
        update_state[(int)State.Dead] = StateDie;
    }

    delegate void OnState();

    /// <summary>
    /// The State values used as indexes must stay below 11.
    /// </summary>
    private OnState[] update_state = new OnState[11];

    private TalnoTec.IXRANOWorld.Elements.JDRUnit.eSetTar _targetWay = JDRUnit.eSetTar.EnemyAll;
    /// <summary>
    /// Init sets backSpeed to -speed*BackMoveRate; with speed 4 and rate 0.5 that is -2. A negative
    /// curSpeed makes StateNormal move opposite to moveDir while the unit keeps facing moveDir.
    /// </summary>
    public float speed = 4f;
    public float backSpeed = -1;
    public float curSpeed = 4;

    private Dictionary<int, KeyValuePair<AniCat, string>> aniNamesBySkill = new Dictionary<int, KeyValuePair<AniCat, string>>();

    private float speed_angle = 1f;

    /// <summary>
    /// Set from each hit, it scales animation speed, push decay and jump speed, and resets to 1 on
    /// ground impact.
    /// </summary>
    public float slowDown = 1;

    /// <summary>
    /// -1 means no jump in progress; JumpDown sets it and ProcessDown clears it.
    /// </summary>
    public float jumpBegin = -1;

    /// <summary>
    /// Only units with the same zone value can target each other, and Move checks the road of this
    /// zone.
    /// </summary>
    public int zone = -1;

    public float RadiusRoad = 0.5f;
    public float RadiusHit = 0.5f;

    /// <summary>
    /// Multipliers set through SetCDRate and applied to the skill, defence and avoid cooldowns.
    /// </summary>
    float avoid_cd_rate = 1f;
    float defence_cd_rate = 1f;
    float cooltimeRate = 1f;

    private TeamViewType teamType = TeamViewType.None;
    public TeamViewType TeamType
    {
        get
        {
            return teamType;
        }
        set
        {
            teamType = value;
        }
    }

    /// <summary>
    /// In world-boss, guild-boss and raid-boss dungeons, heavy units get no HP gauge.
    /// </summary>
    public void MakeHPGuage()
    {
        if (WorldView.Singleton.DunType == EDunType.WorldBoss ||
            WorldView.Singleton.DunType == EDunType.GuildBoss ||
            WorldView.Singleton.DunType == EDunType.RaidBoss)
        {
            if (actionInfoCfg.heavy)
            {
                return;
            }
        }

        if (Umodel != null)
        {
            Umodel.MakeHPGuage(IsMainGroup());
        }
    }

    /// <summary>
    /// Does nothing while HpMax is below 1. A negative HP sends -1 to the model gauge, otherwise
    /// HP/HpMax: HP 350 of 1000 sends 0.35. The team HUD is only updated for units with a TeamType.
    /// </summary>
    public void RefreshHpUI()
    {
        if (HpMax < 1)
        {
            return;
        }

        if (HP < 0)
        {
            if (Umodel != null) Umodel.UpdateHPGuage(-1f);
        }
        else if (Umodel != null)
        {
            Umodel.UpdateHPGuage(HP / HpMax);
        }

        if (TeamType == TeamViewType.None)
        {
            return;
        }

        if (JDRPagePlay.obj == null)
        {
            return;
        }

        JDRPagePlay.obj.RefreshHPUI(this, HP / HpMax);
    }

    /// <summary>
    /// Energy is shown only for the main unit.
    /// </summary>
    public void RefreshSpUI()
    {
        if (JDRPagePlay.obj == null)
        {
            return;
        }

        if (this == WorldView.Singleton.mainUnitView)
        {
            JDRPagePlay.obj.RefreshSPUI(Energy, EnergyMax);
        }
    }

    public void OnDrawGizmosSelected()
    {
        IJDRUnitView v = this;
        DrawDir(v.Transform.forward, v.Transform.position.ToVer3());
    }

    /// <summary>
    /// Every move command first snaps the unit to the given position. tryToChangeState returns the
    /// unit to Normal unless it is inside a free-move window. A non-zero direction picks step or
    /// step-back only from idle Normal, chooses the speed and faces the direction. A zero direction
    /// stops and ends any step animation.
    /// </summary>
    void DoSetMoveDir(bool ne, PVector2 pdir, PVector2 pos, bool tryToChangeState = false)
    {
        GVector3 dir = pdir.ToVer3().ToGVer3();
        SetPosByVec3(pos.ToVer3());
        if (Umodel == null)
        {
            return;
        }

        if (tryToChangeState)
        {
            if (!IsFreeMoving())
            {
                ChangeLocalState(State.Normal);
            }
        }

        if (dir.Length > 0)
        {
            Umodel.timeAniBlend = 0.1f;

            if (GetLocalState() == State.Normal && Umodel.curAni == AniCat.Nor)
            {
                if (!ne)
                {
                    PlayAnimation(AniCat.Step);
                }
                else
                {
                    PlayAnimation(AniCat.StepBack);
                }
            }
            // ne selects the negative backSpeed; see the speed fields for how that reverses
            // travel.
            curSpeed = ne ? backSpeed : speed;
            moveDir = new Vector3(dir.x, 0, dir.z);
            target_angle = Quaternion.LookRotation(dir.ToVer3(), Vector3.forward).eulerAngles.y;
            ResetAngle(target_angle);
        }
        else
        {
            moveDir = null;
            if (Umodel.curAni == AniCat.Step || Umodel.curAni == AniCat.StepBack)
            {
                Umodel.timeAniBlend = 0.1f;
                PlayAnimation(AniCat.Nor);
            }
        }
    }

    void IJDRUnitView.StartFreeMove(float timeLengthToFreeMove, float spdFreeMove)
    {
        StartFreeMove(timeLengthToFreeMove, spdFreeMove);
    }

    /// <summary>
    /// Returns the same reused gtransform each time, filled with the current rotation and scale.
    /// Its local position is zero because position lives on groot, and a caller that keeps the
    /// object sees it change on the next read.
    /// </summary>
    GTransform IJDRUnitView.Transform
    {
        get
        {
            GTransform root = (this as IJDRUnitView).RootTransform;

            var q = transform.localRotation;

            GTransform t = gtransform;
            t.localRotation = new GQuaternion(q.x, q.y, q.z, q.w);
            t.localScale = transform.localScale.ToGVer3();
            t.localPosition = GVector3.zero;

            return t;
        }
    }

    float IJDRUnitView.AdjustAngle
    {
        get
        {
            return adjusted_angle;
        }
    }

    /// <summary>
    /// Copies the Unity local position into groot before returning it.
    /// </summary>
    GTransform IJDRUnitView.RootTransform
    {
        get
        {
            GTransform t = groot;
            t.localPosition = transform.localPosition.ToGVer3();
            return groot;
        }
    }

    void IJDRUnitView.SetVisable(bool visable)
    {
        Enable(visable);
    }

    void IJDRUnitView.SetControlBy(JDRUnit.ControlBy control_by)
    {
        ControlBy = control_by;
    }

    public bool IsVisable
    {
        get { return this.gameObject.activeSelf; }
    }

    GVector3 IJDRUnitView.GetPosistion()
    {
        return this.transform.position.ToGVer3();
    }

    /// <summary>
    /// Accepts up to 2 units of drift before snapping.
    /// </summary>
    void IJDRUnitView.SetPos(PVector3 pos)
    {
        TrySyncPos(pos.ToVer3(), 2);
    }

    /// <summary>
    /// Unlike SetPosByVec3, these setters bypass grid snapping.
    /// </summary>
    void IJDRUnitView.SetPosWithoutSync(GVector3 pos)
    {
        transform.localPosition = pos.ToVer3();
    }

    void IJDRUnitView.SetHeightWithoutSync(float height)
    {
        Vector3 pos = transform.localPosition;
        pos.y = height;
        transform.localPosition = pos;
    }

    /// <summary>
    /// Sets only the goal, so the unit turns over following frames at the current speed_angle.
    /// </summary>
    public void SetDirection(Vector3 dir)
    {
        target_angle = Quaternion.LookRotation(dir, Vector3.forward).eulerAngles.y;
    }

    GVector3 IJDRUnitView.GetDir()
    {
        return transform.forward.ToGVer3();
    }

    /// <summary>
    /// A near-zero direction becomes a stop at the current facing and position and returns true.
    /// Otherwise the move is accepted in Normal, or in Attack during the free-move window
    /// (&amp;&amp; binds before ||), and refused in avoid-unable states. The return value tells
    /// whether the move was applied.
    /// </summary>
    bool IJDRUnitView.SetMoveDirOwner(PVector2 dir, PVector2 position)
    {
        if (dir.ToVer3().magnitude < 1e-07f)
        {
            IJDRUnitView v = this;
            v.StopMove((PVector2)v.GetDir(), (PVector2)v.GetPosistion());
            return true;
        }
        
        float curTime = WorldView.Singleton.EventKeytime - timeStartToFreeMove;
        if (IsAvoidUnableState()) return false;

        if (GetLocalState() == State.Normal || GetLocalState() == State.Attack && curTime < timeLengthToFreeMove)
        {
            this.DoSetMoveDir(false, dir, position);
            return true;
        }
        return false;
    }

    void IJDRUnitView.StopMoveOwner(PVector2 forward, PVector2 postion)
    {
    }

    void IJDRUnitView.SetMoveNegDir(PVector2 pdir, PVector2 pos)
    {
        DoSetMoveDir(true, pdir, pos, true);
    }

    void IJDRUnitView.SetMoveDir(PVector2 pdir, PVector2 pos)
    {
        DoSetMoveDir(false, pdir, pos, true);
    }

    /// <summary>
    /// Tolerates 0.8 units of drift, tighter than SetPos's 2, and only sets the goal for facing.
    /// </summary>
    void IJDRUnitView.StopMove(PVector2 forward, PVector2 position)
    {
        moveDir = null;
        if (Umodel == null)
        {
            return;
        }
        if (Umodel.curAni == AniCat.Step || Umodel.curAni == AniCat.StepBack)
        {
            Umodel.timeAniBlend = 0.1f;
            PlayAnimation(AniCat.Nor);
        }
        TrySyncPos(position.ToVer3(), CUT_HIDE_BUFF_TIME);
        SetDirection(forward.ToVer3());
    }

    /// <summary>
    /// Index 0 or below clears the target; targetBest keeps the raw index either way.
    /// </summary>
    void IJDRUnitView.SetTargetBest(int TargetIndex)
    {
        if (TargetIndex > 0)
            TargetBest = WorldView.Singleton[TargetIndex] as JDRUnitView;
        else
            TargetBest = null;
        targetBest = TargetIndex;
    }

    void IJDRUnitView.FireSkillFailedState(int skillID, byte state, float remainCD)
    {
        FireSkillFailed(skillID, state, remainCD);
    }

    void IJDRUnitView.FireSkillFailedTime(int skillID, float curTime, float remainCD)
    {
        FireSkillFailed(skillID, curTime, remainCD);
    }

    void IJDRUnitView.FireSkillFailedDefault(int skillID, float remainCD)
    {
        FireSkillFailed(skillID, remainCD);
    }

    /// <summary>
    /// An existing uid reuses its view, so a re-applied buff is refreshed rather than duplicated.
    /// </summary>
    void IJDRUnitView.OnBuffAdd(int uid, short typeId, byte lv, byte curStack, float timeLength, bool show_icon)
    {
        JDRBuffView val;
        if (!buffViews.TryGetValue(uid, out val))
        {
            val = new JDRBuffView();
            buffViews.Add(uid, val);
        }
        val.OnAdd(this, typeId, lv, curStack, timeLength, show_icon, WorldView.Singleton.EventKeytime);

        OnBuffChange();
    }

    void IJDRUnitView.OnBuffEnd(int uid)
    {
        RemoveBuff(uid);
    }

    /// <summary>
    /// The byte is read as a skill type; values other than Normal, Defence and Avoid are ignored.
    /// </summary>
    void IJDRUnitView.SetCDRate(byte cdType, float rate)
    {
        switch ((JDRSkill.JDRSkillType)cdType)
        {
            case JDRSkill.JDRSkillType.Normal:
                {
                    cooltimeRate = rate;
                    break;
                }
            case JDRSkill.JDRSkillType.Defence:
                {
                    defence_cd_rate = rate;
                    break;
                }
            case JDRSkill.JDRSkillType.Avoid:
                {
                    avoid_cd_rate = rate;
                    break;
                }
        }
    }

    /// <summary>
    /// cool_start must already exist, which InitSkill ensures; only min(received count, local
    /// count) start times are copied.
    /// </summary>
    void IJDRUnitView.SetInitData(UnitBaseData initData, List<int> listSkillID, Dictionary<int, float> dictCoolStart)
    {
        HP = initData.hp;
        HpMax = initData.hpMax;

        Energy = initData.skillEnergy;
        EnergyMax = initData.skillEnergyMax;

        for (int i = 0; i < initData.cool_start_time.Count && i < cool_start.Length; i += 1)
        {
            cool_start[i] = initData.cool_start_time[i];
        }

        RefreshHpUI();
        RefreshSpUI();
    }

    void IJDRUnitView.EndCharge()
    {
        EndCharge();
    }

    void IJDRUnitView.EndLifeTimer()
    {
        EndLifeTimer();
    }

    /// <summary>
    /// Ends any push at once after syncing position within 2 units.
    /// </summary>
    void IJDRUnitView.ZeroPush(PVector2 forward, PVector2 positon)
    {
        TrySyncPos(positon.ToVer3(), 2);
        SetDirection(forward.ToVer3());
        push = Vector3.zero;
    }

    /// <summary>
    /// Near-zero directions are ignored so the unit keeps its facing.
    /// </summary>
    void IJDRUnitView.SetDir(PVector2 dir)
    {
        if (dir.ToVer3().sqrMagnitude < 1e-07f)
        {
            return;
        }
        target_angle = Quaternion.LookRotation(dir.ToVer3(), Vector3.up).eulerAngles.y;

        ResetAngle(target_angle);
    }

    /// <summary>
    /// Snaps to nowAngle, then turns toward angle at AngleSpeed, or snaps when AngleSpeed is not
    /// positive. Example: 0 to 90 at speed 0.1 is 18 degrees per frame at 60 fps, so 5 frames.
    /// </summary>
    void IJDRUnitView.SetAngle(float angle, float nowAngle, float AngleSpeed)
    {
        ResetAngle(nowAngle);
        target_angle = angle;

        if (AngleSpeed > 0)
        {
            speed_angle = AngleSpeed;
        }
        else
        {
            this.ResetAngle(target_angle);
        }
    }

    void IJDRUnitView.SetState(JDRUnit.State state)
    {
    }

    /// <summary>
    /// Floating numbers are shown only for buff damage or heals on active units. HP is rounded up
    /// and kept at least 1 here: 0.4 becomes 1 and 12.2 becomes 13. It is not changed once dead,
    /// because death only comes through Die.
    /// </summary>
    void IJDRUnitView.ChangeHP(float amount, float curValue, float max, bool byBuff = false, bool isHeal = false)
    {
        if (byBuff || isHeal)
        {
            if (JDRPagePlay.obj != null && this.gameObject.activeSelf)
            {
                var localPos = transform.localPosition;
                localPos.y += Height * 0.5f;
                JDRPagePlay.obj.AddDamage(
                    localPos,
                    (int)amount,
                    IsFriendlyToMainUnit(),
                    false, false, false, false, false
                    );
            }
        }
        if (!Died())
        {
            HP = EngineCore.Mathf.CeilToInt(EngineCore.Mathf.Max(1f, curValue));
        }

        HpMax = max;

        RefreshHpUI();
    }

    /// <summary>
    /// HP -1 makes Died() true and sends -1 to the gauge before the death sequence.
    /// </summary>
    void IJDRUnitView.Die(bool for_finish)
    {
        HP = -1;
        RefreshHpUI();

        Debug.LogWarning(" Unit Index : " + this.Index + " Name : " + this.UnitInfo.Res + " Died !!!!!!!");

        OnDead(for_finish);
    }

    void IJDRUnitView.ChangeSkillEnergy(byte amount, byte curValue, byte max)
    {
        Energy = curValue;
        EnergyMax = max;

        RefreshSpUI();
    }

    /// <summary>
    /// When the shield rate reaches 0, the first buff whose EffType1 is 102 is removed; the break
    /// right after Remove is what keeps the foreach valid.
    /// </summary>
    void IJDRUnitView.UpdateShield(float curRate)
    {
        ShieldRate = curRate;
        if (curRate <= 0f)
        {
            foreach (KeyValuePair<int,JDRBuffView> kv in buffViews)
            {
                if (kv.Value.info.EffType1 == 102)
                {
                    kv.Value.OnRemove(false);
                    buffViews.Remove(kv.Key);
                    OnBuffChange();
                    break;
                }
            }
        }
    }

    void IJDRUnitView.ChangeSheep()
    {
    }


    /// <summary>
    /// Ghosting makes the unit untargetable; buff effects are removed but their views stay in
    /// buffViews.
    /// </summary>
    void IJDRUnitView.StartGhost()
    {
        isGhosting = true;

        RemoveBuffEffs();

        if (Umodel != null)
        {
            Umodel.StartGhost(this.IsFriendlyToMainUnit());
        }
    }

    void IJDRUnitView.EndGhost()
    {
        isGhosting = false;
        if (Umodel != null)
        {
            Umodel.EndGhost();
            AbnormalBodyColor();
        }
    }

    void IJDRUnitView.ShowMesh(bool enbale)
    {
        if (Umodel != null)
        {
            Umodel.ShowMesh(enbale);
        }
    }

    void IJDRUnitView.StopMotion()
    {
        if (Umodel != null)
            Umodel.StopMotion();
    }

    void IJDRUnitView.ResumeMotion()
    {
        if (Umodel != null)
            Umodel.ResumeMotion();
    }

    /// <summary>
    /// Stops walking and sets the facing goal. When a wish position is given and it lies within 20
    /// degrees of the direction already being followed, push becomes the remaining offset and
    /// UpdatePush eases the unit there. Otherwise the position is synced and the push vector is
    /// added.
    /// </summary>
    void IJDRUnitView.DoPush(PVector2 forward, PVector2 pushdir, PVector2 position, float pushTo, PVector2 wishPosition)
    {
        moveDir = null;
        SetDirection(forward.ToVer3());
        Vector3 vecPushDir = pushdir.ToVer3().normalized;
        var wishPos = wishPosition.ToVer3();
        if (wishPos.sqrMagnitude > 0.01f)
        {
            Vector3 opPos = wishPos - position.ToVer3();
            Vector3 myPos = GetPos();
            myPos.y = 0;
            Vector3 opDif = wishPos - myPos;
            float beh = Vector3.Angle(opPos.normalized, opDif.normalized);

            if (System.Math.Abs(beh) < 20)
            {
                push = opDif;
            }
            else
            {
                TrySyncPos(position.ToVer3());
                push += vecPushDir * pushTo;
            }
        }
        else
        {
            push += vecPushDir * pushTo;
        }
    }

    void IJDRUnitView.SetAiRoot(BehaviorTree.ITreeRoot root, TreeNode node)
    {
        Root = root;
        RootNode = node;
    }

    void IJDRUnitView.ShowTalkTopic(string keyIndex, int showType)
    {
        if (showType == 1)
        {
            if (Umodel != null)
            {
                Umodel.MakePoptalk(keyIndex);
            }
        }
        else
        {
            if (JDRPagePlay.obj != null)
            {
                JDRPagePlay.obj.ShowNotifyTalkTopic(keyIndex);
            }
        }
    }

    #region 角色公共数值/*{{{*/
    /// <summary>
    /// Write-only; readers use IsGodMode, which checks the raw byte together with the other
    /// sources.
    /// </summary>
    public bool god_mode
    {
        set
        {
            _god_mode = (byte)(value ? 1 : 0);
        }
    }

    public bool def_mode
    {
        get
        {
            return _def_mode == 0 ? false : true;
        }
        set
        {
            _def_mode = (byte)(value ? 1 : 0);
        }
    }

    public bool tuff_mode
    {
        set
        {
            _tuff_mode = (byte)(value ? 1 : 0);
        }
    }

    /// <summary>
    /// Any one of the flag, summon protection, the timed window or an inactive GameObject makes the
    /// unit god-mode.
    /// </summary>
    public bool IsGodMode()
    {
        return _god_mode != 0 || summon_protecting || GetTimeSinceLevelLoad() < timeToGod || !this.gameObject.activeSelf;
    }

    public bool IsTuffMode()
    {
        return _tuff_mode != 0 || GetTimeSinceLevelLoad() < timeToTuff || buffVal[125] > 0;
    }

    /// <summary>
    /// Returns WorldView's ScaledTime, not Unity's level time.
    /// </summary>
    public float GetTimeSinceLevelLoad()
    {
        return WorldView.S.ScaledTime;
    }

    /// <summary>
    /// skillId must be in dict_skill_info; the indexer throws KeyNotFoundException otherwise.
    /// </summary>
    private bool CheckSkillEnergyById(int skillId)
    {
        return CheckSkillEnergy(dict_skill_info[skillId].UseEnergy);
    }

    private bool IsHasTarBest()
    {
        return TargetBest != null;
    }

    private bool IsTarBestIsHero()
    {
        return TargetBest != null && TargetBest.IsHero;
    }

    private CoreMath.GVector3 GetTarBestPos()
    {
        if (TargetBest != null)
        {
            return TargetBest.GetPosistion();
        }
        return CoreMath.GVector3.zero;
    }

    public void AjustCurOpDir()
    {
        if (curOpDir != CoreMath.GVector3.Zero)
        {
            SetDir(curOpDir);
        }
    }

    /// <summary>
    /// The locals shadow the fields and are copied into them at the end. SetTargetBest is called
    /// only when the best target changes to a non-null unit.
    /// </summary>
    void SelectTargetUpdate()
    {
        JDRUnitView best = null;
        JDRUnitView near = null;
        float distBest = float.MaxValue;
        float distTargetSqr = float.MinValue;
        _world.SearchTarget(this, out best, out near, out distBest, out distTargetSqr, false);
        if (TargetBest != best)
        {
            TargetBest = best;
            if (TargetBest != null)
            {
                SetTargetBest((TargetBest).Index);
            }
        }

        tarNearest = near;
        this.distBest = distBest;
        this.distTargetSqr = distTargetSqr;
    }

    public CoreMath.GVector3 GetPosistion()
    {
        return transform.position.ToGVer3();
    }

    public CoreMath.GVector3 GetDir()
    {
        return transform.forward.ToGVer3();
    }

    private void SetTargetBest(int TargetIndex)
    {
    }

    void SetDir(CoreMath.GVector3 dir)
    {
    }

    public System.Collections.Generic.List<int> listLifeEff = new List<int>();
    private void OnReleaseOperation()
    {
        EndCharge();
        EndLifeTimer();
    }

    /// <summary>
    /// Refused while a previous release is still waiting for its first frame, or in avoid-unable
    /// states. The local coroutine starts and the request is sent in the same call. Special skills
    /// (id &gt; 0) use the current facing; defence (-2) and avoid (-3) use the pad direction.
    /// Returns true once the request is sent, even if the coroutine aborts later.
    /// </summary>
    public bool ReleaseSkill(int id)
    {
        if (waitPreSendOperate) return false;
        if (IsAvoidUnableState())
            return false;

        waitPreSendOperate = true;
        releaseSkillCoroutine = StartCoroutine(_ReleaseSkill(id));

        Vector3 vSelect = JDRPagePlay.obj != null ? JDRPagePlay.obj.PadDir : Vector3.zero;
        if (id > 0)
        {
            vSelect = this.GetDir().ToVer3();
        }
        RequestFireSkill(id, vSelect);
        return true;
    }

    /// <summary>
    /// waitPreSendOperate is reset only when a coroutine was actually pending.
    /// </summary>
    private void ClearReleaseSkillCoroutine()
    {
        if (releaseSkillCoroutine != null)
        {
            StopCoroutine(releaseSkillCoroutine);
            releaseSkillCoroutine = null;
            waitPreSendOperate = false;
        }
    }

    /// <summary>
    /// Waits one frame, then rechecks the state, buffVal[117] and the roll or defence conditions.
    /// An enabled special skill takes its tuff and god flags from config and plays Attack_8 plus
    /// its index; other ids play Attack1 plus their position in AtkIndexList. Setting CurSkillId
    /// lets OnSkillStart recognise the later confirmation.
    /// </summary>
    IEnumerator _ReleaseSkill(int id)
    {
        yield return null;
        waitPreSendOperate = false;
        if (IsAvoidUnableState())
            yield break;
        if (id > 0)
        {
            if (buffVal[117] > 0) yield break;
        }

        if (id == -3)
        {
            if (!IsCanRoll()) yield break;
        }

        if (id == -2)
        {
            if (!IsCanDef()) yield break;
        }

        AniCat catTo = AniCat.None;

        if (id == -3)
        {
            catTo = AniCat.Roll;
            ChangeLocalState(State.Avoid);
        }
        else if (id == -2)
        {
            catTo = AniCat.Def;
            ChangeLocalState(State.Defence);
        }
        else if (id > 0)
        {
            if (EnableSkill(id))
            {
                tuff_mode = dict_skill_info[id].Tuff == 1 || actionInfoCfg.heavy || structMove;
                god_mode = 1 == dict_skill_info[id].God;
                catTo = (AniCat)(AniCat.Attack_8 + GetSkillIdxByID(id));
            }
            else
            {
                god_mode = false;
                tuff_mode = false;
                catTo = (AniCat)(AniCat.Attack1 + AtkIndexList.IndexOf((short)id));
            }

            ClearLifeEff(true);
            // With preOperateReviewed false and PreOperateTime stamped, StateAttack reverts if no
            // confirmation arrives within 0.396 s.
            preOperateReviewed = false;

            if (myControl != null)
            {
                myControl.PreOperateTime = WorldView.S.ScaledTime;
            }

            ChangeLocalState(State.Attack);

            int sIndex = GetSkillIdxByID(id);
            if (sIndex >= 0 && sIndex < cool_start.Length) cool_start[sIndex] = WorldView.S.ScaledTime;
        }

        PlayAnimation(catTo);

        CurSkillId = id;
        releaseSkillCoroutine = null;
    }

    public bool isMaintainAni { get; set; }

    #region RequestSend
    /// <summary>
    /// An operation is attached only when it is a maintain operation for this skill; otherwise
    /// _None is sent. The request is stamped with ScaledTime.
    /// </summary>
    void RequestFireSkill(int skillID, Vector3 dir)
    {
        if (XSingleton<JDRAppliaction>.S.Current != null)
        {
            XSingleton<JDRAppliaction>.S.Current.RequestFireSkill(
                skillID,
                IsMaintainOperation(btnState, skillID) ? btnState : PlayerOperation._None,
                dir,
                WorldView.S.ScaledTime
                );
        }
    }

    void FireSkillFailed(int skillID, float remainCD)
    {
        FireSkillFailed(skillID, this.GetLocalState(), WorldView.Singleton.ScaledTime, remainCD);
    }

    void FireSkillFailed(int skillID, byte curState, float remainCD)
    {
        FireSkillFailed(skillID, (State)curState, WorldView.Singleton.ScaledTime, remainCD);
    }

    void FireSkillFailed(int skillID, float curTime, float remainCD)
    {
        FireSkillFailed(skillID, this.GetLocalState(), curTime, remainCD);
    }

    /// <summary>
    /// Adopts the given time as WorldView's scaled time and cancels any pending release. The state
    /// is rolled back only when there is a control and no running skill. The unit returns to Normal
    /// if the reported state is Normal or the failed skill was the predicted one. The cooldown is
    /// rebuilt so the remaining time equals remainCD: cooldown 10, remainCD 4 and now 50 give start
    /// 44, ready at 54.
    /// </summary>
    void FireSkillFailed(int skillID, State curState, float curTime, float remainCD)
    {
        WorldView.S.SetScaledTime(curTime);

        ClearReleaseSkillCoroutine();
        if (myControl == null) return;
        if (CurSkill != null) return;
        if (!Died() && GetLocalState() != curState)
        {
            if (curState == State.Normal || skillID == CurSkillId)
            {
                ChangeLocalState(State.Normal);
            }
        }

        CurSkillId = -1;
        preOperateReviewed = true;
        myControl.PreOperateTime = 0;
        switch (skillID)
        {
            case -2:
                {
                    this.cool_start_defence = WorldView.Singleton.ScaledTime - (DEFENCE_COOLTIME - remainCD);
                    break;
                }
            case -3:
                {
                    this.cool_start_avoid = WorldView.Singleton.ScaledTime - (AVOID_COOLTIME - remainCD);
                    break;
                }
            default:
                {
                    int sIndex = GetSkillIdxByID(skillID);
                    if (sIndex >= 0 && sIndex < cool_start.Length) cool_start[sIndex] = WorldView.S.ScaledTime - (GetCooltimeByIndex(sIndex) - remainCD);
                    break;
                }
        }
    }
    #endregion

    private int GetCurSkillId()
    {
        return CurSkillId;
    }

    private bool IsStructMove()
    {
        return structMove;
    }

    /// <summary>
    /// Non-heroes always pass. Example: use 30 plus a tag cost of 20 against Energy 45 fails.
    /// </summary>
    public bool CheckSkillEnergy(float use, int tagIdx = 0)
    {
        if (!IsHero) return true;
        use += GetAdditionalTagEnergy(tagIdx);

        return Energy >= use;
    }

    /// <summary>
    /// tagIdx 0 or below adds nothing. Otherwise the main hero's TagoutSkillEnergy is added, plus
    /// the TaginSkillEnergy of the group member at tagIdx when that index exists.
    /// </summary>
    public float GetAdditionalTagEnergy(int tagIdx)
    {
        if (tagIdx <= 0)
        {
            return 0f;
        }

        var main = _world.GetMainHero(AccountID);
        if (main == null)
        {
            return 0f;
        }

        float value = main.UnitInfo.TagoutSkillEnergy;

        if (_world != null)
        {
            JDRUnitView[] arr = _world.GetUnitGroup(this);
            if (arr != null)
            {
                if (tagIdx < arr.Length)
                {
                    value += arr[tagIdx].UnitInfo.TaginSkillEnergy;
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Unit ids below 1000 count as heroes; Enable uses the same boundary from the other side.
    /// </summary>
    public bool IsHero { get { return this.UnitInfo.UnitID < 1000; } }
    public bool IsNPC { get { return JDRUnit.CampType.NPC == this.Camp; } }
    public bool IsBoss { get { return this.actionInfoCfg.heavy; } }

    private void TryTagInOut(int index)
    {
    }

    public float AVOID_COOLTIME
    {
        get
        {
            return ConfigMgrHelper.AVOID_COOLTIME_ORI * avoid_cd_rate;
        }
    }
    public float DEFENCE_COOLTIME
    {
        get
        {
            return ConfigMgrHelper.DEFENCE_COOLTIME_ORI * defence_cd_rate;
        }
    }

    public void DoRoll()
    {
    }

    /// <summary>
    /// Snaps immediately, and the given speed stays in speed_angle for later turns.
    /// </summary>
    private void SetDirTarget(float targetAngle, float speed)
    {
        target_angle = targetAngle;
        speed_angle = speed;
        this.ResetAngle(target_angle);
    }

    private bool TryRoll()
    {
        if (IsCanRoll())
        {
            ReleaseSkill(-3);
            return true;
        }
        return false;
    }
    private bool TryDef()
    {
        if (IsCanDef())
        {
            ReleaseSkill(-2);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The cooldown test uses &gt;=, so a roll started at 10 with a cooldown of 2 is still refused
    /// at exactly 12.
    /// </summary>
    public bool IsCanRoll()
    {
        if (this.GetLocalState() == State.Avoid || Died() || this.GetLocalState() == State.Pain)
        {
            return false;
        }
        if (cool_start_avoid + AVOID_COOLTIME >= WorldView.S.ScaledTime)
        {
            return false;
        }
        if (!CheckSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDodge")))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Also refuses while already defending or rolling; the cooldown edge works as in IsCanRoll.
    /// </summary>
    public bool IsCanDef()
    {
        if (this.GetLocalState() == State.Defence || this.GetLocalState() == State.Avoid || Died() || GetLocalState() == State.Pain)
        {
            return false;
        }
        if (this.cool_start_defence + DEFENCE_COOLTIME >= WorldView.S.ScaledTime)
        {
            return false;
        }
        if (!CheckSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyStartDefence")))
        {
            return false;
        }
        return true;
    }

    private State localstate = State.Normal;

    /// <summary>
    /// Indexed like list_skill_info and holds the ScaledTime each skill's cooldown began.
    /// </summary>
    public float[] cool_start;

    /// <summary>
    /// Unknown or disabled skills return 999.
    /// </summary>
    private float GetCoolStartTime(int skillId)
    {
        int sIndex = GetSkillIdxByID(skillId);
        if (sIndex < 0 || sIndex >= cool_start.Length) return 999;
        return cool_start[sIndex];
    }

    /// <summary>
    /// UnitInfo is resolved from the unit config and falls back to the monster config. Order
    /// matters: InitSkill, actionInfoCfg and AtkIndexList all read it, and _init_state must run
    /// before Update can dispatch. HP 100 is a placeholder until SetInitData or a hit arrives, and
    /// atk_info is filled only while it is empty.
    /// </summary>
    public void Init(JUnitInfo unitInfo,
             JDRUnit.CampType campType,
             JDRUnit.ControlBy control_by,
             Vector3 pos,
             PUnitInfo pinfo,
             float scale)
    {
        this.unitInfo = unitInfo;

        this.speed = pinfo.speed;
        FastBuf.static_var_config var = ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config;
        this.backSpeed = -this.speed * var.BackMoveRate;
        this.curSpeed = this.speed;
        this.Camp = campType;
        this.ControlBy = control_by;

        this.HP = 100;

        this.LastSkillId = -1;
        this.LastSkillIndex = -1;

        this.localstate = State.Normal;

        this.UnitInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>((short)((JUnitMinInfo)unitInfo).m_sUnitID);
        if (this.UnitInfo == null)
        {
            ConfigMgrHelper.GetMonsterInfo((short)((JUnitMinInfo)unitInfo).m_sUnitID, ref this.UnitInfo);
        }

        if (UnitInfo == null)
        {
            GameDebug.LogError("World::AddUnit() - Info is null  ID:" + ((JUnitMinInfo)unitInfo).m_sUnitID);
        }

        this.InitSkill();

        actionInfoCfg = ConfigMgr.getInstance().getByEntryStringKey<FastBuf.UnitAction_config>(this.UnitInfo.ActionID);

        this._init_state();

        SetPosByVec3(pos);
        transform.localScale = Vector3.one * TranScale;

        this.AtkIndexList = ConfigMgrHelper.GetUnitAtk(UnitInfo);

        if (this.AtkIndexList.Count > 0 && this.atk_info.Count == 0)
        {
            foreach (short s in this.AtkIndexList)
            {
                FastBuf.UnitSkill_config usc = ConfigMgr.getInstance().getByEntry<FastBuf.UnitSkill_config>(s);
                if (usc != null)
                {
                    this.atk_info.Add(usc.SkillID, usc);
                }
            }
        }

        if (this.IsHero)
        {
        }
        else
        {
            this.MonsterInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>((short)((JUnitMinInfo)this.unitInfo).m_sUnitID);
        }
    }
    #endregion/*}}}*/

    #region Model/Effect/UI相关/*{{{*/
    /// <summary>
    /// Null until CreateModel runs, and nearly every model call is guarded for that.
    /// </summary>
    public GameModelWrapper Umodel = null;
    private Dictionary<int, JDRBuffView> buffViews = new Dictionary<int, JDRBuffView>();

    /// <summary>
    /// Indexed by buff effect type and filled by CalcBuffElt; types 131 and above are not stored.
    /// </summary>
    public float[] buffVal = new float[131];

    private int uidEffDir = -1;

    /// <summary>
    /// Needs Init first for unitInfo and UnitInfo. Animation clips and the team effect are set up
    /// by coroutines on CoroutineMgr, so they may finish frames later. NPCs hide their shadow;
    /// heroes get an HP gauge only in CoinDun and every other unit always gets one.
    /// </summary>
    public void CreateModel(float scale, bool delayCreate)
    {
        Umodel = GameModelWrapper.CreateModel(unitInfo, this.UnitInfo, this.transform, delayCreate);

        ObjEffChild = Any.NewGameObject("Effect" + this.Index, this.transform);
        ObjEffChild.layer = gameObject.layer;

        Umodel.transform.localScale = scale * Vector3.one;

        CoroutineMgr.single.StartCoroutine(InitAnimBySkill(delayCreate));

        this.BuildBound(scale);

        CoroutineMgr.single.StartCoroutine(_CreateTeamEffect());

        if (IsNPC)
        {
            ShowShadow(false);
        }
        else if (this.IsHero)
        {
            if (WorldView.Singleton.DunType == EDunType.CoinDun)
            {
                this.MakeHPGuage();
            }
        }
        else
        {
            this.MakeHPGuage();
            this.MonsterInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>((short)((JUnitMinInfo)this.unitInfo).m_sUnitID);
        }
    }

    /// <summary>
    /// Waits frame by frame until a main unit exists, then adds the friendly effect only for allies
    /// in the listed dungeon types.
    /// </summary>
    IEnumerator _CreateTeamEffect()
    {
        while (null == WorldView.S.mainUnitView)
        {
            yield return null;
        }

        if (!IsFriendlyToMainUnit())
        {
            yield break;
        }

        bool make_effect = WorldView.S.DunType == EDunType.CoinDun ||
            WorldView.S.DunType == EDunType.PVPBattle ||
            WorldView.S.DunType == EDunType.PVPMass2 ||
            WorldView.S.DunType == EDunType.PVPMass3 ||
            WorldView.S.DunType == EDunType.PVP6Mass3 ||
            WorldView.S.DunType == EDunType.PVP6Mass2 || WorldView.S.DunType == EDunType.TowerDefense
            || WorldView.S.DunType == EDunType.TreasureLeagueTwo;

        if (make_effect)
        {
            friendEffect = EffManager.single.Add("friendly", transform, false);
        }
    }

    /// <summary>
    /// Runs once per unit and must follow Init, which fills the skill lists passed here. The
    /// control then drives this view only through the callbacks given to InitInterface. The second
    /// Init argument tells the control whether exactly one special skill is enabled.
    /// </summary>
    public void InitControl()
    {
        if (myControl == null)
        {
            myControl = new JDRUnitControl();
            myControl.Init(
                this.AtkIndexList,
                this.dict_skill_info.Count == 1,
                    this.active_skill_ids,
                    this.actionInfoCfg,
                    this.UnitInfo,
                    WorldView.Singleton.PreOperateEnabled,
                    unchecked((JDRUnit.ControlBy)(-1)),
                    0f
                );

            myControl.InitInterface
                (
                 TryRoll,
                 TryDef,
                 TryTagInOut,
                  AjustCurOpDir,
                  SelectTargetUpdate,
                  SetDirTarget,
                  OnReleaseOperation,
                  ReleaseSkill,

                 GetViewPos,
                  GetLocalState,
                  GetCurSkillId,
                  IsStructMove,
                  EnableAtk,
                  EnableSkill,
                  GetCoolStartTime,
                  GetCooltimeByID,
                  GetTimeSinceLevelLoad,

                  CheckSkillEnergyById,
                  IsHasTarBest,
                  IsTarBestIsHero,
                  GetTarBestPos
                );
        }
    }

    public List<int> active_skill_ids = new List<int>();
    public Dictionary<int, FastBuf.UnitSkill_config> atk_info = new Dictionary<int, FastBuf.UnitSkill_config>();
    public List<short> AtkIndexList = new List<short>();
    public Dictionary<int, FastBuf.UnitSkill_config> dict_skill_info = new Dictionary<int, FastBuf.UnitSkill_config>();
    public List<FastBuf.UnitSkill_config> list_skill_info = new List<FastBuf.UnitSkill_config>();
    /// <summary>
    /// EnableAtk covers normal attacks and EnableSkill covers enabled special skills.
    /// </summary>
    public bool EnableAtk(int nSkillID)
    {
        return this.atk_info.ContainsKey(nSkillID);
    }

    public bool EnableSkill(int nSkillID)
    {
        return this.dict_skill_info.ContainsKey(nSkillID);
    }
    #endregion/*}}}*/

    #region 被击/*{{{*/
    /// <summary>
    /// Sets HP to a rounded-up fraction of HpMax, at least 1. Example: if ExtractRate gives 0.2345
    /// and HpMax is 1000, HP becomes 235. Energy is overwritten by the attacker's value.
    /// </summary>
    public void ProcessHit(HitInfo hit_info)
    {
        if (!Died())
        {
            HP = EngineCore.Mathf.CeilToInt(EngineCore.Mathf.Max(1f, HpMax * Watcher.ExtractRate(hit_info.attacker_hpRate)));
        }

        Energy = hit_info.attacker_energy;

        RecentHitAniId = AniId;

        if (JDRPagePlay.obj != null)
        {
            if (hit_info.attacker_changeHP != 0)
            {
                Vector3 localPos = transform.localPosition;
                localPos.y += Height * 0.5f;
                JDRPagePlay.obj.AddDamage(
                    localPos,
                    hit_info.attacker_changeHP,
                    IsFriendlyToMainUnit(),
                    false, false, false, false, false);
            }
            RefreshHpUI();
            RefreshSpUI();
        }
    }

    /// <summary>
    /// Applies one hit: colour, HP and energy, a pain or knockdown reaction, floating words, body
    /// flash or colour, a hit effect and the damage number. The colour flags are tested in order
    /// blue, purple, green. The hit position is the painer offset plus the unit's local position.
    /// </summary>
    public void ProcessHit(HitInfo hit_info, Painer painer)
    {
        JDRUnitView unitView = OwnerView.GetUnitView(hit_info.attacker_index);
        float slowdownRate = Watcher.ExtractRate(hit_info.hit_data_slow);

        int hit_color = 0;
        string col_str = string.Empty;
        if ((hit_info.hit_chunk & WorldPerception.hit_chunk_blue) != 0)
        {
            hit_color = 2;
            col_str = "blue";
        }
        else if ((hit_info.hit_chunk & WorldPerception.hit_chunk_purple) != 0)
        {
            hit_color = 3;
            col_str = "purple";
        }
        else if ((hit_info.hit_chunk & WorldPerception.hit_chunk_green) != 0)
        {
            hit_color = 1;
            col_str = "green";
        }


        Vector3 hit_position = Watcher.ExtractPos3(painer.hit_pos[0], painer.hit_pos[1], painer.hit_pos[2]);
        hit_position += transform.localPosition;

        Energy = painer.energy;
        RefreshSpUI();

        this.slowDown = slowdownRate;

        if (!Died())
        {
            HP = EngineCore.Mathf.CeilToInt(EngineCore.Mathf.Max(1f, HpMax * Watcher.ExtractRate(painer.hp_rate)));
        }

        RefreshHpUI();

        if ((hit_info.hit_chunk & WorldPerception.hit_chunk_flyto_ori1) != 0)
        {
            EffManager.single.Add("flyto_ori", unitView.GetModelTransform(), GetPos(), false);
        }

        bool important_ani = false;
        if (IsImportantAni())
        {
            important_ani = true;
        }

        //Down
        if ((painer.option & Painer.option_die) == 0 &&
            (painer.option & Painer.option_do_not_change_ani) == 0 &&
            !important_ani && (hit_info.hit_chunk & WorldPerception.hit_chunk_no_dmg) == 0)
        {
            // A unit without a down animation never goes down. A previous jump with zero jump
            // height forces a knockdown of height 1, and a jump of at least 1 or the down flag
            // also knocks down.
            float nJump = Watcher.ExtractPush(painer.jump);
            bool prevJump = (painer.option & Painer.option_prev_jump) != 0;
            bool bDown = (hit_info.hit_chunk & WorldPerception.hit_chunk_down) != 0 || nJump >= 1;

            if (!IsExitDown())
            {
                nJump = 0;
                prevJump = false;
                bDown = false;
            }
            else if (prevJump && nJump == 0)
            {
                bDown = true;
                nJump = 1;
            }

            if (bDown)
            {
                PlayAnimation(AniCat.Down, OnPainAnimFinish);
                if (nJump > 0)
                {
                    JumpDown(nJump);
                }
                else
                {
                    SetAniSpd(slowDown);
                }
            }
            else
            {
                PlayAnimation(AniCat.Pain, OnPainAnimFinish);
                SetAniSpd(slowDown);
            }

            ChangeLocalState(State.Pain);
        }

        if ((painer.option & Painer.option_immune_buff) != 0 && JDRPagePlay.obj != null)
        {
            JDRPagePlay.obj.AddWord(hit_position, STR.Get("UI0696"));
        }
        if ((painer.option & Painer.option_parry) != 0 && JDRPagePlay.obj != null)
        {
            JDRPagePlay.obj.AddWord(hit_position, STR.Get("UI24120"));
        }

        // Twinkle
        if (Umodel != null)
        {
            if ((hit_info.hit_chunk & WorldPerception.hit_chunk_body_col) != 0)
            {
                Umodel.BodyColor(hit_color);
            }
            else if (!Umodel.IsBodyColoring() && (hit_info.hit_chunk & WorldPerception.hit_chunk_no_eff) == 0)
            {
                Twinkle(hit_color);
            }
        }

        // Hit_XXX
        if ((painer.option & Painer.option_def) != 0)
        {
            string path = "hit_defence";
            EffManager.single.Add(path, GetModelTransform(), false);

            if ((painer.option & Painer.option_blocking) != 0)
            {
                WorldView.Singleton.Blocking(unitView, this);
            }
            else
            {
                Twinkle(0.15f, 2);
                OwnerView.View.MyCamera.StartQuake(0.4f);
            }
        }
        else if ((hit_info.hit_chunk & WorldPerception.hit_chunk_no_eff) == 0)
        {
            string path = string.Empty;
            // Values below 255 choose a numbered effect: 7 gives "hit_custom07". Otherwise slash,
            // inverted slash or blow is chosen and the colour is appended, for example
            // "hit_slashinvblue".
            if (hit_info.hit_data_eff < 255)
            {
                path = "hit_custom" + hit_info.hit_data_eff.ToString("00");
            }
            else
            {
                // Slash or Blow
                if ((hit_info.hit_chunk & WorldPerception.hit_chunk_slash) != 0)
                {
                    path = (hit_info.hit_chunk & WorldPerception.hit_chunk_inv) != 0 ? "hit_slashinv" : "hit_slash";
                }
                else
                {
                    path = "hit_blow";
                }

                // Color
                path += col_str;
            }

            Effect eff = EffManager.single.Add(path, hit_position);
            if (eff)
            {
                Vector3 vAttacker2Selft = unitView.GetPos() - hit_position;
                vAttacker2Selft.Normalize();
                eff.transStarter.LookAt(hit_position + vAttacker2Selft);
            }
        }

        // The damage number is the negated painer.dmg; the five flags come from the painer
        // options.
        if ((hit_info.hit_chunk & WorldPerception.hit_chunk_no_dmg) == 0 && JDRPagePlay.obj != null)
        {
            JDRPagePlay.obj.AddDamage(
                hit_position,
               -painer.dmg,
               IsFriendlyToMainUnit(),
               (painer.option & Painer.option_cri) != 0,
               (painer.option & Painer.option_dodge) != 0,
               (painer.option & Painer.option_immune) != 0,
               (painer.option & Painer.option_pierce) != 0,
               false
               );
        }
    }
    #endregion/*}}}*/

    #region 友方敌方/*{{{*/
    /// <summary>
    /// Returns false while there is no main unit; otherwise allies are units sharing its camp.
    /// </summary>
    public bool IsFriendlyToMainUnit()
    {
        if (null == OwnerView.View.mainUnitView)
        {
            return false;
        }

        return OwnerView.View.mainUnitView.Camp == this.Camp;
    }

    /// <summary>
    /// Blocks avoid and all other input in these states or while buffVal[119] or buffVal[121] is
    /// positive.
    /// </summary>
    public bool IsAvoidUnableState()
    {
        return this.GetLocalState() == State.StageIn ||
               this.GetLocalState() == State.Tagout ||
               this.GetLocalState() == State.Pain ||
               this.GetLocalState() == State.Dead ||
               this.buffVal[119] > 0 ||
               this.buffVal[121] > 0;
    }
    #endregion/*}}}*/

    #region 公式化/*{{{*/
    /// <summary>
    /// Adds the level value of each matching effect, skipping buffs with timeLength 0. With
    /// curStack above 1 the running total is multiplied after each addition: values 5 then 3 with
    /// curStack 2 give 5*2=10, then (10+3)*2=26. The new value may force the idle animation or
    /// clear the operator.
    /// </summary>
    public void CalcBuffElt(int typeTo, int curStack)
    {
        float value = 0;
        foreach (var buff in this.buffViews.Values)
        {
            foreach (var eff in buff.listEffectElt)
            {
                if (typeTo != eff.m_byType)
                {
                    continue;
                }

                if (buff.timeLength == 0) continue;

                float v = eff.GetLvValue(buff.lv, 1);
                value += v;
                if (curStack > 1)
                {
                    value *= curStack;
                }
            }
        }
        if (typeTo >= buffVal.Length)
        {
            return;
        }

        buffVal[typeTo] = value;

        if (buffVal[120] > 0 || buffVal[121] > 0)
        {
            if (Umodel != null && GetLocalState() != State.Pain) this.PlayAnimation(AniCat.Nor);
        }

        if (buffVal[119] > 0 || buffVal[121] > 0 || buffVal[117] > 0)
        {
            if (myControl != null) myControl.SetOperator(PlayerOperation._None);
        }
    }

    public List<JDRBuffView> TryGetUnitBuffForIcon()
    {
        List<JDRBuffView> list = new List<JDRBuffView>();
        foreach (var pair in buffViews.Values)
        {
            if (pair.show_icon)
            {
                list.Add(pair);
            }
        }
        return list;
    }

    /// <summary>
    /// Removes effect visuals only; the buff views stay in the dictionary.
    /// </summary>
    private void RemoveBuffEffs()
    {
        foreach (var pair in buffViews.Values)
        {
            pair.OnRemove(true);
        }
    }

    /// <summary>
    /// An unknown uid does nothing; a known one is removed and the icons are recomputed before its
    /// visuals are torn down.
    /// </summary>
    private void RemoveBuff(int uid)
    {
        JDRBuffView val;
        if (buffViews.TryGetValue(uid, out val))
        {
            buffViews.Remove(uid);
            OnBuffChange();
        }

        if (val != null)
            val.OnRemove(false);
    }

    /// <summary>
    /// Buff icons are refreshed only for the unit in slot 0.
    /// </summary>
    private void OnBuffChange()
    {
        if (WorldView.Singleton.SlotIndex(this) == 0 && JDRPagePlay.obj != null)
        {
            JDRPagePlay.obj.RefreshBuffIcon(this);
        }

        _CalcBuffAbnormal();
        AbnormalBodyColor();
    }

    /// <summary>
    /// The first buff per abnormal state wins. A negative timeLength gives an effect-only
    /// abnormality, otherwise the body is coloured too.
    /// </summary>
    private void _CalcBuffAbnormal()
    {
        if (Umodel == null)
        {
            return;
        }
        Umodel.ClearAbnormal();
        foreach (var buff in buffViews.Values)
        {
            if (buff.info == null) continue;

            AbnormalState curState = (AbnormalState)buff.info.AbState;
            if (curState == AbnormalState.AS_Normal) continue;

            if (Umodel.abnormal[(int)curState] != ABNState.None)
            {
                continue;
            }

            ABNState type = ABNState.None;
            if (buff.timeLength < 0)
            {
                type = ABNState.OnlyEff;
            }
            else
            {
                type = ABNState.WithBodyCol;
            }
            Umodel.abnormal[(int)curState] = type;

        }
    }


    /// <summary>
    /// The remaining push displacement; IsPush ignores lengths below about 0.141, the square root
    /// of 0.02.
    /// </summary>
    private Vector3 push = Vector3.zero;
    private bool IsPush()
    {
        return push.sqrMagnitude > 0.02f;
    }

    /// <summary>
    /// Each frame moves push*dt*6*slowDown and subtracts it, so the push decays geometrically.
    /// Example: at 60 fps with slowDown 1, a 1-unit push moves 0.1 and leaves 0.9.
    /// </summary>
    private void UpdatePush()
    {
        if (IsPush())
        {
            Vector3 newPos = push * WorldView.S.DetalTime * 6f * slowDown;
            push -= newPos;

            Move(new Vector3(newPos.x, 0, newPos.z));
        }
    }

    /// <summary>
    /// buffVal[120] blocks all movement. The target is grid-snapped, and when CheckAtRoad succeeds
    /// its offset is added. Returns false when that correction was applied and true otherwise.
    /// </summary>
    private bool Move(Vector3 delta)
    {
        if (buffVal[120] > 0) return false;

        bool collision = true;

        Vector3 atPos = this.transform.localPosition;

        atPos += delta;

        atPos = OwnerView.View.Grid.GetVector3(atPos);

        Vector2 collideOffset;
        if (OwnerView.View.Grid.CheckAtRoad(this.zone, new Vector2(atPos.x, atPos.z), RadiusRoad, out collideOffset))
        {
            atPos.x += collideOffset.x;
            atPos.z += collideOffset.y;
            collision = false;
        }

        this.transform.localPosition = atPos;

        return collision;
    }

    private float jumpGround;
    private float jumpTarget;

    /// <summary>
    /// Ignores levels outside 0.25 to 3. Launch height is lv plus half the current height above
    /// ground, and the target is never below the start. Example from the ground with lv 1: target
    /// ground+1, animation speed (0.58-0.09)*slowDown = 0.49, start position 0. The start position
    /// rises to 0.125 when the unit starts at the peak.
    /// </summary>
    public void JumpDown(float lv)
    {
        if (lv < .25f || lv > 3f)
        {
            return;
        }

        float jHeight = lv;
        jumpBegin = transform.localPosition.y;
        jumpGround = OwnerView.View.Grid.GetHeight(GetPos());

        float down = jumpBegin - jumpGround;
        jHeight += down * 0.5f;
        jumpTarget = Mathf.Max(jumpGround + jHeight, jumpBegin);

        float aperture = (0.58f - jHeight * .09f) * slowDown;

        float aniTranC2 = Mathf.Clamp(down / (jumpTarget - jumpGround), 0, 1);
        float aniPos = Mathf.Asin(aniTranC2) * 0.25f / Mathf.PI;

        SetAniPos(aniPos);
        SetAniSpd(aperture);
    }

    private bool checkCungEvt = false;

    /// <summary>
    /// During Down or Die with a jump, the first quarter of the animation (aniPos*4) carries the
    /// arc. The base height eases from the launch ground to the current ground, and the rise is
    /// sharpened by the nested sines. At position 0.25 the impact effect and sound play once, and
    /// the jump ends. Otherwise a unit above ground falls by 6*dt of its height each frame and
    /// settles 0.0001 above it.
    /// </summary>
    private void ProcessDown()
    {
        if (Umodel == null)
        {
            return;
        }

        if (Umodel.curAni == AniCat.Down || Umodel.curAni == AniCat.Die)
        {
            float aniPos = Umodel.GetAniPos();
            if (this.jumpBegin != -1)
            {
                float aniTran = Mathf.Min(1, aniPos * 4f);
                Vector3 herPos = transform.localPosition;
                float aniTranC2;
                if (aniTran < .5f)
                {
                    aniTranC2 = Mathf.Sin(aniTran * Mathf.PI);
                    aniTranC2 = Mathf.Sin(aniTranC2 * Mathf.PI * 0.5f);
                    aniTranC2 = Mathf.Sin(aniTranC2 * Mathf.PI * 0.5f);
                    aniTranC2 = Mathf.Sin(aniTranC2 * Mathf.PI * 0.5f);
                }
                else
                {
                    aniTranC2 = Mathf.Sin(aniTran * Mathf.PI);
                }

                float aniTranC = 1 - Mathf.Cos(aniTran * Mathf.PI * 0.5f);
                float curGetHeight = Mathf.Lerp(jumpGround, OwnerView.View.Grid.GetHeight(GetPos()), aniTranC);


                herPos.y = Mathf.Lerp(curGetHeight, jumpTarget, aniTranC2);

                transform.localPosition = herPos;
            }

            if (aniPos >= .25f)
            {
                if (checkCungEvt)
                {
                    slowDown = 1;
                    checkCungEvt = false;
                    push = Vector3.zero;

                    Effect eff = EffManager.single.Add("hit_ground", this.transform.localPosition);
                    if (eff)
                    {
                        eff.transStarter.localScale = Vector3.one * RadiusHit;
                    }

                    if (ContainerSys.SoundContainer.single != null)
                        ContainerSys.SoundContainer.single.Play("cung");
                }

                if (jumpBegin != -1)
                {
                    jumpBegin = -1;
                    SetAniSpd(1f);
                }
            }
        }
        else
        {
            Vector3 herPos = transform.localPosition;
            float val = OwnerView.View.Grid.GetHeight(GetPos());
            if (herPos.y > val + .0001f)
            {

                herPos.y = Mathf.Max(val, herPos.y - (herPos.y - val) * Time.deltaTime * 6f);
                if (herPos.y < val + .0002f)
                {
                    herPos.y = val + .0001f;
                }
                transform.localPosition = herPos;
            }
        }
    }


    public void SetAniSpd(float spd)
    {
        if (Umodel != null) { Umodel.SetAniSpeed(spd); }
    }

    public void SetAniPos(float pos)
    {
        if (Umodel != null) { Umodel.SetAniPos(pos); }
    }

    public float GetAniPos()
    {
        if (Umodel != null) return Umodel.GetAniPos();
        return 0;
    }

    /// <summary>
    /// Also moves the animation of the last skill's view so both stay aligned.
    /// </summary>
    public void ReverseAni(float pos)
    {
        SetAniPos(pos);
        JDRSkillView skillView;
        if (WorldView.Singleton.Per.Skills.TryGetValue(LastSkillIndex, out skillView))
        {
            skillView.ReverseAni(pos);
        }
    }

    float charge_max_power = 0;
    float time_end_charge_ani_pos = 0;
    float time_start_charge = 0;
    public bool IsCharging()
    {
        return charge_max_power > 0;
    }

    /// <summary>
    /// Fraction of the charge time elapsed, or 1 when not charging. Example: length 2 with 0.5 s
    /// passed gives 0.25.
    /// </summary>
    public float GetChargeRate()
    {
        if (IsCharging())
        {
            float passed = WorldView.Singleton.EventKeytime - time_start_charge;
            return EngineCore.Mathf.Clamp(passed / time_charge_length, 0, 1);
        }
        return 1;
    }

    float time_charge_length = 1;
    /// <summary>
    /// Records the charge; only the main unit starts the charge UI.
    /// </summary>
    public void StartCharge(float timeLength, float ani_pos, float charge_max_power)
    {
        time_charge_length = timeLength;
        time_end_charge_ani_pos = ani_pos;
        this.charge_max_power = charge_max_power;
        time_start_charge = WorldView.Singleton.EventKeytime;
        if (this != WorldView.Singleton.mainUnitView)
        {
            return;
        }

        if (JDRPagePlay.obj != null)
        {
            JDRPagePlay.obj.StartCharge();
        }
    }

    /// <summary>
    /// No-op unless charging. Drops life effects not flagged afterCharge, then jumps this unit and
    /// the last skill's view to the stored animation position.
    /// </summary>
    private void EndCharge()
    {
        if (charge_max_power <= 0) return;
        charge_max_power = 0;

        ClearLifeEffAfterCharge();

        SetAniPos(time_end_charge_ani_pos);
        JDRSkillView skillView;
        if (WorldView.Singleton.Per.Skills.TryGetValue(LastSkillIndex, out skillView))
        {
            skillView.SetAniPos(time_end_charge_ani_pos);
        }
    }

    float time_start_life_timer = 0;
    public bool stop_life_timer = false;
    float time_life_timer = 1;
    /// <summary>
    /// Fraction of the life timer elapsed, or 1 once stopped.
    /// </summary>
    public float GetLifeTimerRate()
    {
        if (!stop_life_timer)
        {
            float passed = WorldView.Singleton.EventKeytime - time_start_life_timer;
            return EngineCore.Mathf.Clamp(passed / time_life_timer, 0, 1);
        }
        return 1;
    }

    public void StartLifeTimer(float timeLength)
    {
        stop_life_timer = false;
        time_life_timer = timeLength;
        time_start_life_timer = WorldView.Singleton.EventKeytime;
        if (this != WorldView.Singleton.mainUnitView)
        {
            return;
        }

        if (JDRPagePlay.obj != null)
        {
            JDRPagePlay.obj.StartLifeTimer();
        }
    }

    public void EndLifeTimer()
    {
        stop_life_timer = true;
    }

    /// <summary>
    /// The shadow is shown only when the shadow quality setting is Circle or ShadowPlane.
    /// </summary>
    public void ShowShadow(bool active)
    {
        if (Umodel != null)
        {
            Transform shadow = Umodel.transform.FindChild("ShadowCircle");

            if (shadow != null)
            {
                shadow.gameObject.SetActive(active &&
                    (Info.QualityOfShadow == (int)EShadowType.Circle || Info.QualityOfShadow == (int)EShadowType.ShadowPlane));
            }
        }
    }

    /// <summary>
    /// With onlyLoopEff only looping effects are removed, but the whole list is cleared in both
    /// cases, so the other effects stop being tracked.
    /// </summary>
    public void ClearLifeEff(bool onlyLoopEff)
    {
        if (onlyLoopEff)
        {
            foreach (int uid in listLifeEff)
            {
                Effect eff = EffManager.single.Get(uid);
                if (eff == null) continue;
                if (eff.is_loop) EffManager.single.RemoveEffDelayed(uid);
            }
        }
        else
        {
            foreach (int uid in listLifeEff)
            {
                EffManager.single.RemoveEffDelayed(uid);
            }
        }

        if (listLifeEff.Count > 0)
        {
            listLifeEff.Clear();
        }
    }

    /// <summary>
    /// Iterates a copy because listLifeEff is modified in the loop. Stale uids are dropped and
    /// afterCharge effects remain tracked.
    /// </summary>
    public void ClearLifeEffAfterCharge()
    {
        List<int> removeEffList = new List<int>(listLifeEff);

        foreach (var uid in removeEffList)
        {
            Effect eff = EffManager.single.Get(uid);
            if (!eff)
            {
                listLifeEff.Remove(uid);
                continue;
            }

            if (eff.afterCharge)
            {
                continue;
            }

            EffManager.single.RemoveEffDelayed(uid);
            listLifeEff.Remove(uid);
        }
    }
    #endregion/*}}}*/

    #region Enable/OnDead/*{{{*/
    /// <summary>
    /// Activating refreshes the HP UI of living units with id 1000 or above; deactivating a living
    /// unit hides its floating objects.
    /// </summary>
    public void Enable(bool val)
    {
        this.gameObject.SetActive(val);
        if (val)
        {
            if (unitInfo != null && (short)((JUnitMinInfo)unitInfo).m_sUnitID >= 1000 && !Died())
            {
                RefreshHpUI();
            }
        }
        else
        {
            if (!Died())
            {
                if (Umodel != null)
                {
                    Umodel.HideFloatObjects(false);
                }
            }
        }
    }

    /// <summary>
    /// Inactive units are skipped unless the death ends the battle or full-party mode is on.
    /// Battle_2 and Battle_3 units always play the death animation and pause the node once their
    /// whole camp is dead. Other camps die visibly only when their whole group has. Camera focus
    /// moves to a surviving group member, and every state except Tagout ends as Dead.
    /// </summary>
    public void OnDead(bool for_finish)
    {
        if (!this.gameObject.activeSelf && !for_finish && !XSingleton<WorldView>.S.use_full_party)
        {
            return;
        }

        if (myControl != null) myControl.SetOperator(PlayerOperation._None);
        btnState = PlayerOperation._None;
        EndCharge();
        stop_life_timer = true;
        bool all_died = WorldView.Singleton.DiedAllGroup(this);

        bool channel_dead = false;

        if (Camp == JDRUnit.CampType.Battle_2 || Camp == JDRUnit.CampType.Battle_3)
        {
            bool all_camp_died = WorldView.Singleton.DiedAllCamp(this);
            if (all_camp_died)
            {
                WorldView.S.nodePaused = true;
            }
        }
        if (Camp == JDRUnit.CampType.Battle_2 || Camp == JDRUnit.CampType.Battle_3 || all_died)
        {
            ChangeLocalState(State.Dead);
            channel_dead = true;
            PlayAnimation(AniCat.Die);
        }

        if (Umodel != null)
        {
            Umodel.OnDead(channel_dead);
        }
        if (all_died)
        {
            if (this.IsMainGroup()) { WorldView.S.MainGroupAllDied(); }
            else
            {
                if (this.IsFriendlyToMainUnit() && this == WorldView.Singleton.cameraTarget)
                {
                    WorldView.Singleton.ChangeCameraTarget((TeamViewType)(TeamType == TeamViewType.Ex2 ? TeamViewType.Team2 : TeamViewType.Team1), 0, true);
                }
            }
        }
        else
        {
            if (WorldView.Singleton.use_full_party && WorldView.Singleton.mainUnitView != null && WorldView.Singleton.mainUnitView.Died())
            {
                var atCamp = WorldView.Singleton.GetUnitGroup(WorldView.Singleton.mainUnitView);
                int len = atCamp.Length;

                for (int i = 0; i < len; i++)
                {
                    if (WorldView.Singleton.ChangeCameraTarget(atCamp[i]))
                        break;
                }
            }
        }

        if (for_finish)
        {
            FinalizeEffectForLoser();
        }
        if (GetLocalState() != State.Tagout)
        {
            this.ChangeLocalState(State.Dead);
        }

        Destroy();
    }

    public void FinalizeEffectForLoser()
    {
        FinalizeEffectForLoser(null == WorldView.Singleton.Attacker ? transform : WorldView.Singleton.Attacker.transform);
    }

    /// <summary>
    /// The camera follows WorldView's Attacker when set, otherwise this unit, and win is set when
    /// this unit is not friendly to the main unit.
    /// </summary>
    public void FinalizeEffectForLoser(Transform tar)
    {
        ContainerSys.SoundContainer.single.Play("finalhit");
        ContainerSys.SoundContainer.single.Play("beasthuge_die");
        ContainerSys.MusicContainer.single.FadeMute(3.35f, true);
        OwnerView.View.MyCamera.win = !IsFriendlyToMainUnit();
        OwnerView.View.MyCamera.SetTarget(tar, false);
        OwnerView.View.MyCamera.StartSpecial(FieldCamera.Mode.Finalize, this.transform, 0f, 0.3f, 2.5f);
        ((IWorldPerceptionView)OwnerView).AddTimerEventDelay(0.05f, 0f, 3f, 1f);
    }

    public void OnPainAnimFinish(int id)
    {
    }
    #endregion/*}}}*/

    /// <summary>
    /// _attack checks the unit-level Concentrate flag for an enabled normal attack. Other
    /// operations index list_skill_info by their numeric value minus 3, so an operation of value 3
    /// maps to entry 0.
    /// </summary>
    public bool IsConcentrateOperation(JDRUnit.PlayerOperation op, int skillID)
    {
        if (op == JDRUnit.PlayerOperation._attack)
        {
            return this.EnableAtk(skillID) && this.UnitInfo != null && this.UnitInfo.Concentrate;
        }
        else
        {
            int op_skill_id = (int)op - 2 - 1;
            if (op_skill_id < 0 || op_skill_id >= this.list_skill_info.Count)
            {
                return false;
            }
            else
            {
                return skillID == list_skill_info[op_skill_id].SkillID &&
                    list_skill_info[op_skill_id].Concentrate;
            }
        }
    }

    /// <summary>
    /// Same mapping as IsConcentrateOperation, but reads the Maintain flags.
    /// </summary>
    public bool IsMaintainOperation(JDRUnit.PlayerOperation op, int skillID)
    {
        if (op == JDRUnit.PlayerOperation._attack)
        {
            return this.EnableAtk(skillID) && this.UnitInfo != null && this.UnitInfo.Maintain;
        }
        else
        {
            int op_skill_id = (int)op - 2 - 1;
            if (op_skill_id < 0 || op_skill_id >= this.list_skill_info.Count)
            {
                return false;
            }
            else
            {
                return skillID == list_skill_info[op_skill_id].SkillID &&
                    list_skill_info[op_skill_id].Maintain;
            }
        }
    }


    /// <summary>
    /// Reports whether the model has a down animation; false without a model.
    /// </summary>
    private bool IsExitDown()
    {
        if (Umodel != null)
        {
            return Umodel.existDown;
        }

        return false;
    }
}
