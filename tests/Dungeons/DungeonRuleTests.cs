/*
 * Checks the game server's dungeon, elite, sweep, labyrinth and chapter-reward rules over a real
 * loopback connection. Each test gets its own setup: a fresh account holding unit 1, saved under
 * its own temp folder, and a server on a newly picked port. The shared JNetClient is pointed at
 * that server with the account's UID and auth code, and Dispose shuts both down and deletes the
 * folder. ShippedConfigs is installed as the resource loader before any table is read, so config
 * rows come from the shipped data. Tests set stamina, items and stars on the account directly,
 * send the client's requests through Ask or Reply, and then check error codes and balances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using FenviDex;
using GameServer;
using Host;
using JClass;
using JDRModel;
using JEvtSys;
using Xunit;

namespace Tests.Dungeons
{
    // The rules the chapters, elite dungeons and sweeps rest on: the client's own requests
    // (JNetClient) to the game server stand-in, with the shipped config rows (chapter 1: normal
    // dungeons 1-3, 5 stamina each, drop list 15001: two CI15002; elite dungeons 1001-1002, 10
    // stamina, StaticInfo EliteClearCount 3; sweep ticket CI15001; the chapter's rewards at 3, 6
    // and 9 stars: 500 gold, two tickets, 50 cubic).
    [Collection("JNetClient")]
    public class DungeonRuleTests : IDisposable
    {
        /// <summary>
        /// Serves config tables from the shipped bundle folders. Text and data-path loads return
        /// null, so only byte tables are found.
        /// </summary>
        sealed class ShippedConfigs : IResousceLoader
        {
            public byte[] LoadBytes(string path, string ex)
            {
                string name = Path.GetFileNameWithoutExtension(path);
                // For a path whose file name is Box_config this reads
                // configs/box_config.bytes/Box_config.bytes: a lower-case folder holding the file
                // under its own case.
                string f = Path.Combine(Run.ShippedData, "Bundles", "resources", "configs", name.ToLowerInvariant() + ".bytes", name + ".bytes");
                // A missing table gives null rather than an exception, so ConfigMgr treats the
                // table as absent.
                return File.Exists(f) ? File.ReadAllBytes(f) : null;
            }
            public string LoadText(string path, string ex) => null;
            public string LoadFromDataPath(string path, string ex) => null;
        }

        /// <summary>
        /// The folder is unique per test instance, so saved accounts never carry over between
        /// tests.
        /// </summary>
        readonly string run = Path.Combine(Path.GetTempPath(), "dun-test-" + Guid.NewGuid().ToString("N"));
        readonly Accounts accounts;
        readonly Server server;
        readonly JNetClient client = JNetClient.Obj;
        readonly Account account;
        readonly Unit hero;

        public DungeonRuleTests()
        {
            JDRResourceManager.SetLoader(new ShippedConfigs());
            accounts = new Accounts(Accounts.FileIn(run));
            account = accounts.Create("dun-guest");
            account.Nick = "Delver";
            // Kept equal to the short 1 written into the client's private m_sAuthCode at the
            // constructor's end.
            account.AuthCode = 1;
            hero = account.GiveUnit(1);
            // Binding to port 0 lets the system choose a free port. The listener is stopped again
            // so the server can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new Server(port, accounts);
            server.Start();
            client.SetServerIPPort("127.0.0.1", (ushort)port);
            client.m_nAccountUID = account.UID;
            // The field is private, so reflection sets it, as a JShort made from short 1.
            typeof(JNetClient).GetField("m_sAuthCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, (UtilSys.JShort)(short)1);
        }

        public void Dispose()
        {
            // JNetClient.Obj is one client shared by every test in the collection, so it is shut
            // down here before the next test points it at a new server.
            client.Shutdown();
            server.Dispose();
            if (Directory.Exists(run)) Directory.Delete(run, true);
        }

        // a request the client's own code sends (queued before PushSendEvt opens the waiting page,
        // which this process, with no UI, can't)
        JError Ask(Action request) => Reply(request).m_eRetValue;

        /// <summary>
        /// Sends the request, then returns the first event that lands on the client's private
        /// receive queue.
        /// </summary>
        JEvent Reply(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
            FieldInfo f = typeof(JNetClient).GetField("m_queReceiveEvt", BindingFlags.NonPublic | BindingFlags.Instance);
            // 200 polls at 50 ms each wait about 10 s before the TimeoutException. Only one event
            // is taken, so each request is expected to produce one reply.
            for (int i = 0; i < 200; i++)
            {
                Queue<JEvent> q = ((XNet.Libs.Net.MessageQueue<JEvent>)f.GetValue(client)).GetMessage();
                if (q.Count > 0) return q.Dequeue();
                Thread.Sleep(50);
            }
            throw new TimeoutException("no reply");
        }

        [Fact]
        public void An_elite_dungeon_opens_once_its_chapter_is_cleared_keeps_its_best_stars_and_its_clears_run_out()
        {
            account.GiveMoney(EMoneyType.eGogi, 100);
            account.DunStars[1] = 3;
            account.DunStars[2] = 3;
            var team = new List<short> { 1 };
            // Dungeons 1 and 2 have stars but dungeon 3 has none, so chapter 1 counts as not
            // cleared.
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Ask(() => client.DunEliteStart_REQ(1001, 0, 0, team)));

            account.DunStars[3] = 1;
            Assert.Equal(JError.eFRET_OK, Ask(() => client.DunEliteStart_REQ(1001, 0, 0, team)));
            // The elite start takes 10 stamina: 100 becomes 90.
            Assert.Equal(90, account.Gogi);
            Assert.Equal(JError.eFRET_OK, Ask(() => client.DunEliteFinish_REQ(1001, true, 3, new List<long> { hero.UID })));
            Assert.Equal(JError.eFRET_OK, Ask(() => client.DunEliteStart_REQ(1001, 0, 0, team)));
            Assert.Equal(JError.eFRET_OK, Ask(() => client.DunEliteFinish_REQ(1001, true, 1, new List<long> { hero.UID })));
            // A 3-star finish followed by a 1-star finish leaves 3, because the best result is
            // kept.
            Assert.Equal(3, account.EliteStars[1001]);
            // Two wins give 600 gold, 300 a win.
            Assert.Equal(600, account.Gold);
            Assert.Equal(2, account.Count(15001));      // a ticket a win (drop list 15002)

            Assert.Equal(JError.eFRET_OK, Ask(() => client.DunEliteStart_REQ(1001, 0, 0, team)));
            Assert.Equal(JError.eFRET_OK, Ask(() => client.DunEliteFinish_REQ(1001, true, 2, new List<long> { hero.UID })));
            // Three finishes use up EliteClearCount 3. Gogi stays at 70 (100 minus three starts of
            // 10), so the refused start takes no stamina.
            Assert.Equal(JError.eFRET_PLAY_NOTENABLE, Ask(() => client.DunEliteStart_REQ(1001, 0, 0, team)));
            Assert.Equal(70, account.Gogi);
        }

        [Fact]
        public void A_sweep_needs_a_three_star_clear_and_takes_a_ticket_and_the_stamina_a_run()
        {
            // 12 stamina covers two runs at 5 each, so the three runs asked for below stop after
            // two.
            account.GiveMoney(EMoneyType.eGogi, 12);
            account.GiveItem(15001, 3);
            account.DunStars[1] = 2;
            // With only 2 stars the sweep is refused and no ticket is taken.
            Assert.Equal(JError.eFRET_DUN_STAR_NOT_ENOUGH, Ask(() => client.SweepDunAdvFinish_REQ(1, 2)));
            Assert.Equal(3, account.Count(15001));

            account.DunStars[1] = 3;
            Assert.Equal(JError.eFRET_OK, Ask(() => client.SweepDunAdvFinish_REQ(1, 3)));
            Assert.Equal(1, account.Count(15001));      // the stamina ran out after two runs
            Assert.Equal(2, account.Gogi);
            // Each run gives 100 gold, 10 exp and two CI15002, and two runs doubles each of these.
            Assert.Equal(200, account.Gold);
            Assert.Equal(20, account.Exp);
            Assert.Equal(4, account.Count(15002));
            // The 2 stamina left is below the 5 a run needs.
            Assert.Equal(JError.eFRET_GOGI_NOT_ENOUGH, Ask(() => client.SweepDunAdvFinish_REQ(1, 1)));
        }

        // An elite dungeon's sweep uses its clears left; its reply (OnSweepDunEliteFinish_ACK) puts the
        // drops in the client's bag and the exp gained on the account, as the normal sweep's does.
        [Fact]
        public void An_elite_sweep_uses_the_clears_left_and_its_reply_fills_the_bag()
        {
            account.GiveMoney(EMoneyType.eGogi, 100);
            account.GiveItem(15001, 5);
            account.EliteStars[1001] = 3;
            // Info.jAccountInfo is static client state that the ACK handler writes into. It is
            // swapped for the account's info here and restored in finally.
            JAccountInfo infoBefore = Info.jAccountInfo;
            Info.jAccountInfo = account.Info();
            Info.AccountRealExp = 0;
            try
            {
                JEvent reply = Reply(() => client.SweepDunEliteFinish_REQ(1001));
                Assert.Equal(JError.eFRET_OK, reply.m_eRetValue);
                // Three clears left at 10 stamina each take 30 from 100.
                Assert.Equal(70, account.Gogi);
                // The handler is private, so it is called by reflection, which wraps its
                // exceptions in TargetInvocationException.
                try { typeof(JNetClient).GetMethod("OnSweepDunEliteFinish_ACK", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, new object[] { reply }); }
                catch (TargetInvocationException e) when (e.InnerException is NullReferenceException) { }   // the result popup: no UI here
                Assert.True(Info.jAccountInfo.m_dictComsumeItem.ContainsKey(15001));   // the tickets the drop list gives
                // AccountRealExp started at 0, so after the handler it should hold all the exp the
                // account has.
                Assert.Equal(account.Exp, Info.AccountRealExp);
            }
            finally
            {
                Info.jAccountInfo = infoBefore;
                Info.AccountRealExp = 0;
            }
        }

        // the labyrinth's requests as PageLabyrinthOfNew and World send them (labyrinth type 0:
        // difficulties 1-2, Dungeon 3001-3002 for 6 and 8 stamina; Labyrinth 15001's rewards three
        // CI15002, 200 gold and 50 labyrinth points)
        [Fact]
        public void A_labyrinth_difficulty_opens_after_three_stars_on_the_one_before_and_a_won_battle_gives_its_rewards_once()
        {
            // 20 stamina is used up exactly by two runs of difficulty 1 (6 each) and one of
            // difficulty 2 (8).
            account.GiveMoney(EMoneyType.eGogi, 20);
            var team = new List<short> { 1 };
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Ask(() => client.StartBattleAboutLabyrinth_C2S(0, 2, team)));
            Assert.Equal(JError.eFRET_OK, Ask(() => client.StartBattleAboutLabyrinth_C2S(0, 1, team)));
            Assert.Equal(14, account.Gogi);
            Assert.Equal(JError.eFRET_OK, Ask(() => client.FinishBattleAboutLabyrinth_C2S(0, 1, true, 2)));
            // No battle is running after the first finish, so this second finish is refused and
            // the rewards are not given twice.
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Ask(() => client.FinishBattleAboutLabyrinth_C2S(0, 1, true, 3)));
            Assert.Equal(200, account.Gold);
            Assert.Equal(50, account.Get(EMoneyType.eLabyrinthPoint));
            Assert.Equal(3, account.Count(15002));
            // Two stars on difficulty 1 are not enough to open difficulty 2.
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Ask(() => client.StartBattleAboutLabyrinth_C2S(0, 2, team)));

            Assert.Equal(JError.eFRET_OK, Ask(() => client.StartBattleAboutLabyrinth_C2S(0, 1, team)));
            Assert.Equal(JError.eFRET_OK, Ask(() => client.FinishBattleAboutLabyrinth_C2S(0, 1, true, 3)));
            // After the 3-star finish difficulty 2 opens: 20 − 6 − 6 − 8 leaves 0.
            Assert.Equal(JError.eFRET_OK, Ask(() => client.StartBattleAboutLabyrinth_C2S(0, 2, team)));
            Assert.Equal(0, account.Gogi);
            Assert.Equal(JError.eFRET_GOGI_NOT_ENOUGH, Ask(() => client.StartBattleAboutLabyrinth_C2S(0, 1, team)));
        }

        [Fact]
        public void A_chapter_reward_needs_its_stars_and_is_given_once()
        {
            account.DunStars[1] = 3;
            // Reward index 1 is the chapter's 3-star reward, and the 3 stars on dungeon 1 meet it.
            var first = new JChapterRewardinfo { m_sChapter = 1, m_byDunType = 1, m_byRewardIndex = 1 };
            Assert.Equal(JError.eFRET_OK, Ask(() => client.ChapterReward_REQ(first)));
            Assert.Equal(500, account.Gold);
            // A second claim of the same reward is refused and the gold stays at 500.
            Assert.Equal(JError.eFRET_STATE_ERROR, Ask(() => client.ChapterReward_REQ(first)));
            Assert.Equal(500, account.Gold);
            // Index 2 needs 6 stars but the chapter has only 3, so none of its tickets are given.
            Assert.Equal(JError.eFRET_DUN_STAR_NOT_ENOUGH, Ask(() => client.ChapterReward_REQ(new JChapterRewardinfo { m_sChapter = 1, m_byDunType = 1, m_byRewardIndex = 2 })));
            Assert.Equal(0, account.Count(15001));
        }
    }
}
