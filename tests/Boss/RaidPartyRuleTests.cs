using System;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Boss
{
    // The raid party's rule: the client's own BossTeamSet (the party page's start for the team raid)
    // to the game server stand-in keeps a party of the account's units and refuses a unit it lacks.
    [Collection("JNetClient")]
    public class RaidPartyRuleTests : IDisposable
    {
        readonly GameServerRun server = new GameServerRun("boss-party-test");
        readonly Account account;

        public RaidPartyRuleTests()
        {
            account = server.Seed("party-guest", "Raider", 1);
            server.Serve();
            server.As(account);
        }

        public void Dispose() => server.Dispose();

        // queued before PushSendEvt opens the waiting page, which this process, with no UI, can't
        void Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
        }

        [Fact]
        public void The_raid_party_takes_only_the_accounts_units()
        {
            long uid = account.GiveUnit(1).UID;
            Send(() => server.Client.TeamRaidTeamSet_REQ(new JArenaTeamInfo { m_nUnitUID1 = uid, m_nUnitUID2 = uid + 100 }));
            Assert.Equal(JError.eFRET_UNIT_NOT_EXISTS, server.Reply().m_eRetValue);
            Assert.Empty(account.RaidParty);

            Send(() => server.Client.TeamRaidTeamSet_REQ(new JArenaTeamInfo { m_nUnitUID1 = uid }));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(new[] { uid }, account.RaidParty);
        }
    }
}
