using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.Heroes
{
    /// <summary>
    /// The host as README starts it, in its own process, driven through its console, on a run
    /// folder whose guest sign-in is an account already in the game server's store (named, with a
    /// hero, and what the job needs), so the login goes to the town. The run folder outlives one
    /// host, so a second host starts where the first stopped.
    /// </summary>
    sealed class HeroesHost : IDisposable
    {
        public const string Prefabs = "resources/uiprefabs/prefabs/";
        public readonly string Run = Path.Combine(Path.GetTempPath(), "heroes-host-" + Guid.NewGuid().ToString("N"));
        readonly List<string> m_Lines = new List<string>();
        Process m_Host;

        public HeroesHost(Action<Account> seed)
        {
            Account a = HostProcess.SeedGuest(Run, "guestheroes", "Heroes", out Accounts store);
            a.FightTeam.Add(Hero(a, 12001).UID);
            seed(a);
            store.Save();
        }

        /// <summary>A hero of the test rows (grade 1, its five skills at level 1) given to the account.</summary>
        public static Unit Hero(Account a, short id)
        {
            var u = new Unit { UID = a.NewUid(), Id = id, Grade = 1 };
            u.SkillLv.AddRange(new byte[] { 1, 1, 1, 1, 1 });
            a.Units[u.UID] = u;
            return u;
        }

        public void Start()
        {
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            int port = Tests.Host.HostProcess.FreeListPort();
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--run", Run, "--port", port.ToString() })
                psi.ArgumentList.Add(arg);
            lock (m_Lines) m_Lines.Clear();
            m_Host = Process.Start(psi);
            DataReceivedEventHandler take = (s, e) => { if (e.Data != null) lock (m_Lines) m_Lines.Add(e.Data); };
            m_Host.OutputDataReceived += take;
            m_Host.ErrorDataReceived += take;
            m_Host.BeginOutputReadLine();
            m_Host.BeginErrorReadLine();
        }

        public void Send(string command) { m_Host.StandardInput.WriteLine(command); Thread.Sleep(100); }

        /// <summary>Until the screen shows a line with the text; that line (the screen is asked again each time).</summary>
        public string Shows(string text, int seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            int before;
            lock (m_Lines) before = m_Lines.Count;
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                Send("screen");
                Thread.Sleep(200);
                lock (m_Lines)
                    for (int i = before; i < m_Lines.Count; i++)
                        if (m_Lines[i].Contains(text)) return m_Lines[i];
            }
            return null;
        }

        public void Click(string path) => Send("click " + path);

        /// <summary>The host's output lines that hold the text.</summary>
        public int Count(string text) { lock (m_Lines) return m_Lines.FindAll(l => l.Contains(text)).Count; }

        /// <summary>The town's function button named by its MainUiFunClient row's name.</summary>
        public void ClickFunction(string name)
        {
            string line = Shows("/btn_func/text_func \"" + name + "\"");
            Assert.NotNull(line);
            Click(line.Substring(0, line.IndexOf("/text_func ")));
        }

        /// <summary>From the login page to the town: Start, the town's first load's end, then the town's function buttons.</summary>
        public void ToTown()
        {
            Assert.NotNull(Shows("BtnStart/Text \"Start\"", 60));
            Click(Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(HostProcess.Until(() => Count(HostProcess.TownLoaded) > 0, 60));
            Send(HostProcess.TownSettles);
            Assert.NotNull(Shows("/btn_func/text_func", 60));
        }

        /// <summary>The account as the game server keeps it now (its store, saved after each request).</summary>
        public Account Account() => Accounts.Load(Accounts.FileIn(Run)).All[0];

        /// <summary>Until the account the game server keeps meets the condition.</summary>
        public bool Until(Func<Account, bool> condition, int seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                try { if (condition(Account())) return true; }
                catch (IOException) { }
                catch (System.Text.Json.JsonException) { }
                Thread.Sleep(200);
            }
            return false;
        }

        public void Quit()
        {
            try
            {
                if (!m_Host.HasExited) { Send("quit"); m_Host.WaitForExit(10000); }
            }
            catch (IOException) { }
            finally
            {
                if (!m_Host.HasExited) m_Host.Kill();
                m_Host.WaitForExit();
                m_Host.Dispose();
                m_Host = null;
            }
        }

        public void Dispose()
        {
            if (m_Host != null) Quit();
            Directory.Delete(Run, true);
        }
    }
}
