/*
 * Shows the account level-up popup. Awake binds the widgets and fills before/after rows for
 * account level, the gogi value and the unit level cap, using the static preAccountLv and
 * Info.accountLv. It also lists newly unlocked content and sets the growth-pack and review flags.
 * Start plays a scale tween and a delayed effect coroutine, then stores the current level as the
 * next baseline. Clicking the board closes the page, and on destroy it stops its sound and queues
 * newly opened functions for the main UI if the level changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using JClass;
using FastBuf;

// LevelUp을 표시하는 페이지
public class PageLevelUp : PageTiny
{
    /// <summary>
    /// Set when the account reaches level 10, 20 or 30 without a charged growth pack; this class
    /// never clears it.
    /// </summary>
    public static bool showGrowthPack = false;
    /// <summary>
    /// Cleared in Awake; this class never sets it to true.
    /// </summary>
    public static bool showLevelUpPage = false;
    
    public static PageLevelUp obj = null;

    RectTransform rtBoard = null;
    RectTransform rtTexts = null;
    RectTransform rtUnlock = null;

    Text textUnlock = null;
    RectTransform[] rtMove = new RectTransform[3];
    Text[] textAfters = new Text[3];
    Text[] textBefores = new Text[3];

    // 새로 열릴 기능
    System.Collections.Generic.List<LJFunType> m_listNewFuncTypes = new System.Collections.Generic.List<LJFunType>();

    // 상단 제목
    Text m_txtTitleName = null;

    UnityEngine.UI.ScrollRect m_scroll;
    RectTransform m_trScroll;
    bool m_bOnlyCloseSelf = false;
    /// <summary>
    /// Static so the level from before this level-up survives between page instances; set by
    /// InitAccountLv and by Start, and read by Awake.
    /// </summary>
    private static int preAccountLv;
    /// <summary>
    /// Level from before this level-up, captured in Awake, so OnDestroy can still compare it after
    /// Start has overwritten preAccountLv.
    /// </summary>
    private int lastAccountLv;

    GUIEffect gui_eff = null;
    public Image m_imgBack = null;
    public Text m_txtLevel = null;
    public Text m_txtStar = null;
    public GameObject m_goImage1 = null;

    private float m_fTimeTotal = 0f;

    const string LEVELUPSOUND_NAME = "shengji";
    const float LEVELUPSOUND_VOLUME = 1f;
    private bool isPlayedSound = false;

    public PageLevelUp()
    {
    }

    public static void InitAccountLv(int lv)
    {
        preAccountLv = lv;
    }

    public bool OnlyCloseSelf
    {
        get { return m_bOnlyCloseSelf; }
        set { m_bOnlyCloseSelf = value; }
    }

    void BackToMainUI()
    {
        // If DownloadPack returns true the page stays open; otherwise it removes itself from the
        // page stack.
        if (CommonFun.DownloadPack())
        {
            return;
        }
        
        PageMgr.RemoveTop(this);
    }

    /// <summary>
    /// Places elements side by side along the scroll content and widens the content to the right
    /// edge of the new one. With an element width of 100 and index 2, x is (100 + 5) * 2 = 210 and
    /// the content width becomes 310. The scroll is then reset to its vertical bottom and
    /// horizontal origin.
    /// </summary>
    protected NewFuncElt AddScrollElt(int nScrollIndex)
    {
        GameObject objNewFuncElt = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("NewFuncElt"));
        objNewFuncElt.name = "Elt_" + (nScrollIndex + 1).ToString();

        RectTransform rtNewFuncElt = objNewFuncElt.transform as RectTransform;
        rtNewFuncElt.SetParent(m_trScroll);
        UtilSys.JUtil.InitTransform(rtNewFuncElt);        

        rtNewFuncElt.anchorMin = new Vector2(0.0f, 1.0f);
        rtNewFuncElt.anchorMax = new Vector2(0.0f, 1.0f);
        rtNewFuncElt.anchoredPosition = new Vector3((rtNewFuncElt.rect.width + 5.0f) * nScrollIndex, 0.0f);
        NewFuncElt newFuncElt = objNewFuncElt.GetComponent<NewFuncElt>();
        
        float fScrTransformWidth = rtNewFuncElt.anchoredPosition.x + rtNewFuncElt.rect.width;
        m_trScroll.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fScrTransformWidth);
        m_scroll.verticalNormalizedPosition = 0.0f;
        m_scroll.transform.localPosition = new Vector3(0.0f, m_scroll.transform.localPosition.y);
        return newFuncElt;
    }

    protected override void Start()
    {
        base.Start();

        if (null != PageBattleTitleNew.obj)
        {
            (PageBattleTitleNew.obj as PageBattleTitleNew).StopUnitLvUpAnimation();
        }

        TweenUIScale scale = m_imgBack.gameObject.AddComponent<TweenUIScale>();
        scale.scaleFrom = new Vector2(0.5f, 0.5f);
        scale.scaleTo = Vector2.one;
        scale.duration = 0.5f;
        scale.algType = TweenUI.Alg.Faster;
        scale.BeginTween();

        // Runs after Awake has already used preAccountLv for the before/after values; storing the
        // current level makes it the baseline for the next level-up.
        preAccountLv = Info.accountLv;

        StartCoroutine (PlayEffect ());
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();

    }

    /// <summary>
    /// Waits 0.5 s, the same as the scale tween's duration, then starts the four effects and the
    /// sound, and writes the new level into the label 0.2 s later.
    /// </summary>
    private System.Collections.IEnumerator PlayEffect()
    {
        yield return new WaitForSeconds(0.5f);
        Any3D.AddGUIEffect(m_txtLevel.transform, "AccountLeUpEff", string.Empty, 1f, false);

        Any3D.AddGUIEffect(m_imgBack.transform, "AccountLeUpEffSaoguang", string.Empty, 1f);

        Any3D.AddGUIEffect(m_goImage1.transform, "AccountLeUpEffSaoguang1", string.Empty, 1f);

        Any3D.AddGUIEffect(m_txtStar.transform, "AccountLeUpEffxingxing", string.Empty, 1f);

        PlayLevelUpSound();

        yield return new WaitForSeconds(0.2f);

        m_txtLevel.text = Info.accountLv.ToString();
    }

    private void PlayLevelUpSound()
    {
        ContainerSys.SoundContainer.single.PlaySourceWithStopLastSound(LEVELUPSOUND_NAME, LEVELUPSOUND_VOLUME, "Sound/"); 
        isPlayedSound = true;
    }

    /// <summary>
    /// Stops sound only if this page played one, so destroying the page before the coroutine
    /// reached the sound leaves other sounds alone.
    /// </summary>
    private void StopLevelUpSound()
    {
        if (isPlayedSound)
        {
            ContainerSys.SoundContainer.single.StopSoundEff ();
            isPlayedSound = false;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        
        Smart.BeginSearch(this);

        // The node returned by this IN is kept as the clickable board; the two IN calls are
        // balanced by the two OUT calls below.
        rtBoard = Smart.IN("obj_board") as RectTransform;
        m_txtTitleName = Smart.CHILD<Text>("obj_common_page_small_2_frame/txt_titlename");
        Smart.IN("obj_inner");

        rtMove[0] = Smart.CHILD<RectTransform>("obj_texts/obj_accountlevel");
        rtMove[1] = Smart.CHILD<RectTransform>("obj_texts/obj_now_gogi");
        rtMove[2] = Smart.CHILD<RectTransform>("obj_texts/obj_max_unitlevel");

        textBefores[0] = Smart.CHILD<Text>("obj_texts/obj_accountlevel/txt_before");
        textBefores[1] = Smart.CHILD<Text>("obj_texts/obj_now_gogi/txt_before");
        textBefores[2] = Smart.CHILD<Text>("obj_texts/obj_max_unitlevel/txt_before");

        textAfters[0] = Smart.CHILD<Text>("obj_texts/obj_accountlevel/txt_after");
        textAfters[1] = Smart.CHILD<Text>("obj_texts/obj_now_gogi/txt_after");
        textAfters[2] = Smart.CHILD<Text>("obj_texts/obj_max_unitlevel/txt_after");

        textUnlock = Smart.CHILD<Text>("obj_unlock/txt_desc");

        rtUnlock = Smart.CHILD<RectTransform>("obj_unlock");
        rtTexts = Smart.CHILD("obj_texts") as RectTransform;

        m_scroll = Smart.CHILD("obj_unlock/NewFuncList").GetComponent<UnityEngine.UI.ScrollRect>();
        m_trScroll = Smart.CHILD("obj_unlock/NewFuncList/ScrollRect").GetComponent<RectTransform>();
        
        Smart.OUT();
        Smart.OUT();

        rtBoard.GetComponent<Button>().onClick.AddListener(()
        =>
        {
            BackToMainUI();
        });

        // Title 설정
        m_txtTitleName.text = STR.Get("UI0531");

        // Captured before Start overwrites preAccountLv; OnDestroy compares it with the level at
        // that time.
        lastAccountLv = preAccountLv;

        textBefores[0].text = preAccountLv.ToString();
        textAfters[0].text = Info.accountLv.ToString();

        short bonusGogi = 0;
        // Sums the bonus of each level gained, from preAccountLv + 1 up to the current level
        // inclusive. Going from 5 to 7 adds the bonuses of levels 6 and 7, and the before value is
        // the current value minus that sum.
        for (byte i = (byte)(preAccountLv + 1); i <= Info.accountLv; i++)
        {
            FastBuf.AccountLevel_config asconfig = ConfigMgr.getInstance().getByEntry<FastBuf.AccountLevel_config>(i);

            bonusGogi += (short)asconfig.BonusGogi;
        }

        textBefores[1].text = (Info.jAccountInfo.m_sGogi - bonusGogi).ToString();
        textAfters[1].text = Info.jAccountInfo.m_sGogi.ToString();

        textBefores[2].text = preAccountLv.ToString();
        textAfters[2].text = Info.accountLv.ToString();

        m_listNewFuncTypes = Info.GetNewContent(preAccountLv, Info.accountLv);

        // 새 기능 유무에 따른 처리
        if (m_listNewFuncTypes.Count == 0)
        {
            // With nothing newly unlocked, the unlock panel is hidden and each row's y offset is
            // truncated to an integer and scaled by 1.4, so -50.6 becomes -70 and moves the row
            // further from its anchor.
            OnlyCloseSelf = true;
            rtUnlock.gameObject.SetActive(false);

            for (int i = 0; i < rtMove.Length; i++)
            {
                rtMove[i].anchoredPosition = new Vector2(0.0f, (int)rtMove[i].anchoredPosition.y * 1.4f);
            }
        }

        // While that page exists, OnlyCloseSelf is forced on as well.
        if (null != PageTeamRaidFightCount.obj)
        {
            OnlyCloseSelf = true;
        }
        showLevelUpPage = false;

        if (false == Info.jAccountInfo.m_bChargeGrowthPack)
        {
            if (Info.accountLv == 10 || Info.accountLv == 20 || Info.accountLv == 30)
            {
                showGrowthPack = true;
            }
        }

        // Passes the level from before this level-up, not the new one.
        Info.UpdateGoogleAchieve(EGSAchieve.eAccountLv, preAccountLv);

        CheckReview();

        Info.jDailyTaskInfo.RefDailyTaskList();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
        Info.b_isAccountLvUp = false;

        StopLevelUpSound();

        newFuncFlutterInMainUi();
    }

    /// <summary>
    /// On a level-up that reaches levels 8 to 14 while the check_review key is absent, the key is
    /// created with 1. Once the key exists, reaching exactly level 15 sets it to 1 again unless it
    /// holds 3. All other cases leave the key untouched.
    /// </summary>
    private void CheckReview()
    {
        if (!PlayerSettingAccount.HasKey("check_review"))
        {
            if (Info.accountLv >= 8 && Info.accountLv < 15)
            {
                PlayerSettingAccount.SetInt("check_review", 1, true);
            }
        }
        else
        {
            if (PlayerSettingAccount.GetInt("check_review", -1, true) != 3)
            {
                if (Info.accountLv == 15)
                {
                    PlayerSettingAccount.SetInt("check_review", 1, true);
                }
            }
        }
    }

    private void OnEnable()
    {
        obj = this;
    }

    // 레벨업 보상 이펙트 설정
    public void SetRewardEff()
    {
        // The component is added once and reused on later calls.
        if (gui_eff == null)
        {
            gui_eff = m_imgBack.GetComponent<RectTransform>().gameObject.AddComponent<GUIEffect>();
        }

        // 이펙트 변경 출력
        gui_eff.enabled = false;
        gui_eff.eff = "AccountLeUpEff";
        gui_eff.enabled = true;

        gui_eff.enabled = false;
        gui_eff.eff = "AccountLeUpEffSaoguang";
        gui_eff.enabled = true;

        gui_eff.enabled = false;
        gui_eff.eff = "AccountLeUpEffxingxing";
        gui_eff.enabled = true;
    }

    private void newFuncFlutterInMainUi()
    {
        // Refreshes only when the level differs from the one captured in Awake, then lets the main
        // UI rebuild its flutter display if that page exists.
        if (lastAccountLv != Info.accountLv)
        {
            RefNewFuncOpenList(lastAccountLv, Info.accountLv);

            if (PageMainUi.obj != null)
            {
                (PageMainUi.obj as PageMainUi).InitNewFuncFlutter();
            }
        }
    }

    /// <summary>
    /// Adds to PageMainUi.NewFuncOpenFlutterList the Id of each NewFunctionUi_config entry whose
    /// function was closed at the previous level and open at the current one; entries already open
    /// or still closed are skipped.
    /// </summary>
    void RefNewFuncOpenList(int perAccountLv, int curAccountLv)
    {
        if (perAccountLv == curAccountLv)
        {
            return;
        }

        ArrayList newFuncUiData = ConfigMgr.getInstance().getList<NewFunctionUi_config>();
        for (int i = 0; i < newFuncUiData.Count; i++)
        {
            int funcId = (newFuncUiData[i] as NewFunctionUi_config).FuntionId;

            bool bPreIsOpenFunc = ConfigMgrHelper.IsFuncOpenByType(funcId, perAccountLv);
            bool bCurIsOpenFunc = ConfigMgrHelper.IsFuncOpenByType(funcId, curAccountLv);

            if (bPreIsOpenFunc == false && bCurIsOpenFunc == true)
            {
                PageMainUi.NewFuncOpenFlutterList.Add((short)(newFuncUiData[i] as NewFunctionUi_config).Id);
            }
        }
    }
} // end of class PageLevelUp
