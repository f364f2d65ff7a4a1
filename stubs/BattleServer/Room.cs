// Stand-in for a battle room of the game's battle server: one battle on 003's WorldState with the
// players' units, run authoritatively. What the view sends goes out each tick as one
// ComputerBatchRemote (Flag: the battle's real time in ms) headed by Notify_SyncFrame, to the
// clients whose scene is ready; every frame is also kept in Recorder's format (a float time, an int
// count, then each notify's message id and body) for C2M_GetRecordData.
using System;
using System.Collections.Generic;
using System.IO;
using CoreMath;
using EngineCore.Simulater;
using JDRModel;
using JDRModel.AITree;
using Proto;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;
using XNet.Libs.Net;

namespace BattleServer
{
    /// <summary>A fighter of a room: the account, its level and nick, its camp (1 or 2) and its units.</summary>
    public class RoomPlayer
    {
        public long AccountID;
        public byte Level = 1;
        public string Nick = string.Empty;
        public byte Camp = 1;
        public List<JUnitInfo> Units = new List<JUnitInfo>();
        /// <summary>The key the player's client logs in with (C2M_BeginRoomLogin.UserKey).</summary>
        public string UserKey = string.Empty;
    }

    /// <summary>The room's clock: the battle's time, advanced by the server's ticks.</summary>
    public class RoomClock : ITimeSimulater
    {
        public float Time;
        public float Delta;
        public GTime Now { get { return new GTime(Time, Delta, Time, Delta); } }
        public void SlowDown(float scaleTime, float delay, float timeMainTain, float timeFade) { }
    }

    public class Room : IStateLoader
    {
        // The start points of the host's field level (host/Scenes.cs: StartHero, StartEnemy): camp 1, camp 2.
        static readonly GVector3[] StartPoints = { new GVector3(4, 0, 8), new GVector3(10, 0, 8) };

        public readonly int Index;
        public readonly int DunID;
        public readonly string SessionKey;
        public readonly List<RoomPlayer> Players;
        public readonly RoomClock Clock = new RoomClock();
        /// <summary>Clients whose scene is ready, and the account each plays (0: a viewer).</summary>
        public readonly Dictionary<ServerConnection, long> Clients = new Dictionary<ServerConnection, long>();
        public bool Started;
        public List<BattleResult> Results;
        /// <summary>The record so far, in Recorder's format.</summary>
        public readonly MemoryStream Record = new MemoryStream();
        public readonly List<UnitView> Units = new List<UnitView>();

        readonly List<ISerializerable> pending = new List<ISerializerable>();
        WorldState world;
        readonly List<FieldEvent> events;

        public Room(int index, int dunID, string sessionKey, List<RoomPlayer> players, List<FieldEvent> events = null)
        {
            Index = index;
            DunID = dunID;
            SessionKey = sessionKey;
            Players = players;
            this.events = events ?? new List<FieldEvent>();
            world = new WorldState(new RoomView(this), this);
            world.Init();
            world.Start(Clock.Now);
            Flush();
        }

        public WorldPerception Per { get { return (WorldPerception)world.Perception; } }

        /// <summary>The units of every player at its camp's start point, each with its unit row's AI tree.</summary>
        public void OnInit(WorldState state)
        {
            var per = (WorldPerception)state.Perception;
            per.SetBattleCfgID(DunID, null, events);
            foreach (RoomPlayer p in Players)
                foreach (JUnitInfo info in p.Units)
                {
                    GVector3 pos = StartPoints[p.Camp == 2 ? 1 : 0];
                    JDRUnit unit = per.AddUnit(p.AccountID, p.Level, p.Nick, string.Empty, info, pos, p.Camp == 2 ? GVector3.left : GVector3.right,
                        (JDRUnit.CampType)p.Camp, JDRUnit.ControlBy.Player);
                    var cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(info.m_sUnitID);
                    if (unit != null && cfg != null && !string.IsNullOrEmpty(cfg.AiTree))
                        per.ChangeAiTree(unit, XmlParser.DeSerialize<TreeNode>(JDRResourceManager.LoadText("AITrees/" + cfg.AiTree, "xml")));
                }
            per.SetPreOperateEnable(true);
            per.AllLoadingFinish();
        }

        public void Send(ISerializerable notify) { pending.Add(notify); }

        /// <summary>A client's scene is ready: it gets the battle so far; once every player's is, the battle starts.</summary>
        public void Ready(ServerConnection c, long account)
        {
            // RoomNotifyGate says so twice (its loader and OnEnter): the second changes nothing
            if (Clients.ContainsKey(c)) return;
            Clients[c] = account;
            foreach (var frame in Frames())
                c.NotifyBatch((int)(frame.Key * 1000), frame.Value);
            if (Started) return;
            foreach (RoomPlayer p in Players)
                if (!Clients.ContainsValue(p.AccountID)) return;
            Started = true;
            Send(new Notify_StartTick { TimeNow = Clock.Time, RealTime = Clock.Time });
            ((RoomView)world.View).Self.AllUnitsReady(Clock.Time);
            Flush();
        }

        public void Action(ServerConnection c, ISerializerable action)
        {
            if (!Started || Results != null) return;
            long account;
            if (!Clients.TryGetValue(c, out account)) return;
            // a player moves only its own units
            int index = action is Action_DirChanged d ? d.UnitIndex : action is Action_PlayerOperation o ? o.UnitIndex : action is Action_PlayerFireSkill f ? f.UnitIndex : -1;
            JDRUnit unit = index >= 0 ? world[index] as JDRUnit : null;
            if (index >= 0 && (unit == null || unit.AccountUID != account)) return;
            if (action is Action_DirChanged dir) Per.RequestMoveToDir(unit, new GVector3(dir.Dir.x, dir.Dir.y, dir.Dir.z));
            else if (action is Action_PlayerOperation op) Per.RequestOperation(index, (JDRUnit.PlayerOperation)op.PlayerOperation, new GVector3(op.Dir.x, op.Dir.y, op.Dir.z));
            else if (action is Action_PlayerFireSkill fire) Per.RequestFireSkill(index, fire.SkillID, fire.PlayerOperation, new GVector3(fire.Dir.x, fire.Dir.y, fire.Dir.z), Clock.Time);
            else if (action is Action_Quit)
                world.Each<JDRUnit>(u => { if (u.AccountUID == account) { Per.RequestQuit(u); return true; } return false; });
        }

        public void Tick(float dt)
        {
            if (!Started || Results != null) return;
            Clock.Delta = dt;
            Clock.Time += dt;
            foreach (UnitView u in Units) u.Move(dt);
            GState.Tick(world, Clock.Now);
            Flush();
        }

        public void Complete(List<BattleResult> results)
        {
            Results = results;
            Console.WriteLine("battle server: room " + Index + " ends: " + string.Join(", ", results.ConvertAll(r => "camp " + r.camp + (r.result == 1 ? " wins" : " loses"))));
        }

        void Flush()
        {
            var batch = new List<ISerializerable> { new Notify_SyncFrame { Time = Clock.Time, RealTime = Clock.Time } };
            batch.AddRange(pending);
            pending.Clear();
            var w = new BinaryWriter(Record);
            w.Write(Clock.Time);
            w.Write(batch.Count);
            foreach (ISerializerable n in batch)
            {
                w.Write(Packets.TypeIndex(n));
                n.ToBinary(w);
            }
            foreach (ServerConnection c in Clients.Keys)
                c.NotifyBatch((int)(Clock.Time * 1000), batch);
        }

        IEnumerable<KeyValuePair<float, List<ISerializerable>>> Frames()
        {
            var r = new BinaryReader(new MemoryStream(Record.ToArray()));
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                float time = r.ReadSingle();
                int count = r.ReadInt32();
                var list = new List<ISerializerable>();
                for (int i = 0; i < count; i++)
                    list.Add(Packets.ReadBody(r, r.ReadInt32()));
                yield return new KeyValuePair<float, List<ISerializerable>>(time, list);
            }
        }
    }
}
