/*
 * Drives the result page shown after a team Lenus battle or a PK battle, including a 3D stage that
 * displays hero models. Awake builds the hero stage through InitHeroCamera, looks up every text
 * and button by path, and hides the gate page's head info. The caller then picks a ShowResultPanel
 * overload. The team version uses PageTeamLenusManager captains and team colour, shows the gained
 * score, offers a rematch only to the own team's captain and shows one model per teammate. The PK
 * version uses Info.PKUsers, lists money rewards, hides the score and the rematch button, and
 * shows one model of the local player. Both buttons schedule a gate scene load 0.5 seconds later,
 * and OnDestroy hides the stage camera and destroys the stage object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JClass;
using FenviDex;
using ContainerSys;
using XNet.Libs.Utility;
using FastBuf;



public class PageTeamLenusBattleResult : PageTiny
{
    /// <summary>
    /// Same instance handle pattern: OnEnable sets it, and OnDestroy clears it only while it still
    /// refers to this page.
    /// </summary>
    public static PageTeamLenusBattleResult obj = null;

    public bool isTest = false;

    #region 英雄检视

    /// <summary> HeroCheck相机动画 </summary>
    HeroCheckCameraAction _heroCheckAcrion;
    /// <summary> 英雄检视相机 </summary>
    Camera _cameraHeroCheck;
    Collider _heroCollider;
    /// <summary> 英雄父节点 </summary>
    GameObject _objHeroParent;
    #endregion

    private Text txt_team_win_title;
    private Text txt_team_win_captain_name;
       
    private Text txt_result_win_desc;
    private Text txt_result_lose_desc;

    private Text txt_get_score_desc;
    private Text txt_get_score_value;

    private Text txt_get_reward;

    private Button BtnReturn;
    private Button BtnReChllenge;
  
    protected override void Awake()
    {
        base.Awake();

        // The stage is built before the texts are looked up; RefHeroCamera relies on
        // _heroCheckAcrion and _cameraHeroCheck being set.
        InitHeroCamera();

        ShowConmonFrame(false);

        txt_team_win_title = this.transform.Find("Board/txt_team_win_title").GetComponent<Text>();
        txt_team_win_captain_name = this.transform.Find("Board/txt_team_win_captain_name").GetComponent<Text>();

        txt_result_win_desc = this.transform.Find("Board/txt_result_win_desc").GetComponent<Text>();
        txt_result_lose_desc = this.transform.Find("Board/txt_result_lose_desc").GetComponent<Text>();

        txt_get_score_desc = this.transform.Find("Board/txt_get_score_desc").GetComponent<Text>();
        txt_get_score_value = this.transform.Find("Board/txt_get_score_value").GetComponent<Text>();

        txt_get_reward = this.transform.Find("Board/txt_get_reward").GetComponent<Text>();
        BtnReChllenge = this.transform.Find("Board/BtnReChallenge").GetComponent<Button>();
        BtnReturn = this.transform.Find("Board/BtnReturn").GetComponent<Button>();

        BtnReturn.onClick.AddListener(() =>
        {
            OnClickReturn();
        });

        BtnReChllenge.onClick.AddListener(() =>
        {
            OnClickReChallenge();
        });

        // When a gate page exists, its head info and cliper are hidden here and hidden again in
        // OnDestroy.
        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(false);
            PageGate.obj.ShowCliper(false);
        }   
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The camera belongs to the instantiated stage; it is deactivated before the stage object
        // holding the camera action is destroyed.
        if (_cameraHeroCheck != null)
            _cameraHeroCheck.gameObject.SetActive(false);

        if (_heroCheckAcrion != null)
            UnityEngine.Object.Destroy(_heroCheckAcrion.gameObject);

        if (obj == this)
            obj = null;

        if (PageGate.obj != null)
        {
            PageGate.obj.ShowHeadInfo(false);
            PageGate.obj.ShowCliper(false);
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
    public void OnClickReturn()
    {
        
        // Return depends on the dungeon type. TEAMLENUS changes gate and loads the gate scene with
        // "open_team_lenus_raid"; PK terminates the battle and loads the gate scene with an empty
        // command. Any other type does nothing, and this branch never removes the page itself.
        if (XSingleton<WorldView>.S.DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.TEAMLENUS)//队伍乐袋
        {
            CoroutineMgr.single.PerformAfterSeconds(0.5f, () =>
            {
                XSingleton<JDRAppliaction>.S.ChangeGate(null);
                PageMgr.LoadScene(PageMgr.GateScene, "open_team_lenus_raid");
            });



        }
        else if (XSingleton<WorldView>.S.DunType == TalnoTec.IXRANOWorld.CommonData.EDunType.PK)//匹配乐袋
        {
            CoroutineMgr.single.PerformAfterSeconds(0.5f, () =>
            {
                XSingleton<JDRAppliaction>.S.TerminateBattle();
                PageMgr.LoadScene(PageMgr.GateScene, string.Empty);

            });

        }
        
    }

    public void OnClickReChallenge()
    {
        // The load is only scheduled, and RemoveTop runs at once, so the callback fires 0.5
        // seconds after the page is gone; it touches only singletons, not this page's fields.
        CoroutineMgr.single.PerformAfterSeconds(0.5f, () =>
       {
           XSingleton<JDRAppliaction>.S.ChangeGate(null);
           PageMgr.LoadScene(PageMgr.GateScene, "open_team_lenus_team_ready_raid");

       });
        PageMgr.RemoveTop();

    }


    /// <summary> 初始化英雄相机 </summary>
    void InitHeroCamera()
    {
        // The stage is created at most once per page; later calls only reactivate the camera and
        // call DestroyGoHeroTeamLenus(false).
        if (_heroCheckAcrion == null)
        {
            GameObject goHeroCheck = UIContainer.single.Get("obj_Hero_team_lenus_Pos_forcambat");
            GameObject goHeroCheckCopy = ContainerMonitor.Instantiate(goHeroCheck);

            goHeroCheckCopy.name = "obj_hero_check_teamlenus_role";
            _objHeroParent = goHeroCheckCopy.transform.FindChild("obj_hero_parent").gameObject;

            _heroCheckAcrion = goHeroCheckCopy.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
            // The hero parent and the collider are placed at fixed local positions on the stage
            // copy; the stage RefHeroCamera creates lazily does not get these offsets.
            _heroCheckAcrion.goHeroParent.transform.localPosition = new Vector3(8.34f, 0f, 0);
            _heroCheckAcrion.goHeroParent.transform.localScale = new Vector3(1, 1, 1);
            _heroCollider = goHeroCheckCopy.transform.FindChild("Collider").GetComponent<Collider>();
            _heroCollider.GetComponent<Transform>().localPosition = new Vector3(3f, 1.75f, 0);
            Vector3 cameraV = _cameraHeroCheck.transform.localPosition;
            _cameraHeroCheck.transform.localPosition = new Vector3(cameraV.x, cameraV.y, cameraV.z);
        }
        _cameraHeroCheck.gameObject.SetActive(true);
        _heroCheckAcrion.DestroyGoHeroTeamLenus(false);

    }

    public string GetWinCaptionName(bool isWin)
    {
        // The winner depends on the own team's colour. For blue, a win gives the blue captain and
        // a loss gives the red one; red mirrors this. Robot nicknames are passed through STR.Get
        // as keys, while player nicknames are shown as they are. An unknown colour returns an
        // empty string.
        LJ3V3UserInfo blueCaption = PageTeamLenusManager.single.GetBlueTeamCaptainUnitInfo();
        LJ3V3UserInfo redCaption = PageTeamLenusManager.single.GetRedTeamCaptainUnitInfo();
        string winName = string.Empty;
        switch (PageTeamLenusManager.single.mTeamColorType)
        {
            case PageTeamLenusManager.TeamColorType.Blue:
                if (isWin)
                {
                    winName = (blueCaption.IsRoBot) ? STR.Get(blueCaption.m_strNick) : blueCaption.m_strNick;
 
                }
                else
                {
                    winName = (redCaption.IsRoBot) ? STR.Get(redCaption.m_strNick) : redCaption.m_strNick;
                }
                 
                break;
            case PageTeamLenusManager.TeamColorType.Red:
                if (isWin)
                {
                    winName = (redCaption.IsRoBot) ? STR.Get(redCaption.m_strNick) : redCaption.m_strNick;
        
                }
                else
                {
                    winName = (blueCaption.IsRoBot) ? STR.Get(blueCaption.m_strNick) :  blueCaption.m_strNick;       
                }
                
                break;
            default:
                break;
        }
        return winName;
    }
    public void ShowResultPanel(LJ3V3_FightEnd_NOT res)
    {
         txt_team_win_title.text = STR.Get("UI25532");
         txt_team_win_captain_name.text = GetWinCaptionName(res.isWin);
         txt_result_win_desc.text = STR.Get("UI25533");//胜利！
         txt_result_lose_desc.text = STR.Get("UI25534"); //失败！
         // Exactly one of the win and lose texts is active, chosen by res.isWin.
         txt_result_lose_desc.gameObject.SetActive(!res.isWin);
         txt_result_win_desc.gameObject.SetActive(res.isWin);
         // The score gets a "+" prefix; for example, a Score of 15 shows as "+15".
         txt_get_score_value.text = "+" + res.Score.ToString(); 
         txt_get_reward.text = string.Empty;

         BtnReChllenge.transform.GetComponentInChildren<Text>().text = STR.Get("UI23023");//  再挑战一局 


         LJ3V3UserInfo captainUser = PageTeamLenusManager.single.GetOwnTeamCaptainUnitInfo();
         // With no own captain, the method logs and stops, so the rematch button visibility, the
         // return label and the hero models are left unset.
         if (captainUser == null)
         {
             GameDebug.LogError("PageTeamLenusBattleResult ShowResultPanel caption user is null   eror");
             return;
         }
         // Only the own team's captain sees the rematch button.
         BtnReChllenge.gameObject.SetActive((captainUser.m_nAccountUID == Info.jAccountInfo.m_nAccountUID));
         BtnReturn.transform.GetComponentInChildren<Text>().text = STR.Get("UI0018");

         // Models come from the start info of the own team's colour; an unknown colour shows no
         // models.
         switch (PageTeamLenusManager.single.mTeamColorType)
         {
             case PageTeamLenusManager.TeamColorType.Blue:
                 ShowAllTeamHeroModel(PageTeamLenusManager.single.teamLenusStartBlueInfo);
                 break;
             case PageTeamLenusManager.TeamColorType.Red:
                 ShowAllTeamHeroModel(PageTeamLenusManager.single.teamLenusStartRedInfo);
                 break;
             default:
                 break;
         }
    }

    public void ShowResultPanel(PKBattleEnd_S2C res)
    {
        if (res == null)
        {
            return;
        }
        PKUserInfo ownPKUser = null;
        PKUserInfo oppoPKUser = null;
        // Entries are split by account id: the matching one is the local player, and every other
        // entry overwrites the opponent, so with several others the last one wins.
        foreach (var pkUser in Info.PKUsers)
        {
            if (pkUser.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                ownPKUser = pkUser;
            }
            else
            {
                oppoPKUser = pkUser;
            }
        }
        string winName=string.Empty;
        // A result of 1 names the local player and 0 names the opponent; any other value leaves
        // the name empty and neither the win nor the lose text active.
        if (res.result == 1)
        {
            if (ownPKUser != null)
            {
                winName = ownPKUser.Nick;
            }
        }
        else if (res.result == 0)
        {
            if (oppoPKUser != null)
            {
                winName = oppoPKUser.Nick;
            }
        }

        txt_team_win_title.text = STR.Get("UI25532");
        txt_team_win_captain_name.text = winName;
        txt_result_win_desc.text = STR.Get("UI25533");//胜利！
        txt_result_lose_desc.text = STR.Get("UI25534");//失败！
        txt_result_lose_desc.gameObject.SetActive(res.result == 0);
        txt_result_win_desc.gameObject.SetActive(res.result == 1);
        txt_get_score_value.gameObject.SetActive(false);
        txt_get_score_desc.gameObject.SetActive(false);

        string strResult = string.Empty;
        int count = res.JMoneyInfos.Count;
        // Reward lines are joined by newlines with none after the last; two entries give "A\nB",
        // and an empty list gives empty text.
        for (int i = 0; i < count; i++)
        {
            JMoneyInfo mInfo = res.JMoneyInfos[i];

            strResult += STR.Get("UI23040") + MoneyInfo.GetTypeName((EMoneyType)mInfo.m_byRewardType, -1) + " x" + mInfo.m_nGetValue;
            if (i < count-1)
            {
                strResult += "\n";
            }
        }
        txt_get_reward.text = strResult;
        BtnReChllenge.transform.GetComponentInChildren<Text>().text = STR.Get("UI23023");
        BtnReChllenge.gameObject.SetActive(false);
        BtnReturn.transform.GetComponentInChildren<Text>().text = STR.Get("UI0018");

        // Only the first unit of the local player is shown, at slot 0.
        if (ownPKUser != null)
        {
            RefHeroCamera(ownPKUser.UnitInfos.Units[0], 0);
        }
    }

    public void ShowAllTeamHeroModel(List<LJ3V3UserInfo> teamInfo)
    {
        int index = 0;
        // Each teammate's first unit is placed at the slot equal to its list position: 0, 1, 2 and
        // so on.
        for (int i = 0; i < teamInfo.Count; i++)
        {
            RefHeroCamera(teamInfo[i].m_listUnitList.Units[0], index);
            index++;
        }
    }


    /// <summary>
    /// Places one unit's model at a slot of the stage, creating the stage lazily if it is missing,
    /// then applies the per-unit rotation, scale and animation from config.
    /// </summary>
    private void RefHeroCamera(JUnitInfo jUnitInfo, int index)
    {
        if (_heroCheckAcrion == null)
        {
            GameObject goHeroCheck = UIContainer.single.Get("obj_Hero_team_lenus_Pos_forcambat");
            GameObject goHeroCheckCopy = ContainerMonitor.Instantiate(goHeroCheck);

            goHeroCheckCopy.name = "obj_hero_check_teamlenus_role";
                                                     
            _heroCheckAcrion = goHeroCheckCopy.GetComponent<HeroCheckCameraAction>();
            _cameraHeroCheck = _heroCheckAcrion.CameraCheckHero;
        }
       

        GameObject goHero = _heroCheckAcrion.CreatHeroWithPersonalEquipForUI((short)jUnitInfo.m_sUnitID, (byte)jUnitInfo.m_byUnitGrade, jUnitInfo.PersonalEquipId, jUnitInfo.PersonalEquipScore,index,false);//只是引用英雄的模型 

        if (goHero != null)
        {
            // The display config is keyed by unit id; if no row exists, the model keeps the
            // transform it was created with and no animation is played.
            Lenus33DiffPos_config cfgDiff = ConfigMgr.getInstance().getByEntry<Lenus33DiffPos_config>((short)jUnitInfo.m_sUnitID);
            if (cfgDiff != null)
            {
                // Yaw by slot: 0 uses EAy0, 1 uses EAy1, 2 uses EAy2, and any higher slot falls
                // back to EAy0.
                if (index == 0)
                {
                    goHero.transform.localRotation = Quaternion.Euler(new Vector3(0, cfgDiff.EAy0, 0));
                }
                else if (index == 1)
                {
                    goHero.transform.localRotation = Quaternion.Euler(new Vector3(0, cfgDiff.EAy1, 0));
                }
                else if (index == 2)
                {
                    goHero.transform.localRotation = Quaternion.Euler(new Vector3(0, cfgDiff.EAy2, 0));
                }
                else
                {
                    goHero.transform.localRotation = Quaternion.Euler(new Vector3(0, cfgDiff.EAy0, 0));
                }
                
                goHero.transform.localScale = new Vector3(cfgDiff.Scale, cfgDiff.Scale, cfgDiff.Scale);
                // Particles are scaled to match the model, using the x component of its uniform
                // scale.
                CommonFun.SetUnitRoleParticleScale(goHero, goHero.transform.localScale.x);

                goHero.transform.localPosition = Vector3.zero;
                _heroCheckAcrion.PlayAni((HeroCheckCameraAction.AniType)cfgDiff.UintAni, goHero, (short)jUnitInfo.m_sUnitID, true);
            }
        }
        // The camera is activated even when model creation returned null.
        _cameraHeroCheck.gameObject.SetActive(true);

    }
}
