using System.Collections.Generic;
using System.Linq;
using GameServer;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// Blood brothers with three clients, each host in its own process: Alice forms a troop of the
    /// Alliance type (the town's team button: PopupFormATeam of type 1, create), Bob and Carol apply and
    /// she takes them in. Her town button of the Alliance function walks her to its NPC, whose talk
    /// (PopupBloodBrotherCreate) offers the blood city; its choice asks the troop through the chat server,
    /// Bob and Carol agree on PopupFormATeamFightWaiting, and the three enter the blood city XueMeng_01.
    /// There the blood brother NPC's talk lets the leader name the blood team (LJCreateBloodTeam); the
    /// members hear of it, and Bob's friend page lists the three on its blood brother tab.
    /// </summary>
    public class BloodBrotherJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        const string TeamButton = Prefabs + "mainui.prefab/PageMainUi/obj_account_container/obj_formateam_info/obj_team_info/obj_form_team/btn_func";
        const string Create = Prefabs + "popupbloodbrothercreate.prefab/obj_board/";

        static void ToTown(HostProcess host)
        {
            Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.UntilTownLoaded());
        }

        static void ToTroops(HostProcess host)
        {
            host.Send("click " + TeamButton);
            Assert.True(host.UntilScreenShows("popupformateam.prefab/obj_board/obj_down_info/btn_create_team [button]", 30));
        }

        [Fact]
        public void BloodBrothers_ATroopOfThreeEntersTheBloodCity_TheLeaderNamesTheBloodTeam()
        {
            string[] runs = HostProcess.SeedTroop("blood");
            string port = HostProcess.FreeListPort().ToString();

            using (var a = new HostProcess(runs[0], "--port", port))
            using (var b = new HostProcess(runs[1], "--port", port, "--no-server-list"))
            using (var c = new HostProcess(runs[2], "--port", port, "--no-server-list"))
            {
                var all = new[] { a, b, c };
                ToTown(a);
                ToTroops(a);
                a.Send("click " + Prefabs + "popupformateam.prefab/obj_board/obj_down_info/btn_create_team");
                Assert.True(a.UntilScreenShows("popupformateamdetail.prefab/", 30));
                const string apply = "popupformateam.prefab/obj_board/obj_mid_info/obj_team_all/scrollrect_group/content_list/objTeam_0/btn_reqin";
                foreach (HostProcess h in new[] { b, c })
                {
                    ToTown(h);
                    ToTroops(h);
                    Assert.True(h.UntilScreenShows(apply + " [button]", 30));
                    h.Send("click " + Prefabs + apply);
                }
                Assert.NotNull(HostProcess.SavedAccount(runs[0], x => x.TroopApplies.Count == 2));   // Alice's, the first account
                const string take = "popupformateamfriendlist.prefab/obj_board/obj_friend_info/rect_group/Viewport/obj_friend_list/objPerson_0/btn_req_or_accept";
                for (int i = 0; i < 2; i++)
                {
                    a.Send("click " + Prefabs + "popupformateamdetail.prefab/obj_board/obj_down_info/btn_req_list");
                    Assert.True(a.UntilScreenShows(take + " [button]", 30));
                    a.Send("click " + Prefabs + take);
                    Assert.NotNull(HostProcess.SavedAccount(runs[0], x => x.TroopMembers.Count == 2 + i));
                }
                Assert.True(HostProcess.Until(() => b.ScreenShows("popupformateamdetail.prefab/") && c.ScreenShows("popupformateamdetail.prefab/"), 30));

                // the Alliance NPC: the blood city for the troop of three
                Assert.True(a.ClickTownButton("FUNC23001"));
                const string enter = Create + "obj_down_tips/obj_toggle_list/" + Prefabs + "obj_npc_chat_toggle_item.prefab(Clone)";   // the first choice: the blood city
                Assert.True(a.UntilScreenShows(enter + " [toggle off]", 30));
                a.Send("click " + enter);
                const string agree = "popupformateamfightwaiting.prefab/obj_board/obj_down_info/btn_agree";
                foreach (HostProcess h in new[] { b, c })
                {
                    Assert.True(h.UntilScreenShows(agree + " [button]", 30));
                    h.Send("click " + Prefabs + agree);
                }
                Assert.True(HostProcess.Until(() => a.Count("ChatServer: troop ") > 0 && a.Count(" enters the blood city") > 0, 30));
                Assert.True(HostProcess.Until(() => all.All(h => h.Count("Add City Player Head Info") > 1), 60));

                // the blood brother NPC of the blood city: the leader names the blood team
                Assert.True(a.ClickTownButton("FUNC23002"));
                Assert.True(a.UntilScreenShows(Create + "obj_up_create/obj_input/input_chat [input", 30));
                a.Send("type " + Create + "obj_up_create/obj_input/input_chat Oath", "click " + Create + "obj_up_create/btn_confirm");
                Assert.True(HostProcess.Until(() => a.Count("GameServer: blood team 1 \"Oath\": Alice, Bob, Carol") > 0, 30));

                // Bob's friend page: the blood brother tab lists the three
                Assert.True(HostProcess.Until(() => b.Count("BloodBrotherCreateSuc_NOT") > 0, 30));
                Assert.True(b.ClickTownButton("UI_FUNC_FRIEND"));
                const string tab = "popupfriend.prefab/obj_board/obj_tab_group/toggle_blood_brother";
                Assert.True(b.UntilScreenShows(tab, 30));
                b.Send("click " + Prefabs + tab);
                const string list = "popupfriend.prefab/obj_board/obj_blood_brother_detail/obj_blood_brother_list/scrollrect_group/content_list/";
                Assert.True(b.UntilScreenShows(list + "objItem_2/obj_parent/txt_player_name \"Carol\"", 30));
                Assert.True(b.ScreenShowsNow("obj_up_info/txt_bloodbrother_name \"Oath\""));

                Accounts after = Accounts.Load(Accounts.FileIn(runs[0]));
                Assert.Equal(3, after.All.Count(x => x.BloodTeam == 1));
            }
        }
    }

    /// <summary>
    /// The chat server's blood city round as JDRChatClient and PageFormATeamFightWaiting use it: the
    /// leader's request reaches the members; the leader's enter goes through only when every member
    /// agreed, and only then are the members taken along.
    /// </summary>
    public class BloodCityRuleTests
    {
        class Member : ChatClient
        {
            public bool Asked;
            public int Agreed, Entered = -1, TakenAlong;

            public Member(int port, long uid) : base(port)
            {
                Stub.BloodBrotherRequest_NOT = (remote, rc, troop, from, msg, ok) => { Asked = ok; return true; };
                Stub.BloodBrotherAgreeOrRefuse_ACK = (remote, rc, ret, agree) => { Agreed++; return true; };
                Stub.BloodBrotherRealEnter_ACK = (remote, rc, ret) => { Entered = ret; return true; };
                Stub.BloodBrotherRealEnter_NOT = (remote, rc, troop, msg) => { TakenAlong++; return true; };
                Login(uid);
            }
        }

        static JEventBuff Users(params long[] ids) => new JEventBuff().Put(new List<long>(ids));

        [Fact]
        public void TheEnterWaitsForEveryMembersAgreement()
        {
            using var server = ChatClient.StartServer();
            using var ann = new Member(server.Port, 1001);
            using var bob = new Member(server.Port, 1002);

            ann.Proxy.BloodBrotherRequest_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, 1001, "");
            bob.Until(() => bob.Asked);
            ann.Proxy.BloodBrotherAgreeOrRefuse_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, 1001, true, "");
            ann.Until(() => ann.Agreed == 1);
            // Bob has not answered: nobody moves
            ann.Proxy.BloodBrotherRealEnter_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, 1001, "");
            ann.Until(() => ann.Entered != -1);
            Assert.NotEqual(0, ann.Entered);

            ann.Entered = -1;
            bob.Proxy.BloodBrotherAgreeOrRefuse_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1001), 1001, 1002, true, "");
            bob.Until(() => bob.Agreed == 1);
            ann.Proxy.BloodBrotherRealEnter_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, 1001, "");
            ann.Until(() => ann.Entered != -1);
            bob.Until(() => bob.TakenAlong > 0);
            Assert.Equal(0, ann.Entered);
            Assert.Equal(1, bob.TakenAlong);
        }
    }
}
