/*
 * Connects the client to a battle server and turns its messages into view updates. RemoteGate uses
 * reflection at construction to map notify types to view methods tagged with NeedNotifyAttribute.
 * ProcessNotify handles clock notifies at once and queues the rest on ViewPlayer with their time,
 * and TryToSyncNotify later dispatches each one to the world view or the perception view. Player
 * input becomes action messages passed to AddMessage. NotifyGate opens the connection, logs in
 * once connected and queues outgoing actions. Its OnTick flushes those actions, replays queued
 * notifies once the play time reaches them, drives a recorder replay and steps the scene-loading
 * coroutine started by OnEnter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using JDRModel;
using TalnoTec.IXRANOWorld;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;
using XNet.Libs.Net;
using JDRUtility;
using FastBuf;
using System.Net;
using System.Net.Sockets;
using EngineCore.Simulater;
using ToolExtands;
using org.vxwo.csharp.json;

/// <summary>
/// Base for gates that talk to a server. It keeps the notify-to-method map, the playback player and
/// the traffic counters, and leaves how actions are sent to the subclass's AddMessage.
/// </summary>
public abstract class RemoteGate : JDRGate
{
    /// <summary>
    /// Time.time of the last move direction sent; OnMoveUnitTo skips repeats of the same direction
    /// within 0.5 seconds of it.
    /// </summary>
    float lastTime = 0;
    public RequestClient Client { get; protected set; }
    public float delay;
    /// <summary>
    /// Bytes received by the client so far, or 0 before a client exists.
    /// </summary>
    public int Received
    {
        get
        {
            if (Client == null) { return 0; }
            return Client.ReceiveSize;
        }
    }
    /// <summary>
    /// Sum of sent and received bytes, refreshed once per second by NotifyGate.OnTick and shown in
    /// kilobytes by ToString.
    /// </summary>
    protected float totalSize = 0;
    /// <summary>
    /// Bytes received over the last measured second, shown as kb/s by ToString.
    /// </summary>
    protected float speed = 0;
    public JDRViewPlayer ViewPlayer { get; protected set; }

    public abstract void AddMessage(Proto.ISerializerable action, float action_time = 0f);
    /// <summary>
    /// ProcessInit runs here so the dispatch map is ready before any notify arrives. The player
    /// starts active, so timed notifies are queued rather than applied at once.
    /// </summary>
    public RemoteGate()
    {
        ViewPlayer = new JDRViewPlayer();
        ViewPlayer.Active = true;
        ProcessInit();
    }

    /// <summary>
    /// Processes the batch in list order with one shared millisecond time, so the notifies queue or
    /// apply in the order received.
    /// </summary>
    internal void ProcessFrameNotify(int milsecond, List<Proto.ISerializerable> notifies)
    {
        for (int i = 0, max = notifies.Count; i < max; i++)
        {
            this.ProcessNotify(milsecond, notifies[i]);
        }
    }

    /// <summary>
    /// Maps each notify type to the tagged view method that handles it. There is one entry per
    /// type, since Dictionary.Add throws if two methods name the same type.
    /// </summary>
    private Dictionary<Type, SynceAtt> _notifySyncTypes = new Dictionary<Type, SynceAtt>();

    /// <summary>
    /// Scans the public methods of IJDRUnitView (type 1, called on an element found by index) and
    /// IWorldPerceptionView (type 0, called on Per) for NeedNotifyAttribute, recording only the
    /// first attribute of each method.
    /// </summary>
    protected void ProcessInit()
    {
        Type typeView = typeof(IJDRUnitView);
        var views = typeView.GetMethods();
        foreach (var view in views)
        {
            var atts = view.GetCustomAttributes(typeof(NeedNotifyAttribute), false) as NeedNotifyAttribute[];

            if (atts.Length > 0)
            {
                _notifySyncTypes.Add(atts[0].NotifyType, new SynceAtt() { att = atts[0], info = view, type = 1 });
            }
        }

        Type typePer = typeof(IWorldPerceptionView);
        var pers = typePer.GetMethods();
        foreach (var per in pers)
        {
            var atts = per.GetCustomAttributes(typeof(NeedNotifyAttribute), false) as NeedNotifyAttribute[];

            if (atts.Length > 0)
            {
                _notifySyncTypes.Add(atts[0].NotifyType, new SynceAtt() { att = atts[0], info = per, type = 0 });
            }
        } 
    }

    /// <summary>
    /// One dispatch entry: the attribute naming which notify fields to pass, the method to call,
    /// and the target kind (0 for the perception view, 1 for a unit view).
    /// </summary>
    public class SynceAtt
    {
        public NeedNotifyAttribute att;
        public int type;
        public MethodInfo info;
        // type = 0 per
    }

    /// <summary>
    /// Last direction sent by OnMoveUnitTo, compared with the next one to throttle repeats.
    /// </summary>
    private Vector3 lastMoveDir = Vector3.zero;
    /// <summary>
    /// Most recent notify seen, kept only so ToString can show its type name.
    /// </summary>
    private Proto.ISerializerable lastNotify = null;

    /// <summary>
    /// Applies one notify to the views now and returns whether it was handled; false makes callers
    /// log it as unhandled. Join, exit and unit creation are handled directly, and every other type
    /// goes through the reflection map.
    /// </summary>
    public bool TryToSyncNotify(Proto.ISerializerable notify)
    {
        lastNotify = notify;

        // After RequestQuit, every notify counts as handled and nothing reaches the views.
        if (preExit) return true;

        if (notify is Proto.Notify_ElementJoinState)
        {
            Proto.Notify_ElementJoinState join = notify as Proto.Notify_ElementJoinState;
            IVisableElementView element = XSingleton<WorldView>.S[join.Index];
            if (element != null) { element.OnJoinWorld(join.Index); }
        }
        else if (notify is Proto.Notify_ElementExitState)
        {
            // Once the battle is completed, exits are reported as unhandled and the element is not
            // told to leave.
            if (XSingleton<WorldView>.Singleton.BattleCompleted) return false;

            Proto.Notify_ElementExitState exit = notify as Proto.Notify_ElementExitState;
            IVisableElementView element = XSingleton<WorldView>.S[exit.Index];
            if (element != null) { element.OnExitWorld(exit.Index); }
        }
        else if (notify is Proto.Notify_CreateUnit)
        {
            Proto.Notify_CreateUnit unit = notify as Proto.Notify_CreateUnit;
            XSingleton<WorldView>.Singleton.CreateUnitView(unit);
        }
        else
        {
            SynceAtt atts = null;
            Type type = notify.GetType();
            if (_notifySyncTypes.TryGetValue(type, out atts))
            {
                List<object> datas = new List<object>();
                // Reads the fields named in the attribute in that order, so they line up with the
                // handler's parameters; for example, FieldNames {"A","B"} gives the call arguments
                // (notify.A, notify.B).
                for (int i = 0, max = atts.att.FieldNames.Length; i < max; i++)
                {
                    FieldInfo field = notify.GetType().GetField(atts.att.FieldNames[i]);
                    if (field == null)
                    {
                        JDRModel.JDRDebug.LogError(string.Format("Can't found {0} property in type {1}",
                            atts.att.FieldNames[i], notify.GetType()
                        ));
                    }
                    datas.Add(field.GetValue(notify));
                }

                // Perception handlers are invoked on Per, the view that Loader creates after the
                // scenes load.
                if (atts.type == 0)//per
                {
                    atts.info.Invoke(Per, datas.ToArray());
                }
                else
                {
                    // Find element index
                    FieldInfo field = notify.GetType().GetField(atts.att.IndexFieldName);
                    // The attribute's IndexFieldName names an int field holding the target
                    // element's index in the world view.
                    int index = (int)field.GetValue(notify);
                    JDRVisableElement element = XSingleton<WorldView>.S[index];
                    if (element == null)
                    {
                        JDRModel.JDRDebug.LogError(string.Format("Can't found index {0}  : notify type {1}", index, notify.GetType()));
                        return false;
                    }
                    // An exception from a handler is logged and the notify still counts as
                    // handled.
                    try
                    {
                        atts.info.Invoke(element, datas.ToArray());
                    }
                    catch (Exception exce)
                    {
                        JDRModel.JDRDebug.LogError("Notify:" + notify.GetType());
                        Debug.LogException(exce);
                    }
                }
                return true;
            }
            // Types with neither a direct case nor a map entry are reported as unhandled.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Entry point for every incoming notify. Clock notifies set world time immediately and a few
    /// others act at once. The rest are queued on ViewPlayer when the player is active and the time
    /// is not negative; otherwise they are applied directly through TryToSyncNotify.
    /// </summary>
    protected void ProcessNotify(int milsecond, Proto.ISerializerable notify)
    {
        lastNotify = notify;
        if (preExit) return;

        // SyncFrame moves the playback clock only while the player is active, but it always
        // updates world time and the scaled time.
        if (notify is Proto.Notify_SyncFrame)
        {
            Proto.Notify_SyncFrame syncFrame = notify as Proto.Notify_SyncFrame;
            if (ViewPlayer.Active)
            {
                ViewPlayer.SetSyncFrame(syncFrame.RealTime);
            }
            XSingleton<WorldView>.S.SetNow(syncFrame.Time, syncFrame.RealTime);
            XSingleton<WorldView>.S.SetScaledTime(syncFrame.Time);
        }
        else if (notify is Proto.Notify_SyncTime)
        {
            // SyncTime and StartTick both reset the playback clock to the given real time; only
            // StartTick also marks ticking as started.
            Proto.Notify_SyncTime syncFrame = notify as Proto.Notify_SyncTime;

            ViewPlayer.InitSyncFrame(syncFrame.RealTime);
            XSingleton<WorldView>.S.SetNow(syncFrame.TimeNow, syncFrame.RealTime);
            XSingleton<WorldView>.S.SetScaledTime(syncFrame.TimeNow);
        }
        else if (notify is Proto.Notify_StartTick)
        {
            Proto.Notify_StartTick notifyStart = notify as Proto.Notify_StartTick;
            ViewPlayer.InitSyncFrame(notifyStart.RealTime);
            XSingleton<WorldView>.S.SetNow(notifyStart.TimeNow, notifyStart.RealTime);
            XSingleton<WorldView>.S.SetScaledTime(notifyStart.TimeNow);
            XSingleton<WorldView>.Singleton.TickStart = true;
        }
        else if (notify is Proto.Notify_SlowDown)
        {
            ITimeSimulater sim = XSingleton<WorldView>.S;
            Proto.Notify_SlowDown slowDown = notify as Proto.Notify_SlowDown;
            sim.SlowDown(slowDown.scaleTime, slowDown.delay, slowDown.timeMainTain, slowDown.timeFade);
        }
        else if (notify is Proto.Notify_SetMoveDirOwner)
        {
            Proto.Notify_SetMoveDirOwner owner = notify as Proto.Notify_SetMoveDirOwner;
            // Only logs the time elapsed since the carried TicksOfNow, the value OnMoveUnitTo
            // fills from DateTime.Now.
            JDRModel.JDRDebug.Log(string.Format("Move Cost Time:{0}", DateTime.Now - new DateTime(owner.TicksOfNow)));
        }
        else if (notify is Proto.Notify_FireSkillFailedTime)
        {
            Proto.Notify_FireSkillFailedTime ownerfail = notify as Proto.Notify_FireSkillFailedTime;
            IJDRUnitView view = XSingleton<WorldView>.S[ownerfail.Index] as IJDRUnitView;
            if(view != null)
            {
                view.FireSkillFailedTime(ownerfail.SkillID, ownerfail.CurTime, ownerfail.RemainCD);
            }
        }
        else if (ViewPlayer.Active && milsecond >= 0)
        {
            // Milliseconds become seconds: 1500 becomes 1.5, and OnTick releases the notify once
            // ViewPlayer.PlayTime reaches 1.5.
            NotifySequence seqs = new NotifySequence();
            seqs.time = milsecond * 0.001f;
            seqs.notify = notify;

            ViewPlayer.PlaySequences.Enqueue(seqs);
        }
        else
        {
            // Reached when the player is inactive, as during a recorded replay, or when the time
            // is negative.
            if (!TryToSyncNotify(notify))
            {
                JDRDebug.Log("NO Handle:" + JsonTool.Serialize(notify));
            }
        }
    }

    public override JDRUnitView GetMainUnitView()
    {
        return XSingleton<WorldView>.Singleton.mainUnitView;
    }

    /// <summary>
    /// Sends a direction change only after the world has started. With no current move direction, a
    /// zero input or a unit that cannot move sends nothing. With one, the same direction is resent
    /// at most every 0.5 seconds, while a new direction goes out at once.
    /// </summary>
    public override void OnMoveUnitTo(Vector3 moveDir)
    {
        if (!XSingleton<WorldView>.S.IsStarted) return;

        if (!XSingleton<WorldView>.Singleton.mainUnitView.moveDir.HasValue)
        {
            if (moveDir == Vector3.zero || !XSingleton<WorldView>.Singleton.mainUnitView.IsCanMove()) { return; }// 只发送一次
        }
        else if (lastMoveDir == moveDir && lastTime + 0.5f > Time.time)
        {
            return;
        }

        IJDRUnitView unit = XSingleton<WorldView>.Singleton.mainUnitView;

        // The change is applied to the unit first. Only if the unit accepts it are the throttle
        // fields updated and the action queued, stamped with DateTime.Now ticks.
        if (unit.SetMoveDirOwner(moveDir.ToGVer3(), unit.GetPosistion()))
        {
            lastTime = Time.time;
            lastMoveDir = moveDir;
            Proto.Action_DirChanged dirChanged = new Proto.Action_DirChanged()
            {
                UnitIndex = unit.Index,
                Dir = new Proto.PVector3() { x = moveDir.x, y = moveDir.y, z = moveDir.z },
                Forward = unit.GetDir(),
                Position = unit.GetPosistion(),
                TicksOfNow = DateTime.Now.Ticks
            };
            AddMessage(dirChanged, 0f);
        }
    }

    public override void RequestOperation(TalnoTec.IXRANOWorld.Elements.JDRUnit.PlayerOperation op, Vector3 dir)
    {
        if (!XSingleton<WorldView>.S.IsStarted) return;

        IJDRUnitView unit = XSingleton<WorldView>.Singleton.mainUnitView;

        // A near-zero input (squared length below 0.01, so length below 0.1) falls back to the
        // unit's current facing, which is also written back to the unit.
        if (dir.sqrMagnitude < 0.01f)
        {
            dir = unit.GetDir().ToVer3();
            unit.SetDir(dir.ToGVer3());
        }

        Proto.Action_PlayerOperation oper = new Proto.Action_PlayerOperation()
        {
            UnitIndex = unit.Index,
            PlayerOperation = (byte)op,
            Position = unit.GetPosistion(),
            Dir = dir.ToPVer3()
        };

        Debug.LogWarning("Send Operation " + op);
        AddMessage(oper, 0f);
    }

    /// <summary>
    /// startTime goes to AddMessage; NotifyGate uses it as the action time when it is positive, and
    /// the world's current real time otherwise.
    /// </summary>
    public override void RequestFireSkill(int skillID, TalnoTec.IXRANOWorld.Elements.JDRUnit.PlayerOperation op, Vector3 dir, float startTime)
    {
        IJDRUnitView unit = XSingleton<WorldView>.Singleton.mainUnitView;

        if (dir.sqrMagnitude < 0.01f)
        {
            dir = unit.GetDir().ToVer3();
            unit.SetDir(dir.ToGVer3());
        }

        Proto.Action_PlayerFireSkill oper = new Proto.Action_PlayerFireSkill
        {
            UnitIndex = unit.Index,
            SkillID = skillID,
            PlayerOperation = (byte)op,
            Position = unit.GetPosistion(),
            Dir = dir.ToPVer3(),
        };

        AddMessage(oper, startTime);
    }

    /// <summary>
    /// The command is applied to the local world view first, then sent to the server.
    /// </summary>
    public override void SetDebugCommand(byte command)
    {
        XSingleton<WorldView>.Singleton.SetDebugCommand(command);

        Proto.Action_DebugCommand debugCom = new Proto.Action_DebugCommand() { Command = command };
        AddMessage(debugCom, 0f);
    }
    /// <summary>
    /// Sets preExit before queuing the quit action, so from here on ProcessNotify and
    /// TryToSyncNotify return without touching the views.
    /// </summary>
    public override void RequestQuit()
    {
        preExit = true;

        Proto.Action_Quit quit = new Proto.Action_Quit();
        AddMessage(quit);
    }

    /// <summary>
    /// Debug line showing world time, player state, proto version, total kilobytes, receive rate
    /// and last notify type. Argument {5} is the version, though it is listed last.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}->{1} \n V:{5} {2:0.0}kb {3:0.0}kb/s {4}"
            , XSingleton<WorldView>.S.now, ViewPlayer.ToString()
            , totalSize / 1024, speed / 1024
            , lastNotify == null ? string.Empty : lastNotify.GetType().Name
            , Proto.ProtoTool.GetVersion());
    }
}

/// <summary>
/// Remote gate over a RequestClient. The constructor resolves the address and connects, login
/// follows a successful connect, and outgoing actions wait in msgs until OnTick flushes them.
/// </summary>
public class NotifyGate : RemoteGate
{
    private long userid;
    private int heroID;

    /// <summary>
    /// When true, each flush picks a random wait before the next one.
    /// </summary>
    public bool RandomPing = true;

    public bool RandomNetLost;

    /// <summary>
    /// Simulater indexes from the last successful RequestSimulaters.
    /// </summary>
    public List<int> Simulaters = new List<int>();
    /// <summary>
    /// Centre of the random flush wait in milliseconds; with the half-width below, 100 and 50 give
    /// a wait of 50 to 150 ms.
    /// </summary>
    public float RandomLevel = 100;
    public float randomOffset = 50;

    /// <summary>
    /// Seconds accumulated toward the next once-per-second traffic sample.
    /// </summary>
    float timeTotal = 0;
    /// <summary>
    /// Received bytes at the last sample, used for the per-second difference.
    /// </summary>
    float lastTotal = 0;
    /// <summary>
    /// Seconds left before the next client update and flush.
    /// </summary>
    float nextTime = 0;

    /// <summary>
    /// Outgoing actions with their times, queued by AddMessage and sent in FIFO order during
    /// OnTick.
    /// </summary>
    private Queue<ActionMessageQueue> msgs = new Queue<ActionMessageQueue>();

    // 回放
    JDRUtility.Recorder recorder;

    /// <summary>
    /// Rooms from the last successful RequestRooms.
    /// </summary>
    public List<Proto.MapRoom> rooms;

    /// <summary>
    /// Set by LoginSucces after a successful login response.
    /// </summary>
    public bool Success;

    string ip;
    int port;
    /// <summary>
    /// Scene-loading coroutine from OnEnter, stepped once per OnTick until it ends.
    /// </summary>
    IEnumerator loadWork;
    public NotifyGate(string serverIp, int port, long userID, int heroID)
    {
        this.ip = serverIp;
        this.port = port;
        this.userid = userID;
        this.heroID = heroID;

        AddressFamily type = AddressFamily.InterNetwork;
        string realIP = string.Empty;

        // The platform call may give a different address for the server, and an empty result falls
        // back to serverIp. IPAddress.Parse throws on text that is not an IP literal, so the final
        // text must be a literal address.
        PlatformInterface.Instance.getIPType(serverIp, port.ToString(),out realIP, out type);
        if(string.IsNullOrEmpty(realIP))
        {
            realIP = ip;
        }

        IPAddress ipaddr = IPAddress.Parse(realIP);
            
        Client = new RequestClient(ipaddr, port);
        // Registers this assembly with the client; a single handler receives both responses and
        // notifies.
        Client.RegAssembly(typeof(NotifyGate).Assembly);

        {
            BattleNotifyHandler handler = new BattleNotifyHandler(this);
            Client.RegisterHandler(XNet.Libs.Net.MessageClass.RESPONSE, handler);
            Client.RegisterHandler(XNet.Libs.Net.MessageClass.NOTIFY, handler);
        }
        // Login is sent only after a successful connect; a failed connect does nothing further
        // here.
        Client.OnConnectCompleted = (s, e) =>
        {
            if (!e.Success) { return; }
            //启动
            DoLogin();
        };
        // 连接
        Client.Connect();
    }

    // 登陆成功
    public void LoginSucces()
    {
        Success = true;
    }

    public override void Login()
    {
    }

    public override void DoLoad()
    {
    }

    /// <summary>
    /// Creates the loader coroutine without running it, since OnTick steps it. It then starts the
    /// world view and sets the playback clock to zero.
    /// </summary>
    public override void OnEnter()
    {
        loadWork = Loader();
        XSingleton<WorldView>.S.OnStart();
        ViewPlayer.InitSyncFrame(0);
    }

    // 请求房间
    public void RequestRooms()
    {
        var request = Client.CreateRequest<Proto.C2M_GetMapRoom, Proto.M2C_GetMapRoom>();
        request.OnCompleted = (s, r) =>
        {
            if (r.Code == Proto.ErrorCode.Success)
            {
                rooms = r.Rooms;
            }
        };
        request.SendRequest();
    }

    public void RequestSimulaters()
    {
        var request = Client.C<Proto.C2M_GetAllRoom, Proto.M2C_GetAllRoom>();
        request.OnCompleted = (s, r) =>
        {
            if (r.Code == Proto.ErrorCode.Success)
            {
                Simulaters = r.SimulaterIndexs;
            }
        };

        request.SendRequest();
    }

    /// <summary>
    /// On success, the first returned user ID, if any, becomes this gate's user and the world's
    /// account UID. A scene-ready message is then sent for the same index.
    /// </summary>
    public void ViewSimulater(int index)
    {
        var request = Client.C<Proto.C2M_ViewSimulater, Proto.M2C_ViewSimulater>();
        request.RequestMessage.Index = index;
        request.OnCompleted = (s, r) =>
        {
            if (r.Code == Proto.ErrorCode.Success)
            {
                if(r.UserID.Count > 0)
                {
                    Debug.Log("Set UseID :" + r.UserID[0]);
                    userid = r.UserID[0];
                    XSingleton<WorldView>.Singleton.AccountUID = userid;
                }

                SendLoadReady(index);
            }
        };

        request.SendRequest();
    }

    /// <summary>
    /// Switches to replay. The returned data fills a recorder that feeds notifies to
    /// OnHandleNotify, the player is deactivated so those notifies apply directly, and world time
    /// resets to zero.
    /// </summary>
    public void GetRecordData(string file_name)
    {
        var request = Client.C<Proto.C2M_GetRecordData, Proto.M2C_GetRecordData>();
        request.RequestMessage.FileName = file_name;

        request.OnCompleted = (s, r) =>
        {
            recorder = new Recorder();
            recorder.ReadFromBuffer(r.Data, true);
            recorder.OnHandleNotify = OnHandleNotify;
            ViewPlayer.Active = false;
            XSingleton<WorldView>.S.SetNow(0f, 0f);
        };

        request.SendRequest();
    }

    /// <summary>
    /// Replay notifies use time 0; with the player inactive after GetRecordData, they go straight
    /// to TryToSyncNotify.
    /// </summary>
    protected void OnHandleNotify(List<Proto.ISerializerable> notifies)
    {
        if (notifies == null) return;
        for (int i = 0, max = notifies.Count; i < max; i++)
        {
            ProcessNotify(0, notifies[i]);
        }
    }

    private void SendLoadReady(int simluaterIndex)
    {
        var request = Client.C<Proto.C2M_IsSceneReady, Proto.M2C_IsSceneReady>();
        request.RequestMessage.BattleIndex = simluaterIndex;
        request.SendRequest();
    }

    public void CreateRoom()
    {
        var request = Client.CreateRequest<Proto.C2M_CreateRoom, Proto.M2C_CreateRoom>();
        request.OnCompleted = (s, r) =>
        {
            if (r.Code == Proto.ErrorCode.Success)
            {
                CurrentRoom = r.Room;
            }
        };
        request.SendRequest();
    }

    /// <summary>
    /// Reads CurrentRoom, so CreateRoom must have succeeded first.
    /// </summary>
    public void StartRoom()
    {
        var request = Client.CreateRequest<Proto.C2M_StartRoom, Proto.M2C_StartRoom>();
        request.RequestMessage.RoomIndex = CurrentRoom.RoomID;
        request.SendRequest();
    }

    // 请求加入房间
    internal void JoinRoom(int roomID)
    {
        var request = Client.CreateRequest<Proto.C2M_JoinMap, Proto.M2C_JoinMap>();
        request.RequestMessage.MapIndex = roomID;
        request.SendRequest();
    }

    /// <summary>
    /// Disconnects the client before the world view exits.
    /// </summary>
    public override void OnExit()
    {
        if (Client != null)
        {
            Client.Disconnect();
        }
        XSingleton<WorldView>.S.OnExit();
    }

    public Proto.MapRoom CurrentRoom;
    
    public float PerS;

    // 更新
    public override void OnTick()
    {
        // Per-frame order is: replay advance, network flush, traffic stats, boss marker, playback
        // clock, world time, due notifies, world tick, then one loader step. The recorder plays up
        // to the world's current time.
        if (recorder != null)
        {
            recorder.Play(XSingleton<WorldView>.S.TimeNow);
        }

        // The frame rate is set to 40 on every tick.
        Application.targetFrameRate = 40;
        if (Client != null)
        {
            // Client.Update and the flush run only once nextTime has run out. With RandomPing off,
            // nextTime stays at or below zero, so they run every frame.
            if (nextTime > 0)
            {
                nextTime -= Time.deltaTime;
            }
            else
            {
                if (RandomPing)
                {
                    nextTime = Randomer.Range(RandomLevel - randomOffset, RandomLevel + randomOffset) * 0.001f;
                }

                // 发送消息
                Client.Update();
                while (msgs.Count > 0)
                {
                    var quqe = msgs.Dequeue();
                    Client.SendAction(quqe.message, quqe.time);
                }
            }

            // Client.Delay is in ticks; for example, 500000 ticks is 50 ms.
            delay = (float)TimeSpan.FromTicks(Client.Delay).TotalMilliseconds;

            timeTotal += Time.deltaTime;

            // Samples once a second: ReceiveSize going from 10240 to 12288 gives PerS and speed of
            // 2048 bytes. timeTotal resets to 0, dropping any leftover fraction.
            if (timeTotal >= 1)
            {
                PerS = Client.ReceiveSize - lastTotal;
                timeTotal = 0;
                lastTotal = (float)Client.ReceiveSize;
                totalSize = (float)(Client.SentSize + Client.ReceiveSize);
                speed = PerS;
            }
        }

        // The target marker is cleared each frame and shown only for a boss enemy that lies
        // outside the viewport (with a 0.01 margin on each side), pointing at the boss position.
        if (XSingleton<WorldView>.Singleton.mainUnitView != null)
        {
            XSingleton<WorldView>.Singleton.mainUnitView.ShowTargetPos(null);

            if (XSingleton<WorldView>.S.mainEnemyUnitView != null
                && XSingleton<WorldView>.S.mainEnemyUnitView.IsBoss)
            {
                var pos = Camera.main.WorldToViewportPoint(XSingleton<WorldView>.S.mainEnemyUnitView.transform.position);
                if (!new Rect(-0.01f, -0.01f, 1.02f, 1.02f).Contains(pos))
                {
                    XSingleton<WorldView>.Singleton.mainUnitView.ShowTargetPos(XSingleton<WorldView>.S
                        .mainEnemyUnitView.transform.position);
                }
            }
        }

        if (ViewPlayer.Active)
        {
            float remainTime = 0;
            // The playback clock advances by unscaled frame time, while the world clock below uses
            // scaled time.
            ViewPlayer.UpdateSyncFrame(Time.unscaledDeltaTime, out remainTime);
        }
        XSingleton<WorldView>.S.TickTime(Time.deltaTime);

        // At most 10 due notifies are applied per frame, and later ones wait for the next frame.
        // Reading stops at the first queued notify whose time is still ahead.
        int maxLoop = 0;
        while (ViewPlayer.PlaySequences.Count > 0 && maxLoop < 10)
        {
            NotifySequence seq = ViewPlayer.PlaySequences.Peek();
            if (ViewPlayer.PlayTime < seq.time)
            {
                break;
            }

            maxLoop++;

            ViewPlayer.PlaySequences.Dequeue();

            if (!TryToSyncNotify(seq.notify))
            {
                JDRDebug.Log("NO Handle:" + JsonTool.Serialize(seq.notify));
            }
        }

        XSingleton<WorldView>.S.Tick();

        // Steps the loader once per tick; when MoveNext returns false, the coroutine has ended and
        // is dropped.
        if (loadWork != null && !loadWork.MoveNext())
        {
            loadWork = null;
        }
    }

    // 请求初始化数据
    private void DoLogin()
    {
        // Sends the user, hero and proto version; only a success code sets Success through
        // LoginSucces.
        var request = Client.CreateRequest<Proto.C2M_Login, Proto.M2C_Login>();
        request.RequestMessage.UserID = userid;
        request.RequestMessage.HeroID = heroID;
        request.RequestMessage.version = Proto.ProtoTool.GetVersion();
        request.OnCompleted = (su, r) =>
        {
            if (r.Code == Proto.ErrorCode.Success)
            {
                // 登陆成功
                LoginSucces();
            }
        };
        request.SendRequest();
    }

    /// <summary>
    /// Loads the scene named by dungeon config entry 7000, or the default name when that entry is
    /// missing. It then adds the camera and page scenes, waiting for each load to finish and
    /// releasing its SceneContainer cache afterward.
    /// </summary>
    IEnumerator Loader()
    {
        string levelName = "FieldForestRaid3";
        int dunID = 7000;
        Dungeon_config dunCfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
        if (dunCfg != null)
        {
            levelName = dunCfg.Background;
        }

        SceneContainer.single.Get(levelName, "field/");
        // The first load uses single mode and replaces the open scenes, so the two that follow
        // must be additive.
        AsyncOperation loader = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
        while (!loader.isDone) yield return null;
        SceneContainer.single.RemoveCache(levelName, "field/");

        SceneContainer.single.Get("FieldCamera", "field/");
        AsyncOperation loader2 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("FieldCamera", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!loader2.isDone) yield return null;
        SceneContainer.single.RemoveCache("FieldCamera", "field/");


        SceneContainer.single.Get("JDRPagePlay", string.Empty);
        AsyncOperation loader3 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("JDRPagePlay", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!loader3.isDone) yield return null;
        SceneContainer.single.RemoveCache("JDRPagePlay", string.Empty);

        // The world is initialised and Per created only after all three scenes are loaded, and
        // perception notifies need Per.
        XSingleton<WorldView>.S.InitAfterLoadScene(dunID);
        Per = ((IWorldView)XSingleton<WorldView>.S).CreatePerView() as JDRWorldPerceptionView;

        // Waits one more frame before setting the account UID and completing the loading page.
        yield return null;

        XSingleton<WorldView>.Singleton.AccountUID = userid;
        if (null != PageLoading.obj)
        {
            PageLoading.obj.CompleteLoading();
        }
    }

    /// <summary>
    /// A positive realTime is kept, and zero or negative uses the world's current real time; for
    /// example, 0 with now.Realtime 12.5 stores 12.5.
    /// </summary>
    private void AddBufferMessage(Proto.ISerializerable msg, float realTime = 0)
    {
        ActionMessageQueue action = new ActionMessageQueue()
        {
            message = msg,
            time = realTime > 0 ? realTime : XSingleton<WorldView>.S.now.Realtime
        };
        msgs.Enqueue(action);
    }

    public override void AddMessage(Proto.ISerializerable action, float action_time = 0f)
    {
        AddBufferMessage(action, action_time);
    }
}
