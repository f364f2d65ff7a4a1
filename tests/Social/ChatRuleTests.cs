using System.Collections.Generic;
using System.IO;
using System.Threading;
using JClass;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Social
{
    // The chat server stand-in as JDRChatClient reaches it: the client's ChatC2S proxy and ChatS2C
    // stub on a NetClient joined the way JDRChatClient.Connect joins, logged in with Login_REQ.
    public class ChatRuleTests
    {
        /// <summary>
        /// Keeps each line pushed by Chat_NOT, plus the history and channel from the last
        /// channel-change reply, so tests can wait on them.
        /// </summary>
        class Client : ChatClient
        {
            public readonly List<string> Lines = new List<string>();
            public List<JChatMsg> History;

            public Client(int port, long uid) : base(port)
            {
                // The pushed bytes hold one JChatMsg; it is stored as "nick: message", so "hello
                // one" from Ann becomes "Ann: hello one".
                Stub.Chat_NOT = (remote, rc, bytes, voice) =>
                {
                    var line = new JChatMsg();
                    new JEventBuff(bytes.ToArray()).Get(ref line);
                    lock (Lines) Lines.Add(line.m_strNick + ": " + line.m_strMsg);
                    return true;
                };
                // History is stored before Channel, so a wait that ends on Channel already finds
                // the history set.
                Stub.ChatChannelChange_ACK = (remote, rc, channel, buff, ret) =>
                {
                    var lines = new List<JChatMsg>();
                    buff.Get(ref lines);
                    History = lines;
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
            // A fresh login puts the client in channel 1.
            Assert.Equal(1, ann.Channel);

            bob.Proxy.ChatChannelChange_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 2);
            bob.Until(() => bob.Channel == 2);
            ann.Proxy.Chat_REQ(HostID.HostID_Server, RmiContext.ReliableSend, "hello one", false);
            ann.Until(() => ann.Lines.Count == 1);
            // Bob's wait only sleeps 200 ms, which gives a line sent to the wrong channel time to
            // arrive before Bob's list is checked for being empty.
            bob.Until(() => { Thread.Sleep(200); return true; });
            Assert.Equal("Ann: hello one", ann.Lines[0]);
            Assert.Empty(bob.Lines);

            // back in channel 1, the line is in the channel's history
            bob.Proxy.ChatChannelChange_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1);
            bob.Until(() => bob.Channel == 1);
            // Back in channel 1, the reply's history holds exactly the one line Ann sent.
            Assert.Equal("hello one", Assert.Single(bob.History).m_strMsg);
        }

        // A chat line's element, reused for another player's voice line after one's own, takes
        // back the prefab's bubbles (another player's) and the voice bubble's unturned rotation.
        [Fact]
        public void AReusedLineTakesBackTheOtherPlayersBubbles()
        {
            string prefab = Path.Combine(global::Host.Run.ShippedData, "Bundles", "resources", "uiprefabs", "prefabs", "chatelt.prefab", "ChatElt.prefab");
            // The config manager is reset before and after, so the loaded config does not carry
            // over into other tests.
            ConfigMgr.getInstance().Reset();
            JDRModel.JDRResourceManager.SetLoader(new BattleServer.FileLoader(global::Host.Run.ShippedData));
            var elt = Object.Instantiate(LayoutLoader.Load(File.ReadAllText(prefab), "ChatElt"));
            Sprite Named(string name) => Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), Vector2.zero);
            // Gives a bubble under the Other balloon an "other" sprite and a selector with two
            // sprites: index 0 is that same sprite, index 1 is the own-side one.
            Image Bubble(string path, string mine)
            {
                Image img = elt.transform.FindChild("Other/Balloon/" + path).GetComponent<Image>();
                img.sprite = Named("other");
                img.GetComponent<UUISpriteSelector>().sprites = new[] { img.sprite, Named(mine) };
                return img;
            }
            Image box = Bubble("img_boxbg", "Static_Chat_Text_Bg_MySelf"), voice = Bubble("voice/bg", "Static_Chat_Voice_Bg_Myself");
            // The original sprite objects are kept so the test can check later that the very same
            // ones come back.
            Sprite boxOther = box.sprite, voiceOther = voice.sprite;

            var line = elt.GetComponent<ChatElt>();
            // An Echo line, one's own, switches the text bubble to the own sprite. The following
            // Others line must undo that switch.
            line.SetInfo(new Info.ChatContent(Info.ChatFrom.Echo, "Ann", "hi|ann.amr|3", -1, 1, System.DateTime.Now, true));
            Assert.Equal("Static_Chat_Text_Bg_MySelf", box.sprite.name);
            line.SetInfo(new Info.ChatContent(Info.ChatFrom.Others, "Bob", "hi|bob.amr|3", -1, 1, System.DateTime.Now, true));
            Assert.Same(boxOther, box.sprite);
            Assert.Same(voiceOther, voice.sprite);
            Assert.Equal(Quaternion.identity, voice.transform.localRotation);
            Object.DestroyImmediate(elt);
            ConfigMgr.getInstance().Reset();
        }
    }
}
