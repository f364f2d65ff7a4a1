// Stand-in for the chat server's troop and blood brother relays (the team group's part of the chat
// server): a troop invitation and a join application go to the account named; a member's news
// (entered, left, leader handed over, troop settings, match state, fight requests, blood team steps)
// goes to the members the sender lists, those online; the sender gets its ACK where the client has
// one. The troops themselves are kept by the game server stand-in.
using System.Collections.Generic;
using JEvtSys;
using Nettention.Proud;

namespace ChatServer
{
    public partial class ChatServer
    {
        const int Ok = (int)JError.eFRET_OK;

        void AttachTeam()
        {
            m_stub.TroopInvite_REQ = (remote, rmi, msg, accountId, troopId, troopType) => From(remote, me =>
            {
                HostID[] to = Where(m => m.user.AccountUID == accountId);
                if (to.Length > 0) m_proxy.TroopInvite_NOT(to, RmiContext.ReliableSend, msg, troopId, troopType, me.user.AccountUID);
                m_proxy.TroopInvite_ACK(remote, RmiContext.ReliableSend, to.Length > 0 ? Ok : (int)JError.eFRET_PLAYER_NOT_ONLINE);
            });
            m_stub.TroopApply_Req = (remote, rmi, captain, msg) => From(remote, me => Send(new List<long> { captain }, to => m_proxy.TroopApply_NOT(to, RmiContext.ReliableSend, msg)));
            m_stub.TroopEnter_REQ = (remote, rmi, users, msg, accountId) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.TroopEnter_NOT(to, RmiContext.ReliableSend, msg, accountId));
                m_proxy.TroopEnter_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.TroopLeave_REQ = (remote, rmi, users, msg, accountId) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.TroopLeave_NOT(to, RmiContext.ReliableSend, msg, accountId));
                m_proxy.TroopLeave_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.TroopChangeFormation_REQ = (remote, rmi, users, accountId, units) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.TroopChangeFormation_NOT(to, RmiContext.ReliableSend, accountId, units));
                m_proxy.TroopChangeFormation_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.TroopHandOverCaption_REQ = (remote, rmi, users, accountId) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.TroopHandOverCaption_NOT(to, RmiContext.ReliableSend, accountId));
                m_proxy.TroopHandOverCaption_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.TroopUpdateTroopInfo_REQ = (remote, rmi, users, troopId, type, minLv, maxLv) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.TroopUpdateTroopInfo_NOT(to, RmiContext.ReliableSend, troopId, type, minLv, maxLv));
                m_proxy.TroopUpdateTroopInfo_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.TroopMatchState_REQ = (remote, rmi, users, isMatch, troopId) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.TroopMatchState_NOT(to, RmiContext.ReliableSend, isMatch, troopId));
                m_proxy.TroopMatchState_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.BloodBrotherRequest_REQ = (remote, rmi, users, troopId, leader, msg) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.BloodBrotherRequest_NOT(to, RmiContext.ReliableSend, troopId, leader, msg, true));
                m_proxy.BloodBrotherRequest_ACK(remote, RmiContext.ReliableSend, new JEventBuff());
            });
            m_stub.BloodBrotherAgreeOrRefuse_REQ = (remote, rmi, users, troopId, agreeAccount, agree, msg) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.BloodBrotherAgreeOrRefuse_NOT(to, RmiContext.ReliableSend, troopId, agreeAccount, agree, msg));
                m_proxy.BloodBrotherAgreeOrRefuse_ACK(remote, RmiContext.ReliableSend, Ok, agree);
            });
            m_stub.BloodBrotherRealEnter_REQ = (remote, rmi, users, troopId, leader, msg) => From(remote, me =>
            {
                Send(Users(users), to => m_proxy.BloodBrotherRealEnter_NOT(to, RmiContext.ReliableSend, troopId, msg));
                m_proxy.BloodBrotherRealEnter_ACK(remote, RmiContext.ReliableSend, Ok);
            });
            m_stub.BloodBrotherCreateSuc_REQ = (remote, rmi, users, troopId, msg) => From(remote, me => Send(Users(users), to => m_proxy.BloodBrotherCreateSuc_NOT(to, RmiContext.ReliableSend, troopId, msg)));
            m_stub.BloodBrotherDissolveSuc_REQ = (remote, rmi, users, teamId, msg) => From(remote, me => Send(Users(users), to => m_proxy.BloodBrotherDissolveSuc_NOT(to, RmiContext.ReliableSend, teamId, msg)));
            AttachTeamFight();
        }

        /// <summary>Runs the relay for a logged-in member (false, nothing sent, for an unknown connection).</summary>
        bool From(HostID remote, System.Action<Member> relay)
        {
            Member me = Of(remote);
            if (me == null) return false;
            relay(me);
            return true;
        }

        static List<long> Users(JEventBuff users)
        {
            var ids = new List<long>();
            users.Get(ref ids);
            return ids;
        }

        /// <summary>Sends to those of the accounts online (nothing when none is).</summary>
        void Send(List<long> accounts, System.Action<HostID[]> send)
        {
            HostID[] to = Where(m => accounts.Contains(m.user.AccountUID));
            if (to.Length > 0) send(to);
        }
    }
}
