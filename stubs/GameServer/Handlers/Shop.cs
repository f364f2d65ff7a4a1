// Stand-in for the game server's shop, VIP, recharge, mail, sign-in, daily task, event and coupon
// handlers (and the seven-day tasks). Every answer is computed from the request, the account and the config rows: the shop's
// list is the Shop rows of the asked shop with this account's buy counts, a buy takes its price and
// gives its product, counted against the row's limit; recharge orders are checked with the billing
// stand-in, which never has a paid order, so no cubic is given; mail is what the stand-in holds for
// the account (coupon rewards); a coupon code is checked against the list in coupons.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FastBuf;
using JClass;
using JDict;
using JEvtSys;

namespace GameServer
{
    /// <summary>A mail the stand-in holds for an account.</summary>
    public class Mail
    {
        public string Uid = "";
        public string Sender = "";
        /// <summary>RewardStatic entry (title and text of a system mail), -1 for none.</summary>
        public int ConfigId = -1;
        public string Title = "";
        public string Content = "";
        /// <summary>The attachment: "type|id|count" entries joined by '_', as the client reads them.</summary>
        public string Rewards = "";
        public bool Read;
        public bool Received;
        public DateTime Sent = DateTime.Now;
    }

    public partial class Account
    {
        /// <summary>Shop row id -> times bought, and the day (days since 0001-01-01) of the last buy.</summary>
        public Dictionary<int, int> ShopBought = new Dictionary<int, int>();
        public Dictionary<int, int> ShopBoughtDay = new Dictionary<int, int>();
        /// <summary>Paid shop refreshes (by refresh type) and paid buys (gogi, gold) today.</summary>
        public Dictionary<int, int> RefreshBought = new Dictionary<int, int>();
        public int RefreshBoughtDay;
        /// <summary>Cubic bought with real money in all (the VIP goal): only paid orders count.</summary>
        public int ChargedCubic;
        /// <summary>Recharge orders started: order uid -> product id (none is ever paid here).</summary>
        public Dictionary<string, string> ChargeOrders = new Dictionary<string, string>();
        public List<int> VipProductsBought = new List<int>();
        public List<Mail> Mails = new List<Mail>();
        public int LastMail;
        public List<string> CouponsUsed = new List<string>();
        /// <summary>Sign-in: days signed this month, the month (yyyymm) and the day of the last sign-in.</summary>
        public int AttendDays;
        public int AttendMonth;
        public int AttendLastDay;
        /// <summary>The account's goods on the auction market, and the goods it watches.</summary>
        public List<Sale> Sales = new List<Sale>();
        public List<long> Watched = new List<long>();
        /// <summary>Today's doings by function (function_limitlevel id) and the liveness boxes taken today.</summary>
        public Dictionary<int, int> DailyDone = new Dictionary<int, int>();
        public List<int> DailyAwards = new List<int>();
        public int DailyDay;
        /// <summary>Event groups read, and the event steps whose reward was taken ("group:step").</summary>
        public List<short> EventsRead = new List<short>();
        public List<string> EventRewards = new List<string>();
        /// <summary>The seven-day tasks: the day of the account's first look at them, and the tasks whose reward was taken.</summary>
        public DateTime SevenDayStart;
        public List<int> SevenDayTaken = new List<int>();
    }

    /// <summary>Goods put on the auction market: the item left the seller's bag, its price is a unit's.</summary>
    public class Sale
    {
        public long GoodsId;
        public short GoodsType;
        public int ConfigId;
        public int Number;
        public byte MoneyType;
        public int MoneyNum;
        public DateTime Until;
    }

    static partial class Handlers
    {
        static int Today => (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);

        /// <summary>Gives one reward (type as EMoneyType, id, count) and writes it into the reply's drop/money lists.</summary>
        static void GiveReward(Account a, int type, int id, int count, JDropInfo drop, List<JMoneyInfo> money)
        {
            var kind = (EMoneyType)type;
            if (count <= 0 || kind == EMoneyType.eNone) return;
            a.Give(kind, id, count);
            if (kind > EMoneyType.eMinMoney)
                money.Add(MoneyInfo(a, kind, count));
            else if (kind != EMoneyType.eUnit)
                drop.Commons.Add(a.ItemDetail(type, id, count));
        }

        /// <summary>Gives a reward string of "type|id|count" entries joined by '_' or ','.</summary>
        static void GiveRewards(Account a, string rewards, JDropInfo drop, List<JMoneyInfo> money)
        {
            foreach (string entry in (rewards ?? "").Split(new[] { '_', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = entry.Split('|');
                if (p.Length >= 3) GiveReward(a, int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), drop, money);
            }
        }

        static List<T> Rows<T>() where T : ConfigExtensible => ConfigMgr.getInstance().getList<T>().Cast<T>().ToList();

        // ---- shop ------------------------------------------------------------------------------

        /// <summary>Times the account bought the row within its limit's period (1 a day, 2 a week, else ever).</summary>
        static int BoughtCount(Account a, Shop_config row)
        {
            if (!a.ShopBought.TryGetValue(row.ID, out int n)) return 0;
            int day = a.ShopBoughtDay.TryGetValue(row.ID, out int d) ? d : 0;
            if (row.LimitType == 1 && day != Today) return 0;
            if (row.LimitType == 2 && day / 7 != Today / 7) return 0;
            return n;
        }

        static JShopInfo ShopInfo(Account a, Shop_config row) => new JShopInfo
        {
            m_byShopType = (byte)row.Type,
            m_byProductInfo = row.Count,
            m_byReqInfo = row.ReqValueType,
            m_buyCount = BoughtCount(a, row),
            m_limitType = (byte)row.LimitType,
            m_limitNum = row.LimitNum,
            m_id = row.ID,
        };

        /// <summary>Paid refreshes/buys of the type today (the counts start again each day).</summary>
        static int RefreshCount(Account a, ERefreshBuyType type)
        {
            if (a.RefreshBoughtDay != Today) { a.RefreshBought.Clear(); a.RefreshBoughtDay = Today; }
            return a.RefreshBought.TryGetValue((int)type, out int n) ? n : 0;
        }

        static void CountRefresh(Account a, ERefreshBuyType type) => a.RefreshBought[(int)type] = RefreshCount(a, type) + 1;

        /// <summary>The VIP step the account's paid cubic reaches (VIP rows' GoalValue).</summary>
        static int VipStep(Account a) => Rows<VIP_config>().Where(v => a.ChargedCubic >= v.GoalValue).Select(v => v.VIPStep).DefaultIfEmpty(0).Max();

        static int VipCount(Account a, Func<VIP_config, int> count)
        {
            VIP_config v = ConfigMgrHelper.GetVipConfigByStep((byte)VipStep(a));
            return v == null ? 0 : count(v);
        }

        /// <summary>The refresh type whose price buys a refresh of the shop (the client's own table).</summary>
        static ERefreshBuyType ShopRefreshType(EShopType shop) => Info.GetVIPRefreshType(shop);

        [Handles(EEventID.eShopList_REQ)]
        static void ShopList(Request r)
        {
            byte shop = 0, refreshType = 0;
            r.In.Get(ref shop).Get(ref refreshType);
            var list = new Dictionary<int, JShopInfo>();
            foreach (Shop_config row in Rows<Shop_config>().Where(s => s.Type == shop))
                list[row.ID] = ShopInfo(r.Account, row);
            int refreshed = RefreshCount(r.Account, ShopRefreshType((EShopType)shop));
            int nextRefresh = (int)(DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalSeconds;
            r.Out.Put(shop).Put(list).Put(refreshed).Put(nextRefresh);
        }

        [Handles(EEventID.eShopBuy_REQ)]
        static void ShopBuy(Request r)
        {
            byte shop = 0;
            int id = 0, amount = 0;
            r.In.Get(ref shop).Get(ref id).Get(ref amount);
            Account a = r.Account;
            Shop_config row = ConfigMgr.getInstance().getByEntry<Shop_config>(id);
            if (row == null || row.Type != shop || amount < 1) { r.Error = JError.eFRET_STATE_ERROR; return; }
            int bought = BoughtCount(a, row);
            if (row.LimitType != 0 && bought + amount > row.LimitNum)
            {
                r.Error = row.LimitType == 2 ? JError.eFRET_SHOP_WEEK_BUY_COUNT_NOT_ENOUGH : JError.eFRET_SHOP_DAY_BUY_COUNT_NOT_ENOUGH;
                return;
            }
            string[] product = row.Count.Split('|');
            string[] price = row.ReqValueType.Split('|');
            var priceKind = (EMoneyType)int.Parse(price[0]);
            if (!a.Pay(priceKind, (long)int.Parse(price[1]) * amount)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }

            a.ShopBought[row.ID] = bought + amount;
            Did(a, shop == (byte)EShopType.eShopMall || shop == (byte)EShopType.eBlackShopMall ? LJFunType.ShopMall : LJFunType.VarietyShop);
            a.ShopBoughtDay[row.ID] = Today;
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            GiveReward(a, int.Parse(product[1]), int.Parse(product[0]), int.Parse(product[2]) * amount, drop, money);
            if (!money.Any(m => m.m_byRewardType == (byte)priceKind))
                money.Add(MoneyInfo(a, priceKind));
            r.Out.Put(shop).Put(id).Put(money).Put(drop).Put(bought + amount);
        }

        [Handles(EEventID.eShopRefreshBuy_REQ)]
        static void ShopRefreshBuy(Request r)
        {
            byte shop = 0;
            r.In.Get(ref shop);
            Account a = r.Account;
            ERefreshBuyType type = ShopRefreshType((EShopType)shop);
            int count = RefreshCount(a, type);
            int cost = ConfigMgrHelper.GetVipReFreshPrice((byte)type, count);
            RefreshBuyCount_config row = Rows<RefreshBuyCount_config>().FirstOrDefault(c => c.Type == (int)type);
            if (row == null || cost < 0) { r.Error = JError.eFRET_STATE_ERROR; return; }
            var kind = (EMoneyType)row.MoneyType;
            if (!a.Pay(kind, cost)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            CountRefresh(a, type);
            r.Out.Put(shop).Put((byte)(count + 1)).Put((byte)kind).Put((int)a.Get(kind));
        }

        /// <summary>A paid buy of stamina or gold: the VIP row's count a day, the price from RefreshBuyCount.</summary>
        static bool PaidBuy(Request r, ERefreshBuyType type, int perDay, out int count)
        {
            count = RefreshCount(r.Account, type);
            if (count >= perDay) { r.Error = JError.eFRET_BUY_COUNT_NOT_ENOUGH; return false; }
            int cost = ConfigMgrHelper.GetVipReFreshPrice((byte)type, count);
            if (cost < 0) { r.Error = JError.eFRET_STATE_ERROR; return false; }
            if (!r.Account.Pay(EMoneyType.eCubic, cost)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return false; }
            CountRefresh(r.Account, type);
            count++;
            return true;
        }

        [Handles(EEventID.eGogiBuy_REQ)]
        static void GogiBuy(Request r)
        {
            if (!PaidBuy(r, ERefreshBuyType.eBuyGogiCnt, VipCount(r.Account, v => v.BuyGogiCnt), out int count)) return;
            r.Account.GiveMoney(EMoneyType.eGogi, (long)ConfigMgrHelper.GetOldStaticConfig("BuyGogi"));
            r.Out.Put((byte)count).Put(r.Account.Cubic).Put(r.Account.Gogi);
        }

        [Handles(EEventID.eGoldBuy_REQ)]
        static void GoldBuy(Request r)
        {
            short times = 0;
            r.In.Get(ref times);
            int perDay = VipCount(r.Account, v => v.BuyGoldCnt);
            for (int i = 0; i < Math.Max((int)times, 1); i++)
            {
                if (!PaidBuy(r, ERefreshBuyType.eBuyGoldCnt, perDay, out int _)) return;
                r.Account.GiveMoney(EMoneyType.eGold, (long)ConfigMgrHelper.GetOldStaticConfig("BuyGold"));
            }
            r.Out.Put((byte)RefreshCount(r.Account, ERefreshBuyType.eBuyGoldCnt)).Put(r.Account.Cubic).Put(r.Account.Gold);
        }

        [Handles(EEventID.eConsumeItemBuy_REQ)]
        static void ConsumeItemBuy(Request r)
        {
            short id = 0;
            int count = 0;
            r.In.Get(ref id).Get(ref count);
            Account a = r.Account;
            ConsumeItem_config item = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(id);
            if (item == null || item.CubicPrice <= 0 || count < 1) { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (a.Level < item.CubicBuyReqLevel) { r.Error = JError.eFRET_LIMIT_LV; return; }
            if (!a.Pay(EMoneyType.eCubic, (long)item.CubicPrice * count)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            a.GiveItem(id, count);
            JClass.Structure detail = a.ItemDetail((int)EMoneyType.eConsumeItem, id, count);
            r.Out.Put(a.Cubic).Put(detail);
        }

        [Handles(EEventID.eVIPProductBuy_REQ)]
        static void VIPProductBuy(Request r)
        {
            byte step = 0;
            r.In.Get(ref step);
            Account a = r.Account;
            VIP_config v = ConfigMgrHelper.GetVipConfigByStep(step);
            if (v == null || step > VipStep(a)) { r.Error = JError.eFRET_LIMIT_LV; return; }
            if (a.VipProductsBought.Contains(step)) { r.Error = JError.eFRET_BUY_COUNT_NOT_ENOUGH; return; }
            if (!a.Pay(EMoneyType.eCubic, v.SellCubic)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            a.VipProductsBought.Add(step);
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            GiveReward(a, v.LP_Type1, v.LP_ID1, v.LP_Cnt1, drop, money);
            GiveReward(a, v.LP_Type2, v.LP_ID2, v.LP_Cnt2, drop, money);
            GiveReward(a, v.LP_Type3, v.LP_ID3, v.LP_Cnt3, drop, money);
            GiveReward(a, v.LP_Type4, v.LP_ID4, v.LP_Cnt4, drop, money);
            GiveReward(a, v.LP_Type5, v.LP_ID5, v.LP_Cnt5, drop, money);
            GiveReward(a, v.LP_Type6, v.LP_ID6, v.LP_Cnt6, drop, money);
            GiveReward(a, v.LP_Type7, v.LP_ID7, v.LP_Cnt7, drop, money);
            r.Out.Put(step).Put(a.Cubic).Put(drop).Put(money);
        }

        // ---- recharge --------------------------------------------------------------------------

        /// <summary>The recharge list: the Charge rows (a limited row once bought no more: never, as nothing is paid).</summary>
        [Handles(EEventID.LJGetChargeInfo_C2S)]
        static void GetChargeInfo(Request r)
        {
            var s2c = new GetChargeInfo_S2C();
            s2c.entrys.AddRange(Rows<Charge_config>().Select(c => c.Entry));
            s2c.Serialize(r.Out);
        }

        /// <summary>An order for the product: the Charge row and an order uid, kept unpaid on the account.</summary>
        [Handles(EEventID.eChargeCubicStart_REQ)]
        [Handles(EEventID.eChargeGrowthPackStart_REQ)]
        static void ChargeStart(Request r)
        {
            string product = "";
            r.In.Get(ref product);
            Charge_config row = Rows<Charge_config>().FirstOrDefault(c => c.ProductID == product);
            if (row == null) { r.Error = JError.eFRET_STATE_ERROR; return; }
            string order = r.Account.UID + "-" + (r.Account.ChargeOrders.Count + 1);
            r.Account.ChargeOrders[order] = product;
            r.Out.Put(row.Entry).Put(order);
        }

        /// <summary>
        /// The finish of an order: the billing stand-in (stubs/GameSDK) answers every payment unpaid,
        /// so no order is ever paid and the finish is refused; no cubic or reward is given.
        /// </summary>
        [Handles(EEventID.eChargeCubicFinish_REQ)]
        [Handles(EEventID.eChargeGrowthPackFinish_REQ)]
        static void ChargeFinish(Request r)
        {
            r.Error = JError.eFRET_CHARGE_VERIFY_FAIL;
            r.Out.Put(r.Account.Cubic).Put(new JDropInfo()).Put(new List<JMoneyInfo>()).Put(string.Empty).Put(-1);
        }

        /// <summary>
        /// The growth pack (PageEventGrowthPack's buy, a charge as the guest's warning before it
        /// tells): the billing stand-in never has it paid, so it is refused and nothing is given.
        /// </summary>
        [Handles(EEventID.LJChargeGrowthPack_C2S)]
        static void ChargeGrowthPack(Request r)
        {
            r.Error = JError.eFRET_CHARGE_VERIFY_FAIL;
        }

        // ---- coupon and mail -------------------------------------------------------------------

        /// <summary>The coupon list: one code a line, "code TAB rewards TAB RewardStatic entry".</summary>
        static Dictionary<string, string[]> Coupons()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "coupons.txt");
            var list = new Dictionary<string, string[]>();
            if (!File.Exists(file)) return list;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith("#") || line.Trim().Length == 0) continue;
                string[] cells = line.Split('\t');
                list[cells[0]] = cells;
            }
            return list;
        }

        /// <summary>Holds a mail for the account.</summary>
        public static Mail SendMail(Account to, string sender, int configId, string title, string content, string rewards)
        {
            var m = new Mail { Uid = to.UID + "-" + ++to.LastMail, Sender = sender, ConfigId = configId, Title = title, Content = content, Rewards = rewards };
            to.Mails.Add(m);
            return m;
        }

        [Handles(EEventID.eCouponEnter_REQ)]
        static void CouponEnter(Request r)
        {
            string code = "";
            r.In.Get(ref code);
            if (!Coupons().TryGetValue(code.Trim(), out string[] coupon)) { r.Error = JError.eFRET_COUPON_NOT_EXIST; return; }
            if (r.Account.CouponsUsed.Contains(coupon[0])) { r.Error = JError.eFRET_COUPON_ALREADY_USE_USER; return; }
            r.Account.CouponsUsed.Add(coupon[0]);
            RewardStatic_config text = ConfigMgr.getInstance().getByEntry<RewardStatic_config>(int.Parse(coupon[2]));
            SendMail(r.Account, text == null ? "" : text.PostSender, int.Parse(coupon[2]), text == null ? coupon[0] : text.PostTitle,
                text == null ? "" : text.PostContents, coupon[1]);
        }

        [Handles(EEventID.ePostList_REQ)]
        static void PostList(Request r)
        {
            var list = r.Account.Mails.Select(m => new JPostMainInfo
            {
                m_nPostUID = m.Uid, m_strSenderNick = m.Sender, ConfigId = m.ConfigId, m_strPostTitle = m.Title, m_bRead = m.Read,
                m_nRemainTime = (int)Math.Max(0, (m.Sent.AddDays(30) - DateTime.Now).TotalMinutes),
            }).ToList();
            r.Out.Put(list);
        }

        static Mail FindMail(Request r)
        {
            string uid = "";
            r.In.Get(ref uid);
            Mail m = r.Account.Mails.FirstOrDefault(x => x.Uid == uid);
            if (m == null) r.Error = JError.eFRET_MAIL_NOT_EXISTS;
            return m;
        }

        [Handles(EEventID.ePostDetail_REQ)]
        static void PostDetail(Request r)
        {
            Mail m = FindMail(r);
            if (m == null) return;
            m.Read = true;
            r.Out.Put(new JPostInfo { m_nPostUID = m.Uid, m_strPostContent = m.Content, m_bRead = true, m_listPostRewardInfo = m.Received ? "" : m.Rewards });
        }

        /// <summary>The attachment, given once; the mail is then done with and leaves the list.</summary>
        [Handles(EEventID.ePostListReceipt_REQ)]
        static void PostListReceipt(Request r)
        {
            Mail m = FindMail(r);
            if (m == null) return;
            if (m.Received) { r.Error = JError.eFRET_MAIL_AlreadyReceived; return; }
            if (string.IsNullOrEmpty(m.Rewards)) { r.Error = JError.eFRET_MAIL_NotAttachment; return; }
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            GiveRewards(r.Account, m.Rewards, drop, money);
            m.Received = m.Read = true;
            r.Account.Mails.Remove(m);
            r.Out.Put(drop).Put(money);
        }

        [Handles(EEventID.LJMailDelete_C2S)]
        static void MailDelete(Request r)
        {
            Mail m = FindMail(r);
            if (m == null) return;
            r.Account.Mails.Remove(m);
            new MailDelete_S2C { MailId = m.Uid }.Serialize(r.Out);
        }

        // ---- sign-in ---------------------------------------------------------------------------

        static JAttendInfo AttendInfo(Account a)
        {
            DateTime now = DateTime.Now;
            if (a.AttendMonth != now.Year * 100 + now.Month) { a.AttendMonth = now.Year * 100 + now.Month; a.AttendDays = 0; }
            var info = new JAttendInfo
            {
                m_byAttendDay = (byte)a.AttendDays, m_bIsReward = a.AttendLastDay == Today,
                m_sYear = (short)now.Year, m_sMonth = (short)now.Month,
            };
            foreach (Attend_Info_config row in Rows<Attend_Info_config>().Where(c => c.Month == now.Month).OrderBy(c => c.AttendCnt))
                info.RewardInfos.Add(new JRewardInfo { m_byRewardType = (byte)row.RewardType, m_sRewardID = (short)row.RewardID, m_nRewardValue = row.RewardCnt });
            return info;
        }

        [Handles(EEventID.LJGetAttendInfo_C2S)]
        static void GetAttendInfo(Request r)
        {
            new GetAttendInfo_S2C { AttendInfo = AttendInfo(r.Account) }.Serialize(r.Out);
        }

        /// <summary>Today's sign-in: the month's next Attend_Info row, once a day.</summary>
        [Handles(EEventID.eAttend_REQ)]
        static void Attend(Request r)
        {
            Account a = r.Account;
            AttendInfo(a);
            if (a.AttendLastDay == Today) { r.Error = JError.eFRET_STATE_ERROR; return; }
            a.AttendLastDay = Today;
            a.AttendDays++;
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            Attend_Info_config row = Rows<Attend_Info_config>().FirstOrDefault(c => c.Month == DateTime.Now.Month && c.AttendCnt == a.AttendDays);
            if (row != null)
            {
                int times = row.DoubleVIP > 0 && VipStep(a) >= row.DoubleVIP ? 2 : 1;
                GiveReward(a, row.RewardType, row.RewardID, row.RewardCnt * times, drop, money);
            }
            r.Out.Put((byte)a.AttendDays).Put(drop).Put(money);
        }
    
        // ---- auction (consignment market) ------------------------------------------------------

        static LJConsignSaleItemInfo SaleInfo(Account seller, Sale s, Account viewer) => new LJConsignSaleItemInfo
        {
            GoodsId = s.GoodsId, GoodsType = s.GoodsType, ConfigId = s.ConfigId, SaleAccoundId = seller.UID, GoodsNum = s.Number,
            MoneyType = s.MoneyType, MoneyNum = s.MoneyNum, ShowEndTime = s.Until, IsAttention = viewer.Watched.Contains(s.GoodsId), AddAttrs = "",
        };

        static (Account seller, Sale sale) FindSale(Request r, long goodsId)
        {
            foreach (Account a in r.Accounts.All)
            {
                Sale s = a.Sales.FirstOrDefault(x => x.GoodsId == goodsId);
                if (s != null) return (a, s);
            }
            return (null, null);
        }

        /// <summary>Puts goods of the bag on the market: they leave the bag and are listed for two days.</summary>
        [Handles(EEventID.LJConsignSale_C2S)]
        static void ConsignSale(Request r)
        {
            var c2s = new ConsignSale_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (c2s.Number < 1 || c2s.MoneyNum < 1) { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (!a.TakeItem(c2s.ConfigId, c2s.Number)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            var sale = new Sale
            {
                GoodsId = a.NewUid(), GoodsType = c2s.GoodsType, ConfigId = c2s.ConfigId, Number = c2s.Number,
                MoneyType = c2s.MoneyType, MoneyNum = c2s.MoneyNum, Until = DateTime.Now.AddDays(2),
            };
            a.Sales.Add(sale);
            var s2c = new ConsignSale_S2C
            {
                ItemInfo = SaleInfo(a, sale, a),
                MoneyInfo = MoneyInfo(a, (EMoneyType)c2s.MoneyType),
            };
            s2c.DropInfo.Commons.Add(a.ItemDetail(c2s.GoodsType, c2s.ConfigId, c2s.Number));
            s2c.Serialize(r.Out);
        }

        /// <summary>The account's own goods on the market.</summary>
        [Handles(EEventID.LJConsignSaleGetInfo_C2S)]
        static void ConsignSaleGetInfo(Request r)
        {
            var s2c = new ConsignSaleGetInfo_S2C();
            s2c.SaleInfos.AddRange(r.Account.Sales.Select(s => SaleInfo(r.Account, s, r.Account)));
            s2c.Serialize(r.Out);
        }

        /// <summary>The other accounts' goods of the asked kind, by price.</summary>
        [Handles(EEventID.LJConsignSaleGetItems_C2S)]
        static void ConsignSaleGetItems(Request r)
        {
            var c2s = new ConsignSaleGetItems_C2S();
            c2s.Deserialize(r.In);
            var items = r.Accounts.All.Where(a => a != r.Account)
                .SelectMany(a => a.Sales.Where(s => s.GoodsType == c2s.GoodsType).Select(s => SaleInfo(a, s, r.Account)));
            items = c2s.IsAscending ? items.OrderBy(i => i.MoneyNum) : items.OrderByDescending(i => i.MoneyNum);
            var s2c = new ConsignSaleGetItems_S2C
            {
                IsShowItem = c2s.IsShowItem, GoodsType = c2s.GoodsType, ItemType = c2s.ItemType, ItemValue = c2s.ItemValue,
                ItemLevel = c2s.ItemLevel, IsAscending = c2s.IsAscending,
            };
            s2c.ItemInfos.AddRange(items);
            s2c.Serialize(r.Out);
        }

        /// <summary>Takes the account's goods off the market: they go back to its bag.</summary>
        [Handles(EEventID.LJCancelConsignSale_C2S)]
        static void CancelConsignSale(Request r)
        {
            var c2s = new CancelConsignSale_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            Sale s = a.Sales.FirstOrDefault(x => x.GoodsId == c2s.GoodsId);
            if (s == null) { r.Error = JError.eFRET_STATE_ERROR; return; }
            a.Sales.Remove(s);
            a.GiveItem(s.ConfigId, s.Number);
            var s2c = new CancelConsignSale_S2C { GoodsId = s.GoodsId };
            s2c.DropInfo.Commons.Add(a.ItemDetail(s.GoodsType, s.ConfigId, s.Number));
            s2c.Serialize(r.Out);
        }

        /// <summary>Buys goods of another account: the buyer pays the price, the seller gets it by mail.</summary>
        [Handles(EEventID.LJCancelMarketBuyItem_C2S)]
        static void MarketBuy(Request r)
        {
            var c2s = new CancelMarketBuyItem_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            var (seller, s) = FindSale(r, c2s.GoodsId);
            if (s == null || seller == a || c2s.BuyNum < 1 || c2s.BuyNum > s.Number) { r.Error = JError.eFRET_STATE_ERROR; return; }
            var kind = (EMoneyType)s.MoneyType;
            long price = (long)s.MoneyNum * c2s.BuyNum;
            if (!a.Pay(kind, price)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            s.Number -= c2s.BuyNum;
            if (s.Number == 0) seller.Sales.Remove(s);
            Did(a, LJFunType.ActionDeal);
            a.GiveItem(s.ConfigId, c2s.BuyNum);
            SendMail(seller, a.Nick, -1, "", "", s.MoneyType + "|0|" + price);
            var s2c = new CancelMarketBuyItem_S2C { GoodsId = s.GoodsId, RemainNum = s.Number, MoneyType = s.MoneyType, MoneyNum = (int)a.Get(kind) };
            s2c.DropInfo.Commons.Add(a.ItemDetail(s.GoodsType, s.ConfigId, c2s.BuyNum));
            s2c.Serialize(r.Out);
        }

        [Handles(EEventID.LJConsignSaleGetMyAttentions_C2S)]
        static void ConsignSaleGetMyAttentions(Request r)
        {
            var s2c = new ConsignSaleGetMyAttentions_S2C();
            foreach (long id in r.Account.Watched.ToList())
            {
                var (seller, s) = FindSale(r, id);
                if (s == null) r.Account.Watched.Remove(id);
                else s2c.MyAttentionInfos.Add(SaleInfo(seller, s, r.Account));
            }
            s2c.Serialize(r.Out);
        }

        [Handles(EEventID.LJConsignSaleAttention_C2S)]
        static void ConsignSaleAttention(Request r)
        {
            var c2s = new ConsignSaleAttention_C2S();
            c2s.Deserialize(r.In);
            if (FindSale(r, c2s.GoodsId).sale == null) { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (!r.Account.Watched.Contains(c2s.GoodsId)) r.Account.Watched.Add(c2s.GoodsId);
            new ConsignSaleAttention_S2C { GoodsId = c2s.GoodsId }.Serialize(r.Out);
        }

        [Handles(EEventID.LJConsignSaleCancleAttention_C2S)]
        static void ConsignSaleCancleAttention(Request r)
        {
            var c2s = new ConsignSaleCancleAttention_C2S();
            c2s.Deserialize(r.In);
            r.Account.Watched.Remove(c2s.GoodsId);
            new ConsignSaleCancleAttention_S2C { GoodsId = c2s.GoodsId }.Serialize(r.Out);
        }
    
        // ---- daily tasks -----------------------------------------------------------------------

        /// <summary>Today's doings of the account, counted by the function a daily task sends to (BtnGoTo).</summary>
        static Dictionary<int, int> DailyDone(Account a)
        {
            if (a.DailyDay != Today) { a.DailyDone.Clear(); a.DailyAwards.Clear(); a.DailyDay = Today; }
            return a.DailyDone;
        }

        static void Did(Account a, LJFunType function) => DailyDone(a)[(int)function] = (DailyDone(a).TryGetValue((int)function, out int n) ? n : 0) + 1;

        /// <summary>Each daily task's step (its function's doings today, up to Conditoin) and the liveness of the tasks done.</summary>
        static List<LJDailyTaskInfo> DailyTasks(Account a, out int liveness)
        {
            var list = new List<LJDailyTaskInfo>();
            liveness = 0;
            foreach (DailyTask_config t in Rows<DailyTask_config>())
            {
                int step = Math.Min(t.Conditoin, DailyDone(a).TryGetValue(t.BtnGoTo, out int n) ? n : 0);
                list.Add(new LJDailyTaskInfo { TaskId = t.TaskId, CurValue = step });
                if (step >= t.Conditoin) liveness += t.Liveness;
            }
            return list;
        }

        [Handles(EEventID.LJDailyTaskGetInfo_C2S)]
        static void DailyTaskGetInfo(Request r)
        {
            var s2c = new DailyTaskGetInfo_S2C();
            s2c.TaskInfos = DailyTasks(r.Account, out s2c.CurrentActivePoint);
            s2c.AlreadyAwardList.AddRange(r.Account.DailyAwards);
            s2c.Serialize(r.Out);
        }

        /// <summary>A liveness box (Liveness row): once a day, when the liveness of the tasks done reaches it.</summary>
        [Handles(EEventID.LJDailyTaskGetAward_C2S)]
        static void DailyTaskGetAward(Request r)
        {
            var c2s = new DailyTaskGetAward_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            DailyTasks(a, out int liveness);
            Liveness_config box = ConfigMgr.getInstance().getByEntry<Liveness_config>(c2s.AwardIndex);
            if (box == null || liveness < box.Liveness) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            if (a.DailyAwards.Contains(c2s.AwardIndex)) { r.Error = JError.eFRET_STATE_ERROR; return; }
            a.DailyAwards.Add(c2s.AwardIndex);
            var s2c = new DailyTaskGetAward_S2C { AwardIndex = c2s.AwardIndex };
            GiveRewards(a, box.RewardIcon, s2c.DropInfo, s2c.MoneyInfos);
            s2c.Serialize(r.Out);
        }
    
        // ---- events ----------------------------------------------------------------------------

        /// <summary>The account's figure an event type (ELocalEvent) counts; charges count paid cubic, never any here.</summary>
        static int EventValue(Account a, int type)
        {
            switch ((ELocalEvent)type)
            {
                case ELocalEvent.eAccountLvAchieve: return a.Level;
                case ELocalEvent.eLimitedPeriodChargeDailyCubic:
                case ELocalEvent.eAccrueCubic:
                case ELocalEvent.eTotalAccrueCubic: return a.ChargedCubic;
                default: return 0;
            }
        }

        /// <summary>The open events (Event rows a group, the account's level reaching LimitLv) and each step's state.</summary>
        [Handles(EEventID.eEventList_REQ)]
        static void EventList(Request r)
        {
            Account a = r.Account;
            var infos = new List<JEventInfo>();
            var groups = new Dictionary<short, JEventAccountInfo>();
            foreach (Event_config e in Rows<Event_config>().Where(e => a.Level >= e.LimitLv))
            {
                short group = (short)e.GroupID;
                if (!groups.TryGetValue(group, out JEventAccountInfo g))
                {
                    g = new JEventAccountInfo { m_dtStartDate = DateTime.Now.Date, m_dtFinishDate = DateTime.Now.Date.AddDays(1), m_bRead = a.EventsRead.Contains(group) };
                    g.m_nFinishReaminTime = (int)(g.m_dtFinishDate - DateTime.Now).TotalSeconds;
                    groups[group] = g;
                    infos.Add(new JEventInfo { m_byEventID = (byte)e.GroupID, m_strTitle = e.MainTitle, m_strContent = e.Desc, m_dStart = g.m_dtStartDate, m_dFinish = g.m_dtFinishDate });
                }
                int value = EventValue(a, e.EventType);
                g.m_listEventInfo.Add(new JEventBaseInfo
                {
                    m_sGroupID = group, m_byEventType = (byte)e.EventType, m_byStep = (byte)e.Step, m_nValue = value,
                    m_bAchieve = value >= e.GoalValue1, m_bReward = a.EventRewards.Contains(group + ":" + e.Step),
                });
            }
            r.Out.Put(infos).Put(groups);
        }

        [Handles(EEventID.eEventRead_REQ)]
        static void EventRead(Request r)
        {
            short group = 0;
            r.In.Get(ref group);
            if (!r.Account.EventsRead.Contains(group)) r.Account.EventsRead.Add(group);
        }

        /// <summary>An event step's rewards: once, when the account's figure reaches the step's goal.</summary>
        [Handles(EEventID.eEventRewardRecipt_REQ)]
        static void EventRewardRecipt(Request r)
        {
            short group = 0;
            byte type = 0, step = 0;
            r.In.Get(ref group).Get(ref type).Get(ref step);
            Account a = r.Account;
            var rows = Rows<Event_config>().Where(e => e.GroupID == group && e.Step == step).ToList();
            Event_config row = rows.FirstOrDefault(e => e.EventType == type) ?? rows.FirstOrDefault();
            if (row == null || EventValue(a, row.EventType) < row.GoalValue1) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            if (a.EventRewards.Contains(group + ":" + step)) { r.Error = JError.eFRET_STATE_ERROR; return; }
            a.EventRewards.Add(group + ":" + step);
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            GiveReward(a, row.RewardType1, row.RewardID1, row.RewardValue1, drop, money);
            GiveReward(a, row.RewardType2, row.RewardID2, row.RewardValue2, drop, money);
            GiveReward(a, row.RewardType3, row.RewardID3, row.RewardValue3, drop, money);
            GiveReward(a, row.RewardType4, row.RewardID4, row.RewardValue4, drop, money);
            r.Out.Put(drop).Put(money);
        }

        // ---- seven-day tasks ---------------------------------------------------------------------

        /// <summary>The day of the seven (1..7) the account is on: they start at its first look at them.</summary>
        static int SevenDay(Account a)
        {
            if (a.SevenDayStart == default) a.SevenDayStart = DateTime.Now.Date;
            return Math.Min(7, (DateTime.Now.Date - a.SevenDayStart).Days + 1);
        }

        /// <summary>The account's figure a task counts: for a dungeon task (types 5, 6: EventParam a dungeon) its best stars there.</summary>
        static int SevenDayValue(Account a, SevenDayEvent_config e)
        {
            if (e.EventType == 5 || e.EventType == 6) return a.DunStars.TryGetValue(e.EventParam, out byte stars) ? stars : 0;
            return 0;
        }

        /// <summary>A task of an opened day (EventOpenday / 10) is rewardable once its figure reaches EventCondition.</summary>
        static bool SevenDayReached(Account a, SevenDayEvent_config e) => e.EventOpenday / 10 <= SevenDay(a) && SevenDayValue(a, e) >= e.EventCondition;

        [Handles(EEventID.LJGetSevenEventList_C2S)]
        static void GetSevenEventList(Request r)
        {
            Account a = r.Account;
            var s2c = new GetSevenEventList_S2C { day = SevenDay(a) };
            foreach (SevenDayEvent_config e in Rows<SevenDayEvent_config>())
                s2c.list.Add(new SevenEventInfo { EventId = e.EventID, count = SevenDayValue(a, e), Reward = SevenDayReached(a, e), IsDone = a.SevenDayTaken.Contains(e.EventID) });
            s2c.Serialize(r.Out);
        }

        /// <summary>A task's reward (its RewardId's drop pools), once, when the task is reached.</summary>
        [Handles(EEventID.LJTakeSevenReward_C2S)]
        static void TakeSevenReward(Request r)
        {
            var c2s = new TakeSevenReward_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            SevenDayEvent_config e = ConfigMgr.getInstance().getByEntry<SevenDayEvent_config>(c2s.EventId);
            if (e == null || !SevenDayReached(a, e)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            if (a.SevenDayTaken.Contains(e.EventID)) { r.Error = JError.eFRET_STATE_ERROR; return; }
            a.SevenDayTaken.Add(e.EventID);
            var s2c = new TakeSevenReward_S2C();
            foreach (var pool in ConfigMgrHelper.GetDropPoolCfg(e.RewardId))
                foreach (int id in StrParser.ParseDecIntList(pool.Value.drop_item_entry))
                    GiveReward(a, pool.Value.drop_type, id, pool.Value.drop_item_param, s2c.DropInfo, s2c.JMoneyInfo);
            s2c.Serialize(r.Out);
        }
    }
}
