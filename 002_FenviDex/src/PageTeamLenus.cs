/*
 * Drives the team Lenus main page, which has a header of player info and two tabs: a home tab of
 * rule text and a reward tab listing every rank grade. Awake looks up every widget by a fixed
 * hierarchy path, wires the two buttons, sets the troop fight type and ends any battle of that
 * type. Start then selects the home tab and connects the match client if it is not already
 * connected. ShowInfoPanel reads rank and score from PageTeamLenusManager and stores the grade id
 * that ShowRewardPanel later uses to mark the current grade, so the header should be filled before
 * the reward tab is built. The match button runs level, troop, captain and member-count checks in
 * that order, and sends a fight request only when all of them pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JClass;
using FenviDex;
using ContainerSys;
using XNet.Libs.Utility;
using FastBuf;
public class PageTeamLenus : PageTiny
{
    /// <summary>
    /// Handle to the live page, set in OnEnable; OnDestroy clears it only if it still points to
    /// this instance, so destroying an older page cannot wipe a newer one.
    /// </summary>
    public static PageTeamLenus obj;

    private Toggle TogHome;
    private Toggle TogReward;

    private Image infoImgIcon;
    private Text infoTxtGrade;
    private Text infoTxtName;
    private Text infoTxtLenusScore;
    private Text infoTxtLenusRank;
    private Button BtnMatch;
    private Button BtnTeam;

    private Transform TrHomePanel;
    private Transform TrRewardPanel;
    //主页
    private Text home_txt_desc_title;
    private Text home_txt_desc_rule0;
    private Text home_txt_desc_rule1;
    private Text home_txt_desc_rule2;
    //奖励
    private GridLayoutGroup reward_content;
    public GameObject RewardItemObj;
    #region
    //属性 
    public TogType mTogType;
    #endregion

    /// <summary>
    /// Grade config id for the current rank, written only by ShowInfoPanel; it stays -1 until then,
    /// and ShowRewardPanel hands it to every grade item to mark the current grade.
    /// </summary>
    private int curRankCfgId = -1;
    private int curRank = -1;
    private int curScore = -1;
    #region
    //初始化

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo("UI25348", "Dynamic_MainBg_Guild", null, false, true);

        // Each path must match the prefab hierarchy: Find returns null for a missing node, and the
        // chained GetComponent then throws and stops the rest of Awake.
        TogHome = this.transform.Find("Board/obj_tab/obj_tab_group/tab_ToggleHome").GetComponent<Toggle>();
        TogReward = this.transform.Find("Board/obj_tab/obj_tab_group/tab_ToggleForge").GetComponent<Toggle>();

        infoImgIcon = this.transform.Find("Board/Info/img_icon").GetComponent<Image>();
        infoTxtGrade = this.transform.Find("Board/Info/txt_grade").GetComponent<Text>();
        infoTxtName = this.transform.Find("Board/Info/txt_name").GetComponent<Text>();
        infoTxtLenusScore = this.transform.Find("Board/Info/txt_lenus_score").GetComponent<Text>();
        infoTxtLenusRank = this.transform.Find("Board/Info/txt_lenus_rank").GetComponent<Text>();
        BtnMatch = this.transform.Find("Board/Info/BtnMatch").GetComponent<Button>();
        BtnTeam = this.transform.Find("Board/Info/BtnTeam").GetComponent<Button>();
        TrHomePanel = this.transform.Find("Board/Content/HomePanel");
        TrRewardPanel = this.transform.Find("Board/Content/RewardPanel");

        home_txt_desc_title = TrHomePanel.Find("txt_desc_title").GetComponent<Text>();
        home_txt_desc_rule0 = TrHomePanel.Find("txt_desc_rule0").GetComponent<Text>();
        home_txt_desc_rule1 = TrHomePanel.Find("txt_desc_rule1").GetComponent<Text>();
        home_txt_desc_rule2 = TrHomePanel.Find("txt_desc_rule2").GetComponent<Text>();

        reward_content = TrRewardPanel.Find("Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>();
        
        BtnMatch.onClick.AddListener(() =>
        {
            OnClickBtnMatch();
        });
        BtnTeam.onClick.AddListener(() =>
        {
            OnClickBtnTeam();
        });

        // The fight type is set first because the terminate call on the next line receives it.
        Info.troopFightType = PartyType.TeamLenus;//战车类型

        XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
    }

    public override void ExcuteCommand(string cmd)
    {
        // Closing pops the top page and also calls OnExit on the match client, which pairs with
        // the Connect made in Start.
        if (cmd.Equals("close_page"))
        {
            PageMgr.RemoveTop();
            TeamLenusMatchClient.single.OnExit();

        }
        else
        {
            base.ExcuteCommand(cmd);
        }
    }
    protected override void Start()
    {
        base.Start();

        TogHome.isOn = true;
        SetToggleState(TogHome);

        // Zero maps to TypeHome, so the page always opens on the home panel.
        SetTogTabType(0);

        //连接队伍匹配 匹配跨服背景
        if (!TeamLenusMatchClient.single.IsConnect())
        {
            TeamLenusMatchClient.single.Connect();
        }
    }

    void OnEnable()
    {
        obj = this;
    }
    public void OnDisable()
    {
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }
    #endregion
    #region
    //函数

    public void SetTogTabType(int type)
    {
        // The int is cast without a range check; a value other than 0 or 1 reaches the default
        // branch and leaves both panels as they were.
        mTogType = (TogType)type;
        SetToggleState(TogHome);
        SetToggleState(TogReward);

        switch (mTogType)
        {
            case TogType.TypeHome:
                TrHomePanel.gameObject.SetActive(true);
                TrRewardPanel.gameObject.SetActive(false);

                ShowHomePanel();
                break;
            case TogType.TypeReward:

                TrHomePanel.gameObject.SetActive(false);
                TrRewardPanel.gameObject.SetActive(true);
                ShowRewardPanel();
                break;
            default:
                break;
        }
    }
    public void SetToggleState(Toggle tab)
    {

    }

    public void ShowInfoPanel()
    {
        // A rank of zero or less shows the placeholder key UI25353 instead of a number; for
        // example, rank 5 gives the UI21312 text followed by "5".
        infoTxtLenusRank.text = STR.Get("UI21312") + ((PageTeamLenusManager.single.TeamLenusRank <= 0) ? STR.Get("UI25353") : PageTeamLenusManager.single.TeamLenusRank.ToString());
        // Score uses a strict "< 0", so a score of 0 shows as "0" here, while the grade line below
        // treats a score of 0 as having no grade.
        infoTxtLenusScore.text = STR.Get("UI0432") + ":" + ((PageTeamLenusManager.single.TeamLenusScore < 0) ? STR.Get("UI25354") : PageTeamLenusManager.single.TeamLenusScore.ToString());

        infoTxtName.text = Info.jAccountInfo.m_strNick;

        curRankCfgId = PageTeamLenusManager.single.GetTeamLenusRankGradeId(PageTeamLenusManager.single.TeamLenusRank);
        // The grade name is looked up from the rank, but whether a name is shown at all depends on
        // the score being above zero.
        infoTxtGrade.text = PageTeamLenusManager.single.TeamLenusScore <= 0 ? STR.Get("UI25355") : STR.Get(PageTeamLenusManager.single.GetTeamLenusGradeName(PageTeamLenusManager.single.TeamLenusRank));
        
        // A grade id of zero or less falls back to 1, so both the initial -1 and an unranked
        // result show the icon of grade 1.
        ContainerSys.TexContainer.single.SetSprite(PageTeamLenusManager.single.GetTeamLenusGradeIconName(curRankCfgId <= 0 ? 1 : curRankCfgId), infoImgIcon);

        BtnMatch.transform.GetComponentInChildren<Text>().text = STR.Get("UI25359");
    }


    public void ShowRewardPanel()
    {

        if (reward_content == null)
        {
            return;
        }
        // DestroyImmediate is required here: Destroy defers removal to the end of the frame, so
        // childCount would never drop and the loop would not end.
        while (reward_content.transform.childCount > 0)
        {
            DestroyImmediate(reward_content.transform.GetChild(0).gameObject);
        }
        // One grade item is built per config row, in list order, and the loop index gives each
        // item its name.
        ArrayList configList = ConfigMgr.getInstance().getList<Lenus33Rank_config>();
        for (int i = 0; i < configList.Count; i++)
        {
            GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get("TeamLenusGradeItem"));
            go.transform.SetParent(reward_content.transform);
            go.name = "gradeItem" + i;
            // Scale and local position are reset after SetParent so the item takes its layout from
            // the grid rather than from any leftover transform.
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            TeamLenusGradeItem grade = go.transform.GetComponent<TeamLenusGradeItem>();
            Lenus33Rank_config cfg = (Lenus33Rank_config)configList[i];
            grade.FillItemData(cfg);
            grade.SetCurGradeStae(curRankCfgId);

        }
        // Content width grows with the number of rows as count * 159 + 20, with a fixed height of
        // 348; for example, 6 rows give 6 * 159 + 20 = 974.
        reward_content.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(configList.Count * (147 + 12) + 20, 348);

    }
    public void ShowHomePanel()
    {
        home_txt_desc_title.text = STR.Get("UI25349");
        home_txt_desc_rule0.text = STR.Get("UI25350");
        home_txt_desc_rule1.text = STR.Get("UI25351");
        home_txt_desc_rule2.text = STR.Get("UI25352");
    }
    public void OnClickBtnMatch()
    {
        // If the level check fails, the method stops here and this page shows no message of its
        // own.
        bool isLvLimit = CommonFun.CheckTroopAllPlayerIsInRightLv(LJFunType.Fight3V3);
        if (!isLvLimit)
        {
            return;
        }

        // A troop with at least one member is required; otherwise system message UI24256 is shown.
        if (Info.mySelfTroopInfo == null || Info.mySelfTroopInfo.list.Count <= 0)
        {
            PageMgr.AddSystemMessage("UI24256", string.Empty, string.Empty, string.Empty);
            return;
        }
        RequestMatch();

    }

    private void RequestMatch()
    {
        // The party type is set before the captain check, so it stays set even when the request is
        // rejected below.
        Info.EPartyType = PartyType.TeamLenus;

        bool isCaption = false;
        // Finds the local player's own entry in the troop; if that entry is absent, isCaption
        // stays false and the request is refused.
        foreach (var caption in Info.mySelfTroopInfo.list)
        {
            if (caption.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                isCaption = caption.IsCaption;
                break;
            }
        }
        if (!isCaption)
        {
            PageMgr.AddSystemMessage("UI24257", string.Empty, string.Empty, string.Empty);
            return;
        }
        // Only the first static_var_config row is read; the "as" cast gives null for another type,
        // and the method then returns without a message.
        static_var_config config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (config == null)
        {
            return;
        }

        int playerNum = config.Lenus33PlayerNum ;
        

        // Too few members shows UI25404 with the required count as a numeral for 1 to 3, and an
        // empty argument for any other count; for example, a required count of 3 with 2 members
        // passes "三".
        if (Info.mySelfTroopInfo.list.Count < playerNum)
        {
            //发起者判断
            string teamNum = string.Empty;
            switch (playerNum)
            {
                case 1:
                    teamNum = "一";
                    break;
                case 2:
                    teamNum = "二";
                    break;
                case 3:
                    teamNum = "三";
                    break;
                default:
                    break;
            }
            PageMgr.AddSystemMessage("UI25404", teamNum, string.Empty, string.Empty);
            return;
        }

        // The request lists only the other members, excluding the sender, along with the troop id
        // and the party type.
        List<long> AccountIds = new List<long>();
        foreach (var caption in Info.mySelfTroopInfo.list)
        {
            if (caption.AccountId != Info.jAccountInfo.m_nAccountUID)
            {
                AccountIds.Add(caption.AccountId);
            }
        }

        FenviDex.JDRChatClient.single.TroopRequestFight_REQ(AccountIds, Info.mySelfTroopInfo.TroopId, string.Empty, (int)Info.EPartyType, -1);
    }
    public void OnClickBtnTeam()
    {
        // Missing troop info falls through to the list request. The 4 passed here and to
        // GetTroopList_C2S is the same jump target in both branches.
        if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.list.Count > 0)
        {
            // With troop info present, the team detail popup is opened and filled with the
            // player's own troop, as both the detail and the target.
            var packObj = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
            packObj.SetTeamDetailInfo(Info.mySelfTroopInfo);
            packObj.SetTeamTargetInfo(Info.mySelfTroopInfo);
            packObj.SetTeamTargetInfoAfterJump(4);
        }
        else
        {
            //拉去队伍信息
            FenviDex.JNetClient.Obj.GetTroopList_C2S(4);
        }
    }
    #endregion
    #region
    //数据结构
    public enum TogType
    {
        TypeHome = 0,
        TypeReward = 1
    }
    #endregion
}
