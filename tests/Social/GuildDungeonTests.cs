using System;
using System.Collections.Generic;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Social
{
    // The guild dungeon's rules: the client's own GuildMap requests through JNetClient to the game
    // server stand-in, for Ann in her guild "Lions", on the shipped rows (GuildDunAward 9601-9602:
    // 9602 after 9601; the boss's HP from Dungeon 9601's boss, Monster 9601).
    [Collection("JNetClient")]
    public class GuildDungeonTests : IDisposable
    {
        readonly GameServerRun server = new GameServerRun("guilddun-test");
        readonly JNetClient client = JNetClient.Obj;
        readonly Account ann;
        readonly int bossHp;

        public GuildDungeonTests()
        {
            ann = server.Seed("guest-ann", "Ann", 11);
            ann.GiveUnit(1);
            ann.Guild = new Guild { UID = (int)ann.UID, Name = "Lions" };
            ann.GuildUID = ann.Guild.UID;
            bossHp = PublicUtil.GetDungeonBossHp(9601);
            server.Serve();
            server.As(ann);
            // the waiting page a request opens (no page manager here)
            new UnityEngine.GameObject("PopupWaiting").AddComponent<PageWaiting>();
        }

        public void Dispose()
        {
            server.Dispose();
            PageWaiting.obj = null;
        }

        JEvent Reply() => server.Reply();

        GuildMapInfo Dun(int id)
        {
            client.GuildMapGetInfo_REQ();
            var info = new GuildMapGetInfo_S2C();
            info.Deserialize(Reply().m_jBuff);
            return info.GuildInfo.Find(d => d.GuildDunId == id);
        }

        // a fight on the dungeon whose end reports this hurt on the boss
        JError Fight(int id, float hurt)
        {
            client.GuildMapWarStart_REQ(id, new List<short> { 1 });
            JError start = Reply().m_eRetValue;
            if (start != JError.eFRET_OK) return start;
            client.GuildMapWarEnd_REQ(id, new Dictionary<long, float>(), new Dictionary<short, float> { { 9601, hurt } });
            return Reply().m_eRetValue;
        }

        [Fact]
        public void TheHurtLowersTheBossesHP_TheRankListsIt()
        {
            Assert.Equal(JError.eFRET_OK, Fight(9601, 30));
            Assert.Equal(bossHp - 30, Dun(9601).CurHP);
            client.GuildMapGetTopList_REQ();
            var top = new GuildMapGetTopList_S2C();
            top.Deserialize(Reply().m_jBuff);
            Assert.Equal("Ann", top.TopInfos[0].CharName);
            Assert.Equal(30, top.TopInfos[0].HurtValue);
            // an end with no fight started is refused
            client.GuildMapWarEnd_REQ(9601, new Dictionary<long, float>(), new Dictionary<short, float> { { 9601, 300 } });
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Reply().m_eRetValue);
        }

        [Fact]
        public void ADungeonBeforeItsPredecessorFallsIsNotOpen()
        {
            client.GuildMapOpen_REQ(9602);
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Reply().m_eRetValue);
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Fight(9602, 10));
            Assert.Equal(JError.eFRET_OK, Fight(9601, bossHp));
            client.GuildMapOpen_REQ(9602);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
        }

        [Fact]
        public void TheAwardOfAPassedDungeonIsGivenOnce()
        {
            client.GuildMapGetAward_REQ(9601);
            Assert.Equal(JError.Error_ThisDunIsNotFinish, Reply().m_eRetValue);
            Assert.Equal(JError.eFRET_OK, Fight(9601, bossHp * 2));
            Assert.Equal((int)GuildDunType.Passed_UnDrawed, Dun(9601).MapType);
            int gold = ann.Gold;
            client.GuildMapGetAward_REQ(9601);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal(gold + 500, ann.Gold);
            client.GuildMapGetAward_REQ(9601);
            Assert.Equal(JError.Error_ThisDunAwardIsAlreadyGet, Reply().m_eRetValue);
            Assert.Equal(gold + 500, ann.Gold);
            Assert.Equal((int)GuildDunType.Drawed, Dun(9601).MapType);
        }
    }

    // The guild dungeon from the town, as README runs it: Ann, master of "Lions" with a hero,
    // opens the guild page's dungeon button, the list, dungeon 9601's info, enters, sets her hero
    // in the party and starts; the battle on auto kills the boss (its 40 HP: the stand-in logs the
    // hurt), the result leads back to the town; the list again shows the dungeon passed, its
    // award is taken (then shown drawn) and the damage rank lists Ann's 40.
    public class GuildDungeonJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";
        const string G = P + "guildplate.prefab/";
        const string L = P + "guilddungeonlist.prefab/Board/";
        const string Dun = L + "DunList/Content/GuildDun_9601/";

        static void ToList(HostProcess host)
        {
            host.Send("click " + P + "mainui.prefab/PageMainUi/Obj_FuncContainer_3/func_elt_3/obj_func_type_2/btn_func");
            Assert.True(host.UntilScreenShows(G + "obj_tab_group/tab_controlinfo/tab_active", 30));
            host.Send("click " + G + "obj_tab_group/tab_controlinfo/tab_active", "frames 10",
                "click " + G + "obj_board/obj_guildActive_info/ScrollView/Viewport/Content/btn_dungeon");
            Assert.True(host.UntilScreenShows(Dun + "BgButton/Text \"DUN_9601\"", 30));
        }

        [Fact]
        public void FromTheGuildPage_TheBattleLowersTheBossesHP_TheAwardOnce_TheRank()
        {
            int port = HostProcess.FreeListPort();
            string run = HostProcess.NewRun("social-guilddun");
            Accounts accounts;
            SocialJobTests.SeedGuildMaster(run, 1, out accounts);
            accounts.Save();
            using (var host = new HostProcess(run, "--port", port.ToString()))
            {
                SocialJobTests.ToTown(host, "Ann");
                ToList(host);
                host.Send("click " + Dun + "BgButton");
                Assert.True(host.UntilScreenShows(P + "guilddungeoninfo.prefab/Board/HP/Value \"40/40\"", 30));
                host.Send("click " + P + "guilddungeoninfo.prefab/Board/BtnEnter");
                Assert.True(host.UntilScreenShows(P + "popupsetparty.prefab/Board/Inven/ScrollGroup/ScrollRect/Elt000", 30));
                host.Send("click " + P + "popupsetparty.prefab/Board/Inven/ScrollGroup/ScrollRect/Elt000", "click " + P + "popupsetparty.prefab/Board/BtnStart");
                Assert.True(host.UntilScreenShows(P + "pagebattle.prefab/Icons/BtnAuto", 60));
                host.Send("click " + P + "pagebattle.prefab/Icons/BtnAuto");
                Assert.True(host.UntilScreenShows(P + "popupbattletitlenew.prefab/Broad/Buttons/BtnOk", 300));
                Assert.Equal(1, host.Count("GameServer: guild \"Lions\" dungeon 9601: \"Ann\" hurts the boss 40, HP 0/40"));
                host.Send("click " + P + "popupbattletitlenew.prefab/Broad/Buttons/BtnOk");
                Assert.True(host.UntilScreenShows("AccountName \"Ann\"", 120));
                ToList(host);
                host.Send("click " + Dun + "AwardButton");
                Assert.True(HostProcess.Until(() => host.Count("GameServer: guild \"Lions\" dungeon 9601: award to \"Ann\"") == 1, 30));
                Assert.True(host.UntilScreenShows(P + "popupmultiplereward.prefab/obj_board/list_item/Reward_0", 30));
                host.Send("click " + L + "BtnRank");
                Assert.True(host.UntilScreenShows("GuildDunDamageElt_0/Damage/Value \"40\"", 30));
            }
        }
    }
}
