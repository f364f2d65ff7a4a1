// The shop group's jobs through the client's own code as the host joins it: the host in its own
// process (the client's singletons live once a process), driven through its console, its run folder
// seeded with the device's guest and that guest's account (gold 1000, cubic 100). After the login
// each page is opened by the command a town button gives (console `cmd`).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace Tests.Shop
{
    public sealed class ShopJobTests : IDisposable
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        readonly string run = Path.Combine(Path.GetTempPath(), "shop-job-" + Guid.NewGuid().ToString("N"));
        readonly List<string> lines = new List<string>();
        Process host;

        // a server list port whose shifted game server ports (27001.. + port - 18090) are free too
        static int FreePort()
        {
            for (;;)
            {
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                int t = 27001 + port - 18090;
                if (t + 100 > 65535) continue;
                try { var g = new TcpListener(IPAddress.Loopback, t); g.Start(); g.Stop(); return port; }
                catch (SocketException) { }
            }
        }

        void Start()
        {
            Directory.CreateDirectory(Path.Combine(run, "GameServer"));
            File.WriteAllText(Path.Combine(run, "PlayerPrefs.txt"), "GameSDK_GuestId\ts\tguestshop\n");
            File.WriteAllText(Path.Combine(run, "GameServer", "accounts.json"),
                "{\"All\":[{\"UID\":1001,\"PlatformId\":\"guestshop\",\"Money\":{\"eGold\":1000,\"eCubic\":100}}],\"LastUid\":1001}");
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--run", run, "--port", FreePort().ToString() })
                psi.ArgumentList.Add(a);
            host = Process.Start(psi);
            DataReceivedEventHandler take = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            host.OutputDataReceived += take;
            host.ErrorDataReceived += take;
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            Assert.True(ScreenShows("pagehome.prefab/obj_board/After/BtnStart", 60));
            Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(Until(() => Count("GameServer: account 1001") > 0, 30));
            Send("frames 100");
        }

        public void Dispose()
        {
            if (host != null)
            {
                if (!host.HasExited) { try { Send("quit"); } catch (IOException) { } }
                if (!host.WaitForExit(10000)) host.Kill();
                host.Dispose();
            }
            if (Directory.Exists(run)) Directory.Delete(run, true);
        }

        void Send(string command)
        {
            host.StandardInput.WriteLine(command);
            Thread.Sleep(100);
        }

        int Count(string text) { lock (lines) return lines.FindAll(l => l.Contains(text)).Count; }

        bool Until(Func<bool> condition, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(200);
            }
            return true;
        }

        bool ScreenShows(string text, int seconds) => Until(() => { int n = Count(text); Send("screen"); Thread.Sleep(200); return Count(text) > n; }, seconds);

        const string Shop = Prefabs + "popupshop.prefab/";
        const string Frame = Prefabs + "obj_common_pageframe.prefab(Clone)/";

        // The shop's list is the account's shop (its Shop rows); a buy takes the price and gives the item.
        [Fact]
        public void Shop_ListsTheRows_ABuyTakesThePriceAndGivesTheItem()
        {
            Start();
            Send("cmd +PopupShop");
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
        public void Recharge_FromTheCubicAddButton_PaysUnpaid_NoCubic()
        {
            Start();
            Send("cmd +PopupShop");
            Assert.True(ScreenShows(Frame + "MoneyInfo/Cubic/txt_money \"100\"", 20));
            Send("click " + Shop + Frame + "MoneyInfo/Cubic/btn_add");
            const string item = "popuprechargepanel.prefab/Board/recharge_list_view/Viewport/recharge_grid_list/goodItem0/big/";
            Assert.True(ScreenShows(item + "txt_diamond_num \"+60\"", 10));
            Send("click " + Prefabs + item + "btn_buy");
            Assert.True(Until(() => Count("payCb_Hw..faile..") > 0, 10));
            Send("frames 30");
            Assert.Equal(100, Money("eCubic"));
        }

        // A coupon code of the stand-in's list brings its rewards as a mail (an unknown one is
        // refused); the mail is listed in PageFriend's mail tab and read.
        [Fact]
        public void CouponAndMail_TheCodesRewardComesAsAMail_ListedAndRead()
        {
            Start();
            Send("cmd +PopupCoupon");
            const string coupon = Prefabs + "popupcoupon.prefab/Board/";
            Assert.True(ScreenShows("popupcoupon.prefab/Board/btn_accept", 20));
            Send("type " + coupon + "Input NOPE");
            Send("click " + coupon + "btn_accept");
            Send("type " + coupon + "Input WELCOME14");
            Send("click " + coupon + "btn_accept");
            Assert.True(ScreenShows("msgbox.prefab/obj_board/obj_inner/txt_info \"UI0980\"", 10));
            Assert.Single(Account()["CouponsUsed"].AsArray());
            Send("click " + Prefabs + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");

            Send("cmd +PopupFriend");
            Send("frames 30");
            Send("click " + Prefabs + "popupfriend.prefab/obj_board/obj_tab_group/toggle_mail");
            const string mail = Prefabs + "popupfriend.prefab/obj_board/obj_mail/";
            Assert.True(ScreenShows("ScrollRect/PostElt_0/PostTitle \"POST14001_TITLE\"", 10));
            Send("click " + mail + "PostList/List/ScrollGroup/ScrollRect/PostElt_0");
            Assert.True(Until(() => (bool)Account()["Mails"][0]["Read"], 10));
            Assert.Equal("52|0|5000_5|14001|3", (string)Account()["Mails"][0]["Rewards"]);
        }

        // Daily tasks count the day's doings: a shop buy is a step of the variety shop's task.
        [Fact]
        public void DailyTask_AShopBuyCountsForTheShopTask()
        {
            Start();
            Send("cmd +PopupShop");
            Assert.True(ScreenShows("ScrollRect/Elt14002/obj_money_info/txt_money \"20\"", 20));
            Send("click " + Shop + "obj_board/obj_item_list/ScrollGroup/Viewport/ScrollRect/Elt14002");
            Send("click " + Prefabs + "popupshopitembuy.prefab/obj_board/btn_buy");
            Assert.True(Until(() => Money("eCubic") == 80, 10));
            Send("cmd +PopupDailyTask");
            Assert.True(ScreenShows("/Text_Name \"DT14001\"", 20));
            Assert.Equal(1, (int)Account()["DailyDone"]["31"]);
        }

        JsonNode Account() => JsonNode.Parse(File.ReadAllText(Path.Combine(run, "GameServer", "accounts.json")))["All"][0];

        long Money(string kind) => Account()["Money"][kind] == null ? 0 : (long)Account()["Money"][kind];
    }
}
