// Stand-in for the game's guild war server (the server list's B[2]): a ProudNet server (stubs/ProudNet's
// NetServer) answering GuildC2S with GuildS2C, as JGuildClient sends and GuildS2CStub reads. A member
// logs in with the account id and auth code of the game server stand-in's store (a second login of
// the account tells the first GWarLoginDualConnect_NOT); a guild master applies its guild for a match
// hour that has its GuildWarMatching row, and two guilds applied for the same hour face each other.
// The buff donations (GuildWarBuff rows, paid in the account's guild war points) are kept per
// guild. In the battle, joins, moves, skills and leaves go to the others in it; once every one in it
// has loaded, all are told; a PVP result goes to all; the battle finishes when one side has left.
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;
using Nettention.Proud;

namespace GuildWarServer
{
    public class GuildWarServer : GameServer.ProudServer
    {
        class Member
        {
            public HostID host;
            public long account;
            public int guild;
            public bool inBattle;
            public bool loaded;
        }

        class Apply
        {
            public byte hour, minute;
            public int enemy = -1;
            /// <summary>Buff index -> account -> guild war points donated.</summary>
            public Dictionary<byte, Dictionary<long, int>> donates = new Dictionary<byte, Dictionary<long, int>>();
        }

        readonly GameServer.Accounts m_accounts;
        readonly GuildC2S.Stub m_stub = new GuildC2S.Stub();
        readonly GuildS2C.Proxy m_proxy = new GuildS2C.Proxy();
        readonly Dictionary<HostID, Member> m_members = new Dictionary<HostID, Member>();
        readonly Dictionary<int, Apply> m_applies = new Dictionary<int, Apply>();

        public GuildWarServer(GameServer.Accounts accounts)
            : base("guild war server")
        {
            m_accounts = accounts;
            m_server.AttachStub(m_stub);
            m_server.AttachProxy(m_proxy);
            m_server.ClientLeft += host => { if (m_members.ContainsKey(host)) LeaveBattle(m_members[host]); m_members.Remove(host); };

            m_stub.GWarLogin_REQ = GWarLogin_REQ;
            m_stub.GWarMatchApply_REQ = GWarMatchApply_REQ;
            m_stub.GWarMatchCancel_REQ = GWarMatchCancel_REQ;
            m_stub.GWarBuffDonateList_REQ = GWarBuffDonateList_REQ;
            m_stub.GWarBuffDonate_REQ = GWarBuffDonate_REQ;
            m_stub.GWarBattleJoin_REQ = GWarBattleJoin_REQ;
            m_stub.GWarBattleMove_REQ = (remote, rmi, x, y) => InBattle(remote) != null && m_proxy.GWarBattleMove_NOT(Others(InBattle(remote)), RmiContext.ReliableSend, Where(remote, x, y));
            m_stub.GWarBattleSkillCast_REQ = GWarBattleSkillCast_REQ;
            m_stub.GWarBattleLeave_REQ = GWarBattleLeave_REQ;
            m_stub.GWarBattlePVPLoadingFinish_NOT = GWarBattlePVPLoadingFinish_NOT;
            m_stub.GWarBattlePVPFinish_REQ = (remote, rmi, info) => InBattle(remote) != null && m_proxy.GWarBattlePVPFinish_NOT(Battle(InBattle(remote)), RmiContext.ReliableSend, new JEventBuff(info.ToArray()));
            m_stub.GWarUserHistory_REQ = GWarUserHistory_REQ;
            m_stub.HeartBeat_NOT = (remote, rmi) => true;
        }

        GameServer.Account Account(Member m)
        {
            return m_accounts.ByUid(m.account);
        }

        Member InBattle(HostID remote)
        {
            Member m;
            return m_members.TryGetValue(remote, out m) && m.inBattle ? m : null;
        }

        /// <summary>Everyone in the battle of the member's guild and its enemy.</summary>
        HostID[] Battle(Member m)
        {
            Apply a;
            int enemy = m_applies.TryGetValue(m.guild, out a) ? a.enemy : -1;
            return m_members.Values.Where(o => o.inBattle && (o.guild == m.guild || o.guild == enemy)).Select(o => o.host).ToArray();
        }

        HostID[] Others(Member m)
        {
            return Battle(m).Where(h => h != m.host).ToArray();
        }

        static JEventBuff Where(HostID who, byte x, byte y)
        {
            return new JEventBuff().Put((int)who).Put(x).Put(y);
        }

        bool GWarLogin_REQ(HostID remote, RmiContext rmi, long accountUID, short authCode, int serverId)
        {
            lock (m_accounts)
            {
                GameServer.Account a = m_accounts.Named(accountUID, authCode);
                if (a == null)
                    return m_proxy.GWarLogin_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_ACCOUNT_NOT_EXISTS, new JEventBuff());
                if (a.GuildUID < 0)
                    return m_proxy.GWarLogin_ACK(remote, RmiContext.ReliableSend, (int)JError.Error_NotInGuild, new JEventBuff());
                foreach (Member old in m_members.Values.Where(o => o.account == accountUID).ToList())
                {
                    m_proxy.GWarLoginDualConnect_NOT(old.host, RmiContext.ReliableSend);
                    LeaveBattle(old);
                    m_members.Remove(old.host);
                }
                m_members[remote] = new Member { host = remote, account = accountUID, guild = a.GuildUID };
                Apply apply;
                bool applied = m_applies.TryGetValue(a.GuildUID, out apply);
                return m_proxy.GWarLogin_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK,
                    new JEventBuff().Put(applied).Put(applied ? apply.enemy : -1));
            }
        }

        /// <summary>The member's guild, when the member is its master; the refusal otherwise.</summary>
        int Mastered(HostID remote, out int error)
        {
            Member m;
            error = (int)JError.eFRET_GUILD_MASTER_NOT;
            if (!m_members.TryGetValue(remote, out m)) return -1;
            lock (m_accounts)
            {
                GameServer.Account a = Account(m);
                if (a == null || a.Guild == null || a.Guild.UID != m.guild) return -1;
            }
            error = (int)JError.eFRET_OK;
            return m.guild;
        }

        bool GWarMatchApply_REQ(HostID remote, RmiContext rmi, byte hour, byte minute)
        {
            int error;
            int guild = Mastered(remote, out error);
            if (guild >= 0 && m_applies.ContainsKey(guild)) error = (int)JError.eFRET_GUILD_WAR_APPLY_ALREADY;
            else if (guild >= 0 && !ConfigMgr.getInstance().getList<GuildWarMatching_config>().Cast<GuildWarMatching_config>().Any(c => c.Hour == hour))
                error = (int)JError.eFRET_GUILD_WAR_MATCH_TIME_ENOUGH;
            if (error != (int)JError.eFRET_OK)
                return m_proxy.GWarMatchApply_ACK(remote, RmiContext.ReliableSend, error, new JEventBuff());
            Apply mine = new Apply { hour = hour, minute = minute };
            foreach (KeyValuePair<int, Apply> other in m_applies)
            {
                if (other.Value.enemy >= 0 || other.Value.hour != hour) continue;
                other.Value.enemy = guild;
                mine.enemy = other.Key;
                break;
            }
            m_applies[guild] = mine;
            return m_proxy.GWarMatchApply_ACK(remote, RmiContext.ReliableSend, error, new JEventBuff().Put(hour).Put(minute).Put(mine.enemy));
        }

        bool GWarMatchCancel_REQ(HostID remote, RmiContext rmi)
        {
            int error;
            int guild = Mastered(remote, out error);
            Apply mine = null;
            if (guild >= 0 && !m_applies.TryGetValue(guild, out mine)) error = (int)JError.eFRET_GUILD_WAR_NOT_FIND;
            else if (guild >= 0)
            {
                Apply enemy;
                if (mine.enemy >= 0 && m_applies.TryGetValue(mine.enemy, out enemy)) enemy.enemy = -1;
                m_applies.Remove(guild);
            }
            return m_proxy.GWarMatchCancel_ACK(remote, RmiContext.ReliableSend, error, new JEventBuff());
        }

        List<JGWarDonateInfo> Donates(Apply apply)
        {
            var byAccount = new Dictionary<long, JGWarDonateInfo>();
            foreach (KeyValuePair<byte, Dictionary<long, int>> buff in apply.donates)
                foreach (KeyValuePair<long, int> d in buff.Value)
                {
                    JGWarDonateInfo info;
                    if (!byAccount.TryGetValue(d.Key, out info))
                    {
                        GameServer.Account a = m_accounts.ByUid(d.Key);
                        byAccount[d.Key] = info = new JGWarDonateInfo { m_strNick = a == null ? "" : a.Nick, m_nAccountExp = a == null ? 0 : a.Exp, m_sUnitID = a == null ? (short)-1 : a.MainUnitId() };
                    }
                    if (buff.Key == 1) info.m_nGWarDonate1 += d.Value;
                    else if (buff.Key == 2) info.m_nGWarDonate2 += d.Value;
                    else if (buff.Key == 3) info.m_nGWarDonate3 += d.Value;
                }
            return byAccount.Values.ToList();
        }

        bool GWarBuffDonateList_REQ(HostID remote, RmiContext rmi)
        {
            Member m;
            Apply apply;
            if (!m_members.TryGetValue(remote, out m) || !m_applies.TryGetValue(m.guild, out apply))
                return m_proxy.GWarBuffDonateList_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_GUILD_WAR_NOT_FIND, new JEventBuff());
            lock (m_accounts)
                return m_proxy.GWarBuffDonateList_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, new JEventBuff().Put(Donates(apply)));
        }

        /// <summary>Guild war points from the account to the guild's buff, up to the row's MaxDonate.</summary>
        bool GWarBuffDonate_REQ(HostID remote, RmiContext rmi, byte buffIdx, int donate)
        {
            Member m;
            Apply apply;
            var row = ConfigMgr.getInstance().getByEntry<GuildWarBuff_config>(buffIdx) as GuildWarBuff_config;
            int error = (int)JError.eFRET_OK;
            lock (m_accounts)
            {
                if (!m_members.TryGetValue(remote, out m) || !m_applies.TryGetValue(m.guild, out apply) || row == null || donate <= 0)
                    error = (int)JError.eFRET_GUILD_WAR_NOT_FIND;
                else
                {
                    Dictionary<long, int> buff;
                    if (!apply.donates.TryGetValue(buffIdx, out buff)) apply.donates[buffIdx] = buff = new Dictionary<long, int>();
                    GameServer.Account a = Account(m);
                    if (buff.Values.Sum() + donate > row.MaxDonate) error = (int)JError.eFRET_GUILD_WAR_NOT_JOIN;
                    else if (a == null || !a.Pay(EMoneyType.eGuildWarPoint, donate)) error = (int)JError.Error_GuildWarPointNotEnough;
                    else
                    {
                        buff[m.account] = (buff.ContainsKey(m.account) ? buff[m.account] : 0) + donate;
                        m_accounts.Save();
                        return m_proxy.GWarBuffDonate_ACK(remote, RmiContext.ReliableSend, error,
                            new JEventBuff().Put(buffIdx).Put(buff.Values.Sum()).Put((int)a.Get(EMoneyType.eGuildWarPoint)));
                    }
                }
            }
            return m_proxy.GWarBuffDonate_ACK(remote, RmiContext.ReliableSend, error, new JEventBuff());
        }

        bool GWarBattleJoin_REQ(HostID remote, RmiContext rmi)
        {
            Member m;
            Apply apply;
            if (!m_members.TryGetValue(remote, out m) || !m_applies.TryGetValue(m.guild, out apply) || apply.enemy < 0)
                return m_proxy.GWarBattleJoin_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_GUILD_WAR_NOT_JOIN, new JEventBuff());
            m.inBattle = true;
            m.loaded = false;
            HostID[] others = Others(m);
            if (others.Length > 0)
                m_proxy.GWarBattleJoin_NOT(others, RmiContext.ReliableSend, new JEventBuff().Put((int)remote).Put(m.account).Put(m.guild));
            return m_proxy.GWarBattleJoin_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, new JEventBuff().Put(apply.enemy).Put(others.Length));
        }

        /// <summary>Ping, Detect (magic eye), Meteo, Haste and Recovery, as GuildWarSkillButton.Type numbers them.</summary>
        bool GWarBattleSkillCast_REQ(HostID remote, RmiContext rmi, byte skill, byte x, byte y)
        {
            Member m = InBattle(remote);
            if (m == null) return false;
            HostID[] all = Battle(m);
            JEventBuff at = Where(remote, x, y);
            switch (skill)
            {
                case 1: return m_proxy.GWarBattlePing_NOT(all, RmiContext.ReliableSend, at);
                case 2: return m_proxy.GWarBattleSkillMagicEye_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, at) && m_proxy.GWarBattleSkillMagicEye_NOT(all, RmiContext.ReliableSend, at);
                case 3: return m_proxy.GWarBattleSkillMeteo_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, at) && m_proxy.GWarBattleSkillMeteo_NOT(all, RmiContext.ReliableSend, at);
                case 11: return m_proxy.GWarBattleSkillHaste_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, at);
                case 21: return m_proxy.GWarBattleSkillSoldierRecovery_NOT(all, RmiContext.ReliableSend, at);
            }
            return false;
        }

        bool GWarBattleLeave_REQ(HostID remote, RmiContext rmi)
        {
            Member m = InBattle(remote);
            if (m == null)
                return m_proxy.GWarBattleLeave_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_GUILD_WAR_NOT_JOIN, new JEventBuff());
            m_proxy.GWarBattleLeave_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK, new JEventBuff());
            LeaveBattle(m);
            return true;
        }

        /// <summary>The others are told; with one side gone, the side still there has won.</summary>
        void LeaveBattle(Member m)
        {
            if (!m.inBattle) return;
            HostID[] others = Others(m);
            m.inBattle = false;
            if (others.Length == 0) return;
            m_proxy.GWarBattleLeave_NOT(others, RmiContext.ReliableSend, new JEventBuff().Put((int)m.host));
            if (!m_members.Values.Any(o => o.inBattle && o.guild == m.guild))
            {
                Apply apply;
                int winner = m_applies.TryGetValue(m.guild, out apply) ? apply.enemy : -1;
                m_proxy.GWarBattleFinish_NOT(others, RmiContext.ReliableSend, new JEventBuff().Put(winner));
            }
            else
                AllLoaded(others);
        }

        bool GWarBattlePVPLoadingFinish_NOT(HostID remote, RmiContext rmi)
        {
            Member m = InBattle(remote);
            if (m == null) return false;
            m.loaded = true;
            AllLoaded(Battle(m));
            return true;
        }

        void AllLoaded(HostID[] battle)
        {
            if (battle.Length > 0 && battle.All(h => m_members[h].loaded))
                m_proxy.GWarBattlePVPAllLoadingFinish_NOT(battle, RmiContext.ReliableSend);
        }

        /// <summary>The guild's donations of the match (server id, guild, date): none kept beyond the current one.</summary>
        bool GWarUserHistory_REQ(HostID remote, RmiContext rmi, List<byte> info)
        {
            int serverId = 0, guild = 0;
            new JEventBuff(info.ToArray()).Get(ref serverId).Get(ref guild);
            Apply apply;
            lock (m_accounts)
                return m_proxy.GWarUserHistory_ACK(remote, RmiContext.ReliableSend, (int)JError.eFRET_OK,
                    new JEventBuff().Put(m_applies.TryGetValue(guild, out apply) ? Donates(apply) : new List<JGWarDonateInfo>()));
        }
    }
}
