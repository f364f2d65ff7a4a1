/*
 * Runs a two-player PK lobby screen. Awake binds the board's labels and three unit slots per side,
 * and swaps the sides when the local player is not the provoker, so the "my" slots always hold the
 * local party. Start loads the locally saved party, fills the nickname, battle power and rank
 * labels from Info.PKUsers, and then RefreshPartyInfo shows that party, saves it and sends it with
 * PKSetTeam_REQ. OppoSetTeam fills the opponent slots once a second user is present, and OppoLeave
 * closes the page. OnStartBattle requests the start only when both parties hold three units. The
 * static isProvoker must be set before the page is created, because Awake reads it; OnDestroy
 * resets it to true.
 */
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using System.Collections.Generic;
using System;
using System.Text;
using FastBuf;
using JClass;

public class PagePKMain : Page
{
    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDestroy; GetDefaultPKParty checks it is non-null
    /// before closing the page on too few units.
    /// </summary>
    public static PagePKMain obj = null;

    private Button m_btnStart = null;

    private Text[] m_txtNick = new Text[2];
    private Text[] m_txtLv = new Text[2];
    private Text[] m_txtBattlePower = new Text[2];
    private Text[] m_txtRank = new Text[2];
    private Text[] m_txtGuild = new Text[2];
    /// <summary>
    /// Indices 0 to 2 match the child slots slot1 to slot3; which board side each array points at
    /// is decided by isProvoker in Awake.
    /// </summary>
    private DynamicSlot[] m_slotMyParty = new DynamicSlot[3];
    private DynamicSlot[] m_slotOppoParty = new DynamicSlot[3];

    static UnityEngine.Events.UnityAction m_onClickYes; 
    /// <summary>
    /// Static, so the role outlives a page instance; Awake and Start both read it, and OnDestroy
    /// puts it back to true.
    /// </summary>
    public static bool isProvoker = true;

    public static int RoomUID = -1;

    public PagePKMain()
    {
    }

    public override void OnLeaveTop()
    {
        CoroutineMgr.single.PKLeave_NOT();
    }

    /// <summary>
    /// Fills one slot per id in listPKParty, so at most three ids are expected; with fewer ids the
    /// remaining slots keep what they had. The party is saved before the request, so the stored
    /// default matches what was sent.
    /// </summary>
    public void RefreshPartyInfo()
    {
        for (int i = 0; i < Info.listPKParty.Count; ++i)
        {
            m_slotMyParty[i].SetUnitInfo(Info.GetUnitInfoByID(Info.listPKParty[i]));
        }

        SaveDefaultParty();

        CoroutineMgr.single.PKSetTeam_REQ(Info.listPKParty);
    }

    /// <summary>
    /// Does nothing until both users are in PKUsers.
    /// </summary>
    public void OppoSetTeam()
    {
        if(Info.PKUsers.Count < 2)
            return;

        // The provoker reads the opponent's units from PKUsers[1] and the accepter from
        // PKUsers[0]. At most three units are read, fewer when Units holds fewer entries.
        if(isProvoker)
        {
            for (int i = 0; i < 3 && i < Info.PKUsers[1].UnitInfos.Units.Count; ++i)
            {
                m_slotOppoParty[i].SetUnitInfo(Info.PKUsers[1].UnitInfos.Units[i]);
            }
        }
        else
        {
            for (int i = 0; i < 3 && i < Info.PKUsers[0].UnitInfos.Units.Count; ++i)
            {
                m_slotOppoParty[i].SetUnitInfo(Info.PKUsers[0].UnitInfos.Units[i]);
            }
        }
    }

    /// <summary>
    /// Shows a two-part system message and removes this page, then shuts down the PK client
    /// connection one second later through PerformAfterSeconds.
    /// </summary>
    public void OppoLeave()
    {
        PageMgr.AddSystemMessage(STR.Get("UI1055") + "," + STR.Get("UI21740"));
        PageMgr.RemoveTop(this);
        CoroutineMgr.single.PerformAfterSeconds(1.0f, delegate() { FenviDex.JPKClient.Obj.Shutdown("Client Shutown Connect");});
    }


	/// <summary>
	/// Three guards each show the same message and stop: both users present, the opponent entry
	/// (index 1 for the provoker, 0 for the accepter) has at least three units, and the local party
	/// has at least three ids; only then is PKStart_REQ sent.
	/// </summary>
	protected void OnStartBattle()
	{
        if(Info.PKUsers.Count < 2)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21739"));
            return;
        }
        if (Info.PKUsers[isProvoker ? 1 : 0].UnitInfos.Units.Count < 3)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21739"));
            return;
        }
        if (Info.listPKParty.Count < 3)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21739"));
            return;
        }
        CoroutineMgr.single.PKStart_REQ();
	}

    protected void ShutDownPKClient()
    {
        if(FenviDex.JPKClient.Obj.IsConnected())
            FenviDex.JPKClient.Obj.Shutdown("Client Shutown Connect");
    }

    /// <summary>
    /// Bound in Awake to the button on each of the local player's slots.
    /// </summary>
    protected void OnChangeParty()
    {
        Info.OpenPageSetParty(PartyType.PK);
    }

    //PK Default Party
    static string s_strPartySaveKey = "select_pk_party_";
    /// <summary>
    /// Rebuilds listPKParty from the saved "id|id|id" string and clears it first, so the party
    /// stays empty when no save exists. The "-1" default splits into one element and fails the
    /// three-entry check. With fewer than three owned units and obj set, it shows a message and
    /// closes the top page instead.
    /// </summary>
    public void GetDefaultPKParty()
    {
        Info.listPKParty.Clear();

        int nCountCurUnit = Info.jAccountInfo.m_dictUnit.Count;
        if (nCountCurUnit < 3 && null != obj)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21501"));
            PageMgr.RemoveTop();
            return;
        }

        Dictionary<short, int> dictUnitPower = new Dictionary<short, int>();
        List<short> listUnitId = new List<short>();

        foreach (var unit in Info.jAccountInfo.m_dictUnit.Values)
        {
            // Only the keys are read below, to check that a saved id is still an owned unit; the
            // ids are cast to short to match the parsed save values.
            dictUnitPower.Add((short)unit.m_sUnitID, Info.Dict.GetUnitBattleScore(unit));
            listUnitId.Add((short)unit.m_sUnitID);
        }

        // 세이브된 데이터 가져오기.
        string strSaveParty = PlayerSettingAccount.GetString(s_strPartySaveKey, "-1");
        string[] strsSaveParty = strSaveParty.Split('|');

        // 저장된 파티 정보가 없으면 아무것도 하지 않는다.
        if (strsSaveParty.Length < 3)
            return;

        // Stops at the first bad entry. Example: "12|7|99" with unit 99 not owned adds 12 and 7,
        // and the two-unit party is then rejected by OnStartBattle.
        for (int i = 0; i < 3; i++)
        {
            short sUnitId = -1;
            // 저장값이 -1 이라면 저장된 파티정보가 없음이므로 멈춘다.
            if (false == short.TryParse(strsSaveParty[i], out sUnitId))
            {
                break;
            }

            // 유닛 리스트에 해당 아이디가 있는지 체크.
            if (false == dictUnitPower.ContainsKey(sUnitId))
            {
                break;
            }

            Info.listPKParty.Add(sUnitId);
        }
    }

    /// <summary>
    /// Example: ids 12, 7, 30 build "12|7|30|", and the trailing bar is removed to give "12|7|30".
    /// An empty party stores an empty string, which GetDefaultPKParty reads back as no saved party.
    /// </summary>
    protected void SaveDefaultParty()
    {
        // 저장할때는 1|2|3 형태로 저장.
        string strJoin = string.Empty;
        for (int i = 0, nCound = Info.listPKParty.Count; i < nCound; ++i)
            strJoin += Info.listPKParty[i].ToString() + "|";
        if (false == string.IsNullOrEmpty(strJoin))
            strJoin = strJoin.Remove(strJoin.Length - 1);
        PlayerSettingAccount.SetString(s_strPartySaveKey, strJoin);
    }

	/// <summary>
	/// The party is loaded before the slots are initialised, and RefreshPartyInfo runs last because
	/// it needs initialised slots. The accepter gets a disabled start Button drawn with a
	/// grey-shader material.
	/// </summary>
	protected override void Start()
	{
        base.Start();

        GetDefaultPKParty();

        for (int i = 0; i < 3; ++i)
        {
            m_slotMyParty[i].Init();
            m_slotOppoParty[i].Init();
        }

        if(isProvoker)
        {
            m_btnStart.enabled = true;
        }
        else
        {
            m_btnStart.enabled = false;
            Image btnImg = m_btnStart.GetComponent<Image>();
            btnImg.material = new Material(Bundle.single.UiGreyShader);
        }

        // Label index 0 is the left (Provoker) board and index 1 the right; PKUsers[0] and
        // PKUsers[1] are used in the same order.
        m_txtNick[0].text = Info.PKUsers.Count >= 1 ? Info.PKUsers[0].Nick : string.Empty;
        m_txtNick[1].text = Info.PKUsers.Count >= 2 ? Info.PKUsers[1].Nick : string.Empty;

        string strMyBP = string.Empty;
        // A FightPoint of zero or less, or a missing user, shows the fallback string instead of a
        // number.
        if(Info.PKUsers.Count >= 1)
        {
            if(Info.PKUsers[0].UnitInfos.FightPoint > 0)
                strMyBP = Info.PKUsers[0].UnitInfos.FightPoint.ToString();
            else
                strMyBP = STR.Get("UI21784");
        }
        else
            strMyBP = STR.Get("UI21784");
        string strOppoBP = string.Empty;
        if (Info.PKUsers.Count >= 2)
        {
            if (Info.PKUsers[1].UnitInfos.FightPoint > 0)
                strOppoBP = Info.PKUsers[1].UnitInfos.FightPoint.ToString();
            else
                strOppoBP = STR.Get("UI21784");
        }
        else
            strOppoBP = STR.Get("UI21784");

        m_txtBattlePower[0].text = Info.PKUsers.Count >= 1 ? STR.Get("UI21781") + strMyBP : STR.Get("UI21781") + strMyBP;
        m_txtBattlePower[1].text = Info.PKUsers.Count >= 2 ? STR.Get("UI21781") + strOppoBP : STR.Get("UI21781") + strOppoBP;

        // The rank name starts empty, so every branch ends with the fallback string, prefixed on
        // each side by the same label text.
        string strMyRankName = string.Empty;
        if(Info.PKUsers.Count >= 1)
        {
            if(string.IsNullOrEmpty(strMyRankName))
                strMyRankName = STR.Get("UI21784");
        }
        else
            strMyRankName = STR.Get("UI21784");
        string strOppoRankName = string.Empty;
        if (Info.PKUsers.Count >= 2)
        {
            if(string.IsNullOrEmpty(strOppoRankName))
                strOppoRankName = STR.Get("UI21784");
        }
        else
            strOppoRankName = STR.Get("UI21784");

        m_txtRank[0].text = Info.PKUsers.Count >= 1 ? STR.Get("UI21782") + strMyRankName : STR.Get("UI21782") + strMyRankName;
        m_txtRank[1].text = Info.PKUsers.Count >= 2 ? STR.Get("UI21782") + strOppoRankName : STR.Get("UI21782") + strOppoRankName;

        RefreshPartyInfo();

	}
    /// <summary>
    /// Looks up the league config by league (cast to byte) and rank. With LeagueStep above zero it
    /// appends the step; otherwise it appends the local player's m_nRank minus one, so an m_nRank
    /// of 5 gives the suffix "4". Returns empty when no config is found.
    /// </summary>
    private string GetRankNameByRank(int rank, int league)
    {
        string strResult = string.Empty;
        RewardLenus_config LeagueConfig = ConfigMgrHelper.GetLenusLeague((byte)league, rank);
        if (LeagueConfig != null)
        {
            if (LeagueConfig.LeagueStep > 0)
            {
                strResult = STR.Get(LeagueConfig.LeagueName) + LeagueConfig.LeagueStep.ToString();
            }
            else
            {
                 strResult = STR.Get(LeagueConfig.LeagueName) + (Info.lenusMyRankInfo.m_nRank - 1).ToString();
            }
        }
        return strResult;
    }
    /// <summary>
    /// Binds by fixed child paths under Board/Provoker (index 0, left) and Board/Accepter (index 1,
    /// right), then sets obj last.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.SetCommonFrameInfo(STR.Get("UI21732"), "Dynamic_MainBg_Fight");

        // buttons
        m_btnStart = this.transform.FindChild("Board/Start").GetComponent<Button>();

        // for 좌측
        m_txtNick[0] = this.transform.FindChild("Board/Provoker/Nick").GetComponent<Text>();
        m_txtLv[0] = this.transform.FindChild("Board/Provoker/txt_lv").GetComponent<Text>();
        m_txtBattlePower[0] = this.transform.FindChild("Board/Provoker/txt_battlepower").GetComponent<Text>();
        m_txtRank[0] = this.transform.FindChild("Board/Provoker/txt_rank").GetComponent<Text>();
        m_txtGuild[0] = this.transform.FindChild("Board/Provoker/txt_guild").GetComponent<Text>();

        // for 우측
        m_txtNick[1] = this.transform.FindChild("Board/Accepter/Nick").GetComponent<Text>();
        m_txtLv[1] = this.transform.FindChild("Board/Accepter/txt_lv").GetComponent<Text>();
        m_txtBattlePower[1] = this.transform.FindChild("Board/Accepter/txt_battlepower").GetComponent<Text>();
        m_txtRank[1] = this.transform.FindChild("Board/Accepter/txt_rank").GetComponent<Text>();
        m_txtGuild[1] = this.transform.FindChild("Board/Accepter/txt_guild").GetComponent<Text>();

        for (int i = 0; i < 3; ++i)
        {
            DynamicSlot myParty = this.transform.FindChild("Board/Provoker/slot" + (i + 1).ToString()).GetComponent<DynamicSlot>();
            DynamicSlot oppoParty = this.transform.FindChild("Board/Accepter/slot" + (i + 1).ToString()).GetComponent<DynamicSlot>();
            // For the accepter the mapping is swapped, so m_slotMyParty points at the Accepter
            // slots. Only the local slots get a click listener, and the opponent slot buttons are
            // disabled.
            if(isProvoker)
            {
                m_slotMyParty[i] = myParty;
                m_slotOppoParty[i] = oppoParty;
            }
            else
            {
                m_slotMyParty[i] = oppoParty;
                m_slotOppoParty[i] = myParty;
            }

            m_slotMyParty[i].GetComponent<Button>().onClick.AddListener(() => { OnChangeParty(); });
            m_slotOppoParty[i].GetComponent<Button>().enabled = false;
        }
        
        m_btnStart.onClick.AddListener(() => { OnStartBattle(); });

		obj = this;
    }

    /// <summary>
    /// Resets the shared role so that the next PK page defaults to provoker, and clears the static
    /// reference.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        isProvoker = true;
		obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
