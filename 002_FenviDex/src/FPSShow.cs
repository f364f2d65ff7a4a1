/*
 * Shows a debug overlay that persists across scene loads and is drawn only while Info.IsDebugLog
 * is set. Update and FixedUpdate keep frame-rate figures, and the Application log callbacks fill a
 * capped rich-text log buffer. OnGUI reads both and draws a panel that grows upward from the
 * bottom of the screen, with ping and connection state, camera layer toggles, quality buttons and
 * a GM command field. Typed commands go through DoGMCommand, which handles some locally and passes
 * the rest to the server with GM_REQ. The forging coroutines send a request, then wait until the
 * public static ForgeWaitLock is set back to false before reading the updated bag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Text;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using JClass;
using FenviDex;


public class FPSShow : MonoBehaviour
{
    /// <summary>
    /// Public and static so other code can set it; OnGUI prints it on the "Server:" row next to the
    /// server time.
    /// </summary>
    public static string CurServerIP = String.Empty;

    /// <summary>
    /// Seconds between refreshes of the ping text in OnGUI. timeToCheck_ping starts at minus this
    /// value, so the first check passes as soon as unscaled time is above zero.
    /// </summary>
    static float GAP_CHECK = 1;

    /// <summary>
    /// When above zero, OnGUI replaces the ping text with this value on every pass, whether or not
    /// a client is connected.
    /// </summary>
    public static int NotifyPing = 0;

    private void Awake()
    {
        // Keeps the overlay, its log buffer and its log subscriptions alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    #region Fly

    // fps
    private Queue<float> lastDeltaTimes;
    /// <summary>
    /// Number of FixedUpdate calls counted in the most recent window of about one real second.
    /// </summary>
    private float fixedFps;
    /// <summary>
    /// Running count of FixedUpdate calls since the current window opened; reset to 0 when the
    /// window closes.
    /// </summary>
    private int lastFps = 0;
    /// <summary>
    /// Real time, from realtimeSinceStartup, at which the current counting window opened.
    /// </summary>
    private float lastFpsTime = 0.0f;
    /// <summary>
    /// Average frame rate over the last up to 10 frames, computed in Update and shown on the first
    /// overlay row.
    /// </summary>
    private float fps;

    /// <summary>
    /// Stored in PlayerPrefs in escaped form, so the last command survives restarts. OnGUI reads
    /// and writes this property through the text field on every pass, so each GUI pass goes through
    /// PlayerPrefs.
    /// </summary>
    public string lastGmCmd {
        get {
            return WWW.UnEscapeURL(PlayerPrefs.GetString("_lastGmCmd"));
        }
        set {
            PlayerPrefs.SetString("_lastGmCmd", WWW.EscapeURL(value));
        }
    }

    /// <summary>
    /// Flipped by the SwitchText button, which is drawn even while the rest of the panel is hidden.
    /// </summary>
    public static bool ShowCNTextStyle = false;

    private bool isShowFps = false;
    /// <summary>
    /// Starts true, so only the Debug and SwitchText buttons show until Debug is pressed.
    /// </summary>
    private bool isHideAll = true;
    /// <summary>
    /// Flipped only by the "profiler" GM command. It gates the UI/Scene/Unit toggles, the particle
    /// button and the quality buttons.
    /// </summary>
    private bool isShowProfiler = false;
    private bool isShadowEnable = true;
    private bool isShowScene = true;
    private bool isShowUI = true;
    private bool isShowUnit = true;
    private bool isShowLog = false;
    private bool isShowGMHelp = false;

    /// <summary>
    /// Shared by the log view and the help view, so both scroll together when both are open.
    /// </summary>
    private Vector2 logScrollPosition = Vector2.zero;
    /// <summary>
    /// Shown by the Help toggle as a reference for command syntax sent to the server.
    /// </summary>
    private readonly string GMHelp =
@"
add item type id num //添加物品
            // eUnit, ////1  （英雄）
            //eUnitPiece, ////2   （英雄碎片）
            //eItem, ////3    （材料）
            //eItemPiece, ////4   （材料碎片）
            //eConsumeItem, ////5 （消耗类道具）
            //eGroupBox, ////6   （组合）
            //ePersonEquip,  ////7 专属装备
            //eGemstone,//血脉宝石
add item 5 37 星石
add gold num  //添加金币
add cubic num  //添加??
add gogi num  //添加体力
add exp num  //添加经验
add Dun num // 解锁副本 num 为75 是解锁全部副本
切换语言：chinese english
";

    /// <summary>
    /// Rich-text log shown by the ShowLog toggle. Filled by the log handler and trimmed once it
    /// passes 12288 characters.
    /// </summary>
    private readonly StringBuilder wlogsb = new StringBuilder();

    /// <summary>
    /// Holds the last 200 per-frame rate samples. ShowFPS draws one bar per sample, which fills its
    /// 200-pixel-wide band.
    /// </summary>
    private LinkedList<float> _fps = new LinkedList<float>();

    private bool initPing = true;

    /// <summary>
    /// Unscaled time of the last ping text refresh.
    /// </summary>
    private float timeToCheck_ping = -GAP_CHECK;

    /// <summary>
    /// Kept between frames, so the label repeats the last text on frames where no refresh happens.
    /// </summary>
    private string str_ping_server = "ServerPing : ";

    private void Start()
    {
        lastDeltaTimes = new Queue<float>();        
        // Invoked by method name, first after 10 seconds and then every 2 seconds, so renaming
        // SendPingTime stops the call without any compile error.
        InvokeRepeating("SendPingTime", 10, 2.0f);        
        // The handler appends each message to wlogsb.
        Application.logMessageReceived += HandleHandleLogCallbackhandler;
        Application.logMessageReceivedThreaded += HandleHandleLogCallbackhandler;
    }

    //用来计算FPS的帧序列
    private void Update()
    {
        // Dividing by timeScale turns scaled frame time back into real frame time. For example,
        // deltaTime 0.008 at timeScale 0.5 gives 0.016 s, which is stored as 62.5.
        _fps.AddLast(1f / (Time.deltaTime / Time.timeScale));

        // Drops the oldest sample once there are more than 200, keeping one sample per pixel
        // column of the graph.
        if (_fps.Count > 200)
        {
            _fps.RemoveFirst();
        }
        //用帧序列的方式是为了排除丢帧的情况
        lastDeltaTimes.Enqueue(Time.deltaTime / Time.timeScale);

        // Keeps only the last 10 frame times, so the shown rate reacts within about 10 frames.
        if (lastDeltaTimes.Count > 10)
        {
            lastDeltaTimes.Dequeue();
        }

        float deltaTimeSum = 0;
        int n = lastDeltaTimes.Count;
        
        if (n == 0)
        {
            return;
        }
        
        foreach (float f in lastDeltaTimes)
        {
            deltaTimeSum += f;
        }
        // Frames divided by total time gives the true average rate. For example, 10 frames
        // totalling 0.2 s gives 50. Averaging the per-frame rates instead would let a few fast
        // frames hide one slow frame.
        fps = n / deltaTimeSum;
    }

    //计算当前真实的fps
    void FixedUpdate()
    {
        // FixedUpdate runs at the physics step rate, so fixedFps counts fixed steps per real
        // second (about 50 with a 0.02 s step), not rendered frames.
        ++lastFps;

        // The window closes on the first step after more than one real second. The count is not
        // divided by the exact elapsed time, so a window slightly longer than a second reads
        // slightly high.
        if (lastFpsTime + 1 < Time.realtimeSinceStartup)
        {
            fixedFps = lastFps;
            lastFpsTime = Time.realtimeSinceStartup;
            lastFps = 0;
        }
    }
    
    private void OnGUI()
    {
        // With debug logging off, no overlay is drawn, not even the Debug button.
        if (!Info.IsDebugLog)
            return;
        if (GUI.Button(new Rect(0, Screen.height - 25, 60, 25), "Debug"))
        {
            isHideAll = !isHideAll;
        }
        if (GUI.Button(new Rect(80, Screen.height - 25, 100, 25), "SwitchText"))
        {
            ShowCNTextStyle = !ShowCNTextStyle;
        }
        if (isHideAll)
        {
            return;
        }
        // Scales sizes against a 1136x640 reference. For example, at 2272 pixels wide fScaleW is 2
        // and the font size becomes 36.
        float fScaleW = Screen.width / 1136f;
        float fScaleH = Screen.height / 640f;

        GUIStyle normalStyle = new GUIStyle();
        normalStyle.normal.textColor = Color.green;
        normalStyle.alignment = TextAnchor.MiddleLeft;
        normalStyle.fontSize = (int)(18 * fScaleW);
        GUIStyle helpStyle = new GUIStyle();
        helpStyle.normal.textColor = Color.blue;
        helpStyle.alignment = TextAnchor.MiddleLeft;
        helpStyle.fontSize = (int)(18 * fScaleW);

        int left_width = (int)(400 * fScaleW);
        int left_height = (int)(25 * fScaleH);

        int offset = (int)(20 * fScaleH);
        int buttonW = (int)(70 * fScaleW);

        int x = 10;
        // Rows start near the bottom of the screen, and each row subtracts offset from y, so the
        // panel grows upward.
        int y = Screen.height - offset - 50;

        // fps
        {
            // The bundle count comes from Bundle.single on every GUI pass.
            string fpsStr = "FPS: " + fps.ToString("f1") + " FixedPfs:" + fixedFps.ToString("f1") + "  BundleNum: " + Bundle.single.GetLivingBundleNum();
            GUI.Label(new Rect(x, y, left_width, left_height), fpsStr, normalStyle);
            if (GUI.Button(new Rect(x + left_width, y, 50, left_height), "More"))
            {
                isShowFps = !isShowFps;
            }

            if (GUI.Button(new Rect(x + left_width + 60, y, 100, left_height), "Log AB File"))
            {
                Bundle.single.LogABFile();
            }

            y -= offset;

            //显示当前地址
            string address_str = "Server: " + CurServerIP + String.Format(" {0:yy-dd-MM HH:mm:ss}", TimeMgr.getInstance().ServerDateTime);
            // The server time is taken from TimeMgr on every pass, not the local clock.
            GUI.Label(new Rect(x, y, left_width, left_height), address_str, normalStyle);
            y -= offset;
            

            if (isShowProfiler)
            {
                // GUI.Toggle returns the current state on every pass, so the old value is compared
                // with the new one so that the camera is changed only on the pass where the user
                // clicks.
                bool _isShowUI = isShowUI;
                isShowUI = GUI.Toggle(new Rect(x, y, buttonW, left_height), isShowUI, "UI");
                if (_isShowUI != isShowUI)
                {
                    // Looks the camera up by tag first, then by object name.
                    GameObject uiCameraObject = GameObject.FindWithTag("UICamera");

                    if (uiCameraObject == null)
                    {
                        uiCameraObject = GameObject.Find("UICamera");
                    }

                    Camera cameraUI = uiCameraObject.GetComponent<Camera>();

                    if (isShowUI)
                    {
                        // Turning UI back on sets the mask to the UI layer alone, replacing
                        // whatever mask the camera had before.
                        cameraUI.cullingMask = 1 << LayerMask.NameToLayer("UI");
                    }
                    else
                    {
                        cameraUI.cullingMask = 0;
                    }
                }

                bool _isShowScene = isShowScene;
                bool _isShowUnit = isShowUnit;

                isShowScene = GUI.Toggle(new Rect(x + buttonW, y, buttonW, left_height), isShowScene, "Scene");
                isShowUnit = GUI.Toggle(new Rect(x + buttonW * 2, y, buttonW, left_height), isShowUnit, "Unit");

                if (_isShowScene != isShowScene || _isShowUnit != isShowUnit)
                {
                    Camera cameraMain = Camera.main;

                    // The main camera mask is rebuilt from these two toggles only. With both off
                    // the mask is 0, and other layers the camera drew before are not restored.
                    int mask = 0;
                    if (isShowScene)
                    {
                        mask |= 1 << LayerMask.NameToLayer("Default");
                    }

                    if (isShowUnit)
                    {
                        mask |= 1 << LayerMask.NameToLayer("Unit");
                    }

                    cameraMain.cullingMask = mask;
                }
                y -= offset;

                // 删除粒子
                if (GUI.Button(new Rect(x, y, left_width, left_height), "Delete Particles", helpStyle))
                {
                    // FindObjectsOfTypeAll also returns inactive objects. The deactivation stays
                    // until something turns them back on.
                    ParticleSystem[] particleSystems = Resources.FindObjectsOfTypeAll<ParticleSystem>();

                    foreach (ParticleSystem particleSystem in particleSystems)
                    {
                        particleSystem.gameObject.SetActive(false);
                    }
                }
                y -= offset;

                /// 设置图像质量
                string[] names = QualitySettings.names;
                // One button per quality level, laid out left to right. SetQualityLevel is passed
                // true, so expensive changes such as anti-aliasing are applied too.
                for (int i = 0; i < names.Length; i++)
                {
                    if (GUI.Button(new Rect(x + i * buttonW, y, buttonW, left_height), names[i]))
                    {
                        QualitySettings.SetQualityLevel(i, true);
                    }
                }
                y -= offset;
            }
        }

        // _x walks right along a single row: ShowLog, Help, the command field, then Send.
        int _x = x;
        isShowLog = GUI.Toggle(new Rect(_x, y, buttonW, left_height), isShowLog, "ShowLog");
        if (isShowLog)
        {
            // Changes the shared GUI.skin label settings, so labels drawn later with the default
            // skin are also top-left aligned with rich text on.
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
            GUI.skin.label.richText = true;
            // The scroll views are placed by GUILayout rather than by explicit rectangles, so they
            // do not follow the bottom-up row layout.
            logScrollPosition = GUILayout.BeginScrollView(logScrollPosition);
            GUILayout.Label(wlogsb.ToString());
            GUILayout.EndScrollView();
        }

        _x += buttonW;
        isShowGMHelp = GUI.Toggle(new Rect(_x, y, buttonW, left_height), isShowGMHelp, "Help");
        if (isShowGMHelp)
        {
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
            GUI.skin.label.richText = true;
            logScrollPosition = GUILayout.BeginScrollView(logScrollPosition);
            GUILayout.Label(GMHelp);
            GUILayout.EndScrollView();
        }

        _x += buttonW;
        int inputTextWidth = (int)(100 * fScaleW);
        // Whatever is typed is written back through the lastGmCmd setter, and so to PlayerPrefs,
        // on every pass.
        lastGmCmd = GUI.TextField(new Rect(_x, y, inputTextWidth, left_height), lastGmCmd);

        _x += inputTextWidth;
        if (GUI.Button(new Rect(_x, y, buttonW, left_height), "Send"))
        {
            // GameDebug.Log checks Info.IsDebugLog, which is already true here because OnGUI
            // returns early otherwise.
            GameDebug.Log(lastGmCmd);
            DoGMCommand(lastGmCmd);
        }

        y -= offset;

        x = 10;
        int pingWidth = (int)(80 * fScaleW);
        // Ping text is built only while one of the two clients is connected. Otherwise the last
        // text, or the initial label, stays.
        if (JP2PClient.Obj.IsConnected() || JPKClient.Obj.IsConnected())
        {
            // Unscaled time keeps the refresh running while timeScale is 0.
            if (Time.unscaledTime > timeToCheck_ping + GAP_CHECK)
            {
                str_ping_server = "ServerPing : ";
                // The P2P client wins when both are connected. Its C2SPing fills the first value
                // and its P2PPing the second.
                int ping_0 = 0;
                if (JP2PClient.Obj.IsConnected())
                {
                    ping_0 = JP2PClient.Obj.C2SPing;
                }
                else
                {
                    ping_0 = JPKClient.Obj.GetPing();
                }
                str_ping_server += ping_0.ToString() + "ms";

                // Prefixes "H " when the connected client reports IsAdmin.
                if ((JP2PClient.Obj.IsConnected() && JP2PClient.Obj.IsAdmin()) || (JPKClient.Obj.IsConnected() && JPKClient.Obj.IsAdmin()))
                {
                    str_ping_server = "H " + str_ping_server;
                }

                int ping_1 = 0;
                if (JP2PClient.Obj.IsConnected())
                {
                    ping_1 = JP2PClient.Obj.P2PPing;
                }
                else
                {
                    // When only the JPK client is connected, both values come from GetPing, so the
                    // two numbers shown are the same.
                    ping_1 = JPKClient.Obj.GetPing();
                }
                str_ping_server += " | Other: " + ping_1.ToString() + "ms";
                timeToCheck_ping = Time.unscaledTime;

                // Over 100 ms on either value switches the text colour to red.
                if (ping_0 > 100 || ping_1 > 100)
                {
                    normalStyle.normal.textColor = Color.red;
                }
            }
        }

        // NotifyPing overrides the text built above, so it wins whenever it is positive.
        if (NotifyPing > 0)
        {
            str_ping_server = "ServerPing : " + NotifyPing + "ms";
        }

        GUI.Label(new Rect(x, y, left_width, left_height), str_ping_server, normalStyle);
        y -= left_height * 2;

        // The current application state is printed in a box two rows high.
        if (JDRAppliaction.S.Current != null)
        {
            GUI.Label(new Rect(x, y, left_width, left_height * 2), JDRAppliaction.S.Current.ToString(), normalStyle);
        }
    }

    #endregion

    #region Debug
    /// <summary>
    /// Created once on first use by CreateMaterial and reused by every ShowFPS call.
    /// </summary>
    private Material lineMaterial;
    public void CreateMaterial()
    {
        if (lineMaterial != null)
        {
            return;
        }

        // Looks the shader up by name. HideAndDontSave keeps the material and shader out of scene
        // saves and scene unloads.
        Shader shader = Shader.Find("Hidden/ShaderGl");
        lineMaterial = new Material(shader);
        lineMaterial.color = Color.white;
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
    }

    /// <summary>
    /// Draws the _fps samples as vertical lines in a 200-pixel band at the right edge of the
    /// screen. LoadPixelMatrix makes coordinates pixels from the bottom-left corner.
    /// </summary>
    private void ShowFPS()
    {
        CreateMaterial();
        lineMaterial.SetPass(0);
        lineMaterial.color = Color.white;
        GL.PushMatrix();
        GL.LoadPixelMatrix();

        int width = Screen.width;

        LinkedListNode<float> node = _fps.First;

        for (int i = 0; node != null; i++)
        {
            GL.Begin(GL.LINES);
            // Green above 30 fps, red at or below it, both with alpha 0.2.
            Color color = node.Value > 30f ? Color.green : Color.red;
            color.a = 0.2f;
            GL.Color(color);
            // assuming 60 fps as the maximum.
            float y = node.Value / 60f * 100;
            // Bar height scales 60 fps to 100 pixels. For example, 30 fps gives 50, the height of
            // the yellow reference line.
            GL.Vertex3(width - 200 + i, 0, 0);
            GL.Vertex3(width - 200 + i, y, 0);
            GL.End();
            node = node.Next;
        }
        // 30 fps line as an indication.
        GL.Begin(GL.LINES);
        GL.Color(Color.yellow);
        GL.Vertex3(width - 200, 50, 0);
        GL.Vertex3(width, 50, 0);
        GL.End();
        GL.PopMatrix();
    }
    #endregion

    // Debug
    void SendPingTime()
    {
        // Sends the current real time so that the P2P client can work out a round-trip time.
        if (JP2PClient.Obj.IsConnected())
        {
            JP2PClient.Obj.SendPingTime(Time.realtimeSinceStartup);
        }

        if (JPKClient.Obj.IsConnected())
        {
        }
    }
    
    /// <summary>
    /// Appends each log message to wlogsb as one colour-tagged line.
    /// </summary>
    void HandleHandleLogCallbackhandler(string condition, string stackTrace, LogType type)
    {
        // Past 12288 characters, the first third is dropped, then text up to the next newline, so
        // the buffer starts near a line boundary.
        if (wlogsb.Length > 12288)
        {
            wlogsb.Remove(0, wlogsb.Length / 3);
            wlogsb.Remove(0, wlogsb.ToString().IndexOf("\n"));
        }

        string color = string.Empty;
        if (type == LogType.Log)
        {
            color = "<color=green>";
        }
        else if (type == LogType.Warning)
        {
            color = "<color=yellow>";
        }
        else
        {
            color = "<color=red>";
        }

        // Log is green, Warning yellow, and every other type red. Error, Assert and Exception
        // entries also get their stack trace on the following lines.
        wlogsb.Append(color + type + " :  " + condition + "</color>\n");
        if (type == LogType.Exception || type == LogType.Assert || type == LogType.Error)
        {
            wlogsb.Append(stackTrace + "\n");
        }
    }

    /// <summary>
    /// Set by ForgeSkillWeapon to the equip it is watching. The loops reread its MaxSkillCount,
    /// Attrs and Skills after each server reply.
    /// </summary>
    public static PersonalEquip NewWeaponInfo;

    /// <summary>
    /// ForgeSkillWeapon sets this to true after each request and resumes only when it has been set
    /// back to false.
    /// </summary>
    public static bool ForgeWaitLock = true;

    /// <summary>
    /// Checks commands in order and runs the first match. Several tests use Contains, so a command
    /// holding "scale" anywhere goes to the scale branch. "profiler", "lazy" and "stop" must match
    /// exactly, including case. Anything unmatched is sent to the server as typed.
    /// </summary>
    private void DoGMCommand(string cmd)
    {
        if (cmd == "profiler")
        {
            isShowProfiler = !isShowProfiler;
        }
        else if (cmd.ToLower().Contains("scale"))
        {
            string[] arr = cmd.Split(' ');
            if (arr.Length > 1)
            {
                // float.Parse throws on text that is not a number, which ends the command without
                // any change.
                CityPlayer.Scale = float.Parse(arr[1]);
            }
        }
        else if (cmd == "lazy")
        {
            //一键补充资源
            if (Info.jAccountInfo.m_nCubic < 10000)
            {
                // Each top-up is sent only when the cached account value is below its threshold,
                // so running the command again right away sends fewer requests.
                FenviDex.JNetClient.Obj.GM_REQ("add cubic 999999999");
            }

            if (Info.jAccountInfo.m_nGold < 10000000)
            {
                FenviDex.JNetClient.Obj.GM_REQ("add gold 999999999");
                FenviDex.JNetClient.Obj.GM_REQ("add item 67 0 999999999");
            }

            if (Info.jAccountInfo.m_nExp < 10000000)
            {
                FenviDex.JNetClient.Obj.GM_REQ("add exp 999999999");
            }

            // Sent every time, unlike the top-ups above.
            FenviDex.JNetClient.Obj.GM_REQ("add dun 75");

            //50级
            FenviDex.JNetClient.Obj.GM_REQ("add item 5 5 9999");
            FenviDex.JNetClient.Obj.AccountGradeUp_REQ();

            //吃突破晶石
            for (int i = 55; i < 64; i++)
            {
                // Sends nine requests, item ids 55 through 63.
                FenviDex.JNetClient.Obj.GM_REQ("add item 5 " + i + " 8888");
            }

            // Sends 400 requests per unit in one frame, without waiting for any reply.
            foreach (JUnitInfo unit in Info.jAccountInfo.m_dictUnit.Values)
            {
                for (int i = 0; i < 400; i++)
                {
                    FenviDex.JNetClient.Obj.UnitExpPotion_REQ(unit.m_nUnitUID, 5, 1);
                }
            }
        }
        else if (cmd.ToLower() == "pvp")
        {
            PageMgr.Add("PopupLenus");
        }
        else if (cmd.ToLower() == "3v3")
        {
            //城堡对战
            PageTeamLenusManager.single.RequestOpenTeamLenus(); 
        }
        else if (cmd.ToLower() == "hwcz")
        {
            FenviDex.JNetClient.Obj.RequestGetChargeInfo_REQ();
        }
        else if (cmd.ToLower().Contains("hwcx"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            // Too few words leave the command without effect. The same rule holds for the branches
            // below.
            if (arr.Length >= 2) //异常指令切换
            {
                string order = arr[1];
                PlatformDefine.Instance.AddSingleOrderInfo(order);
            }
        }
        else if (cmd.ToLower() == "jp")
        {
            PageMgr.Add("PopupArena");
        }
        else if (cmd.ToLower().Contains("addpvp"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            if (arr.Length >= 2) //异常指令切换
            {
                // short.Parse throws for values outside the short range or for non-numbers.
                short lenusAmount = short.Parse(arr[1]);
                FenviDex.JNetClient.Obj.TestAddLenusNum(lenusAmount);
            }
        }
        else if (cmd.ToLower().Contains("addweapon"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            if (arr.Length >= 3) //异常指令切换
            {
                // The weapon id is passed to the server as typed, after lowercasing, without
                // parsing. Only the count is parsed.
                int weaponCount = int.Parse(arr[2]);
                for (int i = 0; i < weaponCount; i++)
                {
                    FenviDex.JNetClient.Obj.GM_REQ("add item 7 " + arr[1] + " 1");
                }
                // One refresh request follows the batch of add requests.
                FenviDex.JNetClient.Obj.ExclusiveInfo_REQ();
            }
        }
        else if (cmd.ToLower().Contains("addequip"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            if (arr.Length >= 2) //异常指令切换
            {
                int repeatCount = int.Parse(arr[1]);
                // Asks for six item ids, 15106 through 15606 in steps of 100, each repeatCount times.
                for (int i = 1; i < 7; i++)
                {
                    for (int j = 0; j < repeatCount; j++)
                    {
                        FenviDex.JNetClient.Obj.GM_REQ("add item 8 " + (15006 + i * 100) + " 1");
                    }
                }
            }
        }
        else if (cmd.ToLower().Contains("skillweapon"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            // Four words pass a target attribute rate. Three words use the 0.95 default. The
            // coroutine runs on CoroutineMgr.single, so the "stop" command can end it.
            if(arr.Length >= 4)//异常指令切换
            {
                int weaponID = int.Parse(arr[1]);
                int skillCount = int.Parse(arr[2]);
                float targetR = float.Parse(arr[3]);
                CoroutineMgr.single.StartCoroutine(ForgeSkillWeapon(weaponID, skillCount, targetR));
            }else if(arr.Length >= 3)
            {
                int weaponID = int.Parse(arr[1]);
                int skillCount = int.Parse(arr[2]);
                CoroutineMgr.single.StartCoroutine(ForgeSkillWeapon(weaponID, skillCount));
            }
        }
        else if (cmd.ToLower().Contains("clearweapon"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            if (arr.Length >= 2)//异常指令切换
            {
                List<PersonalEquip> personalEquipInBagList = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);
                // Sells every bag equip whose EquipID ends in a digit below the key. For example,
                // key 3 sells ids ending in 0, 1 or 2.
                int sortKey = int.Parse(arr[1]);
                FenviDex.JNetClient.Obj.SellExclusiveEquip_REQ(
                    personalEquipInBagList.Where(t => (t.EquipID % 10) < sortKey).Select(t => t.Id).ToList());
            }
        }
        else if (cmd == "stop")
        {
            // Stops every coroutine on CoroutineMgr.single, including any forging loop started
            // above.
            CoroutineMgr.single.StopAllCoroutines();
        }
        else if (cmd.ToLower().StartsWith("test pack"))
        {
            string[] arr = cmd.ToLower().Split(' ');
            if (arr.Length > 2)
            {
                // With a number, downloads that pack. Without one, the PlayerPrefs pack counter is
                // reset to 0.
                CommonFun.DownloadPack(System.Convert.ToInt32(arr[2]));
            }
            else
            {
                PlayerPrefs.SetInt("UnlockPackCount", 0);
            }
        }
        else if (cmd.ToLower().StartsWith("collect undownload"))
        {
            if (null != ResUpdateManager.single)
            {
                ResUpdateManager.single.CollectUnfinishedDownload();
            }
        }
        else
        {
            // The server gets lastGmCmd, the same text that OnGUI passes in as cmd.
            FenviDex.JNetClient.Obj.GM_REQ(lastGmCmd);
        }
    }

    /// <summary>
    /// Runs in three phases. It rerolls the first bag equip with weaponID until it has enough
    /// skills and a high enough average attribute rate, then confirms it. It then rerolls and
    /// smelts other bag equips into it until it has skillCount skills. Each request waits for
    /// ForgeWaitLock to be cleared before the bag is read again.
    /// </summary>
    IEnumerator ForgeSkillWeapon(int weaponID, int skillCount, float targetAttrRate = 0.95f)
    {
        List<PersonalEquip> personalEquipInBagList = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);

        int nOriginCubicCount = Info.jAccountInfo.m_nCubic;
        int nOriginEquipCount = personalEquipInBagList.Count;
        
        // The first bag equip whose EquipID matches becomes the target. -1 means none was found,
        // and the coroutine ends.
        long SelectTargetWeaponUID = -1; 
        foreach (PersonalEquip personalEquip in personalEquipInBagList)
        {
            if(personalEquip.EquipID == weaponID)
            {
                SelectTargetWeaponUID = personalEquip.Id;
                break;
            }
        }

        if(SelectTargetWeaponUID < 0)
        {
            yield break;
        }

        bool skillCountReached = false;

        FastBuf.PerEquip_config _peccfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(weaponID);

        if(_peccfg == null)
        {
            yield break;
        }

        //属性上限判定
        string addStatMax = _peccfg.AddStatMax;
        // AddStatMax holds '_'-separated entries of '|'-separated ints. The first number is the
        // attribute id and the third is its maximum. A repeated attribute id makes Add throw.
        List<string> addStatMaxList = StrParser.ParseDecStringListEx(addStatMax, '_');
        int statCount = addStatMaxList.Count;
        Dictionary<int, float> dictMaxStates = new Dictionary<int, float>();

        for (int i = 0; i < statCount; i++)
        {
            if (addStatMaxList[i].Equals(string.Empty))
            {
                continue;
            }
            List<int> addStatMaxInfo = StrParser.ParseDecIntListEx(addStatMaxList[i], -1, '|');
            dictMaxStates.Add(addStatMaxInfo[0], addStatMaxInfo[2]);
        }

        NewWeaponInfo = Info.jAccountInfo.m_jExclusiveBag.FindEquip(SelectTargetWeaponUID);
        while (!skillCountReached)
        {
            // Phase one: MaxSkillCount must reach skillCount, and the average of value/maximum
            // over attributes that have a known maximum must not be below the target. For example,
            // 90/100 and 100/100 average 0.95, which meets the 0.95 default.
            skillCountReached = NewWeaponInfo.MaxSkillCount >= skillCount;

            if(skillCountReached)//判断属性是否也达到了
            {
                float fAverageR = 0;
                int nCount = 0;

                foreach (PersonalEquipAttr peAttr in NewWeaponInfo.Attrs)
                {
                    if (!dictMaxStates.ContainsKey(peAttr.id))
                    {
                        continue;
                    }
                    fAverageR += (peAttr.value / dictMaxStates[peAttr.id]);
                    nCount++;
                }

                if ((fAverageR / nCount) < targetAttrRate)
                {
                    skillCountReached = false;
                }

                GameDebug.LogWarning("---------------------------------------------  >>>>> --- Average attr rate is : " + (fAverageR / nCount).ToString("0.000"));
            }

            // Rerolls with option 2, waits for the lock to clear, then waits one more frame before
            // checking again.
            if (!skillCountReached)
            {
                FenviDex.JNetClient.Obj.BuildPersonalWeapon_REQ(SelectTargetWeaponUID, 2);
                ForgeWaitLock = true;
                while (ForgeWaitLock)
                {
                    yield return null;
                }
                yield return null;
            }
        }

        FenviDex.JNetClient.Obj.BuildPersonalEquipConfirm_REQ(SelectTargetWeaponUID, true);
        // ForgeWaitLock is set after this confirm, so the wait covers its reply.
        ForgeWaitLock = true;
        while (ForgeWaitLock)
        {
            yield return null;
        }


        // Phase three: each round takes the first bag equip other than the target as material. It
        // is rerolled until all its skills have value 2 and none of them matches a target skill
        // already at 2 or above. It is then confirmed and smelted into the target.
        bool allSkillFilled = false;

        while (!allSkillFilled)
        {
            long materialWeaponUID = -1;

            List<PersonalEquip> personalEquipInBagList1 = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);

            foreach (PersonalEquip personalEquip in personalEquipInBagList1)
            {
                if (personalEquip.Id != SelectTargetWeaponUID)
                {
                    materialWeaponUID = personalEquip.Id;
                    break;
                }
            }

            if (materialWeaponUID < 0)
            {
                // The coroutine ends without the cost summary when no other equip is left.
                yield break;
            }

            PersonalEquip targetEquip = Info.jAccountInfo.m_jExclusiveBag.FindEquip(SelectTargetWeaponUID);

            NewWeaponInfo = Info.jAccountInfo.m_jExclusiveBag.FindEquip(materialWeaponUID);

            bool allPurpleSkill = false;

            while (!allPurpleSkill)
            {

                if (NewWeaponInfo == null)
                {
                    continue;
                }


                // An empty skill list never qualifies, because this starts false when there are no
                // skills.
                allPurpleSkill = NewWeaponInfo.Skills.Count > 0;
                foreach (PersonalEquipSikll peSkill in NewWeaponInfo.Skills)
                {
                    if (peSkill.value != 2)
                    {
                        allPurpleSkill = false;
                        break;
                    }

                    foreach (PersonalEquipSikll targetSkill in targetEquip.Skills)
                    {
                        if (peSkill.id == targetSkill.id && targetSkill.value >= 2)
                        {
                            allPurpleSkill = false;
                            break;
                        }
                    }

                }

                if (!allPurpleSkill)
                {
                    FenviDex.JNetClient.Obj.BuildPersonalWeapon_REQ(materialWeaponUID, 2);
                    ForgeWaitLock = true;
                    while (ForgeWaitLock)
                    {
                        yield return null;
                    }
                    yield return null;
                }
            }

            FenviDex.JNetClient.Obj.BuildPersonalEquipConfirm_REQ(materialWeaponUID, true);
            ForgeWaitLock = true;
            while (ForgeWaitLock)
            {
                yield return null;
            }

            FenviDex.JNetClient.Obj.SmeltPersonalWeapon_REQ(materialWeaponUID, SelectTargetWeaponUID);
            ForgeWaitLock = true;
            while (ForgeWaitLock)
            {
                yield return null;
            }

            //判断当前是否技能饱和
            PersonalEquip now_targetEquip = Info.jAccountInfo.m_jExclusiveBag.FindEquip(SelectTargetWeaponUID);
            // This phase counts the target's actual Skills, while phase one compared
            // MaxSkillCount.
            allSkillFilled = now_targetEquip.Skills.Count >= skillCount;

            if (!allSkillFilled)
            {
                yield return null;
            }
        }

        List<PersonalEquip> now_personalEquipInBagList = Info.jAccountInfo.m_jExclusiveBag.GetAll(true);

        // Costs are start minus end. For example, 5000 cubic before and 3200 after shows 1800,
        // including any change from other sources during the run.
        int nCostCubicCount = nOriginCubicCount - Info.jAccountInfo.m_nCubic;
        int nCostEquipCount = nOriginEquipCount - now_personalEquipInBagList.Count;

        PageMsgBox msgBox = PageMgr.AddMsgBox();
        msgBox.SetTitle(STR.Get("UI0000"));
        msgBox.SetConfirm("Cost Cubic : " + nCostCubicCount + "\n Cost Equip : " + nCostEquipCount, string.Empty, true);
        
    }

    #region 大量锻造
    /// <summary>
    /// Sends nTimes gem-forge requests 0.1 s apart. After a one-second pause, it reads the bag and
    /// recycles every gem whose config GemEvo is below 5.
    /// </summary>
    IEnumerator manyequip(int nTimes)
    {
        int count = 0;
        while (count < nTimes)
        {
            FenviDex.JNetClient.Obj.RequestGemForge(7);
            count++;
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);

        List<UnitEquipItem> forgeList = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
        List<long> recycles = new List<long>();
        foreach (UnitEquipItem a in forgeList)
        {
            FastBuf.Gem_config itemCfg = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(a.ConfigId);
            if (itemCfg.GemEvo < 5)
            {
                recycles.Add(a.UnioId);
            }
        }

        // The recycle request is sent only when at least one gem qualified.
        if (recycles.Count > 0)
        {
            FenviDex.JNetClient.Obj.RequestGemRecycle(recycles);
        }
    }
    #endregion
}
