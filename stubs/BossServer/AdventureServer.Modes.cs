// Stand-in for the boss match server's team dungeons (the modes group's part of the boss adventure
// server: BossMatchClient's knight trial and master challenge, which PageTeamDungeon's team tabs
// and PageFormATeamFightWaiting start): the troop's leader starts the fight of its troop's members
// (each logged in here: eFRET_PLAYER_NOT_ONLINE), the game server's TeamDungeons rules pick the
// dungeon and count the fights (refusals as eP2P_ERROR_S2C); a room of the battle server (Battle)
// opens with each member's fight team in camp 1 and the dungeon's monsters at the level's enemy
// places, and each member gets eBoss_BattleStart_NOT with its address and keys. When the room's
// battle has ended, each member gets its rewards (eBoss_BattleNode_NOT) and the end
// (eBoss_BattleEnd_NOT: FightState the room's result for camp 1, iswin).
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;

namespace BossServer
{
    public partial class AdventureServer
    {
        class TeamFightRoom
        {
            public int roomUID, dun;
            public JDict.EDunType type;
            public List<Member> members;
        }

        /// <summary>The battle server the team dungeons' rooms open on (the host's).</summary>
        public BattleServer.Server Battle;

        readonly List<TeamFightRoom> teamFights = new List<TeamFightRoom>();

        /// <summary>The host's field level (host/Scenes.cs's Field: the tutorial's enemy places): two
        /// weak monsters and the boss, whose fall ends the battle.</summary>
        static List<Proto.FieldEvent> Enemies()
        {
            Proto.FieldEvent Enemy(Proto.EnemyType type, float x, float z, bool finish) =>
                new Proto.FieldEvent { eventType = Proto.EventType.Enemy, enemyType = type, position = new Proto.PVector3 { x = x, y = 0, z = z }, die_for_finish = finish };
            return new List<Proto.FieldEvent> { Enemy(Proto.EnemyType.Weak, 8, 6, false), Enemy(Proto.EnemyType.Weak, 8, 10, false), Enemy(Proto.EnemyType.Boss, 11, 8, true) };
        }

        bool TeamFight(Member m, EEventID id, JEventBuff buff)
        {
            JDict.EDunType type;
            List<long> users;
            long troop;
            int difficulty = 0;
            if (id == EEventID.eBoss_KinghtBattleStart_C2S)
            {
                var req = new Kinght_BattleStart_C2S();
                req.Deserialize(buff);
                type = JDict.EDunType.eKinght;
                users = req.users;
                troop = req.LogicId;
            }
            else if (id == EEventID.eBoss_TyrantBattleStart_C2S)
            {
                var req = new Tyrant_BattleStart_C2S();
                req.Deserialize(buff);
                type = JDict.EDunType.eKingChallenge;
                users = req.users;
                troop = req.LogicId;
                difficulty = req.difficulty;
            }
            else return false;

            GameServer.Account leader = accounts.ByUid(m.account);
            if (leader.Troop != troop || leader.UID != troop) { Refuse(m.connection, JError.eFRET_ROOM_NOT_MASTER); return true; }
            var fighters = new List<Member> { m };
            foreach (long u in users.Where(u => u != m.account))
            {
                Member x = members.Values.FirstOrDefault(y => y.account == u);
                if (x == null || accounts.ByUid(u).Troop != troop) { Refuse(m.connection, JError.eFRET_PLAYER_NOT_ONLINE); return true; }
                fighters.Add(x);
            }
            List<GameServer.Account> team = fighters.Select(x => accounts.ByUid(x.account)).ToList();
            JError error;
            int dun = GameServer.TeamDungeons.Start(type, difficulty, team, out error);
            if (dun == 0) { Refuse(m.connection, error); return true; }
            accounts.Save();

            var players = team.Select(a => Player(a)).ToList();
            BattleServer.RoomKeys keys = Battle.OpenRoom(dun, players, Enemies());
            teamFights.Add(new TeamFightRoom { roomUID = keys.RoomUID, dun = dun, type = type, members = fighters });
            BossServer.Log("BossServer: " + (type == JDict.EDunType.eKinght ? "knight trial " : "master challenge ") + dun + " room " + keys.RoomUID + ": " + string.Join(", ", team.Select(a => "\"" + a.Nick + "\"")));
            if (type == JDict.EDunType.eKinght) Send(m.connection, EEventID.eBoss_KinghtBattleStart_S2C, new Kinght_BattleStart_S2C { success = true });
            else Send(m.connection, EEventID.eBoss_TyrantBattleStart_S2C, new Tyrant_BattleStart_S2C { success = true });
            foreach (Member x in fighters)
                Send(x.connection, EEventID.eBoss_BattleStart_NOT, new Boss_BattleStart_NOT
                {
                    DunId = dun, FightRoomId = keys.RoomUID, LoginKey = keys.UserKeys[x.account], SessionKey = keys.SessionKey, RemoteInfo = "127.0.0.1:" + Battle.Port,
                });
            return true;
        }

        /// <summary>A fighter of a room: the account's first three heroes of its fight team.</summary>
        static BattleServer.RoomPlayer Player(GameServer.Account a)
        {
            var p = new BattleServer.RoomPlayer { AccountID = a.UID, Level = (byte)a.Level, Nick = a.Nick, Camp = 1 };
            foreach (long uid in a.FightTeam.Where(a.Units.ContainsKey).Take(3))
            {
                GameServer.Unit u = a.Units[uid];
                p.Units.Add(new TalnoTec.IXRANOWorld.CommonData.JUnitInfo { m_nUnitUID = u.UID, m_sUnitID = u.Id, m_byUnitGrade = u.Grade, m_byUpgStep = u.UpgStep, m_nUnitExp = u.Exp, m_listSkillLv = new List<byte>(u.SkillLv) });
            }
            return p;
        }

        /// <summary>The rooms whose battle has ended: each member's rewards and the end.</summary>
        void WatchTeamFights()
        {
            if (Battle == null) return;
            foreach (TeamFightRoom f in teamFights.ToList())
            {
                BattleServer.Room room = Battle[f.roomUID];
                if (room != null && room.Results == null) continue;
                teamFights.Remove(f);
                var result = room != null ? room.Results.FirstOrDefault(r => r.camp == 1) : null;
                bool win = result != null && result.result == 1;
                lock (accounts)
                {
                    foreach (Member x in f.members)
                    {
                        GameServer.Account a = accounts.ByUid(x.account);
                        var node = new Boss_BattleNode_NOT();
                        if (!GameServer.TeamDungeons.Finish(a, f.dun, win, node.dropinfo, node.moneyinfo)) continue;
                        BossServer.Log("BossServer: " + (f.type == JDict.EDunType.eKinght ? "knight trial " : "master challenge ") + f.dun + (win ? " won" : " lost") + " by \"" + a.Nick + "\", " + (node.dropinfo.Commons.Count + node.moneyinfo.Count) + " rewards");
                        Send(x.connection, EEventID.eBoss_BattleNode_NOT, node);
                        Send(x.connection, EEventID.eBoss_BattleEnd_NOT, new Boss_BattleEnd_NOT { FightState = result != null ? result.result : 0, iswin = win });
                    }
                    accounts.Save();
                }
            }
        }
    }
}
