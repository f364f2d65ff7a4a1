using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using JClass;
using Xunit;

namespace Tests.Social
{
    // The social jobs with two clients, as README runs them: two hosts in their own processes, the
    // first with every stand-in, the second joining them with its own run folder, each driven
    // through its console from the town. The run folders hold two returning guests (their ids in
    // PlayerPrefs) and the first's account store their records (a nick, gold, a hero), so Start
    // takes each straight to the town.
    public class SocialJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";
        const string Start = "click " + P + "pagehome.prefab/obj_board/After/BtnStart";
        const string Funcs = P + "mainui.prefab/PageMainUi/Obj_FuncContainer_3/";
        const string FriendButton = "click " + Funcs + "func_elt_2/obj_func_type_2/btn_func";
        const string GuildButton = "click " + Funcs + "func_elt_3/obj_func_type_2/btn_func";

        sealed class HostProcess : IDisposable
        {
            readonly Process process;
            readonly List<string> lines = new List<string>();
            readonly string run;

            public HostProcess(string run, int port, bool standIns)
            {
                this.run = run;
                var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
                {
                    RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
                };
                var args = new List<string> { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--run", run, "--port", port.ToString() };
                if (!standIns) args.Add("--no-server-list");
                foreach (string a in args) psi.ArgumentList.Add(a);
                process = Process.Start(psi);
                DataReceivedEventHandler take = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                process.OutputDataReceived += take;
                process.ErrorDataReceived += take;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            public int Count(string text) { lock (lines) return lines.FindAll(l => l.Contains(text)).Count; }

            public void Send(string command) { process.StandardInput.WriteLine(command); Thread.Sleep(150); }

            // whether this screen (the lines printed for it) shows the text
            public bool Shows(string text)
            {
                int from;
                lock (lines) from = lines.Count;
                Send("screen");
                lock (lines) return lines.FindIndex(from, l => l.Contains(text)) >= 0;
            }

            public bool Until(string text, int seconds = 20) => SocialJobTests.Until(() => Shows(text), seconds);

            public void Quit()
            {
                Send("quit");
                process.WaitForExit(10000);
            }

            public void Dispose()
            {
                if (!process.HasExited) process.Kill();
                process.WaitForExit();
                if (Directory.Exists(run)) Directory.Delete(run, true);
            }
        }

        // A server list port whose moved stand-in ports (the list's T 27001-27003 and B 27011-27026,
        // moved by port - 18090) are free and in range.
        static int FreeListPort()
        {
            var moved = new List<int> { 8911, 8912, 8913 };
            for (int b = 8921; b <= 8926; b++) { moved.Add(b); moved.Add(b + 10); }
            for (int i = 0; ; i++)
            {
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int n = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                if (n > 65535 - 8936) continue;
                try
                {
                    foreach (int m in moved)
                    {
                        var t = new TcpListener(IPAddress.Loopback, n + m);
                        t.Start();
                        t.Stop();
                    }
                    return n;
                }
                catch (SocketException) { if (i > 50) throw; }
            }
        }

        static bool Until(Func<bool> condition, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(200);
            }
            return true;
        }

        static string NewRun(string guest)
        {
            string run = Path.Combine(Path.GetTempPath(), "social-job-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(run);
            File.WriteAllText(Path.Combine(run, "PlayerPrefs.txt"), "GameSDK_GuestId\ts\t" + guest + "\n");
            return run;
        }

        // Ann (the first host's guest) and Bob (the second's), each with a nick, gold and a hero.
        static Accounts Seed(string firstRun)
        {
            var accounts = new Accounts(Accounts.FileIn(firstRun));
            foreach (string nick in new[] { "Ann", "Bob" })
            {
                Account a = accounts.Create("guest-" + nick.ToLowerInvariant());
                a.Nick = nick;
                a.GiveMoney(EMoneyType.eGold, 200000);
                var hero = new Unit { UID = a.NewUid(), Id = 1, Grade = 1 };
                hero.SkillLv.AddRange(new byte[] { 1, 1, 1 });
                a.Units[hero.UID] = hero;
                a.FightTeam.Add(hero.UID);
            }
            accounts.Save();
            return accounts;
        }

        // Both clients from the start to the town.
        static void ToTown(HostProcess ann, HostProcess bob)
        {
            Assert.True(ann.Until("After/BtnStart [button]", 180));
            ann.Send(Start);
            Assert.True(ann.Until("AccountName \"Ann\"", 120));
            Assert.True(bob.Until("After/BtnStart [button]", 180));
            bob.Send(Start);
            Assert.True(bob.Until("AccountName \"Bob\"", 120));
        }

        // A line Ann sends in the world channel reaches Bob's town chat strip (the chat stand-in
        // relays it to everyone in the channel, with Ann's nick from her account); Bob's quit ends
        // his connection and the chat server lets him go.
        [Fact]
        public void Chat_ALineReachesTheOtherClient_AndTheOneThatQuitsLeaves()
        {
            int port = FreeListPort();
            string annRun = NewRun("guest-ann"), bobRun = NewRun("guest-bob");
            Seed(annRun);
            using (var ann = new HostProcess(annRun, port, true))
            using (var bob = new HostProcess(bobRun, port, false))
            {
                ToTown(ann, bob);
                Assert.True(Until(() => ann.Count("ChatServer: account 1002 \"Bob\" in channel 1") > 0, 20));

                ann.Send("cmd +PopupChat");
                ann.Send("type " + P + "popupchat.prefab/obj_board/obj_topbar/input_chat hello Bob");
                ann.Send("click " + P + "popupchat.prefab/obj_board/obj_topbar/btn_sendmsg");
                Assert.True(bob.Until("Ann:</color>hello Bob"));

                bob.Quit();
                Assert.True(Until(() => ann.Count("ChatServer: account 1002 leaves") > 0, 30));
                ann.Quit();
            }
        }

        // Bob finds Ann by her nick and asks her; she sees the request and accepts it; both lists
        // then hold the other. Ann gives gogi once; Bob takes it (FriendGogiNum) once.
        [Fact]
        public void Friends_ARequestByNickIsAccepted_AndTheGiftTakenOnce()
        {
            int port = FreeListPort();
            string annRun = NewRun("guest-ann"), bobRun = NewRun("guest-bob");
            Seed(annRun);
            const string Add = P + "popupfriendadd.prefab/Board/";
            const string Row = P + "popupfriend.prefab/obj_board/obj_friend_panel/ScrollGroup/ScrollRect/Elt0/";
            const string Request = P + "popupfriendreqlist.prefab/Board/ScrollGroup/ScrollRect/Elt0/";
            using (var ann = new HostProcess(annRun, port, true))
            using (var bob = new HostProcess(bobRun, port, false))
            {
                ToTown(ann, bob);
                bob.Send(FriendButton);
                Assert.True(bob.Until(P + "popupfriend.prefab/obj_board/obj_friend_panel/Bottom/BtnAdd [button]"));
                bob.Send("click " + P + "popupfriend.prefab/obj_board/obj_friend_panel/Bottom/BtnAdd");
                bob.Send("type " + Add + "input Ann");
                Assert.True(bob.Until(Add + "Inner/ScrollGroup/ScrollRect/Elt0/Name \"Ann\""));
                bob.Send("click " + Add + "Inner/ScrollGroup/ScrollRect/Elt0/BtnRequest");
                Assert.True(bob.Until(Add + "Inner/ScrollGroup/ScrollRect/Elt0/BtnRequest [button off]"));

                ann.Send(FriendButton);
                Assert.True(ann.Until(P + "popupfriend.prefab/obj_board/obj_friend_panel/txtNoFriend"));
                ann.Send("click " + P + "popupfriend.prefab/obj_board/obj_friend_panel/Bottom/Btn_RequestList");
                Assert.True(ann.Until(Request + "Name \"Bob\""));
                ann.Send("click " + Request + "BtnAgree");
                Assert.True(ann.Until(Row + "Name \"Bob\""));
                ann.Send("click " + Row + "BtnGive");
                Assert.True(ann.Until(Row + "BtnGive [button off]"));

                bob.Send("click " + Add + "Top/btn_close");
                bob.Send("click " + P + "popupfriend.prefab/" + P + "obj_common_pageframe.prefab(Clone)/btn_close");
                Assert.True(Until(() => !bob.Shows(P + "popupfriend.prefab/"), 20));
                bob.Send(FriendButton);
                Assert.True(bob.Until(Row + "BtnGet [button]"));
                bob.Send("click " + Row + "BtnGet");
                Assert.True(bob.Until(Row + "BtnGet [button off]"));
                Assert.True(bob.Until("GetTime \"UI21695<color='#FFE200FF'>1/10</color>\""));
                bob.Quit();
                ann.Quit();
            }
        }

        // Ann founds a guild (its price taken); Bob asks to join from the guild list, Ann accepts him
        // from the management tab; both see the two members; Ann kicks Bob out.
        [Fact]
        public void Guild_CreatedJoinedOnTheMastersAccept_ThenKicked()
        {
            int port = FreeListPort();
            string annRun = NewRun("guest-ann"), bobRun = NewRun("guest-bob");
            Seed(annRun);
            const string G = P + "guildplate.prefab/";
            const string Members = G + "obj_board/obj_boardguild_info/obj_guildperson/obj_personlist/scrollrect_group/obj_scrollrect/";
            const string Requests = G + "obj_board/obj_boardsetting_info/obj_guild_setting_info/obj_guildperson_req/obj_personreq_list/scrollrect_group/obj_scrollrect/";
            using (var ann = new HostProcess(annRun, port, true))
            using (var bob = new HostProcess(bobRun, port, false))
            {
                ToTown(ann, bob);
                ann.Send(GuildButton);
                Assert.True(ann.Until(G + "obj_board/obj_boardfree_lancer/InfoPanel/GuildCreate/btn_create [button]"));
                ann.Send("click " + G + "obj_board/obj_boardfree_lancer/InfoPanel/GuildCreate/btn_create");
                ann.Send("type " + P + "popupguildcreate.prefab/obj_board/input_guildname Lions");
                ann.Send("click " + P + "popupguildcreate.prefab/obj_board/btn_create");
                Assert.True(ann.Until("txt_member \"1/20\""));
                Assert.True(ann.Until("Gold/Text \"100000\""));

                bob.Send(GuildButton);
                string lions = G + "obj_board/obj_boardfree_lancer/togglelist_group/obj_recommendlist/scrollrect_group/obj_scrollrect/GuildRecommendElt_0/";
                Assert.True(bob.Until(lions + "Name \"Lions\""));
                bob.Send("click " + lions + "btn_join");

                ann.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_infomation");
                Assert.True(ann.Until(Requests + "JoinReqElt_0/obj_item_board/txt_name \"Bob\""));
                ann.Send("click " + Requests + "JoinReqElt_0/obj_item_board/btn_confirmin/obj_common_mid_btn");
                ann.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_guilddetail");
                Assert.True(ann.Until(Members + "GuildPersonElt_1/obj_item_board/txt_name \"Bob\""));

                bob.Send("cmd close_page");
                bob.Send(GuildButton);
                Assert.True(bob.Until("txt_member \"2/20\""));

                ann.Send("click " + Members + "GuildPersonElt_1");
                ann.Send("click " + P + "popupguildcheckentrance.prefab/obj_board/list_btn/objFunItem_4");
                ann.Send("click " + P + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");
                Assert.True(Until(() => !ann.Shows(Members + "GuildPersonElt_1"), 20));
                bob.Quit();
                ann.Quit();
            }
        }
    }
}
