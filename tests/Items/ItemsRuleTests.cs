// The rules the equipment, gem, exclusive weapon and bag jobs rest on, asked of the game server
// stand-in run alone (GameServerAlone: its own process, its store in a run folder seeded with one account) in the
// frames JNetClient.Send writes and with the client's own message types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Items
{
    public sealed class ItemsRuleTests : IDisposable
    {
        const long A = 6001;
        const short Auth = 13;
        readonly GameServerAlone server;

        // Account level 3 (exp 350), 400 gold, 12 gem crystals, heroes 12001 and 1 (gem slots: unit*100+slot),
        // equipment piece 1 at level 3 (quality 1's cap: EvoStep_TeamLevel MinLevel), 7 pieces of item 13052
        // (5 and 100 gold make one); the bag: 3 spirit stones
        // (13001: 5 gold, 10 essence, 100 gold to refine with), 2 gift boxes (13003), 3 star stones
        // (item 37); gems 13101 (helmet) and 13102 (necklace); weapons 13201 (hero 12001's) and 13202.
        public ItemsRuleTests()
        {
            server = new GameServerAlone("items-rules", "{\"All\":[{\"UID\":" + A + ",\"PlatformId\":\"p\",\"AuthCode\":" + Auth + ",\"Nick\":\"n\",\"Exp\":350," +
                "\"Money\":{\"eGold\":400,\"eGemCrystal\":12},\"Units\":{\"1\":{\"UID\":1,\"Id\":12001,\"Grade\":1},\"6\":{\"UID\":6,\"Id\":1,\"Grade\":1}},\"FightTeam\":[1]," +
                "\"Bag\":{\"13001\":3,\"13003\":2,\"37\":3},\"LastUid\":10,\"Equips\":{\"1\":[3,1,0]},\"ItemPieces\":{\"13052\":7}," +
                "\"Gems\":[{\"Id\":2,\"ConfigId\":13101},{\"Id\":3,\"ConfigId\":13102}]," +
                "\"PerEquips\":[{\"Id\":4,\"EquipID\":13201},{\"Id\":5,\"EquipID\":13202}]}],\"LastUid\":" + A + "}");
        }

        public void Dispose() => server.Dispose();

        (JError error, JEventBuff body) Ask(EEventID id, Action<JEventBuff> write) => server.Ask(A, Auth, id, write);
        JError Ask(EEventID id, JClass.Structure request) => Ask(id, b => request.Serialize(b)).error;
        JsonNode Stored => server.Stored(A);
        long Money(string kind) => server.Money(A, kind);
        long Count(int item) => server.Count(A, item);

        // Selling takes the items and gives the row's SellPrice each; more than held is refused.
        [Fact]
        public void ItemSell_GivesTheRowsPrice_RefusedBeyondWhatIsHeld()
        {
            Assert.Equal(JError.eFRET_NOT_ENOUGH, Ask(EEventID.eItemSell_REQ, b => b.Put(13001).Put((byte)EMoneyType.eConsumeItem).Put(4)).error);
            Assert.Equal(3, Count(13001));
            Assert.Equal(400, Money("eGold"));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eItemSell_REQ, b => b.Put(13001).Put((byte)EMoneyType.eConsumeItem).Put(2)).error);
            Assert.Equal(1, Count(13001));
            Assert.Equal(410, Money("eGold"));

            // the client's bag takes a result of a UID it doesn't hold yet at its count, overwritten or not
            var bag = new JAccountInfo();
            bag.InsertItem(new JResultInfo { m_byRewardType = (byte)JDict.ERandomBoxRewardType.eConsumeItem, m_nUID = 11, m_sID = 13001, m_nCurCount = 2, ChangeCount = 2 });
            Assert.Equal(2, bag.m_dictComsumeItem[11].m_nConsumeItemCnt);
        }

        // Foundry 13301: a gift box and a spirit stone make gem 13103; short of material, refused.
        [Fact]
        public void ItemMake_TakesTheMaterials_RefusedWhenShort()
        {
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJItemMake_C2S, new ItemMake_C2S { ItemId = 13301, Num = 2 }));
            Assert.Equal(0, Count(13003));
            Assert.Equal(1, Count(13001));
            Assert.Equal(2, Stored["Gems"].AsArray().Count(g => (int)g["ConfigId"] == 13103));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, Ask(EEventID.LJItemMake_C2S, new ItemMake_C2S { ItemId = 13301, Num = 1 }));
            Assert.Equal(1, Count(13001));
        }

        // Stars are lit in line order for their StarImage row's Cost (two star stones); short, refused.
        [Fact]
        public void EquipStarsUp_InLineOrder_TakesTheCost_RefusedWhenShort()
        {
            Assert.Equal(JError.eFRET_FAILED, Ask(EEventID.eUpEquipStars_C2S, b => b.Put(13502)).error);
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eUpEquipStars_C2S, b => b.Put(13501)).error);
            Assert.Equal(1, Count(37));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, Ask(EEventID.eUpEquipStars_C2S, b => b.Put(13502)).error);
            Assert.Equal(1, Count(37));
        }

        // Composing takes the Item row's pieces and gold for one item; short of pieces, refused.
        [Fact]
        public void ItemCompose_TakesPiecesAndGold_RefusedWhenShort()
        {
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eItemCompose_REQ, b => b.Put((short)13052)).error);
            Assert.Equal(2, (int)Stored["ItemPieces"]["13052"]);
            Assert.Equal(300, Money("eGold"));
            Assert.Equal(1, Count(13052));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, Ask(EEventID.eItemCompose_REQ, b => b.Put((short)13052)).error);
            Assert.Equal(300, Money("eGold"));
        }

        // A held hero's exclusive weapon control level goes up a level for the next PerEquipEnhance
        // row's gold (100, then 250); short of it, or a hero not held, refused.
        [Fact]
        public void PerEquipControlLvUp_TakesTheRowsGold_RefusedWhenShort()
        {
            Assert.Equal(JError.eFRET_FAILED, Ask(EEventID.LJHeroUpPersonalEquipControlLv_C2S, new UpPersonalEquipControlLv_C2S { unitId = 12002 }));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJHeroUpPersonalEquipControlLv_C2S, new UpPersonalEquipControlLv_C2S { unitId = 12001 }));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJHeroUpPersonalEquipControlLv_C2S, new UpPersonalEquipControlLv_C2S { unitId = 12001 }));
            Assert.Equal(400 - 100 - 250, Money("eGold"));
            Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Ask(EEventID.LJHeroUpPersonalEquipControlLv_C2S, new UpPersonalEquipControlLv_C2S { unitId = 1 }));
            Assert.Equal(2, (int)Stored["PerEquipControlLv"]["12001"]);
            Assert.Equal(50, Money("eGold"));
        }

        // Each level costs its EquipLevel row's gold, up to the account level; short of gold, refused.
        [Fact]
        public void EquipLvUp_TakesEachLevelsGold_UpToTheAccountLevel()
        {
            var ten = new EquipLvUp_C2S { upType = 2, UnitType = 1, EquipId = 2 };
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eEquipLvUp_C2S, ten));
            Assert.Equal(400 - 100 - 150, Money("eGold"));
            Assert.Equal(JError.eFRET_EQUIP_LV_FULL, Ask(EEventID.eEquipLvUp_C2S, ten));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eEquipLvUp_C2S, new EquipLvUp_C2S { upType = 1, UnitType = 1, EquipId = 3 }));
            Assert.Equal(JError.eFRET_GOLD_NOT_ENOUGH, Ask(EEventID.eEquipLvUp_C2S, new EquipLvUp_C2S { upType = 1, UnitType = 1, EquipId = 4 }));
            Assert.Equal(50, Money("eGold"));
            Assert.Equal(new[] { 3, 2, 1 }, new[] { (int)Stored["Equips"]["2"][0], (int)Stored["Equips"]["3"][0], (int)Stored["Equips"]["4"][0] });
        }

        // Refining (at the quality's cap level only) takes the spirit stones and their refine gold; 30
        // essence raises quality 1 to 2.
        [Fact]
        public void EquipRefine_TakesTheMaterials_RaisesTheQuality()
        {
            var refine = new EquipRefine_C2S { EquipID = 2, UnitType = 1, itemList = new Dictionary<int, int> { { 13001, 3 } } };
            Assert.Equal(JError.eFRET_EQUIP_QUAILT_NOT_UP, Ask(EEventID.eEquipRefine_C2S, refine));
            refine = new EquipRefine_C2S { EquipID = 1, UnitType = 1, itemList = new Dictionary<int, int> { { 13001, 4 } } };
            Assert.Equal(JError.eFRET_EQUIP_ITEM_NOT_ENOUGH, Ask(EEventID.eEquipRefine_C2S, refine));
            refine.itemList[13001] = 3;
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eEquipRefine_C2S, refine));
            Assert.Equal(0, Count(13001));
            Assert.Equal(100, Money("eGold"));
            Assert.Equal(2, (int)Stored["Equips"]["1"][1]);
        }

        // A gem goes in a slot of its kind on a hero held (the one there back to the bag), comes off;
        // making takes the GemMake row's crystals; resolving gives the gem's fragments and gold.
        [Fact]
        public void Gems_InlayOfItsKind_MakeTakesCrystals_ResolveGives()
        {
            Assert.Equal(JError.Error_GemstoneTypeNotMatch, Ask(EEventID.LJGemstoneInlayOrReplace_C2S, new GemstoneInlayOrReplace_C2S { LocationId = 102, GemstoneId = 2 }));
            Assert.Equal(JError.Error_GemstoneLocationNotOpen, Ask(EEventID.LJGemstoneInlayOrReplace_C2S, new GemstoneInlayOrReplace_C2S { LocationId = 201, GemstoneId = 2 }));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJGemstoneInlayOrReplace_C2S, new GemstoneInlayOrReplace_C2S { LocationId = 101, GemstoneId = 2 }));
            Assert.Equal(JError.Error_GemstoneNotExist, Ask(EEventID.LJGemstoneResolve_C2S, new GemstoneResolve_C2S { GemstoneIds = new List<long> { 2 } }));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJGemstoneGetOff_C2S, new GemstoneGetOff_C2S { LocationId = 101 }));
            Assert.Equal(JError.Error_GemstoneNotExist, Ask(EEventID.LJGemstoneGetOff_C2S, new GemstoneGetOff_C2S { LocationId = 101 }));

            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJGemstoneMake_C2S, new GemstoneMake_C2S { GemstoneLevel = 1 }));
            Assert.Equal(2, Money("eGemCrystal"));
            Assert.Equal(JError.Error_GemCrystalNotEnough, Ask(EEventID.LJGemstoneMake_C2S, new GemstoneMake_C2S { GemstoneLevel = 1 }));
            Assert.Equal(3, Stored["Gems"].AsArray().Count);

            Assert.Equal(JError.eFRET_OK, Ask(EEventID.LJGemstoneResolve_C2S, new GemstoneResolve_C2S { GemstoneIds = new List<long> { 2, 3 } }));
            Assert.Equal(2 + 5 + 5, Money("eGemCrystal"));
            Assert.Equal(400 + 100 + 100, Money("eGold"));
            Assert.Single(Stored["Gems"].AsArray());
        }

        // The client's gem views: the all-attributes list leaves the gem's own base list as it was;
        // the made gem's panel (PopupMakeResult) has no buttons to show or hide; the gem bag shows
        // the selected gem's row and the next level's attribute (the same type's row one level up).
        [Fact]
        public void GemViews_ReadTheGemsRows_LeaveItsAttributes()
        {
            var gem = new UnitEquipItem();
            gem.BaseAttr.Add(new LJGemstoneAttrInfo { AttrType = 51, AttrValue = 50 });
            gem.AdditionAttr.Add(new LJGemstoneAttrInfo { AttrType = 66, AttrValue = 5 });
            Assert.Equal(2, ConfigMgrHelper.GetGemsAllPropertyToList(gem).Count);
            Assert.Equal(2, ConfigMgrHelper.GetGemsAllPropertyToList(gem).Count);
            Assert.Single(gem.BaseAttr);

            string repo = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "Client.slnx"))) repo = Path.GetDirectoryName(repo);
            string prefab = Path.Combine(repo, "002_FenviDex", "Data", "Bundles", "resources", "uiprefabs", "prefabs", "popupmakeresult.prefab", "PopupMakeResult.prefab");
            var made = UnityEngine.Object.Instantiate(UnityEngine.LayoutLoader.Load(File.ReadAllText(prefab), "PopupMakeResult"));
            made.GetComponent<PopupMakeResult>().itemEquip.SetShowAutonState(false);
            UnityEngine.Object.DestroyImmediate(made);

            var loader = new TestLoader();
            ConfigMgr.getInstance().Reset();
            JDRModel.JDRResourceManager.SetLoader(loader);
            loader.Files["Configs/Gem_config.tsv.bytes"] =
                "13101\t1\tGM13101\tgem_1\tframe_1\t1\t1\t51|0|50\t0\t0\t0\t66|0|5\t100\t1\t13151\r\n" +
                "13102\t2\tGM13102\tgem_2\tframe_1\t1\t1\t53|0|10\t0\t0\t0\t66|0|5\t100\t1\t13151\r\n" +
                "13103\t1\tGM13103\tgem_3\tframe_2\t2\t2\t51|0|120\t0\t0\t0\t66|0|12\t250\t1\t13151\r\n";
            string text = "{\"components\":[{\"type\":\"UnityEngine.UI.Text\"}]}";
            var bag = UnityEngine.Object.Instantiate(UnityEngine.LayoutLoader.Load(
                "{\"name\":\"PopupGemBag\",\"components\":[{\"type\":\"UnityEngine.Canvas\"},{\"type\":\"UnityEngine.UI.CanvasScaler\"},{\"type\":\"PageGemBag\"}]," +
                "\"children\":[{\"name\":\"Back\",\"rect\":true,\"children\":[{\"name\":\"SelectedGem\",\"rect\":true,\"children\":[" +
                "{\"name\":\"IconBack\",\"rect\":true,\"children\":[{\"name\":\"QualityFrame\",\"rect\":true,\"children\":[{\"name\":\"Icon\",\"components\":[{\"type\":\"UnityEngine.UI.Image\"}]}]}]}," +
                text.Replace("{", "{\"name\":\"GemName\",") + "," + text.Replace("{", "{\"name\":\"NumText\",") + "," + text.Replace("{", "{\"name\":\"AttrText\",") + "," +
                "{\"name\":\"NextLevel\",\"rect\":true,\"children\":[" + text.Replace("{", "{\"name\":\"NextAttrText\",") + "]},{\"name\":\"NoNextLevelText\",\"rect\":true}]}]}]}", "PopupGemBag"));
            // the page's own lookup of its parts (Start runs it after the page manager's register)
            typeof(PageGemBag).GetMethod("Init", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bag.GetComponent<PageGemBag>(), null);
            // the icon's sprite prefab as the texture container holds it once loaded (no bundles here)
            var tex = new UnityEngine.GameObject("TexContainer");
            tex.SetActive(false);
            ContainerSys.TexContainer.single = tex.AddComponent<ContainerSys.TexContainer>();
            var icon = new UnityEngine.GameObject("gem_1");
            icon.AddComponent<UnityEngine.SpriteRenderer>();
            ((Queue<KeyValuePair<string, UnityEngine.Object>>)typeof(ContainerSys.CommonContainer).GetField("objCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(ContainerSys.TexContainer.single)).Enqueue(new KeyValuePair<string, UnityEngine.Object>("gem_1", icon));
            var strings = typeof(STR).GetField("strings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object stringsBefore = strings.GetValue(null);
            strings.SetValue(null, new Strings());   // no string table: each key shows as itself
            bag.GetComponent<PageGemBag>().ShowGemInfo(new GemInBagWrapper { CurInfo = new LJGemstoneInfo { ConfigId = 13101 } });
            Assert.EndsWith(" Lv1", bag.transform.Find("Back/SelectedGem/GemName").GetComponent<UnityEngine.UI.Text>().text);
            Assert.EndsWith(" +120", bag.transform.Find("Back/SelectedGem/NextLevel/NextAttrText").GetComponent<UnityEngine.UI.Text>().text);
            strings.SetValue(null, stringsBefore);
            ContainerSys.TexContainer.single = null;
            UnityEngine.Object.DestroyImmediate(tex);
            UnityEngine.Object.DestroyImmediate(icon);
            UnityEngine.Object.DestroyImmediate(bag);
        }

        // A weapon goes only to the hero its row names; a worn one can't be resolved; resolving
        // gives its SellPrice of exclusive gold (item 34).
        [Fact]
        public void ExclusiveWeapons_EquipOnItsHero_ResolveForExclusiveGold()
        {
            Assert.Equal(JError.eFRET_Unit_Can_Not_Use_Person_Equip, Ask(EEventID.eUsePersonalEquip_C2S, new UsePersonalEquip_C2S { unitID = 12001, id = 5 }));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eUsePersonalEquip_C2S, new UsePersonalEquip_C2S { unitID = 12001, id = 4 }));
            Assert.Equal(JError.eFRET_Equip_Used, Ask(EEventID.eSellPersonalEquip_C2S, new SellPersonalEquip_C2S { ids = new List<long> { 4 } }));
            Assert.Equal(JError.eFRET_OK, Ask(EEventID.eSellPersonalEquip_C2S, new SellPersonalEquip_C2S { ids = new List<long> { 5 } }));
            Assert.Equal(30, Count(34));
            Assert.Single(Stored["PerEquips"].AsArray());
            Assert.Equal(12001, (int)Stored["PerEquips"][0]["UnitID"]);
        }
    }
}
