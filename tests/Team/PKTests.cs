/*
 * Runs the PK invitation in two ways. The first test drives two host processes as Ann and Bob,
 * from the town to a finished PK fight. It waits on log lines and on screen prints, then reads the
 * saved accounts to check the wins and losses. The second test skips the UI and talks to a started
 * chat server through two nested ChatClient instances. Each client queues the PK notices it gets
 * in Got, and Next hands them back in the order they arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServer;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Team
{
    /// <summary>
    /// PK with two clients, each host in its own process: Ann invites her friend Bob from his friend
    /// page (PageFriendLook's PK button: the chat server's PKInvite_REQ), Bob accepts in the chat's PK
    /// invitation tab (ChatElt: PKInviteConfirm_REQ); the chat server hands both one key
    /// (PKInviteConfirm_NOT), PKMatchClient logs in with it at B[3] (the boss front passes it to the PK
    /// match server), the match server pairs the two and opens their room (ePKStart_S2C), both fight it
    /// through RoomNotifyGate, and its end is ePKBattleEnd_S2C: the result page on both, the PK record
    /// on the accounts, which Ann's friend details then show.
    /// </summary>
    public class PKTests
    {
        const string P = "resources/uiprefabs/prefabs/";

        // whether the screen printed now shows the text (within the seconds)
        static bool Shows(HostProcess host, string text, int seconds = 30) => HostProcess.Until(() =>
        {
            // The count is taken before "screen" is sent, so older output that already holds the
            // text can't pass. Only a print made after the request counts, and the 200 ms sleep
            // gives it time to arrive.
            int before = host.Count(text);
            host.Send("screen");
            Thread.Sleep(200);
            return host.Count(text) > before;
        }, seconds);

        [Fact]
        public void PK_InvitedFromAFriendsPage_Accepted_FoughtInTheRoom_TheRecordKept()
        {
            // Each host process needs its own run, one for each client.
            string runA = HostProcess.NewRun("team-pk-a"), runB = HostProcess.NewRun("team-pk-b");
            // Bob is created in the same store as Ann, so run A's file holds both accounts, and
            // the check after the fight loads both from it.
            Account ann = HostProcess.SeedGuest(runA, "guestpka", "Ann", out Accounts store);
            HostProcess.FightTeam(ann, 1, 2, 3);
            Account bob = store.Create("guestpkb");
            bob.Nick = "Bob";
            HostProcess.FightTeam(bob, 1, 2, 3);
            // The friendship is set on both sides, so Bob is the only entry (Elt0) on Ann's friend
            // page.
            ann.Friends.Add(bob.UID);
            bob.Friends.Add(ann.UID);
            store.Save();
            // Run B is seeded with Bob's guest id so host b plays as Bob; its store is not needed
            // here.
            HostProcess.SeedGuest(runB, "guestpkb", "Bob", out Accounts _);
            // Both hosts get the same port, and only b is started with --no-server-list.
            string port = HostProcess.FreeListPort().ToString();

            using (var a = new HostProcess(runA, "--port", port))
            using (var b = new HostProcess(runB, "--port", port, "--no-server-list"))
            {
                foreach (var h in new[] { a, b })
                {
                    // The first screen can take longer than the default 30 seconds, so 90 are
                    // allowed.
                    Assert.True(Shows(h, "BtnStart/Text \"Start\"", 90));
                    h.Send("click " + P + "pagehome.prefab/obj_board/After/BtnStart");
                }
                Assert.True(a.UntilTownLoaded() && b.UntilTownLoaded());
                // The test waits until the chat server has logged both accounts, so that the
                // invitation that follows has Bob to reach.
                Assert.True(HostProcess.Until(() => a.Count("ChatServer: account 1001 \"Ann\"") > 0 && a.Count("ChatServer: account 1002 \"Bob\"") > 0, 60));

                Assert.True(a.ClickTownButton("UI_FUNC_FRIEND"));
                Assert.True(Shows(a, "popupfriend.prefab/obj_board/obj_friend_panel/ScrollGroup/ScrollRect/Elt0/Name \"Bob\""));
                a.Send("click " + P + "popupfriend.prefab/obj_board/obj_friend_panel/ScrollGroup/ScrollRect/Elt0");
                Assert.True(Shows(a, "popupfriendlook.prefab/board/btn_pk [button]"));
                a.Send("click " + P + "popupfriendlook.prefab/board/btn_pk");
                Assert.True(HostProcess.Until(() => a.Count("ChatServer: \"Ann\" invites \"Bob\" to PK") > 0, 20));
                Assert.True(Shows(a, "popupraidmatching.prefab/Board/Title \"UI21734\""));

                // The chat popup is opened on Bob's host by command rather than through a town
                // button.
                b.Send("cmd +PopupChat");
                Assert.True(Shows(b, "popupchat.prefab/obj_board/obj_toggle/toggle_tabpk [toggle off]"));
                b.Send("click " + P + "popupchat.prefab/obj_board/obj_toggle/toggle_tabpk");
                const string invitation = "popupchat.prefab/obj_board/list/ScrollGroup/ScrollRect/chat index: 0/";
                Assert.True(Shows(b, invitation + "Other/FaceBack/Name \"Ann\""));
                b.Send("click " + P + invitation + "Other/Balloon/obj_btn_accept/obj_common_mid_btn");

                // The log may name the pair in either order, so the two counts are added. The sum
                // must be exactly 1: one room for the pair.
                Assert.True(HostProcess.Until(() => a.Count("MatchServer: PK room 1: Ann vs Bob") + a.Count("MatchServer: PK room 1: Bob vs Ann") == 1, 30));
                Assert.True(HostProcess.Until(() => a.Count("C2M_BeginRoomLogin:OK") > 0 && b.Count("C2M_BeginRoomLogin:OK") > 0, 30));
                Assert.True(HostProcess.Until(() => a.Count("battle server: room 1 ends: ") > 0, 120));
                // Either side may win the battle, but exactly one of the two win lines must
                // appear.
                Assert.True(HostProcess.Until(() => a.Count("MatchServer: PK room 1: Ann wins") + a.Count("MatchServer: PK room 1: Bob wins") == 1, 10));
                const string result = "popupteamlenusbattleresult.prefab/Board/";
                // The prefix matches both the win and the lose text, so it only shows that each
                // host reached its result page.
                Assert.True(Shows(a, result + "txt_result_") && Shows(b, result + "txt_result_"));
                // The winner read from the log decides which host must show the win text and which
                // numbers the saved records must hold.
                bool annWon = a.Count("MatchServer: PK room 1: Ann wins") == 1;
                Assert.True(Shows(annWon ? a : b, result + "txt_result_win_desc") && Shows(annWon ? b : a, result + "txt_result_lose_desc"));

                Accounts after = Accounts.Load(Accounts.FileIn(runA));
                Account annAfter = after.All.Single(x => x.Nick == "Ann"), bobAfter = after.All.Single(x => x.Nick == "Bob");
                // For example, if Ann won, the expected {1, 0, 0, 1} means Ann has one win and no
                // loss, and Bob has no win and one loss.
                Assert.Equal(annWon ? new[] { 1, 0, 0, 1 } : new[] { 0, 1, 1, 0 }, new[] { annAfter.PKWins, annAfter.PKLosses, bobAfter.PKWins, bobAfter.PKLosses });

                // back to the town; Bob's details on Ann's friend page show his PK record
                a.Send("click " + P + result + "BtnReturn");
                // The battle world being destroyed marks the return from the fight. The account
                // name on the top bar then shows the town is back.
                Assert.True(HostProcess.Until(() => a.Count("WorldView OnDestroy") > 0, 30));
                Assert.True(Shows(a, "TopBar/Account/AccountName \"Ann\"", 60));
                Assert.True(a.ClickTownButton("UI_FUNC_FRIEND"));
                Assert.True(Shows(a, "popupfriend.prefab/obj_board/obj_friend_panel/ScrollGroup/ScrollRect/Elt0/Name \"Bob\""));
                a.Send("click " + P + "popupfriend.prefab/obj_board/obj_friend_panel/ScrollGroup/ScrollRect/Elt0");
                Assert.True(Shows(a, "popupfriendlook.prefab/board/btn_look [button]"));
                a.Send("click " + P + "popupfriendlook.prefab/board/btn_look");
                // The expected text ends with Bob's saved win count: 1 if he won, 0 if Ann did.
                Assert.True(Shows(a, "obj_pkInfo/TextWinTimes \"UI25546" + bobAfter.PKWins + "\""));
                Assert.True(Shows(a, "obj_pkInfo/TextTotalTimes \"UI255311\""));
            }
        }
    
        // A chat client as JDRChatClient joins and logs in, keeping the PK notices it gets.
        class ChatClient : Tests.Host.ChatClient
        {
            /// <summary>
            /// Got is filled by the stub handlers and drained by Next.
            /// </summary>
            public readonly List<string> Got = new List<string>();

            /// <summary>
            /// The handlers are set before Login, so a notice that comes right after the login is
            /// not missed.
            /// </summary>
            public ChatClient(int port, long uid) : base(port)
            {
                Stub.PKInviteResult_ACK = (remote, rc, ret) => Add("result " + ret);
                Stub.PKInviteToTarget_NOT = (remote, rc, buff) =>
                {
                    int type = 0; short unit = 0, level = 0; string nick = null; long from = 0;
                    // The fields are read in the order the notice packs them; only the inviter's
                    // id goes into the line.
                    buff.Get(ref type).Get(ref unit).Get(ref level).Get(ref nick).Get(ref from);
                    return Add("invited by " + from);
                };
                Stub.PKInviteSet_ACK = (remote, rc, forbid) => Add("forbid " + forbid);
                Stub.PKInviteRefuse_NOT = (remote, rc, uid2) => Add("refused by " + uid2);
                Stub.PKInviteCancel_NOT = (remote, rc, uid2) => Add("cancelled " + uid2);
                Stub.PKInviteConfirm_NOT = (remote, rc, buff) =>
                {
                    var confirm = new PKConfirm_S2C();
                    confirm.Deserialize(buff);
                    // Only the confirm key is kept, so the test can compare the lines the two
                    // clients got.
                    return Add("key " + confirm.confirmKey);
                };
                Login(uid);
            }

            /// <summary>
            /// Add returns true as the value each stub handler must return.
            /// </summary>
            bool Add(string s) { lock (Got) Got.Add(s); return true; }

            public string Next()
            {
                // Next waits for at least one notice and takes the oldest, so the asserts follow
                // arrival order.
                Until(() => Got.Count > 0);
                string s = Got[0];
                Got.RemoveAt(0);
                return s;
            }
        }

        // The chat server's PK invitation: refused while the invited one takes none; only a waiting
        // invitation is confirmed (a refused one is not), and its confirm gives both the same key.
        [Fact]
        public void PKInvitation_OnlyAWaitingOneIsConfirmed_WithOneKeyForBoth()
        {
            using var server = ChatClient.StartServer();
            using var ann = new ChatClient(server.Port, 1001);
            using var bob = new ChatClient(server.Port, 1002);
            // Every invitation in this test packs type 2 into its buffer and targets 1002.
            Action<int> invite = type => ann.Proxy.PKInvite_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1002, new JEventBuff().Put(type));

            bob.Proxy.PKInviteSet_REQ(HostID.HostID_Server, RmiContext.ReliableSend, true);
            Assert.Equal("forbid True", bob.Next());
            invite(2);
            // While Bob forbids invitations, Ann's result is 2. The later Assert.Empty shows Bob
            // got no notice for it.
            Assert.Equal("result 2", ann.Next());

            bob.Proxy.PKInviteSet_REQ(HostID.HostID_Server, RmiContext.ReliableSend, false);
            Assert.Equal("forbid False", bob.Next());
            Assert.Empty(bob.Got);
            invite(2);
            // Once the forbid is lifted, the result is 0 and Bob gets the invitation from 1001.
            Assert.Equal("result 0", ann.Next());
            Assert.Equal("invited by 1001", bob.Next());
            bob.Proxy.PKInviteRefuse_NOT(HostID.HostID_Server, RmiContext.ReliableSend, 1001);
            Assert.Equal("refused by 1002", ann.Next());
            bob.Proxy.PKInviteConfirm_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1001);
            // Confirming after the refusal gives Bob a cancel for 1001 instead of a key.
            Assert.Equal("cancelled 1001", bob.Next());

            invite(2);
            Assert.Equal("result 0", ann.Next());
            Assert.Equal("invited by 1001", bob.Next());
            bob.Proxy.PKInviteConfirm_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1001);
            string key = bob.Next();
            Assert.StartsWith("key ", key);
            // "key " is 4 characters, so a length over 8 means the key itself has more than 4
            // characters.
            Assert.True(key.Length > 8);
            // Ann's line must match Bob's exactly: one key for both.
            Assert.Equal(key, ann.Next());
        }
    }
}
