// Stand-in for the chat server's troop relays (the team group's part of the chat server; the blood
// brother steps are ChatServer.Blood.cs's): a troop invitation and a join application go to the
// account named; a member's news (entered, left, leader handed over, troop settings, match state, fight
// requests)
// goes to the members the sender lists, those online; the sender gets its ACK where the client has
// one. The troops themselves are kept by the game server stand-in. A PK invitation (PKInvite_REQ) goes
// to the account named when it is online and takes PK invitations (PKInviteSet_REQ); it waits until the
// invited one confirms (both get PKInviteConfirm_NOT with one key, which PKMatchClient's login shows the
// PK match server), refuses (the inviter gets PKInviteRefuse_NOT) or the inviter cancels it.
using System;
using System.Collections.Generic;
using JEvtSys;
using Nettention.Proud;

namespace ChatServer
{
    public partial class ChatServer
    {
        const int Ok = (int)JError.eFRET_OK;

        /// <summary>PK invitations waiting for an answer: inviter, invited.</summary>
        readonly List<(long From, long To)> m_pkInvitations = new List<(long From, long To)>();

        void AttachTeam()
        {
            AttachPK();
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
            AttachBlood();
            AttachTeamFight();
        }

        void AttachPK()
        {
            m_stub.PKInvite_REQ = (remote, rmi, accountUID, jbuff) => From(remote, me =>
            {
                int pkType = 0;
                jbuff.Get(ref pkType);
                Member to = null;
                foreach (Member m in m_members.Values) if (m.user.AccountUID == accountUID) to = m;
                // PKInviteResult_ACK: 0 sent (PopupRaidMatching waits), else the refusal's message
                int ret = to == null ? 1 : to.pkInviteForbidden ? 2 : 0;
                if (ret == 0)
                {
                    ChatUser from = Refresh(me);
                    m_pkInvitations.Remove((from.AccountUID, accountUID));
                    m_pkInvitations.Add((from.AccountUID, accountUID));
                    // ChatS2CStub.PKInviteToTarget_NOT reads: type, the inviter's hero and level, nick, id, time
                    var buff = new JEventBuff().Put(pkType).Put(from.UnitID).Put(from.Level).Put(from.Nick).Put(from.AccountUID).Put(DateTime.Now);
                    m_proxy.PKInviteToTarget_NOT(to.host, RmiContext.ReliableSend, buff);
                    Log("ChatServer: \"" + from.Nick + "\" invites \"" + Refresh(to).Nick + "\" to PK");
                }
                m_proxy.PKInviteResult_ACK(remote, RmiContext.ReliableSend, ret);
            });
            m_stub.PKInviteCancel_REQ = (remote, rmi, toAccountUID) => From(remote, me =>
            {
                if (m_pkInvitations.Remove((me.user.AccountUID, toAccountUID)))
                    Send(new List<long> { toAccountUID }, to => m_proxy.PKInviteCancel_NOT(to, RmiContext.ReliableSend, me.user.AccountUID));
            });
            m_stub.PKInviteRefuse_NOT = (remote, rmi, accountUID) => From(remote, me =>
            {
                if (m_pkInvitations.Remove((accountUID, me.user.AccountUID)))
                    Send(new List<long> { accountUID }, to => m_proxy.PKInviteRefuse_NOT(to, RmiContext.ReliableSend, me.user.AccountUID));
            });
            m_stub.PKInviteConfirm_REQ = (remote, rmi, fromAccountUID) => From(remote, me =>
            {
                HostID[] inviter = Where(m => m.user.AccountUID == fromAccountUID);
                if (!m_pkInvitations.Remove((fromAccountUID, me.user.AccountUID)) || inviter.Length == 0)
                {
                    // no such invitation waits (cancelled, or its inviter gone): the invitation turns invalid
                    m_proxy.PKInviteCancel_NOT(remote, RmiContext.ReliableSend, fromAccountUID);
                    return;
                }
                var confirm = new PKConfirm_S2C { confirmKey = System.Guid.NewGuid().ToString("N") };
                var buff = new JEventBuff();
                confirm.Serialize(buff);
                m_proxy.PKInviteConfirm_NOT(new[] { inviter[0], remote }, RmiContext.ReliableSend, buff);
                Log("ChatServer: \"" + me.user.Nick + "\" accepts the PK of account " + fromAccountUID);
            });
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
