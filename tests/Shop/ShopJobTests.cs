// The shop group's jobs from the town through the client's own code as the host joins it: the host
// in its own process (Tests.Host.HostProcess: the client's singletons live once a process), driven
// through its console, its run folder seeded with the device's guest and that guest's account (a
// nick and a hero, so the login goes straight to the town; gold 1000, cubic 100). Each page opens
// from a town function button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Shop
{
    public sealed class ShopJobTests : IDisposable
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        readonly string run = HostProcess.NewRun("shop-job");
        HostProcess host, buyer;

        /// <summary>A returning guest of the run folder with a hero, gold and cubic (saved by the caller).</summary>
        static Account Seed(string run, string guest, string nick, out Accounts store)
        {
            Account a = HostProcess.SeedGuest(run, guest, nick, out store);
            Hero(a);
            a.GiveMoney(EMoneyType.eGold, 1000);
            a.GiveMoney(EMoneyType.eCubic, 100);
            return a;
        }

        static void Hero(Account a)
        {
            var hero = new Unit { UID = a.NewUid(), Id = 1, Grade = 1, SkillLv = new List<byte> { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 } };
            a.Units[hero.UID] = hero;
            a.FightTeam.Add(hero.UID);
        }

        void Start()
        {
            Seed(run, "guestshop", "Shopper", out Accounts store);
            store.Save();
            host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString());
            ToTown(host);
        }

        static void ToTown(HostProcess h)
        {
            Assert.True(ScreenShows(h, "pagehome.prefab/obj_board/After/BtnStart", 60));
            h.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(h.UntilTownLoaded());
            Assert.True(ScreenShows(h, "mainui.prefab/PageMainUi", 60));
        }

        // clicks the town's function button whose name (MainUiFunClient row) is shown
        static void ClickFunc(HostProcess h, string name)
        {
            string label = "/text_func \"" + name + "\"";
            Assert.True(ScreenShows(h, label, 60));
            string line = h.LastLine(l => l.Contains(label));
            h.Send("click " + line.Substring(0, line.IndexOf(label)));
        }

        void ClickFunc(string name) => ClickFunc(host, name);

        public void Dispose()
        {
            buyer?.Dispose();
            host?.Dispose();
        }

        void Send(string command) => host.Send(command);

        int Count(string text) => host.Count(text);

        static bool Until(Func<bool> condition, int seconds) => HostProcess.Until(condition, seconds);

        static bool ScreenShows(HostProcess h, string text, int seconds) =>
            Until(() => { int n = h.Count(text); h.Send("screen"); Thread.Sleep(200); return h.Count(text) > n; }, seconds);

        bool ScreenShows(string text, int seconds) => ScreenShows(host, text, seconds);

        const string Shop = Prefabs + "popupshop.prefab/";
        const string Frame = Prefabs + "obj_common_pageframe.prefab(Clone)/";

        // The shop's list is the account's shop (its Shop rows); a buy takes the price and gives the item.
        [Fact]
        public void Shop_ListsTheRows_ABuyTakesThePriceAndGivesTheItem()
        {
            Start();
            ClickFunc("FUNC14001");
            Assert.True(ScreenShows("ScrollRect/Elt14001/obj_money_info/txt_money \"100\"", 20));
            Send("click " + Shop + "obj_board/obj_item_list/ScrollGroup/Viewport/ScrollRect/Elt14001");
            Assert.True(ScreenShows("popupshopitembuy.prefab/obj_board/MoneyInfo/txt_money \"100\"", 10));
            Send("click " + Prefabs + "popupshopitembuy.prefab/obj_board/btn_buy");
            Assert.True(ScreenShows("messagereward.prefab/Back/IconText/Text \"CI14001 x1\"", 10));
            Assert.Equal(900, Money("eGold"));
            Assert.Equal(1, (long)Account()["Bag"]["14001"]);
        }

        // The recharge list is the Charge rows; paying goes to the billing stand-in, which answers
        // unpaid: no finish is sent, no cubic given.
        [Fact]
        public void Recharge_PaysUnpaid_NoCubic()
        {
            Start();
            ClickFunc("UI_FUNC_RECHARGE");
            const string item = "popuprechargepanel.prefab/Board/recharge_list_view/Viewport/recharge_grid_list/goodItem0/big/";
            Assert.True(ScreenShows(item + "txt_diamond_num \"+60\"", 20));
            Send("click " + Prefabs + item + "btn_buy");
            Assert.True(Until(() => Count("payCb_Hw..faile..") > 0, 10));
            Send("frames 30");
            Assert.Equal(100, Money("eCubic"));
        }

        // A coupon code of the stand-in's list brings its rewards as a mail (an unknown one is
        // refused); the mail is listed in PageFriend's mail tab, read, and its attachment received.
        [Fact]
        public void CouponAndMail_TheCodesRewardComesAsAMail_ReadAndReceived()
        {
            Start();
            ClickFunc("UI_FUNC_SETTING");
            Assert.True(ScreenShows("popupsystemoption.prefab/obj_board/Tabs/TabCustomer [button]", 20));
            Send("click " + Prefabs + "popupsystemoption.prefab/obj_board/Tabs/TabCustomer");
            Assert.True(ScreenShows("CustomerGroup/Coupon [button]", 10));
            Send("click " + Prefabs + "popupsystemoption.prefab/obj_board/Contents/Inner/CustomerGroup/Coupon");
            const string coupon = Prefabs + "popupcoupon.prefab/Board/";
            Assert.True(ScreenShows("popupcoupon.prefab/Board/btn_accept", 20));
            Send("type " + coupon + "Input NOPE");
            Send("click " + coupon + "btn_accept");
            Send("type " + coupon + "Input WELCOME14");
            Send("click " + coupon + "btn_accept");
            Assert.True(ScreenShows("msgbox.prefab/obj_board/obj_inner/txt_info \"UI0980\"", 10));
            Assert.Single(Account()["CouponsUsed"].AsArray());
            Send("click " + Prefabs + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");

            ClickFunc("UI_FUNC_FRIEND");
            Assert.True(ScreenShows("popupfriend.prefab/obj_board/obj_tab_group/toggle_mail", 20));
            Send("click " + Prefabs + "popupfriend.prefab/obj_board/obj_tab_group/toggle_mail");
            const string mail = Prefabs + "popupfriend.prefab/obj_board/obj_mail/";
            Assert.True(ScreenShows("ScrollRect/PostElt_0/PostTitle \"POST14001_TITLE\"", 10));
            Send("click " + mail + "PostList/List/ScrollGroup/ScrollRect/PostElt_0");
            Assert.True(Until(() => (bool)Account()["Mails"][0]["Read"], 10));
            Assert.True(ScreenShows("obj_mail/PostContent/Content/BtnReceive [button]", 10));
            Send("click " + mail + "PostContent/Content/BtnReceive");
            Assert.True(Until(() => Money("eGold") == 1000 + 5000, 10));
            Assert.Equal(3, (long)Account()["Bag"]["14001"]);
            Assert.Empty(Account()["Mails"].AsArray());
        }

        // The sign-in (the activities' first title): the month's day-1 reward, once a day.
        [Fact]
        public void SignIn_GivesTheDaysReward_OnceADay()
        {
            Start();
            ClickFunc("UI_FUNC_ACTIVITY");
            const string sign = Prefabs + "popupactivity.prefab/obj_board/obj_mid_info/obj_signin/";
            Assert.True(ScreenShows("obj_signin/btn_sign [button]", 20));
            Send("click " + sign + "btn_sign");
            Assert.True(Until(() => Money("eGold") == 2000, 10));
            Assert.True(ScreenShows("obj_signin/btn_sign [button off]", 10));
            Send("click " + sign + "btn_sign");
            Send("frames 30");
            Assert.Equal(2000, Money("eGold"));
        }

        // Daily tasks count the day's doings: a shop buy is a step of the variety shop's task; its two
        // steps' liveness reach Liveness box 1, whose 2000 gold is shown on the page and when given.
        [Fact]
        public void DailyTask_AShopBuyCountsForTheShopTask()
        {
            Start();
            ClickFunc("FUNC14001");
            Assert.True(ScreenShows("ScrollRect/Elt14002/obj_money_info/txt_money \"20\"", 20));
            for (int i = 1; i <= 2; i++)
            {
                Send("click " + Shop + "obj_board/obj_item_list/ScrollGroup/Viewport/ScrollRect/Elt14002");
                Send("click " + Prefabs + "popupshopitembuy.prefab/obj_board/btn_buy");
                Assert.True(Until(() => Money("eCubic") == 100 - 20 * i, 10));
            }
            Send("click " + Shop + Frame + "btn_close");
            ClickFunc("FUNC14003");
            Assert.True(ScreenShows("/Text_Name \"DT14001\"", 20));
            Assert.Equal(2, (int)Account()["DailyDone"]["31"]);
            Assert.True(ScreenShows("RewardElt000/Slot_Reward/Amount \"2000\"", 10));
            Send("click " + Prefabs + "popupdailytask.prefab/Board/Obj_Vibrant/Img_BarBg/RewardElt000/Btn_Elt");
            Assert.True(ScreenShows("popupmultiplereward.prefab/obj_board/list_item/Reward_0/Amount \"2000\"", 10));
            Assert.True(Until(() => Money("eGold") == 3000, 10));
        }

        // The seven-day tasks (the town's openSevenDayGift): day 1's SevenDayEvent rows with the
        // account's figure; the dungeon task the account has cleared gives its reward once.
        [Fact]
        public void SevenDay_ListsTheTasks_AReachedOneRewardsOnce()
        {
            Seed(run, "guestshop", "Shopper", out Accounts store).DunStars[8001] = 3;
            store.Save();
            host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString());
            ToTown(host);
            ClickFunc("FUNC14007");
            const string list = Prefabs + "popupachievement.prefab/Container/SmallBg/ScrollGroup/ScrollRect/";
            Assert.True(ScreenShows("ScrollRect/SevenDayItemElt1/img_progress/text \"0/1\"", 20));
            Assert.True(ScreenShows("ScrollRect/SevenDayItemElt0/Item1/Elt001/Amount \"2\"", 5));
            Send("click " + list + "SevenDayItemElt0/btn_get");
            Assert.True(Until(() => Money("eGold") == 1500, 10));
            Assert.True(ScreenShows("ScrollRect/SevenDayItemElt1/text_title \"SDE14001 UI21774\"", 10));
            Send("click " + list + "SevenDayItemElt1/btn_get");
            Send("frames 30");
            Assert.Equal(1500, Money("eGold"));
            Assert.Equal(2, (long)Account()["Bag"]["14001"]);
        }

        // The auction between two clients: the seller puts two of its three materials (ConsumeItem
        // 14003, Auction row 14001) on sale for 30 dragon coin each: they leave the bag and stand on
        // its stall; a second host (another guest, joining the first one's stand-ins) finds them in
        // the gem tab's category and buys one for its price; the seller's cancel brings the other back.
        [Fact]
        public void Auction_OnSale_BoughtByAnotherAccount_CancelGivesBack()
        {
            string run2 = HostProcess.NewRun("shop-job2");
            Account seller = Seed(run, "guestsell", "Seller", out Accounts store);
            seller.GiveItem(14003, 3);
            Directory.CreateDirectory(run2);
            File.WriteAllText(Path.Combine(run2, "PlayerPrefs.txt"), "GameSDK_GuestId\ts\tguestbuy\n");
            Account b = store.Create("guestbuy");
            b.Nick = "Buyer";
            Hero(b);
            b.GiveMoney(EMoneyType.eDragonCoin, 100);
            store.Save();
            string port = HostProcess.FreeListPort().ToString();
            host = new HostProcess(run, "--port", port);
            buyer = new HostProcess(run2, "--port", port, "--no-server-list");
            ToTown(host);
            ToTown(buyer);

            const string auction = Prefabs + "popupauction.prefab/Board/";
            const string deal = Prefabs + "popupauctiondeal.prefab/Board/";
            ClickFunc("FUNC14006");
            Assert.True(ScreenShows("PanelSale/ScrollGroupBag/ScrollRect/Item0/Amount \"3\"", 20));
            Send("click " + auction + "PanelSale/ScrollGroupBag/ScrollRect/Item0");
            Assert.True(ScreenShows("popupauctiondeal.prefab/Board/txt_max \"3\"", 10));
            Send("type " + deal + "input_price 30");
            Send("type " + deal + "input_count 2");
            Send("click " + deal + "btn_confirm");
            Assert.True(ScreenShows("ScrollGroupStall/ScrollRect/Item0/obj_money_info/txt_money \"30\"", 10));
            Assert.Equal(1, (long)Account()["Bag"]["14003"]);

            ClickFunc(buyer, "FUNC14006");
            Assert.True(ScreenShows(buyer, "TabTopGroup/TabBuy [toggle off]", 20));
            buyer.Send("click " + auction + "TabTopGroup/TabBuy");
            buyer.Send("click " + auction + "TabTopGroup/TabGroup/TabGem");
            Assert.True(ScreenShows(buyer, "PanelBuy/ScrollGroup/ScrollRect/Item0/txt_name \"AUC14001\"", 10));
            buyer.Send("click " + auction + "PanelBuy/ScrollGroup/ScrollRect/Item0");
            Assert.True(ScreenShows(buyer, "PanelBuy/ScrollGroup/ScrollRect/Item0/slot_icon/Amount \"2\"", 10));
            buyer.Send("click " + auction + "PanelBuy/ScrollGroup/ScrollRect/Item0");
            Assert.True(ScreenShows(buyer, "popupauctiondeal.prefab/Board/input_price [input \"30\"]", 10));
            buyer.Send("click " + deal + "btn_confirm");
            Assert.True(ScreenShows(buyer, "PanelBuy/Gold/Count \"70\"", 10));
            Assert.Equal(1, (long)Account(1)["Bag"]["14003"]);

            Send("click " + auction + "PanelSale/ScrollGroupStall/ScrollRect/Item0/btn_focus");
            Assert.True(ScreenShows("PanelSale/ScrollGroupBag/ScrollRect/Item0/Amount \"2\"", 10));
            Assert.Empty(Account()["Sales"].AsArray());
            Assert.Single(Account()["Mails"].AsArray());
        }

        JsonNode Account(int i = 0) => JsonNode.Parse(File.ReadAllText(Accounts.FileIn(run)))["All"][i];

        long Money(string kind) => Account()["Money"][kind] == null ? 0 : (long)Account()["Money"][kind];
    }
}
