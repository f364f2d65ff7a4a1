using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JDict;

/// <summary>
/// The team dungeon popup (PopupTeamDungeon) with three tabs: 0 the guardian goddess (a solo
/// fight with the account's fight team, a few tries a day), 1 the knight trial and 2 the master
/// challenge (the tyrant, in two difficulties). Opening a tab asks the server for its state; the
/// answers come back through OpenPage, SetTrialTeamInfo and SetTyrantTeamInfo. The two team
/// fights go through the boss match server: the captain's fight button connects it with the
/// tab's dungeon type, and its login answer calls RequestFight, which opens the team's waiting
/// popup (its start button sends the battle start).
/// </summary>
public class PageTeamDungeon : PageTiny
{
    public static PageTeamDungeon obj = null;

    const int TAB_GODDESS = 0;
    const int TAB_TRIAL = 1;
    const int TAB_TYRANT = 2;
    const int TAB_COUNT = 3;

    private int curTab = -1;
    private LJGuardianGoddessInfo goddessInfo = new LJGuardianGoddessInfo();

    private Button[] btnTabs = new Button[TAB_COUNT];
    private GameObject[] objPanels = new GameObject[TAB_COUNT];

    private Text txtGoddessRemain;
    private Text txtGoddessLevel;
    private Button btnGoddessFight;

    private Text txtTrialTimes;
    private Text txtTrialOrder;
    private Button btnTrialFight;

    private Text txtTyrantTimes;
    private Button[] btnTyrantFights = new Button[2];
    private GameObject[] objTyrantCleared = new GameObject[2];

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        Smart.BeginSearch(this);
        Smart.IN("board");
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            int tab = i;
            btnTabs[i] = Smart.CHILD<Button>("Tabs/btn_tab" + i.ToString());
            btnTabs[i].onClick.AddListener(delegate() { ChangeTab(tab); });
        }
        objPanels[TAB_GODDESS] = Smart.CHILD("Goddess").gameObject;
        objPanels[TAB_TRIAL] = Smart.CHILD("Trial").gameObject;
        objPanels[TAB_TYRANT] = Smart.CHILD("Tyrant").gameObject;

        txtGoddessRemain = Smart.CHILD<Text>("Goddess/txt_remain");
        txtGoddessLevel = Smart.CHILD<Text>("Goddess/txt_level");
        btnGoddessFight = Smart.CHILD<Button>("Goddess/btn_fight");

        txtTrialTimes = Smart.CHILD<Text>("Trial/txt_times");
        txtTrialOrder = Smart.CHILD<Text>("Trial/txt_order");
        btnTrialFight = Smart.CHILD<Button>("Trial/btn_fight");

        txtTyrantTimes = Smart.CHILD<Text>("Tyrant/txt_times");
        for (int i = 0; i < 2; ++i)
        {
            int difficulty = i;
            btnTyrantFights[i] = Smart.CHILD<Button>("Tyrant/btn_fight" + i.ToString());
            objTyrantCleared[i] = Smart.CHILD("Tyrant/btn_fight" + i.ToString() + "/img_cleared").gameObject;
            btnTyrantFights[i].onClick.AddListener(delegate() { OnClickTeamFight(TAB_TYRANT, difficulty); });
        }
        Smart.OUT();

        btnGoddessFight.onClick.AddListener(OnClickGoddessFight);
        btnTrialFight.onClick.AddListener(delegate() { OnClickTeamFight(TAB_TRIAL, 0); });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Shows tab idx (0 goddess, 1 knight trial, 2 master challenge) and asks the server for its
    /// state.
    /// </summary>
    public void ChangeTab(int idx)
    {
        curTab = Mathf.Clamp(idx, 0, TAB_COUNT - 1);
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            objPanels[i].SetActive(i == curTab);
            btnTabs[i].interactable = (i != curTab);
        }
        switch (curTab)
        {
            case TAB_GODDESS:
                FenviDex.JNetClient.Obj.eGuardianGoddessInfo_REQ();
                break;
            case TAB_TRIAL:
                FenviDex.JNetClient.Obj.RequestKinghtInfo();
                break;
            case TAB_TYRANT:
                FenviDex.JNetClient.Obj.RequestTyrantInfo();
                break;
        }
    }

    /// <summary>
    /// The goddess state: tries left today and the difficulty level reached.
    /// </summary>
    public void OpenPage(LJGuardianGoddessInfo info)
    {
        goddessInfo = info;
        txtGoddessRemain.text = info.RemainNum.ToString();
        txtGoddessLevel.text = info.HardLevel.ToString();
        btnGoddessFight.interactable = info.RemainNum > 0;
    }

    /// <summary>
    /// The knight trial state: fights made, and the two progress orders the server keeps.
    /// </summary>
    public void SetTrialTeamInfo(int attacktimes, int pOrder, int sOrder)
    {
        txtTrialTimes.text = attacktimes.ToString();
        txtTrialOrder.text = pOrder.ToString() + " / " + sOrder.ToString();
    }

    /// <summary>
    /// The master challenge state: fights made, and one cleared flag per difficulty (entry 0 the
    /// normal fight, entry 1 the hard one).
    /// </summary>
    public void SetTyrantTeamInfo(int tyrantGroupId, int attacktimes, List<bool> statelist)
    {
        txtTyrantTimes.text = attacktimes.ToString();
        for (int i = 0; i < objTyrantCleared.Length; ++i)
        {
            objTyrantCleared[i].SetActive(statelist != null && i < statelist.Count && statelist[i]);
        }
    }

    /// <summary>
    /// The boss match server took the login: the captain gets the team's waiting popup, whose
    /// start button sends the trial or tyrant battle start. Members wait for the captain.
    /// </summary>
    public void RequestFight()
    {
        if (!Info.IsCaptain())
        {
            return;
        }
        PageFormATeamFightWaiting waiting = PageFormATeamFightWaiting.obj;
        if (waiting == null)
        {
            waiting = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
        }
        waiting.SetTeamDetailInfo(Info.mySelfTroopInfo, 0);
    }

    void OnClickGoddessFight()
    {
        if (goddessInfo.RemainNum <= 0)
        {
            return;
        }
        List<short> units = new List<short>();
        foreach (long uid in Info.jAccountInfo.RealyFightTeam)
        {
            units.Add(Info.GetUnitEntry(uid));
        }
        FenviDex.JNetClient.Obj.DunGoddessStart_REQ(units);
    }

    /// <summary>
    /// Team fights need a team: without one the team list opens. The captain connects the boss
    /// match server for the tab's fight (its login answer calls RequestFight); when it is already
    /// connected the waiting popup opens at once.
    /// </summary>
    void OnClickTeamFight(int tab, int difficulty)
    {
        if (Info.mySelfTroopInfo.list.Count == 0)
        {
            PageFormATeam.GetTroopListByType();
            return;
        }
        if (!Info.IsCaptain())
        {
            return;
        }
        Info.troopFightType = tab == TAB_TRIAL ? PartyType.TeamTrialBattle : PartyType.TeamTyrantBattle;
        Info.nBossDifficult = difficulty;
        BossMatchClient.single.Type = tab == TAB_TRIAL ? EDunType.eKinght : EDunType.eKingChallenge;
        if (BossMatchClient.single.IsConnect())
        {
            RequestFight();
        }
        else
        {
            BossMatchClient.single.Connect();
        }
    }
}
