using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;

namespace Tests.Host
{
    /// <summary>
    /// The host as README starts it, in its own process (the client's singletons live once a
    /// process, as in the player), driven through its console; its run folder goes when it is done.
    /// </summary>
    public class HostProcess : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();
        public readonly string RunFolder;

        public HostProcess(string run, params string[] args)
        {
            RunFolder = run;
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            psi.ArgumentList.Add("--run");
            psi.ArgumentList.Add(run);
            foreach (string a in args) psi.ArgumentList.Add(a);
            process = Process.Start(psi);
            DataReceivedEventHandler take = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.OutputDataReceived += take;
            process.ErrorDataReceived += take;
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <summary>How many output lines hold the text.</summary>
        public int Count(string text) { lock (lines) return lines.FindAll(l => l.Contains(text)).Count; }

        /// <summary>The last output line that matches.</summary>
        public string LastLine(Predicate<string> match) { lock (lines) return lines.FindLast(match); }

        public void Send(params string[] commands)
        {
            foreach (string c in commands) { process.StandardInput.WriteLine(c); Thread.Sleep(100); }
        }

        public bool ScreenShows(string text) { Send("screen"); return Count(text) > 0; }

        /// <summary>Whether the screen asked now (the lines printed for it) shows the text.</summary>
        public bool ScreenShowsNow(string text)
        {
            int before = Count(text);
            Send("screen");
            Thread.Sleep(100);
            return Count(text) > before;
        }

        /// <summary>Until the screen asked now shows the text (asked again each time): true when it did within the seconds.</summary>
        public bool UntilScreenShows(string text, int seconds = 20) => Until(() => ScreenShowsNow(text), seconds);

        /// <summary>Clicks the home page's Start once it shows (within a minute): true when it showed.</summary>
        public bool ClickStart()
        {
            if (!Until(() => ScreenShows("BtnStart/Text \"Start\""), 60)) return false;
            Send("click resources/uiprefabs/prefabs/pagehome.prefab/obj_board/After/BtnStart");
            return true;
        }

        /// <summary>Until the town's first load has ended (PageGate placed the player, CityPlayer's
        /// `Add City Player Head Info` where the account has a leader; the Bridge gone, the host's line
        /// for any account), within the seconds, then its last steps (TownSettles): no click in the town
        /// before it is lost to the gate's first replies still coming in, no page opened before them.</summary>
        public bool UntilTownLoaded(int seconds = 60)
        {
            bool loaded = Until(() => Count(TownLoaded) > 0, seconds);
            Send(TownSettles);
            return loaded;
        }

        /// <summary>The frames (5 s at least) after the first load's end in which its last steps run: the chat
        /// server's login and what it asks (ChatS2CStub.Login_ACK: the troop info, whose reply replaces a troop
        /// popup opened before), the gate's last replies.</summary>
        public const string TownSettles = "frames 150";

        /// <summary>The host's line at the end of the town's first load (host/Run.cs).</summary>
        public const string TownLoaded = "host: the town's first load ends";

        /// <summary>Clicks the town button whose text_func `screen` shows as FUNC (within a minute): true when it showed.</summary>
        public bool ClickTownButton(string func)
        {
            string label = "/text_func \"" + func + "\"";
            if (!Until(() => ScreenShows(label), 60)) return false;
            string line = LastLine(l => l.EndsWith(label));
            Send("click " + line.Substring(0, line.Length - label.Length));
            return true;
        }

        /// <summary>Sends quit: true when the host stops by itself.</summary>
        public bool Quit()
        {
            try { process.StandardInput.WriteLine("quit"); } catch (IOException) { }
            return process.WaitForExit(10000);
        }

        public void Dispose()
        {
            if (!Quit()) process.Kill();
            process.WaitForExit();
            process.Dispose();
            if (Directory.Exists(RunFolder)) Directory.Delete(RunFolder, true);
        }

        /// <summary>A returning guest in the run folder: its id in PlayerPrefs and its account, with the nick, in the store (saved by the caller once seeded).</summary>
        public static Account SeedGuest(string run, string guest, string nick, out Accounts store)
        {
            Directory.CreateDirectory(run);
            File.WriteAllText(Path.Combine(run, "PlayerPrefs.txt"), "GameSDK_GuestId\ts\t" + guest + "\n");
            store = new Accounts(Accounts.FileIn(run));
            Account a = store.Create(guest);
            a.Nick = nick;
            return a;
        }

        /// <summary>A fresh run folder named after the job with a returning guest (its id and nick), seeded by the caller, saved.</summary>
        public static string SeedRun(string name, string guest, string nick, Action<Account> seed)
        {
            string run = NewRun(name);
            seed(SeedGuest(run, guest, nick, out Accounts store));
            store.Save();
            return run;
        }

        /// <summary>Fresh run folders of a troop, Alice, Bob and Carol (guest ids the name plus a, b, c), each a
        /// returning guest with heroes 1, 2, 3 in its fight team, all in the first run's store (the hosts of the
        /// others join the first one's servers with --no-server-list).</summary>
        public static string[] SeedTroop(string name)
        {
            string[] runs = { NewRun(name + "-a"), NewRun(name + "-b"), NewRun(name + "-c") };
            string[] nicks = { "Alice", "Bob", "Carol" };
            Account first = SeedGuest(runs[0], "guest" + name + "a", nicks[0], out Accounts store);
            FightTeam(first, 1, 2, 3);
            for (int i = 1; i < 3; i++)
            {
                string guest = "guest" + name + (char)('a' + i);
                Account other = store.Create(guest);
                other.Nick = nicks[i];
                FightTeam(other, 1, 2, 3);
                SeedGuest(runs[i], guest, nicks[i], out Accounts _);
            }
            store.Save();
            return runs;
        }

        /// <summary>The run's account as the game server last saved it, once it meets the condition (within the seconds): null when it didn't.</summary>
        public static Account SavedAccount(string run, Predicate<Account> done, int seconds = 10)
        {
            Account a = null;
            return Until(() =>
            {
                try { a = Accounts.Load(Accounts.FileIn(run)).All[0]; return done(a); }
                catch (Exception) { return false; }   // read while the server writes it
            }, seconds) ? a : null;
        }

        /// <summary>Heroes of these Unit ids (grade 1, their five skills at level 1) in the account's fight team.</summary>
        public static void FightTeam(Account a, params short[] ids)
        {
            foreach (short id in ids)
            {
                var hero = new Unit { UID = a.NewUid(), Id = id, Grade = 1, SkillLv = new List<byte> { 1, 1, 1, 1, 1 } };
                a.Units[hero.UID] = hero;
                a.FightTeam.Add(hero.UID);
            }
        }

        public static string NewRun(string name) { return Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N")); }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // a server list port N whose game server ports (N-18090 + 27001..27003, as --port moves
        // them) and Proud server ports (the "B" lists, 27011..27016 and 27021..27026) are free too
        public static int FreeListPort()
        {
            var moved = new List<int> { 8911, 8912, 8913 };
            for (int b = 8921; b <= 8926; b++) { moved.Add(b); moved.Add(b + 10); }
            for (int i = 0; ; i++)
            {
                int n = FreePort();
                if (n > 65535 - 8936) continue;
                try
                {
                    foreach (int m in moved)
                    {
                        var l = new TcpListener(IPAddress.Loopback, n + m);
                        l.Start();
                        l.Stop();
                    }
                    return n;
                }
                catch (SocketException) { if (i > 50) throw; }
            }
        }

        public static bool Until(Func<bool> condition, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
