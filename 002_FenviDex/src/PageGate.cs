using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using FenviDex;
using JClass;

/// <summary>
/// Root page of the town scenes (the day and night gates and the blood-brother city): it holds the
/// local city player, the town and quest NPCs, the walk points of the contents, and the camera
/// states used while the player looks at an NPC or at another player. Head info means the players'
/// name panels, the cliper the NPCs' name panels.
/// </summary>
public class PageGate : PageMgr
{
    public static PageGate obj = null;
    public static bool show_auto_popup_finish = false;
    /// <summary>
    /// True while the player is in, or on the way to, the blood-brother city.
    /// </summary>
    public static bool ChangeSceneToBloodBrother = false;
    /// <summary>
    /// Units the draw reveal (RandomBoxScene) shows; set by GetUnitScene.
    /// </summary>
    public static List<int> GetUnits = new List<int>();
    public static bool ChangeRealScene = false;
    private static bool UseRemeberPos = false;
    private static Vector3 RemeberPos = default(Vector3);

    public static bool Ready
    {
        get
        {
            // Ready needs a live gate, finished popups and only the root page open.
            return obj != null && show_auto_popup_finish && PageMgr.onlyRootPage;
        }
        set
        {
            show_auto_popup_finish = value;
        }
    }

    public CityPlayer CurPlayer { get; private set; }
    public NpcCreator CurQuestNpc;
    public Dictionary<int, NpcCreator> Npcs = new Dictionary<int, NpcCreator>();
    public Dictionary<int, NpcCreator> QuestNpcs = new Dictionary<int, NpcCreator>();
    public Dictionary<LJFunType, GameObject> Content2WalkPoint = new Dictionary<LJFunType, GameObject>();
    private Dictionary<long, CityPlayer> Players = new Dictionary<long, CityPlayer>();

    public Camera mainCamera;
    public GameObject goSkyBox;

    // Inspecting an NPC (isNpcCheck) or another player (cityPlayerCheckTemp with its copy
    // heroCheckPlayerTemp shown by heroCheckCamera).
    [HideInInspector]
    public bool isNpcCheck = false;
    [HideInInspector]
    public bool isHadInColliderState = false;
    [HideInInspector]
    public bool isHadCreateModel = false;
    [HideInInspector]
    public CityPlayer cityPlayerCheckTemp;
    [HideInInspector]
    public CityPlayer heroCheckPlayerTemp;
    [HideInInspector]
    public Camera heroCheckCamera;
    [HideInInspector]
    public Collider recordCollider;
    [HideInInspector]
    public Vector3 recordCameraPos;
    [HideInInspector]
    public Quaternion recordCameraRot;
    [HideInInspector]
    public float recordFielOfView;

    public bool IsShowPlayerHeadInfo { get; private set; }
    public bool IsShowCliper { get; private set; }

    private bool cameraDoing = false;
    private bool showOthers = true;
    private bool troopMatching = false;
    private CityBirthPoint birthPoint;
    private bool birthCameraCenter;

    // Where the copy of an inspected player stands, away from the town.
    private static readonly Vector3 CHECK_MODEL_POS = new Vector3(0f, -100f, 0f);
    private const float CHECK_CAMERA_DIST = 4f;
    private const float NPC_CAMERA_DIST = 3.5f;

    protected override void Awake()
    {
        obj = this;
        IsShowPlayerHeadInfo = true;
        IsShowCliper = true;
        base.Awake();
        // Reset on every scene load so Ready stays false until the auto popups are done.
        show_auto_popup_finish = false;
        Info.InitReplacer();
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
    }

    protected override void Start()
    {
        base.Start();
        CreateNpcs();
        // The first town load waits for the Bridge, which creates the player once the net data is in.
        if (!PageMgr.IsFirstLoadGateSence)
        {
            selfEnterAutoCreate();
        }
    }

    public void RegBirthPoint(CityBirthPoint point, bool cameraCenter)
    {
        birthPoint = point;
        birthCameraCenter = cameraCenter;
    }

    /// <summary>
    /// Builds the local player from the team leader once; it stands at the remembered position when
    /// one is kept, else at the birth point.
    /// </summary>
    public void selfEnterAutoCreate()
    {
        if (CurPlayer != null)
        {
            return;
        }
        short unitId = Info.jAccountInfo.m_sUnitID;
        JUnitInfo leader = Info.GetUnitInfoByID(unitId);
        Unit_config config = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        if (leader == null || config == null)
        {
            return;
        }
        PersonalEquip equip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(unitId);
        int equipId = equip != null ? equip.EquipID : -1;
        int equipScore = equip != null ? Info.Dict.GetUnitPersonalTotalEquipScore(equip, 0) : 0;

        Vector3 pos = birthPoint != null ? birthPoint.transform.position : Info.JustWillTriggerCBPos;
        if (UseRemeberPos)
        {
            pos = RemeberPos;
        }
        CityHeightCollider height = FindObjectOfType<CityHeightCollider>();
        if (height != null)
        {
            pos = height.AdjustPos(pos);
        }

        long accountUID = Info.jAccountInfo.m_nAccountUID;
        CurPlayer = new CityPlayer(accountUID, unitId, config.Res, (byte)leader.m_byUnitGrade, pos, Info.jAccountInfo.m_strNick, Info.GuildName,
            equipId, equipScore, ConfigMgrHelper.GetPlayerHeadInfoNameBgByEquipScroe(equipScore), Info.jAccountInfo.m_iNobilityLv, Info.RankTitleUsed, true, accountUID, true);
        CurPlayer.BindedCamera = FindObjectOfType<CityCamera>();
        if (birthCameraCenter && CurPlayer.BindedCamera != null && birthPoint != null)
        {
            // The camera keeps its offset to the birth point, now centred on the player.
            CurPlayer.BindedCamera.MoveDelta(pos - birthPoint.transform.position);
        }
        CurPlayer.ShowHeadInfo(IsShowPlayerHeadInfo);
        UseRemeberPos = false;
    }

    /// <summary>
    /// Town NPCs come from the NPC table; quest NPCs are made by the quest panel. In the
    /// blood-brother city only the NPCs marked for it stand.
    /// </summary>
    private void CreateNpcs()
    {
        ArrayList list = ConfigMgr.getInstance().getList<Npcbase_config>();
        if (list == null)
        {
            return;
        }
        foreach (Npcbase_config npc in list)
        {
            if (npc.IsQuest == 1 || Npcs.ContainsKey(npc.ID))
                continue;
            if (ChangeSceneToBloodBrother && npc.isShowInBlood != 1)
                continue;
            // NpcCreator builds a model for types 0 and 2 (by resource name) and 1 (by unit), and the
            // player's walk checks need that model.
            Unit_config uc = ConfigMgrHelper.GetUnitOrMonsterInfo(npc.card_entry);
            if (npc.Type < 0 || npc.Type > 2 || (npc.Type == 1 && ConfigMgr.getInstance().getByEntry<Unit_config>(npc.card_entry) == null))
                continue;
            string res = uc != null ? uc.Res : string.Empty;
            Npcs[npc.ID] = new NpcCreator(npc.card_entry, res, npc.cardQuality, new Vector3(npc.PosX, npc.PosY, npc.PosZ), STR.Get(npc.Name), npc.Axis, npc.Type, npc.ResName, npc);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (CurPlayer != null)
            CurPlayer.Update();
        foreach (var p in Players)
            p.Value.Update();
        foreach (var n in Npcs)
            n.Value.Update();
        foreach (var n in QuestNpcs)
            n.Value.Update();
        CheckTouchPlayer();
    }

    void LateUpdate()
    {
        if (CurPlayer != null)
            CurPlayer.LateUpdate();
        foreach (var p in Players)
            p.Value.LateUpdate();
    }

    /// <summary>
    /// A tap on another player, while the gate is focused and no camera move runs, opens that
    /// player's card.
    /// </summary>
    private void CheckTouchPlayer()
    {
        if (!Input.GetMouseButtonDown(0) || focused != this || cameraDoing || isHadCreateModel || CameraGate.IsPointerOverGameObject())
            return;
        Camera cam = Camera.main;
        if (cam == null)
            return;
        RaycastHit hit;
        if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
            return;
        HeroDataCheck hdc = hit.collider != null ? hit.collider.GetComponent<HeroDataCheck>() : null;
        if (hdc == null || hdc.AccountId == Info.jAccountInfo.m_nAccountUID)
            return;
        foreach (var p in Players)
        {
            if (p.Value.AccountId == hdc.AccountId)
            {
                CheckPlayer(p.Value, hdc, hit.collider);
                break;
            }
        }
    }

    private void CheckPlayer(CityPlayer player, HeroDataCheck hdc, Collider collider)
    {
        cityPlayerCheckTemp = player;
        recordCollider = collider;
        isNpcCheck = false;
        isHadCreateModel = true;

        // A copy of the player stands away from the town before its own camera; the town camera rests.
        heroCheckPlayerTemp = new CityPlayer(player.AccountUID, hdc.UID, hdc.ResName, hdc.UpStep, CHECK_MODEL_POS, string.Empty, hdc.GuildName,
            hdc.PerEquipID, hdc.PerEquipScore, hdc.playerNameBg, hdc.nobilityLv, hdc.rankTitle, false, hdc.AccountId, false);
        GameObject goCamera = new GameObject("HeroCheckCamera");
        heroCheckCamera = goCamera.AddComponent<Camera>();
        goCamera.transform.position = CHECK_MODEL_POS + new Vector3(0f, 1f, -CHECK_CAMERA_DIST);
        goCamera.transform.LookAt(CHECK_MODEL_POS + Vector3.up);
        if (mainCamera != null)
            mainCamera.gameObject.SetActive(false);

        Info.bUpdateMainCityData = true;
        JNetClient.Obj.GetFriendDetail_C2S(hdc.AccountId);
        if (PageClickPerson.obj == null)
        {
            PageMgr.Add("PopupClickPerson");
        }
    }

    /// <summary>
    /// Clears what an NPC or player inspection left: the camera goes back to its recorded pose and
    /// the checked collider takes taps again.
    /// </summary>
    public void RenewCheckPlayerStateData()
    {
        if (cameraDoing)
        {
            RestoreCamera();
        }
        if (recordCollider != null)
        {
            recordCollider.enabled = true;
        }
        cityPlayerCheckTemp = null;
        heroCheckPlayerTemp = null;
        isNpcCheck = false;
        isHadInColliderState = false;
        isHadCreateModel = false;
        ShowUI(true);
    }

    public bool GetCameraDoing()
    {
        return cameraDoing;
    }

    private void RecordCamera()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
        recordCameraPos = cam.transform.position;
        recordCameraRot = cam.transform.rotation;
        recordFielOfView = cam.fieldOfView;
    }

    private void RestoreCamera()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            cam.transform.position = recordCameraPos;
            cam.transform.rotation = recordCameraRot;
            cam.fieldOfView = recordFielOfView;
        }
        cameraDoing = false;
    }

    /// <summary>
    /// Turns the camera to the NPC standing at npcPos, from the player's side, and hides the
    /// name panels.
    /// </summary>
    public void OnTriggerNpc(Vector3 npcPos)
    {
        if (!cameraDoing)
        {
            RecordCamera();
        }
        isNpcCheck = true;
        LookAtNpc(npcPos, 0f);
        ShowHeadInfo(false);
        ShowCliper(false);
    }

    public void OnLeaveTriggerNpc(bool keepHidden)
    {
        if (cameraDoing)
        {
            RestoreCamera();
        }
        isNpcCheck = false;
        isHadInColliderState = false;
        if (recordCollider != null)
        {
            recordCollider.enabled = true;
        }
        if (!keepHidden)
        {
            ShowHeadInfo(true);
            ShowCliper(true);
            ShowUI(true);
        }
    }

    /// <summary>
    /// The quest talk camera: close on the quest NPC at its configured camera height.
    /// </summary>
    public void OnTriggerTalkCamera(Npcbase_config npc)
    {
        if (!cameraDoing)
        {
            RecordCamera();
        }
        if (CurPlayer != null && CurPlayer.DoingNav)
        {
            CurPlayer.Stop();
        }
        LookAtNpc(new Vector3(npc.PosX, npc.PosY, npc.PosZ), npc.CameraHeight);
        ShowHeadInfo(false);
        ShowCliper(false);
        ShowUI(false);
    }

    public void OnLeaveTalkCamera()
    {
        RestoreCamera();
        if (CurQuestNpc != null)
        {
            CurQuestNpc.PlayAnimation(NpcCreator.AniType.normal);
        }
        ShowHeadInfo(true);
        ShowCliper(true);
        ShowUI(true);
    }

    private void LookAtNpc(Vector3 npcPos, float height)
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
        Vector3 from = CurPlayer != null ? CurPlayer.Pos : cam.transform.position;
        Vector3 dir = from - npcPos;
        dir.y = 0;
        if (dir.sqrMagnitude < 0.0001f)
            dir = Vector3.back;
        Vector3 target = npcPos + Vector3.up * (height > 0f ? height : 1f);
        cam.transform.position = target + dir.normalized * NPC_CAMERA_DIST;
        cam.transform.LookAt(target);
        cameraDoing = true;
    }

    public void MovePlayer(Vector3 pos, DestReachedCallBack cb)
    {
        if (CurPlayer == null)
        {
            return;
        }
        CurPlayer.DestCB = cb;
        CurPlayer.MoveTo(pos, false);
    }

    public void ShowHeadInfo(bool show)
    {
        IsShowPlayerHeadInfo = show;
        if (CurPlayer != null)
            CurPlayer.ShowHeadInfo(show);
        foreach (var p in Players)
            p.Value.ShowHeadInfo(show && showOthers);
    }

    public void ShowCliper(bool show)
    {
        IsShowCliper = show;
        foreach (var n in Npcs)
            n.Value.ShowHeadInfo(show);
        foreach (var n in QuestNpcs)
            n.Value.ShowHeadInfo(show);
    }

    public void ShowOthers(bool show)
    {
        showOthers = show;
        foreach (var p in Players)
        {
            p.Value.Show(show);
            p.Value.ShowHeadInfo(show && IsShowPlayerHeadInfo);
        }
    }

    public void ShowUI(bool show)
    {
        if (PageMainUi.obj != null)
        {
            PageMainUi.obj.gameObject.SetActive(show);
        }
    }

    public void SetTroopMatchingState(bool matching)
    {
        troopMatching = matching;
    }

    public void SetUseRemeberPosData(bool use)
    {
        UseRemeberPos = use;
        if (use && CurPlayer != null)
        {
            RemeberPos = CurPlayer.Pos;
        }
    }

    public void RemovePlayersWithOutSelf()
    {
        foreach (var p in Players)
        {
            p.Value.Release();
        }
        Players.Clear();
        cityPlayerCheckTemp = null;
    }

    /// <summary>
    /// Refreshes the local player's nobility, rank title and name frame.
    /// </summary>
    public void ChangePlayerHeadInfo()
    {
        if (CurPlayer == null)
        {
            return;
        }
        string nobility = ConfigMgrHelper.GetNobilityName(Info.jAccountInfo.m_iNobilityLv);
        CurPlayer.RefreshPlayerHeaderInfo((int)EMainPlayerRefeshType.NOBLITY, nobility);
        CurPlayer.RefreshPlayerHeaderInfo((int)EMainPlayerRefeshType.RANKTITLE, Info.RankTitleUsed.ToString());
        PersonalEquip equip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(Info.jAccountInfo.m_sUnitID);
        int equipScore = equip != null ? Info.Dict.GetUnitPersonalTotalEquipScore(equip, 0) : 0;
        CurPlayer.RefreshPlayerHeaderInfo((int)EMainPlayerRefeshType.NAMEBG, ConfigMgrHelper.GetPlayerHeadInfoNameBgByEquipScroe(equipScore));
    }

    /// <summary>
    /// Rebuilds the local player's model after the team leader changed.
    /// </summary>
    public void LocalPlayerRefreshAvatar()
    {
        int equipId, equipGrade;
        Unit_config config;
        JUnitInfo leader;
        if (CurPlayer == null || !GetLeaderLook(out leader, out config, out equipId, out equipGrade))
            return;
        CurPlayer.RefreshAvatar(leader.m_sUnitID, config.Res, (byte)leader.m_byUnitGrade, equipId, equipGrade);
        CurPlayer.ShowHeadInfo(IsShowPlayerHeadInfo);
    }

    public void ChangeCityPalyerWeapon()
    {
        int equipId, equipGrade;
        Unit_config config;
        JUnitInfo leader;
        if (CurPlayer == null || !GetLeaderLook(out leader, out config, out equipId, out equipGrade))
            return;
        CurPlayer.ChangeCityPalyerWeapon(leader.m_sUnitID, config.Res, (byte)leader.m_byUnitGrade, equipId, equipGrade);
    }

    private bool GetLeaderLook(out JUnitInfo leader, out Unit_config config, out int equipId, out int equipGrade)
    {
        short unitId = Info.jAccountInfo.m_sUnitID;
        leader = Info.GetUnitInfoByID(unitId);
        config = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        PersonalEquip equip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip(unitId);
        equipId = equip != null ? equip.EquipID : -1;
        equipGrade = equip != null ? Info.Dict.GetUnitPersonalEquipGrade(equip.EquipID, Info.Dict.GetUnitPersonalTotalEquipScore(equip, 0)) : 0;
        return leader != null && config != null;
    }

    /// <summary>
    /// Plays the reveal of newly got units.
    /// </summary>
    public void GetUnitScene(List<int> units)
    {
        GetUnits = units;
        if (RandomBoxScene.single != null)
        {
            RandomBoxScene.single.StartAnimation();
        }
    }

    /// <summary>
    /// Leaves the blood-brother city for the town gate when in it, else goes there.
    /// </summary>
    public void ChangeToBloodBrotherScene()
    {
        ChangeRealScene = true;
        if (ChangeSceneToBloodBrother)
        {
            ChangeSceneToBloodBrother = false;
            PageMgr.LoadScene(PageMgr.GateScene, string.Empty);
        }
        else
        {
            ChangeSceneToBloodBrother = true;
            PageMgr.LoadScene("XueMeng_01", string.Empty);
        }
    }

    /// <summary>
    /// The list requests of the town contents go to the server; the rest is the page manager's.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "guild_list_req":
                JNetClient.Obj.GuildList_REQ();
                break;
            case "abyss_list_req":
                JNetClient.Obj.AbyssList_REQ();
                break;
            case "prem_dim_pull_list_req":
                JNetClient.Obj.PremDimPullList_REQ();
                break;
            default:
                base.ExcuteCommand(cmd);
                break;
        }
    }

    protected override void OnDestroy()
    {
        // The position is kept for the next town load unless a real scene change takes the player away.
        if (CurPlayer != null)
        {
            UseRemeberPos = !ChangeRealScene;
            RemeberPos = CurPlayer.Pos;
            CurPlayer.Release();
            CurPlayer = null;
        }
        ChangeRealScene = false;
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
        JDRChatClient.single.EnterCity(false, 1);

        RemovePlayersWithOutSelf();
        foreach (var n in Npcs)
            n.Value.Release();
        Npcs.Clear();
        foreach (var n in QuestNpcs)
            n.Value.Release();
        QuestNpcs.Clear();
    }
}
