// Stand-in for the game's boss server (the server list's B[3]): a ProudNet server (stubs/ProudNet's
// NetServer) answering BossC2S with BossS2C, as JBossClient sends and BossS2CStub reads. Requests
// name the account by its id and auth code of the game server stand-in's store. Team raid rooms: the
// list of waiting rooms, create, enter (by number or the first open room), the party (its units
// must be the account's), ready, kick and leave (the master's seat goes to the next member), start
// by the master once every other member is ready and each has a play left (the account's
// TeamRaidPlays): the members become a P2P group that relays the battle and all are
// told (RoomStart_NOT with the admin: the master's host). Once every member has loaded, all are
// told (the loading barrier). The battle's end gives each member, once, the team dungeon row's gold
// and account exp on a win. The boss raid's loading barrier and finish go the same way.
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;
using Nettention.Proud;

namespace BossServer
{
    public class BossServer : GameServer.ProudServer
    {
        /// <summary>The seats of a room: the three member rows of the room page (PageTeamRaidRoomInfo).</summary>
        public const int Seats = 3;

        class Member
        {
            public HostID host;
            public long account;
            public int serverId;
            public string title = string.Empty;
            public List<short> party = new List<short>();
            public Room room;
            public int ready;
            public int ping;
            public bool loaded;
            public bool rewarded;
        }

        class Room
        {
            public int uid;
            public byte type;
            public int wantedId;
            public string name = string.Empty;
            public bool locked;
            public int requireWarPower;
            public short dun;
            public bool playing;
            public HostID group = HostID.HostID_None;
            public readonly List<Member> members = new List<Member>();
            public Member Master => members.Count > 0 ? members[0] : null;
        }

        /// <summary>Where the server tells what happens in its rooms (the host's console).</summary>
        public static Action<string> Log = s => Console.WriteLine(s);

        readonly GameServer.Accounts m_accounts;
        readonly BossC2S.Stub m_stub = new BossC2S.Stub();
        readonly BossS2C.Proxy m_proxy = new BossS2C.Proxy();
        readonly Dictionary<HostID, Member> m_members = new Dictionary<HostID, Member>();
        readonly List<Room> m_rooms = new List<Room>();
        int m_nextRoom = 1;

        public BossServer(GameServer.Accounts accounts)
            : base("boss server")
        {
            m_accounts = accounts;
            m_server.AttachStub(m_stub);
            m_server.AttachProxy(m_proxy);
            m_server.ClientJoined += host => Log("BossServer: client " + (int)host + " joins");
            m_server.ClientLeft += host => { Member m; if (m_members.TryGetValue(host, out m)) Leave(m); m_members.Remove(host); };

            m_stub.RoomList_REQ = RoomList_REQ;
            m_stub.RoomCreate_REQ = RoomCreate_REQ;
            m_stub.RoomEnter_REQ = (remote, rmi, serverId, uid, auth, dun, title, roomUID, buff) => Enter(remote, serverId, uid, auth, title, buff, m_rooms.FirstOrDefault(r => r.uid == roomUID));
            m_stub.RoomQuickEnter_REQ = (remote, rmi, serverId, uid, auth, rewardType, buff) => Enter(remote, serverId, uid, auth, string.Empty, buff, m_rooms.FirstOrDefault(r => !r.playing && !r.locked && r.members.Count < Seats));
            m_stub.RoomSetTeam_REQ = RoomSetTeam_REQ;
            m_stub.RoomReadyState_NOT = RoomReadyState_NOT;
            m_stub.RoomPing_NOT = RoomPing_NOT;
            m_stub.RoomKick_NOT = RoomKick_NOT;
            m_stub.RoomLeave_NOT = (remote, rmi, roomUID) => { Member m; if (m_members.TryGetValue(remote, out m)) Leave(m); return true; };
            m_stub.TeamBattleLeave_NOT = (remote, rmi, roomUID) => { Member m; if (m_members.TryGetValue(remote, out m)) Leave(m); return true; };
            m_stub.RoomStart_REQ = RoomStart_REQ;
            m_stub.RoomLoadingFinish_NOT = (remote, rmi) => Loaded(remote, false);
            m_stub.BossLoadingFinish_NOT = (remote, rmi) => Loaded(remote, true);
            m_stub.TeamBattleEnd_REQ = TeamBattleEnd_REQ;
            m_stub.BossRaidFinish_REQ = BossRaidFinish_REQ;
            m_stub.WantedList_REQ = WantedList_REQ;
            m_stub.BossLeave_NOT = (remote, rmi) => { Member m; if (m_members.TryGetValue(remote, out m)) Leave(m); return true; };
            m_stub.BossStateTick_NOT = (remote, rmi, tick) => true;
            m_stub.HeartBeat_NOT = (remote, rmi) => true;
            m_stub.BossRaidFPS_NOT = (remote, rmi, fps) => true;
            m_stub.BossRaidDie_NOT = (remote, rmi) => true;
        }

        /// <summary>The member of this connection for the account the request names; null when the id and auth code don't match.</summary>
        Member Named(HostID remote, int serverId, long uid, short auth)
        {
            if (m_accounts.Named(uid, auth) == null) return null;
            Member m;
            if (!m_members.TryGetValue(remote, out m) || m.account != uid)
                m_members[remote] = m = new Member { host = remote, account = uid };
            m.serverId = serverId;
            return m;
        }

        /// <summary>The party's unit ids, when the account holds every one of them.</summary>
        bool SetParty(Member m, JEventBuff buff)
        {
            var party = new List<short>();
            buff.Get(ref party);
            GameServer.Account a = m_accounts.ByUid(m.account);
            if (party.Count == 0 || a == null || !party.All(id => a.Units.Values.Any(u => u.Id == id))) return false;
            m.party = party;
            return true;
        }

        JBossUserInfo UserInfo(Member m)
        {
            GameServer.Account a = m_accounts.ByUid(m.account);
            var info = new JBossUserInfo
            {
                m_nServerID = m.serverId, m_nAccountUID = m.account, m_strNickTitle = m.title, m_strNick = a.Nick,
                m_sAccountLv = (short)a.Level, m_nRoomUID = m.room != null ? m.room.uid.ToString() : string.Empty,
                m_nAdminHostID = m.room != null && m.room.Master != null ? (int)m.room.Master.host : 0,
                m_bReadyState = (byte)m.ready, m_nPing = m.ping,
            };
            foreach (short id in m.party)
            {
                GameServer.Unit u = a.Units.Values.FirstOrDefault(x => x.Id == id);
                if (u != null) info.m_listUnitList.Add(u.Info());
            }
            info.m_LeaderUnitID = m.party.Count > 0 ? m.party[0] : (short)-1;
            return info;
        }

        static GroupWarRoomInfo RoomInfo(Room r)
        {
            return new GroupWarRoomInfo
            {
                roomUID = r.uid.ToString(), wantedId = r.wantedId, roomType = r.type, roomName = r.name, locked = r.locked,
                requireWarPower = r.requireWarPower, currentNum = r.members.Count, roomMasterUid = r.Master != null ? r.Master.account : 0,
            };
        }

        HostID[] Hosts(Room r) => r.members.Select(x => x.host).ToArray();
        int Admin(Room r) => r.Master != null ? (int)r.Master.host : 0;

        bool RoomError(HostID remote, RmiID cmd, JError ret) => m_proxy.RoomError(remote, RmiContext.ReliableSend, (int)cmd, (int)ret);

        /// <summary>The waiting rooms, the asked page of them; then the dungeon of the asker's room (-1 when in none).</summary>
        bool RoomList_REQ(HostID remote, RmiContext rmi, int serverId, long uid, short auth, byte rewardType, byte orderType, int pageIndex, int listCount, JEventBuff info)
        {
            lock (m_accounts)
            {
                Member m = Named(remote, serverId, uid, auth);
                if (m == null) return RoomError(remote, BossC2S.Common.RoomList_REQ, JError.eFRET_WRONG_AUTH_CODE);
                var list = new GroupWarRoomInfoList();
                list.List.AddRange(m_rooms.Where(r => !r.playing).Skip(Math.Max(0, pageIndex) * Math.Max(1, listCount)).Take(Math.Max(1, listCount)).Select(RoomInfo));
                var buff = new JEventBuff();
                list.Serialize(buff);
                buff.Put(m.room != null ? (int)m.room.dun : -1);
                return m_proxy.RoomList_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, buff);
            }
        }

        bool RoomCreate_REQ(HostID remote, RmiContext rmi, int serverId, long uid, short auth, byte roomType, int wantedId, string roomName, bool locked, int requireWarPower, JEventBuff info)
        {
            lock (m_accounts)
            {
                Member m = Named(remote, serverId, uid, auth);
                JError err = JError.eFRET_OK;
                if (m == null) err = JError.eFRET_WRONG_AUTH_CODE;
                else if (m.room != null) err = JError.eFRET_ROOM_MEMBER_IN;
                else if (!SetParty(m, info)) err = JError.eFRET_ROOM_SET_LINEUP;
                if (err != JError.eFRET_OK)
                    return m_proxy.RoomCreate_ACK(remote, RmiContext.ReliableSend, (int)err, -1, new JEventBuff());
                var room = new Room { uid = m_nextRoom++, type = roomType, wantedId = wantedId, name = roomName ?? string.Empty, locked = locked, requireWarPower = requireWarPower };
                room.members.Add(m);
                m.room = room;
                m.ready = 0;
                m_rooms.Add(room);
                Log("BossServer: " + Nick(m) + " creates room " + room.uid + " \"" + room.name + "\"");
                var buff = new JEventBuff();
                RoomInfo(room).Serialize(buff);
                return m_proxy.RoomCreate_ACK(remote, RmiContext.ReliableSend, (int)err, room.uid, buff);
            }
        }

        /// <summary>Enters the room (none: not found); everyone in it gets the members and the room.</summary>
        bool Enter(HostID remote, int serverId, long uid, short auth, string title, JEventBuff party, Room room)
        {
            lock (m_accounts)
            {
                Member m = Named(remote, serverId, uid, auth);
                JError err = JError.eFRET_OK;
                if (m == null) err = JError.eFRET_WRONG_AUTH_CODE;
                else if (room == null) err = JError.eFRET_ROOM_NOT_FIND;
                else if (m.room != null) err = m.room == room ? JError.eFRET_ROOM_MEMBER_IN : JError.eFRET_ROOM_MEMBER_IN_OTHER;
                else if (room.playing) err = JError.eFRET_ROOM_PLAYING;
                else if (room.members.Count >= Seats) err = JError.eFRET_ROOM_MEMBER_FULL;
                else if (!SetParty(m, party)) err = JError.eFRET_ROOM_SET_LINEUP;
                if (err != JError.eFRET_OK)
                    return m_proxy.RoomEnter_NOT(remote, RmiContext.ReliableSend, (int)err, room != null ? room.uid : -1, new JEventBuff(), 0);
                m.title = title ?? string.Empty;
                m.ready = 0;
                m.room = room;
                room.members.Add(m);
                Log("BossServer: " + Nick(m) + " enters room " + room.uid + " (" + room.members.Count + "/" + Seats + ")");
                var buff = new JEventBuff().Put(room.members.Select(UserInfo).ToList());
                RoomInfo(room).Serialize(buff);
                return m_proxy.RoomEnter_NOT(Hosts(room), RmiContext.ReliableSend, (int)err, room.uid, buff, Admin(room));
            }
        }

        bool RoomSetTeam_REQ(HostID remote, RmiContext rmi, int serverId, long uid, short auth, JEventBuff buff)
        {
            lock (m_accounts)
            {
                Member m = Named(remote, serverId, uid, auth);
                JError err = m == null ? JError.eFRET_WRONG_AUTH_CODE : !SetParty(m, buff) ? JError.eFRET_ROOM_SET_LINEUP : JError.eFRET_OK;
                var info = new JEventBuff();
                if (m != null) info.Put(UserInfo(m));
                return m_proxy.RoomSetTeam_ACK(remote, RmiContext.ReliableSend, (int)err, info);
            }
        }

        bool RoomReadyState_NOT(HostID remote, RmiContext rmi, long accountId, int ready)
        {
            Member m;
            if (!m_members.TryGetValue(remote, out m) || m.room == null || m.room.playing)
                return RoomError(remote, BossC2S.Common.RoomReadyState_NOT, JError.eFRET_ROOM_MEMBER_NOT_IN);
            m.ready = ready;
            return m_proxy.RoomReadyState_NOT(Hosts(m.room), RmiContext.ReliableSend, m.account, ready);
        }

        bool RoomPing_NOT(HostID remote, RmiContext rmi, long accountId, int ping)
        {
            Member m;
            if (!m_members.TryGetValue(remote, out m) || m.room == null) return true;
            m.ping = ping;
            return m_proxy.RoomPing_NOT(Hosts(m.room), RmiContext.ReliableSend, m.account, ping);
        }

        /// <summary>The master puts a member out: everyone in the room is told, the kicked one too.</summary>
        bool RoomKick_NOT(HostID remote, RmiContext rmi, int roomUID, long kicked)
        {
            Member m;
            if (!m_members.TryGetValue(remote, out m) || m.room == null || m.room.uid != roomUID)
                return RoomError(remote, BossC2S.Common.RoomKick_NOT, JError.eFRET_ROOM_MEMBER_NOT_IN);
            Room room = m.room;
            Member out_ = room.members.FirstOrDefault(x => x.account == kicked);
            if (room.Master != m) return RoomError(remote, BossC2S.Common.RoomKick_NOT, JError.eFRET_ROOM_NOT_MASTER);
            if (out_ == null || out_ == m || room.playing) return RoomError(remote, BossC2S.Common.RoomKick_NOT, JError.eFRET_ROOM_MEMBER_NOT_IN);
            m_proxy.Room_Kick_NOT(Hosts(room), RmiContext.ReliableSend, kicked);
            room.members.Remove(out_);
            out_.room = null;
            Log("BossServer: " + Nick(m) + " kicks " + Nick(out_) + " from room " + room.uid);
            return true;
        }

        /// <summary>Out of its room: the others are told (with the admin, the next member once the master has gone); an empty room closes.</summary>
        void Leave(Member m)
        {
            Room room = m.room;
            if (room == null) return;
            room.members.Remove(m);
            m.room = null;
            Log("BossServer: " + Nick(m) + " leaves room " + room.uid);
            if (room.members.Count == 0)
            {
                m_rooms.Remove(room);
                return;
            }
            if (room.playing)
            {
                m_proxy.TeamBattleLeave_NOT(Hosts(room), RmiContext.ReliableSend, m.serverId, m.account, Admin(room));
                AllLoaded(room, false);
            }
            else
                m_proxy.RoomLeave_NOT(Hosts(room), RmiContext.ReliableSend, m.serverId, m.account, Admin(room));
        }

        /// <summary>The master starts once every other member is ready and each has a play left: a P2P group, RoomStart_NOT to all.</summary>
        bool RoomStart_REQ(HostID remote, RmiContext rmi, int roomUID, short dunId)
        {
            lock (m_accounts)
            {
                Member m;
                m_members.TryGetValue(remote, out m);
                Room room = m != null ? m.room : null;
                JError err = JError.eFRET_OK;
                if (room == null || room.uid != roomUID) err = JError.eFRET_ROOM_NOT_FIND;
                else if (room.Master != m) err = JError.eFRET_ROOM_NOT_MASTER;
                else if (room.playing) err = JError.eFRET_ROOM_PLAYING;
                else if (room.members.Any(x => x != m && x.ready == 0)) err = JError.eFRET_ROOM_WAIT_ALL_READY;
                else if (!(ConfigMgr.getInstance().getByEntry<TeamDun_config>(dunId) is TeamDun_config)) err = JError.eFRET_ROOM_DUN_NOT_FIND;
                else if (room.members.Any(x => m_accounts.ByUid(x.account).TeamRaidPlays() <= 0)) err = JError.eFRET_ROOM_DAY_NOTIMES;
                if (err != JError.eFRET_OK)
                    return m_proxy.RoomStart_NOT(remote, RmiContext.ReliableSend, (int)err, dunId, new JEventBuff(), 0);
                room.playing = true;
                room.dun = dunId;
                foreach (Member x in room.members) { x.loaded = false; x.rewarded = false; }
                room.group = m_server.CreateP2PGroup(Hosts(room));
                Log("BossServer: room " + room.uid + " starts team dungeon " + dunId + ", " + string.Join(", ", room.members.Select(Nick)));
                return m_proxy.RoomStart_NOT(Hosts(room), RmiContext.ReliableSend, (int)err, dunId, new JEventBuff().Put(room.members.Select(UserInfo).ToList()), Admin(room));
            }
        }

        bool Loaded(HostID remote, bool boss)
        {
            Member m;
            if (!m_members.TryGetValue(remote, out m) || m.room == null || !m.room.playing)
            {
                if (boss) return m_proxy.BossLoadingFinishError_ACK(remote, RmiContext.ReliableSend);
                return RoomError(remote, BossC2S.Common.RoomLoadingFinish_NOT, JError.eFRET_ROOM_NOT_PLAY);
            }
            m.loaded = true;
            AllLoaded(m.room, boss);
            return true;
        }

        /// <summary>The loading barrier: once every member of the room's battle has loaded, all are told.</summary>
        void AllLoaded(Room room, bool boss)
        {
            if (room.members.Count == 0 || !room.members.All(x => x.loaded)) return;
            Log("BossServer: room " + room.uid + " all loaded");
            if (boss) m_proxy.BossAllLoadingFinish_NOT(Hosts(room), RmiContext.ReliableSend);
            else m_proxy.RoomAllLoadingFinish_NOT(Hosts(room), RmiContext.ReliableSend);
        }

        /// <summary>
        /// The battle's end for one member, once: the play is counted, a win gives the dungeon row's
        /// gold and account exp. The reply's fields are written on a refusal too (the client reads
        /// them before the result).
        /// </summary>
        bool TeamBattleEnd_REQ(HostID remote, RmiContext rmi, bool success, int star, int times)
        {
            lock (m_accounts)
            {
                Member m;
                m_members.TryGetValue(remote, out m);
                Room room = m != null ? m.room : null;
                GameServer.Account a = m != null ? m_accounts.ByUid(m.account) : null;
                JError err = JError.eFRET_OK;
                if (room == null || !room.playing || a == null) err = JError.eFRET_ROOM_NOT_PLAY;
                else if (m.rewarded) err = JError.eFRET_ROOM_REWARD_ALREADY;
                var moneys = new List<JMoneyInfo>();
                int levelBefore = a != null ? a.Level : 1, addExp = 0;
                if (err == JError.eFRET_OK)
                {
                    m.rewarded = true;
                    a.TeamRaidPlays();
                    a.TeamRaidPlayed++;
                    var dun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(room.dun) as Dungeon_config;
                    if (success && dun != null)
                    {
                        a.GiveMoney(EMoneyType.eGold, dun.Gold);
                        addExp = dun.GroupExp;
                        a.GiveExp(addExp);
                        moneys.Add(new JMoneyInfo { m_byRewardType = (byte)EMoneyType.eGold, m_nRewardValue = a.Gold, m_nGetValue = dun.Gold });
                    }
                    m_accounts.Save();
                    Log("BossServer: " + a.Nick + (success ? " wins" : " loses") + " team dungeon " + room.dun + ", gold " + a.Gold);
                }
                var state = err != JError.eFRET_OK ? GroupWarBattelEndState.None : success ? GroupWarBattelEndState.Success : GroupWarBattelEndState.Failed;
                var expGogi = new JAccountExpGogiInfo { m_nAccountExp = a != null ? a.Exp : 0, m_sGogi = a != null ? a.Gogi : (short)0, AccountAddExp = addExp };
                var buff = new JEventBuff().Put(new List<BagItemInfo>()).Put((byte)state).Put((byte)GroupWarBattelEndState.None).Put(new JDropInfo())
                    .Put(moneys).Put(new List<JMoneyInfo>()).Put(moneys);
                new BagItemDetail().Serialize(buff);
                buff.Put(0).Put(expGogi).Put(a != null && a.Level > levelBefore);
                return m_proxy.TeamBattleEnd_ACK(remote, RmiContext.ReliableSend, (int)err, buff);
            }
        }

        /// <summary>The boss raid's finish from its admin, once a room: the reply goes to every member.</summary>
        bool BossRaidFinish_REQ(HostID remote, RmiContext rmi, int roomUID, short raidId, bool success)
        {
            lock (m_accounts)
            {
                Member m;
                m_members.TryGetValue(remote, out m);
                Room room = m != null ? m.room : null;
                JError err = room == null || room.uid != roomUID || !room.playing ? JError.eFRET_ROOM_NOT_PLAY : room.Master != m ? JError.eFRET_ROOM_NOT_MASTER : JError.eFRET_OK;
                if (err != JError.eFRET_OK)
                    return m_proxy.BossRaidFinish_ACK(remote, RmiContext.ReliableSend, (int)err, new JEventBuff().Put(new JDropInfo()).Put(0).Put(false).Put(false));
                room.playing = false;
                foreach (Member x in room.members)
                {
                    GameServer.Account a = m_accounts.ByUid(x.account);
                    m_proxy.BossRaidFinish_ACK(x.host, RmiContext.ReliableSend, (int)err, new JEventBuff().Put(new JDropInfo()).Put(a.Gold).Put(success).Put(false));
                }
                return true;
            }
        }

        /// <summary>The wanted (distribute) page: the number of rooms the account has opened.</summary>
        bool WantedList_REQ(HostID remote, RmiContext rmi, int serverId, long uid, short auth, JEventBuff info)
        {
            lock (m_accounts)
            {
                Member m = Named(remote, serverId, uid, auth);
                if (m == null) return m_proxy.WantedList_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_WRONG_AUTH_CODE, 0, new JEventBuff());
                int rooms = m_rooms.Count(r => r.Master == m);
                Log("BossServer: " + Nick(m) + " opens the wanted list, " + rooms + " rooms");
                return m_proxy.WantedList_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, rooms, new JEventBuff());
            }
        }

        string Nick(Member m)
        {
            GameServer.Account a = m_accounts.ByUid(m.account);
            return a != null ? "\"" + a.Nick + "\"" : m.account.ToString();
        }
    }
}
