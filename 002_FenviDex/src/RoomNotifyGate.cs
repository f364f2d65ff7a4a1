/*
 * Runs the client side of one battle room. It connects a RequestClient to the room server, logs in
 * with session and user keys, loads the battle scenes and plays server notifications in time order
 * each frame. The constructor reads the dungeon config, builds the client with one handler for
 * notify and logic messages, and starts TryConnect. A successful connect sets Enagaged and sends
 * the login request, whose success sets Logined. DoLoad creates the Loader iterator, which OnTick
 * steps once per frame and which waits on both flags. Login failures, scene-ready failures and
 * load timeouts end the battle through TerminateBattle.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;

using System.Collections.Generic;

using TalnoTec.IXRANOWorld.States;

using XNet.Libs.Net;
using FastBuf;

using Proto;
using JEvtSys;
using XNet.Libs.Utility;
using JDRModel;
using System.Linq;
using TalnoTec.IXRANOWorld.CommonData;
using org.vxwo.csharp.json;

public class RoomNotifyGate : RemoteGate
{
    /// <summary>
    /// Both keys are sent with Login. SetLoginUserKey can replace the user key when MsgHandler
    /// receives a new one.
    /// </summary>
    protected string LoginSessionKey = string.Empty;
    protected string LoginUserKey = string.Empty;
    /// <summary>
    /// Scene name taken from the dungeon config's Background. If it is empty, Loader stops at its
    /// first check.
    /// </summary>
    private string levelName;

    /// <summary>
    /// Sent as SimulaterIndex in the login request and as BattleIndex in the scene-ready request.
    /// </summary>
    private int RoomUID;
    private int DunID;
    private EDunType DunType;
    public bool RandomPing = false;
    public bool RandomNetLost = false;
    /// <summary>
    /// Set by LoginSucces. Loader waits on it before reporting that the scene is loaded.
    /// </summary>
    public bool Logined = false;
    /// <summary>
    /// Set when a connect succeeds and cleared in OnExit. It enables reconnects in OnTick, and
    /// Loader waits on it.
    /// </summary>
    public bool Enagaged = false;

    private string ip;
    private int port;

    /// <summary>
    /// The Loader iterator, stepped by hand in OnTick. Null means no load is running, which DoLoad
    /// requires before it starts one.
    /// </summary>
    IEnumerator loadWork = null;

    /// <summary>
    /// Set on Loader's first step. The timeout in OnTick is measured from this time.
    /// </summary>
    private float loadWorkStartTime;
    /// <summary>
    /// Time of the last high-delay warning, used to space warnings apart.
    /// </summary>
    private float highDelayWarningTime;

    /// <summary>
    /// timeTotal counts time toward one second and lastTotal holds ReceiveSize at the last sample;
    /// together they give PerS.
    /// </summary>
    private float timeTotal = 0;
    private float lastTotal = 0;
    private float nextTime = 0;
    /// <summary>
    /// Stamped on disconnect and after each retry, so OnTick waits five seconds between attempts.
    /// </summary>
    private float reConnectTime = 0;

    /// <summary>
    /// Load timeout in seconds, 30 unless the battle type config gives ClientLoadingTimeOut.
    /// </summary>
    private float loadWorkOutTime = 30;

    /// <summary>
    /// Rise in Client.ReceiveSize over the last full second.
    /// </summary>
    public float PerS = 0;

    //-------------------------------------------------------------------------
    public RoomNotifyGate(string serverIp, int port, int dunID, int RoomUID, string loginSessionKey, string loginUserKey)
    {
        if (null != Client && Client.IsConnect)
        {
            return;
        }

        this.ip = serverIp;
        this.port = port;

        this.DunID = dunID;

        // Without a config entry, levelName stays unset and the timeout stays at 30.
        FastBuf.Dungeon_config dungeonData = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(dunID);
        if (null != dungeonData)
        {
            this.levelName = dungeonData.Background;
            this.DunType = (EDunType)dungeonData.DunType;

            FastBuf.BattleType_config typeInfo = ConfigMgr.getInstance().getByEntry<FastBuf.BattleType_config>(dungeonData.DunType);
            if (null != typeInfo)
            {
                loadWorkOutTime = typeInfo.ClientLoadingTimeOut;
            }
        }

        this.RoomUID = RoomUID;
        this.LoginSessionKey = loginSessionKey;
        this.LoginUserKey = loginUserKey;

        {
            AddressFamily _AddressFamily = AddressFamily.InterNetwork;
            string outHost = string.Empty;
            PlatformInterface.Instance.getIPType(serverIp, port.ToString(), out outHost, out _AddressFamily);
            if (string.IsNullOrEmpty(outHost))
                outHost = ip;
            IPAddress ipaddress = IPAddress.Parse(outHost);
            Client = new RequestClient(ipaddress, port);
        }

        System.Reflection.Assembly assembly = typeof(RoomNotifyGate).Assembly;
        Client.RegAssembly(assembly);

        // The same handler serves both notify and logic message classes.
        BattleNotifyHandler handler = new BattleNotifyHandler(this);
        Client.RegisterHandler(XNet.Libs.Net.MessageClass.NotifyMessage, handler);
        Client.RegisterHandler(XNet.Libs.Net.MessageClass.LogicMessage, handler);

        // Stamping the drop time makes the first retry in OnTick wait five seconds after the
        // disconnect.
        Client.OnDisconnectCompleted = delegate(object s, EventArgs e)
        {
            Debug.LogWarning("Client disconnected!");
            reConnectTime = Time.realtimeSinceStartup;
        };
        TryConnect(true);
    }

    public void TryConnect(bool bFirst)
    {
        if (null == Client)
        {
            return;
        }
        if (Client.IsConnect)
        {
            return;
        }
        JDRModel.JDRDebug.LogWarning("TryConnect : " + (bFirst ? "IsFirst " : " Not First "));

        // The callback is set before Connect so it is in place when the result arrives. On a
        // reconnect, once the play page and perception view exist, scene-ready is sent again after
        // login.
        this.Client.OnConnectCompleted = delegate(object s, ConnectCommpletedArgs e)
        {
            JDRModel.JDRDebug.Log("Connect:" + e.Success);
            if (!e.Success)
            {
                return;
            }
            Enagaged = true;
            this.Login();
            if (!bFirst && null != JDRPagePlay.obj && null != Per)
                SendLoadingSceneOK();
        };

        AddressFamily _AddressFamily = AddressFamily.InterNetwork;
        string outHost = string.Empty;
        PlatformInterface.Instance.getIPType(ip, port.ToString(), out outHost, out _AddressFamily);
        if (string.IsNullOrEmpty(outHost))
            outHost = ip;
        IPAddress ipaddress = IPAddress.Parse(outHost);
        Client.ResetRemoteIP(ipaddress, port);

        Client.Connect();
    }

    public void SetLoginUserKey(string strKey)
    {
        LoginUserKey = strKey;
    }

    /// <summary>
    /// Clears any queued play sequences, then marks the login done for Loader.
    /// </summary>
    public void LoginSucces()
    {
        ViewPlayer.PlaySequences.Clear();
        Logined = true;
    }

    //-------------------------------------------------------------------------
    public override void Login()
    {
        JDRModel.JDRDebug.LogWarning("Send RoomUID : " + RoomUID);
        RequestClient.Request<C2M_BeginRoomLogin, M2C_BeginRoomLogin> request = this.Client.CreateRequest<C2M_BeginRoomLogin, M2C_BeginRoomLogin>();
        request.RequestMessage.AccountID = Info.jAccountInfo.m_nAccountUID;
        request.RequestMessage.SessionKey = LoginSessionKey;
        request.RequestMessage.UserKey = LoginUserKey;
        request.RequestMessage.SimulaterIndex = RoomUID;
        request.RequestMessage.version = ProtoTool.GetVersion();
        // ERR_None does nothing and ERR_RoomLogin_Success completes the login. The black-list code
        // shows UI24311. Every other code, listed or not, shows UI24310 and ends the battle.
        request.OnCompleted = delegate(bool su, M2C_BeginRoomLogin r)
        {
            Debug.Log("C2M_BeginRoomLogin:" + r.Code);
            switch (r.Code)
            {
                case ErrorCode.ERR_None:
                    break;
                case ErrorCode.ERR_RoomLogin_Success:
                    {
                        LoginSucces();
                    }
                    break;
                case ErrorCode.ERR_RoomLogin_Failed:
                case ErrorCode.ERR_RoomLogin_NotRegist:
                case ErrorCode.ERR_RoomLogin_LoginKeyInvalid:
                case ErrorCode.ERR_Not_InRoomSimulater:
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI24310"), string.Empty);
                        TerminateBattle();
                    }
                    break;
                case ErrorCode.ERR_InBlackList:
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI24311"), string.Empty);
                        TerminateBattle();
                    }
                    break;
                default:
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI24310"), string.Empty);
                        TerminateBattle();
                    }
                    break;
            }
        };

        JDRModel.JDRDebug.LogWarning("Send RoomNotify Login ----------------------------------");
        request.SendRequest();
    }

    //-------------------------------------------------------------------------
    public override void DoLoad()
    {
        // A second call while a load is running does nothing.
        if (null == loadWork)
        {
            JDRModel.JDRDebug.LogWarning("RoomNotify DoLoad ----------------------------------");
            loadWork = Loader();
        }
    }

    //-------------------------------------------------------------------------
    public override void OnEnter()
    {
        XSingleton<WorldView>.S.OnStart();
        ViewPlayer.InitSyncFrame(0);

        //帧开始就加载好，会导致帧丢失，所以再发一次
        SendLoadingSceneOK();
    }

    //-------------------------------------------------------------------------
    public override void OnExit()
    {
        // Client is disconnected but not nulled. Clearing Enagaged stops OnTick from reconnecting
        // it.
        if (null != Client)
        {
            Client.Disconnect();
        }

        Enagaged = false;
        XSingleton<WorldView>.S.OnExit();

        // Restores the shadow quality that Loader cached before HaveABoat battles turned it off.
        Info.QualityOfShadow = Info.CachedQualityOfShadow;
    }

    //-------------------------------------------------------------------------
    public override void OnTick()
    {
        if (XSingleton<WorldView>.Singleton.mainUnitView != null)
        {
            XSingleton<WorldView>.Singleton.mainUnitView.ShowTargetPos();
            // The viewport rect spans -0.01 to 1.01, so a boss counts as off-screen only a little
            // past the edges; at viewport x 1.05 the target marker points at it.
            if (XSingleton<WorldView>.S.mainEnemyUnitView != null && XSingleton<WorldView>.S.mainEnemyUnitView.IsBoss &&
                    new Rect(-0.01f, -0.01f, 1.02f, 1.02f).Contains(Camera.main.WorldToViewportPoint(XSingleton<WorldView>.S.mainEnemyUnitView.transform.position)) == false)
            {
                XSingleton<WorldView>.Singleton.mainUnitView.ShowTargetPos(XSingleton<WorldView>.S.mainEnemyUnitView.transform.position);
            }
        }

        if (null != Client)
        {
            // Delay is in ticks. For example, 4,000,000 ticks become 400 ms, which is above 396
            // and triggers the warning at most once every eight seconds.
            delay = (float)TimeSpan.FromTicks(Client.Delay).TotalMilliseconds;
            Client.Update();

            timeTotal += Time.deltaTime;
            // Example: with ReceiveSize at 12000 and lastTotal at 9000, PerS becomes 3000.
            // Resetting timeTotal to zero discards any time past the full second.
            if (timeTotal >= 1.0f)
            {
                PerS = Client.ReceiveSize - lastTotal;
                timeTotal = 0;
                lastTotal = Client.ReceiveSize;
            }
            totalSize = Client.SentSize + Client.ReceiveSize;
            speed = PerS;
            FPSShow.NotifyPing = (int)delay;

            const float HighDelayWarningValue = 396.0f; // 396ms约等于20fps
            const float HighDelayWarningInterval = 8.0f; // 不小于3，小于3可能会导致假阳性
            if (delay > HighDelayWarningValue && (Time.realtimeSinceStartup - highDelayWarningTime) > HighDelayWarningInterval)
            {
                PageMgr.AddSystemMessage(STR.Get("UI25495"), string.Empty);
                highDelayWarningTime = Time.realtimeSinceStartup;
            }
        }

        if (ViewPlayer.Active)
        {
            float estimatedRTT = 0.0f;
            // Uses unscaled time so the game's time scale does not affect the sync step. The
            // estimated RTT is not used here.
            ViewPlayer.UpdateSyncFrame(Time.unscaledDeltaTime, out estimatedRTT);
        }

        XSingleton<WorldView>.S.TickTime(Time.deltaTime);

        // At most 30 due notifications play per frame, in queue order. The loop stops at the first
        // one not yet due, so later entries wait behind it. Unhandled notifications are logged and
        // still removed.
        const int _MAX_PROCESS = 30;

        int playSequencesCount = 0;
        while (ViewPlayer.PlaySequences.Count > 0 && playSequencesCount < _MAX_PROCESS)
        {
            NotifySequence pSeq = ViewPlayer.PlaySequences.Peek();
            if (ViewPlayer.PlayTime >= pSeq.time)
            {
                ++playSequencesCount;
                ViewPlayer.PlaySequences.Dequeue();

                if (TryToSyncNotify(pSeq.notify) == false)
                {
                    JDRModel.JDRDebug.LogError("NO Handle:" + JsonTool.Serialize(pSeq.notify));
                }

                if (playSequencesCount > 100)
                {
                    JDRModel.JDRDebug.LogWarning("Process Too Many:" + playSequencesCount);
                }
            }
            else
            {
                break;
            }
        }

        // While engaged, a lost connection is retried at most once every five seconds, counted
        // from the disconnect or the last retry.
        if (Enagaged && null != Client && (false == Client.IsConnect) && Time.realtimeSinceStartup - reConnectTime > 5)
        {
            TryConnect(false);
            reConnectTime = Time.realtimeSinceStartup;
        }

        XSingleton<WorldView>.S.Tick();
        // Each tick runs Loader up to its next yield. It is dropped when finished or once it runs
        // past loadWorkOutTime. With the default of 30 and a start at 100.0 s, a tick at 130.0 s
        // shows the timeout and ends the battle.
        if (loadWork != null)
        {
            bool keepWork = loadWork.MoveNext();
            if (keepWork == false)
            {
                loadWork = null;
            }
            else if (Time.realtimeSinceStartup - loadWorkStartTime >= loadWorkOutTime)
            {
                //加载超时
                PageMgr.AddSystemMessage(STR.Get("UI24248"), string.Empty);
                loadWork = null;
                TerminateBattle();
            }
        }
    }

    //-------------------------------------------------------------------------
    private void TerminateBattle()
    {
        // Runs the teardown as a coroutine so it can wait across frames for page changes.
        CoroutineMgr.single.StartCoroutine(_TerminateBattle());
    }

    //-------------------------------------------------------------------------
    IEnumerator _TerminateBattle()
    {
        GameDebug.Log("TerminateBattle ");
        if (null != JDRPagePlay.obj)
        {
            if (XSingleton<WorldView>.Singleton.BattleCompleted) { yield break; }
            JDRPagePlay.obj.BackScene(true);
        }
        else if (null != PageChangeScene.obj || null != Bridge.Obj)
        {
            while (null == JDRPagePlay.obj) { yield return null; }
            JDRPagePlay.obj.BackScene(true);
        }
        else if (null != PageMgr.focused && "PageGate" != PageMgr.focused.name)
        {
            while (null != PageMgr.focused && "PageGate" != PageMgr.focused.name)
            {
                PageMgr.RemoveTop(true);
                yield return null;
            }
        }

        XSingleton<JDRAppliaction>.S.TerminateBattle();
    }

    //-------------------------------------------------------------------------
    void SendLoadingSceneOK()
    {
        // Only a failed response matters: it shows UI24310 and ends the battle. A successful
        // response needs no action.
        RequestClient.Request<C2M_IsSceneReady, M2C_IsSceneReady> request = this.Client.CreateRequest<C2M_IsSceneReady, M2C_IsSceneReady>();
        request.RequestMessage.BattleIndex = RoomUID;
        request.SendRequest();
        request.OnCompleted = delegate(bool su, M2C_IsSceneReady r)
        {
            if (!su)
            {
                PageMgr.AddSystemMessage(STR.Get("UI24310"), string.Empty);
                TerminateBattle();
                return;
            }
        };
        GameDebug.LogWarning("Send RoomNotify C2M_IsSceneReady ----------------------------------");
    }

    //-------------------------------------------------------------------------
    IEnumerator Loader()
    {
        if (string.IsNullOrEmpty(levelName))
        {
            GameDebug.LogError("Invalid Battle Field, Cannot Start Battle!!!!!!! " + DunID.ToString());
            yield break;
        }

        loadWorkStartTime = Time.realtimeSinceStartup;
        PageMgr.LoadScene("JDRPagePlay");
        CommandMgr.sharedMgr().AddSceneLoadCallBack("JDRPagePlay", "new_battle_scene_load_finish", 0);

        while (!XSingleton<WorldView>.Singleton.BaseSceneLoadFinish)
        {
            yield return null;
        }

        SceneContainer.single.Get(levelName, "field/");

        AsyncOperation loader1 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!loader1.isDone)
        {
            yield return null;
        }

        SceneContainer.single.RemoveCache(levelName, "field/");

        // The current shadow quality is cached before HaveABoat battles set it to zero, so OnExit
        // can restore it.
        Info.CachedQualityOfShadow = Info.QualityOfShadow;

        bool removeShadow = EDunType.HaveABoat == DunType;
        if (removeShadow)
        {
            Info.QualityOfShadow = 0;
        }

        // Raid, eBaAll, eBA, HaveABoat and ePVPEntertainment use the FieldCameraRaid scene; all
        // other types use FieldCamera.
        bool useRaidCamera = EDunType.Raid == DunType || EDunType.eBaAll == DunType || EDunType.eBA == DunType || EDunType.HaveABoat == DunType || EDunType.ePVPEntertainment == DunType;
        string cameraSceneName = useRaidCamera ?
                    "FieldCameraRaid" :
                    "FieldCamera";

        SceneContainer.single.Get(cameraSceneName, "field/");

        AsyncOperation laoder2 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(cameraSceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!laoder2.isDone)
        {
            yield return null;
        }

        SceneContainer.single.RemoveCache(cameraSceneName, "field/");

        yield return null;
        XSingleton<WorldView>.S.InitAfterLoadScene(DunID);
        Per = ((IWorldView)XSingleton<WorldView>.S).CreatePerView() as JDRWorldPerceptionView;

        while (!Enagaged)
        {
            yield return null;
        }

        while (!Logined)
        {
            yield return null;
        }

        XSingleton<JDRAppliaction>.S.LoadingSceneFinish(DunType);
        yield return null;

        while (!XSingleton<WorldView>.Singleton.UnitsReady())
        {
            yield return null;
        }

        JDRModel.JDRDebug.Log("WorldView.Singleton.UnitsReady-----------------");
        while (!XSingleton<WorldView>.Singleton.AllUnitsReady)
        {
            yield return null;
        }

        while (!XSingleton<WorldView>.S.CGStarted)
        {
            yield return null;
        }

        if (null != PageLoading.obj)
        {
            PageLoading.obj.CompleteLoading();
        }
    }

    /// <summary>
    /// A time above 1.0 is sent unchanged. Anything up to 1.0, including the default 0 or 0.5, is
    /// replaced by the world's current time.
    /// </summary>
    public override void AddMessage(ISerializerable action, float action_time = 0.0f)
    {
        if (action_time > 1.0f)
        {
            Client.SendAction(action, action_time);
        }
        else
        {
            Client.SendAction(action, XSingleton<WorldView>.S.now.Time);
        }
    }
}
