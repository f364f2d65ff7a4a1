using System;
using System.Diagnostics;
using System.Net;
using System.Threading;
using Proto;
using XNet.Libs.Net;
using Xunit;

public class NetTests
{
    internal static void Pump(Func<bool> done, params Action[] frameMoves)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
            foreach (Action move in frameMoves) move();
            Thread.Sleep(1);
        }
    }

    static RequestClient Connected(SocketServer server)
    {
        var client = new RequestClient(IPAddress.Parse("127.0.0.1"), server.Port);
        bool connected = false;
        client.OnConnectCompleted = (s, e) => connected = e.Success;
        client.Connect();
        Pump(() => connected, server.Update, client.Update);
        return client;
    }

    [Fact]
    public void RoomRequestsSentLikeRoomNotifyGateGetTheirOwnReplies()
    {
        using var server = new SocketServer();
        server.Start(IPAddress.Parse("127.0.0.1"), 0);
        server.OnRequest = (c, request) => request switch
        {
            C2M_BeginRoomLogin login => new M2C_BeginRoomLogin { Code = login.UserKey == "key-" + login.SimulaterIndex ? ErrorCode.OK : ErrorCode.UserKeyError },
            C2M_IsSceneReady ready => new M2C_IsSceneReady { Code = ready.BattleIndex == 7 ? ErrorCode.OK : ErrorCode.NoFoundSimluaterIndex },
            _ => null,
        };
        RequestClient client = Connected(server);

        var results = new ErrorCode?[3];
        for (int i = 0; i < 2; i++)
        {
            int slot = i;
            RequestClient.Request<C2M_BeginRoomLogin, M2C_BeginRoomLogin> login = client.CreateRequest<C2M_BeginRoomLogin, M2C_BeginRoomLogin>();
            login.RequestMessage.AccountID = 42;
            login.RequestMessage.SimulaterIndex = 7;
            login.RequestMessage.UserKey = slot == 0 ? "key-7" : "stale";
            login.RequestMessage.version = ProtoTool.GetVersion();
            login.OnCompleted = delegate (bool su, M2C_BeginRoomLogin r) { results[slot] = su ? r.Code : null; };
            login.SendRequest();
        }
        // SendLoadingSceneOK sets OnCompleted only after SendRequest.
        var ready = client.C<C2M_IsSceneReady, M2C_IsSceneReady>();
        ready.RequestMessage.BattleIndex = 7;
        ready.SendRequest();
        ready.OnCompleted = (su, r) => results[2] = su ? r.Code : null;

        Pump(() => results[0] != null && results[1] != null && results[2] != null, server.Update, client.Update);
        Assert.Equal(new ErrorCode?[] { ErrorCode.OK, ErrorCode.UserKeyError, ErrorCode.OK }, results);
        client.Disconnect();
    }
}
