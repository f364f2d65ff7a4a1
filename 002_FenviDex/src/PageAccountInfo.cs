/*
 * Shows the player's account page: a 3D model of the leader unit rendered through a separately
 * instantiated hero-check camera object, the account name, ID, level and guild, an experience
 * gauge, one account skill element, and the adventure grade with its two upgrade conditions. Awake
 * wires up the UI, creates the camera object once and calls SetInfo, which reads all values from
 * Info and the config tables. SetInfo can run again, because it rebuilds the skill element each
 * time. While open, the page hides PageGate's clipper and head info; OnDestroy shows both again,
 * turns the camera off and destroys its object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using FastBuf;
using JDict;

public class PageAccountInfo : PageTiny
{

    public void ChangeLeaderUnit()
    {        
        PageMgr.Add("PopupChangeLeaderUnit");
        
    }
    /// <summary>
    /// Updates only the element held in skillElt, so SetInfo must have built it first; the level is
    /// read fresh from the account info.
    /// </summary>
    public void RefreshAccountSkill(short sSkillID)
    {
        byte level = Info.jAccountInfo.GetAccountSkillLevel(sSkillID);
        skillElt.RefreshInfo(sSkillID, level, true);
    }

    public void SetInfo()
    {
        txt_HeroName.text = STR.Get(ConfigMgr.getInstance().getByEntry<Unit_config>(Info.jAccountInfo.m_sUnitID).Prefixes);
        // The model is placed using the AccountInfoPosition_config keyed by the leader unit ID;
        // without that config it keeps the position the creator gave it. Particle scale follows
        // the x scale, since the scale set here is uniform.
        GameObject new_hero = HeroCheckAcrion.CreatHeroWithPersonalEquip(Info.jAccountInfo.m_sUnitID,false);
        if (new_hero != null)
        {
            AccountInfoPosition_config config = ConfigMgr.getInstance().getByEntry<AccountInfoPosition_config>(Info.jAccountInfo.m_sUnitID);
            if (config != null)
            {
                new_hero.transform.localPosition = new Vector3(config.x, config.y, config.z);  
                new_hero.transform.localScale = new Vector3(config.Scale, config.Scale, config.Scale);
                CommonFun.SetUnitRoleParticleScale(new_hero, new_hero.transform.localScale.x);
            }
        }

        // The account level fills both the level text and the unit level limit text.
        int nLimitUnitLv = Info.accountLv;
        textNick.text = Info.jAccountInfo.m_strNick.ToString();
        textID.text = Info.jAccountInfo.m_nAccountUID.ToString();
        textLv.text = nLimitUnitLv.ToString();
        textGuild.text = string.IsNullOrEmpty(Info.GuildName)? STR.Get("UI21900") : Info.GuildName;
        textLimitUnitLv.text = nLimitUnitLv.ToString();

        int nMinExp, nMaxExp;
        // GetAccountExpRatio returns the gauge ratio and passes the current level's bounds out
        // through nMinExp and nMaxExp; a nMaxExp of 0 shows a fixed string in place of a count.
        float fRatio = Info.GetAccountExpRatio(Info.jAccountInfo.m_nExp, out nMinExp, out nMaxExp);
        if (nMaxExp == 0)
        {
            textExp.text = STR.Get("UI0136");
        }
        else
        {
            // Worked example: AccountRealExp 1500, m_nExp 1200 and nMinExp 200 show "500 / "
            // followed by nMaxExp.
            textExp.text = (Info.AccountRealExp - Info.jAccountInfo.m_nExp + nMinExp) + " / " + nMaxExp;
        }
        // When AccountRealExp exceeds m_nExp, the gauge is drawn full whatever the computed ratio.
        if (Info.AccountRealExp > Info.jAccountInfo.m_nExp)
        {
            fRatio = 1.0f;
        }
        // The width is the ratio times the parent's width, minus the gauge's left offset on both
        // sides: ratio 0.5, parent 400 and offset 5 give 200 - 10 = 190.
        float fWidth = fRatio * ((RectTransform)rtGauge.parent).rect.width - rtGauge.anchoredPosition.x * 2;
        
        rtGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fWidth);

        // Elements from any earlier call are destroyed before new ones are made, so repeated calls
        // don't stack them.
        foreach (GameObject obj in SkillObjs)
            GameObject.Destroy(obj);
        SkillObjs.Clear();

        System.Collections.ArrayList config_list = ConfigMgr.getInstance().getList<AccountSkill_config>();
        // The loop ends after its first config, so at most one skill element is created, and
        // skillElt keeps it for RefreshAccountSkill.
        foreach (AccountSkill_config config in config_list)
        {
            GameObject new_obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AccountSkillElt"));
            new_obj.name = "AccountSkillElt";
            RectTransform rtSkillElt = new_obj.transform as RectTransform;

            byte level = Info.jAccountInfo.GetAccountSkillLevel((short)config.ID);
            rtSkillElt.SetParent(trSkillPos);
            UtilSys.JUtil.InitTransform(rtSkillElt);

            skillElt = new_obj.GetComponent<AccountSkillElt>();
            skillElt.RefreshInfo((short)config.ID, level, false);
            SkillObjs.Add(new_obj);
            break;
        }

        AdventureGrade_config grade_conf = ConfigMgr.getInstance().getByEntry<AdventureGrade_config>(Info.CurAccountGrade);
        // With no grade config, the error is logged and the grade section keeps whatever it showed
        // before.
        if (grade_conf == null)
        {
            GameDebug.LogError("can't find account grade " + Info.CurAccountGrade);
            return;
        }
        
        textEvaluation.text = STR.Get(grade_conf.AdventureName);
        // Grade 5 hides the conditions and the upgrade button, shows the max-grade text instead,
        // and ends here.
        if (Info.CurAccountGrade == 5)
        {
            CondObj.SetActive(false);
            UpgradeEvaluation.gameObject.SetActive(false);
            txt_MaxGrade.gameObject.SetActive(true);
            return;
        }
        else
        {
            CondObj.SetActive(true);
            UpgradeEvaluation.gameObject.SetActive(true);
            txt_MaxGrade.gameObject.SetActive(false);
        }

        Dungeon_config dun_conf = ConfigMgr.getInstance().getByEntry<Dungeon_config>(grade_conf.ConditionDunID);

        // Each condition is coloured green when met and grey otherwise; the dungeon condition also
        // shows the go-to button, but only while it is unmet.
        if (Info.accountLv >= grade_conf.LvLimit)
        {
            textCond1.text = "<color=#00ff00>" + STR.Get("UI1006", grade_conf.LvLimit.ToString()) + "</color>";    
        }
        else
        {
            textCond1.text = "<color=#aaaaaa>" + STR.Get("UI1006", grade_conf.LvLimit.ToString()) + "</color>";    
        }
        
        int nCurDun = Info.GetCurrentDungeon(EDunType.eDunNomal);
        if (nCurDun >= grade_conf.ConditionDunID)
        {
            textCond2.text = "<color=#00ff00>" + string.Format( STR.Get("UI21957"), dun_conf.ChapterID, dun_conf.OrderInChapter) + "</color>";    
			GotoFubenButton.gameObject.SetActive (false);
        }
        else
        {
            textCond2.text = "<color=#aaaaaa>" + string.Format( STR.Get("UI21957"), dun_conf.ChapterID, dun_conf.OrderInChapter) + "</color>";    
			GotoFubenButton.gameObject.SetActive (true);
        }
        
        // The upgrade button is clickable only when both the level condition and the dungeon
        // condition are met.
        if (Info.accountLv < grade_conf.LvLimit || nCurDun < grade_conf.ConditionDunID)
        {
            UpgradeEvaluation.interactable = false;
        }
        else
        {
            UpgradeEvaluation.interactable = true;
        }
        
    }    
    private RectTransform rtGauge;

    private List<GameObject> SkillObjs = new List<GameObject>();

    private AccountSkillElt skillElt;
    private DynamicSlot slotFace;
    private UnityEngine.UI.Text textExp;
    private UnityEngine.UI.Text textID;
    private UnityEngine.UI.Text textLimitUnitLv;
    private UnityEngine.UI.Text textLv;
    private UnityEngine.UI.Text textNick;
    private UnityEngine.UI.Text textGuild;
    private UnityEngine.UI.Text textEvaluation;
    private UnityEngine.UI.Text textCond1;
    private UnityEngine.UI.Text textCond2;
    private UnityEngine.UI.Text textGotoCond2;
    private UnityEngine.UI.Button UpgradeEvaluation;
	private UnityEngine.UI.Button GotoFubenButton;
    private UnityEngine.GameObject CondObj;

    private	Transform trSkillPos = null;

    public static PageAccountInfo obj;
    private UnityEngine.UI.Text txt_HeroName;
    private UnityEngine.UI.Button btn_changeHead;
    private UnityEngine.UI.Text txt_btnChangeHead;
    private UnityEngine.UI.Text txt_MaxGrade;


	// 隐藏/显示HeroCheckCamera 
    private HeroCheckCameraAction HeroCheckAcrion = null;
    /// <summary>
    /// Camera taken from the hero-check object; OnEnable turns it on and OnDestroy turns it off.
    /// </summary>
    Camera CameraHeroCheck = null;
    
    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(true);
        SetCommonFrameInfo(STR.Get("UI0496"), "default");//账号资料
		// Hidden here and shown again in OnDestroy.
		PageGate.obj.ShowCliper (false);

        Smart.BeginSearch(this);
        #region Head
        Smart.IN("obj_board");
        txt_HeroName = Smart.CHILD<UnityEngine.UI.Text>("obj_head/txt_hero_name");
        btn_changeHead = Smart.CHILD<UnityEngine.UI.Button>("obj_head/btn_changehead/obj_common_mid_btn");
        txt_btnChangeHead = Smart.CHILD<UnityEngine.UI.Text>("obj_head/btn_changehead/obj_common_mid_btn/txt_btn");
        #endregion
        #region Info
        Smart.IN("obj_info");
        textNick = Smart.CHILD<UnityEngine.UI.Text>("txt_nickname/Value");
        textID = Smart.CHILD<UnityEngine.UI.Text>("txt_id/Value");
        textLv = Smart.CHILD<UnityEngine.UI.Text>("txt_lv/Value");
        textLimitUnitLv = Smart.CHILD<UnityEngine.UI.Text>("txt_unitlv/Value");
        textExp = Smart.CHILD<UnityEngine.UI.Text>("txt_barval");
        textGuild = Smart.CHILD<UnityEngine.UI.Text>("txt_guild/Value");
        rtGauge = Smart.CHILD("bar_framegauge/img_gauge") as RectTransform;
        Smart.OUT();
        #endregion

        #region Evaluation
        Smart.IN("obj_evaluation");
        textEvaluation = Smart.CHILD<UnityEngine.UI.Text>("txt_evaluation/Value");
        txt_MaxGrade = Smart.CHILD<UnityEngine.UI.Text>("txt_max_level");
        textCond1 = Smart.CHILD<UnityEngine.UI.Text>("obj_cond/Cond1");
        textCond2 = Smart.CHILD<UnityEngine.UI.Text>("obj_cond/Cond2");
        textGotoCond2 = Smart.CHILD<UnityEngine.UI.Text>("obj_cond/GoToCond2");
        UpgradeEvaluation = Smart.CHILD<UnityEngine.UI.Button>("UpgradeEvaluation");
        GotoFubenButton = Smart.CHILD<UnityEngine.UI.Button>("obj_cond/GoToCond2");
        CondObj = Smart.CHILD("obj_cond").gameObject;
        UpgradeEvaluation.onClick.AddListener(OnUpgradeTeamLevelClick);
        GotoFubenButton.onClick.AddListener(OnGotoFubenClick);
        Smart.OUT();
        #endregion

        #region Skill
        trSkillPos = Smart.CHILD("obj_account_skill/SkillPos");
        Smart.OUT();
        #endregion


		#region HeroCheck Setting

		// The hero-check object is created once per page and destroyed in OnDestroy; its model
		// parent is reset to the origin at unit scale.
		if (HeroCheckAcrion == null) 
		{
            GameObject pre = UIContainer.single.Get("obj_hero_check_account");
            GameObject inst = ContainerSys.ContainerMonitor.Instantiate<GameObject>(pre);
            inst.name = "obj_hero_check_account";
			HeroCheckAcrion = inst.GetComponent<HeroCheckCameraAction>();
			CameraHeroCheck = HeroCheckAcrion.CameraCheckHero;
			
			HeroCheckAcrion.goHeroParent.transform.localPosition = new Vector3(0f,0f,0f);
			
			HeroCheckAcrion.goHeroParent.transform.localScale = new Vector3 (1f,1f,1f);
		}
		
		#endregion 

        #region butn config
        btn_changeHead.onClick.AddListener(()=> { OnClickBtnChangeHead(); });

        #endregion
        // SetInfo runs last, after every field it writes to has been found and the hero-check
        // object exists.
        SetInfo();
        PageGate.obj.ShowHeadInfo(false);
    }

    #region button event control 
    void OnClickBtnChangeHead()
    {
        ChangeLeaderUnit();
    }
    void OnClicnBtnClick()
    {
        ExcuteCommand("close_page");
    }

    void OnGotoFubenClick()
    {
        // The page closes first; then the current normal dungeon is stored as the selected dungeon
        // before PopupDunInfo is added.
        PageMgr.RemoveTop();
        Info.curSelectedDunID = Info.GetCurrentDungeon(JDict.EDunType.eDunNomal);
        PageMgr.Add("PopupDunInfo");
    }

    void OnUpgradeTeamLevelClick()
    {
        // Only sends the request; this handler changes nothing on the page itself.
        FenviDex.JNetClient.Obj.AccountGradeUp_REQ();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

		if (CameraHeroCheck != null)
		{
			CameraHeroCheck.gameObject.SetActive(false);
		}
		if (HeroCheckAcrion != null) 
		{
			GameObject.Destroy(HeroCheckAcrion.gameObject);
		}
        if (obj == this)
            obj = null;
        PageGate.obj.ShowHeadInfo(true);
		PageGate.obj.ShowCliper (true);
    }
    #endregion
    void OnDisable()
    {
    }

    void OnEnable() 
    { 
        // Relies on Awake, which runs before OnEnable, having set CameraHeroCheck.
        CameraHeroCheck.gameObject.SetActive(true);
        obj = this; 
    }
    void OnClicnBtnLogout()
    {
        Application.LoadLevelAsync("Home");
    }

}
