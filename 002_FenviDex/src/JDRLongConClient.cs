/*
 * Manages one reconnecting socket connection to the selected server for a given server type.
 * Connect looks up that server's address, builds a USocketClient with a LongConMsgHandler
 * registered for LongConMsg traffic, and makes a first attempt. A successful connection marks the
 * client engaged and calls Login on the first attempt or ReConnectLogin on later ones. OnTick must
 * be called regularly: it pumps the socket while connected and retries a dropped engaged
 * connection at most every 5 seconds. OnExit disconnects and clears Client so that Connect can run
 * again.
 */
using UnityEngine;
using XNet.Libs.Net;
using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Net.Sockets;
using JEvtSys;
using JDRModel;

public abstract class JDRLongConClient
{
    public Info.ServerType Type;
    private string ip;
    private int port;
    protected string loginKey;

    protected float lastTryReConnectTime;
    protected bool isEngaged;
    protected XNet.Libs.Net.USocketClient Client;


    /// <summary>
    /// Reports 999 at once when not connected; otherwise installs a one-shot OnPingCompleted
    /// handler that clears itself after passing on the delay.
    /// </summary>
    public void GetPing(Action<float> callBack)
    {
        if (Client != null && Client.IsConnect)
        {
            Client.Ping();
            Client.OnPingCompleted = (sender, args) =>
            {
                callBack(args.DelayMillisecond);
                Client.OnPingCompleted = null;
            };
        }
        else
        {
            callBack(999);
        }
    }

    /// <summary>
    /// Returns false if a client already exists or no server entry matches the selected server ID
    /// and Type; an empty host from getIPType falls back to the configured IP.
    /// </summary>
    public bool Connect()
    {
        if (Client != null)
            return false;
        
        Info.OtherServerInfo serverInfo = Info.GetOtherServerInfoByID(Info._nSelectServerID, Type);
        if (serverInfo == null)
            return false;       // 没有服务器
        ip = serverInfo.IP;
        port = serverInfo.Port;
        
        AddressFamily addressFamily = AddressFamily.InterNetwork;
        string hostIP = string.Empty;
        
        PlatformInterface.Instance.getIPType(serverInfo.IP, port.ToString(), out hostIP, out addressFamily);
        if (string.IsNullOrEmpty(hostIP))
        {
            hostIP = ip;
        }
        IPAddress ipAddress = IPAddress.Parse(hostIP);

        Client = new USocketClient(ipAddress, port);
        Client.UsePing(usePing);

        LongConMsgHandler handler = new LongConMsgHandler(this);
        Client.RegisterHandler(MessageClass.LongConMsg, handler);
        
        TryConnect(true);

        return true;
    }

    /// <summary>
    /// The address is resolved again on each attempt. The time stamp set here spaces OnTick's
    /// retries. A failed attempt leaves isEngaged unchanged, so if the first attempt fails OnTick
    /// never retries.
    /// </summary>
    private void TryConnect(bool bFirst)
    {
        if (Client == null)
            return;
        
        lastTryReConnectTime = Time.realtimeSinceStartup;               
        AddressFamily addressFamily = AddressFamily.InterNetwork;
        string hostIP = string.Empty;
        
        PlatformInterface.Instance.getIPType(ip, port.ToString(), out hostIP, out addressFamily);
        
        if (string.IsNullOrEmpty(hostIP))
        {
            hostIP = ip;
        }

        IPAddress ipAddress = IPAddress.Parse(hostIP);
        
        Client.ResetRemoteIP(ipAddress, port);
        Client.Connect();

        JDRDebug.Log(GetType() + " TryConnect --- " + (bFirst ? "First" : "Not First"));
        PageMgr.BlockUI(true);

        Client.OnConnectCompleted = (object s, XNet.Libs.Net.ConnectCommpletedArgs e) =>
        {
            PageMgr.BlockUI(false);
            if (!e.Success)
            {
                return;
            }
            ConnectCompleted();
            isEngaged = true;
			
            if (bFirst)
            {
                Login();
            }
            else
            {
                ReConnectLogin();
            }
        };

    }
    public void OnExit()
    {
        if (Client != null)
        {
            GameDebug.Log(GetType() + " Socket Closed ");
            isEngaged = false;
            Client.Disconnect();
            Client = null;
            PageMgr.BlockUI(false);
        }
    }

    /// <summary>
    /// Example: if the last attempt was at 10.0s and the socket is down, nothing happens at 14s and
    /// a retry starts after 15s. While engaged and disconnected, Client.Update is skipped.
    /// </summary>
    public void OnTick()
    {
        if (Client != null)
        {
            if (isEngaged && !Client.IsConnect)
            {
                if (Time.realtimeSinceStartup - lastTryReConnectTime > 5)
                {
                    TryConnect(false);
                }
            }
            else
            {
                Client.Update();
            }
        }
    }

    public bool IsConnected
    {
        get { return Client != null && Client.IsConnect; }
    }

    protected abstract void Login();    
    protected abstract void ConnectCompleted();
    
    public abstract void Dispatch(Message message);
    public abstract void ReConnectLogin();

    #region batch message
    /// <summary>
    /// Read only in Connect, so subclasses must set it before calling Connect.
    /// </summary>
    protected bool usePing = true;

    protected virtual void ProcessInit()
    {
    }

    /// <summary>
    /// The event ID travels in Flag, which LongConMsgHandler switches on.
    /// </summary>
    protected Message TaskMessage(int eventID)
    {
        Message msg = new Message();
        msg.Class = MessageClass.LongConMsg;
        msg.Flag = (int)eventID;
        return msg;
    }

    /// <summary>
    /// Every buffer starts with the account UID; callers append their own fields after it.
    /// </summary>
    protected JEventBuff TaskBuff()
    {
        JEventBuff eventBuff = new JEventBuff();
        eventBuff.Put(Info.jAccountInfo.m_nAccountUID);
        return eventBuff;
    }
    /// <summary>
    /// Events listed here block the UI after sending; LongConMsgHandler unblocks it on the next
    /// incoming message.
    /// </summary>
    protected HashSet<int> needBlockUIEvents = new HashSet<int>();
    protected void AddNeedBlockUIEvent(EEventID eventID)
    {
        if (!needBlockUIEvents.Contains((int)eventID))
        {
            needBlockUIEvents.Add((int)eventID);
        }
    }

    /// <summary>
    /// While disconnected, the message is dropped rather than queued. If engaged, a reconnect
    /// starts immediately, bypassing OnTick's 5-second spacing.
    /// </summary>
    protected void SendTaskMessage(JEventBuff newBuff, EEventID eventID)
    {
        if (Client == null)
            return;

        if (!Client.IsConnect)
        {
            if (isEngaged)
                TryConnect(false);
            return;
        }
        Message message = TaskMessage((int)eventID);
        // Size is the byte count of the buffer.
        message.Size = newBuff.m_listBuff.Count;
        message.Content = newBuff.m_listBuff.ToArray();
        Client.SendMessage(message);
        if (needBlockUIEvents.Contains((int)eventID))
            PageMgr.BlockUI(true);
    }
    #endregion    
}
