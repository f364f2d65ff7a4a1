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
    }

    static partial class Handlers
    {
    }

    public sealed class Server : IDisposable
    {
        public static Action<string> Log = s => Console.WriteLine(s);
        static readonly Dictionary<EEventID, Action<Request>> s_Handlers = FindHandlers();

        readonly TcpListener m_Listener;
        readonly object m_Lock;
        Thread m_Thread;
        volatile bool m_Stop;

        public int Port { get; }
        public readonly Accounts Accounts;

        /// <summary>A server at the port, keeping its accounts in the store (shared by servers of one run).</summary>
        public Server(int port, Accounts accounts)
        {
            Port = port;
            Accounts = accounts;
            m_Lock = accounts;
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            // the moved ports lie among the system's ephemeral ones: a closed connection's
            // TIME_WAIT on the port must not keep the server from listening there
            m_Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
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
                {
                    if (map.ContainsKey(h.Id)) Log("GameServer: two handlers for " + h.Id + ": " + map[h.Id].Method.Name + " and " + m.Name + " (the last is kept)");
                    map[h.Id] = (Action<Request>)Delegate.CreateDelegate(typeof(Action<Request>), m);
                }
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
                    while (true)
                    {
                        byte[] request = ReadFrame(stream);
                        Thread.Sleep(100);   // a mobile network's round trip: the first town load's Bridge is up before the activity list's reply (JNetClient.MarketReplies.cs), as it is with a real server
                        byte[] reply = Handle(request);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        // a frame: the length (short, counting itself), then the encrypted data; the end of the
        // stream is an EndOfStreamException (an IOException)
        static byte[] ReadFrame(Stream s)
        {
            var head = new byte[2];
            s.ReadExactly(head);
            var data = new byte[BitConverter.ToInt16(head, 0) - 2];
            s.ReadExactly(data);
            return data;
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
                Accounts = Accounts,
            };
            lock (m_Lock)
            {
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
                else
                {
                    Log("GameServer: no handler for " + r.Id + ", empty " + r.ReplyId);
                    EmptyReply(r);
                }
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

        // an unhandled request's reply: the client's message class of the reply id, as a new one
        // (no rows, zeros) serializes it, where there is such a class; else an empty body
        static void EmptyReply(Request r)
        {
            string name = r.ReplyId.ToString();
            string bare = name.StartsWith("LJ") ? name.Substring(2) : name.StartsWith("e") ? name.Substring(1) : name;
            foreach (string n in new[] { bare, "LJ" + bare, bare.Replace("_ACK", "_S2C"), "LJ" + bare.Replace("_ACK", "_S2C") })
            {
                Type t = typeof(JClass.Structure).Assembly.GetType(n);
                if (t == null || !typeof(JClass.Structure).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) continue;
                try { ((JClass.Structure)Activator.CreateInstance(t)).Serialize(r.Out); }
                catch (Exception) { r.Out = new JEventBuff(); }
                return;
            }
        }

        /// <summary>
        /// The reply id of a request: the reply the client's own code pairs with it (JEventAck's
        /// table, or the naming X_REQ -> X_ACK, X_C2S -> X_S2C, XCmd -> XResultCmd) among the ids
        /// it registers handlers under (JMSG_ALL_PIDS), else the few pairs that naming misses.
        /// </summary>
        public static EEventID ReplyOf(EEventID request)
        {
            if (s_Misses.TryGetValue(request, out EEventID known)) return known;
            EEventID pair = JEventAck.GetAckID(request);
            string name = request.ToString();
            string named = name.EndsWith("_REQ") ? name.Substring(0, name.Length - 4) + "_ACK"
                : name.EndsWith("_C2S") ? name.Substring(0, name.Length - 4) + "_S2C"
                : name.EndsWith("Cmd") ? name.Substring(0, name.Length - 3) + "ResultCmd" : null;
            EEventID byName = EEventID.eDefault;
            bool hasNamed = named != null && Enum.TryParse(named, out byName);
            if (pair != EEventID.eDefault && s_ClientReplies.Contains((int)pair)) return pair;
            if (hasNamed && s_ClientReplies.Contains((int)byName)) return byName;
            if (pair != EEventID.eDefault) return pair;
            return hasNamed ? byName : request;
        }

        // the reply ids the client registers handlers under (JMSG_ALL_PIDS and its JMSG_ALL_PIDS_* groups)
        static readonly HashSet<int> s_ClientReplies = new HashSet<int>(typeof(JMSG_ALL_PIDS).Assembly.GetTypes()
            .Where(t => t.Name.StartsWith("JMSG_ALL_PIDS"))
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).Select(f => (int)f.GetValue(null)));

        // pairs the naming misses: request -> the reply the client registers a handler for
        static readonly Dictionary<EEventID, EEventID> s_Misses = new Dictionary<EEventID, EEventID>
        {
            { EEventID.LJQuestGetInfo_C2S, EEventID.eQuestList_ACK },
            { EEventID.LJQuestGetAward_C2S, EEventID.eQuestReward_ACK },
            { EEventID.LJQuestGuide_C2S, EEventID.eQuestGuideFinish_ACK },
            { EEventID.LJStoryChoose_C2S, EEventID.eQuestStoryChoose_S2C },
            { EEventID.eEventList_REQ, EEventID.eActivityList_ACK },
            { EEventID.e3V3_GetInfo_C2S, EEventID.eLJGet3v3Info_S2C_ACK },
            { EEventID.eDunDevilRemainSec_C2S, EEventID.eDunEvilGetRemainSec_ACK },
            { EEventID.eDunKillDevilStart_REQ, EEventID.eDunDevilStart_ACK },
            { EEventID.eDunKillDevilFinish_REQ, EEventID.eDunDevilFinish_ACK },
            { EEventID.eDunKillDevilInfo_C2S, EEventID.eDunEvilHarmRankList_ACK },
            { EEventID.eDunKillDevilRankList_REQ, EEventID.eDunEvilRankList_ACK },
            { EEventID.eDunGoddessRankList_C2S, EEventID.eGetGodnessRankInfo_ACK },
            { EEventID.eDunGoddessGetReward_C2S, EEventID.eGetGodnessRankReward_ACK },
            { EEventID.eGetPersonalEquipList_C2S, EEventID.ePersonalEquipBag_ACK },
            { EEventID.eSellPersonalEquip_C2S, EEventID.eSellExclusiveEquip_ACK },
            { EEventID.eGuildUpViceChairman_REQ, EEventID.eGuildUpVoiceChairman_ACK },
            { EEventID.LJGuildSignCmd, EEventID.eGuildSignOn_ACK },
            { EEventID.LJGuildGetInfoById_C2S, EEventID.eGetGuildInfoById_ACK },
            { EEventID.LJAccountGradeLevelUp_C2S, EEventID.eAccountGradeUp_ACK },
            { EEventID.LJGetAccountGradeInfo_C2S, EEventID.eAccountGradeInfoGet_ACK },
            { EEventID.LJGetAccountDetail_C2S, EEventID.eGetFriendDetail_ACK },
            { EEventID.LJBloodBrotherDissolve_C2S, EEventID.eDissolveBloodTeam_S2C },
            { EEventID.eBoss_KinghtInfo_C2S, EEventID.eRequestKinghtInfo_ACK },
            { EEventID.eBoss_TyrantInfo_C2S, EEventID.eRequestTyrantInfo_ACK },
            { EEventID.TestAddItem_C2S, EEventID.eALL_GM },
        };
    }
}
