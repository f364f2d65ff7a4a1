using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Items
{
    /// <summary>
    /// The host as README starts it, in its own process, driven through its console, on a run
    /// folder whose guest sign-in is an account already in the game server's store (named, with a
    /// hero and what the job needs), so the login goes straight to the town.
    /// </summary>
    sealed class ItemsHost : IDisposable
    {
        public const string Prefabs = "resources/uiprefabs/prefabs/";
        readonly string m_Run = Path.Combine(Path.GetTempPath(), "items-test-" + Guid.NewGuid().ToString("N"));
        readonly HostProcess m_Host;

        public ItemsHost(Action<Account> seed)
        {
            var a = HostProcess.SeedGuest(m_Run, "guestitems", "Items", out Accounts store);
            var hero = new Unit { UID = a.NewUid(), Id = 3, Grade = 1, SkillLv = { 1, 1, 1, 1 } };
            a.Units[hero.UID] = hero;
            a.FightTeam.Add(hero.UID);
            seed(a);
            store.Save();

            m_Host = new HostProcess(m_Run, "--port", HostProcess.FreeListPort().ToString());
        }

        public int Count(string text) => m_Host.Count(text);

        public void Send(string command) => m_Host.Send(command);

        /// <summary>Until the screen shows the text (the screen is asked again each time).</summary>
        public bool Shows(string text, int seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            int before = Count(text);
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                Send("screen");
                Thread.Sleep(200);
                if (Count(text) > before) return true;
            }
            return false;
        }

        /// <summary>The account as the game server keeps it now (its store, saved after each request).</summary>
        public Account Account()
        {
            for (int i = 0; ; i++)
            {
                try { return Accounts.Load(Accounts.FileIn(m_Run)).All[0]; }
                catch (Exception) when (i < 20) { Thread.Sleep(100); }   // read while the server writes it
            }
        }

        /// <summary>From the login page to the town: Start, the town's first load's end, then the town's main UI.</summary>
        public void ToTown()
        {
            Assert.True(Shows("BtnStart/Text \"Start\"", 60));
            Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(m_Host.UntilTownLoaded());
            Assert.True(Shows("mainui.prefab/PageMainUi", 60));
        }

        /// <summary>Clicks the town's function button whose label is the MainUiFunClient row's name.</summary>
        public void OpenFromTown(string func) => Assert.True(m_Host.ClickTownButton(func));

        public void Dispose() => m_Host.Dispose();
    }
}
