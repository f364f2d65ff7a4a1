/*
 * Debug panel for starting and inspecting matches in the client. Awake sets up the bundle and
 * music containers and restores the connection fields from PlayerPrefs, and OnApplicationQuit
 * writes those same four fields back. OnGUI edits everything as strings and parses them only when
 * a button is pressed, then builds a NotifyGate for a networked session or an EditorGate for a
 * local one and enters it. When the current gate is a NotifyGate, the panel also shows latency
 * simulation, rooms and simulators. The static flags are set by the toggles and can be read
 * through the class by other code.
 */
using UnityEngine;
using System.Text;
using System;
using System.Linq;
using XNet.Libs.Net;
using FastBuf;



/// <summary>
/// 前端测试用,没啥用
/// </summary>

public class StarterGame : MonoBehaviour
{
    public static bool enablAI;
    public static bool enableOpDelay = false;
    /// <summary>
    /// Seconds; set from the OpDelay text in milliseconds when Connect or Local is pressed, so
    /// "100" gives 0.1.
    /// </summary>
    public static float OpDelayTime;


    public static bool enableTeam1AI = true;
    public static bool enableTeam2AI = true;
    public static bool TeamRaid = true;

    /// <summary>
    /// Field values stay as text until a button parses them; int.Parse and long.Parse throw on
    /// non-numeric text.
    /// </summary>
    string ip = "127.0.0.1";
    string port = "2001";
    string userid = "1";
    string heroID = "1";
    string targetHeroID1 = "2";
    string targetHeroID2 = "3";
    string targetHeroID3 = "4";
    string dunID = "-1";
    string monsterGroupID1 = "-1";
    string monsterGroupID2 = "-1";
    string monsterGroupID3 = "-1";
    string teamMemberID1 = "-1";
    string teamMemberID2 = "-2";
    private string recordFileName = string.Empty;
    public bool showTool = true;

    string MonsterLevel = "50";
    string OpDelay = "100";

    /// <summary>
    /// Simulator index typed by hand; it is parsed with TryParse, so invalid text is ignored.
    /// </summary>
    private string sumIndex = "  ";
    private Vector2 sorll = Vector2.zero;
    void Start()
    {
    }


    void Update()
    {
    }

    void Awake()
    {
        JDRAppliaction app = JDRAppliaction.S;
        // Keeps this panel alive across scene loads.
        DontDestroyOnLoad(this);
        Bundle.single.Init();
        ContainerSys.MusicContainer.single.Init();

        // GetString returns an empty string for a missing key, so on first run each field keeps
        // its default.
        ip = String.IsNullOrEmpty(PlayerPrefs.GetString("__IP")) ? ip : PlayerPrefs.GetString("__IP");
        port = String.IsNullOrEmpty(PlayerPrefs.GetString("__PORT")) ? port : PlayerPrefs.GetString("__PORT");
        userid = String.IsNullOrEmpty(PlayerPrefs.GetString("__USERID")) ? userid : PlayerPrefs.GetString("__USERID");
        heroID = String.IsNullOrEmpty(PlayerPrefs.GetString("__HEROID")) ? heroID : PlayerPrefs.GetString("__HEROID");
        Info.InitReplacer();
    }

    private void OnGUI()
    {


        // Drawn before the early return, so the panel can always be reopened.
        showTool = GUI.Toggle( new Rect( 10, Screen.height - 25, 100, 20 ), showTool, new GUIContent( !showTool ? "Show" : "Hide" ) );


        if ( !showTool )
        {
            return;
        }

        Rect rc = new Rect( 5, 300, 400, 300 );
        GUI.Box( rc, new GUIContent( "OP" ) );

        rc = new Rect( 10, 320, 390, 290 );

        // Layout inside the group is positioned relative to rc and clipped to it.
        GUI.BeginGroup( rc );

        GUILayout.BeginVertical();
        if ( JDRAppliaction.S.Current != null )
        {
            GUILayout.Label( JDRAppliaction.S.Current.ToString() );
        }
        GUILayout.BeginHorizontal( GUILayout.Height( 20 ) );
        ip = GUILayout.TextField( ip );
        port = GUILayout.TextField( port );
        userid = GUILayout.TextField( userid );
        heroID = GUILayout.TextField( heroID );

        targetHeroID1 = GUILayout.TextField( targetHeroID1 );
        targetHeroID2 = GUILayout.TextField( targetHeroID2 );
        targetHeroID3 = GUILayout.TextField( targetHeroID3 );
        if ( GUILayout.Button( "Connect" ) )
        {
            // Parsed milliseconds are converted to seconds here, before the gate is built.
            OpDelayTime = int.Parse( OpDelay ) / 1000.0f;
            // ChangeGate must come first, because OnEnter is called on whatever Current is after
            // the switch.
            JDRAppliaction.S.ChangeGate( new NotifyGate( ip, int.Parse( port ), long.Parse( userid ), int.Parse( heroID ) ) );
            JDRAppliaction.S.Current.OnEnter();
        }
        if ( GUILayout.Button( "Local" ) )
        {
            OpDelayTime = int.Parse( OpDelay ) / 1000.0f;
            // Every ID field is parsed, including the "-1" defaults for dungeon, monster groups
            // and team members.
            JDRAppliaction.S.ChangeGate( new EditorGate( int.Parse( dunID ), int.Parse( MonsterLevel ), int.Parse( heroID ), new int[] { int.Parse( targetHeroID1 ), int.Parse( targetHeroID2 ), int.Parse( targetHeroID3 ) },
                 new int[] { int.Parse( monsterGroupID1 ), int.Parse( monsterGroupID2 ), int.Parse( monsterGroupID3 ) }, int.Parse( teamMemberID1 ), int.Parse( teamMemberID2 ) ) );
            JDRAppliaction.S.Current.OnEnter();
        }
        enablAI = GUILayout.Toggle( enablAI, "enablAI" );
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal( GUILayout.Height( 20 ), GUILayout.Width( 50 ) );
        dunID = GUILayout.TextField( dunID );
        monsterGroupID1 = GUILayout.TextField( monsterGroupID1 );
        monsterGroupID2 = GUILayout.TextField( monsterGroupID2 );
        monsterGroupID3 = GUILayout.TextField( monsterGroupID3 );
        MonsterLevel = GUILayout.TextField( MonsterLevel );
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal( GUILayout.Height( 20 ), GUILayout.Width( 20 ) );
        TeamRaid = GUILayout.Toggle( TeamRaid, "TeamRaid" );
        teamMemberID1 = GUILayout.TextField( teamMemberID1 );
        enableTeam1AI = GUILayout.Toggle( enableTeam1AI, "enableAI_1" );

        teamMemberID2 = GUILayout.TextField( teamMemberID2 );
        enableTeam2AI = GUILayout.Toggle( enableTeam2AI, "enableAI_2" );
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal( GUILayout.Height( 20 ), GUILayout.Width( 20 ) );
        enableOpDelay = GUILayout.Toggle( enableOpDelay, "OpDelay" );
        OpDelay = GUILayout.TextField( OpDelay );

        recordFileName = GUILayout.TextField( recordFileName );//文件名

        // Replay only acts when the current gate is a NotifyGate.
        if ( GUILayout.Button( "Replay" ) )
        {
            if ( JDRAppliaction.S.Current != null )
            {
                if ( JDRAppliaction.S.Current is NotifyGate )
                {
                    ( (NotifyGate)JDRAppliaction.S.Current ).GetRecordData( recordFileName );
                }
            }
        }

        GUILayout.EndHorizontal();
        // Everything below needs a NotifyGate; for a local gate or no gate, the panel ends here.
        var ng = JDRAppliaction.S.Current as NotifyGate;
        if ( ng != null )
        {
            GUILayout.BeginHorizontal( GUILayout.Height( 25 ) );
            ng.RandomPing = GUILayout.Toggle( ng.RandomPing, new GUIContent( String.Format( "D:{0:0}ms O:{1:0.0}ms", ng.RandomLevel, ng.randomOffset ) ), GUILayout.Width( 140 ) );
            ng.RandomLevel = GUILayout.HorizontalScrollbar( ng.RandomLevel, 50.0f, 20.0f, 300.0f, GUILayout.Width( 120 ) );
            ng.randomOffset = GUILayout.HorizontalScrollbar( ng.randomOffset, 5.0f, 10.0f, 100.0f, GUILayout.Width( 50 ) );

            // The toggle works on a copy, and Active is written only when the user flips it, so
            // its setter does not run every frame.
            var state = ng.ViewPlayer.Active;
            state = GUILayout.Toggle( state, new GUIContent( "NetSmooth" ), GUILayout.MaxWidth( 80 ) );
            if ( state != ng.ViewPlayer.Active )
            {
                ng.ViewPlayer.Active = state;
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal( GUILayout.Height( 20 ) );
            sumIndex = GUILayout.TextField( sumIndex, GUILayout.Width( 100 ) );
            if ( GUILayout.Button( "Begin" ) )
            {
                UnityEngine.Debug.Log( sumIndex );
                int index;
                if ( int.TryParse( sumIndex, out index ) )
                {
                    // Typing an index and pressing Begin has the same effect as the View button in
                    // the simulator list.
                    ng.ViewSimulater( index );
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal( GUILayout.Height( 20 ) );
            if ( GUILayout.Button( "Refresh" ) )
            {
                ng.RequestRooms();
                // Refresh asks for both the room list and the simulator list; the lists below draw
                // from ng.rooms and ng.Simulaters once they are set.
                ng.RequestSimulaters();
            }
            if ( GUILayout.Button( "Create" ) )
            {
                ng.CreateRoom();
            }

            GUILayout.Label( String.Format( "{0:0}ms,{1}kb {2:0.00}kb/s", ng.delay, ng.Received / 1024, ng.PerS / 1024.0f ), GUILayout.Width( 150 ) );

            GUILayout.EndHorizontal();

            if ( ng.CurrentRoom != null )
            {
                GUILayout.BeginHorizontal( GUILayout.Height( 20 ) );
                GUILayout.Label( "Index:" + ng.CurrentRoom.RoomID );
                if ( GUILayout.Button( "StartGame" ) )
                {
                    ng.StartRoom();
                }
                GUILayout.EndHorizontal();
            }
            if ( ng.rooms != null )
            {
                var ig = -1L;
                // TryParse writes 0 on failure, so a non-numeric user ID becomes 0, not -1.
                long.TryParse( userid, out ig );
                foreach ( var room in ng.rooms )
                {
                    GUILayout.BeginHorizontal( GUILayout.Height( 20 ) );
                    GUILayout.Label( "Index:" + room.RoomID + " Players:" + room.NowPlayer );
                    // Join is offered only for rooms whose user list does not already hold this
                    // user ID.
                    if ( !room.Users.Contains( ig ) )
                    {
                        if ( GUILayout.Button( "Join" ) )
                        {
                            ng.JoinRoom( room.RoomID );
                        }
                    }
                    GUILayout.EndHorizontal();
                }
            }

            if ( ng.Simulaters != null )
            {

                // The scroll position is kept in a field so it survives across OnGUI calls.
                sorll = GUILayout.BeginScrollView( sorll );
                foreach ( var index in ng.Simulaters )
                {
                    GUILayout.BeginHorizontal( GUILayout.Height( 20 ) );
                    GUILayout.Label( "Index:" + index );
                    if ( GUILayout.Button( "View" ) )
                    {
                        ng.ViewSimulater( index );
                    }
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();
            }
        }
        GUILayout.EndVertical();

        GUI.EndGroup();
    }


    void OnApplicationQuit()
    {
        // Only these four fields are saved; the others return to their defaults on the next run.
        PlayerPrefs.SetString("__IP", ip);
        PlayerPrefs.SetString("__PORT", port);
        PlayerPrefs.SetString("__USERID", userid);
        PlayerPrefs.SetString("__HEROID", heroID);
    }
} //class

/// <summary>
/// Empty component: Start and Update do nothing.
/// </summary>
public class UnitViewControl : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
