using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using FenviDex;
using GameServer;
using JClass;
using JDRModel;
using JEvtSys;

namespace Tests.Host
{
    /// <summary>
    /// The rule tests' game server store in a fresh run folder, with the config rows the shipped
    /// bundles hold (read by the client's own ConfigMgr); once Serve is called, the game server
    /// stand-in in this process on a free port and the client's JNetClient sending to it as one of
    /// the store's accounts. The run folder goes when it is done. A test class using Serve goes in
    /// [Collection("JNetClient")].
    /// </summary>
    sealed class GameServerRun : IDisposable
    {
        public readonly string RunFolder;
        public readonly Accounts Accounts;
        public readonly JNetClient Client = JNetClient.Obj;
        Server server;

        public GameServerRun(string name)
        {
            RunFolder = HostProcess.NewRun(name);
            ConfigMgr.getInstance().Reset();
            JDRResourceManager.SetLoader(new global::GameServer.Program.ConfigFiles());
            Accounts = new Accounts(Accounts.FileIn(RunFolder));
        }

        /// <summary>A new account of the store: its platform id, nick and the auth code its requests carry.</summary>
        public Account Seed(string platformId, string nick, short authCode)
        {
            Account a = Accounts.Create(platformId);
            a.Nick = nick;
            a.AuthCode = authCode;
            return a;
        }

        /// <summary>A new account of the store (as Seed) with a hero of this Unit id in its fight team and this stamina.</summary>
        public Account SeedFighter(string platformId, string nick, short authCode, short unitId, int gogi)
        {
            Account a = Seed(platformId, nick, authCode);
            a.FightTeam.Add(a.GiveUnit(unitId).UID);
            if (gogi > 0) a.GiveMoney(EMoneyType.eGogi, gogi);
            return a;
        }

        /// <summary>The battle scene's gold counter the finish request reports (FlyManager, with its camera).</summary>
        public static void BattleGoldCounter()
        {
            var fly = new UnityEngine.GameObject("FlyManager");
            fly.SetActive(false);
            new UnityEngine.GameObject("Camera").AddComponent<UnityEngine.Camera>().transform.SetParent(fly.transform);
            fly.AddComponent<FlyManager>();
            fly.SetActive(true);
        }

        /// <summary>Starts the game server on the store and points the client at it.</summary>
        public void Serve()
        {
            int port = HostProcess.FreePort();
            server = new Server(port, Accounts);
            server.Start();
            Client.SetServerIPPort("127.0.0.1", (ushort)port);
        }

        // what OnAccountLogin_ACK keeps for the next requests' header
        public void As(Account a)
        {
            Client.m_nAccountUID = a.UID;
            typeof(JNetClient).GetField("m_sAuthCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Client, (UtilSys.JShort)a.AuthCode);
        }

        /// <summary>A request the client's own code sends (queued before PushSendEvt opens the waiting
        /// page, which this process, with no UI, can't): its reply.</summary>
        public JEvent Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
            return Reply();
        }

        /// <summary>The request sent as this account (As, then Send).</summary>
        public JEvent Send(Account a, Action request)
        {
            As(a);
            return Send(request);
        }

        /// <summary>The next reply JNetClient's Receive queued.</summary>
        public JEvent Reply()
        {
            FieldInfo f = typeof(JNetClient).GetField("m_queReceiveEvt", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 200; i++)
            {
                Queue<JEvent> q = ((XNet.Libs.Net.MessageQueue<JEvent>)f.GetValue(Client)).GetMessage();
                if (q.Count > 0) return q.Dequeue();
                Thread.Sleep(50);
            }
            throw new TimeoutException("no reply");
        }

        public void Dispose()
        {
            if (server != null)
            {
                Client.Shutdown();
                server.Dispose();
            }
            if (Directory.Exists(RunFolder)) Directory.Delete(RunFolder, true);
        }
    }
}
