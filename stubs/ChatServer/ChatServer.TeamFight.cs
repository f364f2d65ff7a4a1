// Stand-in for the chat server's troop fight steps (the team group's part of the chat server, used by
// the 3v3's PageTeamLenus and PageFormATeamFightWaiting): the leader's fight request opens a round in
// which each member of the troop (the leader and those it lists) agrees or refuses; the start tells
// whether all agreed (or the wait ran out). The members it lists get the NOTs, those online; the
// sender gets its ACK with the members' states (TroopFightState: 0 waiting, 1 agreed, 2 refused).
using System;
using System.Collections.Generic;
using System.Linq;
using JEvtSys;
using Nettention.Proud;

namespace ChatServer
{
    public partial class ChatServer
    {
        class TroopFight
        {
            public int BossType;
            public DateTime RequestTime;
            /// <summary>The members by account: 0 waiting, 1 agreed, 2 refused.</summary>
            public Dictionary<long, int> States = new Dictionary<long, int>();
        }

        readonly Dictionary<long, TroopFight> m_troopFights = new Dictionary<long, TroopFight>();

        void AttachTeamFight()
        {
            m_stub.TroopRequestFight_REQ = (remote, rmi, users, troopId, msg, bossType) => From(remote, me =>
            {
                List<long> others = Users(users);
                // JDRChatClient puts the fight's party type after the members in the users buffer (bossType -1)
                int partyType = bossType;
                if (bossType < 0)
                    try { users.Get(ref partyType); } catch (ArgumentException) { }
                bossType = partyType;
                var fight = new TroopFight { BossType = bossType, RequestTime = DateTime.Now };
                foreach (long a in new[] { me.user.AccountUID }.Concat(others)) fight.States[a] = 0;
                m_troopFights[troopId] = fight;
                var states = fight.States.Keys.Select(a => new TroopMemberState { AccountId = a, IsOnline = Where(m => m.user.AccountUID == a).Length > 0 }).ToList();
                Send(others, to => m_proxy.TroopRequestFight_NOT(to, RmiContext.ReliableSend, troopId, me.user.AccountUID, msg, true, bossType, false));
                m_proxy.TroopRequestFight_ACK(remote, RmiContext.ReliableSend, new JEventBuff().Put(states), troopId, false, bossType);
            });
            m_stub.TroopAgreeFight_REQ = (remote, rmi, users, troopId, msg) => From(remote, me => Answer(remote, me, Users(users), troopId, msg, 1));
            m_stub.TroopRefuseFight_REQ = (remote, rmi, users, troopId, msg) => From(remote, me => Answer(remote, me, Users(users), troopId, msg, 2));
            m_stub.TroopStartFight_REQ = (remote, rmi, users, troopId, msg, isEndTime) => From(remote, me =>
            {
                TroopFight fight;
                if (!m_troopFights.TryGetValue(troopId, out fight))
                {
                    m_proxy.TroopStartFight_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_TroopNotExist, false, new JEventBuff().Put(new List<TroopFightState>()));
                    return;
                }
                // all agreed, or the wait ran out with none refusing
                bool canFight = fight.States.Values.All(s => s == 1) || (isEndTime && !fight.States.Values.Contains(2));
                List<TroopFightState> states = FightStates(fight);
                m_troopFights.Remove(troopId);
                Log("ChatServer: troop " + troopId + (canFight ? " starts its fight" : " can't start its fight"));
                Send(Users(users), to => m_proxy.TroopStartFight_NOT(to, RmiContext.ReliableSend, Ok, troopId, msg, canFight, new JEventBuff().Put(states)));
                m_proxy.TroopStartFight_ACK(remote, RmiContext.ReliableSend, Ok, canFight, new JEventBuff().Put(states));
            });
            m_stub.GetTroopAllState = (remote, rmi, troopId) => From(remote, me =>
            {
                // FightType 1: a request waits for its answers; 0: none
                TroopFight fight;
                bool on = m_troopFights.TryGetValue(troopId, out fight);
                m_proxy.OnGetTroopAllState_ACK(remote, RmiContext.ReliableSend, troopId, new JEventBuff().Put(on ? fight.RequestTime : DateTime.Now),
                    new JEventBuff().Put(on ? FightStates(fight) : new List<TroopFightState>()), on ? fight.BossType : 0, on ? 1 : 0);
            });
        }

        static List<TroopFightState> FightStates(TroopFight fight)
        {
            return fight.States.Select(s => new TroopFightState { AccountId = s.Key, state = s.Value }).ToList();
        }

        /// <summary>A member agrees (1) or refuses (2) the troop's fight request.</summary>
        void Answer(HostID remote, Member me, List<long> others, long troopId, string msg, int state)
        {
            TroopFight fight;
            if (!m_troopFights.TryGetValue(troopId, out fight) || !fight.States.ContainsKey(me.user.AccountUID))
            {
                var none = new JEventBuff().Put(new List<TroopFightState>());
                if (state == 1) m_proxy.TroopAgreeFight_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_TroopNotExist, troopId, me.user.AccountUID, msg, none);
                else m_proxy.TroopRefuseFight_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_TroopNotExist, troopId, me.user.AccountUID, msg, none);
                return;
            }
            fight.States[me.user.AccountUID] = state;
            List<TroopFightState> states = FightStates(fight);
            if (state == 2) m_troopFights.Remove(troopId);
            if (state == 1)
            {
                Send(others, to => m_proxy.TroopAgreeFight_NOT(to, RmiContext.ReliableSend, troopId, me.user.AccountUID, msg, new JEventBuff().Put(states)));
                m_proxy.TroopAgreeFight_ACK(remote, RmiContext.ReliableSend, Ok, troopId, me.user.AccountUID, msg, new JEventBuff().Put(states));
            }
            else
            {
                Send(others, to => m_proxy.TroopRefuseFight_NOT(to, RmiContext.ReliableSend, troopId, me.user.AccountUID, msg, new JEventBuff().Put(states)));
                m_proxy.TroopRefuseFight_ACK(remote, RmiContext.ReliableSend, Ok, troopId, me.user.AccountUID, msg, new JEventBuff().Put(states));
            }
        }
    }
}
