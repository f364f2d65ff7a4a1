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
        const string Unit = HeroesHost.Prefabs + "popupunitinfo.prefab/";
        const string Promotion = Unit + "Tab1/UnitPromotion/";

        // The hero page (FUNC12004) lists the account's heroes on its team tab; a hero dragged from the
        // list onto the second team place joins the fight team there; the change-leader button lists
        // the heroes again, and a pick is the account's leader.
        [Fact]
        public void The_hero_page_lists_the_heroes_a_drag_sets_the_team_and_a_pick_is_the_leader()
        {
            using (var host = new HeroesHost(a => HeroesHost.Hero(a, 12002)))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12004");
                host.Click(Hero + "TabGroup/TabTeam");
                Assert.NotNull(host.Shows(Hero + "obj_team_info/Scroll_Hero/Content/RoundUnitElt_1 [button]"));
                host.Send("drag " + Hero + "obj_team_info/Scroll_Hero/Content/RoundUnitElt_1 " + Hero + "obj_team_info/obj_exWeapon/ex_item_2/Btn_HeroClick");
                Assert.NotNull(host.Shows(Hero + "obj_team_info/obj_exWeapon/ex_item_2/txt_Name \"Hero12002\""));
                Assert.True(host.Until(a => a.FightTeam.Count == 3 && a.FightTeam[1] == a.Units.Values.First(u => u.Id == 12002).UID));
                host.Click(Hero + "TabGroup/TabInfo");
                host.Click(Hero + "InfoCon/obj_head/btn_changehead/obj_common_mid_btn");
                Assert.NotNull(host.Shows(Leader + "Elt1"));
                Assert.Equal(0, host.Count("Exception"));   // the placeholder slots' half alpha (DynamicSlot's Disable mark)
                host.Click(Leader + "Elt1");
                Assert.True(host.Until(a => a.LeaderUnit > 0 && a.Units.Values.Any(u => u.Id == a.LeaderUnit)));
            }
        }

        // The hero page's team button opens the hero's page (PopupUnitInfo) on the first hero: an exp
        // potion held down feeds it up to what the account's level allows (three: 299 exp, level 2),
        // a skill level then takes its 100 gold, and the grade up takes Unit 12001's two 12005 and
        // 500 gold; the page shows each.
        [Fact]
        public void The_hero_page_feeds_exp_levels_a_skill_and_grades_the_hero_up()
        {
            using (var host = new HeroesHost(a => { a.Exp = 100; a.GiveItem(12003, 5); a.GiveItem(12005, 2); a.GiveMoney(EMoneyType.eGold, 1000); }))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12004");
                host.Click(Hero + "InfoCon/obj_head/btn_changebattle/obj_common_mid_btn");
                Assert.NotNull(host.Shows(Unit + "HeroInfo/Level \"1 (0)\""));
                host.Send("hold " + Unit + "Tab1/ExpItems/ExpItem_0 600");
                Assert.NotNull(host.Shows(Unit + "HeroInfo/Level \"2 (299)\""));
                Assert.True(host.Until(a => a.Units.Values.First().Exp == 299 && a.Count(12003) == 2));
                host.Click(Unit + "TabGroup/Tab2");
                host.Click(Unit + "Tab2/Skills/Skill_0/BtnLvUp0");
                Assert.NotNull(host.Shows(Unit + "Tab2/Skills/Skill_0/GoldVal \"200\""));
                Assert.True(host.Until(a => a.Units.Values.First().SkillLv[0] == 2 && a.Gold == 900));
                host.Click(Unit + "TabGroup/Tab1");
                host.Click(Unit + "Tab1/BtnUpGrade");
                Assert.NotNull(host.Shows(Unit + "HeroInfo/Grade \"2\""));
                Assert.True(host.Until(a => a.Units.Values.First().Grade == 2 && a.Count(12005) == 0 && a.Gold == 400));
            }
        }

        // The hero's promotion panel: the soul exchange turns ten hero souls (Unit 12001's
        // SoulExchange) into a piece, and with the ten pieces UnitGrade row 2 asks the promotion takes
        // them and its 1000 gold; the hero list's pick shows the new grade.
        [Fact]
        public void The_promotion_panel_exchanges_souls_and_promotes_the_hero()
        {
            using (var host = new HeroesHost(a => { a.GiveItem(12002, 10); a.Pieces[12001] = 9; a.GiveMoney(EMoneyType.eGold, 1000); }))
            {
                host.Start();
                host.ToTown();
                host.ClickFunction("FUNC12004");
                host.Click(Hero + "InfoCon/obj_head/btn_changebattle/obj_common_mid_btn");
                host.Click(Unit + "Tab1/BtnPromotion");
                Assert.NotNull(host.Shows(Promotion + "ImageTop/GaugeGroup/GaugeGroup/FrameGauge/TxtGauge \"9/10\""));
                host.Click(Promotion + "ImageTop/GaugeGroup/BtnExchange");
                Assert.True(host.Until(a => a.Pieces[12001] == 10 && a.Count(12002) == 0));
                host.Click(Promotion + "BtnClose");
                host.Click(Unit + "Tab1/BtnPromotion");
                Assert.NotNull(host.Shows(Promotion + "ImageTop/GaugeGroup/GaugeGroup/FrameGauge/TxtGauge \"10/10\""));
                host.Click(Promotion + "ImgBom/ButtonDo");
                Assert.True(host.Until(a => a.Units.Values.First().Grade == 2 && a.Pieces[12001] == 0 && a.Gold == 0));
                host.Click(Unit + "HeroList/Content/RoundUnitElt_0");
                Assert.NotNull(host.Shows(Unit + "HeroInfo/Grade \"2\""));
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
