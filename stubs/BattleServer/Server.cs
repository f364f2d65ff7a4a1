// Stand-in for the game's battle server (XNet, 004_Proto messages) on stubs/XNet's SocketServer:
// the dev server of the test panel's Connect (NotifyGate: login, rooms, start, join, view, replay)
// and the battle rooms of RoomNotifyGate, which a match server opens with OpenRoom. Each room runs
// its battle on 003's WorldState (Room.cs). Call Update from one thread (the host's frame loop, or
// Program's loop when the server runs alone).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Proto;
using TalnoTec.IXRANOWorld.CommonData;
using XNet.Libs.Net;

namespace BattleServer
{
    /// <summary>The keys a match server hands its players for one room (RoomNotifyGate's roomUID, session and user keys).</summary>
    public class RoomKeys
    {
        public int RoomUID;
        public string SessionKey;
        /// <summary>Each player's user key, by account id.</summary>
        public Dictionary<long, string> UserKeys = new Dictionary<long, string>();
    }

    public class Server : IDisposable
    {
        /// <summary>The dungeon of the test panel's rooms: NotifyGate loads dungeon 7000's level.</summary>
        const int DevDunID = 7000;

        readonly SocketServer socket = new SocketServer();
        readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        readonly Dictionary<int, MapRoom> waiting = new Dictionary<int, MapRoom>();
        readonly Dictionary<ServerConnection, C2M_Login> logins = new Dictionary<ServerConnection, C2M_Login>();
        readonly Dictionary<ServerConnection, Room> roomOf = new Dictionary<ServerConnection, Room>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Random random = new Random();
        double last;
        int lastIndex;

        public int Port { get { return socket.Port; } }

        public void Start(IPAddress address, int port)
        {
            socket.OnRequest = Answer;
            socket.OnAction = (c, action, time) => { Room room; if (roomOf.TryGetValue(c, out room)) room.Action(c, action); };
            socket.OnDisconnected = c => { logins.Remove(c); Room room; if (roomOf.TryGetValue(c, out room)) room.Clients.Remove(c); roomOf.Remove(c); };
            socket.Start(address, port);
        }

        public void Dispose() { socket.Dispose(); }

        /// <summary>
        /// Opens a battle room, as a match server does when it has matched its players:
        ///   RoomKeys keys = server.OpenRoom(dunID, players);
        /// players: each fighter's account, level, nick, camp (1 or 2) and units (JUnitInfo rows of
        /// its heroes). Each client then gets JDRAppliaction.PrepareBattle(ip, port, dunID,
        /// keys.RoomUID, keys.SessionKey, keys.UserKeys[account]); the battle starts when every
        /// player's scene is ready and ends with Notify_PerBattleResult (Results on the room).
        /// events: the level's field events of a dungeon with monsters (its enemies' places).
        /// The server is a plain object: a match server may Start one at its own port and call
        /// Update from the thread that runs the client's frames (003's tables are shared in a
        /// process), or use the host's (Host.Run.Battle, started with the test panel).
        /// </summary>
        public RoomKeys OpenRoom(int dunID, List<RoomPlayer> players, List<Proto.FieldEvent> events = null)
        {
            var keys = new RoomKeys { RoomUID = ++lastIndex, SessionKey = Key() };
            foreach (RoomPlayer p in players)
                keys.UserKeys[p.AccountID] = p.UserKey = Key();
            rooms[keys.RoomUID] = new Room(keys.RoomUID, dunID, keys.SessionKey, players, events);
            return keys;
        }

        /// <summary>The room of a RoomUID (null when none); its Results are set once its battle ends.</summary>
        public Room this[int roomUID] { get { Room r; return rooms.TryGetValue(roomUID, out r) ? r : null; } }

        string Key() { return random.Next().ToString("x8") + random.Next().ToString("x8"); }

        /// <summary>Takes what arrived, runs each started room by the time passed, sends what they produced.</summary>
        public void Update()
        {
            socket.Update();
            double now = clock.Elapsed.TotalSeconds;
            float dt = (float)Math.Min(now - last, 0.1);
            last = now;
            foreach (Room room in rooms.Values.ToList())
                room.Tick(dt);
        }

        ISerializerable Answer(ServerConnection c, ISerializerable request)
        {
            C2M_Login login;
            logins.TryGetValue(c, out login);
            switch (request)
            {
                case C2M_Login r:
                    if (r.version != ProtoTool.GetVersion()) return new M2C_Login { Code = ErrorCode.VersionError };
                    logins[c] = r;
                    return new M2C_Login { Code = ErrorCode.OK };
                case C2M_BeginRoomLogin r:
                    {
                        if (r.version != ProtoTool.GetVersion()) return new M2C_BeginRoomLogin { Code = ErrorCode.VersionError };
                        Room room = this[r.SimulaterIndex];
                        if (room == null) return new M2C_BeginRoomLogin { Code = ErrorCode.ERR_Not_InRoomSimulater };
                        RoomPlayer p = room.Players.FirstOrDefault(x => x.AccountID == r.AccountID);
                        if (p == null) return new M2C_BeginRoomLogin { Code = ErrorCode.ERR_RoomLogin_NotRegist };
                        if (r.SessionKey != room.SessionKey || r.UserKey != p.UserKey) return new M2C_BeginRoomLogin { Code = ErrorCode.ERR_RoomLogin_LoginKeyInvalid };
                        logins[c] = new C2M_Login { UserID = r.AccountID, SessionKey = r.SessionKey, version = r.version };
                        roomOf[c] = room;
                        return new M2C_BeginRoomLogin { Code = ErrorCode.OK };
                    }
                case C2M_GetMapRoom r:
                    return new M2C_GetMapRoom { Code = ErrorCode.OK, Rooms = waiting.Values.ToList() };
                case C2M_GetAllRoom r:
                    return new M2C_GetAllRoom { Code = ErrorCode.OK, SimulaterIndexs = rooms.Keys.ToList() };
                case C2M_CreateRoom r:
                    {
                        if (login == null) return new M2C_CreateRoom { Code = ErrorCode.LoginFailure };
                        var map = new MapRoom { RoomID = ++lastIndex, MaxPlayer = 2, NowPlayer = 1, Users = new List<long> { login.UserID } };
                        waiting[map.RoomID] = map;
                        return new M2C_CreateRoom { Code = ErrorCode.OK, Room = map };
                    }
                case C2M_JoinMap r:
                    {
                        MapRoom map;
                        if (login == null) return new M2C_JoinMap { Code = ErrorCode.LoginFailure };
                        if (!waiting.TryGetValue(r.MapIndex, out map)) return new M2C_JoinMap { Code = ErrorCode.NoFoundSimluaterIndex };
                        if (map.Users.Contains(login.UserID) || map.NowPlayer >= map.MaxPlayer) return new M2C_JoinMap { Code = ErrorCode.JoinSimulater };
                        map.Users.Add(login.UserID);
                        map.NowPlayer = map.Users.Count;
                        Console.WriteLine("battle server: account " + login.UserID + " joins room " + map.RoomID);
                        return new M2C_JoinMap { Code = ErrorCode.OK };
                    }
                case C2M_StartRoom r:
                    {
                        MapRoom map;
                        if (login == null) return new M2C_StartRoom { Code = ErrorCode.LoginFailure };
                        if (!waiting.TryGetValue(r.RoomIndex, out map) || !map.Users.Contains(login.UserID)) return new M2C_StartRoom { Code = ErrorCode.NoFoundSimluaterIndex };
                        waiting.Remove(map.RoomID);
                        // the room's users, each with the hero it logged in with, the first in camp 1 and the others in camp 2
                        var players = new List<RoomPlayer>();
                        var hosts = logins.Where(l => map.Users.Contains(l.Value.UserID)).ToList();
                        foreach (long user in map.Users)
                        {
                            C2M_Login l = hosts.First(h => h.Value.UserID == user).Value;
                            players.Add(new RoomPlayer { AccountID = user, Camp = (byte)(players.Count == 0 ? 1 : 2), Units = { DevUnit(l.HeroID) } });
                        }
                        var room = new Room(map.RoomID, DevDunID, string.Empty, players);
                        Console.WriteLine("battle server: room " + room.Index + " starts, accounts " + string.Join(", ", map.Users));
                        rooms[room.Index] = room;
                        foreach (var h in hosts)
                        {
                            roomOf[h.Key] = room;
                            h.Key.RunTask(new Task_M2C_StartRoom { SimulaterIndex = room.Index });
                        }
                        return new M2C_StartRoom { Code = ErrorCode.OK, SimulaterIndex = room.Index };
                    }
                case C2M_ViewSimulater r:
                    {
                        Room room = this[r.Index];
                        if (room == null) return new M2C_ViewSimulater { Code = ErrorCode.NoFoundSimluaterIndex, UserID = new List<long>() };
                        roomOf[c] = room;
                        return new M2C_ViewSimulater { Code = ErrorCode.OK, UserID = room.Players.Select(p => p.AccountID).ToList() };
                    }
                case C2M_IsSceneReady r:
                    {
                        Room room;
                        if (!roomOf.TryGetValue(c, out room) || room.Index != r.BattleIndex) return new M2C_IsSceneReady { Code = ErrorCode.NoFoundSimluaterIndex };
                        long account = login != null && room.Players.Any(p => p.AccountID == login.UserID) ? login.UserID : 0;
                        room.Ready(c, account);
                        return new M2C_IsSceneReady { Code = ErrorCode.OK };
                    }
                case C2M_GetRecordData r:
                    {
                        // the record of a room by its index; an unknown name gets an empty record, which the client's Recorder plays as nothing
                        int index;
                        Room room = int.TryParse(r.FileName, out index) ? this[index] : null;
                        return new M2C_GetRecordData { Data = room != null ? room.Record.ToArray().ToList() : new List<byte>() };
                    }
            }
            return null;
        }

        /// <summary>The test panel's hero: its unit row at grade 1, step 1, its skills at level 1.</summary>
        static JUnitInfo DevUnit(int heroID)
        {
            var info = new JUnitInfo { m_sUnitID = (short)heroID, m_nUnitUID = heroID, m_byUnitGrade = 1, m_byUpgStep = 1 };
            for (int i = 0; i < 5; i++) info.m_listSkillLv.Add(1);
            return info;
        }
    }
}
