/*
 * Keeps a socket connection to a match server for one dungeon type and turns task events into
 * outgoing messages. Connect picks the server category from Type, builds the USocketClient,
 * registers a MsgHandler for task messages and starts TryConnect. Once the socket connects, the
 * subclass Login or ReConnectLogin runs. OnTick must be called every frame: it pumps the client
 * and, while engaged but disconnected, retries at most once per five seconds. Incoming task
 * messages go through MsgHandler, which unblocks the UI, handles error and login-key events itself
 * and passes the rest to Dispatch.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using XNet.Libs.Net;
using System.Collections.Generic;
using Proto;
using JDRModel;
using JEvtSys;
using UnityEngine;

public abstract class JDRMatchClient
{
    /// <summary>
    /// Chooses which server category Connect looks up, so it has to be set before Connect is
    /// called.
    /// </summary>
    public JDict.EDunType Type = JDict.EDunType.eNone;

    private string ip;
    private int port;

    /// <summary>
    /// Event IDs whose sends block the UI. MsgHandler.Handle unblocks on any incoming message, not
    /// only on the matching reply.
    /// </summary>
    protected HashSet<int> needBlockUIEvents = new HashSet<int>();
    /// <summary>
    /// Time of the last TryConnect, which OnTick uses to space retries five seconds apart.
    /// </summary>
    protected float lastTryReConnectTime = 0;
    /// <summary>
    /// When non-empty, a reconnect that is not the first one calls ReConnectLogin instead of Login.
    /// </summary>
    protected string loginKey = null;

    protected USocketClient Client = null;
    /// <summary>
    /// Set once a connection succeeds and cleared by OnExit. OnTick retries a lost connection only
    /// while this is true.
    /// </summary>
    protected bool isEngaged = false;

    protected JDRMatchClient()
    {
    }

    /// <summary>
    /// Reports the delay through callBack. Without a connected client it reports 999 at once. The
    /// completion handler removes itself after one call, so each ping gives one result.
    /// </summary>
    public void GetPing(Action<float> callBack)
    {
        if (null != this.Client && this.Client.IsConnect)
        {
            this.Client.Ping();
            this.Client.OnPingCompleted = (object sender, PingCompletedArgs args) => 
            {
                callBack(args.DelayMillisecond);
                this.Client.OnPingCompleted = null;
            };
        }
        else
        {
            callBack(999.0f);
        }
    }

    /// <summary>
    /// Returns false when a client already exists or no server info is found. True only means an
    /// attempt started; the result arrives later in OnConnectCompleted.
    /// </summary>
    public bool Connect()
    {
        if (null != this.Client)
        {
            return false;
        }

        Info.ServerType serverType = Info.ServerType.Max;
        // Lenus and PVP3V3 map to PVP and GuildWarPVP maps to GuildWar. eBossAdventure, eTeamRaid,
        // PK, eKinght and eKingChallenge all map to BossRaid. Any other Type leaves Max.
        switch (this.Type)
        {
            case JDict.EDunType.Lenus:
            case JDict.EDunType.PVP3V3:
                serverType = Info.ServerType.PVP;
                break;
            case JDict.EDunType.GuildWarPVP:
                serverType = Info.ServerType.GuildWar;
                break;
            case JDict.EDunType.eBossAdventure:
            case JDict.EDunType.eTeamRaid:
                serverType = Info.ServerType.BossRaid;
                break;
            case JDict.EDunType.PK:
                serverType = Info.ServerType.BossRaid;
                break;
            case JDict.EDunType.eKinght:
            case JDict.EDunType.eKingChallenge:
                serverType = Info.ServerType.BossRaid;
                break;
        }
        Info.OtherServerInfo other = Info.GetOtherServerInfoByID(Info._nSelectServerID, serverType);
        if (null == other) { return false; }

        this.ip = other.IP;
        this.port = other.Port;
        {
            AddressFamily _AddressFamily = AddressFamily.InterNetwork;
            string outHost = string.Empty;
            // The platform layer may return another host string for the address. An empty result
            // falls back to the raw IP, which IPAddress.Parse then needs as a literal address.
            PlatformInterface.Instance.getIPType(other.IP, this.port.ToString(), out outHost, out _AddressFamily);
            if (string.IsNullOrEmpty(outHost))
                outHost = this.ip;
            IPAddress ipaddress = IPAddress.Parse(outHost);
            this.Client = new USocketClient(ipaddress, this.port);
        }
        MsgHandler handler = new MsgHandler(this);
        this.Client.RegisterHandler(XNet.Libs.Net.MessageClass.TaskMessage, handler);

        // With bFirst true, a successful connect always calls Login, whatever loginKey holds.
        this.TryConnect(true);
        return true;
    }

    private void TryConnect(bool bFirst)
    {
        if (null == this.Client)
        {
            return;
        }

        // The time is stamped before connecting, so OnTick's five-second spacing counts from this
        // attempt even if it fails.
        this.lastTryReConnectTime = Time.realtimeSinceStartup;
        {
            AddressFamily _AddressFamily = AddressFamily.InterNetwork;
            string outHost = string.Empty;
            PlatformInterface.Instance.getIPType(this.ip, this.port.ToString(), out outHost, out _AddressFamily);
            if (string.IsNullOrEmpty(outHost))
                outHost = this.ip;
            IPAddress ipaddress = IPAddress.Parse(outHost);
            this.Client.ResetRemoteIP(ipaddress, this.port);
        }
        this.Client.Connect();

        JDRDebug.Log(this.GetType() + " TryConnect --- " + (bFirst ? "First" : "Not First"));

        // The UI stays blocked until the connect callback fires, whether it succeeds or fails.
        PageMgr.BlockUI(true);
        // Each attempt replaces this callback, so only the latest bFirst value applies.
        this.Client.OnConnectCompleted = delegate(object s, ConnectCommpletedArgs e)
        {
            PageMgr.BlockUI(false);
            if (!e.Success)
            {
                return;
            }

            this.isEngaged = true;
            if (bFirst)
            {
                this.Login();
            }
            else
            {
                if (string.IsNullOrEmpty(this.loginKey))
                {
                    this.Login();
                }
                else
                {
                    this.ReConnectLogin();
                }
            }
        };
    }

    public void OnExit()
    {
        if (null != this.Client)
        {
            GameDebug.Log(this.GetType() + " Socket Closed ");

            this.isEngaged = false;

            // With Client null, OnTick, SendTaskMessage and TryConnect do nothing, and Connect can
            // build a new client.
            this.Client.Disconnect();
            this.Client = null;

            PageMgr.BlockUI(false);
        }
    }

    public void OnTick()
    {
        if (null != this.Client)
        {
            // Update is skipped while engaged but disconnected. Example: if the last attempt was
            // at 10.0 s, the next retry comes on the first tick after 15.0 s.
            if (this.isEngaged && false == this.Client.IsConnect)
            {
                if (Time.realtimeSinceStartup - this.lastTryReConnectTime > 5)
                {
                    this.TryConnect(false);
                }
                return;
            }
            this.Client.Update();
        }
    }

    protected abstract void Login();

    public abstract void Dispatch(Message message);
    public abstract void ReConnectLogin();
    protected virtual void ProcessInit()
    {
    }

    #region

    protected Message TaskMessage(int eventID)
    {
        return new Message() { Class = XNet.Libs.Net.MessageClass.TaskMessage, Flag = eventID };
    }

    /// <summary>
    /// Buffer that starts with the account UID; callers append the event payload after it.
    /// </summary>
    protected JEventBuff TaskBuff()
    {
        JEventBuff buff = new JEventBuff();
        buff.Put(Info.jAccountInfo.m_nAccountUID);
        return buff;
    }

    protected void AddNeedBlockUIEvent(EEventID eventID)
    {
        if (false == needBlockUIEvents.Contains((int)eventID))
        {
            needBlockUIEvents.Add((int)eventID);
        }
    }

    /// <summary>
    /// When disconnected this starts a reconnect instead, and the message is neither sent nor
    /// queued.
    /// </summary>
    protected void SendTaskMessage(JEventBuff newBuff, EEventID eventID)
    {
        if (null == this.Client)
            return;

        if (!this.Client.IsConnect)
        {
            this.TryConnect(false);
        }
        else
        {
            Message message = TaskMessage((int)eventID);
            // Size is the byte count of the buffer's contents.
            message.Size = newBuff.m_listBuff.Count;
            message.Content = newBuff.m_listBuff.ToArray();
            this.Client.SendMessage(message);
            if (needBlockUIEvents.Contains((int)eventID))
            {
                PageMgr.BlockUI(true);
            }
            GameDebug.Log("--------------------- " + this.GetType().ToString() + " SendMessage : " + eventID.ToString() + " ---------------------");
        }
    }

    #endregion
}

/// <summary>
/// Routes incoming task messages for one JDRMatchClient.
/// </summary>
public class MsgHandler : ServerMessageHandler
{
    protected JDRMatchClient client;

    public MsgHandler(JDRMatchClient _client)
    {
        this.client = _client;
    }

    public override void Handle(Message message)
    {
        JEventBuff buff = new JEventBuff();
        buff.m_listBuff = message.Content.ToList<byte>();

        // Any incoming message lifts the UI block set by SendTaskMessage or TryConnect.
        PageMgr.BlockUI(false);
        JDRDebug.Log("Handle Message : " + ((EEventID)message.Flag).ToString());
        switch ((EEventID)message.Flag)
        {
            case EEventID.eP2P_ERROR_S2C:
                LJP2PError_S2C error = new LJP2PError_S2C();
                error.Deserialize(buff);
                // These two error codes open the double-connection box. Every other code shows its
                // localized text and goes to the shared error handling.
                if (82 == error.ErrorCode || 32 == error.ErrorCode)
                {
                    PageMgr.AddDoubleConnecMsgBox();
                }
                else
                {
                    PageMgr.AddSystemMessage(STR.Get(((JError)error.ErrorCode).ToString()), string.Empty);
                    CommonFun.HandJErrorCodeEx((JEvtSys.JError)(error.ErrorCode));
                }
                break;
            case EEventID.eP2P_PVP_Update_LoginKey:
                LJPVPUpdateLoginKey_S2C bllsc = new LJPVPUpdateLoginKey_S2C();
                bllsc.Deserialize(buff);
                // The new key reaches the current application state only when that state is a
                // RoomNotifyGate; otherwise it is dropped.
                if (XSingleton<JDRAppliaction>.S.Current is RoomNotifyGate)
                {
                    (XSingleton<JDRAppliaction>.S.Current as RoomNotifyGate).SetLoginUserKey(bllsc.LoginKey);
                }
                break;
            default:
                // Every other event ID goes to the owning client's Dispatch.
                if (null != this.client)
                {
                    this.client.Dispatch(message);
                }
                break;
        }
    }

    public void StartBattle(int type, int TyrantGroupId)
    {
        
    }

    public override void Update()
    {
        base.Update();
    }
}
