using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using JClass;
using EventSys;

/// <summary>
/// The model side of a unit in the old battle (World) and the lobby scenes: its configs and skill
/// lists, its animation clips by category with their event timelines, and its look (rim colour,
/// body colour, twinkle, ghost, snapshot and rich clones). UnitBattle and GuildWarUnit build on
/// it; the lobby puts a bare UnitBase on a model to let it idle.
///
/// Animation time is kept here (position, speed, pause, loop) and the Animation component is only
/// told which clip to show, so the clock never depends on the renderer.
/// </summary>
public class UnitBase : MonoBehaviour
{
    /// <summary>
    /// Animation categories. Atk0..Atk5 are the normal attacks, Spc0..Spc9 the skills (Atk00 is
    /// the first skill, so Atk0 + 7 = Atk00); Max is "whatever plays now" for the Is*Ani checks.
    /// </summary>
    public enum AniCat
    {
        None = -1,
        Nor = 0,
        Step,
        StepBack,
        Warming,
        Blitz,
        Roll,
        Def,
        Blocking,
        Pain,
        Down,
        Die,
        Stand,
        Atk0,
        Atk1,
        Atk2,
        Atk3,
        Atk4,
        Atk5,
        AtkMax,
        Spc0,
        Spc1,
        Spc2,
        Spc3,
        Spc4,
        Spc5,
        Spc6,
        Spc7,
        Spc8,
        Spc9,
        Tagin,
        Tagout,
        Idle,
        Skill1,
        Skill2,
        Skill3,
        Skill4,
        Charge1,
        Charge2,
        Charge3,
        Charge4,
        Max,
        Atk = Atk0,
        Atk00 = Spc0,
    }

    public delegate void OnState();

    const string SHADER_RIM = "_RimColor";
    const string SHADER_BODY = "_BodyColor";
    const int SKILL_TYPE_NOR = 1;
    const int SKILL_TYPE_BUFF = 2;
    const int SKILL_TYPE_PASSIVE = 3;
    const int SKILL_TYPE_TAG = 4;

    /// <summary>Rim light colour of every unit model; each scene sets its own before units start.</summary>
    public static Color colRim = new Color(0.5f, 0.5f, 0.5f, 0f);
    /// <summary>Seconds a twinkle lasts when its caller gives no time.</summary>
    public static float defaultTwinkle = 0.3f;
    /// <summary>Body colours by index: 0 orange, 1 green, 2 blue, 3 purple, 4 red.</summary>
    static readonly Color[] colBody = new Color[]
    {
        new Color(0.79f, 0.49f, 0.16f, 1f),
        new Color(0.15f, 0.74f, 0.17f, 1f),
        new Color(0.17f, 0.26f, 0.81f, 1f),
        new Color(0.41f, 0.17f, 0.81f, 1f),
        new Color(1f, 0.15f, 0.15f, 1f),
    };

    public Unit_config info;
    public Monster_config monsterInfo;
    public JUnitInfo unitInfo;
    /// <summary>Resource name of the model; every clip is named after it ("richmond_atk0").</summary>
    public string resUnit = string.Empty;
    /// <summary>Clip suffix used for Nor instead of "nor" (the lobby idles with "lobby").</summary>
    public string custom_nor_ani = string.Empty;

    public List<UnitSkill_config> atk_info = new List<UnitSkill_config>();
    public List<UnitSkill_config> skill_info = new List<UnitSkill_config>();
    public UnitSkill_config tag_skill_info;
    public List<UnitSkill_config> passive_skill = new List<UnitSkill_config>();
    public List<UnitSkill_config> additional_passive_skill = new List<UnitSkill_config>();
    /// <summary>Trigger skills by JDict.TriggerSkillType; a type without any is null.</summary>
    public List<JDict.TriggerSkillInfo>[] triggerSkillInfos = new List<JDict.TriggerSkillInfo>[(int)JDict.TriggerSkillType.Max];

    /// <summary>The sheep the unit is turned into, null when it is itself.</summary>
    public Sheep sheep;
    public float scale = 1f;
    public float height = 1f;
    public float radiusHit = 0.5f;
    public float radiusRoad = 0.5f;
    /// <summary>Body volume (hit radius squared times height), set with the bounds.</summary>
    public float volume;

    public bool IsHero { get { return monsterInfo == null; } }

    public AniCat cat = AniCat.None;
    public AniCat catInit = AniCat.Nor;
    /// <summary>Clip an AI trigger asked for; the AI waits while it plays.</summary>
    public AniCat AIPlayingAni = AniCat.None;
    public string[] ani_names = new string[(int)AniCat.Max];
    public AniEvent[] aniEvt = new AniEvent[(int)AniCat.Max];
    /// <summary>Event timeline name of each category, null when it has none.</summary>
    public string[] evt_names = new string[(int)AniCat.Max];
    /// <summary>Event timeline of the clip now playing, null when it has none.</summary>
    public AniEvent nowEvt;
    /// <summary>Time.timeSinceLevelLoad at which the clip now playing started.</summary>
    public float timeStartEvt;
    /// <summary>Index of the last key of nowEvt that has run, -1 before the first.</summary>
    int idxEvt = -1;
    /// <summary>Cross fade into the next clip, in seconds; callers set it before PlayAnimation.</summary>
    public float timeAniBlend = 0.2f;

    /// <summary>Per-frame behaviour (AI or control) run by Update.</summary>
    public OnState update_base;

    public bool enableTwinkle = true;
    /// <summary>Seconds of twinkle left.</summary>
    public float twinkle;
    public bool isGhosting;
    /// <summary>Set once Start has loaded the unit.</summary>
    public bool ready;

    public Animation myAnim;
    public SkinnedMeshRenderer Smr;
    public Transform core;
    public GameObject objEffChild;

    // animation clock
    float aniTime;
    float aniLength;
    float aniSpeed = 1f;
    bool aniPaused;
    bool aniLoop;
    /// <summary>Time stop: the clock and the pose hold until the motion is resumed.</summary>
    protected bool motionStopped;

    // look
    protected Renderer[] renderers = new Renderer[0];
    Dictionary<Material, Shader> shaderOrigin = new Dictionary<Material, Shader>();
    float twinkleLength;
    int twinkleCol = -1;
    int bodyCol = -1;

    #region Unity

    protected virtual void Awake()
    {
        myAnim = GetComponent<Animation>();
        if (myAnim == null)
            myAnim = gameObject.AddComponent<Animation>();
        Smr = GetComponentInChildren<SkinnedMeshRenderer>();
        renderers = GetComponentsInChildren<Renderer>();
        core = transform.Find("core");
        if (core == null)
            core = transform;
        objEffChild = Any.NewGameObject("Effect", transform);
    }

    protected virtual void Start()
    {
        if (info != null)
        {
            if (string.IsNullOrEmpty(resUnit))
                resUnit = info.Res;
            _init_skill_info();
        }

        ani_names[(int)AniCat.Nor] = resUnit + "_" + (string.IsNullOrEmpty(custom_nor_ani) ? "nor" : custom_nor_ani);
        AddAniClip(AniCat.Nor);

        _set_shader_col(SHADER_RIM, colRim);
        PlayAnimation(AniCat.Nor);
        ready = true;
    }

    protected virtual void Update()
    {
        _update_ani();
        if (nowEvt != null)
            nowEvt.Update(ref idxEvt, aniTime, transform, 0);
        _update_twinkle();
        if (update_base != null)
            update_base();
    }

    #endregion

    #region Info

    /// <summary>
    /// Splits the unit's skills: normal attacks from AtkId; active and buff skills into
    /// skill_info in config order; the tag skill; trigger skills by trigger type; and the extra
    /// passives the unit owns through unitInfo; passive skills of its own go to passive_skill.
    /// </summary>
    void _init_skill_info()
    {
        atk_info.Clear();
        foreach (short id in ConfigMgrHelper.GetUnitAtk(info))
        {
            var cfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(id);
            if (cfg != null)
                atk_info.Add(cfg);
        }

        skill_info.Clear();
        passive_skill.Clear();
        foreach (int id in ConfigMgrHelper.GetUnitSKill(info))
        {
            var cfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(id);
            if (cfg == null)
                continue;
            if (cfg.Type == SKILL_TYPE_NOR || cfg.Type == SKILL_TYPE_BUFF)
                skill_info.Add(cfg);
            else if (cfg.Type == SKILL_TYPE_TAG)
                tag_skill_info = cfg;
            else if (cfg.Type == SKILL_TYPE_PASSIVE)
                passive_skill.Add(cfg);

            if (cfg.TriggerType > (int)JDict.TriggerSkillType.None && cfg.TriggerType < (int)JDict.TriggerSkillType.Max)
            {
                byte lv = unitInfo == null ? (byte)1 : ConfigMgrHelper.GetSkillLevel(unitInfo, (short)cfg.SkillID);
                var trigger = new JDict.TriggerSkillInfo();
                trigger.SkillID = cfg.SkillID;
                trigger.SkillLevel = lv;
                trigger.SkillType = (JDict.SkillType)cfg.Type;
                trigger.Type = (JDict.TriggerSkillType)cfg.TriggerType;
                trigger.Prob = BattleBuffUtil.RealBuffVal(cfg.TriggerRatioBase + (lv - 1) * cfg.TriggerRatioGrowth);
                trigger.RangeStart = cfg.TriggerRangeStart;
                trigger.RangeEnd = cfg.TriggerRangeEnd;
                trigger.CDLength = cfg.TriggerCDLength;
                trigger.MaxTimes = cfg.TriggerMaxTimes;
                trigger.TriggerEffectID = cfg.TriggerEffect;
                trigger.GenerateEffectIDs = new List<int>();
                foreach (short eff in ConfigMgrHelper.GetSkillMagicEffect(cfg))
                    trigger.GenerateEffectIDs.Add(eff);
                if (triggerSkillInfos[cfg.TriggerType] == null)
                    triggerSkillInfos[cfg.TriggerType] = new List<JDict.TriggerSkillInfo>();
                triggerSkillInfos[cfg.TriggerType].Add(trigger);
            }
        }

        additional_passive_skill.Clear();
        if (unitInfo != null && unitInfo.m_dictAdditionalSkill != null)
        {
            foreach (short id in unitInfo.m_dictAdditionalSkill.Keys)
            {
                var cfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(id);
                if (cfg != null)
                    additional_passive_skill.Add(cfg);
            }
        }
    }

    /// <summary>Score for killing this monster in a monster battle; heroes give none.</summary>
    public int GetPoint()
    {
        return monsterInfo != null ? monsterInfo.Point : 0;
    }

    /// <summary>How much of an abnormal state this monster shrugs off; heroes have none.</summary>
    public float GetAbnormalReduce()
    {
        return monsterInfo != null ? monsterInfo.AbnormalReduce : 0f;
    }

    /// <summary>Place on the ground plane (local x and z).</summary>
    public Vector2 GetPos()
    {
        Vector3 pos = transform.localPosition;
        return new Vector2(pos.x, pos.z);
    }

    /// <summary>Facing on the ground plane, normalised.</summary>
    public Vector2 GetDir()
    {
        Vector3 dir = transform.forward;
        return new Vector2(dir.x, dir.z).normalized;
    }

    #endregion

    #region Animation

    /// <summary>
    /// Registers the clip res (ani_names[cat] when res is null) for cat, with the event timeline
    /// resEvt when given. A clip the container does not have leaves cat without a clip.
    /// </summary>
    public void AddAniClip(AniCat catTo, string res = null, string resEvt = null)
    {
        int idx = (int)catTo;
        if (res == null)
            res = ani_names[idx];
        else
            ani_names[idx] = res;
        if (string.IsNullOrEmpty(res))
            return;

        AnimationClip clip = ContainerSys.AniContainer.single.GetAnimation(res);
        if (clip == null)
        {
            ani_names[idx] = null;
            return;
        }
        myAnim.AddClip(clip, res);
        evt_names[idx] = string.IsNullOrEmpty(resEvt) ? null : resEvt;
        aniEvt[idx] = evt_names[idx] == null ? null : ContainerSys.EventContainer.single.GetAniEvents(resEvt);
    }

    /// <summary>Clip name for cat: the registered one, else the one made from resUnit.</summary>
    public string MakeAniName(AniCat catTo)
    {
        int idx = (int)catTo;
        if (idx >= 0 && idx < ani_names.Length && !string.IsNullOrEmpty(ani_names[idx]))
            return ani_names[idx];

        if (catTo >= AniCat.Atk0 && catTo < AniCat.AtkMax)
            return resUnit + "_atk" + (catTo - AniCat.Atk0);
        if (catTo >= AniCat.Spc0 && catTo <= AniCat.Spc9)
        {
            int skill = catTo - AniCat.Spc0;
            return skill < skill_info.Count ? skill_info[skill].Res_Ani : string.Empty;
        }
        switch (catTo)
        {
            case AniCat.Nor: return resUnit + "_" + (string.IsNullOrEmpty(custom_nor_ani) ? "nor" : custom_nor_ani);
            case AniCat.StepBack: return resUnit + "_stepb";
            default: return resUnit + "_" + catTo.ToString().ToLower();
        }
    }

    public bool IsExistAni(AniCat catTo)
    {
        int idx = (int)catTo;
        return idx >= 0 && idx < ani_names.Length && !string.IsNullOrEmpty(ani_names[idx]);
    }

    /// <summary>Whether the container has a clip for cat, loaded or not.</summary>
    public bool IsExistAniAsset(AniCat catTo)
    {
        return ContainerSys.AniContainer.single.isExist(MakeAniName(catTo));
    }

    /// <summary>Editor use: loads the clip of cat with its own event timeline and plays it.</summary>
    public void LoadAndPlayAnim(AniCat catTo)
    {
        string res = MakeAniName(catTo);
        AddAniClip(catTo, res, ContainerSys.EventContainer.single.isExist(res) ? res : null);
        PlayAnimation(catTo);
    }

    /// <summary>
    /// Starts the clip of catTo from its beginning (a category without a clip keeps the current
    /// one showing but still changes cat). Nor, Step, StepBack and Idle loop; the others play once.
    /// </summary>
    public virtual void PlayAnimation(AniCat catTo)
    {
        cat = catTo;
        bool exist = IsExistAni(catTo);
        nowEvt = exist ? aniEvt[(int)catTo] : null;
        _play_clip(exist ? ani_names[(int)catTo] : null,
            catTo == AniCat.Nor || catTo == AniCat.Step || catTo == AniCat.StepBack || catTo == AniCat.Idle);
    }

    /// <summary>
    /// Restarts the animation clock on the clip named clipName (null: no clip, so nothing shows
    /// and the clip counts as over at once) and shows it, cross fading over timeAniBlend.
    /// </summary>
    protected void _play_clip(string clipName, bool loop)
    {
        timeStartEvt = Time.timeSinceLevelLoad;
        idxEvt = -1;
        aniTime = 0f;
        aniPaused = false;
        aniLoop = loop;
        AnimationClip clip = string.IsNullOrEmpty(clipName) ? null : myAnim.GetClip(clipName);
        aniLength = clip != null ? clip.length : 0f;
        if (clip == null)
            return;
        if (timeAniBlend > 0f)
            myAnim.CrossFade(clipName, timeAniBlend);
        else
            myAnim.Play(clipName);
    }

    /// <summary>Whether the clip on the clock has not reached its end (a looping clip never does).</summary>
    protected bool _clip_playing()
    {
        return aniLoop || aniTime < aniLength;
    }

    void _update_ani()
    {
        if (aniPaused || motionStopped)
            return;
        aniTime += Time.deltaTime * aniSpeed;
        if (aniLoop && aniLength > 0f)
        {
            while (aniTime >= aniLength)
                aniTime -= aniLength;
        }
        if (aniTime < 0f)
            aniTime = 0f;
    }

    /// <summary>
    /// With Max: whether the clip now playing has not reached its end (a looping clip always has
    /// not). With a category: whether that category is the one playing and has not ended.
    /// </summary>
    public bool IsAniPlaying(AniCat check)
    {
        if (check != AniCat.Max && check != cat)
            return false;
        if (cat == AniCat.None)
            return false;
        return _clip_playing();
    }

    public bool IsAniLoop()
    {
        return aniLoop;
    }

    /// <summary>Walking clips (Step, StepBack); Max checks the one playing.</summary>
    public bool IsStepAni(AniCat check)
    {
        if (check == AniCat.Max)
            check = cat;
        return check == AniCat.Step || check == AniCat.StepBack;
    }

    /// <summary>Normal attack clips (Atk0..Atk5); Max checks the one playing.</summary>
    public bool IsNorAtkAni(AniCat check)
    {
        if (check == AniCat.Max)
            check = cat;
        return check >= AniCat.Atk0 && check < AniCat.AtkMax;
    }

    /// <summary>Attack clips, normal or skill; Max checks the one playing.</summary>
    public bool IsAtkAni(AniCat check)
    {
        if (check == AniCat.Max)
            check = cat;
        return IsNorAtkAni(check) || (check >= AniCat.Spc0 && check <= AniCat.Spc9);
    }

    /// <summary>In the first half of a pain clip.</summary>
    public bool IsHalfPain()
    {
        return cat == AniCat.Pain && aniTime < aniLength * 0.5f;
    }

    /// <summary>
    /// True while the clip an AI trigger asked for still plays; once it is over the request is
    /// dropped.
    /// </summary>
    public bool CheckPlayAIAni()
    {
        if (AIPlayingAni == AniCat.None)
            return false;
        if (IsAniPlaying(AIPlayingAni))
            return true;
        AIPlayingAni = AniCat.None;
        return false;
    }

    public float GetAniPos()
    {
        return aniTime;
    }

    public void SetAniPos(float pos)
    {
        aniTime = Mathf.Max(0f, pos);
    }

    public float GetAniLength()
    {
        return aniLength;
    }

    public float GetAniSpd()
    {
        return aniSpeed;
    }

    public void SetAniSpd(float spd)
    {
        aniSpeed = spd;
    }

    public void PauseAni()
    {
        aniPaused = true;
    }

    public void ResumeAni()
    {
        aniPaused = false;
    }

    public bool IsAniPaused()
    {
        return aniPaused;
    }

    /// <summary>Steps the clip back by sec (not before its start), to play a held part again.</summary>
    public void ReverseAni(float sec)
    {
        aniTime = Mathf.Max(0f, aniTime - sec);
    }

    #endregion

    #region Look

    public void SetSmrEnable(bool enable)
    {
        if (Smr != null)
            Smr.enabled = enable && !sheep;
    }

    /// <summary>Switches each material to the shader that replacer gives for its own shader's name.</summary>
    protected void _change_shader(Dictionary<string, Shader> replacer)
    {
        foreach (Renderer r in renderers)
        {
            if (r == null) continue;
            foreach (Material mat in r.materials)
            {
                Shader to;
                if (mat.shader == null || !replacer.TryGetValue(mat.shader.name, out to))
                    continue;
                if (!shaderOrigin.ContainsKey(mat))
                    shaderOrigin.Add(mat, mat.shader);
                mat.shader = to;
            }
        }
    }

    /// <summary>Puts back every shader _change_shader replaced and clears the body colour.</summary>
    public void _recover_shader()
    {
        foreach (var pair in shaderOrigin)
            pair.Key.shader = pair.Value;
        shaderOrigin.Clear();
        bodyCol = -1;
        twinkleCol = -1;
        _set_shader_col(SHADER_BODY, Color.clear);
        _set_shader_col(SHADER_RIM, colRim);
    }

    public void RecoverShader()
    {
        _recover_shader();
    }

    protected void _set_shader_col(string name, Color col)
    {
        foreach (Renderer r in renderers)
            if (r != null)
                foreach (Material mat in r.materials)
                    mat.SetColor(name, col);
    }

    protected void _set_shader_float(string name, float val)
    {
        foreach (Renderer r in renderers)
            if (r != null)
                foreach (Material mat in r.materials)
                    mat.SetFloat(name, val);
    }

    protected void _set_shader_tex(string name, Texture tex)
    {
        foreach (Renderer r in renderers)
            if (r != null)
                foreach (Material mat in r.materials)
                    mat.SetTexture(name, tex);
    }

    protected void _set_tex_offset(string name, Vector2 offset)
    {
        foreach (Renderer r in renderers)
            if (r != null)
                foreach (Material mat in r.materials)
                    mat.SetTextureOffset(name, offset);
    }

    /// <summary>Tints the body with colour idxCol until the shader is recovered.</summary>
    public void BodyColor(int idxCol)
    {
        if (idxCol < 0 || idxCol >= colBody.Length)
            return;
        bodyCol = idxCol;
        _set_shader_col(SHADER_BODY, colBody[idxCol]);
    }

    public bool IsBodyColoring()
    {
        return bodyCol >= 0;
    }

    /// <summary>Body colour for the abnormal states; the plain unit has none, UnitBattle picks one.</summary>
    public virtual void AbnormalBodyColor()
    {
    }

    public void Twinkle(int idxCol)
    {
        Twinkle(defaultTwinkle, idxCol);
    }

    /// <summary>
    /// Flashes colour idxCol on the body for timeLength seconds, fading out. Ignored while
    /// twinkling is turned off (dying units) or a body colour is set.
    /// </summary>
    public void Twinkle(float timeLength, int idxCol)
    {
        if (!enableTwinkle || bodyCol >= 0 || idxCol < 0 || idxCol >= colBody.Length || timeLength <= 0f)
            return;
        twinkle = timeLength;
        twinkleLength = timeLength;
        twinkleCol = idxCol;
    }

    void _update_twinkle()
    {
        if (twinkleCol < 0)
            return;
        if (twinkle <= 0f || bodyCol >= 0)
        {
            if (bodyCol < 0)
                _set_shader_col(SHADER_BODY, Color.clear);
            twinkleCol = -1;
            return;
        }
        twinkle -= Time.deltaTime;
        _set_shader_col(SHADER_BODY, colBody[twinkleCol] * Mathf.Clamp(twinkle / twinkleLength, 0f, 1f));
    }

    /// <summary>Ghost look (distortion shader) while the unit is hidden.</summary>
    public void StartGhost()
    {
        isGhosting = true;
        _change_shader(Info.DicReplacerDistortion);
    }

    public virtual void EndGhost()
    {
        isGhosting = false;
        _recover_shader();
    }

    /// <summary>Shows or hides the unit's own effects (the Effect child).</summary>
    public void ToggleUsualEff(bool show)
    {
        if (objEffChild != null)
            objEffChild.SetActive(show);
    }

    /// <summary>
    /// Leaves an after-image of the body where it stands, tinted col, that fades out
    /// (UnitCloned).
    /// </summary>
    public void SnapShot(Color col)
    {
        if (Smr == null)
            return;
        GameObject obj = _bake_body("SnapShot");
        UnitCloned cloned = obj.AddComponent<UnitCloned>();
        cloned.col = col;
    }

    /// <summary>
    /// Leaves a full copy of the body that is pushed by offset on the ground and then vanishes
    /// (UnitClonedRich). A real clone stands in for the unit, which hides its own body until the
    /// clone ends; fakeTar makes the other side aim at the clone; life, when above 0, is how
    /// long it lasts.
    /// </summary>
    public virtual void RichClone(Vector2 offset, bool real, bool fakeTar, float life)
    {
        if (Smr == null)
            return;
        GameObject obj = _bake_body("RichClone");
        UnitClonedRich rich = obj.AddComponent<UnitClonedRich>();
        rich.owner = this as UnitBattle;
        rich.real = real;
        rich.fake_tar = fakeTar;
        rich.push = offset;
        if (life > 0f)
            rich.SetTime(life);
        if (real)
            SetSmrEnable(false);
    }

    protected GameObject _bake_body(string name)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = transform.parent;
        obj.transform.localPosition = transform.localPosition;
        obj.transform.localRotation = transform.localRotation;
        obj.transform.localScale = transform.localScale;
        obj.AddComponent<MeshFilter>().mesh = Smr.sharedMesh;
        obj.AddComponent<MeshRenderer>().materials = Smr.materials;
        return obj;
    }

    #endregion
}
