// The part the Proud server stand-ins share (stubs/ChatServer, stubs/GuildWarServer, stubs/BossServer:
// the game's chat, guild war and boss servers): their stubs/ProudNet NetServer, listening on 127.0.0.1,
// its frames run on a thread of the server's own.
using System;
using System.Net;
using System.Threading;
using Nettention.Proud;

namespace GameServer
{
    public abstract class ProudServer : IDisposable
    {
        protected readonly NetServer m_server = new NetServer(JP2P.Vars.m_Version);
        readonly string m_name;
        Thread m_loop;
        volatile bool m_stop;

        /// <summary>The name is the frame thread's.</summary>
        protected ProudServer(string name)
        {
            m_name = name;
        }

        /// <summary>The port listened on.</summary>
        public int Port { get { return m_server.Port; } }

        /// <summary>Listens on 127.0.0.1 at the port and runs the server's frames on its own thread.</summary>
        public void Start(int port)
        {
            m_server.Start(IPAddress.Loopback, port);
            m_loop = new Thread(() =>
            {
                while (!m_stop)
                {
                    m_server.FrameMove();
                    Thread.Sleep(5);
                }
            }) { IsBackground = true, Name = m_name };
            m_loop.Start();
        }

        public void Dispose()
        {
            m_stop = true;
            if (m_loop != null) m_loop.Join();
            m_server.Dispose();
        }
    }
}
