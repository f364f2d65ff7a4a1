using System.Collections.Generic;
using System.Threading;
using JClass;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Social
{
    // The chat server stand-in as JDRChatClient reaches it: the client's ChatC2S proxy and ChatS2C
    // stub on a NetClient joined the way JDRChatClient.Connect joins, logged in with Login_REQ.
    public class ChatRuleTests
    {
        /// <summary>
        /// Installs its handlers before Login, so notices that arrive right after login already
        /// have somewhere to go.
        /// </summary>
        class Client : ChatClient
        {
            public readonly List<string> Lines = new List<string>();
            public List<JChatMsg> History;

            public Client(int port, long uid) : base(port)
            {
                Stub.Chat_NOT = (remote, rc, bytes, voice) =>
                {
                    var line = new JChatMsg();
                    new JEventBuff(bytes.ToArray()).Get(ref line);
                    // Handlers run off the test thread, so additions to Lines are locked.
                    lock (Lines) Lines.Add(line.m_strNick + ": " + line.m_strMsg);
                    return true;
                };
                Stub.ChatChannelChange_ACK = (remote, rc, channel, buff, ret) =>
                {
                    var lines = new List<JChatMsg>();
                    buff.Get(ref lines);
                    History = lines;
                    // Channel is set after History, so a wait on Channel sees the history already
                    // in place.
                    Channel = channel;
                    return true;
                };
                Login(uid);
            }
        }

        [Fact]
        public void ALineReachesItsChannelAndNotAnother()
        {
            using var server = ChatClient.StartServer();
            using var ann = new Client(server.Port, 1001);
            using var bob = new Client(server.Port, 1002);
            // A fresh login starts in channel 1.
            Assert.Equal(1, ann.Channel);

            bob.Proxy.ChatChannelChange_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 2);
            bob.Until(() => bob.Channel == 2);
            ann.Proxy.Chat_REQ(HostID.HostID_Server, RmiContext.ReliableSend, "hello one", false);
            ann.Until(() => ann.Lines.Count == 1);
            // Gives bob 200 ms in which a stray line could arrive before its list is checked as
            // empty.
            bob.Until(() => { Thread.Sleep(200); return true; });
            Assert.Equal("Ann: hello one", ann.Lines[0]);
            Assert.Empty(bob.Lines);

            // back in channel 1, the line is in the channel's history
            bob.Proxy.ChatChannelChange_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1);
            bob.Until(() => bob.Channel == 1);
            // History is checked after rejoining channel 1, so it shows lines sent while bob was
            // away.
            Assert.Equal("hello one", Assert.Single(bob.History).m_strMsg);
        }
    }
}
