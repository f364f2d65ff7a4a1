/*
 * Exercises the generated RMI proxies and stubs over a loopback NetServer. Join connects a
 * NetClient and pumps both sides until the join completes. Each test then calls a proxy and pumps
 * until the receiving stub's handler has captured its arguments. The first test checks a
 * client-to-server call; the second builds a P2P group and checks a client-to-client call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using JEvtSys;
using Nettention.Proud;
using Xunit;

public class RmiTests
{
    static NetServer StartServer()
    {
        var server = new NetServer(JP2P.Vars.m_Version);
        // Port 0 lets the system pick a free port, which Join later reads back from server.Port.
        server.Start(IPAddress.Parse("127.0.0.1"), 0);
        return server;
    }

    // Joins the way JP2PClient.Connect does.
    static NetClient Join(NetServer server, RmiProxy proxy, RmiStub stub)
    {
        var client = new NetClient();
        bool joined = false;
        // Only an Ok join sets the flag, so a refused join ends in Pump's five-second timeout.
        client.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
        client.AttachProxy(proxy);
        client.AttachStub(stub);
        var cp = new NetConnectionParam();
        // The client's protocol version has to equal the one the server was built with; both come
        // from JP2P.Vars.m_Version.
        cp.protocolVersion = new Nettention.Proud.Guid();
        cp.protocolVersion.Set(JP2P.Vars.m_Version);
        cp.serverIP = "127.0.0.1";
        cp.serverPort = (ushort)server.Port;
        Assert.True(client.Connect(cp));
        NetTests.Pump(() => joined, server.FrameMove, client.FrameMove);
        return client;
    }

    [Fact]
    public void PvpFinishReachesTheServerStubWithItsEventBuff()
    {
        using NetServer server = StartServer();
        var serverStub = new C2S.Stub();
        server.AttachStub(serverStub);
        var proxy = new C2S.Proxy();
        using NetClient client = Join(server, proxy, new S2C.Stub());

        var buff = new JEventBuff();
        for (int i = 0; i < 60; i++) buff.Put(i * 7);   // over 100 bytes: JMarshaler compresses it
        // The expected bytes are taken before the call, so the comparison uses what was handed to
        // the proxy.
        byte[] sentBytes = buff.m_listBuff.ToArray();
        object[] got = null;
        serverStub.PVPFinish_REQ = (remote, rc, strange, b, times) =>
        {
            got = new object[] { remote, rc.encryptMode, strange, b.m_listBuff.ToArray(), times };
            return true;
        };

        Assert.True(proxy.PVPFinish_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, true, buff, 93));
        NetTests.Pump(() => got != null, server.FrameMove, client.FrameMove);
        // The server sees the caller as the client's own host ID, and SecureReliableSend arrives
        // as EncryptMode.Secure.
        Assert.Equal(new object[] { client.GetLocalHostID(), EncryptMode.Secure, true, sentBytes, 93 }, got);
    }

    [Fact]
    public void BroadCastActionIsRelayedToTheOtherGroupMember()
    {
        using NetServer server = StartServer();
        var stubA = new C2C.Stub();
        var stubB = new C2C.Stub();
        var proxyA = new C2C.Proxy();
        using NetClient a = Join(server, proxyA, stubA);
        using NetClient b = Join(server, new C2C.Proxy(), stubB);
        var membersOfB = new List<HostID>();
        b.P2PMemberJoinHandler = (member, group, count, field) => membersOfB.Add(member);

        server.CreateP2PGroup(a.GetLocalHostID(), b.GetLocalHostID());
        // The test waits for two member-join events on b, one per group member, before it sends
        // anything.
        NetTests.Pump(() => membersOfB.Count == 2, server.FrameMove, a.FrameMove, b.FrameMove);

        List<byte> got = null;
        HostID from = HostID.HostID_None;
        bool relayed = false;
        // The handler records the sender and the relayed flag along with the bytes.
        stubB.BroadCastAction = (remote, rc, list) => { got = list; from = remote; relayed = rc.relayed; return true; };
        Assert.True(proxyA.BroadCastAction(new[] { b.GetLocalHostID() }, RmiContext.ReliableSend, new List<byte> { 3, 0, 255, 17 }));
        NetTests.Pump(() => got != null, server.FrameMove, a.FrameMove, b.FrameMove);

        Assert.Equal(new byte[] { 3, 0, 255, 17 }, got.ToArray());
        Assert.Equal(a.GetLocalHostID(), from);
        // The call reached b relayed, not on a direct peer link, and b still knows a as a peer.
        Assert.True(relayed);
        Assert.NotNull(b.GetPeerInfo(a.GetLocalHostID()));
    }
}
