using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.PagesB
{
    /// <summary>
    /// The menu of a chat line's sender (PopupUserLook) with two hosts, as README runs them: Ann's
    /// line in the world channel reaches Bob's chat popup; a click on her face opens the menu with
    /// her nick; its friend button sends her a friend request, its look button her details.
    /// </summary>
    public class UserLookJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";
        const string Look = P + "popupuserlook.prefab/board/";

        [Fact]
        public void ChatFace_OpensTheSendersMenu_ItsRequestAndDetails()
        {
            int port = HostProcess.FreeListPort();
            string annRun = HostProcess.NewRun("pages-look"), bobRun = HostProcess.NewRun("pages-look");
            HostProcess.SeedGuest(bobRun, "guest-bob", "Bob", out _);
            Account ann = HostProcess.SeedGuest(annRun, "guest-ann", "Ann", out Accounts store);
            Account bob = store.Create("guest-bob");
            bob.Nick = "Bob";
            ann.LenusScore = 1500;      // RewardLenus 13: 1000..2000
            ann.StrongestForce = 4321;  // above what her team reaches at login (GetStrongestForce)
            HostProcess.FightTeam(ann, 1);
            HostProcess.FightTeam(bob, 2);
            store.Save();
            using (var a = new HostProcess(annRun, "--port", port.ToString()))
            using (var b = new HostProcess(bobRun, "--port", port.ToString(), "--no-server-list"))
            {
                foreach (HostProcess h in new[] { a, b })
                {
                    Assert.True(h.ClickStart());
                    Assert.True(h.UntilTownLoaded());
                }
                Assert.True(HostProcess.Until(() => a.Count("ChatServer: account 1002 \"Bob\" in channel 1") > 0, 20));
                a.Send("cmd +PopupChat");
                a.Send("type " + P + "popupchat.prefab/obj_board/obj_topbar/input_chat hello Bob");
                a.Send("click " + P + "popupchat.prefab/obj_board/obj_topbar/btn_sendmsg");

                b.Send("cmd +PopupChat");
                string face = P + "popupchat.prefab/obj_board/list/ScrollGroup/ScrollRect/chat index: 0/Other/FaceBack/";
                Assert.True(b.UntilScreenShows(face + "Name \"Ann\""));
                b.Send("click " + face + "Face");
                Assert.True(b.UntilScreenShows(Look + "Title/txt_titlename \"Ann\""));

                b.Send("click " + Look + "btn_friend");
                Assert.True(b.UntilScreenShows("\"UI21690\""));
                Assert.NotNull(HostProcess.SavedAccount(annRun, x => x.FriendRequests.Contains(bob.UID)));

                b.Send("click " + Look + "btn_look");
                string detail = P + "popupfrienddetail.prefab/Board/Info/";
                Assert.True(b.UntilScreenShows(detail + "Name \"Ann\""));
                Assert.True(b.ScreenShowsNow(detail + "Fight/Value \"4321\""));
                Assert.True(b.ScreenShowsNow(detail + "Arena/Value \"UI_LEAGUE13 1500UI0173\""));
                Assert.True(b.ScreenShowsNow(detail + "Hero/Slot1/Lv \"1\""));
                Assert.False(b.ScreenShowsNow("popupuserlook.prefab"));
                Assert.Equal(0, b.Count("NullReferenceException"));
            }
        }
    }
}
