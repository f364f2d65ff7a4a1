/*
 * Drives a guild war against the guild war server from two sides. Ann goes through the client's
 * own JGuildClient singleton, found through the Info server list. Bob goes through a bare
 * NetClient with the guild proxy and a stub whose handlers write each reply into one list of
 * strings. The sides log in, apply for the same match, join the battle and load. Then a move and a
 * skill from Ann must reach Bob. Ann's leave must end the battle with Bob's guild as the winner.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Social
{
    // The guild war on its stand-in as the client's JGuildClient reaches it (the guild page's battle
    // button is always locked by its CheckLevelLimit, so the client's own connection is driven
    // here): two guild masters log in, apply for the same match hour and face each other; in the
    // battle a move reaches the other side, and once both have loaded the client's own
    // GWarBattlePVPAllLoadingFinish_NOT handler runs; a skill reaches the other side, and the
    // battle finishes when one side has left.
    [Collection("JNetClient")]
    public class GuildWarJobTests
    {
        [Fact]
        public void GuildWar_TwoMastersMatch_TheBattleRelaysAndAllLoaded()
        {
            using var store = new GameServerRun("social-war");
            // The auth codes set here are the ones each side sends at login.
            Account ann = store.Accounts.Create("guest-ann"), bob = store.Accounts.Create("guest-bob");
            ann.AuthCode = 11;
            bob.AuthCode = 22;
            // Each account masters its own guild, whose UID is the account's UID, so the two sides
            // belong to different guilds.
            ann.Guild = new Guild { UID = (int)ann.UID, Name = "Lions" };
            ann.GuildUID = ann.Guild.UID;
            bob.Guild = new Guild { UID = (int)bob.UID, Name = "Bears" };
            bob.GuildUID = bob.Guild.UID;

            using var server = new GuildWarServer.GuildWarServer(store.Accounts);
            // The test connects to the port read back from server.Port.
            server.Start(0);
            Info._nSelectServerID = 1;
            // Server 1 is the selected server. Of its three entries, only the third carries the
            // war server's address.
            Info._dictOtherServers[1] = new List<Info.OtherServerInfo>
            {
                new Info.OtherServerInfo(), new Info.OtherServerInfo(),
                new Info.OtherServerInfo { IP = "127.0.0.1", Port = (ushort)server.Port },
            };
            // Ann's UID and auth code come from here for the JGuildClient side.
            Info.jAccountInfo = new JAccountInfo { m_nAccountUID = ann.UID, m_sAuthCode = ann.AuthCode };

            // Bob: the client's GuildC2S proxy and GuildS2C stub on a NetClient of its own
            var bobNet = new NetClient();
            var bobProxy = new GuildC2S.Proxy();
            var bobStub = new GuildS2C.Stub();
            bobNet.AttachProxy(bobProxy);
            bobNet.AttachStub(bobStub);
            var got = new List<string>();
            bool joined = false;
            // Bob counts as joined only if the join completes with ErrorType.Ok.
            bobNet.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
            bobStub.GWarLogin_ACK = (r, c, ret, b) => { got.Add("login " + ret); return true; };
            bobStub.GWarMatchApply_ACK = (r, c, ret, b) => { got.Add("apply " + ret); return true; };
            bobStub.GWarBattleJoin_ACK = (r, c, ret, b) => { got.Add("join " + ret); return true; };
            bobStub.GWarBattleMove_NOT = (r, c, b) =>
            {
                // The buffer holds who, then x, then y. Only the coordinates go into the list,
                // which is what the waits compare against.
                int who = 0; byte x = 0, y = 0;
                b.Get(ref who).Get(ref x).Get(ref y);
                got.Add("move " + x + "," + y);
                return true;
            };
            bobStub.GWarBattlePVPAllLoadingFinish_NOT = (r, c) => { got.Add("all loaded"); return true; };
            bobStub.GWarBattlePing_NOT = (r, c, b) =>
            {
                int who = 0; byte x = 0, y = 0;
                b.Get(ref who).Get(ref x).Get(ref y);
                got.Add("ping " + x + "," + y);
                return true;
            };
            bobStub.GWarBattleLeave_NOT = (r, c, b) => { got.Add("left"); return true; };
            bobStub.GWarBattleFinish_NOT = (r, c, b) =>
            {
                int winner = 0;
                b.Get(ref winner);
                got.Add("finish " + winner);
                return true;
            };

            JGuildClient ours = JGuildClient.Obj;
            // Each pump runs one frame on both clients and sleeps 5 ms, so messages on both sides
            // get processed.
            Action pump = () => { ours.FrameMove(); bobNet.FrameMove(); Thread.Sleep(5); };
            // Pumps until the condition holds. It gives up and returns false after 5 seconds, so
            // every waiting assert fails instead of hanging.
            Func<Func<bool>, bool> until = done =>
            {
                var clock = Stopwatch.StartNew();
                while (!done()) { if (clock.ElapsedMilliseconds > 5000) return false; pump(); }
                return true;
            };
            try
            {
                Assert.True(ours.Connect());
                var cp = new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)server.Port, protocolVersion = new Nettention.Proud.Guid() };
                // Bob's connection uses the protocol version from JP2P.Vars.m_Version.
                cp.protocolVersion.Set(JP2P.Vars.m_Version);
                Assert.True(bobNet.Connect(cp));
                Assert.True(until(() => ours.IsConnected() && joined));

                Assert.True(ours.GWarLogin_REQ(1));
                bobProxy.GWarLogin_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, bob.UID, bob.AuthCode, 1);
                // A reply code of 0 counts as success, here and in the apply and join checks
                // below.
                Assert.True(until(() => got.Contains("login 0")));

                // Both sides apply with 20 as the first argument. The 100 ms pause lets Ann's
                // request arrive ahead of Bob's.
                Assert.True(ours.GWarMatchApply_REQ(20, 0));
                Thread.Sleep(100);
                bobProxy.GWarMatchApply_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, 20, 30);
                Assert.True(until(() => got.Contains("apply 0")));

                Assert.True(ours.GWarBattleJoin_REQ());
                Thread.Sleep(100);
                bobProxy.GWarBattleJoin_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend);
                Assert.True(until(() => got.Contains("join 0")));

                Assert.True(ours.GWarBattleMove_REQ(3, 4));
                Assert.True(until(() => got.Contains("move 3,4")));

                Assert.True(ours.LoadingFinish());
                Thread.Sleep(100);
                // With only Ann loaded, the all-loaded flag must still be false.
                Assert.False(ours.isAllLoading);
                bobProxy.GWarBattlePVPLoadingFinish_NOT(HostID.HostID_Server, RmiContext.ReliableSend);
                Assert.True(until(() => ours.isAllLoading && got.Contains("all loaded")));

                // a skill (1: the ping) reaches the battle; Ann's side leaving finishes it, Bob's guild the winner
                Assert.True(ours.GWarBattleSkillCast_REQ(1, 5, 6));
                Assert.True(until(() => got.Contains("ping 5,6")));
                Assert.True(ours.GWarBattleLeave_REQ());
                // The finish notice carries the winner. Here that is Bob's GuildUID, because Ann's
                // side left.
                Assert.True(until(() => got.Contains("left") && got.Contains("finish " + bob.GuildUID)));
            }
            finally
            {
                // Cleanup runs even after a failed assert: the shared client is shut down and
                // server 1 is removed from the list, so other tests in the JNetClient collection
                // do not see them.
                ours.Shutdown();
                bobNet.Dispose();
                Info._dictOtherServers.Remove(1);
            }
        }
    }
}
