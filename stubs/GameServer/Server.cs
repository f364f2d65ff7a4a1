// Stand-in for the game server (login and town server) at the server list's "T" port: TCP on
// 127.0.0.1, the frame JNetClient.Send/Receive write and read (a short length counting itself, then
// the packet AES of UtilSys.JUtil over the header and body), one reply frame for each request. The
// handlers (Handlers/*.cs, one file a feature group) compute each answer from the request, the
// account and the config rows; a request no handler takes still gets one reply of its id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using JEvtSys;
using UtilSys;

namespace GameServer
{
    /// <summary>Marks a handler: the request id it answers.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class HandlesAttribute : Attribute
    {
        public readonly EEventID Id;
        public HandlesAttribute(EEventID id) { Id = id; }
    }

    /// <summary>One request and its reply, as a handler sees them.</summary>
    public sealed class Request
    {
        public EEventID Id;
        public JEventBuff In;
        public JEventBuff Out = new JEventBuff();
        public JError Error = JError.eFRET_OK;
        public EEventID ReplyId;
        public Account Account;
        public Accounts Accounts;
        /// <summary>The quest-done map (quest id -> state) that rides on this reply.</summary>
        public Dictionary<short, byte> QuestDone = new Dictionary<short, byte>();
        /// <summary>The header's UID and auth code, as the client sent them.</summary>
        public long Uid;
        public short AuthCode;
        public Server Server;
    }

    static partial class Handlers
    {
    }

    public sealed class Server : IDisposable
    {
        static readonly Dictionary<EEventID, Action<Request>> s_Handlers = FindHandlers();

        readonly TcpListener m_Listener;
        readonly object m_Lock;
        Thread m_Thread;
        volatile bool m_Stop;

        public int Port { get; }
        public readonly Accounts Accounts;
        /// <summary>Every request id handled, in order (for the console log and tests).</summary>
        public readonly List<EEventID> Requests = new List<EEventID>();
        public static Action<string> Log = s => Console.WriteLine(s);

        /// <summary>A server at the port, keeping its accounts in the store (shared by servers of one run).</summary>
        public Server(int port, Accounts accounts)
        {
            Port = port;
            Accounts = accounts;
            m_Lock = accounts;
            m_Listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Accept) { IsBackground = true, Name = "GameServer " + Port };
            m_Thread.Start();
        }

        public void Dispose()
        {
            m_Stop = true;
            try { m_Listener.Stop(); } catch (Exception) { }
        }

        static Dictionary<EEventID, Action<Request>> FindHandlers()
        {
            var map = new Dictionary<EEventID, Action<Request>>();
            foreach (MethodInfo m in typeof(Handlers).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (HandlesAttribute h in m.GetCustomAttributes<HandlesAttribute>())
                    map[h.Id] = (Action<Request>)Delegate.CreateDelegate(typeof(Action<Request>), m);
            return map;
        }

        void Accept()
        {
            while (!m_Stop)
            {
                TcpClient client;
                try { client = m_Listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte[] frame;
                    while ((frame = ReadFrame(stream)) != null)
                    {
                        byte[] reply = Handle(frame);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        // a frame: the length (short, counting itself), then the encrypted data
        static byte[] ReadFrame(Stream s)
        {
            byte[] head = ReadExactly(s, 2);
            if (head == null) return null;
            int len = BitConverter.ToInt16(head, 0);
            return ReadExactly(s, len - 2);
        }

        static byte[] ReadExactly(Stream s, int n)
        {
            var buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0) return null;
                got += r;
            }
            return buf;
        }

        /// <summary>One request frame's data in, one reply frame out.</summary>
        byte[] Handle(byte[] data)
        {
            JUtil.DecryptData(data, out byte[] plain);
            var buff = new JEventBuff(plain);
            short id = 0, version = 0;
            int no = 0;
            long uid = 0;
            JShort auth = (JShort)(short)0;
            var body = new JEventBuff();
            buff.Get(ref id).Get(ref no).Get(ref version).Get(ref uid).Get(ref auth).Get(ref body);
            if (body.m_bIsCompress) body.Decompress();

            var r = new Request
            {
                Id = (EEventID)id, In = body, ReplyId = ReplyOf((EEventID)id),
                Uid = uid, AuthCode = auth, Accounts = Accounts, Server = this,
            };
            lock (m_Lock)
            {
                Requests.Add(r.Id);
                r.Account = Accounts.Named(uid, auth);
                if (s_Handlers.TryGetValue(r.Id, out Action<Request> handler))
                {
                    try { handler(r); }
                    catch (Exception e)
                    {
                        Log("GameServer: " + r.Id + " failed: " + e);
                        r.Out = new JEventBuff();
                        r.Error = JError.eFRET_SERVER_ERROR;
                    }
                }
                else Log("GameServer: no handler for " + r.Id + ", empty " + r.ReplyId);
                Accounts.Save();
            }

            if (r.Out.m_listBuff.Count > 100) r.Out.Compress(false);
            var reply = new JEventBuff();
            reply.Put((short)(int)r.ReplyId).Put((short)(int)r.Error).Put(r.QuestDone).Put(r.Out);
            byte[] enc = JUtil.EncryptData(reply.m_listBuff.ToArray());
            var frame = new byte[enc.Length + 2];
            BitConverter.GetBytes((short)(enc.Length + 2)).CopyTo(frame, 0);
            enc.CopyTo(frame, 2);
            return frame;
        }

        /// <summary>The reply id of a request: the client's own pairing, then the few the naming misses.</summary>
        public static EEventID ReplyOf(EEventID request)
        {
            if (s_Misses.TryGetValue(request, out EEventID known)) return known;
            string name = request.ToString();
            string reply = name.EndsWith("_REQ") ? name.Substring(0, name.Length - 4) + "_ACK"
                : name.EndsWith("_C2S") ? name.Substring(0, name.Length - 4) + "_S2C" : null;
            if (reply != null && Enum.TryParse(reply, out EEventID id) && s_ClientReplies.Contains((int)id)) return id;
            return request;
        }

        // the reply ids the client registers handlers under (JMSG_ALL_PIDS)
        static readonly HashSet<int> s_ClientReplies = new HashSet<int>(typeof(JMSG_ALL_PIDS)
            .GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (int)f.GetValue(null)));

        // pairs the naming misses: request -> the reply the client waits for
        static readonly Dictionary<EEventID, EEventID> s_Misses = new Dictionary<EEventID, EEventID>
        {
            { EEventID.LJQuestGetInfo_C2S, EEventID.eQuestList_ACK },
            { EEventID.eEventList_REQ, EEventID.eActivityList_ACK },
        };
    }
}
