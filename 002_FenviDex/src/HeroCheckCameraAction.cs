/*
 * Shows a unit model in front of a dedicated orthographic camera, either as one current model
 * (goHero) or as several models placed in named slots and tracked in goHeros. Each creation path
 * reads the unit config, picks a grade, gets the model from UnitContainer, optionally attaches a
 * personal weapon, parents it under the left or right parent (or a PosIndex/PosN slot), then sets
 * rim colour, registers the four animation clips and switches the rig's layer. Update keeps the
 * camera size matched to the screen aspect and turns the current model when a single finger drags
 * on MoveCollider. PlayAni and its overload choose weapon and effect visibility from the config
 * before each clip starts, and skip the request when the clip is already running.
 */
using UnityEngine;
using System.Collections.Generic;
using FastBuf;
public class HeroCheckCameraAction : MonoBehaviour
{
    /// <summary>
    /// Each non-none value is used directly as an index into animName, so the order of these
    /// members must match that array.
    /// </summary>
    public enum AniType
    {
        none=-1,
        normal = 0,		//对应角色动画_lobby
		step,			//对应角色动画_step
		idle,			//对应角色动画_idle
		die,			//对应角色动画_die
    }
	/// <summary>
	/// Clip-name suffixes indexed by AniType; a unit's clip name is its Res plus "_" plus one of
	/// these.
	/// </summary>
	private string[] animName = new string[]
	{
		"lobby",
		"step",
		"idle",
		"die",
	};
    //机位相机
    public Camera CameraCheckHero;
    //角色模型
    public GameObject goHeroParent;
    /// <summary>
    /// Models created for slots, keyed by the slot number passed to the slot-based creators;
    /// Dictionary.Add throws on a key already present, so the Destroy...Rank or Destroy...TeamLenus
    /// methods must clear it before a slot is filled again.
    /// </summary>
    private Dictionary<int, GameObject> goHeros = new Dictionary<int, GameObject>();
    public GameObject goHeroParentRight;
    //角色的pos
    public GameObject goHeroStageBg;
    /// <summary>
    /// Stage-background selectors; ShowHeroStageBgHighLight addresses them by array position.
    /// </summary>
    public UUISpriteSelector[] m_uUISpriteSelectors;

    //摄像方向灯光
    public Light directionalLight;
    //角色模型轮廓颜色
    public Color rimColor;

    private Vector3 goHeroRotation = new Vector3(0, 0, 0);
    /// <summary>
    /// Camera size captured once in Awake; AdjustSize always scales from this value, never from the
    /// size it set itself.
    /// </summary>
    float OrgSize;

    /// <summary>
    /// The single current model that drag rotation, PlayAni(t, ...) and SetRimColor() act on; the
    /// slot-based creators do not assign it, except CreatHeroByPos.
    /// </summary>
    GameObject goHero;
    /// <summary>
    /// Found in Start; touches only start a drag when their ray hits this collider.
    /// </summary>
    Collider MoveCollider;

    public enum RotateDir
    {
        Left,
        Right,
        None,
    }
    /// <summary>
    /// True while a tracked finger is dragging or after RotateHeroGo(true); IsInteractivating
    /// reports true whenever it is set.
    /// </summary>
    bool bRotate = false;
    float fRotateDelta = 2.0f;
    float fRotate = 0;
    Vector3 orgPos;
    /// <summary>
    /// fingerId of the finger being tracked, or -1 when none is, so only one finger at a time can
    /// turn the model.
    /// </summary>
    int TouchID = -1;
	bool isStartRotate = false;
	float fRotateDur;
	float realRotateTime;
    RotateDir rotateDir = RotateDir.None;

    // Use this for initialization
    void Awake()
    {
        // Read before any AdjustSize call changes orthographicSize, so the base size is the one
        // set up in the scene.
        OrgSize = CameraCheckHero.orthographicSize;

        if (directionalLight == null)
        {
            // Used only when the inspector field is empty; the light is looked up as a direct
            // child of this object.
            Transform directLight = this.transform.FindChild("Directional light");
            directionalLight = directLight.GetComponent<Light>();
        }
        //摄像方向灯光发生改变
        if (directionalLight != null)
        {
            SetDirectionalLightData();
        }
    }

    /// <summary>
    /// 设置摄像方向灯光数据
    /// </summary>
    private void SetDirectionalLightData()
    {
        // Only the Day, Night and Dungeon types change the light; for any other value it keeps its
        // current settings.
        PageMgr.DayNightType dayNightType = PageMgr.GetDatNightTypeByScene();

        if (dayNightType == PageMgr.DayNightType.Day)
        {
            directionalLight.intensity = 0.7f;
            directionalLight.shadowStrength = 0.74f;
            directionalLight.shadowBias = 0.3f;
            directionalLight.shadowNormalBias = 0;
            directionalLight.shadowNearPlane = 0.1f;
            directionalLight.color = new Color(255f / 255f, 249f / 255f, 184f / 255f, 255f / 255f);
        }
        else
            if (dayNightType == PageMgr.DayNightType.Night)
            {
                directionalLight.intensity = 1.5f;
                directionalLight.shadowStrength = 0.6f;
                directionalLight.shadowBias = 0.05f;
                directionalLight.shadowNormalBias = 0.4f;
                directionalLight.shadowNearPlane = 0.2f;
                directionalLight.color = new Color(128f / 255f, 128f / 255f, 128f / 255f, 255f / 255f);
            }
            else
                if (dayNightType == PageMgr.DayNightType.Dungeon)
                {
                    directionalLight.intensity = 0.74f;
                    directionalLight.shadowStrength = 0.74f;
                    directionalLight.shadowBias = 0.3f;
                    directionalLight.shadowNormalBias = 0;
                    directionalLight.shadowNearPlane = 0.1f;
                    directionalLight.color = new Color(255f / 255f, 219f / 255f, 72f / 255f, 255f / 255f);
                }
    }

    // Use this for initialization
    void Start()
    {
        // MoveCollider stays null if this child has no Collider, and CheckInput then ignores all
        // touches.
        Transform tr = gameObject.transform.FindChild("Collider");
        MoveCollider = tr.gameObject.GetComponent<Collider>();
    }

    //创建角色动画
    public GameObject CreatHero(int unitId, bool rightPos = false)
    {
        // Resizing the camera first keeps the aspect fit current before the new model is shown.
        AdjustSize();

        // Clears only the side that is about to receive the new model; the other side keeps its
        // model.
        DestroyGoHero(rightPos);
        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        JClass.JUnitInfo unitInfo = Info.GetUnitInfoByID((short)unitId);
        int unitGrade = 0;
        // Grade comes from the player's own record of this unit; a unit the player does not hold
        // is shown at grade 1.
        unitGrade = unitInfo != null ? unitInfo.m_byUnitGrade : 1;

        goHero = UnitContainer.single.Get(resName, unitGrade);
        if (goHero == null)
        {
            GameDebug.LogError("this rescources name is not exist!____:" + resName);
            return null;
        }
        if (rightPos == true)
        {
            goHero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            goHero.transform.parent = goHeroParent.transform;
        }
        // Every model made by this method gets the same scale, facing and offset inside its
        // parent.
        goHero.transform.localScale = new Vector3(5, 5, 5);
        goHero.transform.localRotation = Quaternion.identity;
        goHero.transform.localPosition = new Vector3(0, -3.5f, 5);

        //轮廓颜色
        SetRimColor();
        //每个动画增加事件通知
        InitAniClip(goHero, unitId);

        // Play rather than CrossFade starts the lobby clip at once on the fresh model instead of
        // blending in from its default pose.
        PlayAni(HeroCheckCameraAction.AniType.normal, false);
        SetGoHeroLayer(rightPos);
        // Resets the rotation counter for the new model.
        fRotate = 0;
        return goHero;
    }

    #region 玩家、员工详情专排用！！
    //创建角色动画，包括玩家专属武器
    public GameObject CreatHeroWithPersonalEquip(int unitId, bool rightPos = false)			//根据单位id创建单位模型
    {
        AdjustSize();

		DestroyGoHero(rightPos);

        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        JClass.JUnitInfo unitInfo = Info.GetUnitInfoByID((short)unitId);
        int unitGrade = 0;
        unitGrade = unitInfo != null ? unitInfo.m_byUnitGrade : 1;

        // The extra flag passes whether the config marks the unit as IsNew; only such units
        // receive a personal weapon below.
        goHero = UnitContainer.single.Get(resName, unitGrade, UnitConfig.IsNew == 1);
        if (goHero == null)
        {
            GameDebug.LogError("this rescources name is not exist!____:" + resName);
            return null;
        }

        if (UnitConfig.IsNew == 1)
        {
            //武器资源名
            PersonalEquip per = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(unitId);
            UnitContainer.single.AddPersonaWeaponForHeroByUid(goHero, per);
        }

        if (rightPos == true)
        {
            goHero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            goHero.transform.parent = goHeroParent.transform;
        }
        goHero.transform.localScale = new Vector3(5, 5, 5);
        goHero.transform.localRotation = Quaternion.identity;
        goHero.transform.localPosition = new Vector3(0, -3.5f, 5);

        //轮廓颜色
        SetRimColor();
        //每个动画增加事件通知
        InitAniClip(goHero, unitId);

        PlayAni(HeroCheckCameraAction.AniType.normal, false);
        SetGoHeroLayer(rightPos);
        fRotate = 0;
        return goHero;
    }

    //创建玩家拥有武将动画，不能展示的时候先播lobby的时候播
    public GameObject CreatAllHeroWithPersonalEquip(int unitId,int unitGrade = -1,bool rightPos = false)			//根据单位id创建单位模型
    {
        AdjustSize();

        DestroyGoHero(rightPos);

        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        JClass.JUnitInfo unitInfo = Info.GetUnitInfoByID((short)unitId);
        int unitGradeNew = 0;
        unitGradeNew = unitInfo != null ? unitInfo.m_byUnitGrade : 1;
        //供教学关使用
        if(unitGrade >= 0)
        {
            unitGradeNew = unitGrade;
        }

        goHero = UnitContainer.single.Get(resName, unitGradeNew, UnitConfig.IsNew == 1);
        if (goHero == null)
        {
            GameDebug.LogError("this rescources name is not exist!____:" + resName);
            return null;
        }

        if (UnitConfig.IsNew == 1)
        {
            // When the player does not hold the unit there is no owned weapon to read, so the
            // unit's default weapon is attached instead.
            if(unitInfo == null)
            {
                UnitContainer.single.AddDefaultPersonalWeaponForHero(goHero, (short)unitId);
            }
            else
            {
                //武器资源名
                PersonalEquip per = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(unitId);
                UnitContainer.single.AddPersonaWeaponForHeroByUid(goHero, per);
            }
        }

        if (rightPos == true)
        {
            goHero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            goHero.transform.parent = goHeroParent.transform;
        }
        goHero.transform.localScale = new Vector3(5, 5, 5);
        goHero.transform.localRotation = Quaternion.identity;
        goHero.transform.localPosition = new Vector3(0, -3.5f, 5);

        //轮廓颜色
        SetRimColor();
        //每个动画增加事件通知
        InitAniClip(goHero, unitId);

        PlayAni(HeroCheckCameraAction.AniType.normal, false);
        SetGoHeroLayer(rightPos);
        fRotate = 0;
        return goHero;
    }

    //创建角色动画，玩家排行榜专属武器，武将id，武器id，武将阶级，用于玩家排行详情榜(排行榜)
    public GameObject CreatHeroWithPersonalEquipRank(int unitId, int perEquipID, int perEquipScore, int pos, int UnitGrade, bool rightPos = false)			//根据单位id创建单位模型
    {
        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        JClass.JUnitInfo unitInfo = Info.GetUnitInfoByID((short)unitId);
        int unitGrade = 0;
        unitGrade = unitInfo != null ? unitInfo.m_byUnitGrade : 1;

        GameObject hero = UnitContainer.single.Get(resName, unitGrade, UnitGrade, true);
        if (hero == null)
        {
            GameDebug.LogError("this rescources name is not exist!____:" + resName);
            return null;
        }

        // Turns the weapon id and score into a weapon grade; e.g. the result ret feeds
        // AddPersonaWeaponForHeroById as its grade argument.
        int ret = Info.Dict.GetUnitPersonalEquipGrade(perEquipID, perEquipScore);
        if (UnitConfig.IsNew == 1)
        {
            UnitContainer.single.AddPersonaWeaponForHeroById(hero, perEquipID, ret);
        }

        if (rightPos == true)
        {
            hero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            hero.transform.parent = goHeroParent.transform;
        }

        // pos is one-based here: pos 1 maps to slot Pos0, pos 3 to Pos2. The slot is always looked
        // up under the left parent, and if it is found the model is moved there even when rightPos
        // was set.
        Transform posInfo = goHeroParent.transform.FindChild("PosIndex/" + "Pos" + (pos - 1));
        if (posInfo != null)
        {
            hero.transform.parent = posInfo;
        }

        //轮廓颜色
        SetRimColor(hero);
        //每个动画增加事件通知
        InitAniClip(hero, unitId);
        SetGoHeroLayer(rightPos);
        fRotate = 0;

        // Keyed by the one-based pos, not by the slot index.
        goHeros.Add(pos, hero);

        // Uses the overload that takes the model and unit id, since goHero is not this model.
        PlayAni(HeroCheckCameraAction.AniType.normal, hero, unitId, false);

        return hero;
    }

    //是否正在播放单位动画
    public bool IsInteractivating(int unitId, HeroCheckCameraAction.AniType aniTypePlaying = AniType.idle)
    {
        bool played = false;

        // While dragging or while RotateHeroGo(true) is in force the method reports true without
        // checking animations.
        if (bRotate == false)
        {
            played = IsHeroPlayAnimation(aniTypePlaying, unitId);
        }
        else
        {
            played = true;
        }

        return played;
    }

    public bool IsHeroPlayAnimation(AniType type, int unitId)
    {
        string aniResName = string.Empty;
        aniResName = GetUnitAniResName(type, unitId);

        // The name is built from config, so it is empty only if the config's Res and suffix both
        // give nothing; then the result is false.
        if (string.IsNullOrEmpty(aniResName) == false)
        {
            // Checks goHero, the current single model, not any model in goHeros.
            if (goHero.GetComponent<Animation>().IsPlaying(aniResName))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    //调整机位渲染区域
    void AdjustSize()
    {
        // Worked sizes with OrgSize 5: at 1920x1080 the ratio equals xRatio, so the size stays 5;
        // at 4:3 the ratio is 1.3333, 1.3333/1.7778 is 0.75 and the size becomes 5*1.25 = 6.25; at
        // 2.1667 the factor is 1-0.21875 and the size drops to about 3.91.
        float fRealSize = (float)Screen.width / (float)Screen.height;
        // 16:9 as a decimal; screens at this aspect keep the original camera size.
        float xRatio = 1.7777778f;
        float newSize = OrgSize * (1f + (1f - fRealSize / xRatio));
        CameraCheckHero.orthographicSize = newSize;
    }
    /// <summary>
    /// Places goHero in slot PosN using zero-based pos and then applies per-unit scale and facing
    /// from DuelEndPos_config; it does not play an animation, clear old models or resize the
    /// camera.
    /// </summary>
    public void CreatHeroByPos(int unitId, bool rightPos = false, int pos = 0)			//根据单位id创建单位模型
    {
        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        JClass.JUnitInfo unitInfo = Info.GetUnitInfoByID((short)unitId);
        int unitGrade = 0;
        unitGrade = unitInfo != null ? unitInfo.m_byUnitGrade : 1;
        // The config is fetched again by the held unit's own id when the player has a record,
        // otherwise by unitId.
        Unit_config unitCfg = ConfigMgr.getInstance().getByEntry<Unit_config>(unitInfo != null ? unitInfo.m_sUnitID : unitId);
        goHero = UnitContainer.single.Get(resName, unitGrade, unitCfg.IsNew == 1);

        if (rightPos == true)
        {
            goHero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            goHero.transform.parent = goHeroParent.transform;
        }

        // The slot, when found under the left parent, replaces the parent chosen just above.
        Transform posInfo = goHeroParent.transform.FindChild("PosIndex/" + "Pos" + pos);
        if (posInfo != null)
        {
            goHero.transform.parent = posInfo;
        }

        DuelEndPos_config posConfig = ConfigMgr.getInstance().getByEntry<DuelEndPos_config>(unitId);

        if (posConfig != null)
        {
            // Position is reset to the slot's origin; without a DuelEndPos_config row the model
            // keeps whatever transform UnitContainer gave it.
            goHero.transform.localScale = new Vector3(posConfig.Scale, posConfig.Scale, posConfig.Scale);
            goHero.transform.localPosition = Vector3.zero;
            // Slot 0 uses EAy0, slot 1 uses EAy1 and any other slot uses EAy2 as the Y rotation.
            if (pos == 0)
            {
                goHero.transform.localEulerAngles = new Vector3(0, posConfig.EAy0, 0);
            }
            else
            {
                if (pos == 1)
                {
                    goHero.transform.localEulerAngles = new Vector3(0, posConfig.EAy1, 0);
                }
                else
                {
                    goHero.transform.localEulerAngles = new Vector3(0, posConfig.EAy2, 0);
                }
            }
        }

        //轮廓颜色
        SetRimColor();
        //每个动画增加事件通知
        InitAniClip(goHero, unitId);
        SetGoHeroLayer(rightPos);
        fRotate = 0;
    }

    #region 玩家、员工详情专排用！！给UI机位用的生成武将
    //创建角色动画，玩家专属武器，武将id，武器id，武器分数，用于主UI播放
    public GameObject CreatHeroWithPersonalEquipForUI(int unitId, int unitGrade, int perEquipID, int perEquipScore, int index, bool rightPos = false)			//根据单位id创建单位模型
    {
        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        int unit_grade = unitGrade;

        GameObject hero = UnitContainer.single.Get(resName, unit_grade, UnitConfig.IsNew == 1);

        if (hero == null)
        {
            GameDebug.LogError("this rescources name is not exist!____:" + resName);
            return null;
        }

        int ret = Info.Dict.GetUnitPersonalEquipGrade(perEquipID, perEquipScore);
        if (UnitConfig.IsNew == 1)
        {
            UnitContainer.single.AddPersonaWeaponForHeroById(hero, perEquipID, ret);
        }

        if (rightPos == true)
        {
            hero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            hero.transform.parent = goHeroParent.transform;
        }

        // index is zero-based here: index 0 maps to Pos0; the result is stored in goHeros under
        // the same index.
        Transform posInfo = goHeroParent.transform.FindChild("PosIndex/" + "Pos" + index);
        if (posInfo != null)
        {
            hero.transform.parent = posInfo;
        }

        //轮廓颜色
        SetRimColor(hero);
        //每个动画增加事件通知
        InitAniClip(hero, unitId);
        SetGoHeroLayer(rightPos);
        fRotate = 0;

        goHeros.Add(index, hero);

        return hero;
    }

    //给UI机位用的生成武将,传武将阶
    public GameObject CreatHeroWithPersonalEquipForUIGrade(int unitId, int unitGrade, int perEquipID, int perEquipGrade, int pos, bool rightPos = false)			//根据单位id创建单位模型
    {
        //角色、武器资源名
        string resName = string.Empty;
        Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = UnitConfig.Res;
        //角色品级
        int unit_grade = unitGrade;

        GameObject hero = UnitContainer.single.Get(resName, unit_grade, UnitConfig.IsNew == 1);

        if (hero == null)
        {
            GameDebug.LogError("this rescources name is not exist!____:" + resName);
            return null;
        }

        if (UnitConfig.IsNew == 1)
        {
            UnitContainer.single.AddPersonaWeaponForHeroById(hero, perEquipID, perEquipGrade);
        }

        if (rightPos == true)
        {
            hero.transform.parent = goHeroParentRight.transform;
        }
        else
        {
            hero.transform.parent = goHeroParent.transform;
        }

        Transform posInfo = goHeroParent.transform.FindChild("PosIndex/" + "Pos" + pos);
        if (posInfo != null)
        {
            hero.transform.parent = posInfo;
        }

        //轮廓颜色
        SetRimColor(hero);
        //每个动画增加事件通知
        InitAniClip(hero, unitId);
        SetGoHeroLayer(rightPos);
        fRotate = 0;

        goHeros.Add(pos, hero);

        return hero;
    }
    #endregion 玩家、员工详情专排用！！

    //设置左右位置走的层
    void SetGoHeroLayer(bool rightPos = false)
    {
        if (rightPos == true)
        {
            // Moves this whole rig, cameras and lights included, onto the layer of whichever
            // parent received the model.
            Any.ChangeLayer(this.transform, goHeroParentRight.layer);
        }
        else
        {
            Any.ChangeLayer(this.transform, goHeroParent.layer);
        }
    }

    void Update()
    {
        // Called every frame so a change in window or screen size updates the camera size without
        // a new model.
        AdjustSize();
        if (Input.GetKeyDown(KeyCode.Space) && goHero != null)
        {
            // Space replays the idle clip with a cross-fade on the current model.
            PlayAni(HeroCheckCameraAction.AniType.idle, true);
        }

        CheckInput();
    }

    void CheckInput()
    {
        if (MoveCollider == null || goHero == null)
        {
            return;
        }

        // A touch that begins while another finger is tracked is ignored until that finger ends or
        // is cancelled.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began && TouchID == -1)
            {
                Ray ray = CameraCheckHero.ScreenPointToRay(touch.position);
                RaycastHit hit = new RaycastHit();
                // The ray is tested only against MoveCollider, not the whole scene, so other
                // colliders cannot block or start a drag.
                if (MoveCollider.Raycast(ray, out hit, 999999))
                {
                    bRotate = true;
                    orgPos = touch.position;
                    TouchID = touch.fingerId;
                }
            }
            else if (touch.phase == TouchPhase.Moved && TouchID == touch.fingerId)
            {
                // orgPos is updated every move, so each rotation uses only the step since the last
                // frame.
                Vector3 move = new Vector3(touch.position.x, touch.position.y, 0) - orgPos;

                orgPos = new Vector3(touch.position.x, touch.position.y, 0);

                // Only the sign of x picks the direction, but the angle uses the whole length of
                // the step: a move of (6, 8) pixels has length 10 and turns the model -5 degrees
                // around up; (-6, 8) turns it +5.
                if (move.x > 0)
                {
                    goHero.transform.Rotate(Vector3.up, -move.magnitude / 2);
                }
                else
                {
                    goHero.transform.Rotate(Vector3.up, move.magnitude / 2);
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                // Only the tracked finger ends the drag; other fingers lifting do not touch
                // bRotate.
                if (TouchID == touch.fingerId)
                {
                    bRotate = false;
                    TouchID = -1;
                }
            }
        }
    }

    /// <summary>
    /// 控制角色旋转和停止
    /// </summary>
    /// <param name="rotate">true为旋转，false为停止</param>
    public void RotateHeroGo(bool rotate)
    {
        // Setting true makes IsInteractivating report true until it is set false again or a
        // tracked drag ends.
        bRotate = rotate;
    }

    /// <summary>
    /// 使角色旋转设定时间
    /// </summary>
    /// <param name="rotate">true为旋转，false为停止</param>
    public void RotateHeroGo(bool rotate ,RotateDir dir, float rotateTime)
    {
        isStartRotate = rotate;
        // Repeating the current direction extends the time rather than restarting it: with
        // fRotateDur 3, realRotateTime 1 and rotateTime 2, the new duration is 2 + (3 - 1) = 4.
        if (dir == rotateDir)
        {
            fRotateDur = rotateTime + (fRotateDur - realRotateTime);
            // A realRotateTime of -1 is turned into 0 so the extended run starts counting from the
            // beginning.
            if (realRotateTime == -1)
                realRotateTime = 0;
        }
        else
        {
            // A new direction discards any leftover time.
            fRotateDur = rotateTime;
            realRotateTime = 0;
        }
		rotateDir = dir;
    }

    public void DestroyGoHero(bool rightPos = false)
    {
		//删除角色模型
        GameObject go;
        if (rightPos == true)
        {
            go = goHeroParentRight;
        }
        else
        {
            go = goHeroParent;
        }
        // The list includes the parent itself, which is why the parent's own name is excluded
        // before destroying.
        Transform[] trans = go.GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            if (rightPos == true)
            {
                if (tran.name != "obj_hero_parent_right")
                {
                    // Destroy is deferred to the end of the frame, so destroying a parent here
                    // while its children are still in the list is harmless.
                    Destroy(tran.gameObject);
                }
            }
            else
            {
                if (tran.name != "obj_hero_parent")
                {
                    Destroy(tran.gameObject);
                }
            }
        }
    }

    public void DestroyGoHeroRank(bool rightPos = false)
    {
        goHeros.Clear();
        //删除角色模型
        GameObject go;
        if (rightPos == true)
        {
            go = goHeroParentRight;
        }
        else
        {
            go = goHeroParent;
        }
        // Only the contents of PosIndex are cleared; models attached directly to the parent are
        // left alone.
        Transform[] trans = go.transform.FindChild("PosIndex").GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            if (rightPos == true)
            {
                if (tran.name != "obj_hero_parent_right")
                {
                    Destroy(tran.gameObject);
                }
            }
            else
            {
                // On the left side the PosIndex node and its three slots are kept, so the slot
                // lookups in the rank creators can find them again.
                if (tran.name != "PosIndex" &&
                    tran.name != "Pos0" &&
                    tran.name != "Pos1" &&
                    tran.name != "Pos2")
                {
                    Destroy(tran.gameObject);
                }
            }
        }

        // The rank layout's stage background is hidden together with its models.
        ShowHeroStageBgInfo(false);
    }

    public void ShowHeroStageBgInfo(bool show)
    {
        if(goHeroStageBg != null)
        {
            goHeroStageBg.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// The selector at index gets 1 and all others 0 when highLight is true, and the reverse when
    /// false: with three selectors and index 1, true gives 0,1,0 and false gives 1,0,1.
    /// </summary>
    public void ShowHeroStageBgHighLight(bool highLight, int index = 0)
    {
        if (m_uUISpriteSelectors != null && m_uUISpriteSelectors.Length > 0)
        {
            for (int i = 0; i < m_uUISpriteSelectors.Length; i++)
            {
                if (i == index)
                {
                    m_uUISpriteSelectors[i].SetIndex(highLight ? 1 : 0);
                }
                else
                {
                    m_uUISpriteSelectors[i].SetIndex(highLight ? 0 : 1);
                }
            }
        }
    }

    /// <summary>
    /// Same clearing as DestroyGoHeroRank, but on the left side six slots, Pos0 to Pos5, are kept,
    /// and the stage background is left as it is.
    /// </summary>
    public void DestroyGoHeroTeamLenus(bool rightPos = false)
    {
        goHeros.Clear();
        //删除角色模型
        GameObject go;
        if (rightPos == true)
        {
            go = goHeroParentRight;
        }
        else
        {
            go = goHeroParent;
        }
        Transform[] trans = go.transform.FindChild("PosIndex").GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            if (rightPos == true)
            {
                if (tran.name != "obj_hero_parent_right")
                {
                    Destroy(tran.gameObject);
                }
            }
            else
            {
                if (tran.name != "PosIndex" &&
                    tran.name != "Pos0" &&
                    tran.name != "Pos1" &&
                    tran.name != "Pos2" &&
                    tran.name != "Pos3" &&
                    tran.name != "Pos4" &&
                    tran.name != "Pos5")
                {
                    Destroy(tran.gameObject);
                }
            }
        }
    }

    void SetRimColor()
    {
        //轮廓颜色
        Color col = rimColor;

        // Only the first SkinnedMeshRenderer found is updated; every material on it gets the
        // inspector rimColor.
        SkinnedMeshRenderer skins = goHero.GetComponentInChildren<SkinnedMeshRenderer>();
        foreach (Material mat in skins.materials)
        {
            mat.SetColor("_RimColor", col);
        }
    }

    /// <summary>
    /// Same as SetRimColor() but for a given model, used by the slot creators where goHero is not
    /// the model.
    /// </summary>
    void SetRimColor(GameObject go)
    {
        //轮廓颜色
        Color col = rimColor;

        SkinnedMeshRenderer skins = go.GetComponentInChildren<SkinnedMeshRenderer>();
        foreach (Material mat in skins.materials)
        {
            mat.SetColor("_RimColor", col);
        }
    }

    //每个动画增加事件通知
    void InitAniClip(GameObject go, int unitId)
    {
        // The model must already carry an Animation component.
        Animation ani = go.GetComponent<Animation>();
        //don't cull mesh
        ani.cullingType = AnimationCullingType.AlwaysAnimate;
        //大厅屏幕展示
        AddClip(HeroCheckCameraAction.AniType.normal, go, unitId);
        //大厅步行展示
        AddClip(HeroCheckCameraAction.AniType.step, go, unitId);
        //待机展示
        AddClip(HeroCheckCameraAction.AniType.idle, go, unitId);
        //死亡展示
        AddClip(HeroCheckCameraAction.AniType.die, go, unitId);

        // Adds a fresh event component on each call and starts it with the unit's lobby clip name.
        HeroCheckUnitAni animEvt = go.AddComponent<HeroCheckUnitAni>();
        string name = GetUnitAniResName(HeroCheckCameraAction.AniType.normal, unitId);
        animEvt.InitAni(name, unitId);
    }

    void AddClip(AniType t, GameObject go, int unitId)
    {
        string clipName = GetUnitAniResName(t, unitId);
        AnimationClip clip = ContainerSys.AniContainer.single.GetAnimation(clipName);
        if (clip)
        {
            // The clip is registered under the same composed name that PlayAni and
            // IsHeroPlayAnimation look up.
            go.GetComponent<Animation>().AddClip(clip, clipName);
        }
        else
        {
            // A missing clip is only logged; later plays of that name find no clip.
            GameDebug.LogError("Can't find animation clip " + clipName);
        }

    }

    /// <summary>
    /// Weapon visibility is always set: hidden when the current suffix is in NoWeaponAni, shown
    /// otherwise; effect visibility is only changed when NoEffectAni is non-empty, or set to shown
    /// when there is no config.
    /// </summary>
    public void SetWeaponAndEffShowStateBeforePlayAni(HeroCheckCameraAction.AniType t, GameObject goObj,Unit_config _uc = null)
    {
        if(_uc != null)
        {
            if(_uc.NoWeaponAni != null && !_uc.NoWeaponAni.Equals(string.Empty))
            {
                // NoWeaponAni is a '|'-separated list of suffixes; e.g. "die|step" with t = die
                // hides the weapon, with t = idle shows it.
                List<string> lAnimNone = StrParser.ParseDecStringListEx(_uc.NoWeaponAni,'|');
                bool needShowWeapon = true;
                
                // Compared against the bare suffix such as "idle", not the full clip name.
                string curAnimName = animName[(int)t];
                
                for(int i = 0; i < lAnimNone.Count; i++)
                {
                    if(curAnimName.Equals(lAnimNone[i]))
                    {
                        needShowWeapon = false;
                        break;
                    }
                }
                ShowWeapon(needShowWeapon,goObj);
            }
            else
            {
                ShowWeapon(true,goObj);
            }

            if(_uc.NoEffectAni != null && !_uc.NoEffectAni.Equals(string.Empty))
            {
                List<string> lAnimNone = StrParser.ParseDecStringListEx(_uc.NoEffectAni,'|');
                bool needShowEffect = true;
                
                string curAnimName = animName[(int)t];
                
                for(int i = 0; i < lAnimNone.Count; i++)
                {
                    if(curAnimName.Equals(lAnimNone[i]))
                    {
                        needShowEffect = false;
                        break;
                    }
                }
                ShowWeaponEff(needShowEffect,goObj);
            }
        }
        else
        {
            ShowWeapon(true,goObj);
            ShowWeaponEff(true,goObj);
        }
    }

    /// <summary>
    /// Does nothing when the model is missing or carries no UnitWeaponChanger.
    /// </summary>
    public void ShowWeaponEff(bool bShow,GameObject goObj)
    {
        if(goObj == null)
        {
            return;
        }

        UnitWeaponChanger changer = goObj.GetComponent<UnitWeaponChanger>();
        
        if(changer == null)
        {
            return;
        }

        changer.ShowWeaponEff(bShow);
    }

    public void ShowWeapon(bool bShow,GameObject goObj)
    {
        if(goObj == null)
        {
            return;
        }

        UnitWeaponChanger changer = goObj.GetComponent<UnitWeaponChanger>();
        
        if(changer == null)
        {
            return;
        }

        changer.ShowWeapon(bShow);
    }

	//播放单个动画
	public void PlayAni(AniType t, bool isCrossFadeAnim = true)
	{
		// The unit id comes from the hero currently shown on the unit info page, not from goHero,
		// so the clip name and config follow that page's hero.
		int unitId = (short)PageUnitInfo.obj.CurrentHeroInfo.m_sUnitID;
        Unit_config unitCfg = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);

		string aniResName = string.Empty;
        aniResName = GetUnitAniResName(t , unitId);

		Animation anim = goHero.GetComponent<Animation>();
		string PlayingAni = GetCurrentPlayingAniClip2Name(goHero);

		//正在播放大厅动画（动画播完就不融合播放了）
		if (anim.IsPlaying(aniResName))
		{
			return;
		}
		//当前大厅待机，并且再播放lobby是尝试播放大厅待机动画，为了防止待机动画帧头跳一下
		if (PlayingAni.Equals(animName[(int)HeroCheckCameraAction.AniType.idle]) && t == HeroCheckCameraAction.AniType.normal
            && goHero != null && anim.isPlaying == true)
		{
			return;
		}

        // Weapon and effect visibility are set before the clip starts, so the first frame already
        // shows the right parts.
        SetWeaponAndEffShowStateBeforePlayAni(t,goHero,unitCfg);

		if (isCrossFadeAnim)
		{
			// CrossFade blends from the current clip over its default fade time; Play switches at
			// once.
			anim.CrossFade(aniResName);
		}
		else
		{
			anim.Play(aniResName);
		}	
	}

    public void PlayAni(AniType t, GameObject go, int unitId, bool isCrossFade = true)
	{
		string aniResName = string.Empty;
        aniResName = GetUnitAniResName(t, unitId);

        // With a positive id the config decides weapon visibility; when no config row exists,
        // visibility is left unchanged; an id of zero or less shows both weapon and effects.
        if (unitId > 0)
        {
            Unit_config unitCfg = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);
            if (unitCfg != null)
            {
                SetWeaponAndEffShowStateBeforePlayAni(t, go, unitCfg);
            }
        }
        else 
        {
            SetWeaponAndEffShowStateBeforePlayAni(t, go, null);
        }

		Animation anim = go.GetComponent<Animation>();
		string PlayingAni = GetCurrentPlayingAniClip2Name(go);
		//正在播放大厅动画（动画播完就不融合播放了）
		if (anim.IsPlaying(aniResName))
		{
			return;
		}

		//当前大厅待机，并且再播放lobby是尝试播放大厅待机动画，为了防止待机动画帧头跳一下
		if (PlayingAni.Equals(animName[(int)HeroCheckCameraAction.AniType.idle]) && t == HeroCheckCameraAction.AniType.normal
            && go != null && anim.isPlaying == true)
		{
			return;
		}

        // Play and CrossFade are only reached with a model present; the early checks above already
        // read the model's Animation.
        if (go != null)
        {
            if (isCrossFade)
            {
                anim.CrossFade(aniResName);
            }
            else
            {
                anim.Play(aniResName);
            }
        }
	}

	public string GetUnitAniResName(AniType t, int unitId)
	{
		//资源名字
		string resName = string.Empty;
		Unit_config UnitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
		resName = UnitConfig.Res;
		// t must be one of the four real values, since it indexes animName directly; e.g. Res
		// "hero01" with idle gives "hero01_idle".
		string aniResName = resName + "_" + animName[(int)t];

        return aniResName;
	}

	public string GetCurrentPlayingAniClip(GameObject go)
	{
		string clipName = string.Empty;

		Animation anim = go.GetComponent<Animation>();
		// Walks every state on the component; if more than one is playing, as during a cross-fade,
		// the last one in the list wins, and none playing gives an empty string.
		foreach( AnimationState state in anim )
		{
			if( anim.IsPlaying(state.name))
			{
				clipName = state.name;
			}
		}
		return clipName;
	}

	public string GetCurrentPlayingAniClip2Name(GameObject go)
	{
		string name = string.Empty;
		// With nothing playing the result is the empty string, which never equals a suffix in the
		// idle check of PlayAni.
		if (go.GetComponent<Animation>().isPlaying)
		{
			string clipName = GetCurrentPlayingAniClip(go);
			List<string> list = StrParser.ParseDecStringListEx(clipName,'_');
			// The second item of the list parsed with '_' as separator is the suffix:
			// "hero01_idle" yields "idle".
			name = list[1];
		}
		return name;
	}

    public void setEnableMoveCollider(bool isEnable)
    {
        if (MoveCollider != null)
        {
            // Turning the collider's object off stops new drags from starting, since the ray test
            // in CheckInput no longer hits it.
            MoveCollider.gameObject.SetActive(isEnable);
        }
    }
}
