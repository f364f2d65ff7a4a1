/*
 * Drives the team raid room page: it shows up to three room members with their account and
 * nickname and the summed battle score of each member's units, plus the local player's own party
 * and its score. Awake finds the child widgets and wires the buttons, and Start then runs
 * _RefreshUI, which fills the user rows and party slots, shuts down the boss client and builds a
 * grid of message buttons. Room membership flows in through SetRoomUsers and UserLeave, which
 * share listRoomUsers and the static Info state and always end in RefreshUsers. Each message
 * button starts a coroutine by name ("_" plus the message). The request coroutines connect
 * JBossClient if needed, wait frame by frame until it reports connected, and only then send.
 */
using JClass;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ContainerSys;
using UtilSys;
using FenviDex;

public class PageTeamPlatform : Page
{
    /// <summary>
    /// Key under which SaveDefaultParty stores the party in PlayerSettingAccount, as unit IDs
    /// joined by '|'.
    /// </summary>
    private static string s_strPartySaveKey = "select_team_raid_party_";

    /// <summary>
    /// Points at the live page: it is set in Awake and OnEnable and cleared in OnDestroy, so other
    /// code must check it for null.
    /// </summary>
    public static PageTeamPlatform obj = null;

    /// <summary>
    /// Static, so it outlives the page. RefreshUsers sets it only when the room has users, so it
    /// keeps its last value after the room empties.
    /// </summary>
    private static bool m_bIsHost = false;

    private Text m_txtRoomUID;
    private InputField m_inputRoomUID;
    private Text m_txtTotalNum;
    private Text m_txtAbilityValSelf;
    private Button m_btnRequest;
    private Button m_btnStart;
    private Button m_btnLeave;
    private Button m_btnKick1;
    private Button m_btnKick2;
    private Button m_btnSetTeam;

    /// <summary>
    /// Index i matches slot i+1 under Board_message and the ID{i} rows under Board/Controller. The
    /// array size of 3 is the room size the row setters check against.
    /// </summary>
    private DynamicSlot[] slotTeam = new DynamicSlot[ 3 ];
    private Text[] m_txtAccountUID = new Text[ 3 ];
    private Text[] m_txtAbilityVal = new Text[ 3 ];

    private ScrollRect m_scroll;
    private RectTransform m_trScroll;
    /// <summary>
    /// Keys are message index plus one. Dictionary.Add throws on a repeated key, so _RefreshUI must
    /// run only once per page instance.
    /// </summary>
    private Dictionary<int, ButtonMessage> m_dictElts = new Dictionary<int, ButtonMessage>();

    private InputField m_inputInvite;
    private InputField m_inputRefuse;
    private InputField m_inputEnterRoom;
    private InputField m_inputKick;
    
    /// <summary>
    /// -1 means no room. The invite, start, leave and kick requests send this value as the room ID.
    /// </summary>
    private int m_nRoomUID = -1;

    /// <summary>
    /// Each name becomes a button whose click runs StartCoroutine("_" + name). A coroutine method
    /// with exactly that underscored name must exist on this component, or Unity finds nothing to
    /// start.
    /// </summary>
    private string[] messages =
    {
        "LJActivityGetList_C2S",
        "LJActivityGetReward_C2S"
    };

    private List<JBossUserInfo> listRoomUsers;
    private bool finish_loading = false;

    public static bool IsHost { get { return m_bIsHost; } }

    /// <summary>
    /// Also writes Info.TeamRoomUID, so code reading the shared Info sees the same room as this
    /// page.
    /// </summary>
    public void SetRoomUID( int nRoomUID )
    {
        m_nRoomUID = nRoomUID;

        Info.TeamRoomUID = nRoomUID;
        m_txtRoomUID.text = nRoomUID.ToString();
    }

    public void SetTotalNum( int nTotalNum )
    {
        m_txtTotalNum.text = nTotalNum.ToString();
    }

    /// <summary>
    /// Indexes outside 0..2 are ignored silently rather than throwing.
    /// </summary>
    public void SetAccountUID( int nIDIndex, string strAccount )
    {
        if( nIDIndex >= 0 && nIDIndex < 3 )
        {
            m_txtAccountUID[ nIDIndex ].text = strAccount;
        }
    }

    public void SetAbilityVal( int nIDIndex, int nAbilityVal )
    {
        if( nIDIndex >= 0 && nIDIndex < 3 )
        {
            m_txtAbilityVal[ nIDIndex ].text = nAbilityVal.ToString();
        }
    }

    /// <summary>
    /// Info.teamRaidUsers and listRoomUsers hold the same list reference. Later removals in
    /// UserLeave therefore show up in Info as well.
    /// </summary>
    public void SetRoomUsers( List<JBossUserInfo> users )
    {
        Info.teamRaidUsers = users;
        listRoomUsers = users;

        RefreshUsers();
    }

    /// <summary>
    /// A null or empty list resets the room ID to -1 and blanks all three rows. Otherwise only the
    /// first three users are shown. For example, with two users, rows 0 and 1 show "uid_nick" and
    /// their scores, and row 2 is cleared.
    /// </summary>
    public void RefreshUsers()
    {
        int nRoomUserNum = (listRoomUsers != null) ? listRoomUsers.Count : 0;

        SetTotalNum( nRoomUserNum );

        if( nRoomUserNum == 0 )
        {
            SetRoomUID( -1 );

            for( int i = 0; i < 3; ++i )
            {
                SetAccountUID( i, string.Empty );
                SetAbilityVal( i, 0 );
            }
        }
        else
        {
            JBossUserInfo info0 = listRoomUsers[ 0 ];
            // The first user in the list is treated as host, so the local player is host only when
            // its account UID matches entry 0.
            m_bIsHost = Info.jAccountInfo.m_nAccountUID == info0.m_nAccountUID;

            // 实际加入的玩家信息
            for( int i = 0; i < 3; ++i )
            {
                if( i < nRoomUserNum )
                {
                    JBossUserInfo info = listRoomUsers[ i ];
                    SetAccountUID( i, info.m_nAccountUID.ToString() + "_" + info.m_strNick );

                    // A member's ability value is the sum of GetUnitBattleScore over every unit in
                    // that member's unit list.
                    int nFight = 0;
                    for(int j = 0; j < info.m_listUnitList.Count; ++j)
                    {
                        nFight += Info.Dict.GetUnitBattleScore(info.m_listUnitList[j]);
                    }

                    SetAbilityVal( i, nFight );
                }
                else
                {
                    SetAccountUID( i, string.Empty );
                    SetAbilityVal( i, 0 );
                }
            }
        }
    }

    /// <summary>
    /// Assumes SetRoomUsers has already supplied a list. If the leaving account is the local one on
    /// the selected server, the local view of the room is emptied.
    /// </summary>
    public void UserLeave( int serverID, int accountUID )
    {
        // remove info by user account
        if( serverID == Info._nSelectServerID && 
            accountUID == Info.jAccountInfo.m_nAccountUID )
        {
            listRoomUsers.Clear();
        }
        else
        {
            int count = listRoomUsers.Count;
            // Only the first three entries are searched, matching the three displayed rows.
            for( int i = 0; i < count && i < 3; ++i )
            {
                JBossUserInfo info = listRoomUsers[ i ];
                if( accountUID == info.m_nAccountUID )
                {
                    // When the host at index 0 leaves, the whole list is cleared instead of
                    // removing one entry. RefreshUsers then resets the room ID to -1.
                    if( i == 0 )
                    {
                        listRoomUsers.Clear();
                    }
                    else
                    {
                        listRoomUsers.RemoveAt( i );                        
                    }
                    break;
                }
            }
        }

        // Runs in every branch, so the labels and IsHost follow the updated list, including the
        // reset when it became empty.
        RefreshUsers();
    }

    public void RefreshPartyInfo()
    {
        // Overwrites any chosen party with the highest-score party. Info.listTeamRaidParty must
        // hold at least three IDs for the slot loop below.
        GetDefaultParty();

        for(int i = 0; i < 3; ++i)
        {
            slotTeam[ i ].SetUnitUID( Info.GetUnitInfoByID( Info.listTeamRaidParty[ i ] ).m_nUnitUID );
        }

        // The self score uses the list overload on the whole party, not a per-unit sum as in
        // RefreshUsers.
        int nFight = Info.Dict.GetUnitBattleScore(Info.listTeamRaidParty);
        m_txtAbilityValSelf.text = nFight.ToString();
    }

    protected void GetDefaultParty()
    {
        Info.listTeamRaidParty = Info.GetMaxBattleScoreParty();
    }

    /// <summary>
    /// Joins the IDs with '|' and trims the trailing bar. For example, [101, 205, 307] builds
    /// "101|205|307|" and is saved as "101|205|307". An empty party saves an empty string.
    /// </summary>
    protected void SaveDefaultParty()
    {
        string strData = string.Empty;
        for( int i = 0, cnt = Info.listTeamRaidParty.Count; i < cnt; ++i )
        {
            strData += Info.listTeamRaidParty[ i ].ToString() + "|";
        }

        if( !string.IsNullOrEmpty( strData ) )
        {
            strData = strData.Remove( strData.Length - 1 );
        }

        PlayerSettingAccount.SetString( s_strPartySaveKey, strData );
    }

    /// <summary>
    /// Party info is refreshed after the user rows. The message buttons are appended to m_dictElts,
    /// so calling this method a second time would hit duplicate keys.
    /// </summary>
    private void _RefreshUI()
    {
        RefreshUsers();

        RefreshPartyInfo();

        ShutDownBossClient();        

        int nElt = messages.Length;
        int nScrollIndex = 0;
        for( int i = 0; i < nElt; ++i )
        {
            ButtonMessage buttonMessage = AddScrollElt( nScrollIndex );

            string msg = messages[ i ];
            // msg is declared inside the loop body, so each delegate keeps its own message name
            // rather than the last one.
            buttonMessage.SetMessageType( msg, delegate ()
            {
                StartCoroutine( "_" + msg );
            } );
            m_dictElts.Add( i + 1, buttonMessage );

            ++nScrollIndex;
        }
    }

    /// <summary>
    /// Instantiates the ButtonMessage prefab under the scroll content and lays it out in rows of
    /// five, spaced 5 units apart. It then resizes the content and returns the button's script.
    /// </summary>
    protected ButtonMessage AddScrollElt( int nScrollIndex )
    {
        GameObject objButtonMonster = ContainerMonitor.Instantiate<GameObject>( UIContainer.single.Get( "ButtonMessage" ) );
        objButtonMonster.name = "Elt_" + ( nScrollIndex + 1 );
        RectTransform rtButton = objButtonMonster.transform as RectTransform;
        rtButton.SetParent( m_trScroll );

        rtButton.InitTransform();
        rtButton.anchorMin = new Vector2( 0.0f, 1.0f );
        rtButton.anchorMax = new Vector2( 0.0f, 1.0f );

        // Despite the names, row is the horizontal slot and col is the vertical line. For index 6:
        // row = 1 and col = 1, so x = w/2 + (w+5) and y = -h/2 - (h+5).
        int row = nScrollIndex % 5;
        int col = nScrollIndex / 5;

        rtButton.anchoredPosition = new Vector3( rtButton.rect.width / 2 + ( rtButton.rect.width + 5 ) * row,
                                                -rtButton.rect.height / 2 - ( rtButton.rect.height + 5 ) * col );

        ButtonMessage scriptButtonMonster = objButtonMonster.GetComponent<ButtonMessage>();

        // The content is sized to reach the right and bottom edges of the element just placed. The
        // positions are anchored to the top-left, so y is negated to give a positive height.
        float right = rtButton.anchoredPosition.x + rtButton.rect.width / 2;
        float bottom = -rtButton.anchoredPosition.y + rtButton.rect.height / 2;

        m_trScroll.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, right );
        m_trScroll.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, bottom );
        // A value of 0 scrolls the list to its bottom.
        m_scroll.verticalNormalizedPosition = 0.0f;

        return scriptButtonMonster;
    }

    protected void ShutDownBossClient()
    {
        CoroutineMgr.single.ShutDownServer( JBossClient.Obj );
    }

    /// <summary>
    /// Follows the shared connect-then-wait pattern. Connect is called only when not already
    /// connected, and the loop yields one frame per check until IsConnected is true.
    /// </summary>
    protected IEnumerator RoomTest(int type)
    {
        JLog.P2P("<color='ffffff'>[P2P] Try Connect server..</color>");

        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }
    }
    
    /// <summary>
    /// An empty field and an unparsable number each show a system message and return. On success
    /// the value goes straight into m_nRoomUID, bypassing SetRoomUID, so the room label and
    /// Info.TeamRoomUID are left unchanged.
    /// </summary>
    protected void OnRequestEnterRoom()
    {
        string strRoomUID = m_inputRoomUID.text;
        if( string.IsNullOrEmpty( strRoomUID ) )
        {
            PageMgr.AddSystemMessage( "色空？不色空？不由色空！", string.Empty, string.Empty, string.Empty );
            return;
        }

        int nRoomUID = -1;
        if( int.TryParse( strRoomUID, out nRoomUID ) )
        {
            m_nRoomUID = nRoomUID;

            StartCoroutine(RoomTest(1));
        }
        else
        {
            PageMgr.AddSystemMessage( "头陀安能不识恒河沙数！？", string.Empty, string.Empty, string.Empty );
            return;
        }
    }
    
    /// <summary>
    /// The buttons below only open other pages by name through PageMgr; the labels on the kick
    /// buttons do not match what they open.
    /// </summary>
    protected void OnStart()
    {
        PageMgr.Add( "TeamRaidRoomInfo" );
    }
    
    protected void OnLeaveRoom()
    {
        PageMgr.Add( "TeamRaid" );
    }

    protected void OnKick1()
    {
        PageMgr.Add( "TeamRaidDunList" );
    }

    protected void OnKick2()
    {
        PageMgr.Add( "TeamRaidInviteList" );
    }

    // 打开选择阵容界面
    protected void OnSetTeam()
    {
        Info.OpenPageSetParty( PartyType.TeamRaid );
    }

    /// <summary>
    /// Start runs after Awake, so every widget reference is already found when the UI is first
    /// filled.
    /// </summary>
    protected void Start()
    {
        _RefreshUI();
    }
    
    protected override void Awake()
    {
        base.Awake();

        // FindChild returns null for a missing path, and GetComponent on null throws. The prefab
        // must therefore contain every path listed here.
        m_txtRoomUID = transform.FindChild( "Board/Controller/RoomID/TotalDamage/Value" ).GetComponent<Text>();
        m_inputRoomUID = transform.FindChild( "Board/Controller/RoomID/InputField" ).GetComponent<InputField>();
        m_txtTotalNum = transform.FindChild( "Board/Controller/Total/TotalDamage/Value" ).GetComponent<Text>();
        m_txtAbilityValSelf = transform.FindChild( "Board/Ability/Value" ).GetComponent<Text>();
        m_btnRequest = transform.FindChild( "Board/Controller/RoomID/Button" ).GetComponent<Button>();
        m_btnStart = transform.FindChild( "Board/Controller/Total/Button" ).GetComponent<Button>();
        m_btnSetTeam = transform.FindChild( "Board/Controller/Total/SetTeam" ).GetComponent<Button>();
        m_btnLeave = transform.FindChild( "Board/Controller/ID0/Button" ).GetComponent<Button>();
        m_btnKick1 = transform.FindChild( "Board/Controller/ID1/Button" ).GetComponent<Button>();
        m_btnKick2 = transform.FindChild( "Board/Controller/ID2/Button" ).GetComponent<Button>();

        for( int i = 0; i < 3; ++i )
        {
            slotTeam[ i ] = transform.FindChild( "Board_message/slot" + ( i + 1 ) ).GetComponent<DynamicSlot>();
            m_txtAccountUID[ i ] = transform.FindChild( "Board/Controller/ID" + i + "/TotalDamage/Value" ).GetComponent<Text>();
            m_txtAbilityVal[ i ] = transform.FindChild( "Board/Controller/ID" + i + "/Ability/Value" ).GetComponent<Text>();

            // Clicking any party slot opens the same party setup page as the SetTeam button.
            slotTeam[ i ].GetComponent<Button>().onClick.AddListener( delegate() { OnSetTeam(); } );
        }
        
        m_scroll = transform.FindChild( "Board_message/MessageList/ScrollGroup" ).GetComponent<ScrollRect>();
        m_trScroll = transform.FindChild( "Board_message/MessageList/ScrollGroup/ScrollRect" ).GetComponent<RectTransform>();

        m_inputInvite = transform.FindChild( "Board_message/Invite/Input" ).GetComponent<InputField>();
        m_inputRefuse = transform.FindChild( "Board_message/Refuse/Input" ).GetComponent<InputField>();
        m_inputEnterRoom = transform.FindChild( "Board_message/EnterRoom/Input" ).GetComponent<InputField>();
        m_inputKick = transform.FindChild( "Board_message/Kick/Input" ).GetComponent<InputField>();
        
        // init component
        m_btnRequest.onClick.AddListener( delegate() { OnRequestEnterRoom(); } );
        m_btnStart.onClick.AddListener( delegate() { OnStart(); } );
        m_btnSetTeam.onClick.AddListener( delegate() { OnSetTeam(); } );
        m_btnLeave.onClick.AddListener( delegate() { OnLeaveRoom(); } );
        m_btnKick1.onClick.AddListener( delegate() { OnKick1(); } );
        m_btnKick2.onClick.AddListener( delegate() { OnKick2(); } );

        // The static instance is registered only after all widgets and listeners are set up.
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        obj = null;
    }

    /// <summary>
    /// Re-registers the instance when the page is re-enabled, because OnDestroy is the only place
    /// that clears it.
    /// </summary>
    private void OnEnable()
    {
        obj = this;
    }
    
    // 组队选择阵容　建议用这个方式是阵容跟后台统一
    protected IEnumerator _RoomSetTeam_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }
        
        // Sends the current shared party, so the server sees whatever RefreshPartyInfo or the
        // party page last stored in Info.
        JBossClient.Obj.RoomSetTeam_REQ( Info.listTeamRaidParty );
    }

    // 组队入口列表
    protected IEnumerator _RoomList_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }
    }

    // test room create
    protected IEnumerator _RoomCreate_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        // Uses PageRaid's nick title when that page exists, falling back to
        // PageRaid.randomNickTitle otherwise.
        string strNickTitle = ( PageRaid.obj != null ) ? PageRaid.obj.nickTitle : PageRaid.randomNickTitle;
    }

    // test room invite
    protected IEnumerator _RoomInvite_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        // long.Parse throws on empty or non-numeric text, so the invite field must hold an account
        // UID before this runs.
        long nAccountUID = long.Parse( m_inputInvite.text );
        JBossClient.Obj.RoomInvite_REQ( m_nRoomUID, nAccountUID );
    }

    // 自动开始一个房间的战斗
    protected IEnumerator _TeamSwiftMatchStart_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        string strNickTitle = ( PageRaid.obj != null ) ? PageRaid.obj.nickTitle : PageRaid.randomNickTitle;
        JBossClient.Obj.TeamSwiftMatchStart_REQ( 13003, strNickTitle, Info.listTeamRaidParty );
    }

    // 取消自动匹配战斗
    protected IEnumerator _TeamSwiftMatchCancel_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        JBossClient.Obj.TeamSwiftMatchCancel_REQ();
    }

    // enter room
    protected IEnumerator _RoomEnter_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        string strNickTitle = ( PageRaid.obj != null ) ? PageRaid.obj.nickTitle : PageRaid.randomNickTitle;
        // The room ID comes from the EnterRoom field, not from m_inputRoomUID or m_nRoomUID;
        // int.Parse throws on non-numeric text.
        int nRoomUID = int.Parse( m_inputEnterRoom.text );

        JBossClient.Obj.RoomEnter_REQ( 13003, strNickTitle, nRoomUID, Info.listTeamRaidParty );
    }

    // test room start
    protected IEnumerator _RoomStart_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        JBossClient.Obj.RoomStart_REQ( m_nRoomUID, 13003 );
    }

    // test room leave no response
    protected IEnumerator _RoomLeave_NOT()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        JBossClient.Obj.RoomLeave_NOT( m_nRoomUID );
    }

    // test room kick
    protected IEnumerator _RoomKick_NOT()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        // The account to kick is read from the Kick field; the room is whatever m_nRoomUID
        // currently holds.
        long nAccountUID = long.Parse( m_inputKick.text );

        JBossClient.Obj.RoomKick_C2S_NOT( m_nRoomUID, nAccountUID );
    }
    
    // test leave battle
    protected IEnumerator _TeamBattleLeave_NOT()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        JBossClient.Obj.TeamBattleLeave_NOT();
    }

    // test battle end
    protected IEnumerator _TeamBattleEnd_REQ()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        JBossClient.Obj.TeamBattleEnd_REQ( true, 3 );
    }

    // test loading finish
    protected IEnumerator _RoomLoadingFinish_NOT()
    {
        // 连 p2p server
        if( !JBossClient.Obj.IsConnected() )
        {
            JBossClient.Obj.Connect();
        }

        while( !JBossClient.Obj.IsConnected() )
        {
            yield return null;
        }

        JBossClient.Obj.RoomLoadingFinish_NOT();
    }
    
    /// <summary>
    /// This is declared as a coroutine only so the message button can start it by name. It sets
    /// PageActivity.requestData before sending the list request, then finishes at once with yield
    /// break.
    /// </summary>
    protected IEnumerator _LJActivityGetList_C2S()
    {
        PageActivity.requestData = 1;
        JNetClient.Obj.RequestNewActivityList();
        yield break;
    }

    protected IEnumerator _LJActivityGetReward_C2S()
    {
        // Reuses the Invite field as the activity ID and the Refuse field as the stage ID. Both
        // must parse as integers or int.Parse throws before any request is sent.
        int nActivityID = int.Parse( m_inputInvite.text );
        int nStageID = int.Parse( m_inputRefuse.text );

        JNetClient.Obj.RequestNewGetActivityReward( nActivityID, nStageID );
        yield break;
    }
    
}
