using System;
using GameServer;
using JClass;
using Tests.Host;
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

        static HostProcess NewHost(string run, int port, bool standIns) =>
            standIns ? new HostProcess(run, "--port", port.ToString()) : new HostProcess(run, "--port", port.ToString(), "--no-server-list");

        // Ann (the first host's guest) and Bob (the second's), each with a nick, gold and a hero, in
        // the first host's store (the second joins its stand-ins).
        static Accounts Seed(string annRun, string bobRun)
        {
            HostProcess.SeedGuest(bobRun, "guest-bob", "Bob", out _);
            Accounts accounts;
            Account ann = HostProcess.SeedGuest(annRun, "guest-ann", "Ann", out accounts);
            Account bob = accounts.Create("guest-bob");
            bob.Nick = "Bob";
            foreach (Account a in new[] { ann, bob })
            {
                a.GiveMoney(EMoneyType.eGold, 200000);
                Hero(a, 1);
            }
            accounts.Save();
            return accounts;
        }

        // a hero of this Unit id (grade 1, three skills at level 1) in the account's fight team
        static void Hero(Account a, short id)
        {
            var hero = new Unit { UID = a.NewUid(), Id = id, Grade = 1 };
            hero.SkillLv.AddRange(new byte[] { 1, 1, 1 });
            a.Units[hero.UID] = hero;
            a.FightTeam.Add(hero.UID);
        }

        // Ann, the run's returning guest, with a hero of this Unit id, master of her guild "Lions"
        // (the store saved by the caller)
        internal static Account SeedGuildMaster(string run, short heroId, out Accounts accounts)
        {
            Account ann = HostProcess.SeedGuest(run, "guest-ann", "Ann", out accounts);
            Hero(ann, heroId);
            ann.Guild = new Guild { UID = (int)ann.UID, Name = "Lions" };
            ann.GuildUID = ann.Guild.UID;
            return ann;
        }

        // A client from the start to the town (its account's nick shown).
        internal static void ToTown(HostProcess host, string nick)
        {
            Assert.True(host.UntilScreenShows("After/BtnStart [button]", 180));
            host.Send(Start);
            Assert.True(host.UntilTownLoaded(120));
            Assert.True(host.UntilScreenShows("AccountName \"" + nick + "\"", 120));
        }

        // Ann's host (with every stand-in) and Bob's (joining them), on fresh run folders (Seed), both
        // from the start to the town; then the job.
        static void InTown(Action<HostProcess, HostProcess> job)
        {
            int port = HostProcess.FreeListPort();
            string annRun = HostProcess.NewRun("social-job"), bobRun = HostProcess.NewRun("social-job");
            Seed(annRun, bobRun);
            using (var ann = NewHost(annRun, port, true))
            using (var bob = NewHost(bobRun, port, false))
            {
                ToTown(ann, "Ann");
                ToTown(bob, "Bob");
                job(ann, bob);
            }
        }

        // A line Ann sends in the world channel reaches Bob's town chat strip (the chat stand-in
        // relays it to everyone in the channel, with Ann's nick from her account); Bob whispers to her
        // from her line's menu (PopupUserLook's btn_chat): each private tab shows it once (Bob's own
        // copy, Ann's from the chat server); Bob's quit ends his connection and the chat server lets
        // him go.
        [Fact]
        public void Chat_ALineReachesTheOtherClient_AndTheOneThatQuitsLeaves()
        {
            InTown((ann, bob) =>
            {
                Assert.True(HostProcess.Until(() => ann.Count("ChatServer: account 1002 \"Bob\" in channel 1") > 0, 20));

                ann.Send("cmd +PopupChat");
                ann.Send("type " + P + "popupchat.prefab/obj_board/obj_topbar/input_chat hello Bob");
                ann.Send("click " + P + "popupchat.prefab/obj_board/obj_topbar/btn_sendmsg");
                Assert.True(bob.UntilScreenShows("Ann:</color>hello Bob"));

                const string Line = P + "popupchat.prefab/obj_board/list/ScrollGroup/ScrollRect/chat index: ";
                bob.Send("cmd +PopupChat");
                Assert.True(bob.UntilScreenShows(Line + "0/Other/FaceBack/Name \"Ann\""));
                bob.Send("click " + Line + "0/Other/FaceBack/Face");
                Assert.True(bob.UntilScreenShows(P + "popupuserlook.prefab/board/btn_chat [button]"));
                bob.Send("click " + P + "popupuserlook.prefab/board/btn_chat", "type " + P + "popupchat.prefab/obj_board/obj_topbar/input_chat psst",
                    "click " + P + "popupchat.prefab/obj_board/obj_topbar/btn_sendmsg");
                ann.Send("click " + P + "popupchat.prefab/obj_board/obj_toggle/toggle_tabprivate");
                Assert.True(ann.UntilScreenShows(Line + "0/Other/Balloon/Desc \"psst\""));
                Assert.True(bob.ScreenShowsNow(Line + "0/Other/Balloon/Desc \"UI21719psst\""));
                Assert.False(ann.ScreenShowsNow(Line + "1/") || bob.ScreenShowsNow(Line + "1/"));

                bob.Quit();
                Assert.True(HostProcess.Until(() => ann.Count("ChatServer: account 1002 leaves") > 0, 30));
                ann.Quit();
            });
        }

        // Bob finds Ann by her nick and asks her; she sees the request and accepts it; both lists
        // then hold the other. Ann gives gogi once; Bob takes it (FriendGogiNum) once.
        [Fact]
        public void Friends_ARequestByNickIsAccepted_AndTheGiftTakenOnce()
        {
            const string Add = P + "popupfriendadd.prefab/Board/";
            const string Row = P + "popupfriend.prefab/obj_board/obj_friend_panel/ScrollGroup/ScrollRect/Elt0/";
            const string Request = P + "popupfriendreqlist.prefab/Board/ScrollGroup/ScrollRect/Elt0/";
            InTown((ann, bob) =>
            {
                bob.Send(FriendButton);
                Assert.True(bob.UntilScreenShows(P + "popupfriend.prefab/obj_board/obj_friend_panel/Bottom/BtnAdd [button]"));
                bob.Send("click " + P + "popupfriend.prefab/obj_board/obj_friend_panel/Bottom/BtnAdd");
                bob.Send("type " + Add + "input Ann");
                Assert.True(bob.UntilScreenShows(Add + "Inner/ScrollGroup/ScrollRect/Elt0/Name \"Ann\""));
                bob.Send("click " + Add + "Inner/ScrollGroup/ScrollRect/Elt0/BtnRequest");
                Assert.True(bob.UntilScreenShows(Add + "Inner/ScrollGroup/ScrollRect/Elt0/BtnRequest [button off]"));

                ann.Send(FriendButton);
                Assert.True(ann.UntilScreenShows(P + "popupfriend.prefab/obj_board/obj_friend_panel/txtNoFriend"));
                ann.Send("click " + P + "popupfriend.prefab/obj_board/obj_friend_panel/Bottom/Btn_RequestList");
                Assert.True(ann.UntilScreenShows(Request + "Name \"Bob\""));
                ann.Send("click " + Request + "BtnAgree");
                Assert.True(ann.UntilScreenShows(Row + "Name \"Bob\""));
                ann.Send("click " + Row + "BtnGive");
                Assert.True(ann.UntilScreenShows(Row + "BtnGive [button off]"));

                bob.Send("click " + Add + "Top/btn_close");
                bob.Send("click " + P + "popupfriend.prefab/" + P + "obj_common_pageframe.prefab(Clone)/btn_close");
                Assert.True(HostProcess.Until(() => !bob.ScreenShowsNow(P + "popupfriend.prefab/"), 20));
                bob.Send(FriendButton);
                Assert.True(bob.UntilScreenShows(Row + "BtnGet [button]"));
                bob.Send("click " + Row + "BtnGet");
                Assert.True(bob.UntilScreenShows(Row + "BtnGet [button off]"));
                Assert.True(bob.UntilScreenShows("GetTime \"UI21695<color='#FFE200FF'>1/10</color>\""));
                bob.Quit();
                ann.Quit();
            });
        }

        // Ann founds a guild (its price taken); Bob asks to join from the guild list, Ann accepts him
        // from the management tab; both see the two members; Ann kicks Bob out.
        [Fact]
        public void Guild_CreatedJoinedOnTheMastersAccept_ThenKicked()
        {
            const string G = P + "guildplate.prefab/";
            const string Members = G + "obj_board/obj_boardguild_info/obj_guildperson/obj_personlist/scrollrect_group/obj_scrollrect/";
            const string Requests = G + "obj_board/obj_boardsetting_info/obj_guild_setting_info/obj_guildperson_req/obj_personreq_list/scrollrect_group/obj_scrollrect/";
            InTown((ann, bob) =>
            {
                ann.Send(GuildButton);
                Assert.True(ann.UntilScreenShows(G + "obj_board/obj_boardfree_lancer/InfoPanel/GuildCreate/btn_create [button]"));
                ann.Send("click " + G + "obj_board/obj_boardfree_lancer/InfoPanel/GuildCreate/btn_create");
                ann.Send("type " + P + "popupguildcreate.prefab/obj_board/input_guildname Lions");
                ann.Send("click " + P + "popupguildcreate.prefab/obj_board/btn_create");
                Assert.True(ann.UntilScreenShows("txt_member \"1/20\""));
                Assert.True(ann.UntilScreenShows("Gold/Text \"100000\""));

                bob.Send(GuildButton);
                string lions = G + "obj_board/obj_boardfree_lancer/togglelist_group/obj_recommendlist/scrollrect_group/obj_scrollrect/GuildRecommendElt_0/";
                Assert.True(bob.UntilScreenShows(lions + "Name \"Lions\""));
                bob.Send("click " + lions + "btn_join");

                ann.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_infomation");
                Assert.True(ann.UntilScreenShows(Requests + "JoinReqElt_0/obj_item_board/txt_name \"Bob\""));
                ann.Send("click " + Requests + "JoinReqElt_0/obj_item_board/btn_confirmin/obj_common_mid_btn");
                ann.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_guilddetail");
                Assert.True(ann.UntilScreenShows(Members + "GuildPersonElt_1/obj_item_board/txt_name \"Bob\""));

                bob.Send("cmd close_page");
                bob.Send(GuildButton);
                Assert.True(bob.UntilScreenShows("txt_member \"2/20\""));

                ann.Send("click " + Members + "GuildPersonElt_1");
                ann.Send("click " + P + "popupguildcheckentrance.prefab/obj_board/list_btn/objFunItem_4");
                ann.Send("click " + P + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");
                Assert.True(HostProcess.Until(() => !ann.ScreenShowsNow(Members + "GuildPersonElt_1"), 20));
                bob.Quit();
                ann.Quit();
            });
        }

        // Ann, master of a level 2 guild with 130 donate points that signed today, opens the guild
        // page's functions: the welfare page buys GuildGift row 1 (20 of the guild's points); the
        // attend page shows today signed, its gift is drawn and the day shows drawn; the workshop
        // goes to level 2 (50) and its first skill to level 2 (50).
        [Fact]
        public void GuildFunctions_WelfareAttendWorkshopAndSkill()
        {
            int port = HostProcess.FreeListPort();
            string run = HostProcess.NewRun("social-guild");
            Accounts accounts;
            Account ann = SeedGuildMaster(run, 12001, out accounts);
            ann.Guild.Lv = 2;
            ann.Guild.Point = 130;
            ann.AttendToday();
            ann.AttendSigned |= 1 << (Account.AttendDay - 1);
            accounts.Save();
            const string G = P + "guildplate.prefab/";
            const string Funcs = "click " + G + "obj_board/obj_guildActive_info/ScrollView/Viewport/Content/obj_functionlist/btn_fun_";
            const string Welfare = P + "popupguildwelfare.prefab/";
            const string Smith = P + "popupguildblacksmith.prefab/obj_board/obj_skill_info/";
            string day = P + "popupguildattend.prefab/obj_board/obj_down/obj_list_week/attend_week_item" + (Account.AttendDay - 1) + "/";
            using (var host = NewHost(run, port, true))
            {
                ToTown(host, "Ann");
                host.Send(GuildButton);
                Assert.True(host.UntilScreenShows(G + "obj_tab_group/tab_controlinfo/tab_active"));
                host.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_active", Funcs + "2");
                Assert.True(host.UntilScreenShows(Welfare + "obj_board/obj_down_info/obj_first_money/obj_common_money_owninfo/txt_money \"130\""));
                host.Send("click " + Welfare + "obj_board/obj_item_list/scrollrect_group/obj_list_content/" + P + "obj_welfare_shop_item.prefab(Clone)",
                    "click " + P + "popupshopitembuy.prefab/obj_board/btn_buy");
                Assert.True(host.UntilScreenShows("systemmessage.prefab/Board/Text \"UI24289\""));
                Assert.True(host.UntilScreenShows("obj_common_money_owninfo/txt_money \"110\""));

                host.Send("click " + Welfare + P + "obj_common_pageframe.prefab(Clone)/btn_close", Funcs + "4");
                Assert.True(host.UntilScreenShows(day + "btn_reward [button]"));
                host.Send("click " + day + "btn_reward");
                Assert.True(host.UntilScreenShows(day + "img_titleblock/txt_attendstate \"UI21634\""));
                Assert.True(host.UntilScreenShows(P + "popupmultiplereward.prefab/obj_board/list_item/Reward_0"));

                host.Send("click " + P + "popupmultiplereward.prefab/obj_board/btn_confirm/obj_comon_btn",
                    "click " + P + "popupguildattend.prefab/" + P + "obj_common_pageframe.prefab(Clone)/btn_close", Funcs + "1");
                Assert.True(host.UntilScreenShows(Smith + "scrollrect_group/obj_scrollrect/GuildSkillElt_0/txt_skill_lv \"UI01101\""));
                host.Send("click " + Smith + "obj_skillup_info/btn_levelup/obj_comon_btn", "click " + P + "popupguildlevelup.prefab/obj_board/btn_common/obj_comon_btn",
                    "frames 30", "click " + P + "popupguildlevelup.prefab/obj_board/obj_common_frame_mini/btn_close",
                    "click " + Smith + "scrollrect_group/obj_scrollrect/GuildSkillElt_0");
                Assert.True(host.UntilScreenShows(P + "popupguildskillinfo.prefab/obj_board/obj_moneyinfo/txtfit_totalguild_pt \"60\""));
                host.Send("click " + P + "popupguildskillinfo.prefab/obj_board/obj_guild_nextskill/btn_lvup/obj_common_mid_btn",
                    "click " + P + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");
                Assert.True(host.UntilScreenShows(Smith + "scrollrect_group/obj_scrollrect/GuildSkillElt_0/txt_skill_lv \"UI01102\""));
            }
        }

        // Ann, in Bob's guild, opens the post reward page from the guild page's functions (btn_fun_0):
        // the guild's teams list Bob's; she joins it, her own team then shows Bob and her; she leaves
        // it and the list shows it again.
        [Fact]
        public void GuildPostReward_ATeamOfTheListJoined_ThenLeft()
        {
            int port = HostProcess.FreeListPort();
            string run = HostProcess.NewRun("social-post");
            Accounts accounts;
            Account ann = HostProcess.SeedGuest(run, "guest-ann", "Ann", out accounts);
            Account bob = accounts.Create("guest-bob");
            bob.Nick = "Bob";
            HostProcess.FightTeam(ann, 12001);
            HostProcess.FightTeam(bob, 12002);
            bob.Guild = new Guild { UID = (int)bob.UID, Name = "Lions" };
            bob.GuildUID = ann.GuildUID = bob.Guild.UID;
            var team = new PostTeam { Id = bob.NewUid(), Type = 1, End = System.DateTime.Now.AddHours(1) };
            team.Members.Add(bob.UID);
            bob.Guild.PostTeams.Add(team);
            accounts.Save();
            const string G = P + "guildplate.prefab/";
            const string R = P + "popupguildpostreward.prefab/obj_board/obj_mid_info/";
            const string Team = R + "obj_guildtotal_postreward/scrollrect_group/obj_content/objItem_0/";
            const string Mine = R + "obj_mypostreward_detail/obj_teamtype_list/scrollrect_group/content_list/objItem_1/obj_parent/obj_title/txt_title ";
            using (var host = NewHost(run, port, true))
            {
                ToTown(host, "Ann");
                host.Send(GuildButton);
                Assert.True(host.UntilScreenShows(G + "obj_tab_group/tab_controlinfo/tab_active"));
                host.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_active",
                    "click " + G + "obj_board/obj_guildActive_info/ScrollView/Viewport/Content/obj_functionlist/btn_fun_0");
                Assert.True(host.UntilScreenShows(Team + "txt_type_name \"<color='#ffffff'>GUILDTASK_NAME_1</color>\""));
                host.Send("click " + Team + "btn_joinin");
                Assert.True(host.UntilScreenShows(Mine + "\"Bob\""));
                Assert.True(host.Count("GameServer: guild \"Lions\" post reward: \"Ann\" joins team " + team.Id) > 0);
                Assert.True(host.UntilScreenShows(Mine + "\"Ann\""));
                host.Send("click " + R + "obj_mypostreward_detail/obj_down_info/btn_goto_task");
                Assert.True(host.UntilScreenShows(Team + "btn_joinin [button]"));
            }
        }
    }
}
