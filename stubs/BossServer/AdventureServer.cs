// Stand-in for the game's boss adventure server (the XNet side of the server list's B[3]): XNet
// TaskMessages on stubs/XNet's SocketServer in JDRMatchClient's frame (the event id as the message's
// Flag, a JEventBuff body headed by the account id), as AdventureBossClient sends and reads them
// for the team raid rooms of PageAdA_* and PageTeamRaidRoomInfo. A member logs in with the account
// id and auth code of the game server stand-in's store; its party is the units it sets (they must
// be the account's). Rooms: the list of waiting rooms (paged), create for a Wanted row, enter by
// number or the first open room, ready and ping (to everyone in the room), kick by the master
// (everyone is told, the kicked one too), leave (the master's seat goes to the next member).
// Refusals go back as eP2P_ERROR_S2C with the JError code. Call Update from the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FastBuf;
using JClass;
using JEvtSys;
using XNet.Libs.Net;

namespace BossServer
{
    public partial class AdventureServer : IDisposable
    {
        class Member
        {
            public ServerConnection connection;
            public long account;
            public List<short> party = new List<short>();
            public string title = string.Empty;
            public Room room;
            public int ready;
            public int ping;
        }

        class Room
        {
            public int uid;
            public GroupWarRoomInfo info;
            public readonly List<Member> members = new List<Member>();
            public Member Master => members.Count > 0 ? members[0] : null;
        }

        readonly SocketServer socket = new SocketServer();
        readonly GameServer.Accounts accounts;
        readonly Dictionary<ServerConnection, Member> members = new Dictionary<ServerConnection, Member>();
        readonly List<Room> rooms = new List<Room>();
        int nextRoom = 1;

        public int Port { get { return socket.Port; } }

        public AdventureServer(GameServer.Accounts accounts)
        {
            this.accounts = accounts;
        }

        public void Start(IPAddress address, int port)
        {
            socket.OnMessage = Receive;
            socket.OnDisconnected = c => { Member m; if (members.TryGetValue(c, out m)) Leave(m); members.Remove(c); };
            socket.Start(address, port);
        }

        public void Dispose() { socket.Dispose(); }

        public void Update() { socket.Update(); WatchTeamFights(); }

        static void Send(ServerConnection c, EEventID id, Structure body)
        {
            var buff = new JEventBuff();
            body.Serialize(buff);
            c.Send(new Message { Class = MessageClass.TaskMessage, Flag = (int)id, Size = buff.m_listBuff.Count, Content = buff.m_listBuff.ToArray() });
        }

        static void Refuse(ServerConnection c, JError error)
        {
            Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)error });
        }

        void Receive(ServerConnection c, Message message)
        {
            if (message.Class != MessageClass.TaskMessage) return;
            var buff = new JEventBuff(message.Content);
            long account = 0;
            buff.Get(ref account);
            lock (accounts)
            {
                Member m;
                members.TryGetValue(c, out m);
                var id = (EEventID)message.Flag;
                if (id == EEventID.eBoss_Login_C2S)
                {
                    var req = new Boss_Login_C2S();
                    req.Deserialize(buff);
                    if (accounts.Named(account, req.AuthCode) == null) { Refuse(c, JError.eFRET_WRONG_AUTH_CODE); return; }
                    members[c] = new Member { connection = c, account = account };
                    BossServer.Log("BossServer: " + Nick(account) + " logs in to the adventure rooms");
                    Send(c, EEventID.eBoss_Login_S2C, new Boss_Login_S2C { Success = true, bossType = req.bossType });
                    return;
                }
                if (m == null || m.account != account) { Refuse(c, JError.eFRET_WRONG_AUTH_CODE); return; }
                switch (id)
                {
                    case EEventID.eRoomSetTeam_REQ: SetTeam(m, buff); break;
                    case EEventID.eRoomList_REQ: List(m, buff); break;
                    case EEventID.eROOM_Create_REQ: Create(m, buff); break;
                    case EEventID.eROOM_Enter_REQ:
                        {
                            var req = new AdventureRoomEnter_C2S();
                            req.Deserialize(buff);
                            m.title = req.title ?? string.Empty;
                            Enter(m, rooms.FirstOrDefault(r => r.uid.ToString() == req.roomId));
                            break;
                        }
                    case EEventID.RoomQuickEnter_REQ:
                        Enter(m, rooms.FirstOrDefault(r => !r.info.locked && r.members.Count < BossServer.Seats && m.room != r));
                        break;
                    case EEventID.eRoom_User_Update_Ready_REQ:
                        {
                            var req = new AdventureRoomReady_C2S();
                            req.Deserialize(buff);
                            if (m.room == null) { Refuse(c, JError.eFRET_ROOM_MEMBER_NOT_IN); return; }
                            m.ready = req.state;
                            foreach (Member x in m.room.members)
                                Send(x.connection, EEventID.eRoom_User_Update_Ready_ACK, new AdventureRoomReady_S2C { accountUid = m.account, state = m.ready });
                            break;
                        }
                    case EEventID.eRoom_Update_Ping_REQ:
                        {
                            var req = new AdventureRoomPing_C2S();
                            req.Deserialize(buff);
                            m.ping = req.ping;
                            foreach (Member x in m.room != null ? m.room.members : new List<Member> { m })
                                Send(x.connection, EEventID.eRoom_Update_Ping_ACK, new AdventureRoomPing_S2C { accountUid = m.account, ping = m.ping });
                            break;
                        }
                    case EEventID.eRoom_Kick_REQ:
                        {
                            var req = new AdventureRoomKick_C2S();
                            req.Deserialize(buff);
                            Member kicked = m.room != null ? m.room.members.FirstOrDefault(x => x.account == req.targetAccount) : null;
                            if (m.room == null || m.room.Master != m) { Refuse(c, JError.eFRET_ROOM_NOT_MASTER); return; }
                            if (kicked == null || kicked == m) { Refuse(c, JError.eFRET_ROOM_MEMBER_NOT_IN); return; }
                            foreach (Member x in m.room.members)
                                Send(x.connection, EEventID.eRoom_Kick_ACK, new AdventureRoomKick_S2C { targetAccount = kicked.account });
                            BossServer.Log("BossServer: " + Nick(m.account) + " kicks " + Nick(kicked.account) + " from room " + m.room.uid);
                            Remove(kicked);
                            break;
                        }
                    case EEventID.eROOM_Leave_NOT:
                        Leave(m);
                        break;
                    default:
                        if (!TeamFight(m, id, buff)) Refuse(c, JError.eFRET_ROOM_NOT_PLAY);
                        break;
                }
            }
        }

        JBossUserInfo UserInfo(Member m)
        {
            GameServer.Account a = accounts.ByUid(m.account);
            var info = new JBossUserInfo
            {
                m_nAccountUID = m.account, m_strNickTitle = m.title, m_strNick = a.Nick, m_sAccountLv = (short)a.Level,
                m_nRoomUID = m.room != null ? m.room.uid.ToString() : string.Empty, m_bReadyState = (byte)m.ready, m_nPing = m.ping,
            };
            foreach (short id in m.party)
            {
                GameServer.Unit u = a.Units.Values.FirstOrDefault(x => x.Id == id);
                if (u != null) info.m_listUnitList.Add(u.Info());
            }
            info.m_LeaderUnitID = m.party.Count > 0 ? m.party[0] : (short)-1;
            return info;
        }

        void SetTeam(Member m, JEventBuff buff)
        {
            var req = new AdventureRoomSetTeam_C2S();
            req.Deserialize(buff);
            GameServer.Account a = accounts.ByUid(m.account);
            if (req.unitIds.Count == 0 || !req.unitIds.All(id => a.Units.Values.Any(u => u.Id == id))) { Refuse(m.connection, JError.eFRET_ROOM_SET_LINEUP); return; }
            m.party = req.unitIds.ToList();
            Send(m.connection, EEventID.eRoomSetTeam_ACK, new AdventureRoomSetTeam_S2C { userInfo = UserInfo(m), currentEmployRoomCnt = rooms.Count(r => r.Master == m) });
        }

        void List(Member m, JEventBuff buff)
        {
            var req = new AdventureRoomList_C2S();
            req.Deserialize(buff);
            int count = Math.Max(1, req.pageCount);
            Send(m.connection, EEventID.eRoomList_ACK, new AdventureRoomList_S2C
            {
                totalRoomCnt = rooms.Count,
                rooms = rooms.Skip(Math.Max(0, req.pageIndex) * count).Take(count).Select(Info).ToList(),
            });
        }

        GroupWarRoomInfo Info(Room r)
        {
            r.info.currentNum = r.members.Count;
            r.info.roomMasterUid = r.Master != null ? r.Master.account : 0;
            return r.info;
        }

        void Create(Member m, JEventBuff buff)
        {
            var req = new AdventureRoomCreate_C2S();
            req.Deserialize(buff);
            if (m.room != null) { Refuse(m.connection, JError.eFRET_ROOM_MEMBER_IN); return; }
            if (!(ConfigMgr.getInstance().getByEntry<Wanted_config>(req.wantedId) is Wanted_config)) { Refuse(m.connection, JError.eFRET_ROOM_WANTED_CONFIG_NOTEXIST); return; }
            if (m.party.Count == 0) { Refuse(m.connection, JError.eFRET_ROOM_SET_LINEUP); return; }
            var room = new Room { uid = nextRoom++ };
            room.info = new GroupWarRoomInfo { roomUID = room.uid.ToString(), wantedId = req.wantedId, roomType = req.roomType, roomName = req.roomName ?? string.Empty, locked = req.locked, requireWarPower = req.requireWarPower };
            room.members.Add(m);
            m.room = room;
            m.ready = 0;
            rooms.Add(room);
            BossServer.Log("BossServer: " + Nick(m.account) + " creates adventure room " + room.uid + " \"" + room.info.roomName + "\"");
            Send(m.connection, EEventID.eROOM_Create_ACK, new AdventureRoomCreate_S2C { employWantedRoomCnt = rooms.Count(r => r.Master == m), roomInfo = Info(room) });
        }

        void Enter(Member m, Room room)
        {
            JError err = JError.eFRET_OK;
            if (room == null) err = JError.eFRET_ROOM_NOT_FIND;
            else if (m.room != null) err = m.room == room ? JError.eFRET_ROOM_MEMBER_IN : JError.eFRET_ROOM_MEMBER_IN_OTHER;
            else if (room.members.Count >= BossServer.Seats) err = JError.eFRET_ROOM_MEMBER_FULL;
            else if (m.party.Count == 0) err = JError.eFRET_ROOM_SET_LINEUP;
            if (err != JError.eFRET_OK) { Refuse(m.connection, err); return; }
            room.members.Add(m);
            m.room = room;
            m.ready = 0;
            BossServer.Log("BossServer: " + Nick(m.account) + " enters adventure room " + room.uid + " (" + room.members.Count + "/" + BossServer.Seats + ")");
            var users = room.members.Select(UserInfo).ToList();
            foreach (Member x in room.members)
                Send(x.connection, EEventID.eROOM_Enter_ACK, new AdventureRoomEnter_S2C { users = users, roomInfo = Info(room) });
        }

        void Remove(Member m)
        {
            Room room = m.room;
            room.members.Remove(m);
            m.room = null;
            if (room.members.Count == 0) rooms.Remove(room);
        }

        /// <summary>Out of its room: the others are told, with the master now (the next member once the master has gone).</summary>
        void Leave(Member m)
        {
            Room room = m.room;
            if (room == null) return;
            Remove(m);
            BossServer.Log("BossServer: " + Nick(m.account) + " leaves adventure room " + room.uid);
            foreach (Member x in room.members)
                Send(x.connection, EEventID.eROOM_Leave_NOT_ACK, new AdventureRoomLeave_S2C { accountUid = m.account, roomMasterUid = room.Master.account });
        }

        string Nick(long account)
        {
            GameServer.Account a = accounts.ByUid(account);
            return a != null ? "\"" + a.Nick + "\"" : account.ToString();
        }
    }
}
