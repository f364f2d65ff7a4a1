/*
 * Shows one hero model wearing a chosen weapon on a 3D preview rig, with labels for its unit,
 * weapon id and grade, so weapon effects can be inspected. Awake builds or reuses the rig, turns
 * on its camera and hides the PageGate header and clipper, which OnDestroy shows again. Start,
 * OnClickUpdate and OnClickNext all go through RereshRoleWeaponInfo. That method resets the rig,
 * refreshes the three labels and asks RefHeroCamera to create five models, one for each index from
 * 0 to 4. OnClickUpdate refreshes only after the weapon id is checked against PerEquip_config and
 * found to belong to unitId.
 */
using System;
using JClass;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FastBuf;
using Object = UnityEngine.Object;

public class PopupHeroWeaponEffEditor : PageTiny
{
    /// <summary>
    /// Rig component, built once in InitHeroCamera; OnDestroy destroys its whole GameObject.
    /// </summary>
    private HeroCheckCameraAction _heroCheckAcrion;
    /// <summary>
    /// Camera taken from the rig; it is activated in InitHeroCamera and RefHeroCamera and
    /// deactivated in OnDestroy.
    /// </summary>
    private Camera _cameraHeroCheck;
    private Collider _heroCollider;
    private GameObject _objHeroParent;

    /// <summary>
    /// Set in OnEnable; OnDestroy clears it only while it still points to this instance, so a newer
    /// instance's reference is kept.
    /// </summary>
    public static PopupHeroWeaponEffEditor obj = null;
    public UnityEngine.UI.Button _btnHeroClick;

    /// <summary>
    /// Passed to model creation and shown in the heroGrade label.
    /// </summary>
    public int unitGrade = 0;
    public int unitId = 1;

    /// <summary>
    /// PerEquip_config entry id; OnClickUpdate accepts it only when that entry's UnitID equals
    /// unitId.
    /// </summary>
    public int unitWeaponId = 501;

    /// <summary>
    /// Uniform scale applied to each created model and, through CommonFun, to its particles.
    /// </summary>
    public float unitScale = 2.5f;
    [HideInInspector]
    public int unitEffGrade = 2;


    protected override void Awake()
    {
        base.Awake();

        InitHeroCamera();
        ShowConmonFrame(false);
        // Awake runs after the serialized values are loaded, so these two assignments override
        // whatever the inspector held.
        unitId = 1;
        unitWeaponId = 501;
        // Hidden while this page exists and shown again in OnDestroy.
        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(false);
            PageGate.obj.ShowCliper(false);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_cameraHeroCheck != null)
        {
            _cameraHeroCheck.gameObject.SetActive(false);
        }

        if (_heroCheckAcrion != null)
        {
            Destroy(_heroCheckAcrion.gameObject);
        }

        if (obj == this)
        {
            obj = null;
        }
        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(true);
            PageGate.obj.ShowCliper(true);
        }
    }
    protected override void Start()
    {
        base.Start();
        RereshRoleWeaponInfo();
    }

    private void OnEnable()
    {
        obj = this;
    }

    // Update is called once per frame
    public void Update()
    {

    }

    private void InitHeroCamera()
    {
        // The rig is built only on the first call; later calls just reactivate the camera and
        // reset the rig.
        if (_heroCheckAcrion == null)
        {
            GameObject objPrefab = UIContainer.single.Get("obj_Herorole_check");
            GameObject objHeroRoleCheck = ContainerSys.ContainerMonitor.Instantiate<GameObject>(objPrefab);
            objHeroRoleCheck.name = "obj_Herorole_check";

            // Child lookups by name return null when the prefab lacks that child, and the
            // following member access then throws.
            _objHeroParent = objHeroRoleCheck.transform.FindChild("obj_hero_parent").gameObject;
            _heroCheckAcrion = objHeroRoleCheck.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
            // Fixed local offsets place the hero parent and the click collider inside the
            // instantiated rig.
            _heroCheckAcrion.goHeroParent.transform.localPosition = new Vector3(8.34f, 0, 0);
            _heroCheckAcrion.goHeroParent.transform.localScale = new Vector3(1f, 1f, 1f);
            _heroCollider = objHeroRoleCheck.transform.FindChild("Collider").GetComponent<Collider>();
            _heroCollider.GetComponent<Transform>().localPosition = new Vector3(3f, 1.75f, 0);
            Vector3 vecBossCamera = _cameraHeroCheck.transform.localPosition;
            _cameraHeroCheck.transform.localPosition = new Vector3(vecBossCamera.x, vecBossCamera.y, vecBossCamera.z);
        }
        _cameraHeroCheck.gameObject.SetActive(true);
        _heroCheckAcrion.DestroyGoHeroTeamLenus(false);
    }

    private void OnClickBtnHero()
    {

    }

    public void RereshRoleWeaponInfo()
    {
        // Same rig reset that InitHeroCamera performs, run before the five new models are created.
        _heroCheckAcrion.DestroyGoHeroTeamLenus(false);

        // The unit config supplies the STR key for the hero name label.
        FastBuf.Unit_config unit_config = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitId);
        transform.Find("heroName").GetComponent<Text>().text = "英雄：" + STR.Get(unit_config.Prefixes);
        transform.Find("wqName").GetComponent<Text>().text = "武器id：" + unitWeaponId;
        transform.Find("heroGrade").GetComponent<Text>().text = "阶数：" + unitGrade;

        // The loop index is passed twice to CreatHeroWithPersonalEquipForUIGrade; for example, i =
        // 3 passes 3 and 3.
        for (int i = 0; i < 5; i++)
        {
            RefHeroCamera(i);
        }
    }

    private void RefHeroCamera(int index)
    {
        // Fallback rig creation. Unlike InitHeroCamera, it sets neither _objHeroParent, the
        // collider nor the offsets.
        if (_heroCheckAcrion == null)
        {
            GameObject objPrefab = UIContainer.single.Get("obj_Herorole_check");
            GameObject objHeroRoleCheck = ContainerSys.ContainerMonitor.Instantiate<GameObject>(objPrefab);
            objHeroRoleCheck.name = "obj_Herorole_check";
            _heroCheckAcrion = objHeroRoleCheck.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
        }

        // When this returns null, the model setup is skipped, but the camera is still activated
        // below.
        GameObject goHero = _heroCheckAcrion.CreatHeroWithPersonalEquipForUIGrade(unitId, unitGrade, unitWeaponId, index, index, false);
        if (goHero != null)
        {
            // The model is turned 180° around Y, scaled together with its particles, placed at its
            // parent's origin and given the normal animation.
            goHero.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
            goHero.transform.localScale = new Vector3(unitScale, unitScale, unitScale);
            CommonFun.SetUnitRoleParticleScale(goHero, unitScale);
            goHero.transform.localPosition = Vector3.zero;
            _heroCheckAcrion.PlayAni(HeroCheckCameraAction.AniType.normal, goHero, unitId, true);
        }
        _cameraHeroCheck.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs two checks, and each one stops with a system message. Example: unitWeaponId 501 passes
    /// when its config exists and has UnitID 1 while unitId is 1.
    /// </summary>
    public void OnClickUpdate()
    {
        PerEquip_config perEquip_config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(unitWeaponId);
        if (perEquip_config == null)
        {
            PageMgr.AddSystemMessage("武器id 错误", string.Empty, string.Empty, string.Empty);
            return;
        }

        if (perEquip_config.UnitID != unitId)
        {
            PageMgr.AddSystemMessage("武器id 错误,与英雄id 不匹配", string.Empty, string.Empty, string.Empty);
            return;

        }

        RereshRoleWeaponInfo();
    }

    public void OnDisable()
    {

    }

    public void OnClickClose()
    {
        PageMgr.RemoveTop();
    }

    /// <summary>
    /// Refreshes with the current fields and skips the weapon checks that OnClickUpdate makes.
    /// </summary>
    public void OnClickNext()
    {
        RereshRoleWeaponInfo();
    }
}
