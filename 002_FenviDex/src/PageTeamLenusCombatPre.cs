/*
 * Shows the screen before a three-versus-three battle: six hero models (three per side), a VS
 * badge, and a countdown that starts the battle when it reaches zero. Awake builds the shared
 * hero-viewing camera object and hides the countdown widgets. The opener then sets isTest and
 * testType and calls ShowAllTeamHeroModel. That call starts the countdown through ShowRemainInfo
 * and places each hero through RefHeroCamera or RefHeroCameraForTest. Update ticks the countdown
 * every frame, and OnDestroy turns the camera off and destroys the viewer object. The static obj
 * points at the instance that was most recently enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FastBuf;

public class PageTeamLenusCombatPre : PageTiny
{
    /// <summary>
    /// Set by the opener before ShowAllTeamHeroModel. When true, heroes come from the local
    /// account's fight team instead of the server's match lists.
    /// </summary>
    public bool isTest = false;
    Text txt_remain_time;
    Image img_vs;
    Image img_remain_bg;
    /// <summary>
    /// Created once (in InitHeroCamera, or lazily by either RefHeroCamera method) and reused for
    /// every hero placed on this page.
    /// </summary>
    HeroCheckCameraAction _heroCheckAcrion;
    Camera _cameraHeroCheck;
    UnityEngine.Collider _heroCollider;
    GameObject _objHeroParent;
    const float soundVolume = 1.6f;

    public Button _btnHeroClick;

    /// <summary>
    /// Any value above zero makes RealStartBattle pop the page, whatever isTest says. The manager
    /// passes -1 for a real match and 1 for a test.
    /// </summary>
    public int testType = -1;
    /// <summary>
    /// Slot transforms p0 to p2 under BlueTeam and RedTeam, filled in Awake in child order.
    /// </summary>
    List<Transform> blueListPos = new List<Transform>();
    List<Transform> redListPos = new List<Transform>();

    public static PageTeamLenusCombatPre obj = null;

    /// <summary>
    /// Countdown state. m_limitSec stays -1 until ShowRemainInfo sets it, and that -1 keeps
    /// UpdateRemainTime idle. m_timeMatchingStart is the realtime clock when the countdown began,
    /// and m_remainSec is the last number shown.
    /// </summary>
    float m_timeMatchingStart = -1.0f;
    int m_limitSec = -1;
    protected int m_remainSec = -1;


    protected override void Awake()
    {
        base.Awake();
        // Builds the hero viewer here, so the RefHeroCamera methods later find it with its hero
        // parent and collider already positioned.
        InitHeroCamera();
        ShowConmonFrame(false);

        txt_remain_time = transform.Find("txt_remain_time").GetComponent<Text>();
        img_remain_bg = transform.Find("img_remain_bg").GetComponent<Image>();
        img_vs = transform.Find("img_vs").GetComponent<Image>();

        // Expects children p0, p1 and p2 under both BlueTeam and RedTeam in the page prefab.
        for (int i = 0; i < 3; i++)
        {
            Transform blueListTemp = transform.Find("BlueTeam/p" + i).transform;
            blueListPos.Add(blueListTemp);

        }
        for (int i = 0; i < 3; i++)
        {
            Transform redListTemp = transform.Find("RedTeam/p" + i).transform;
            redListPos.Add(redListTemp);
        }



        // While this page is up, the gate page's head info and clipper are hidden, but only if a
        // gate page exists.
        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(false);
            PageGate.obj.ShowCliper(false);
        }
        // These stay hidden until ShowRemainInfo starts the countdown.
        img_vs.gameObject.SetActive(false);
        img_remain_bg.gameObject.SetActive(false);
        txt_remain_time.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Turns the camera off before the viewer object that owns the hero models is destroyed.
        if (_cameraHeroCheck != null)
        {
            _cameraHeroCheck.gameObject.SetActive(false);
        }
        if (_heroCheckAcrion != null)
        {
            Destroy(_heroCheckAcrion.gameObject);
        }

        // Clears the static reference only if it still points here, so another instance that
        // registered in OnEnable keeps it.
        if (obj == this)
        {
            obj = null;
        }

        if (PageGate.obj != null)
        {
        }
    }

    protected override void Start()
    {
        base.Start();


    }


    void OnEnable()
    {
        obj = this;
    }

    public void Update()
    {
        UpdateRemainTime();
    }


    /// <summary>
    /// Runs every frame. It works out the whole seconds left from realtime elapsed since
    /// ShowRemainInfo, and only acts when that number changes.
    /// </summary>
    private void UpdateRemainTime()
    {
        if (m_limitSec < 0)
        {
            return;
        }

        // Subtracting 0.9999 before rounding up turns elapsed time into whole seconds passed. For
        // example, 0.5 s gives 0, 1.0 s gives 1 and 2.3 s gives 2.
        int time = Mathf.CeilToInt(Time.realtimeSinceStartup - m_timeMatchingStart - 0.9999f);
        // Clamped at zero. With a limit of 7 and 3.4 s elapsed, time is 3 and remainSec is 4.
        int remainSec = Mathf.Max(0, Mathf.CeilToInt(m_limitSec - time));
        // Skips frames within the same second, so the tick sound and text update happen once per
        // second.
        if (m_remainSec == remainSec)
        {
            return;
        }

        m_remainSec = remainSec;

        ContainerSys.SoundContainer.single.Play("count", 1.0f, false);
        txt_remain_time.text = m_remainSec.ToString();

        // m_remainSec then stays 0, so every later frame returns at the equality check and the
        // battle starts once per countdown.
        if (m_remainSec == 0)
        {
            RealStartBattle();
        }
    }

    /// <summary>
    /// A positive testType pops the page. Otherwise a non-test run starts the TeamLenus battle, and
    /// a test run with testType of zero or less also pops the page.
    /// </summary>
    public void RealStartBattle()
    {
        if (testType > 0)
        {
            PageMgr.RemoveTop();
        }
        else if (!isTest)
        {
            Info.StartBattle(PartyType.TeamLenus);
        }
        else
        {
            PageMgr.RemoveTop();
        }
    }

    #region 初始化武将
    /// <summary>
    /// Creates the viewer object from the UI prototype only when none exists yet. It finds the hero
    /// parent, the action component and its camera, and sets fixed local positions for the hero
    /// parent and collider.
    /// </summary>
    void InitHeroCamera()
    {
        if (_heroCheckAcrion == null)
        {
            GameObject cameraPrototype = UIContainer.single.Get("obj_Hero_team_lenus_Pos_forcambat");
            GameObject cameraObj = ContainerSys.ContainerMonitor.Instantiate(cameraPrototype);
            cameraObj.name = "obj_hero_check_teamlenus_role";
            _objHeroParent = cameraObj.transform.FindChild("obj_hero_parent").gameObject;

            _heroCheckAcrion = cameraObj.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;

            _heroCheckAcrion.goHeroParent.transform.localPosition = new Vector3(8.34f, 0f, 0f);
            _heroCheckAcrion.goHeroParent.transform.localScale = new Vector3(1f, 1f, 1f);


            _heroCollider = cameraObj.transform.FindChild("Collider").GetComponent<Collider >();
            _heroCollider.GetComponent<Transform>().localPosition = new Vector3(3f, 1.75f, 0);

            Vector3 trans = _cameraHeroCheck.transform.localPosition;
            _cameraHeroCheck.transform.localPosition = new Vector3(trans.x, trans.y, trans.z);

        }
        // Runs on every call, including when the viewer already existed, so the camera is active
        // and DestroyGoHeroTeamLenus(false) is called each time.
        _cameraHeroCheck.gameObject.SetActive(true);
        _heroCheckAcrion.DestroyGoHeroTeamLenus(false);
    }
    #endregion

    #region 关于点击武将模型相关
    private void OnClickBtnHero()
    {

    }
    #endregion

    /// <summary>
    /// 更新页面信息
    /// </summary>
    public void ShowRemainInfo()
    {
        // Reads the ready time from the first static_var_config entry. If that entry is not a
        // static_var_config, the cast gives null and the limit falls back to 7 seconds.
        static_var_config staticConfig = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (staticConfig != null)
        {
            this.m_limitSec = staticConfig.Lenus33ReadyTime;
        }
        else
        {
            this.m_limitSec = 7;
        }
        // Shows the full limit and records the start time. On the first frames UpdateRemainTime
        // computes the same value (7 for a 7-second limit) and stays silent until a second has
        // passed.
        m_remainSec = m_limitSec;
        m_timeMatchingStart = Time.realtimeSinceStartup;
        txt_remain_time.text = m_remainSec.ToString();

        this.img_vs.gameObject.SetActive(true);
        this.img_remain_bg.gameObject.SetActive(true);
        this.txt_remain_time.gameObject.SetActive(true);
    }


    /// <summary>
    /// 模拟队伍排布 在页面上创建武将模型
    /// </summary>
    public void ShowAllTeamHeroModel()
    {
        // Starts the countdown before the models are placed, so the timer runs from the moment the
        // heroes appear.
        ShowRemainInfo();
        int index = 0;
        // Slot indexes 0 to 2 hold the player's own side and 3 to 5 hold the other side. Each
        // index picks a rotation in the RefHeroCamera methods.
        if (isTest)
        {
            for (int i = 0; i < 3; i++)
            {
                var jUnitInfo = Info.GetUnitInfo(Info.jAccountInfo.RealyFightTeam[i]);
                RefHeroCameraForTest(jUnitInfo, index);
                index += 1;
            }
            for (int i = 0; i < 3; i++)
            {
                // The test mirrors the local team: slots 3, 4 and 5 get team entries 2, 1 and 0,
                // so the same three heroes face each other in reverse order.
                long indexEventID = Info.jAccountInfo.RealyFightTeam[2 - i];
                var jUnitInfo = Info.GetUnitInfo(indexEventID);
                RefHeroCameraForTest(jUnitInfo, index);
                index += 1;
            }
        }
        else
        {
            // The player's own colour, set by the manager from the fight-start data, decides which
            // list fills slots 0 to 2.
            switch (PageTeamLenusManager.single.mTeamColorType)
            {
                case PageTeamLenusManager.TeamColorType.Blue:
                    for (int i = 0; i < PageTeamLenusManager.single.teamLenusStartBlueInfo.Count; i++)
                    {
                        // Only the first unit of each player's unit list is shown, one hero per
                        // player.
                        var unitTemp = PageTeamLenusManager.single.teamLenusStartBlueInfo[i].m_listUnitList.Units[0];
                        RefHeroCamera(unitTemp, index);
                        index += 1;
                    }
                    // Reset to 3 so the other side always starts at slot 3, even if the first list
                    // had fewer than three entries.
                    index = 3;
                    for (int i = 0; i < PageTeamLenusManager.single.teamLenusStartRedInfo.Count; i++)
                    {
                        var unitTemp = PageTeamLenusManager.single.teamLenusStartRedInfo[i].m_listUnitList.Units[0];
                        RefHeroCamera(unitTemp, index);
                        index += 1;
                    }
                    break;
                case PageTeamLenusManager.TeamColorType.Red:
                    for (int i = 0; i < PageTeamLenusManager.single.teamLenusStartRedInfo.Count; i++)
                    {
                        var unitTemp = PageTeamLenusManager.single.teamLenusStartRedInfo[i].m_listUnitList.Units[0];
                        RefHeroCamera(unitTemp, index);
                        index += 1;
                    }
                    index = 3;
                    for (int i = 0; i < PageTeamLenusManager.single.teamLenusStartBlueInfo.Count; i++)
                    {
                        var unitTemp = PageTeamLenusManager.single.teamLenusStartBlueInfo[i].m_listUnitList.Units[0];
                        RefHeroCamera(unitTemp, index);
                        index += 1;
                    }
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    ///测试用的创建武将模型
    /// </summary>
    /// <param name="jUnitInfo"></param>
    /// <param name="index"></param>
    void RefHeroCameraForTest(JClass.JUnitInfo jUnitInfo, int index)
    {
        // Builds the viewer lazily if InitHeroCamera has not run. This path does not set the hero
        // parent or collider positions.
        if (_heroCheckAcrion == null)
        {
            GameObject cameraPrototype = UIContainer.single.Get("obj_Hero_team_lenus_Pos_forcambat");
            GameObject cameraObj = ContainerSys.ContainerMonitor.Instantiate(cameraPrototype);
            cameraObj.name = "obj_hero_check_teamlenus_role";

            _heroCheckAcrion = cameraObj.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
        }
        // In test mode the personal equipment and its score come from the local account's
        // exclusive bag, looked up by unit ID.
        PersonalEquip _personalEquip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip((short)jUnitInfo.m_sUnitID);
        int score = Info.Dict.GetUnitPersonalTotalEquipScore(_personalEquip);
        GameObject heroObj = _heroCheckAcrion.CreatHeroWithPersonalEquipForUI(
            (short)jUnitInfo.m_sUnitID,
            (byte)jUnitInfo.m_byUnitGrade,
            _personalEquip.EquipID, score,
            index, false);
        // Posing happens only if a model was created and a Lenus33DiffPos_config entry exists for
        // the unit. Otherwise the model keeps whatever transform creation gave it.
        if (heroObj != null)
        {
            var conf = ConfigMgr.getInstance().getByEntry<Lenus33DiffPos_config>((short)jUnitInfo.m_sUnitID);
            if (conf != null)
            {
                // Each slot 0 to 5 uses its own yaw from EAy0 to EAy5, and any other index falls
                // back to EAy0.
                if (index == 0)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy0, 0));
                }
                else if (index == 1)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy1, 0));
                }
                else if (index == 2)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy2, 0));
                }
                else if (index == 3)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy3, 0));
                }
                else if (index == 4)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy4, 0));
                }
                else if (index == 5)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy5, 0));
                }
                else
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy0, 0));

                }
                // Uniform scale from config. Particles are scaled by the same x value, and the
                // model is centred on its parent before its configured animation plays.
                heroObj.transform.localScale = new Vector3(conf.Scale, conf.Scale, conf.Scale);
                CommonFun.SetUnitRoleParticleScale(heroObj, heroObj.transform.localScale.x);
                heroObj.transform.localPosition = Vector3.zero;
                _heroCheckAcrion.PlayAni(
                (HeroCheckCameraAction.AniType)conf.UintAni,
                heroObj, (int)jUnitInfo.m_sUnitID);
            }
        }
        // The camera is activated whether or not a model was created.
        _cameraHeroCheck.gameObject.SetActive(true);
    }

    /// <summary>
    ///生产真实战斗时候用到的武将模型
    /// </summary>
    /// <param name="jUnitInfo"></param>
    /// <param name="index"></param>
    void RefHeroCamera(JClass.JUnitInfo jUnitInfo, int index)
    {
        // Same as RefHeroCameraForTest, except for where the equipment data comes from.
        if (_heroCheckAcrion == null)
        {
            GameObject cameraPrototype = UIContainer.single.Get("obj_Hero_team_lenus_Pos_forcambat");
            GameObject cameraObj = ContainerSys.ContainerMonitor.Instantiate(cameraPrototype);
            cameraObj.name = "obj_hero_check_teamlenus_role";

            _heroCheckAcrion = cameraObj.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
        }
        // Equipment ID and score come from the unit info sent in the fight-start data, not from
        // the local bag, so other players' heroes show their own gear.
        GameObject heroObj = _heroCheckAcrion.CreatHeroWithPersonalEquipForUI(
            (short)jUnitInfo.m_sUnitID,
            (byte)jUnitInfo.m_byUnitGrade,
             jUnitInfo.PersonalEquipId,
            jUnitInfo.PersonalEquipScore,
            index, false);
        if (heroObj != null)
        {
            var conf = ConfigMgr.getInstance().getByEntry<Lenus33DiffPos_config>((short)jUnitInfo.m_sUnitID);
            if ( conf != null)
            {
                // Slot-to-yaw mapping as in the test version: slots 0 to 5 use EAy0 to EAy5, and
                // other indexes use EAy0.
                if (index == 0)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy0, 0));
                }
                else if (index == 1)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy1, 0));
                }
                else if (index == 2)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy2, 0));
                }
                else if (index == 3)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy3, 0));
                }
                else if (index == 4)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy4, 0));
                }
                else if (index == 5)
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy5, 0));
                }
                else
                {
                    heroObj.transform.localRotation = Quaternion.Euler(new Vector3(0, conf.EAy0, 0));

                }
                heroObj.transform.localScale = new Vector3(conf.Scale, conf.Scale, conf.Scale);
                CommonFun.SetUnitRoleParticleScale(heroObj, heroObj.transform.localScale.x);
                heroObj.transform.localPosition = Vector3.zero;
                _heroCheckAcrion.PlayAni(
                (HeroCheckCameraAction.AniType)conf.UintAni,
                heroObj, (int)jUnitInfo.m_sUnitID);
            }
        }
        _cameraHeroCheck.gameObject.SetActive(true);
    }
}
