using System.Linq;
using JClass;
using Xunit;

namespace Tests.Heroes
{
    // Each job from the start, through the client's own code as the host joins it: the town's
    // function buttons (MainUiFunClient rows 12001-12004) open the altar, the quests, the options and
    // the hero page.
    public class HeroesJobTests
    {
        const string Options = HeroesHost.Prefabs + "popupsystemoption.prefab/obj_board/Contents/Inner/GameOptionGroup/";
        const string Altar = HeroesHost.Prefabs + "popupdimension.prefab/Broad/";
        const string Quests = HeroesHost.Prefabs + "popupstoryquestlist.prefab/Board/";
        const string Hero = HeroesHost.Prefabs + "popupequipment.prefab/";
        const string Leader = HeroesHost.Prefabs + "popupchangeleaderunit.prefab/obj_board/list_head/scrollrect_group/obj_scrollrect/";
        const string Talk = HeroesHost.Prefabs + "popuptalkbox.prefab/Box/";

        // The hero page (FUNC12004) lists the account's heroes on its team tab; its change-leader
        // button lists them again, and a pick is the account's leader.
        [Fact]
        public void The_hero_page_lists_the_heroes_and_a_pick_is_the_leader()
        {
            using (var host = new HeroesHost(a => a.FightTeam.Add(HeroesHost.Hero(a, 12002).UID)))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12004");
                host.Click(Hero + "TabGroup/TabTeam");
                Assert.NotNull(host.Shows(Hero + "obj_team_info/Scroll_Hero/Content/RoundUnitElt_1 [button]"));
                host.Click(Hero + "TabGroup/TabInfo");
                host.Click(Hero + "InfoCon/obj_head/btn_changehead/obj_common_mid_btn");
                Assert.NotNull(host.Shows(Leader + "Elt1"));
                host.Click(Leader + "Elt1");
                Assert.True(host.Until(a => a.LeaderUnit > 0 && a.Units.Values.Any(u => u.Id == a.LeaderUnit)));
            }
        }

        // Music off on the options page is kept (PlayerPrefs) and shown again by the next start.
        [Fact]
        public void Options_are_kept_and_read_back_on_the_next_start()
        {
            using (var host = new HeroesHost(a => { }))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12003");
                Assert.NotNull(host.Shows(Options + "Music/On [toggle on]"));
                host.Click(Options + "Music/Off");
                Assert.NotNull(host.Shows(Options + "Music/Off [toggle on]"));
                host.Quit();

                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12003");
                Assert.NotNull(host.Shows(Options + "Music/Off [toggle on]"));
            }
        }

        // The ten pull takes its 900 cubic (after the confirmation) and shows ten rewards; the heroes
        // it gave are in the account's hero list.
        [Fact]
        public void A_ten_pull_takes_its_cubic_and_its_heroes_join_the_list()
        {
            using (var host = new HeroesHost(a => a.GiveMoney(EMoneyType.eCubic, 900)))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12001");
                Assert.NotNull(host.Shows(Altar + "LInfo/Cash/Purchase10/Price/Text \"900\""));
                host.Click(Altar + "LInfo/Cash/Purchase10/Buy");
                const string yes = HeroesHost.Prefabs + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn";
                Assert.NotNull(host.Shows(yes + " [button]"));
                host.Click(yes);
                Assert.NotNull(host.Shows("popupdimensionreward.prefab/Broad/ItemList/Reward_9", 60));
                var account = host.Account();
                Assert.Equal(0, account.Cubic);
                Assert.True(account.Units.Count > 1);
                Assert.Contains(account.Units.Values, u => u.Id != 12001);
            }
        }

        // Quest 10 is done once a hero has a skill above level 1; its reward (300 gold) is claimed
        // once on the quest page, and the quest leaves the list.
        [Fact]
        public void A_done_quest_gives_its_reward_once()
        {
            using (var host = new HeroesHost(a => a.Units.Values.First().SkillLv[0] = 2))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12002");
                string quest = host.Shows("/title \"QUEST10_1\"");
                Assert.NotNull(quest);
                host.Click(quest.Substring(0, quest.IndexOf("/title ")));
                Assert.NotNull(host.Shows(Quests + "Info/btn_draw [button]"));
                host.Click(Quests + "Info/btn_draw");
                Assert.True(host.Until(a => a.Gold == 300));
                Assert.Equal(1, host.Account().Quests[10].RewardStep);
            }
        }

        // The talk box plays quest 10's talk (TalkBox group 12001) from the quest's go button, a line
        // a page, and the account keeps it as played.
        [Fact]
        public void The_talk_box_plays_its_rows()
        {
            using (var host = new HeroesHost(a => { }))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12002");
                string quest = host.Shows("/title \"QUEST10_1\"");
                Assert.NotNull(quest);
                host.Click(quest.Substring(0, quest.IndexOf("/title ")));
                host.Click(Quests + "Info/btn_go");
                Assert.NotNull(host.Shows(Talk + "Contents \"TALKUNIT12001:TALK12001_1\""));
                host.Click(Talk + "FullNext");
                Assert.NotNull(host.Shows(Talk + "Contents \"TALKUNIT12001:TALK12001_2\""));
                host.Click(Talk + "FullNext");
                Assert.True(host.Until(a => a.StoryHistory[2] == 12001));
            }
        }
    }
}
