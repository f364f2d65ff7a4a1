using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Nettention.Proud;
using Xunit;

namespace Tests.Host
{
    /// <summary>
    /// A chat client as JDRChatClient reaches the chat server stand-in: the client's ChatC2S proxy and
    /// ChatS2C stub on a NetClient joined the way JDRChatClient.Connect joins (at construction). A test
    /// sets the stub delegates it needs, then Login logs in with Login_REQ; Until frame-moves the client.
    /// </summary>
    public class ChatClient : IDisposable
    {
        public readonly NetClient Net = new NetClient();
        public readonly ChatC2S.Proxy Proxy = new ChatC2S.Proxy();
        public readonly ChatS2C.Stub Stub = new ChatS2C.Stub();
        public short Channel = -1;   // the channel Login_ACK gave (-2: the login refused)

        public ChatClient(int port)
        {
            bool joined = false;
            Net.AttachProxy(Proxy);
            Net.AttachStub(Stub);
            Net.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
            Stub.Login_ACK = (remote, rc, ok, channel, buff) => { Channel = ok ? channel : (short)-2; return true; };
            var cp = new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)port, protocolVersion = new Nettention.Proud.Guid() };
            cp.protocolVersion.Set(JP2P.Vars.m_Version);
            Assert.True(Net.Connect(cp));
            Until(() => joined);
        }

        /// <summary>The chat server stand-in on a free port, knowing Ann (1001) and Bob (1002) with the auth code Login sends.</summary>
        public static ChatServer.ChatServer StartServer()
        {
            var users = new Dictionary<long, ChatServer.ChatUser>
            {
                [1001] = new ChatServer.ChatUser { AccountUID = 1001, AuthCode = 7, Nick = "Ann", Level = 3 },
                [1002] = new ChatServer.ChatUser { AccountUID = 1002, AuthCode = 7, Nick = "Bob", Level = 5 },
            };
            var server = new ChatServer.ChatServer(uid => users.TryGetValue(uid, out var u) ? u : null);
            server.Start(0);
            return server;
        }

        public void Login(long uid)
        {
            Proxy.Login_REQ(HostID.HostID_Server, RmiContext.ReliableSend, uid, 7);
            Until(() => Channel != -1);
            Assert.True(Channel != -2, "login refused");
        }

        public void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
                Net.FrameMove();
                Thread.Sleep(2);
            }
        }

        public void Dispose() => Net.Dispose();
    }
}
