// Stand-in for the chat server's troop fight calls (the modes group's part of the chat server: the
// team dungeons' waiting popup, PageFormATeamFightWaiting): a member's agree or refuse is kept as its
// state in the troop's fight (1 agree, 2 refuse) and goes to the members the sender lists; the
// leader's start may fight once every member listed has agreed, or when the waiting time is up
// (IsEndTime), and goes to them too with the states; a start that may fight ends the troop's round.
using System.Collections.Generic;
using JEvtSys;
using Nettention.Proud;

namespace ChatServer
{
    public partial class ChatServer
    {
        /// <summary>Each troop's fight states in the round waiting for its start: account -> state.</summary>
        readonly Dictionary<long, Dictionary<long, int>> troopFights = new Dictionary<long, Dictionary<long, int>>();

        void AttachTeamFight()
        {
            m_stub.TroopAgreeFight_REQ = (remote, rmi, users, troopId, msg) => From(remote, me =>
            {
                List<long> to = Users(users);
                JEventBuff states = FightStates(troopId, to, me.user.AccountUID, 1);
                Send(to, h => m_proxy.TroopAgreeFight_NOT(h, RmiContext.ReliableSend, troopId, me.user.AccountUID, msg, states));
                m_proxy.TroopAgreeFight_ACK(remote, RmiContext.ReliableSend, Ok, troopId, me.user.AccountUID, msg, states);
            });
            m_stub.TroopRefuseFight_REQ = (remote, rmi, users, troopId, msg) => From(remote, me =>
            {
                List<long> to = Users(users);
                JEventBuff states = FightStates(troopId, to, me.user.AccountUID, 2);
                Send(to, h => m_proxy.TroopRefuseFight_NOT(h, RmiContext.ReliableSend, troopId, me.user.AccountUID, msg, states));
                m_proxy.TroopRefuseFight_ACK(remote, RmiContext.ReliableSend, Ok, troopId, me.user.AccountUID, msg, states);
            });
            m_stub.TroopStartFight_REQ = (remote, rmi, users, troopId, msg, isEndTime) => From(remote, me =>
            {
                List<long> to = Users(users);
                Dictionary<long, int> round;
                troopFights.TryGetValue(troopId, out round);
                bool canFight = isEndTime || to.TrueForAll(m => round != null && round.TryGetValue(m, out int s) && s == 1);
                JEventBuff states = FightStates(troopId, to, me.user.AccountUID, 1);
                if (canFight) troopFights.Remove(troopId);
                Send(to, h => m_proxy.TroopStartFight_NOT(h, RmiContext.ReliableSend, Ok, troopId, msg, canFight, states));
                m_proxy.TroopStartFight_ACK(remote, RmiContext.ReliableSend, Ok, canFight, states);
            });
        }

        /// <summary>Keeps the account's state in the troop's round; the states of the account and the members listed.</summary>
        JEventBuff FightStates(long troopId, List<long> members, long account, int state)
        {
            Dictionary<long, int> round;
            if (!troopFights.TryGetValue(troopId, out round)) troopFights[troopId] = round = new Dictionary<long, int>();
            round[account] = state;
            var list = new List<TroopFightState>();
            foreach (long m in members.Contains(account) ? members : new List<long>(members) { account })
                list.Add(new TroopFightState { AccountId = m, state = round.TryGetValue(m, out int s) ? s : 0 });
            var buff = new JEventBuff();
            buff.Put(list);
            return buff;
        }
    }
}
