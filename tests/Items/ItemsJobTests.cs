using System.Linq;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Items
{
    /// <summary>
    /// Each job from the town through the client's own pages, the host in its own process: the bag
    /// (town button FUNC13001) and the smithy (FUNC13002); the result read from the screen and from
    /// the game server's store.
    /// </summary>
    public class ItemsJobTests
    {
        // A town button with a LimitLevelId opens its page through CommonFun.AotuRoadOrOpenFun, whose
        // RemoveTopBreak closes pages until the focused one is named "PageGate"; the town's MainUI
        // instance is named by its bundle, so the gate itself is closed and no reply is dispatched.
        const string Bag = ItemsHost.Prefabs + "popupallitembag.prefab/";
        const string Slot0 = Bag + "obj_left/obj_item_list/scrollrect_group/obj_content/objItem_0";

        // An account with 1000 gold and this many of the item, from the town to its bag (FUNC13001):
        // the item's slot picked and this button of its info clicked.
        static ItemsHost BagButton(int item, int count, string button)
        {
            var host = new ItemsHost(a => { a.Money[EMoneyType.eGold] = 1000; a.GiveItem(item, count); });
            try
            {
                host.ToTown();
                host.OpenFromTown("FUNC13001");
                Assert.True(host.Shows(Slot0 + "/Amount \"" + count + "\""));
                host.Send("click " + Slot0);
                host.Send("click " + Bag + "obj_right/obj_selecteditem_common/obj_btn_info/" + button);
                return host;
            }
            catch { host.Dispose(); throw; }
        }

        // Three spirit stones (row 13001: 5 gold each): two sold from the bag's sell popup.
        [Fact]
        public void Bag_SellsItemsForTheirRowsGold()
        {
            using var host = BagButton(13001, 3, "btn_recycle");
            const string sell = ItemsHost.Prefabs + "popupitemsell.prefab/Board/";
            Assert.True(host.Shows(sell + "PerGoldInfo/ResultGoldInfo/TotalPrice \"5\""));
            host.Send("click " + sell + "PerGoldInfo/SellCount/Plus");
            host.Send("click " + sell + "Sell");
            Assert.True(host.Shows(Slot0 + "/Amount \"1\""));
            Assert.Equal(1010, host.Account().Get(EMoneyType.eGold));
            Assert.Equal(1, host.Account().Count(13001));
        }

        // A card of the bag (13007, type Card) opens PopupCompose from its make button; two makes of
        // Foundry 13302 (two cards and 50 gold each) give two 13008.
        [Fact]
        public void Bag_ComposesCardsIntoAnItem()
        {
            using var host = BagButton(13007, 4, "btn_foundry");
            const string compose = ItemsHost.Prefabs + "popupcompose.prefab/Board/";
            Assert.True(host.Shows(compose + "Dest_Item/Name \"CI13008\""));
            host.Send("click " + compose + "item_count/BtnAdd");
            host.Send("click " + compose + "BtnCompose");
            Assert.True(host.Shows(Slot0 + "/Amount \"2\""));
            Assert.Equal(900, host.Account().Get(EMoneyType.eGold));
            Assert.Equal(0, host.Account().Count(13007));
            Assert.Equal(2, host.Account().Count(13008));
        }

        // Seven pieces of item 13052 (five and 100 gold a compose), carried by the login: the top
        // bar's menu button opens the piece view, its use button the compose popup; one compose.
        [Fact]
        public void PieceView_ComposesAnItem()
        {
            using var host = new ItemsHost(a => { a.Money[EMoneyType.eGold] = 1000; a.ItemPieces[13052] = 7; });
            host.ToTown();
            host.Send("click " + ItemsHost.Prefabs + "mainui.prefab/TopBar/Menu/BtnPiece");
            const string inven = ItemsHost.Prefabs + "popupinven.prefab/";
            const string piece0 = inven + "obj_right/obj_item_list/scrollrect_group/obj_content/Elt0/Amount";
            Assert.True(host.Shows(piece0 + " \"7\""));
            host.Send("click " + inven + "obj_left/obj_selecteditem_common/BtnUse");
            const string compose = ItemsHost.Prefabs + "popupitemcompose.prefab/PopupItemCompose/Board/";
            Assert.True(host.Shows(compose + "ComposeCost/Cost \"100\""));
            host.Send("click " + compose + "BtnCompose");
            Assert.True(host.Shows(piece0 + " \"2\""));
            Assert.True(host.Shows("TopBar/MoneyPartMain/Gold/Text \"900\""));
            Assert.Equal(2, host.Account().ItemPieces[13052]);
            Assert.Equal(1, host.Account().Count(13052));
        }

        // The smithy (opened by its page command) makes a gem for ten crystals (GemMake row 1) and resolves a gem of its bag for
        // its five crystals and 100 gold.
        [Fact]
        public void Smithy_MakesAGem_ResolvesAGem()
        {
            using var host = new ItemsHost(a => { a.Money[EMoneyType.eGemCrystal] = 30; a.Gems.Add(new Gem { Id = a.NewUid(), ConfigId = 13101 }); });
            host.ToTown();
            host.Send("cmd +PopupExclusiveWeaponMain");
            const string forge = ItemsHost.Prefabs + "popupexclusiveweaponmain.prefab/EquipForge/";
            Assert.True(host.Shows(forge + "ForgePanel/BagView/Viewport/Content/doForgeItem0/CostMoney/txt_money \"10\""));
            host.Send("click " + forge + "ForgePanel/BagView/Viewport/Content/doForgeItem0/BtnForge");
            Assert.True(host.Shows("popupmakeresult.prefab(Clone)/itemEquip/obj_item_info/txt_name"));
            Assert.Equal(20, host.Account().Get(EMoneyType.eGemCrystal));
            Assert.Equal(2, host.Account().Gems.Count);

            host.Send("click " + forge + "ForgeBagPanel/WeaponBag/BagView/Viewport/Content/forgeItem0");
            host.Send("click " + forge + "ForgeBagPanel/BtnReSolve");
            Assert.True(HostProcess.Until(() => host.Account().Gems.Count == 1, 20));
            Assert.Equal(25, host.Account().Get(EMoneyType.eGemCrystal));
            Assert.Equal(0, host.Count("Exception"));   // the unit alarms' exclusive-weapon control level (Unit 3's AdvancedPerEquipLevel)
            Assert.Equal(100, host.Account().Get(EMoneyType.eGold));
        }

        // The hero page's equip tab (town button FUNC12004, then TabEquip) on an account of level 3:
        // piece 1 levelled to its quality's cap, level 3 (100 + 150 gold), then refined with three
        // equip stones (13006: 10 essence and 50 gold each) from 0/30 essence to quality 2; then a
        // star lit on the stars tab.
        [Fact]
        public void EquipTab_LevelsAPiece_RefinesIt_StarsTab_LightsAStar()
        {
            using var host = new ItemsHost(a => { a.Exp = 350; a.Money[EMoneyType.eGold] = 1000; a.GiveItem(13006, 3); a.GiveItem(37, 5); });
            host.ToTown();
            host.OpenFromTown("FUNC12004");
            const string page = ItemsHost.Prefabs + "popupequipment.prefab/";
            Assert.True(host.Shows(page + "TabGroup/TabEquip"));
            host.Send("click " + page + "TabGroup/TabEquip");
            const string info = page + "EquipCon/EquipInfo/";
            Assert.True(host.Shows(info + "leveup/CostGold \"100\""));
            host.Send("click " + info + "leveup/TenButton");
            Assert.True(host.Shows(page + "EquipCon/STREquip/Equip/EquipItemSlot0/Lv \"3\""));
            Assert.Equal(750, host.Account().Get(EMoneyType.eGold));

            host.Send("click " + info + "refine/PutAllButton");
            host.Send("click " + info + "refine/EvolutionButton");
            Assert.True(host.Shows(info + "RefineEquipName \"<color=#53a6dd>EQ0001 +2</color>\""));
            Assert.Equal(600, host.Account().Get(EMoneyType.eGold));
            Assert.Equal(0, host.Account().Count(13006));
            Assert.Equal(new[] { 3, 2, 0 }, host.Account().Equips[1]);

            // the stars tab: the first star of line 1 (StarImage 13501) lit for two star stones (item 37)
            host.Send("click " + page + "TabGroup/TabStars");
            Assert.True(host.Shows(page + "StarsCon/TitleBack/Stone0 \"5\""));
            host.Send("click " + page + "StarsCon/StarsAttr/Image/TrUp/UpBtn");
            Assert.True(host.Shows(page + "StarsCon/TitleBack/Stone0 \"3\""));
            Assert.Equal(3, host.Account().Count(37));
            Assert.Contains(host.Account().Stars, l => l[1] == 1 && l[2] == 13501);
        }

        // The bag's exclusive weapon is resolved (its message box) for its row's 30 exclusive gold.
        [Fact]
        public void Bag_ResolvesAnExclusiveWeapon()
        {
            using var host = new ItemsHost(a => a.PerEquips.Add(new PerEquip { Id = a.NewUid(), EquipID = 13201 }));
            host.ToTown();
            host.OpenFromTown("FUNC13001");
            host.Send("click " + Slot0);
            host.Send("click " + Bag + "obj_right/obj_selecteditem_exclusive_weapon/obj_btn_info/btn_recycle");
            const string box = ItemsHost.Prefabs + "msgbox.prefab/obj_board/";
            Assert.True(host.Shows(box + "obj_inner/txt_info"));
            Assert.Equal(0, host.Count("Exception"));   // the weapon panel's slot (its DynamicSlot woken)
            host.Send("click " + box + "btn_yes/obj_common_big_btn");
            Assert.True(host.Shows("systemmessage.prefab"));
            Assert.Empty(host.Account().PerEquips);
            Assert.Equal(30, host.Account().Count(JAccountInfo.ExclusiveGoldID));
        }
    }
}
