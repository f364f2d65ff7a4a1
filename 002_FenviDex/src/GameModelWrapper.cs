using System;
using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using ABNormal = TalnoTec.IXRANOWorld.CommonData.AbnormalState;

/// <summary>
/// The model of a unit in the battle view (JDRUnitView.Umodel): the unit prefab under the view,
/// its clips by the view's animation categories (the global AniCat), and what floats above it
/// (HP bar, talk bubble). The clock, the shader work and the clones come from UnitBase.
/// </summary>
public class GameModelWrapper : UnitBase
{
    /// <summary>Category now playing (the view's categories).</summary>
    public global::AniCat curAni = global::AniCat.None;
    /// <summary>Abnormal states the view's buffs put on the unit, by AbnormalState.</summary>
    public ABNState[] abnormal = new ABNState[(int)ABNormal.Max];
    public bool existDown;

    Dictionary<global::AniCat, string> clipNames = new Dictionary<global::AniCat, string>();
    Action<int> onAnimFinish;
    int finishParam = -1;

    GameObject objHp;
    GameObject objPopTalk;
    float talkH;
    bool floatHidden;

    bool dead;
    float timeDissolveStart;
    float timeDissolveLength;

    /// <summary>
    /// Puts the model of info (at the model step of unitInfo's grade) under parent and wraps it.
    /// The basic clips are loaded in Start; the view adds the skill clips itself (over several
    /// frames when delayCreate).
    /// </summary>
    public static GameModelWrapper CreateModel(TalnoTec.IXRANOWorld.CommonData.JUnitInfo unitInfo, Unit_config info, Transform parent, bool delayCreate)
    {
        int grade = unitInfo != null ? (int)(byte)unitInfo.m_byUnitGrade : 1;
        GameObject model = UnitContainer.single.Get(info.Res, grade, info.IsNew == 1);
        model.transform.parent = parent;
        UtilSys.JUtil.InitTransform(model.transform);
        model.layer = parent.gameObject.layer;

        GameModelWrapper wrapper = model.AddComponent<GameModelWrapper>();
        wrapper.info = info;
        wrapper.resUnit = info.Res;
        return wrapper;
    }

    protected override void Start()
    {
        _add_basic_clip(global::AniCat.Nor, resUnit + "_" + (string.IsNullOrEmpty(custom_nor_ani) ? "nor" : custom_nor_ani));
        string run = resUnit + "_run";
        _add_basic_clip(global::AniCat.Step, ContainerSys.AniContainer.single.isExist(run) ? run : resUnit + "_step");
        _add_basic_clip(global::AniCat.StepBack, resUnit + "_stepb");
        _add_basic_clip(global::AniCat.Warming, resUnit + "_warming");
        _add_basic_clip(global::AniCat.Blitz, resUnit + "_blitz");
        _add_basic_clip(global::AniCat.Roll, resUnit + "_roll");
        _add_basic_clip(global::AniCat.Def, resUnit + "_def");
        _add_basic_clip(global::AniCat.Blocking, resUnit + "_blocking");
        _add_basic_clip(global::AniCat.Pain, resUnit + "_pain");
        existDown = _add_basic_clip(global::AniCat.Down, resUnit + "_down");
        if (existDown)
            _add_basic_clip(global::AniCat.Stand, resUnit + "_stand");
        _add_basic_clip(global::AniCat.Die, resUnit + "_die");
        _add_basic_clip(global::AniCat.Tagin, resUnit + "_tagin");
        _add_basic_clip(global::AniCat.Tagout, resUnit + "_tagout");
        _add_basic_clip(global::AniCat.Idle, resUnit + "_idle");

        _set_shader_col("_RimColor", colRim);
        if (curAni == global::AniCat.None)
            PlayAnimation(global::AniCat.Nor);
        ready = true;
    }

    bool _add_basic_clip(global::AniCat cat, string name)
    {
        if (clipNames.ContainsKey(cat) || !ContainerSys.AniContainer.single.isExist(name))
            return false;
        AddAniClip(cat, name);
        return clipNames.ContainsKey(cat);
    }

    protected override void Update()
    {
        base.Update();

        // A clip that plays once tells the view when it is over, once.
        if (onAnimFinish != null && !_clip_playing())
        {
            var call = onAnimFinish;
            onAnimFinish = null;
            call(finishParam);
        }

        if (dead && timeDissolveLength > 0f)
            _set_shader_float("_DissolvePower", Mathf.Clamp((Time.timeSinceLevelLoad - timeDissolveStart) / timeDissolveLength, 0f, 1f));
    }

    #region Animation

    public void AddAniClip(global::AniCat catTo, string name)
    {
        AnimationClip clip = ContainerSys.AniContainer.single.GetAnimation(name);
        if (clip == null)
            return;
        myAnim.AddClip(clip, name);
        clipNames[catTo] = name;
    }

    public bool IsExistAni(global::AniCat check)
    {
        return clipNames.ContainsKey(check);
    }

    /// <summary>
    /// Plays the clip of catTo from its start; Nor, Step, StepBack and Idle loop. onFinish, when
    /// given, is called with param once a clip that plays once is over (at once when catTo has no
    /// clip); a new clip drops the call of the one before.
    /// </summary>
    public void PlayAnimation(global::AniCat catTo, Action<int> onFinish = null, int param = -1)
    {
        curAni = catTo;
        string name;
        clipNames.TryGetValue(catTo, out name);
        bool loop = catTo == global::AniCat.Nor || catTo == global::AniCat.Step || catTo == global::AniCat.StepBack || catTo == global::AniCat.Idle;
        _play_clip(name, loop);
        onAnimFinish = loop ? null : onFinish;
        finishParam = param;
    }

    /// <summary>With Max: whether the clip now playing is not over; else whether check is the one playing and not over.</summary>
    public bool IsAniPlaying(global::AniCat check)
    {
        if (check != global::AniCat.Max && check != curAni)
            return false;
        return curAni != global::AniCat.None && _clip_playing();
    }

    public void SetAniSpeed(float spd)
    {
        SetAniSpd(spd);
    }

    /// <summary>Holds the pose (time stop) until ResumeMotion.</summary>
    public void StopMotion()
    {
        motionStopped = true;
        myAnim.enabled = false;
    }

    public void ResumeMotion()
    {
        motionStopped = false;
        myAnim.enabled = true;
    }

    #endregion

    #region Look

    public void ShowMesh(bool show)
    {
        foreach (Renderer r in renderers)
            if (r != null)
                r.enabled = show;
    }

    /// <summary>
    /// Friends see a hidden unit as a ghost (distortion); to the other side it is not drawn at all.
    /// </summary>
    public void StartGhost(bool friendly)
    {
        if (friendly)
        {
            StartGhost();
            return;
        }
        isGhosting = true;
        ShowMesh(false);
    }

    public override void EndGhost()
    {
        base.EndGhost();
        ShowMesh(true);
    }

    public void ClearAbnormal()
    {
        for (int i = 0; i < abnormal.Length; i++)
            abnormal[i] = ABNState.None;
    }

    /// <summary>
    /// Body colour of the abnormal states that show one, by priority: shock (stays), freeze
    /// (stays), poison and disease, burn and bleeding, rope and paralysis, fear, confusion and
    /// daze; the others blink.
    /// </summary>
    public override void AbnormalBodyColor()
    {
        int index = -1;
        bool stay = false;
        if (_has_col(ABNormal.Shocked)) { index = 0; stay = true; }
        else if (_has_col(ABNormal.Freeze)) { index = 3; stay = true; }
        else if (_has_col(ABNormal.Poison) || _has_col(ABNormal.Disease)) index = 1;
        else if (_has_col(ABNormal.Burn) || _has_col(ABNormal.Bleeding)) index = 4;
        else if (_has_col(ABNormal.Rope) || _has_col(ABNormal.Paralyzed)) index = 3;
        else if (_has_col(ABNormal.Fear) || _has_col(ABNormal.Confus) || _has_col(ABNormal.Daze)) index = 2;

        if (index < 0)
            return;
        if (stay)
            BodyColor(index);
        else
            Twinkle(1f, index);
    }

    bool _has_col(ABNormal state)
    {
        return abnormal[(int)state] == ABNState.WithBodyCol;
    }

    /// <summary>A clone of the view's unit, pushed by offset (JDRUnitClonedRich); see UnitBase.RichClone.</summary>
    public override void RichClone(Vector2 offset, bool real, bool fakeTar, float life)
    {
        if (Smr == null)
            return;
        GameObject obj = _bake_body("RichClone");
        JDRUnitClonedRich rich = obj.AddComponent<JDRUnitClonedRich>();
        rich.owner = transform.parent != null ? transform.parent.GetComponent<JDRUnitView>() : null;
        rich.real = real;
        rich.fake_tar = fakeTar;
        rich.push = offset;
        if (life > 0f)
            rich.SetTime(life);
        if (real)
            SetSmrEnable(false);
    }

    /// <summary>
    /// The unit died: the floating UI goes, twinkles stop and the body dissolves over what is left
    /// of the death clip (channel: the view plays it), or at once.
    /// </summary>
    public void OnDead(bool channel)
    {
        dead = true;
        enableTwinkle = false;
        HideFloatObjects(true);
        _change_shader(Info.DicReplacerDissolve);
        timeDissolveStart = Time.timeSinceLevelLoad;
        timeDissolveLength = channel ? Mathf.Max(0.01f, GetAniLength()) : 0.01f;
    }

    /// <summary>Seconds until the dead body is gone (what is left of the death clip).</summary>
    public float StateDie()
    {
        if (!dead)
            return float.MaxValue;
        return Mathf.Max(0f, timeDissolveStart + timeDissolveLength - Time.timeSinceLevelLoad);
    }

    #endregion

    #region Float UI

    /// <summary>HP bar over the unit, in the battle page's UnitHps layer; the main group's bar is the friend colour.</summary>
    public void MakeHPGuage(bool mainGroup)
    {
        if (objHp != null || JDRPagePlay.obj == null)
            return;
        objHp = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("UnitHp"));
        objHp.name = "UnitHp" + resUnit;
        UtilSys.JUtil.InitTransform(objHp.transform);
        objHp.transform.SetParent(JDRPagePlay.obj.m_transUnitHps);
        if (mainGroup)
            objHp.GetComponent<UnitHp>().SetFriendBar();
        objHp.SetActive(!floatHidden);
    }

    /// <summary>rate of HP left, 0..1; below 0 the unit is down and the bar is moved away.</summary>
    public void UpdateHPGuage(float rate)
    {
        if (objHp == null)
            return;
        objHp.GetComponent<UnitHp>().SetRate(rate);
    }

    /// <summary>Shows the talk of string key keyIndex in a bubble over the unit.</summary>
    public void MakePoptalk(string keyIndex)
    {
        if (dead || JDRPagePlay.obj == null)
            return;
        if (objPopTalk == null)
        {
            objPopTalk = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopTalk"));
            objPopTalk.name = "PopTalk" + resUnit;
            UtilSys.JUtil.InitTransform(objPopTalk.transform);
            objPopTalk.transform.SetParent(JDRPagePlay.obj.m_transUnitHps);
        }
        objPopTalk.SetActive(!floatHidden);
        objPopTalk.GetComponent<TweenUIAlpha>().enabled = true;
        objPopTalk.transform.Find("img_boxbg/Desc").GetComponent<TextFit>().SetText(STR.Get(keyIndex));
        talkH = objPopTalk.transform.Find("img_boxbg").GetComponent<RectTransform>().rect.height;
    }

    public void HideFloatObjects(bool hide)
    {
        floatHidden = hide;
        if (objHp != null)
            objHp.SetActive(!hide);
        if (objPopTalk != null && hide)
            objPopTalk.SetActive(false);
    }

    /// <summary>
    /// Keeps the HP bar and the talk bubble over the unit's head: the head is put on screen and
    /// taken into the page's 1136x640 layout, the bubble above the bar.
    /// </summary>
    public void UpdateFloatPos()
    {
        if (Camera.main == null || (objHp == null && objPopTalk == null))
            return;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0f, height, 0f));
        screenPos -= new Vector3(Screen.width / 2, Screen.height / 2, 0f);
        Vector3 uiPos = new Vector3(screenPos.x / Screen.width * 1136f, screenPos.y / Screen.height * 640f, 0f);
        float addY = -20f;
        if (objHp != null)
        {
            objHp.transform.localPosition = uiPos + new Vector3(0f, -50f, 0f);
            addY = -10f;
        }
        if (objPopTalk != null)
            objPopTalk.transform.localPosition = uiPos + new Vector3(0f, addY + talkH, 0f);
    }

    void OnDestroy()
    {
        if (objHp != null)
            Destroy(objHp);
        if (objPopTalk != null)
            Destroy(objPopTalk);
    }

    #endregion
}
