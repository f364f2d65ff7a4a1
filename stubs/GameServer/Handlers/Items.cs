// Stand-in for the game server's equipment, gem, exclusive weapon and bag handlers: each reply is
// computed from the request, the account (its bag, money, heroes and the state below) and the
// config rows (Equip, EquipLevel, Refine, EvoStep_TeamLevel, Gem, GemMake, PerEquip, PerEquipEnhance,
// Foundry, Item, ConsumeItem).
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;

namespace GameServer
{
    /// <summary>A gem (equip item) the account holds: in the bag (Location 0) or worn at unit*100+slot.</summary>
    public class Gem
    {
        public long Id;
        public int ConfigId;
        public short Location;
    }

    /// <summary>An exclusive weapon the account holds; UnitID is the hero wearing it (0: in the bag).</summary>
    public class PerEquip
    {
        public long Id;
        public int EquipID;
        public int UnitID;
    }

    public partial class Account
    {
        /// <summary>The account's equipment (Equip rows) by EquipID: its level, quality (Refine row) and refine essence.</summary>
        public Dictionary<int, int[]> Equips = new Dictionary<int, int[]>();
        /// <summary>The star lines: type, line, the last lit StarImage id (0: none), break value.</summary>
        public List<int[]> Stars = new List<int[]>();
        public List<Gem> Gems = new List<Gem>();
        public List<PerEquip> PerEquips = new List<PerEquip>();
        /// <summary>The exclusive weapon control level of each hero (Unit_config id; absent: 0).</summary>
        public Dictionary<int, int> PerEquipControlLv = new Dictionary<int, int>();
        /// <summary>The item pieces (Item_config id: count) item composing takes.</summary>
        public Dictionary<int, int> ItemPieces = new Dictionary<int, int>();

        /// <summary>The item pieces as the login reply carries them (CommonItemDetails of kind eItemPiece, the id as the UID).</summary>
        public List<BagItemDetail> ItemPieceDetails() => ItemPieces.Where(p => p.Value > 0).Select(p =>
            new BagItemDetail { Type = (int)EMoneyType.eItemPiece, ConfigId = p.Key, Id = p.Key, Num = p.Value, ChangeNum = p.Value }).ToList();
    }

    static partial class Handlers
    {
        // ---- helpers -------------------------------------------------------------------------

        static T Row<T>(int id) where T : ConfigExtensible => ConfigMgr.getInstance().getByEntry<T>(id) as T;

        /// <summary>The bag entry as the client merges it: its total now and the change.</summary>
        static BagItemDetail Detail(Account a, long id, long change) => a.ItemDetail((int)Account.BagKind(id), id, change);

        /// <summary>"type|id|count_type|id|count" (the client's own reader), each count times n.</summary>
        static List<JRewardInfo> Rewards(string s, int n)
        {
            var list = ConfigMgrHelper.GetRewardFromString(s ?? "");
            foreach (var r in list) r.m_nRewardValue *= n;
            return list;
        }

        static bool Has(Account a, List<JRewardInfo> cost) => cost.All(c =>
            c.m_eMoneyType > EMoneyType.eMinMoney ? a.Get(c.m_eMoneyType) >= c.m_nRewardValue : a.Count(c.m_sRewardID) >= c.m_nRewardValue);

        /// <summary>Takes (negative sign) or gives the rewards; items (gems: new ones) go into the drop, money into the list.</summary>
        static void Apply(Account a, List<JRewardInfo> list, int sign, JDropInfo drop, List<JMoneyInfo> money)
        {
            foreach (var c in list)
            {
                if (c.m_eMoneyType > EMoneyType.eMinMoney)
                {
                    if (sign < 0) a.Pay(c.m_eMoneyType, c.m_nRewardValue); else a.GiveMoney(c.m_eMoneyType, c.m_nRewardValue);
                    money.RemoveAll(m => m.m_byRewardType == c.m_byRewardType);
                    money.Add(MoneyInfo(a, c.m_eMoneyType, sign * c.m_nRewardValue));
                }
                else if (c.m_eMoneyType == EMoneyType.eGemstone && sign > 0)
                {
                    for (int i = 0; i < c.m_nRewardValue; i++)
                    {
                        var gem = new Gem { Id = a.NewUid(), ConfigId = c.m_sRewardID };
                        a.Gems.Add(gem);
                        drop.SingleItems.Add(new SingleItemDetail { ItemType = (int)EMoneyType.eGemstone, ItemId = gem.Id, ConfigId = gem.ConfigId, ChangeNum = 1 });
                    }
                }
                else
                {
                    if (sign < 0) a.TakeItem(c.m_sRewardID, c.m_nRewardValue); else a.GiveItem(c.m_sRewardID, c.m_nRewardValue);
                    drop.Commons.Add(Detail(a, c.m_sRewardID, sign * c.m_nRewardValue));
                }
            }
        }

        // ---- bag and items -------------------------------------------------------------------

        /// <summary>Sells items of the bag for the row's SellPrice each; more than held is refused.</summary>
        [Handles(EEventID.eItemSell_REQ)]
        static void ItemSell(Request r)
        {
            int id = 0, amount = 0; byte type = 0;
            r.In.Get(ref id).Get(ref type).Get(ref amount);
            var a = r.Account;
            int price = type == (byte)EMoneyType.eConsumeItem ? Row<ConsumeItem_config>(id)?.SellPrice ?? -1
                      : type == (byte)EMoneyType.eItem ? Row<Item_config>(id)?.SellPrice ?? -1 : -1;
            if (price < 0 || amount < 1) { r.Error = JError.eFRET_FAILED; return; }
            if (!a.TakeItem(id, amount)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            a.GiveMoney(EMoneyType.eGold, (long)price * amount);
            var sold = Detail(a, id, -amount);
            r.Out.Put(sold).Put(a.Gold);
        }

        /// <summary>Uses a ReSetPoint item: each one taken gives its row's Value of rest points.</summary>
        [Handles(EEventID.LJBagItemUse_C2S)]
        static void BagItemUse(Request r)
        {
            var req = new BagItemUse_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var cfg = Row<ConsumeItem_config>(req.ItemId);
            if (cfg == null || cfg.Type != (int)ConsumeItemType.ReSetPoint || req.UseNum < 1) { r.Error = JError.eFRET_FAILED; return; }
            if (!a.TakeItem(req.ItemId, req.UseNum)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            a.GiveMoney(EMoneyType.eRestPoint, (long)cfg.Value * req.UseNum);
            var ack = new BagItemUse_S2C { ItemId = req.ItemId, CurrentNum = (int)a.Count(req.ItemId) };
            ack.MoneyInfos.Add(MoneyInfo(a, EMoneyType.eRestPoint, (long)cfg.Value * req.UseNum));
            ack.Serialize(r.Out);
        }

        /// <summary>Makes Num times a Foundry row: its Material taken, its Output_result given.</summary>
        [Handles(EEventID.LJItemMake_C2S)]
        static void ItemMake(Request r)
        {
            var req = new ItemMake_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var cfg = Row<Foundry_config>(req.ItemId);
            if (cfg == null || req.Num < 1) { r.Error = JError.eFRET_FAILED; return; }
            var cost = Rewards(cfg.Material, req.Num);
            if (!Has(a, cost)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            var ack = new ItemMake_S2C { ItemId = req.ItemId, Num = req.Num };
            Apply(a, cost, -1, ack.DropInfo, ack.MoneyInfos);
            Apply(a, Rewards(cfg.Output_result, req.Num), 1, ack.NewDropInfo, ack.MoneyInfos);
            ack.Serialize(r.Out);
        }

        /// <summary>
        /// Composes one item of its Item row from the row's CompReqPieceCnt pieces and CompReqGold
        /// gold (a row that is no compose: CompPiece false); short of pieces: eFRET_NOT_ENOUGH, of
        /// gold: eFRET_GOLD_NOT_ENOUGH. The reply: the gold now, the items taken (none), the pieces
        /// now and the item got.
        /// </summary>
        [Handles(EEventID.eItemCompose_REQ)]
        static void ItemCompose(Request r)
        {
            short id = 0;
            r.In.Get(ref id);
            var a = r.Account;
            var cfg = Row<Item_config>(id);
            if (cfg == null || !cfg.CompPiece || cfg.CompReqPieceCnt < 1) { r.Error = JError.eFRET_FAILED; return; }
            a.ItemPieces.TryGetValue(id, out int pieces);
            if (pieces < cfg.CompReqPieceCnt) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            if (!a.Pay(EMoneyType.eGold, cfg.CompReqGold)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            a.ItemPieces[id] = pieces -= cfg.CompReqPieceCnt;
            a.GiveItem(id, 1);
            r.Out.Put(a.Gold).Put(new List<JItemInfo>())
                .Put(new JItemPieceInfo { m_nItemPieceUID = id, m_sItemPieceID = id, m_nItemPieceCnt = pieces })
                .Put(new JItemInfo { m_nItemUID = id, m_sItemID = id, m_nItemCnt = 1 });
        }

        // ---- equipment -----------------------------------------------------------------------

        /// <summary>The account's equipment state of an Equip row: level 1, quality 1, no essence at first.</summary>
        static int[] EquipState(Account a, int equipId)
        {
            if (!a.Equips.TryGetValue(equipId, out var s)) a.Equips[equipId] = s = new[] { 1, 1, 0 };
            return s;
        }

        static EquipInfo EquipInfoOf(Account a, Equip_config cfg)
        {
            var s = EquipState(a, cfg.EquipID);
            return new EquipInfo { AccountId = a.UID, EquipID = cfg.EquipID, UnitType = cfg.UnitType, EquipIndex = cfg.EquipIndex, Level = s[0], Quality = s[1], Refine = s[2] };
        }

        [Handles(EEventID.eGetEquipList_C2S)]
        static void GetEquipList(Request r)
        {
            var ack = new GetEquipList_S2C();
            foreach (Equip_config cfg in ConfigMgr.getInstance().getList<Equip_config>()) ack.list.Add(EquipInfoOf(r.Account, cfg));
            ack.Serialize(r.Out);
        }

        /// <summary>The level a piece stops at before it is refined: its quality's EvoStep_TeamLevel MinLevel (-1: none).</summary>
        static bool AtStepCap(int[] s)
        {
            var step = Row<EvoStep_TeamLevel_config>(s[1]);
            return step != null && step.MinLevel != -1 && s[0] >= step.MinLevel;
        }

        /// <summary>
        /// Levels equipment for gold: each level costs the EquipLevel row of the level it leaves and
        /// stops at the account level and at its quality's MinLevel. upType 1 (ONE) one level, 2 (TEN)
        /// up to ten, 0 (ALL) as far as the gold goes, for the one piece or (EquipId 0) every piece of
        /// the unit type.
        /// </summary>
        [Handles(EEventID.eEquipLvUp_C2S)]
        static void EquipLvUp(Request r)
        {
            var req = new EquipLvUp_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            int steps = req.upType == 1 ? 1 : req.upType == 2 ? 10 : int.MaxValue;
            var ack = new EquipLvUp_S2C();
            foreach (Equip_config cfg in ConfigMgr.getInstance().getList<Equip_config>())
            {
                if (cfg.UnitType != req.UnitType || (req.EquipId != 0 && cfg.EquipID != req.EquipId)) continue;
                var s = EquipState(a, cfg.EquipID);
                var one = new EquipCurInfo { EquipId = cfg.EquipID };
                for (int i = 0; i < steps && s[0] < a.Level && !AtStepCap(s); i++)
                {
                    var lv = Row<EquipLevel_config>(s[0]);
                    if (lv == null || Row<EquipLevel_config>(s[0] + 1) == null) break;
                    if (!a.Pay(EMoneyType.eGold, lv.ReqGold)) { one.result = (int)JError.eFRET_GOLD_NOT_ENOUGH; break; }
                    one.CostGold += lv.ReqGold;
                    s[0]++;
                }
                if (one.CostGold > 0) one.result = (int)JError.eFRET_OK;
                one.CurEquIpLv = s[0];
                ack.list.Add(one);
            }
            if (ack.list.All(o => o.CostGold == 0))
            {
                r.Error = ack.list.Any(o => o.result == (int)JError.eFRET_GOLD_NOT_ENOUGH) ? JError.eFRET_GOLD_NOT_ENOUGH : JError.eFRET_EQUIP_LV_FULL;
                return;
            }
            ack.Serialize(r.Out);
        }

        /// <summary>
        /// Refines a piece at its quality's MinLevel with consume items as material: each adds its
        /// row's Value of essence and costs its RefineGold; essence reaching the Refine row's
        /// Equip_Essence raises the quality.
        /// </summary>
        [Handles(EEventID.eEquipRefine_C2S)]
        static void EquipRefine(Request r)
        {
            var req = new EquipRefine_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            if (Row<Equip_config>(req.EquipID) == null || req.itemList.Count == 0) { r.Error = JError.eFRET_FAILED; return; }
            var s = EquipState(a, req.EquipID);
            if (!AtStepCap(s)) { r.Error = JError.eFRET_EQUIP_QUAILT_NOT_UP; return; }
            int essence = 0, gold = 0;
            foreach (var kv in req.itemList)
            {
                var item = Row<ConsumeItem_config>(kv.Key);
                if (item == null || kv.Value < 1 || a.Count(kv.Key) < kv.Value) { r.Error = JError.eFRET_EQUIP_ITEM_NOT_ENOUGH; return; }
                essence += item.Value * kv.Value;
                gold += item.RefineGold * kv.Value;
            }
            var refine = Row<Refine_config>(s[1]);
            if (refine == null || refine.Equip_Essence < 0) { r.Error = JError.eFRET_EQUIP_QUAILT_NOT_UP; return; }
            if (!a.Pay(EMoneyType.eGold, gold)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            var ack = new EquipRefine_S2C { EquipId = req.EquipID, CostGold = gold };
            foreach (var kv in req.itemList)
            {
                a.TakeItem(kv.Key, kv.Value);
                ack.resultItemList.Add(Detail(a, kv.Key, -kv.Value));
            }
            s[2] += essence;
            while (refine != null && refine.Equip_Essence >= 0 && s[2] >= refine.Equip_Essence && Row<Refine_config>(s[1] + 1) != null)
            {
                s[2] -= (int)refine.Equip_Essence;
                s[1]++;
                refine = Row<Refine_config>(s[1]);
            }
            ack.resultQuality = s[1];
            ack.lastRefine = s[2];
            ack.Serialize(r.Out);
        }

        /// <summary>The account's state of a star line (every line of the StarImage rows; none lit at first).</summary>
        static int[] StarLine(Account a, int type, int line)
        {
            var s = a.Stars.FirstOrDefault(x => x[0] == type && x[1] == line);
            if (s == null) a.Stars.Add(s = new[] { type, line, 0, 0 });
            return s;
        }

        static EquipStarsStatus StarStatus(int[] s) => new EquipStarsStatus { type = s[0], starLineType = s[1], id = s[2], breakValue = s[3] };

        [Handles(EEventID.eGetEquipStarsInfo_C2S)]
        static void EquipStarsInfo(Request r)
        {
            var ack = new EquipStarsInfo_S2C();
            foreach (StarImage_config cfg in ConfigMgr.getInstance().getList<StarImage_config>())
                if (!ack.infos.Any(x => x.type == cfg.StarType && x.starLineType == cfg.StarLineType))
                    ack.infos.Add(StarStatus(StarLine(r.Account, cfg.StarType, cfg.StarLineType)));
            ack.Serialize(r.Out);
        }

        /// <summary>Lights the next star of its line for its Cost ("type|item|count"), from its Level on.</summary>
        [Handles(EEventID.eUpEquipStars_C2S)]
        static void EquipStarsUp(Request r)
        {
            int id = 0;
            r.In.Get(ref id);
            var a = r.Account;
            var cfg = Row<StarImage_config>(id);
            if (cfg == null) { r.Error = JError.eFRET_FAILED; return; }
            var line = StarLine(a, cfg.StarType, cfg.StarLineType);
            bool next = line[2] == 0 ? cfg.OrderInStar == 1 : id == line[2] + 1;
            if (!next || cfg.Level > a.Level) { r.Error = JError.eFRET_FAILED; return; }
            var cost = Rewards(cfg.Cost, 1);
            if (!Has(a, cost)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            Apply(a, cost, -1, new JDropInfo(), new List<JMoneyInfo>());
            line[2] = id;
            var item = cost.FirstOrDefault(c => c.m_eMoneyType < EMoneyType.eMinMoney);
            var ack = new EquipStarsUp_S2C { star = StarStatus(line), consumeId = (short)(item?.m_sRewardID ?? 0), totalItemCnt = (int)a.Count(item?.m_sRewardID ?? 0) };
            ack.Serialize(r.Out);
        }

        /// <summary>Breaks a star line for its StartImageBreak row's Cost in gold: MinBreak..MaxBreak more, up to 100.</summary>
        [Handles(EEventID.eBreakEquipStars_C2S)]
        static void EquipStarsBreak(Request r)
        {
            int lineType = 0;
            r.In.Get(ref lineType);
            var a = r.Account;
            var cfg = Row<StartImageBreak_config>(lineType);
            var line = a.Stars.FirstOrDefault(x => x[1] == lineType && x[2] != 0);
            if (cfg == null || line == null || line[3] >= 100) { r.Error = JError.eFRET_FAILED; return; }
            if (!a.Pay(EMoneyType.eGold, cfg.Cost)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            line[3] = Math.Min(100, line[3] + new Random().Next(cfg.MinBreak, Math.Max(cfg.MinBreak, cfg.MaxBreak) + 1));
            var ack = new EquipStarBreak_S2C { star = StarStatus(line) };
            ack.consumeInfo.Add(MoneyInfo(a, EMoneyType.eGold, -cfg.Cost));
            ack.Serialize(r.Out);
        }

        // ---- gems ----------------------------------------------------------------------------

        static LJGemstoneInfo GemInfo(Gem g) => new LJGemstoneInfo { Id = g.Id, ConfigId = g.ConfigId };

        [Handles(EEventID.LJGemstoneGetBagDetail_C2S)]
        static void GemBag(Request r)
        {
            var ack = new GemstoneGetBagDetail_S2C();
            foreach (var g in r.Account.Gems.Where(g => g.Location == 0)) ack.GemstoneBagInfos.Add(GemInfo(g));
            ack.Serialize(r.Out);
        }

        [Handles(EEventID.LJGemstoneGetInfos_C2S)]
        static void GemInfos(Request r)
        {
            var ack = new GemstoneGetInfos_S2C();
            foreach (var g in r.Account.Gems.Where(g => g.Location != 0)) ack.GemstoneDic[g.Location] = GemInfo(g);
            ack.Serialize(r.Out);
        }

        /// <summary>
        /// Puts a bag gem in the slot (unit*100 + slot) of a hero the account owns; the slot takes
        /// the gem kind of its number (Gem row's GemType); a gem already there goes back to the bag.
        /// </summary>
        [Handles(EEventID.LJGemstoneInlayOrReplace_C2S)]
        static void GemInlay(Request r)
        {
            var req = new GemstoneInlayOrReplace_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var gem = a.Gems.FirstOrDefault(g => g.Id == req.GemstoneId);
            if (gem == null) { r.Error = JError.Error_GemstoneNotExist; return; }
            if (gem.Location != 0) { r.Error = JError.Error_GemstoneAlreadyWear; return; }
            if (!a.Units.Values.Any(u => u.Id == req.LocationId / 100)) { r.Error = JError.Error_GemstoneLocationNotOpen; return; }
            if (Row<Gem_config>(gem.ConfigId)?.GemType != req.LocationId % 100) { r.Error = JError.Error_GemstoneTypeNotMatch; return; }
            var old = a.Gems.FirstOrDefault(g => g.Location == req.LocationId);
            if (old != null) old.Location = 0;
            gem.Location = req.LocationId;
            new GemstoneInlayOrReplace_S2C { LocationId = req.LocationId, GemstoneId = gem.Id, ReplaceId = old?.Id ?? 0 }.Serialize(r.Out);
        }

        [Handles(EEventID.LJGemstoneGetOff_C2S)]
        static void GemGetOff(Request r)
        {
            var req = new GemstoneGetOff_C2S(); req.Deserialize(r.In);
            var gem = r.Account.Gems.FirstOrDefault(g => g.Location == req.LocationId);
            if (gem == null) { r.Error = JError.Error_GemstoneNotExist; return; }
            gem.Location = 0;
            new GemstoneGetOff_S2C { LocationId = req.LocationId, GemstoneId = gem.Id }.Serialize(r.Out);
        }

        /// <summary>Makes a gem of the GemMake row of that level: ExpendCount gem crystals for one of its GainGem ids.</summary>
        [Handles(EEventID.LJGemstoneMake_C2S)]
        static void GemMake(Request r)
        {
            var req = new GemstoneMake_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var cfg = Row<GemMake_config>(req.GemstoneLevel);
            var ids = (cfg?.GainGem ?? "").Split(new[] { ',', '|', '_' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse).Where(id => Row<Gem_config>(id) != null).ToList();
            if (ids.Count == 0) { r.Error = JError.eFRET_FAILED; return; }
            if (!a.Pay(EMoneyType.eGemCrystal, cfg.ExpendCount)) { r.Error = JError.Error_GemCrystalNotEnough; return; }
            var gem = new Gem { Id = a.NewUid(), ConfigId = ids[new Random().Next(ids.Count)] };
            a.Gems.Add(gem);
            var ack = new GemstoneMake_S2C { GemstoneInfo = GemInfo(gem) };
            ack.MoneyInfo.Add(MoneyInfo(a, EMoneyType.eGemCrystal, -cfg.ExpendCount));
            ack.Serialize(r.Out);
        }

        /// <summary>Resolves bag gems: each gives its Gem row's GainFragment and GainGold.</summary>
        [Handles(EEventID.LJGemstoneResolve_C2S)]
        static void GemResolve(Request r)
        {
            var req = new GemstoneResolve_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var gems = req.GemstoneIds.Distinct().Select(id => a.Gems.FirstOrDefault(g => g.Id == id && g.Location == 0)).ToList();
            if (gems.Count == 0 || gems.Any(g => g == null)) { r.Error = JError.Error_GemstoneNotExist; return; }
            var ack = new GemstoneResolve_S2C();
            foreach (var g in gems)
            {
                var cfg = Row<Gem_config>(g.ConfigId);
                a.Gems.Remove(g);
                ack.GemstoneIds.Add(g.Id);
                if (cfg == null) continue;
                var gain = Rewards(cfg.GainFragment, 1);
                gain.Add(new JRewardInfo(EMoneyType.eGold, 0, cfg.GainGold));
                Apply(a, gain.Where(x => x.m_nRewardValue > 0).ToList(), 1, ack.DropInfo, ack.MoneyInfos);
            }
            ack.Serialize(r.Out);
        }

        // ---- exclusive weapons ---------------------------------------------------------------

        static PersonalEquip PerEquipInfo(PerEquip p) => new PersonalEquip { Id = p.Id, EquipID = p.EquipID, UnitID = p.UnitID };

        [Handles(EEventID.eGetPersonalEquipList_C2S)]
        static void PerEquipList(Request r)
        {
            r.ReplyId = EEventID.ePersonalEquipBag_ACK;   // the client's handler for this list
            var ack = new LJPersonalEquipBag_S2C();
            foreach (var p in r.Account.PerEquips) ack.Bag.Add(PerEquipInfo(p));
            ack.Serialize(r.Out);
        }

        /// <summary>Puts the weapon on the hero its PerEquip row names; the hero's former weapon goes back to the bag.</summary>
        [Handles(EEventID.eUsePersonalEquip_C2S)]
        static void PerEquipUse(Request r)
        {
            var req = new UsePersonalEquip_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var p = a.PerEquips.FirstOrDefault(x => x.Id == req.id);
            if (p == null) { r.Error = JError.eFRET_Personal_Equip_Not_Exist; return; }
            var cfg = Row<PerEquip_config>(p.EquipID);
            if (cfg == null) { r.Error = JError.eFRET_PersonalEquip_NOT_EXIST_InConfig; return; }
            if (cfg.UnitID != req.unitID || !a.Units.Values.Any(u => u.Id == req.unitID)) { r.Error = JError.eFRET_Unit_Can_Not_Use_Person_Equip; return; }
            var old = a.PerEquips.FirstOrDefault(x => x.UnitID == req.unitID && x != p);
            if (old != null) old.UnitID = 0;
            p.UnitID = req.unitID;
            new UsePersonalEquip_S2C { unitID = req.unitID, id = p.Id, oldId = old?.Id ?? 0 }.Serialize(r.Out);
        }

        /// <summary>
        /// Raises the control level of a held hero's exclusive weapon by one for the EnhanceGold
        /// ("type|id|count") of the PerEquipEnhance row of the level reached; no such row: at the top
        /// (Error_HeroPersonalEquipControlMax); short of it: eFRET_MONEY_NOT_ENOUGH.
        /// </summary>
        [Handles(EEventID.LJHeroUpPersonalEquipControlLv_C2S)]
        static void PerEquipControlLvUp(Request r)
        {
            var req = new UpPersonalEquipControlLv_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            if (!a.Units.Values.Any(u => u.Id == req.unitId)) { r.Error = JError.eFRET_FAILED; return; }
            a.PerEquipControlLv.TryGetValue(req.unitId, out int lv);
            var next = Row<PerEquipEnhance_config>(lv + 1);
            if (next == null) { r.Error = JError.Error_HeroPersonalEquipControlMax; return; }
            var cost = Rewards(next.EnhanceGold, 1);
            if (!Has(a, cost)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            var money = new List<JMoneyInfo>();
            Apply(a, cost, -1, new JDropInfo(), money);
            a.PerEquipControlLv[req.unitId] = lv + 1;
            var ack = new UpPersonalEquipControlLv_S2C { unitId = req.unitId, currentLv = lv + 1 };
            if (money.Count > 0) ack.consumeMoney = money[0];
            ack.Serialize(r.Out);
        }

        /// <summary>Resolves bag weapons for their PerEquip row's SellPrice of exclusive gold (consume item 34).</summary>
        [Handles(EEventID.eSellPersonalEquip_C2S)]
        static void PerEquipSell(Request r)
        {
            r.ReplyId = EEventID.eSellExclusiveEquip_ACK;   // the client's handler for this sale
            var req = new SellPersonalEquip_C2S(); req.Deserialize(r.In);
            var a = r.Account;
            var sold = req.ids.Distinct().Select(id => a.PerEquips.FirstOrDefault(x => x.Id == id)).ToList();
            if (sold.Count == 0 || sold.Any(p => p == null)) { r.Error = JError.eFRET_Personal_Equip_Not_Exist; return; }
            if (sold.Any(p => p.UnitID != 0)) { r.Error = JError.eFRET_Equip_Used; return; }
            long gain = 0;
            foreach (var p in sold) { a.PerEquips.Remove(p); gain += Row<PerEquip_config>(p.EquipID)?.SellPrice ?? 0; }
            a.GiveItem(JAccountInfo.ExclusiveGoldID, gain);
            var ack = new SellPersonalEquip_S2C { ids = sold.Select(p => p.Id).ToList(), consumeInfo = Detail(a, JAccountInfo.ExclusiveGoldID, gain) };
            ack.Serialize(r.Out);
        }
    }
}
