// Stand-in for the chat server's blood brother steps (the Alliance NPC's "enter the blood
// city" and the blood team's news). A troop member's request (BloodBrotherRequest_REQ) opens a round of
// the sender and the members it lists; its ACK carries their states (TroopMemberState: online), and the
// members get BloodBrotherRequest_NOT when every one is online. Each agrees or refuses
// (BloodBrotherAgreeOrRefuse_REQ, relayed to the others); the leader's BloodBrotherRealEnter_REQ takes
// the troop into the blood city (BloodBrotherRealEnter_NOT to the members, ACK 0) when every member
// agreed, else its ACK refuses and nobody moves. The blood team's creation and dissolution
// (BloodBrotherCreateSuc_REQ, BloodBrotherDissolveSuc_REQ) go to the members listed, those online.
using System.Collections.Generic;
using System.Linq;
using JEvtSys;
using Nettention.Proud;

namespace ChatServer
{
    public partial class ChatServer
    {
        /// <summary>The blood city rounds by troop: the members by account, 0 waiting, 1 agreed, 2 refused.</summary>
        readonly Dictionary<long, Dictionary<long, int>> m_bloodRounds = new Dictionary<long, Dictionary<long, int>>();

        void AttachBlood()
        {
            m_stub.BloodBrotherRequest_REQ = (remote, rmi, users, troopId, leader, msg) => From(remote, me =>
            {
                List<long> others = Users(users);
                var round = new Dictionary<long, int>();
                foreach (long a in new[] { me.user.AccountUID }.Concat(others)) round[a] = 0;
                m_bloodRounds[troopId] = round;
                var states = round.Keys.Select(a => new TroopMemberState { AccountId = a, IsOnline = Where(m => m.user.AccountUID == a).Length > 0 }).ToList();
                if (states.All(s => s.IsOnline))
                    Send(others, to => m_proxy.BloodBrotherRequest_NOT(to, RmiContext.ReliableSend, troopId, me.user.AccountUID, msg, true));
                else
                    m_bloodRounds.Remove(troopId);
                m_proxy.BloodBrotherRequest_ACK(remote, RmiContext.ReliableSend, new JEventBuff().Put(states));
            });
            m_stub.BloodBrotherAgreeOrRefuse_REQ = (remote, rmi, users, troopId, agreeAccount, agree, msg) => From(remote, me =>
            {
                Dictionary<long, int> round;
                if (!m_bloodRounds.TryGetValue(troopId, out round) || !round.ContainsKey(me.user.AccountUID))
                {
                    m_proxy.BloodBrotherAgreeOrRefuse_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_PLAY_NOTENABLE, agree);
                    return;
                }
                round[me.user.AccountUID] = agree ? 1 : 2;
                Send(Users(users), to => m_proxy.BloodBrotherAgreeOrRefuse_NOT(to, RmiContext.ReliableSend, troopId, me.user.AccountUID, agree, msg));
                m_proxy.BloodBrotherAgreeOrRefuse_ACK(remote, RmiContext.ReliableSend, Ok, agree);
            });
            m_stub.BloodBrotherRealEnter_REQ = (remote, rmi, users, troopId, leader, msg) => From(remote, me =>
            {
                Dictionary<long, int> round;
                if (!m_bloodRounds.TryGetValue(troopId, out round) || round.Values.Any(s => s != 1))
                {
                    m_proxy.BloodBrotherRealEnter_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_PLAY_NOTENABLE);
                    return;
                }
                m_bloodRounds.Remove(troopId);
                Log("ChatServer: troop " + troopId + " enters the blood city");
                Send(Users(users), to => m_proxy.BloodBrotherRealEnter_NOT(to, RmiContext.ReliableSend, troopId, msg));
                m_proxy.BloodBrotherRealEnter_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.BloodBrotherCreateSuc_REQ = (remote, rmi, users, troopId, msg) => From(remote, me => Send(Users(users), to => m_proxy.BloodBrotherCreateSuc_NOT(to, RmiContext.ReliableSend, troopId, msg)));
            m_stub.BloodBrotherDissolveSuc_REQ = (remote, rmi, users, teamId, msg) => From(remote, me => Send(Users(users), to => m_proxy.BloodBrotherDissolveSuc_NOT(to, RmiContext.ReliableSend, teamId, msg)));
        }
    }
}
