using Tests.Host;
using Xunit;

namespace Tests.Town
{
    public class TownTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";

        // The host as README starts it, in its own process, with a fresh run folder (a new guest):
        // Start logs in with no nick, so CreateAccount offers its heroes; OK starts the tutorial
        // battle (BattleScene, the picked hero on dungeon 8001's field, its HUD); on auto the hero
        // fights the three monsters down and the battle's end leads to PopupInputNick; an
        // empty nick is refused by the client's own check, a typed one is created by the stand-in,
        // and the town's first load ends with the player placed (the picked hero, the nick over it)
        // and shows the nick with the account's level and its function buttons.
        [Fact]
        public void A_new_account_picks_a_hero_plays_the_tutorial_and_reaches_the_town_with_its_nick()
        {
            using var host = new HostProcess(HostProcess.NewRun("town-test"), "--fresh", "--port", HostProcess.FreeListPort().ToString());
            Assert.True(HostProcess.Until(() => host.ScreenShows("After/BtnStart [button]"), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(HostProcess.Until(() => host.ScreenShows("pagecreateaccount.prefab/RContainer/BtnOK [button]"), 60));
            host.Send("click " + Prefabs + "pagecreateaccount.prefab/RContainer/Toggle/Toggle_1");
            host.Send("click " + Prefabs + "pagecreateaccount.prefab/RContainer/BtnOK");
            Assert.True(HostProcess.Until(() => host.ScreenShows("pagebattle.prefab/ClipCU/Boss/FrameBoss/TextHP \"100%\""), 60));
            host.Send("click " + Prefabs + "pagebattle.prefab/Icons/BtnAuto");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupinputnick.prefab/obj_board/Input [input \"\"]"), 90));

            host.Send("click " + Prefabs + "popupinputnick.prefab/obj_board/btn_ok/obj_common_big_btn");
            Assert.True(HostProcess.Until(() => host.ScreenShows("systemmessage.prefab/Board/Text \"UI0833\""), 10));
            Assert.Equal(0, host.Count("named \""));

            host.Send("type " + Prefabs + "popupinputnick.prefab/obj_board/Input Hanna");
            host.Send("click " + Prefabs + "popupinputnick.prefab/obj_board/btn_ok/obj_common_big_btn");
            Assert.True(HostProcess.Until(() => host.Count("named \"Hanna\"") > 0, 20));
            Assert.True(host.UntilTownLoaded());
            Assert.Equal(1, host.Count("Add City Player Head Info : 1001 Name : Hanna"));
            Assert.True(HostProcess.Until(() => host.ScreenShows("mainui.prefab/TopBar/Account/AccountName \"Hanna\""), 60));
            Assert.True(host.ScreenShows("img_level_bg/text_level \"1\""));
            Assert.True(host.ScreenShows("btn_func/text_func \"UI_FUNC_QUEST\""));
            Assert.True(host.Quit());
        }

        // A quest row of the quest list as its prefab lays it out, with the progress text "cur/all".
        static UnityEngine.GameObject QuestRow<T>() where T : UnityEngine.Component
        {
            var str = new UnityEngine.GameObject("STR").AddComponent<STR>();
            str.taList = new[] { new UnityEngine.TextAsset("UI0209\t\t\t_1_/_2_\n") { name = "Strings" } };
            str.TryLoad();
            var row = new UnityEngine.GameObject("Elt0");
            row.SetActive(false);
            UnityEngine.GameObject Child(string path)
            {
                var go = new UnityEngine.GameObject(path.Substring(path.LastIndexOf('/') + 1));
                go.transform.SetParent(path.Contains("/") ? row.transform.Find(path.Substring(0, path.LastIndexOf('/'))) : row.transform);
                return go;
            }
            foreach (string text in new[] { "Title", "ProgCnt", "Desc", "Reward", "Activity" })
                Child(text).AddComponent<UnityEngine.UI.Text>();
            var reward = Child("BtnReward");
            reward.AddComponent<UnityEngine.UI.Button>().image = reward.AddComponent<UnityEngine.UI.Image>();
            reward.AddComponent<ButtonEffect>();
            Child("BtnReward/Text").AddComponent<UnityEngine.UI.Text>();
            Child("BtnReward/Icon").AddComponent<UnityEngine.UI.RawImage>();
            Child("BtnMove").AddComponent<UnityEngine.UI.Button>();
            Child("Slot").AddComponent<DynamicSlot>();
            row.AddComponent<T>();
            row.SetActive(true);
            return row;
        }

        // A counting quest's row shows its count toward the step's goal, and its move button
        // starts the guide quest's talk.
        [Fact]
        public void A_quest_row_shows_its_count_toward_the_goal_and_moves_to_its_content()
        {
            var dict = new JDictQuestInfo { m_sQuestID = 12003, m_byProgType = 11 };
            dict.m_dictStep[1] = new JDictQuestStepInfo { m_nStep = 1, m_nGoalValue1 = 5 };
            var progress = new JClass.JQuestInfo { m_sQuestID = 12003, m_byStep = 1, m_nCurValue = 3 };

            var daily = QuestRow<DailyQuestElt>();
            daily.GetComponent<DailyQuestElt>().SetQuestInfo(dict, progress);
            Assert.EndsWith("3/5", daily.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text);
            var row = QuestRow<QuestElt>();
            row.GetComponent<QuestElt>().SetQuestInfo(dict, progress);
            Assert.Equal("3/5", row.transform.Find("ProgCnt").GetComponent<UnityEngine.UI.Text>().text);

            dict.m_byProgType = 4;
            dict.m_sLimitLv = -1; // the level Info gives with no account signed in
            Info.jAccountInfo = null;
            foreach (var elt in new UnityEngine.GameObject[] { daily, row })
            {
                if (elt == daily) elt.GetComponent<DailyQuestElt>().SetQuestInfo(dict, progress);
                else elt.GetComponent<QuestElt>().SetQuestInfo(dict, progress);
                Info.b_iseQuestGuide = false;
                elt.transform.Find("BtnMove").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.True(Info.b_iseQuestGuide);
            }
        }

        // A town animal wanders to spots within the radius set on its component, not a fixed 2.
        [Fact]
        public void A_town_animal_wanders_within_the_radius_set_on_it()
        {
            var animal = new UnityEngine.GameObject("Animal").AddComponent<CityAnimal>();
            animal.gameObject.AddComponent<UnityEngine.Animation>();
            animal.RunArea = 10f;
            float farthest = 0f;
            for (int i = 0; i < 200; i++)
            {
                new CityAnimalStateRun().Enter(animal);
                farthest = System.Math.Max(farthest, (animal.DestPos - animal.CenterPos).magnitude);
            }
            Assert.True(farthest > 2f && farthest <= 10f);
        }
    }
}
