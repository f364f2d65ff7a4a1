// The rules the shop, recharge, coupon/mail, sign-in and auction jobs rest on, asked of the game
// server stand-in run alone (GameServerAlone: its own process, its store in a run folder seeded with
// two accounts) in the frames JNetClient.Send writes and with the client's own message types.
using System;
using System.Collections.Generic;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Shop
{
    public sealed class ShopRuleTests : IDisposable
    {
        const long A = 5001, B = 5002;
        const short Auth = 77;
        readonly GameServerAlone server;

        public ShopRuleTests()
        {
            // two accounts with gold 250 and cubic 40; A holds three of item 14002 and has cleared dungeon 8001
            Func<long, string, string> account = (uid, bag) =>
                "{\"UID\":" + uid + ",\"PlatformId\":\"p" + uid + "\",\"AuthCode\":" + Auth + ",\"Nick\":\"n" + uid + "\",\"Exp\":0," +
                "\"Money\":{\"eGold\":250,\"eCubic\":40},\"Bag\":{" + bag + "}}";
            server = new GameServerAlone("shop-test", "{\"All\":[" + account(A, "\"14002\":3},\"DunStars\":{\"8001\":3") + "," + account(B, "") + "],\"LastUid\":" + B + "}");
        }

        public void Dispose() => server.Dispose();

        (JError error, JEventBuff body) Ask(long uid, EEventID id, Action<JEventBuff> write = null) => server.Ask(uid, Auth, id, write);
        long Money(long uid, string kind) => server.Money(uid, kind);
        long Count(long uid, int item) => server.Count(uid, item);

        // Shop row 14001: item 14001 for 100 gold, two a day; row 14003: 30 stamina for 500 gold.
        [Fact]
        public void ShopBuy_TakesThePrice_GivesTheItem_WithinTheDailyLimit_RefusedWhenShort()
        {
            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.eShopBuy_REQ, b => b.Put((byte)1).Put(14001).Put(1)).error);
            Assert.Equal(150, Money(A, "eGold"));
            Assert.Equal(1, Count(A, 14001));

            var list = new Dictionary<int, JShopInfo>();
            byte shop = 0;
            Ask(A, EEventID.eShopList_REQ, b => b.Put((byte)1).Put((byte)0)).body.Get(ref shop).Get(ref list);
            Assert.Equal(1, list[14001].m_buyCount);

            Assert.Equal(JError.eFRET_SHOP_DAY_BUY_COUNT_NOT_ENOUGH, Ask(A, EEventID.eShopBuy_REQ, b => b.Put((byte)1).Put(14001).Put(2)).error);
            Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Ask(A, EEventID.eShopBuy_REQ, b => b.Put((byte)1).Put(14003).Put(1)).error);
            Assert.Equal(150, Money(A, "eGold"));
            Assert.Equal(1, Count(A, 14001));
        }

        // The billing stand-in never has a paid order: the finish is refused, no cubic, no VIP, no growth pack.
        [Fact]
        public void Recharge_Unpaid_GivesNoCubic()
        {
            var (error, body) = Ask(A, EEventID.eChargeCubicStart_REQ, b => b.Put("com.game.cubic60"));
            Assert.Equal(JError.eFRET_OK, error);
            int entry = 0;
            string order = "";
            body.Get(ref entry).Get(ref order);
            Assert.Equal(14001, entry);

            Assert.Equal(JError.eFRET_CHARGE_VERIFY_FAIL, Ask(A, EEventID.eChargeCubicFinish_REQ, b => b.Put(order)).error);
            Assert.Equal(40, Money(A, "eCubic"));
            Assert.Equal(JError.eFRET_LIMIT_LV, Ask(A, EEventID.eVIPProductBuy_REQ, b => b.Put((byte)1)).error);
            Assert.Equal(JError.eFRET_CHARGE_VERIFY_FAIL, Ask(A, EEventID.LJChargeGrowthPack_C2S).error);
            Assert.Equal(40, Money(A, "eCubic"));
        }

        // A coupon brings a mail; its attachment is received once; a code counts once an account.
        [Fact]
        public void Coupon_MailsItsReward_ReceivedOnce()
        {
            Assert.Equal(JError.eFRET_COUPON_NOT_EXIST, Ask(A, EEventID.eCouponEnter_REQ, b => b.Put("NOPE")).error);
            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.eCouponEnter_REQ, b => b.Put("WELCOME14")).error);
            Assert.Equal(JError.eFRET_COUPON_ALREADY_USE_USER, Ask(A, EEventID.eCouponEnter_REQ, b => b.Put("WELCOME14")).error);

            var posts = new List<JPostMainInfo>();
            Ask(A, EEventID.ePostList_REQ).body.Get(ref posts);
            Assert.Single(posts);
            string uid = posts[0].m_nPostUID;
            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.ePostListReceipt_REQ, b => b.Put(uid)).error);
            Assert.Equal(250 + 5000, Money(A, "eGold"));
            Assert.Equal(3, Count(A, 14001));
            Assert.Equal(JError.eFRET_MAIL_NOT_EXISTS, Ask(A, EEventID.ePostListReceipt_REQ, b => b.Put(uid)).error);
            Assert.Equal(250 + 5000, Money(A, "eGold"));
        }

        // Day 1 of the month's Attend_Info rows: 1000 gold; a second sign-in the same day is refused.
        [Fact]
        public void Attend_RewardsOnceADay()
        {
            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.eAttend_REQ).error);
            Assert.Equal(250 + 1000, Money(A, "eGold"));
            Assert.Equal(JError.eFRET_STATE_ERROR, Ask(A, EEventID.eAttend_REQ).error);
            Assert.Equal(250 + 1000, Money(A, "eGold"));
        }

        // A sells two of item 14002 at 30 cubic each; B sees them, buys one; A's price comes by mail;
        // A's cancel brings the other back.
        [Fact]
        public void Auction_AnotherAccountBuysForThePrice_CancelGivesBack()
        {
            var sale = new ConsignSale_C2S { GoodsType = 5, ItemId = 14002, ConfigId = 14002, MoneyType = (byte)EMoneyType.eCubic, MoneyNum = 30, Number = 2 };
            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.LJConsignSale_C2S, b => sale.Serialize(b)).error);
            Assert.Equal(1, Count(A, 14002));

            var items = new ConsignSaleGetItems_S2C();
            items.Deserialize(Ask(B, EEventID.LJConsignSaleGetItems_C2S, b => new ConsignSaleGetItems_C2S { GoodsType = 5, IsAscending = true }.Serialize(b)).body);
            LJConsignSaleItemInfo goods = Assert.Single(items.ItemInfos);
            Assert.Equal(A, goods.SaleAccoundId);

            Assert.Equal(JError.eFRET_OK, Ask(B, EEventID.LJCancelMarketBuyItem_C2S, b => new CancelMarketBuyItem_C2S { GoodsId = goods.GoodsId, BuyNum = 1 }.Serialize(b)).error);
            Assert.Equal(10, Money(B, "eCubic"));
            Assert.Equal(1, Count(B, 14002));
            Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Ask(B, EEventID.LJCancelMarketBuyItem_C2S, b => new CancelMarketBuyItem_C2S { GoodsId = goods.GoodsId, BuyNum = 1 }.Serialize(b)).error);

            var posts = new List<JPostMainInfo>();
            Ask(A, EEventID.ePostList_REQ).body.Get(ref posts);
            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.ePostListReceipt_REQ, b => b.Put(Assert.Single(posts).m_nPostUID)).error);
            Assert.Equal(40 + 30, Money(A, "eCubic"));

            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.LJCancelConsignSale_C2S, b => new CancelConsignSale_C2S { GoodsId = goods.GoodsId }.Serialize(b)).error);
            Assert.Equal(2, Count(A, 14002));
        }

        // Seven-day task 14001 (day 1: dungeon 8001 cleared, A holds its stars) gives RewardId 14001's
        // pools (500 gold, two of item 14001) once; task 14002 (dungeon 1, not cleared) is refused.
        [Fact]
        public void SevenDay_AReachedTasksRewardOnce_AnUnreachedOneRefused()
        {
            var list = new GetSevenEventList_S2C();
            list.Deserialize(Ask(A, EEventID.LJGetSevenEventList_C2S).body);
            Assert.True(list.list.Find(e => e.EventId == 14001).Reward);
            Assert.False(list.list.Find(e => e.EventId == 14002).Reward);

            Assert.Equal(JError.eFRET_OK, Ask(A, EEventID.LJTakeSevenReward_C2S, b => new TakeSevenReward_C2S { EventId = 14001 }.Serialize(b)).error);
            Assert.Equal(250 + 500, Money(A, "eGold"));
            Assert.Equal(2, Count(A, 14001));
            Assert.Equal(JError.eFRET_STATE_ERROR, Ask(A, EEventID.LJTakeSevenReward_C2S, b => new TakeSevenReward_C2S { EventId = 14001 }.Serialize(b)).error);
            Assert.Equal(JError.eFRET_NOT_ENOUGH, Ask(A, EEventID.LJTakeSevenReward_C2S, b => new TakeSevenReward_C2S { EventId = 14002 }.Serialize(b)).error);
            Assert.Equal(250 + 500, Money(A, "eGold"));
        }
    }
}
