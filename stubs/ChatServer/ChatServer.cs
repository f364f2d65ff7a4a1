// Stand-in for the game's chat server (the server list's B[0]): a ProudNet server (stubs/ProudNet's
// NetServer) answering ChatC2S with ChatS2C, as JDRChatClient and ChatS2CStub expect. A member logs
// in with the account id and auth code; the line's nick, level, hero and guild come from the
// account on the game server stand-in (FindAccount). Lines go to everyone in the sender's channel
// (the sender too), guild lines to the guild's members, private lines to the receiver (the sender's client adds its own copy); each
// channel and guild keeps its lines for the next login or channel change. The city's player
// messages (Message_Send) go to the others of the sender's city group. A member leaves when its
// connection goes.
using System;
using System.Collections.Generic;
using JClass;
using JEvtSys;
using Nettention.Proud;

namespace ChatServer
{
    /// <summary>What a chat line shows of an account, looked up on the game server stand-in.</summary>
    public class ChatUser
    {
        public long AccountUID;
        public short AuthCode;
        public string Nick = string.Empty;
        public short Level;
        public short UnitID = -1;
        public int GuildId = -1;
        public string GuildName = string.Empty;
    }

    public partial class ChatServer : GameServer.ProudServer
    {
        class Member
        {
            public HostID host;
            public ChatUser user;
            public short channel;
            public short cityGroup = -1;
            public bool roomInviteForbidden;
            public bool pkInviteForbidden;
        }

        /// <summary>Where the server tells who logs in, speaks and leaves (the host's console).</summary>
        public static Action<string> Log = s => Console.WriteLine(s);

        /// <summary>The account by its id, as it is now; null when there is none.</summary>
        public Func<long, ChatUser> FindAccount;

        readonly ChatC2S.Stub m_stub = new ChatC2S.Stub();
        readonly ChatS2C.Proxy m_proxy = new ChatS2C.Proxy();
        readonly Dictionary<HostID, Member> m_members = new Dictionary<HostID, Member>();
        readonly Dictionary<short, List<JChatMsg>> m_channelLines = new Dictionary<short, List<JChatMsg>>();
        readonly Dictionary<int, List<JChatMsg>> m_guildLines = new Dictionary<int, List<JChatMsg>>();

        public ChatServer(Func<long, ChatUser> findAccount)
            : base("chat server")
        {
            FindAccount = findAccount;
            m_server.AttachStub(m_stub);
            m_server.AttachProxy(m_proxy);
            m_server.ClientLeft += host =>
            {
                Member m = Of(host);
                if (m == null) return;
                m_members.Remove(host);
                Log("ChatServer: account " + m.user.AccountUID + " leaves");
            };

            m_stub.Login_REQ = Login_REQ;
            m_stub.Chat_REQ = Chat_REQ;
            m_stub.ChatGuild_REQ = ChatGuild_REQ;
            m_stub.PrivateChat_REQ = PrivateChat_REQ;
            m_stub.ChatChannelChange_REQ = ChatChannelChange_REQ;
            m_stub.RoomInviteSet_REQ = (remote, rmi, isForbid) => Setting(remote, m => m.roomInviteForbidden = isForbid) && m_proxy.RoomInviteSet_ACK(remote, RmiContext.ReliableSend, isForbid);
            m_stub.PKInviteSet_REQ = (remote, rmi, isForbid) => Setting(remote, m => m.pkInviteForbidden = isForbid) && m_proxy.PKInviteSet_ACK(remote, RmiContext.ReliableSend, isForbid);
            m_stub.PlayerMoveJoinGroup_REQ = (remote, rmi, type) => Setting(remote, m => m.cityGroup = type);
            m_stub.PlayerMoveLeaveGroup_REQ = (remote, rmi) => Setting(remote, m => m.cityGroup = -1);
            m_stub.Message_Send = Message_Send;
            m_stub.GuildJoin_REQ = GuildJoin_REQ;
            m_stub.GuildJoinAccept_REQ = GuildJoinAccept_REQ;
            m_stub.GuildWithdrawal_REQ = (remote, rmi) => Of(remote) != null && m_proxy.GuildWithdrawal_ACK(remote, RmiContext.ReliableSend, Refresh(Of(remote)).GuildId < 0);
            m_stub.GuildKick_REQ = GuildKick_REQ;
            AttachTeam();
        }

        /// <summary>A chat server whose members are the accounts of the game server's store.</summary>
        public static ChatServer On(GameServer.Accounts accounts)
        {
            return new ChatServer(uid =>
            {
                lock (accounts)
                {
                    GameServer.Account a = accounts.ByUid(uid);
                    if (a == null) return null;
                    return new ChatUser
                    {
                        AccountUID = a.UID, AuthCode = a.AuthCode, Nick = a.Nick, Level = (short)a.Level,
                        UnitID = a.MainUnitId(), GuildId = a.GuildUID, GuildName = a.GuildName(accounts),
                    };
                }
            });
        }

        Member Of(HostID remote)
        {
            Member m;
            return m_members.TryGetValue(remote, out m) ? m : null;
        }

        bool Setting(HostID remote, Action<Member> set)
        {
            Member m = Of(remote);
            if (m == null) return false;
            set(m);
            return true;
        }

        /// <summary>The member's account as it is now (nick, level, guild change on the game server).</summary>
        ChatUser Refresh(Member m)
        {
            ChatUser now = FindAccount == null ? null : FindAccount(m.user.AccountUID);
            if (now != null) m.user = now;
            return m.user;
        }

        List<JChatMsg> ChannelLines(short channel)
        {
            List<JChatMsg> lines;
            if (!m_channelLines.TryGetValue(channel, out lines)) m_channelLines[channel] = lines = new List<JChatMsg>();
            return lines;
        }

        List<JChatMsg> GuildLines(int guildId)
        {
            List<JChatMsg> lines;
            if (guildId < 0) return new List<JChatMsg>();
            if (!m_guildLines.TryGetValue(guildId, out lines)) m_guildLines[guildId] = lines = new List<JChatMsg>();
            return lines;
        }

        JChatMsg Line(ChatUser user, string msg, JChatMsg.Type type)
        {
            return new JChatMsg
            {
                m_strNick = user.Nick,
                m_sAccountLv = user.Level,
                m_sUnitID = user.UnitID,
                m_strMsg = msg,
                m_dTime = DateTime.Now,
                m_eType = type,
                m_AccountId = user.AccountUID,
                m_GuildId = user.GuildId,
            };
        }

        static List<byte> Bytes(JChatMsg line)
        {
            return new JEventBuff().Put(line).m_listBuff;
        }

        HostID[] Where(Func<Member, bool> which)
        {
            List<HostID> to = new List<HostID>();
            foreach (Member m in m_members.Values)
                if (which(m)) to.Add(m.host);
            return to.ToArray();
        }

        bool Login_REQ(HostID remote, RmiContext rmi, long accountUID, short authCode)
        {
            ChatUser user = FindAccount == null ? null : FindAccount(accountUID);
            if (user == null || user.AuthCode != authCode)
                return m_proxy.Login_ACK(remote, RmiContext.ReliableSend, false, -1, new JEventBuff());
            // A second login of the account takes the place of the first.
            foreach (HostID old in Where(m => m.user.AccountUID == accountUID))
                m_members.Remove(old);
            Member member = new Member { host = remote, user = user, channel = 1 };
            m_members[remote] = member;
            Log("ChatServer: account " + accountUID + " \"" + user.Nick + "\" in channel " + member.channel);
            // Login_ACK takes the lines newest first.
            JEventBuff lines = new JEventBuff().Put(Reversed(ChannelLines(member.channel))).Put(Reversed(GuildLines(user.GuildId)));
            return m_proxy.Login_ACK(remote, RmiContext.ReliableSend, true, member.channel, lines);
        }

        static List<JChatMsg> Reversed(List<JChatMsg> lines)
        {
            List<JChatMsg> list = new List<JChatMsg>(lines);
            list.Reverse();
            return list;
        }

        bool Chat_REQ(HostID remote, RmiContext rmi, string msg, bool isVoice)
        {
            Member m = Of(remote);
            if (m == null)
                return m_proxy.Chat_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_ACCOUNT_NOT_LOGIN);
            // a player's channel line is eCommon (Info.AddChatMsg shows other types as system lines)
            JChatMsg line = Line(Refresh(m), msg, JChatMsg.Type.eCommon);
            ChannelLines(m.channel).Add(line);
            Log("ChatServer: \"" + line.m_strNick + "\" in channel " + m.channel + ": " + msg);
            m_proxy.Chat_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK);
            short channel = m.channel;
            return m_proxy.Chat_NOT(Where(o => o.channel == channel), RmiContext.ReliableSend, Bytes(line), isVoice);
        }

        bool ChatGuild_REQ(HostID remote, RmiContext rmi, string msg, bool isVoice)
        {
            Member m = Of(remote);
            if (m == null)
                return m_proxy.ChatGuild_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_ACCOUNT_NOT_LOGIN);
            ChatUser user = Refresh(m);
            if (user.GuildId < 0)
                return m_proxy.ChatGuild_ACK(remote, RmiContext.ReliableSend, (int)JError.Error_NotInGuild);
            JChatMsg line = Line(user, msg, JChatMsg.Type.eGuild);
            GuildLines(user.GuildId).Add(line);
            m_proxy.ChatGuild_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK);
            return m_proxy.ChatGuild_NOT(Where(o => Refresh(o).GuildId == user.GuildId), RmiContext.ReliableSend, Bytes(line), isVoice);
        }

        bool PrivateChat_REQ(HostID remote, RmiContext rmi, long aimAccountId, string msg, bool isVoice)
        {
            Member m = Of(remote);
            if (m == null) return false;
            HostID[] aim = Where(o => o.user.AccountUID == aimAccountId);
            if (aim.Length == 0)
                return m_proxy.SendError(remote, RmiContext.ReliableSend, (int)ChatC2S.Common.PrivateChat_REQ, (int)JError.eFRET_PLAYER_NOT_ONLINE);
            JChatMsg line = Line(Refresh(m), msg, JChatMsg.Type.ePrivate);
            return m_proxy.PrivateChat_NOT(aim[0], RmiContext.ReliableSend, Bytes(line), isVoice);
        }

        bool ChatChannelChange_REQ(HostID remote, RmiContext rmi, short channel)
        {
            Member m = Of(remote);
            if (m == null) return false;
            if (channel < 1 || channel > Info.sMaxChatCannel)
                return m_proxy.ChatChannelChange_ACK(remote, RmiContext.ReliableSend, channel, new JEventBuff(), (int)JError.eFRET_CHAT_CHANNEL_NOT_EXIST);
            m.channel = channel;
            Log("ChatServer: account " + m.user.AccountUID + " in channel " + channel);
            return m_proxy.ChatChannelChange_ACK(remote, RmiContext.ReliableSend, channel, new JEventBuff().Put(ChannelLines(channel)), (int)JError.eFRET_OK);
        }

        /// <summary>The city message goes to the others of the sender's group, the sender's host id after its kind.</summary>
        bool Message_Send(HostID remote, RmiContext rmi, JEventBuff jEvt)
        {
            Member m = Of(remote);
            if (m == null || m.cityGroup < 0) return false;
            int kind = 0;
            jEvt.Get(ref kind);
            JEventBuff relayed = new JEventBuff().Put(kind).Put((int)remote);
            relayed.m_listBuff.AddRange(jEvt.m_listBuff.GetRange(4, jEvt.m_listBuff.Count - 4));
            short group = m.cityGroup;
            HostID[] to = Where(o => o != m && o.cityGroup == group);
            return to.Length == 0 || m_proxy.Message_Recv(to, RmiContext.ReliableSend, relayed);
        }

        /// <summary>The account has joined a guild on the game server: its guild's lines.</summary>
        bool GuildJoin_REQ(HostID remote, RmiContext rmi, int guildUID)
        {
            Member m = Of(remote);
            if (m == null) return false;
            ChatUser user = Refresh(m);
            bool joined = user.GuildId >= 0 && user.GuildId == guildUID;
            return m_proxy.GuildJoin_ACK(remote, RmiContext.ReliableSend, joined, new JEventBuff().Put(joined ? GuildLines(guildUID) : new List<JChatMsg>()));
        }

        /// <summary>The master has accepted the account into the guild: it is told, if online.</summary>
        bool GuildJoinAccept_REQ(HostID remote, RmiContext rmi, long joinAccountUID)
        {
            Member master = Of(remote);
            if (master == null) return false;
            foreach (Member m in m_members.Values)
            {
                if (m.user.AccountUID != joinAccountUID) continue;
                ChatUser user = Refresh(m);
                if (user.GuildId < 0 || user.GuildId != Refresh(master).GuildId) return false;
                return m_proxy.GuildJoinAccept_NOT(m.host, RmiContext.ReliableSend, user.Nick, user.GuildName, new JEventBuff().Put(GuildLines(user.GuildId)));
            }
            return true;
        }

        bool GuildKick_REQ(HostID remote, RmiContext rmi, long kickAccountUID)
        {
            if (Of(remote) == null) return false;
            // told only once the game server has it out of the guild
            HostID[] kicked = Where(o => o.user.AccountUID == kickAccountUID && Refresh(o).GuildId < 0);
            return kicked.Length == 0 || m_proxy.GuildKick_NOT(kicked, RmiContext.ReliableSend, true);
        }
    }
}
