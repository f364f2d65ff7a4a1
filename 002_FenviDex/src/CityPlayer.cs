/*
 * Builds and drives one character in the city scene. It fetches the model from UnitContainer and
 * attaches a collider, a HeroDataCheck data component, a NavMeshAgent and animation clips. It also
 * keeps a UI head panel with name, nobility, title and name background that follows the model on
 * screen. Movement goes through MoveTo or MoveByAngle into the NavMeshAgent, and the owner must
 * call Update and LateUpdate every frame. For the local player (self), Update scrolls the bound
 * camera and either fires DestCB near the destination or scans NPCs to play door effects and open
 * NPC functions, with positions shared through Info.JustWillTriggerCBPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using FastBuf;
using UnityEngine.UI;
using EffectSys;
using System.Linq;

public class CityPlayer
{
    /// <summary>
    /// Only used when self is true: Update moves this camera by the same offset the model moved
    /// since the previous frame.
    /// </summary>
    public CityCamera BindedCamera;

    /// <summary>
    /// Used in the model's GameObject name; AccountId below is the value copied to HeroDataCheck
    /// and defaults to -1 when the constructor is given none.
    /// </summary>
    public long AccountUID { get; private set; }
    public long AccountId;
    public int UnitID { get; private set; }
    private int PerEquipID;
    private int PerEquipScore;

    //是否触发过向记录上一个不会触发CB的坐标
    private bool IsRecordJustWillTriggerCBPos;
    private int NobilityLv;
    //称号
    private int rankTitle;

    private const string SOUND_OPEN_DOOR = "kaimen";

    private const float SOUND_VOLUME = 1f;

    private const string PAGEGATE = "PageGate";

    /// <summary>
    /// The non-negative values index animName, so normal uses the "lobby" clip suffix, step uses
    /// "run01" and idle uses "idle". none (-1) marks that nothing has been played, so the next
    /// PlayAni call is never skipped as a repeat.
    /// </summary>
    public enum AniType
    {
        none = -1,
        normal = 0,
        step, //有些角色没有run01，换为step代替
        idle,
    }

    /// <summary>
    /// Order must match AniType values 0 to 2, since AddClip indexes this array with the enum
    /// value.
    /// </summary>
    string[] animName = new string[]{
			"lobby",
			"run01",
			"idle",
		};



    /// <summary>
    /// Filled by AddClip only for clips that were found; PlayAni silently ignores any type missing
    /// here.
    /// </summary>
    private Dictionary<AniType, string> AnimationClipName = new Dictionary<AniType, string>();

    /// <summary>
    /// Applied to the model's localScale and particle scale on every build, which also enlarges the
    /// capsule collider (2 units tall becomes 3).
    /// </summary>
    public static float Scale = 1.5f;
    private GameObject PlayerObj;
    public string UnitRes;
    private int UpgStep;
    private NavMeshAgent Nagent;
    public bool DoingNav;
    public bool ManualMove;
    private Vector3 DestPoint;
    /// <summary>
    /// Fired by Update on a non-gate move once the player is within 2.9 units horizontally of
    /// DestPoint, then set to null, so each assignment fires at most once.
    /// </summary>
    public DestReachedCallBack DestCB = null;
    /// <summary>
    /// Created once in the constructor and parented under the PageGate UI; the avatar rebuild
    /// methods keep it, Release destroys it.
    /// </summary>
    private GameObject HeadInfo;
    /// <summary>
    /// Vertical offset above the model's feet for the head panel, from GetHeroModeHeight; it stays
    /// 0 until the last step of the constructor.
    /// </summary>
    private float heroModelGapY;
    private bool isOpen;
    private NavMeshPath Path = new NavMeshPath();

    public string GuildName = string.Empty;
    public string PlayerName = string.Empty;

    private string PlayerNameBg = string.Empty;

    /// <summary>
    /// When PlayerObj is null the getter returns one of two fixed coordinates chosen by
    /// PageGate.ChangeSceneToBloodBrother and the setter does nothing, so reading Pos never needs a
    /// model.
    /// </summary>
    public Vector3 Pos
    {
        get
        {
            if (PlayerObj == null)
            {
                if(PageGate.ChangeSceneToBloodBrother)
                {
                    return new Vector3(7.54f, 0.32f, 4.62f);
                }
                else
                {
                    return new Vector3(-1.85f, 2.61f, 2.88f);
                }
            }
            else
            {
                return PlayerObj.transform.position;
            }
        }
        set
        {
            if (PlayerObj != null)
            {
                PlayerObj.transform.position = value;
            }
        }
    }

    public GameObject MainPlayerObj
    {
        get { return PlayerObj; }
        set { PlayerObj = value; }
    }

    /// <summary>
    /// Position seen by the previous Update, used to compute the camera delta; the avatar rebuild
    /// methods also use it to carry the position over to the new model.
    /// </summary>
    public Vector3 LastPos { get; private set; }
    //可记录的最近的一个自动走到NPC的位置
    private float JustWillTriggerCBDis = 5;

    //英雄离当前触发CB的距离
    private float TriggerCBDis = 0.1f;
    /// <summary>
    /// Starts true, and Stop sets it back to true; MoveTo overwrites it (default false). When true,
    /// Update reaches NPCs through CalculateDisWithAllNpc, otherwise it checks the distance to
    /// DestPoint and DestCB.
    /// </summary>
    private bool IsPageGateMove = true;

    /// <summary>
    /// 刷新称号
    /// </summary>
    /// <param name="rankTitle"></param>
    public void RefeshPlayerRankTitle(int rankTitle)
    {
        // An empty name from the config means no title: the image is hidden and no sprite is
        // requested.
        string playerRankTitleName = ConfigMgrHelper.GetPlayerRankTitle(rankTitle);
        Image img_rankTitle = HeadInfo.transform.FindChild("Obj_PlayerInfo/Img_Title").GetComponent<Image>();
        bool rankTitleState = !string.IsNullOrEmpty(playerRankTitleName);
        if (rankTitleState)
        {
            // The sprite name gets the current language's suffix from Localization before the
            // lookup.
            ContainerSys.TexContainer.single.SetSprite(playerRankTitleName + XSingleton<Localization>.Singleton.LocalSpriteEndName, img_rankTitle);
        }
        img_rankTitle.gameObject.SetActive(rankTitleState);
        
        // If no sprite ended up on the image, it is hidden so an empty frame is not shown, even
        // when a title name existed.
        if (img_rankTitle.sprite == null)
        {
            img_rankTitle.gameObject.SetActive(false);
        }

        // The text label is set and shown independently of the image from a second config lookup,
        // so a title can show text without a sprite or the reverse.
        string rankStr = ConfigMgrHelper.GetPlayerRankTitleName(rankTitle);
        Text curRankTitle = HeadInfo.transform.FindChild("Obj_PlayerInfo/Img_Title/Text").GetComponent<Text>();
        if (!string.IsNullOrEmpty(rankStr))
        {
            curRankTitle.text = rankStr;
        }
        curRankTitle.gameObject.SetActive(!string.IsNullOrEmpty(rankStr));
    }

    /// <summary>
    /// 刷新玩家多页头顶信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="msgStr"></param>
    public void RefreshPlayerHeaderInfo(int type, string msgStr)
    {
        // Safe to call before the panel exists; such updates are dropped, not queued.
        if (HeadInfo == null)
        {
            return;
        }

        // type is compared against EMainPlayerRefeshType values; any other value does nothing.
        switch (type)
        {
            case (int)EMainPlayerRefeshType.NAMEBG:
                {
                    // An empty string leaves the current background in place instead of clearing
                    // it.
                    if (!string.IsNullOrEmpty(msgStr))
                    {
                        HeadInfo.transform.FindChild("Obj_PlayerInfo/Img_NameBg").GetComponent<UUISpriteSelector>().SetSpriteName(msgStr);
                    }

                    break;
                }
            case (int)EMainPlayerRefeshType.NOBLITY:
                {
                    if (!string.IsNullOrEmpty(msgStr))
                    {
                        // msgStr is a text key resolved through STR.Get, not the displayed text
                        // itself.
                        HeadInfo.transform.FindChild("Obj_PlayerInfo/Text_NobilityLv").GetComponent<Text>().text = STR.Get(msgStr);
                    }

                    break;
                }
            case (int)EMainPlayerRefeshType.RANKTITLE:
                {
                    // msgStr must be a decimal integer; int.Parse throws on anything else,
                    // including an empty string.
                    int rankTitleId = int.Parse(msgStr);
                    RefeshPlayerRankTitle(rankTitleId);
                    break;
                }
        }
    }

    /// <summary>
    /// Fields are stored first because AddCollider and AddNavAgent read them rather than the
    /// arguments. The model must exist before Pos, scale, rim colour and components are applied.
    /// </summary>
    public CityPlayer(long accountUID, int unit_id, string org_res, int upgStep, Vector3 pos, string player_name, string guild_name, int perEquipID, int perEquipScore, string playerNameBg, int nobilityLv, int rankTitle, bool isAddData = true, long accountId = -1, bool self = false)
    {
        this.self = self;
        this.AccountUID = accountUID;
        this.UnitID = unit_id;
        this.UnitRes = org_res;
        this.UpgStep = upgStep;
        this.GuildName = guild_name;
        this.PlayerName = player_name;
        this.PerEquipID = perEquipID;
        this.PerEquipScore = perEquipScore;
        this.PlayerNameBg = playerNameBg;
        this.NobilityLv = nobilityLv;
        this.AccountId = accountId;
        this.rankTitle = rankTitle;

        FastBuf.Unit_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unit_id);
        // The IsNew flag of the unit config selects how UnitContainer builds the model and whether
        // a personal weapon is attached.
        PlayerObj = UnitContainer.single.Get(org_res, upgStep, config.IsNew == 1);
        // The grade is derived from the equip ID and score and is used only for IsNew models.
        int personalEquipGrade = Info.Dict.GetUnitPersonalEquipGrade(perEquipID, perEquipScore);

        if (config.IsNew == 1)
        {
            UnitContainer.single.AddPersonaWeaponForHeroById(PlayerObj, perEquipID, personalEquipGrade);
        }

        // Pos's setter needs PlayerObj, so the position can only be applied after the model is
        // fetched.
        this.Pos = pos;
        PlayerObj.transform.localScale = new Vector3(Scale, Scale, Scale);
        CommonFun.SetUnitRoleParticleScale(PlayerObj, Scale);
        // Every build turns the model to a Y rotation of 180 degrees, so a rebuilt avatar does not
        // keep the old model's facing.
        PlayerObj.transform.eulerAngles = new Vector3(0, 180, 0);
        SetRimColor();
        if (HeadInfo != null)
            return;
        // Instantiated from the "PlayerHeadInfo" UI prefab and kept inactive; it is shown below
        // only when a player name is given.
        HeadInfo = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PlayerHeadInfo"));
        HeadInfo.SetActive(false);
        // Scale, anchored position and local position are captured before SetParent and restored
        // after it, because reparenting while keeping the world position rewrites these local
        // values.
        Vector3 scale = HeadInfo.transform.localScale;
        Vector3 pPos = HeadInfo.GetComponent<RectTransform>().anchoredPosition;
        Vector3 localpos = HeadInfo.transform.localPosition;
        HeadInfo.transform.SetParent(PageGate.obj.gameObject.transform);
        HeadInfo.transform.localScale = scale;
        HeadInfo.GetComponent<RectTransform>().anchoredPosition = pPos;
        HeadInfo.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        HeadInfo.transform.localPosition = localpos;

        GameDebug.Log("Add City Player Head Info : " + AccountId + " Name : " + PlayerName);

        // The prefab holds both a player section and an NPC section; only the player section is
        // used here.
        HeadInfo.transform.FindChild("Obj_PlayerInfo").gameObject.SetActive(true);
        HeadInfo.transform.FindChild("Obj_NpcInfo").gameObject.SetActive(false);

        // With no player name the panel stays inactive, so UpdateHeadInfoPos skips it until
        // something activates it.
        if (string.IsNullOrEmpty(player_name))
        {
            PlayerObj.name = string.Format("Host_{0}_{1}", accountUID, org_res);
        }
        else
        {
            HeadInfo.SetActive(true);
            HeadInfo.transform.FindChild("Obj_PlayerInfo/Name").GetComponent<Text>().text = player_name;
            PlayerObj.name = string.Format("Host_{0}_{1}", accountUID, org_res);
        }

        if (!string.IsNullOrEmpty(playerNameBg))
        {
            HeadInfo.transform.FindChild("Obj_PlayerInfo/Img_NameBg").GetComponent<UUISpriteSelector>().SetSpriteName(playerNameBg);
        }

        // A null name from the config leaves the prefab's text untouched.
        string nobilityStr = ConfigMgrHelper.GetNobilityName(nobilityLv);
        if (nobilityStr != null)
        {
            HeadInfo.transform.FindChild("Obj_PlayerInfo/Text_NobilityLv").GetComponent<Text>().text = STR.Get(nobilityStr);
        }

        //称号处理
        if (rankTitle > 0)
        {
            // Titles are looked up only for positive IDs; 0 or below keeps the prefab's default
            // title objects.
            RefeshPlayerRankTitle(rankTitle);
        }


        if (!string.IsNullOrEmpty(guild_name))
        {
            HeadInfo.transform.FindChild("Obj_PlayerInfo/GuildInfo").gameObject.SetActive(false);
        }

        // The collider and agent go onto the new model; LastPos is seeded so the first Update
        // produces no camera movement.
        AddCollider();
        AddNavAgent();
        LastPos = Pos;
        InitAniClip();
        // heroModelGapY is still 0 here, so this first placement uses the model's base position;
        // the height set on the next line is used from the first LateUpdate on.
        UpdateHeadInfoPos();

        heroModelGapY = GetHeroModeHeight(UnitID);
    }

    /// <summary>
    /// Swaps only the weapon on the existing model through its UnitWeaponChanger; the model is not
    /// rebuilt, so the new unit ID, resource and step are only recorded. A weaponID of 0 or less
    /// changes nothing.
    /// </summary>
    public void ChangeCityPalyerWeapon(int unit_id, string org_res, int upgStep, int weaponID, int weaponGrade)
    {
        if (weaponID > 0)
        {
            UnitID = unit_id;
            UnitRes = org_res;
            UpgStep = upgStep;
            PerEquipID = weaponID;
            UnitWeaponChanger unitWeaponChanger = MainPlayerObj.GetComponent<UnitWeaponChanger>();
            unitWeaponChanger.ChangeWeapon(weaponID, weaponGrade);
        }
    }

    /// <summary>
    /// Rebuilds the model in place. The position is saved into LastPos, the old model destroyed,
    /// and a new one fetched and set up as in the constructor. The position is then restored, and
    /// the head panel is kept.
    /// </summary>
    public void RefreshAvatar(int unit_id, string org_res, int upgStep, int weaponID, int weaponGrade)
    {
        LastPos = Pos;
        if (PlayerObj != null)
            GameObject.Destroy(PlayerObj);
        UnitID = unit_id;
        UnitRes = org_res;
        UpgStep = upgStep;
        PerEquipID = weaponID;
        // Reset so that InitAniClip's PlayAni(normal) is not skipped as a repeat of the old
        // model's state.
        CurAni = AniType.none;
        FastBuf.Unit_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unit_id);
        PlayerObj = UnitContainer.single.Get(org_res, upgStep, config.IsNew == 1);
        if (config.IsNew == 1)
        {
            UnitContainer.single.AddPersonaWeaponForHeroById(PlayerObj, weaponID, weaponGrade);
        }
        PlayerObj.transform.localScale = new Vector3(Scale, Scale, Scale);
        CommonFun.SetUnitRoleParticleScale(PlayerObj, Scale);
        PlayerObj.transform.eulerAngles = new Vector3(0, 180, 0);
        SetRimColor();
        PlayerObj.name = string.Format("Host_{0}_{1}", AccountUID, org_res);
        // Because LastPos equals the restored position, the next Update sees no movement and does
        // not shift the bound camera.
        this.Pos = LastPos;

        AddCollider();
        AddNavAgent();
        InitAniClip();
        UpdateHeadInfoPos();
    }


    /// <summary>
    /// Performs the same rebuild steps as RefreshAvatar, including reattaching the personal weapon
    /// for IsNew units.
    /// </summary>
    public void RefreshAvatarForPersonalEquip(int unit_id, string org_res, int upgStep, int weaponID, int weaponGrade)
    {
        LastPos = Pos;
        if (PlayerObj != null)
            GameObject.Destroy(PlayerObj);
        UnitID = unit_id;
        UnitRes = org_res;
        UpgStep = upgStep;
        PerEquipID = weaponID;
        CurAni = AniType.none;
        FastBuf.Unit_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unit_id);
        PlayerObj = UnitContainer.single.Get(org_res, upgStep, config.IsNew == 1);
        if (config.IsNew == 1)
        {
            UnitContainer.single.AddPersonaWeaponForHeroById(PlayerObj, weaponID, weaponGrade);
           
        }
        PlayerObj.transform.localScale = new Vector3(Scale, Scale, Scale);
        CommonFun.SetUnitRoleParticleScale(PlayerObj, Scale);
        PlayerObj.transform.eulerAngles = new Vector3(0, 180, 0);
        SetRimColor();
        PlayerObj.name = string.Format("Host_{0}_{1}", AccountUID, org_res);
        this.Pos = LastPos;

        AddCollider();
        AddNavAgent();
        InitAniClip();
        UpdateHeadInfoPos();
    }

    /// <summary>
    /// The capsule spans local heights 0 to 2 (centre 1, height 2, radius 0.5), covering the model
    /// from the feet up before Scale is applied.
    /// </summary>
    private void AddCollider()
    {
        CapsuleCollider capsuleCollider = PlayerObj.AddComponent<CapsuleCollider>();
        capsuleCollider.radius = 0.5f;
        capsuleCollider.height = 2.0f;
        capsuleCollider.center = new Vector3(0, 1, 0);

        // HeroDataCheck receives this player's identity, equipment and header fields so code
        // holding only the GameObject can read them; they are written only when a model is built.
        PlayerObj.AddComponent<HeroDataCheck>();
        HeroDataCheck hdc = PlayerObj.GetComponent<HeroDataCheck>();

        hdc.UID = UnitID;
        hdc.name = PlayerName;
        hdc.UpStep = UpgStep;
        hdc.GuildName = GuildName;
        hdc.PerEquipID = PerEquipID;
        hdc.ResName = UnitRes;
        hdc.PerEquipScore = PerEquipScore;
        hdc.AccountId = AccountId;
        hdc.nNpcId = -1;
        hdc.nobilityLv = NobilityLv;
        hdc.playerNameBg = PlayerNameBg;
        hdc.rankTitle = rankTitle;
    }

    /// <summary>
    /// Speed is the unit's action move value times 1.3, and acceleration is 400 times the speed.
    /// Full speed is therefore reached in 1/400 of a second: speed 4 gives acceleration 1600.
    /// </summary>
    private void AddNavAgent()
    {
        FastBuf.Unit_config info = ConfigMgrHelper.GetUnitOrMonsterInfo(UnitID);

        Nagent = PlayerObj.AddComponent<NavMeshAgent>();
        Nagent.updatePosition = true;
        Nagent.angularSpeed = 360f;
        Nagent.height = 0.5f;
        Nagent.radius = 0.1f;
        // With no obstacle avoidance, agents do not steer around each other, so city players can
        // overlap.
        Nagent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        Nagent.speed = ActionInfo.single.GetUnit(info.ActionID).move * 1.3f;
        Nagent.acceleration = 400.0f * Nagent.speed;
        // Limits the agent to NavMesh area 0.
        Nagent.areaMask = 1 << 0;
    }

    public void ShowShadowCircle(bool show)
    {
        // Transform.Find with a plain name searches direct children only; if there is no
        // ShadowCircle child, the call does nothing.
        Transform shadowCircle = PlayerObj.transform.FindChild("ShadowCircle");
        if (shadowCircle != null)
        {
            shadowCircle.gameObject.SetActive(show);
        }
    }

    private GameObject FindChildGameObject(GameObject o, string keyword)
    {
        int i;
        GameObject ret;

        for (i = 0; i < o.transform.childCount; i++)
        {
            GameObject tmpObj = o.transform.GetChild(i).gameObject;

            if (tmpObj.name.Contains(keyword))
                return tmpObj;

            ret = FindChildGameObject(tmpObj, keyword);

            if (ret != null)
                return ret;
        }

        return null;
    }

    /// <summary>
    /// Sets the shader property "_RimColor" to Info.mainCityPlayerRimColor, only on the first
    /// SkinnedMeshRenderer found in the model. Renderer.materials gives that renderer its own
    /// material instances, so other objects sharing the materials are not tinted.
    /// </summary>
    private void SetRimColor()
    {
        Color rimColor = Info.mainCityPlayerRimColor;

        SkinnedMeshRenderer smr = PlayerObj.GetComponentInChildren<SkinnedMeshRenderer>();
        foreach (Material mat in smr.materials)
        {
            mat.SetColor("_RimColor", rimColor);
        }
    }

    /// <summary>
    /// 显示或隐藏头顶信息
    /// </summary>
    /// <param name="show"></param>
    public void ShowHeadInfo(bool show)
    {
        // Showing also requires the model itself to be active, so a hidden model keeps a hidden
        // panel; hiding always applies.
        if (show)
        {
            if (HeadInfo != null)
                if (PlayerObj != null)
                    HeadInfo.gameObject.SetActive(show && PlayerObj.activeSelf);
                else
                    HeadInfo.gameObject.SetActive(show);
        } else
        {
            if (HeadInfo != null)
            {
                HeadInfo.gameObject.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Projects the point heroModelGapY above the feet to the screen, subtracts the screen centre
    /// and multiplies both axes by 1136/Screen.width. On a 1920x1080 screen, a point at (1200, 700)
    /// becomes the offset (240, 160) and then about (142, 94.7) as the panel's localPosition.
    /// </summary>
    private void UpdateHeadInfoPos()
    {
        if (HeadInfo == null || HeadInfo.activeSelf == false || Camera.main == null)
            return;

        var pos = Pos;
        pos.y += heroModelGapY;
        var point = Camera.main.WorldToScreenPoint(pos);
        point -= new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        float Width = 1136.0f / Screen.width;

        Vector3 vec = new Vector3(point.x * Width, point.y * Width, 0);

        HeadInfo.gameObject.transform.localPosition = vec;
    }

    private NavMeshPath nmp;
    /// <summary>
    /// 英雄3dmodel的高
    /// </summary>
    private float GetHeroModeHeight(int heroId)
    {
        FastBuf.Unit_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(heroId);

        if (null != config)
        {
            var actionUnitInfo = ActionInfo.single.GetUnit(config.ActionID);

            if (null != actionUnitInfo)
            {
                var number = actionUnitInfo.listBound[0].pos_ex.y + actionUnitInfo.listBound[0].radius;

                return number * 1.95f;
            }
        }

        return 0;
    }

    /// <summary>
    /// For the local player, the current position is written to Info.JustWillTriggerCBPos before
    /// the model is destroyed, so it stays available after release.
    /// </summary>
    public void Release()
    {
        if (self)
        {
            Info.JustWillTriggerCBPos = Pos;
        }
        if (PlayerObj != null)
            GameObject.Destroy(PlayerObj);
        if (HeadInfo != null)
            GameObject.Destroy(HeadInfo);
    }

    /// <summary>
    /// The path is checked from the current Pos over all NavMesh areas (-1). When the check fails,
    /// only IsPageGateMove and the record flag change, and the agent keeps its previous state.
    /// </summary>
    public void MoveTo(Vector3 pos, bool isPageGateMove = false)
    {
        IsPageGateMove = isPageGateMove;

        // Clearing the flag lets Update record one new approach position for this move.
        IsRecordJustWillTriggerCBPos = false;
        NavMeshPath nmp = new NavMeshPath();

        if (!NavMesh.CalculatePath(Pos, pos, -1, nmp))
            return;
        // Needed because Stop halts the agent, and assigning a new destination alone does not
        // restart it.
        Nagent.Resume();
        this.DestPoint = pos;
        Nagent.destination = pos;
        DoingNav = true;
        // step is the walking clip; PlayAni leaves it alone if it is already playing.
        PlayAni(AniType.step);
    }

    /// <summary>
    /// angle is in degrees around the up axis, with 0 facing +Z. Each call sets a target 0.4 units
    /// ahead, so 90 degrees gives the direction (1, 0, 0) and a target 0.4 units along +X.
    /// </summary>
    public void MoveByAngle(float angle, bool isPageGateMove)
    {
        PlayAni(AniType.step);
        if (PlayerObj == null)
            return;

        PlayerObj.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up);
        float rotateYAngle = angle * Mathf.Deg2Rad;
        Vector3 moveDirection = new Vector3(Mathf.Sin(rotateYAngle), 0, Mathf.Cos(rotateYAngle));
        FastBuf.Unit_config info = ConfigMgrHelper.GetUnitOrMonsterInfo(UnitID);
        float movementSpeed = ActionInfo.single.GetUnit(info.ActionID).move;
        Vector3 movePosition = PlayerObj.transform.position + 0.4f * moveDirection;
        MoveTo(movePosition, isPageGateMove);
        // Set after MoveTo because MoveTo leaves ManualMove unchanged; Stop clears it.
        ManualMove = true;
    }

    /// <summary>
    /// Only renderers are toggled; the collider, agent, head panel and Update logic keep working.
    /// </summary>
    public void Show(bool show)
    {
        if (PlayerObj == null)
        {
            return;
        }
        Renderer[] rens = PlayerObj.GetComponentsInChildren<Renderer>();

        foreach (var ren in rens)
        {
            ren.enabled = show;
        }
    }

    /// <summary>
    /// Returns to the default gate-move mode and the normal clip; Update's arrival checks call this
    /// before firing callbacks.
    /// </summary>
    public void Stop()
    {
        IsPageGateMove = true;
        this.ManualMove = false;
        DoingNav = false;
        Nagent.Stop();
        PlayAni(AniType.normal);
    }

    /// <summary>
    /// Once the idle clip has finished (the Animation component reports nothing playing), the model
    /// returns to the normal clip; other states are left alone.
    /// </summary>
    private void CheckAndInitAniState()
    {
        if (CurAni == AniType.idle)
        {
            if (!PlayerObj.GetComponent<Animation>().isPlaying)
            {
                PlayAni(AniType.normal);
            }
        }
    }

    /// <summary>
    /// Runs after Update so the panel follows the position reached this frame.
    /// </summary>
    public void LateUpdate()
    {
        UpdateHeadInfoPos();
        CheckAndInitAniState();
    }

    public void Update()
    {

        if (PlayerObj == null)
            return;

        // Horizontal offset to the last MoveTo target; height is ignored so differences in ground
        // level do not block arrival.
        Vector3 delay = this.Pos - DestPoint;
        delay.y = 0;
        if (self)
        {
            if (this.BindedCamera != null)
            {
                // The camera follows by the exact movement delta instead of snapping to the
                // player, so it keeps its own offset.
                if (Pos != LastPos)
                    BindedCamera.MoveDelta(Pos - LastPos);
                LastPos = Pos;
            }

            if (DoingNav)
            {
                // Navigation is cancelled whenever the focused page is not the one named
                // "PageGate".
                if (PAGEGATE != PageMgr.focused.name )
                {
                    Stop();
                }

                //记录可被记录的最近的自动走到NPC的位置
                if (IsRecordJustWillTriggerCBPos == false && delay.magnitude <= JustWillTriggerCBDis && delay.magnitude >= 0.5f)
                {
                    // Records, at most once per move, the first position found between 0.5 and 5
                    // units from the destination. For a straight walk in from 8 units away, that
                    // is about the point 5 units out.
                    Info.JustWillTriggerCBPos = Pos;
                    IsRecordJustWillTriggerCBPos = true;
                }
                //区分2个地方都是到达目的地后触发CB事件
                if (IsPageGateMove)
                {
                    // Gate moves ignore DestPoint here; arrival is decided by NPC distances
                    // instead.
                    CalculateDisWithAllNpc();
                }
                else
                {
                    // Within 0.1 units the agent stops even without a callback.
                    if (delay.magnitude < TriggerCBDis)
                    {
                        this.Stop();
                    }

                    // Callbacks fire from 2.9 units, well before the 0.1 stop distance. Stop runs
                    // first, so the callback sees a stopped player. DestCB is cleared afterwards,
                    // so a callback that assigns a new DestCB has it erased.
                    if (delay.magnitude < 2.9f && DestCB != null)
                    {
                        this.Stop();
                        DestCB();
                        IsRecordJustWillTriggerCBPos = false;
                        DestCB = null;
                    }
                }
            }
        }
        else
        {
            // Other players only stop on arrival; they never fire callbacks, record positions or
            // move the camera.
            if (delay.magnitude < TriggerCBDis)
            {
                this.Stop();
            }
        }
    }

    /// <summary>
    /// 停止的时候和过程中计算和所有NPC的距离
    /// </summary>   
    private void CalculateDisWithAllNpc()
    {
        if (PageGate.obj == null)
            return;
        foreach (var item in PageGate.obj.Npcs)
        {
            Vector3 delay = (PlayerObj == null ? this.Pos : PlayerObj.transform.position) - item.Value.Pos;
            delay.y = 0;

            var npcConfig = item.Value.npcConfig;

            //英雄角色到了小范围播特效
            if (npcConfig.IsHaveEffect == 0 && delay.magnitude > npcConfig.EffectRadius - 0.5f && delay.magnitude <= npcConfig.EffectRadius + 0.5f)
            {
                // With EffectRadius 3, the band covers distances above 2.5 up to 3.5. The effect
                // is added only when none named EffectPrefabName exists yet and the NPC is within
                // 90 degrees ahead.
                var tempEffectList = EffManager.single.GetEffectListByName(npcConfig.EffectPrefabName);

                if (tempEffectList == null || tempEffectList.Count <= 0)
                {
                    var directionselfToNpc = PlayerObj.transform.forward;
                    var positionselfToNpc = item.Value.Pos - this.Pos;

                    var angle = Vector3.Angle(directionselfToNpc, positionselfToNpc);

                    //就触发传送门的播特效
                    if (angle <= 90)
                    {
						Effect effect = EffManager.single.Add("EffectShilianChufa", item.Value.GoNpc.transform, false);
                    }
                }
            }
            //英雄角色到了大范围播放动画
            if (npcConfig.IsHaveAnimate == 0 && delay.magnitude > npcConfig.AnimateRadius - 0.5f && delay.magnitude <= npcConfig.AnimateRadius + 0.5f)
            {
                // In the AnimateRadius band, the enter animation plays when the NPC is within 90
                // degrees ahead and the leave animation otherwise, both with the door sound;
                // leaving also removes every effect named EffectPrefabName. EnterAnimateName and
                // LeaveAnimateName must hold integers, as they are parsed with int.Parse into
                // NpcCreator.AniType.
                var directionselfToNpc = PlayerObj.transform.forward;
                var positionSelfToNpc = item.Value.Pos - this.Pos;
                var tempEffectList = EffManager.single.GetEffectListByName(npcConfig.EffectPrefabName);
                var angle = Vector3.Angle(directionselfToNpc, positionSelfToNpc);

                if (angle <= 90)
                {
                    //开门
                    item.Value.PlayAnimation((NpcCreator.AniType)int.Parse(npcConfig.EnterAnimateName));
                    ContainerSys.SoundContainer.single.PlaySourceWithStopLastSound(SOUND_OPEN_DOOR, SOUND_VOLUME, "Sound/");
                    if(tempEffectList!= null && tempEffectList.Count <=0)
					{
						Effect effect = EffManager.single.Add(npcConfig.EffectPrefabName, item.Value.GoNpc.transform, false);
					}
                }
                else
                {
                    //关门
                    item.Value.PlayAnimation((NpcCreator.AniType)int.Parse(npcConfig.LeaveAnimateName));
                    ContainerSys.SoundContainer.single.PlaySourceWithStopLastSound(SOUND_OPEN_DOOR, SOUND_VOLUME, "Sound/");

                    if(tempEffectList != null && tempEffectList.Count >0)
                    {                     
                        foreach(var it in tempEffectList)
                        {
                            EffManager.single.RemoveEff(it.uid);
                        }
                    }
                }
            }
            //CityPlayer角色记录最近可触发CB距离的最近位置
            if (delay.magnitude <= JustWillTriggerCBDis && delay.magnitude >= 2.5f)
            {
                // Positions recorded here lie 2.5 to 5 units from an NPC, outside the 1.8 trigger
                // radius, so returning the player here after an interaction does not re-trigger
                // that NPC at once.
                Info.JustWillTriggerCBPos = Pos;
            }
            //英雄角色走到NPC的小范围触发CB,停止移动，触发CB执行CB，置空CB
            if (delay.magnitude < 1.8f)
            {
                // Triggers only within 1.8 units with the NPC less than 45 degrees ahead, a
                // narrower cone than the 90 degrees used for effects and doors.
                var directionselfToNpc = PlayerObj.transform.forward;
                var positionselfToNpc = item.Value.Pos- this.Pos;
                var angle = Vector3.Angle(directionselfToNpc, positionselfToNpc);
                if (angle < 45)
                {
                    // NpcId must be set before TaskCallBack runs, because it looks up the NPC
                    // config by this ID. The break then ends the scan, so at most one NPC triggers
                    // per frame.
                    NpcId = npcConfig.ID;
                    DestCB = TaskCallBack;
                    DestCB();
                    Stop();
                    IsRecordJustWillTriggerCBPos = false;
                    DestCB = null;
                    break;
                }
            }
            
        }
    }

    private void TaskCallBack(NpcCreator npcCreator)
    {
        PageGate.obj.OnTriggerNpc(npcCreator.Pos);

        //查看名片
        if (PageClickPerson.obj == null)
        {
            PageClickPerson pagePerson = (PageClickPerson)PageMgr.Add("PopupClickPerson");
            pagePerson.InitData(Info.jAccountInfo.m_nAccountUID, false, false, false, null, null);
        }
    }

    /// <summary>
    /// Opens the module given by the NPC config's FuncType, then places the gate's current player
    /// at Info.JustWillTriggerCBPos. With no config for NpcId, only the position is reset.
    /// </summary>
    private void TaskCallBack()
    {
        var config = ConfigMgr.getInstance().getByEntry<FastBuf.Npcbase_config>(NpcId);
        if (config != null)
        {
            CommonFun.OpenModuleByType((JClass.LJFunType)config.FuncType);
        }
        PageGate.obj.CurPlayer.Pos = Info.JustWillTriggerCBPos;
    }

    /// <summary>
    /// 打开副本
    /// </summary>
    private void OpenDup()
    {
        if (PageSelectZone.obj == null)
        {
            FastBuf.Quest_config questCfg = null;
            List<Quest_config> allMainZone = TaskDataMgr.GetAllMainLineTask();
            //当前主线任务对应的配置
            foreach (var config in allMainZone)
            {
                if (config.QuestID == QuestMgr.getInstance().CurMainLineQuest.QuestId && config.QuestStep == QuestMgr.getInstance().CurMainLineQuest.Step)
                {
                    questCfg = config;
                    break;
                }
            }

            //未完成任何主线任务
            if (questCfg == null)
            {
                CommonFun.OpenPageSelectZone();
                PageGate.obj.CurPlayer.Pos = Info.JustWillTriggerCBPos;
                return;
            }

            short tempDunId = (short)questCfg.Condition;
            Dungeon_config nowDupConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(tempDunId);

            if (nowDupConfig != null)
            {
                FastBuf.Chapter_config dunConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Chapter_config>(nowDupConfig.ChapterID);

                if (dunConfig != null && Info.accountLv < dunConfig.ReqLevel)
                {
                    short curTopId = Info.jAccountInfo.m_sTopAdvDunID;
                    Info.curSelectedDunID = curTopId;
                    CommonFun.OpenPageSelectZone();
                    PageGate.obj.CurPlayer.Pos = Info.JustWillTriggerCBPos;
                    return;
                }

                Info.curSelectedDunID = (short)tempDunId;
                CommonFun.OpenPageSelectZone();
                PageGate.obj.CurPlayer.Pos = Info.JustWillTriggerCBPos;

            }
            else
            {
                GameDebug.LogError("Dungeon_config is not contain dunIdTemp______:" + tempDunId);
            }
        }
    }

    private void OnTriggerNpc()
    {

    }
    #region AniCore
    /// <summary>
    /// True only for the local player; it enables camera following, destination callbacks, the NPC
    /// scan and saving the position on Release.
    /// </summary>
    bool self = false;
    private AniType CurAni = AniType.none;
    /// <summary>
    /// Needs the model to exist and CurAni to be none, since it ends by playing the normal clip.
    /// </summary>
    private void InitAniClip()
    {
        AddClip(AniType.normal);
        AddClip(AniType.step);
        AddClip(AniType.idle);
        PlayAni(AniType.normal);
    }

    /// <summary>
    /// CurAni changes only after a CrossFade, so an unregistered clip or a missing model leaves the
    /// state as it was.
    /// </summary>
    public void PlayAni(AniType t)
    {
        //当前播放一样的动作则return
        if (t == CurAni)
            return;
        if (AnimationClipName.ContainsKey(t))
        {
            if (PlayerObj == null)
                return;
            PlayerObj.GetComponent<Animation>().CrossFade(AnimationClipName[t]);
            CurAni = t;
        }
    }

    /// <summary>
    /// The dictionary lookup throws if AddClip never registered a clip for t.
    /// </summary>
    public float GetAniLen(AniType t)
    {
        return PlayerObj.GetComponent<Animation>().GetClip(AnimationClipName[t]).length;
    }

    /// <summary>
    /// The clip name is UnitRes + "_" + the animName suffix. For step, a missing
    /// "&lt;UnitRes&gt;_run01" falls back to "&lt;UnitRes&gt;_step". If the final clip is not
    /// found, an error is logged and t stays unregistered.
    /// </summary>
    private void AddClip(AniType t)
    {
        var clipName = UnitRes + "_" + animName[(int)t];
        if (!ContainerSys.AniContainer.single.isExist(clipName))
        {
            if (t == AniType.step)
            {
                clipName = UnitRes + "_step";
            }
        }
        UnityEngine.AnimationClip clip = ContainerSys.AniContainer.single.GetAnimation(clipName);
        if (clip)
        {
            PlayerObj.GetComponent<Animation>().AddClip(clip, clipName);
            AnimationClipName[t] = clipName;
        }
        else
        {
            GameDebug.LogError("Can't find animation clip " + clipName);
        }
    }
    #endregion

    //设置当前交互的NPC ID
    public void SetNpcId(int npcId)
    {
        NpcId = npcId;
    }

    /// <summary>
    /// -1 until an NPC is set or triggered.
    /// </summary>
    private int NpcId = -1;
}
