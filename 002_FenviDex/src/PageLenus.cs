/*
 * Drives the screen for the "Lenus" mode, which shows the player's league standing, streak,
 * rewards, party, play counts and a paged ranking list. Awake wires the UI references through
 * nested Smart.IN/OUT lookups and hides the board. Start picks the Info tab, builds the static
 * grade list and sends LenusList_REQ. RefreshLenusInfo then fills the party, reward and standing
 * panels and only afterwards shows the board. The Rank tab sends LenusRank_REQ, and SetRankList
 * cuts the returned list into pages of ten that PrevRankList and NextRankList step through using
 * the shared m_idxListRank. UIRankRewards reuses the static AddRewards to lay out reward slots for
 * one rank.
 */
using UnityEngine;
using System.Collections.Generic;
using FastBuf;
using JClass;
using FenviDex;
using JDict;
using UnityEngine.UI;
using ContainerSys;
using UtilSys;


public class PageLenus : PageTiny
{
    public enum ETabType
    {
        Info,
        Rank,
        GradeInfo,
    };

    enum EPlayState
    {
        Start,
        Buy,
    };

    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still points at this instance, so a
    /// newer page's registration is not wiped by an older one being destroyed.
    /// </summary>
    public static PageLenus obj = null;
    [SerializeField] DynamicSlot[] m_lenusParty;
    [SerializeField] Text m_txtLenusPt;
    [SerializeField] Image m_iconGrade;
    [SerializeField] Image m_iconBestLeague;
    [SerializeField] Text m_txtGrade;
    [SerializeField] Text m_txtStreakWin;
    [SerializeField] Text m_txtRank;
    [SerializeField] Text m_txtBestLeague;
    [SerializeField] Text m_txtScore;
    [SerializeField] Transform m_trRewards;
    [SerializeField] Transform m_trRewardEmpty;
    [SerializeField] Transform m_trFindInfo;
    [SerializeField] Transform m_trBuyInfo;
    [SerializeField] Text m_txtRemainCnt;
    [SerializeField] Text m_txtRemainTime;
    [SerializeField] Text m_txtBuyCubic;
    [SerializeField] Text m_txtRemainBuy;
    [SerializeField] GameObject m_objBtnFind;
    [SerializeField] Transform m_trLenusInfo;
    [SerializeField] Transform m_trRankInfo;
    [SerializeField] Transform m_trGradeInfo;
    [SerializeField] Text m_txtRankRange;
    [SerializeField] Transform m_trScrollRect;
    [SerializeField] Transform m_trRankWaiting;
    [SerializeField] Text m_txtRankIdx;
    [SerializeField] Button m_btnPrevRank;
    [SerializeField] Button m_btnNextRank;
    [SerializeField] Transform m_trScrollGrade;
    /// <summary>
    /// Pages of ranking entries, built by SplitList with a page size of 10 in SetRankList;
    /// m_idxListRank selects the page that is shown.
    /// </summary>
    [SerializeField] List<JLenusRankInfo>[] m_listLenusRankInfo;
    /// <summary>
    /// Kept as a byte; Prev and Next clamp it before the cast so it never wraps below 0 or passes
    /// the last page.
    /// </summary>
    [SerializeField] byte m_idxListRank;

    /// <summary>
    /// Hidden at the end of Awake and switched on only as the last step of RefreshLenusInfo, so
    /// partly filled panels are never visible.
    /// </summary>
    private GameObject board;
    Toggle toggle_tabInfo;
    Toggle toggle_tabGradeInfo;

    [HideInInspector] public ETabType m_eTabType = ETabType.Info;



    /// <summary>
    /// Creates one DynamicSlot per reward entry under tr and places them in a horizontal row
    /// starting at x = -215. It does not remove existing children, so callers that refill a
    /// container, such as _refresh_reward_info, clear it first.
    /// </summary>
    public static void AddRewards(Transform tr, RewardLenus_config config, float size)
    {
        List<JRewardInfo> lstRwInfo = ConfigMgrHelper.GetRewardLenus(config);
        int idx = 0;
        foreach(JRewardInfo rewardInfo in lstRwInfo)
        {
            GameObject objSlot = Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objSlot.name = "Reward_" + idx;
            RectTransform rtfSlot = (RectTransform)objSlot.transform;
            rtfSlot.SetParent(tr);
            JUtil.InitTransform(rtfSlot);

            float scale = size / 150.0f;   // 슬롯 기본 사이즈.. 
            rtfSlot.localScale = new Vector3(scale, scale, scale);

            float offset = 20f;
            // The slot width and the 20 gap are both scaled, so each step is (width + 20) * scale.
            // For size 71 and a slot 150 wide, scale is about 0.473 and the step is about 80.5,
            // which puts idx 0 at -215 and idx 2 at about -54.
            float x = -215f + (rtfSlot.rect.width + offset) * scale * idx;
            rtfSlot.anchoredPosition = Vector3.right * x;

            DynamicSlot dynSlot = rtfSlot.GetComponent<DynamicSlot>();
            dynSlot.SetRewardInfo(rewardInfo);
            // Buttons are disabled so these reward slots only display and cannot be pressed.
            dynSlot.SetBtnEnable(false);
            ++idx;
        }
    }

    /// <summary>
    /// Runs its checks in order: a missing VIP config returns silently; a VIP step with no
    /// purchases allowed routes to the VIP page with the lowest VIP level that allows them; a
    /// used-up purchase count routes there with a different message. Only then does it open a
    /// confirm box whose yes button carries the finish_buy_lenus_play_cnt command. The purchase
    /// itself is sent from FinishBuyLenusPlayCnt.
    /// </summary>
    public void buyLenusPlayCnt()
    {
        VIP_config config = ConfigMgrHelper.GetVipConfigByStep(Info.jAccountInfo.m_byVIPStep);
        if (config == null)
        {
            return;
        }

        if (config.BuyLenusPlayCnt < 1)
        {
            int leastVIP = Info.GetLeastVIP(ERefreshBuyType.eBuyLenusPlayCnt);
            PageMgr.AddRoadToVIP(STR.Get("UI0547", leastVIP.ToString()), leastVIP);
            return;
        }

        //최대 구매 횟수 도달
        if (!Info.CheckCountVIPRefresh(ERefreshBuyType.eBuyLenusPlayCnt))
        {
            PageMgr.AddRoadToVIP("UI1093");
            return;
        }

        byte currCnt = Info.jAccountInfo.m_byBuyLenusPlayCnt;
        // The count is shown as current over max, for example "1/3".
        byte maxCnt = (byte)config.BuyLenusPlayCnt;

        string vipPrice = Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyLenusPlayCnt).ToString();
        string lenusPlayCnt = ConfigMgrHelper.GetOldStaticConfig("LenusPlay").ToString();
        string msg = STR.Get("UI0206", vipPrice, lenusPlayCnt, currCnt.ToString() + "/" + maxCnt.ToString());
        // The message text is placed inside a command string that uses commas and colons as
        // separators, so msg itself must contain neither character or the box arguments would be
        // split wrongly.
        ExcuteCommand("+MsgBox,Title:UI0669,Text:" + msg + ",BtnYes:UI0003/finish_buy_lenus_play_cnt,BtnNo:UI0118");
    }

    public void CallHelpPopup()
    {
        PageMgr.AddHelp(EHelpType.eLenus);
    }

    public void ChangeTabGradeInfo()
    {
        _change_tab(ETabType.GradeInfo);
    }

    public void ChangeTabInfo()
    {
        _change_tab(ETabType.Info);
    }

    public void ChangeTabRank()
    {
        _change_tab(ETabType.Rank);
    }

    /// <summary>
    /// Each matching command checks the module's open time and the party before it opens
    /// PopupLenusMatching. A failed check returns before base.ExcuteCommand, so the base class
    /// never receives that command. On success, break falls through to the base call, and every
    /// other command goes straight to the base.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "lenus_start_matching":
                {
                    if (!CommonFun.JudgeModuleIsInOpenTime((int)LJFunType.Lenus))
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI25485"), string.Empty, string.Empty);
                        return;
                    }
                    //레누스 데이터를 매칭을 시작할 때 체크해서 정적으로 저장한다 
                    Info.NewNetBattle = false;
                    // The current party type is switched to Lenus before existEmptySlot is read,
                    // so the empty-slot check is made on that party.
                    Info.partyList.SetCurPartyType(PartyType.Lenus);
                    if (Info.partyList.existEmptySlot)
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI0811"), string.Empty, string.Empty);
                        return;
                    }

                    PageMgr.Add("PopupLenusMatching");
                    break;
                }
                
            case "lenus_start_matching_new":
                {
                    if (!CommonFun.JudgeModuleIsInOpenTime((int)LJFunType.Lenus))
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI25485"), string.Empty, string.Empty);
                        return;
                    }

                    // Counts FightTeams entries greater than -1 as filled and needs at least
                    // three. For example, [5, -1, 7] gives 2, so the message is shown and no popup
                    // opens.
                    Info.NewNetBattle = true;
                    int count = 0;
                    for (int i = 0; i < Info.jAccountInfo.FightTeams.Count; i++)
                    {
                        if (Info.jAccountInfo.FightTeams[i] > -1)
                        {
                            ++count;
                        }
                    }
                    if (count < 3)
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI0811"), string.Empty, string.Empty);
                        return;
                    }


                    PageMgr.Add("PopupLenusMatching");
                    break;
                }
        }

        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Compares the cubic balance with the VIP refresh price on the client and shows the not-enough
    /// message instead of sending LenusPlayBuy_REQ.
    /// </summary>
    public void FinishBuyLenusPlayCnt()
    {
        if (Info.jAccountInfo.m_nCubic < Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyLenusPlayCnt))
        {
            PageMgr.AddNotEnoughCubic();
            return;
        }

        JNetClient.Obj.LenusPlayBuy_REQ();
    }

    public void NextRankList()
    {
        // Clamps to the last page, so with 3 pages an index of 2 stays at 2. With no pages at all,
        // Length - 1 is -1, and the byte cast of that result is what ends up stored.
        m_idxListRank = (byte)Mathf.Min(m_listLenusRankInfo.Length - 1, m_idxListRank + 1);
        _refresh_rank_list();
    }

    public void OpenPageSetParty()
    {
        PageMgr.Add("PopupUnitInfo");
    }

    public void PrevRankList()
    {
        // The subtraction is done in int, so 0 - 1 = -1 is clamped to 0 before the byte cast,
        // which would otherwise give 255.
        m_idxListRank = (byte)Mathf.Max(0, m_idxListRank - 1);
        _refresh_rank_list();
    }

    /// <summary>
    /// Ends any loading screen, then fills the party, rewards and standing, and makes the board
    /// visible last.
    /// </summary>
    public void RefreshLenusInfo()
    {
        if (null != PageLoading.obj)
            PageLoading.obj.CompleteLoading();

        _refresh_party_info();
        _refresh_reward_info();
        _refresh_lenus_info();
        //보드는 맨 마지막에 켜준다 
        board.SetActive(true);
    }

    public void RefreshPartyInfo()
    {
        _refresh_party_info();
    }

    public void RefreshPoint()
    {
        m_txtLenusPt.text = STR.Get("UI0434", Info.jAccountInfo.m_nLenusPoint.ToString());
    }

    /// <summary>
    /// Each new list resets to the first page and hides the waiting indicator before the page is
    /// drawn.
    /// </summary>
    public void SetRankList(List<JLenusRankInfo> listLenusRankInfo)
    {
        m_listLenusRankInfo = JUtil.SplitList<JLenusRankInfo>(listLenusRankInfo, 10);
        m_idxListRank = 0;
        m_trRankWaiting.gameObject.SetActive(false);
        _refresh_rank_list();
    }

    void ShowHelp()
    {
        Info.byHelpContent = 1;
        PageMgr.Add("PopupHelp");
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21209"), "Dynamic_MainBg_Lenus", () => { ShowHelp(); }, true);

        // The Smart.IN and Smart.OUT calls below come in balanced pairs whose nesting follows the
        // child hierarchy. A lookup added at the wrong depth would search under the wrong parent.
        Smart.BeginSearch(this);

        // Found directly from this transform rather than through Smart, so it works no matter
        // where the search cursor is.
        board = transform.FindChild("Board").gameObject;
        Smart.IN("Board");
        toggle_tabInfo = Smart.CHILD<Toggle>("TabControl/TabInfo");
        toggle_tabGradeInfo = Smart.CHILD<Toggle>("TabControl/TabGradeInfo");

        Smart.IN("PanelRight");
        m_iconGrade = Smart.CHILD<Image>("Flag/IconGrade");
        m_txtGrade = Smart.CHILD<Text>("Flag/IconGrade/Grade");
        m_txtStreakWin = Smart.CHILD<Text>("Flag/StreakWin");
        Smart.IN("RankInfo");
        m_txtRank = Smart.CHILD<Text>("RankVal");
        m_txtBestLeague = Smart.CHILD<Text>("BestLeague");
        m_txtScore = Smart.CHILD<Text>("Score");
        m_txtLenusPt = Smart.CHILD<Text>("LenusPoint");
        Smart.OUT();
        m_trFindInfo = Smart.IN("PanelStart");
        m_txtRemainCnt = Smart.CHILD<Text>("RemainCnt");
        m_txtRemainTime = Smart.CHILD<Text>("RemainTime");
        m_objBtnFind = Smart.CHILD("BtnFind").gameObject;
        Smart.OUT();
        m_trBuyInfo = Smart.IN("PanelBuy");
        m_txtBuyCubic = Smart.CHILD<Text>("BuyCubic");
        m_txtRemainBuy = Smart.CHILD<Text>("RemainBuy");
        Smart.OUT();
        Smart.OUT();

        Smart.IN("PanelLeft");
        m_trLenusInfo = Smart.IN("LenusInfo");
        Smart.IN("LenusParty/PartyInfo");
        // The party always has exactly three slots; _refresh_party_info fills them by FightTeams
        // index.
        m_lenusParty = new DynamicSlot[3];
        m_lenusParty[0] = Smart.CHILD<DynamicSlot>("slot1");
        m_lenusParty[1] = Smart.CHILD<DynamicSlot>("slot2");
        m_lenusParty[2] = Smart.CHILD<DynamicSlot>("slot3");
        Smart.OUT();
        m_trRewards = Smart.IN("Reward/RewardList");
        m_trRewardEmpty = Smart.CHILD("Empty");
        Smart.OUT();
        Smart.OUT();
        m_trRankInfo = Smart.IN("RankInfo");
        m_txtRankRange = Smart.CHILD<Text>("RankRange");
        m_trScrollRect = Smart.CHILD("ScrollGroup/ScrollRect");
        m_trRankWaiting = Smart.CHILD("Waiting");
        m_txtRankIdx = Smart.CHILD<Text>("curPage");
        m_btnPrevRank = Smart.CHILD<Button>("curPage/prevPage");
        m_btnNextRank = Smart.CHILD<Button>("curPage/nextPage");
        Smart.OUT();
        m_trGradeInfo = Smart.IN("GradeInfo");
        m_trScrollGrade = Smart.CHILD("ScrollGroup/ScrollRect");
        Smart.OUT();
        Smart.OUT();

        Smart.OUT();

        // Starting state: the board stays hidden until RefreshLenusInfo, the buy panel and the
        // recover timer are hidden, and the start panel is shown.
        board.SetActive(false);
        m_trBuyInfo.gameObject.SetActive(false);
        m_txtRemainTime.gameObject.SetActive(false);
        m_trFindInfo.gameObject.SetActive(true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    /// <summary>
    /// The grade list depends only on config, so it is built once here. The data for the other
    /// panels comes in after LenusList_REQ.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        MusicContainer.single.Play("quantum");

        ChangeTabInfo();

        _set_lenus_grade_info();

        JNetClient.Obj.LenusList_REQ();
    }

    void Update()
    {
    }

    /// <summary>
    /// With plays full, shows the full recover period. Otherwise it shows the period minus the
    /// elapsed time modulo the period, split into remainSec / 60 and remainSec % 60. For example, a
    /// period of 600 with 1450 elapsed gives 1450 % 600 = 250, so remainSec is 350, shown as
    /// "05:50".
    /// </summary>
    void OnTimer()
    {
        short lenusPlayCnt = (short)ConfigMgrHelper.GetOldStaticConfig("LenusPlay");
        int hour = 0;
        int min = 0;
        int sec = 0;

        if (Info.LenusPlayRemain >= lenusPlayCnt)
        {
            hour = Info.StaticConfig.LenusRecoverTime / 60;
            min = Info.StaticConfig.LenusRecoverTime % 60;

            // In the full case the first part is zero-padded when it is below 10; any larger value
            // shows "--:--" instead.
            m_txtRemainTime.text = STR.Get("UI1032", (hour < 10 ? "0" + hour.ToString() + ":" + min.ToString("00") : "--:--"));
            m_txtRemainCnt.text = STR.Get("UI0441", Info.LenusPlayRemain.ToString(), lenusPlayCnt.ToString());
        }
        else
        {
            double diffSec = (TimeMgr.getInstance().ServerDateTime - Info.LenusRecoverTime).TotalSeconds;
            // LenusRecoverTime must be non-zero, because it is used as the modulo divisor.
            int remainSec = Info.StaticConfig.LenusRecoverTime - ((int)diffSec % Info.StaticConfig.LenusRecoverTime);

            
            hour = remainSec / 60;
            min = remainSec % 60;

            m_txtRemainTime.text = STR.Get("UI1032", ((hour < 10 ? "0" + hour.ToString() : hour.ToString()) + ":" + min.ToString("00")));
            m_txtRemainCnt.text = STR.Get("UI0441", Info.LenusPlayRemain.ToString(), lenusPlayCnt.ToString());
        }
    }

    /// <summary>
    /// The Rank tab only hides the waiting indicator and sends LenusRank_REQ; it switches no panels
    /// here. The other tabs switch their panels and toggle visuals at once.
    /// </summary>
    private void _change_tab(ETabType eType)
    {
        m_eTabType = eType;

        if (eType == ETabType.Rank)
        {
            m_trRankWaiting.gameObject.SetActive(false);
            JNetClient.Obj.LenusRank_REQ();
        }
        else
        {
            SetTabTangStateInfo(eType);
        }
    }

    /// <summary>
    /// Info and GradeInfo panels are turned on only for their own tab, so both are off for Rank.
    /// The toggle visuals are then redrawn from each toggle's isOn.
    /// </summary>
    public void SetTabTangStateInfo(ETabType eType)
    {
        m_trLenusInfo.gameObject.SetActive(eType == ETabType.Info);
        m_trGradeInfo.gameObject.SetActive(eType == ETabType.GradeInfo);

        SetTabTangleShow(toggle_tabInfo);
        SetTabTangleShow(toggle_tabGradeInfo);
    }

    /// <summary>
    /// A missing toggle is ignored. The label colour follows isOn, and the optional img_tangle
    /// child is shown only for the selected toggle.
    /// </summary>
    void SetTabTangleShow(Toggle toggle)
    {
        if (toggle == null)
            return;

        toggle.transform.GetComponentInChildren<Text>().color = Info.ToggleTextColor(toggle.isOn);
        Transform tr_Tangle = toggle.transform.FindChild("img_tangle");
        if (tr_Tangle != null)
            tr_Tangle.gameObject.SetActive(toggle.isOn);
    }

    private void _refresh_lenus_info()
    {
        // The league config comes from league plus rank. When no config matches, the branch below
        // shows a fallback icon and text in a fixed colour.
        RewardLenus_config leagueConfig = ConfigMgrHelper.GetLenusLeague((byte)Info.lenusMyRankInfo.m_byLeague, Info.lenusMyRankInfo.m_nRank);
        if (leagueConfig != null)
        {
            TexContainer.single.SetSprite(leagueConfig.LeagueIcon, m_iconGrade);
            m_txtGrade.text = STR.Get(leagueConfig.LeagueName) + (leagueConfig.LeagueStep > 0 ? leagueConfig.LeagueStep.ToString() : string.Empty);
        }
        else
        {
            TexContainer.single.SetSprite("RankNewbee", m_iconGrade);
            m_txtGrade.text = STR.Get("UI0732");
            m_txtGrade.color = new Color32(205, 194, 160, 255);
        }

        // A rank of 0 or below is shown as "-".
        m_txtRank.text = STR.Get("UI0431", Info.lenusMyRankInfo.m_nRank > 0 ? Info.lenusMyRankInfo.m_nRank.ToString() : "-");
        m_txtScore.text = STR.Get("UI0434", Info.lenusMyRankInfo.m_nScore.ToString());
        m_txtLenusPt.text = STR.Get("UI0434", Info.jAccountInfo.m_nLenusPoint.ToString());
        m_txtStreakWin.text = STR.Get("UI0908", Info.lenusMyRankInfo.m_byStreakWin.ToString());
        m_txtStreakWin.gameObject.SetActive(Info.lenusMyRankInfo.m_byStreakWin > 0);

        RewardLenus_config topLeagueConfig = ConfigMgrHelper.GetLenusLeague((byte)Info.lenusMyRankInfo.m_byTopLeague, Info.lenusMyRankInfo.m_nTopRank);
        if (topLeagueConfig != null)
        {
            string topLeageNameNRank = Info.GetLeagueName(Info.lenusMyRankInfo.m_byTopLeague, Info.lenusMyRankInfo.m_nTopRank, false);
            m_txtBestLeague.text = topLeageNameNRank;
        }
        else
        {
            m_txtBestLeague.text = STR.Get("UI0458");
        }

        m_txtBuyCubic.text = STR.Get("UI0437", Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyLenusPlayCnt).ToString());
        m_txtRemainCnt.text = STR.Get("UI0441", Info.LenusPlayRemain.ToString(), ConfigMgrHelper.GetOldStaticConfig("LenusPlay").ToString());
        // Remaining purchases are the VIP allowance minus the purchases made, cast to byte. For
        // example, an allowance of 3 with 1 bought shows "2 / 3".
        byte remainBuyCnt = (byte)(Info.GetVIPCount(ERefreshBuyType.eBuyLenusPlayCnt) - Info.jAccountInfo.m_byBuyLenusPlayCnt);
        m_txtRemainBuy.text = remainBuyCnt.ToString() + " / " + Info.GetVIPCount(ERefreshBuyType.eBuyLenusPlayCnt);

        // The find button stays visible in both cases. With no plays left it gets a grey-shader
        // material and becomes non-interactable; otherwise the material is reset to null and the
        // button works.
        if (Info.LenusPlayRemain > 0)
        {
            m_objBtnFind.SetActive(true);
            m_objBtnFind.GetComponent<Image>().material = null;
            m_objBtnFind.GetComponent<Button>().interactable = true;
        }
        else
        {
            m_objBtnFind.SetActive(true);
            m_objBtnFind.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
            m_objBtnFind.GetComponent<Button>().interactable = false;
        }

        Info.UpdateGoogleAchieve(EGSAchieve.eLenusGrade, Info.lenusMyRankInfo.m_nScore, Info.lenusMyRankInfo.m_nRank, false);
    }

    /// <summary>
    /// Stops with an error log when lenusTeamInfo is null. Slot UIDs come from FightTeams by index,
    /// so FightTeams must not hold more than the three slots. Every slot's button is disabled, so
    /// the party is shown for display only.
    /// </summary>
    private void _refresh_party_info()
    {
        if (null == Info.lenusTeamInfo)
        {
            GameDebug.LogError("'Info.lenusTeamInfo' is null!");
            return;
        }

        GameDebug.Log(Info.lenusTeamInfo.log);

        for (int i = 0; i < m_lenusParty.Length; i++)
        {
            m_lenusParty[i].slotType = DynamicSlot.ESlotType.ArenaPartyList;
        }
        for (int i = 0; i < Info.jAccountInfo.FightTeams.Count; i++)
        {
            m_lenusParty[i].SetUnitUID(Info.jAccountInfo.FightTeams[i]);
        }
        for (int i = 0; i < m_lenusParty.Length; i++)
            m_lenusParty[i].SetBtnEnable(false);

    }

    private void _refresh_rank_list()
    {
        // The index must name an existing page; otherwise the list is left as it is.
        if (0 > m_idxListRank ||
            m_idxListRank >= m_listLenusRankInfo.Length)
        {
            return;
        }

        List<JLenusRankInfo> lenusRankInfoList = m_listLenusRankInfo[m_idxListRank];

        // auto clear
        for (int i = 0; i < m_trScrollRect.childCount; i++)
        {
            if (m_trScrollRect.GetChild(i) != null)
            {
                Destroy(m_trScrollRect.GetChild(i).gameObject);
            }
        }

        int idx = 0;
        float offsetY = 0f;
        foreach (JLenusRankInfo lenusRankInfo in lenusRankInfoList)
        {
            GameObject lenusRankObject = Instantiate<GameObject>(UIContainer.single.Get("LenusRankElt"));
            lenusRankObject.name = "LenusRankElt" + idx;
            RectTransform rtfLenusRank = (RectTransform)lenusRankObject.transform;
            rtfLenusRank.SetParent(m_trScrollRect);
            JUtil.InitTransform(rtfLenusRank);
            rtfLenusRank.anchorMin = new Vector2(0.5f, 1f);
            rtfLenusRank.anchorMax = new Vector2(0.5f, 1f);
            // Rows are h tall and stacked with no gap under a 6 offset, with each row's centre at
            // -(h/2) - h*idx - 6. For h = 60, row 0 sits at -36 and row 1 at -96.
            rtfLenusRank.anchoredPosition = new Vector2(10f, -(rtfLenusRank.rect.height * 0.5f) - (rtfLenusRank.rect.height * idx) - 6f);

            LenusRankElt rankElt = lenusRankObject.GetComponent<LenusRankElt>();
            rankElt.SetInfo(lenusRankInfo);

            // Tracks the bottom edge of the last row plus 6. For h = 60 and two rows this is -96 -
            // 30 - 6 = -132, so the content height becomes 132. An empty page leaves it at 0.
            offsetY = rtfLenusRank.anchoredPosition.y - (rtfLenusRank.rect.height * 0.5f) - 6;
            ++idx;
        }
        ((RectTransform)m_trScrollRect).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -offsetY);

        // The range comes from the page index alone. Page 0 shows 1~10 and page 2 shows 21~30,
        // even when a page holds fewer entries.
        int startRank = m_idxListRank * 10 + 1;
        int endRank = m_idxListRank * 10 + 10;
        m_txtRankRange.text = STR.Get("UI0474", startRank.ToString()) + "~" + STR.Get("UI0474", endRank.ToString());
        m_txtRankIdx.text = (m_idxListRank + 1).ToString();
        // These set Button.enabled rather than interactable, so the arrows stop responding on the
        // first and last pages.
        m_btnPrevRank.enabled = m_idxListRank > 0;
        m_btnNextRank.enabled = m_idxListRank < (m_listLenusRankInfo.Length - 1);
    }

    private void _refresh_reward_info()
    {
        // The lookup uses rank -1, so the reward depends only on the current league. Children are
        // removed back to front, except the Empty placeholder, which is reused.
        RewardLenus_config leagueConfig = ConfigMgrHelper.GetLenusLeague((byte)Info.lenusMyRankInfo.m_byLeague, -1);
        for (int i = m_trRewards.childCount - 1; i >= 0; i--)
        {
            Transform child = m_trRewards.GetChild(i);
            if (child != m_trRewardEmpty)
                Destroy(child.gameObject);
        }
        if (leagueConfig != null)
        {
            m_trRewardEmpty.gameObject.SetActive(false);
            AddRewards(m_trRewards, leagueConfig, 71.0f);
        }
        else
        {            
            m_trRewardEmpty.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rows are spaced h + 10 apart after a 2 offset. For h = 80, row 1's centre is at -40 - 90 - 2
    /// = -132. The content height is then set to cover the last row plus 6.
    /// </summary>
    private void _set_lenus_grade_info()
    {
        // auto clear
        for (int i = 0; i < m_trScrollGrade.childCount; i++)
        {
            if (m_trScrollGrade.GetChild(i) != null)
            {
                Destroy(m_trScrollGrade.GetChild(i).gameObject);
            }
        }

        int idx = 0;
        float offsetY = 0f;
        foreach (KeyValuePair<byte, int> itrLeagueGroup in ConfigMgrHelper.GetLenusLeagueGroup())
        {
            GameObject leagueGradeObject = Instantiate<GameObject>(UIContainer.single.Get("LenusLeagueGradeElt"));
            leagueGradeObject.name = "LenusLeagueGradeElt" + idx;
            RectTransform rtfLeagueGrade = (RectTransform)leagueGradeObject.transform;
            rtfLeagueGrade.SetParent(m_trScrollGrade);
            JUtil.InitTransform(rtfLeagueGrade);
            rtfLeagueGrade.anchorMin = new Vector2(0.5f, 1f);
            rtfLeagueGrade.anchorMax = new Vector2(0.5f, 1f);
            rtfLeagueGrade.anchoredPosition = new Vector2(5f, -(rtfLeagueGrade.rect.height * 0.5f) - (rtfLeagueGrade.rect.height + 10f) * idx - 2f);

            LenusLeagueGradeElt rankElt = leagueGradeObject.GetComponent<LenusLeagueGradeElt>();
            rankElt.SetLeagueInfo(itrLeagueGroup.Key, itrLeagueGroup.Value);

            offsetY = rtfLeagueGrade.anchoredPosition.y - (rtfLeagueGrade.rect.height * 0.5f) - 6;
            ++idx;
        }
        ((RectTransform)m_trScrollGrade).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -offsetY);
    }

    /// <summary>
    /// Shows exactly one of the buy and start panels.
    /// </summary>
    private void _set_play_state(EPlayState state)
    {
        m_trBuyInfo.gameObject.SetActive(state == EPlayState.Buy);
        m_trFindInfo.gameObject.SetActive(state == EPlayState.Start);
    }

    /// <summary>
    /// Registers this page as obj and redraws the party each time the page becomes active.
    /// </summary>
    void OnEnable()
    {
        obj = this;
        RefreshPartyInfo();
    }

}


/// <summary>
/// Serializable so that PageLenusRewardDetail can assign the text and container for each row in the
/// inspector.
/// </summary>
[System.Serializable]
public class UIRankRewards
{
    public Text m_rank;
    public Transform m_tr;
    
    public void SetRank(int rank)
    {
        // The lookup always uses league 12 with the given rank. When no config matches, the row is
        // left untouched, including its rank text.
        RewardLenus_config leagueConfig = ConfigMgrHelper.GetLenusLeague((byte)12, rank);
        if (leagueConfig == null)
            return;

        m_rank.text = STR.Get("UI0474", rank.ToString());
        PageLenus.AddRewards(m_tr, leagueConfig, 65.0f);
        
    }
}
