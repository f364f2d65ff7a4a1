/*
 * A bare TcpListener stands in for the game server. ReadFrame and WriteFrame handle its framing: a
 * two-byte length that counts itself, then the sealed payload. TakeReplies reaches the client's
 * private receive queue by reflection. Each test polls in 50 ms steps until the client's send
 * thread has acted. A refused connection and a server that closes without answering both end with
 * the request marked failed and sending turned off.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using FenviDex;
using JEvtSys;
using Xunit;

// JNetClient's game-server path on 127.0.0.1: a request queued by its own request method is sealed
// by Send (compressed over 100 bytes, AES with the placeholder key in JUtil) and a reply sealed the
// same way is read back by Receive into the queue Dispatch drains. JNetClient is one instance with
// one send thread; each test takes a fresh one (Obj) and shuts it down (its loop thread ends).
public class Net002Tests
{
    static byte[] ReadFrame(NetworkStream s)
    {
        byte[] head = ReadExactly(s, 2);
        // BitConverter reads the length in machine byte order. It includes the two head bytes, so
        // a head of 130 leaves 128 payload bytes to read.
        int len = BitConverter.ToInt16(head, 0);
        return ReadExactly(s, len - 2);
    }

    static byte[] ReadExactly(NetworkStream s, int n)
    {
        byte[] buf = new byte[n];
        int read = 0;
        while (read < n)
        {
            int got = s.Read(buf, read, n - read);
            // Read returns 0 once the peer has closed, so the loop stops there and does not spin.
            if (got <= 0) throw new Exception("connection closed");
            read += got;
        }
        return buf;
    }

    static void WriteFrame(NetworkStream s, JEventBuff plain)
    {
        byte[] enc = UtilSys.JUtil.EncryptData(plain.m_listBuff.ToArray());
        // The length counts its own two bytes: a 128-byte payload is prefixed with 130, the layout
        // ReadFrame expects.
        List<byte> frame = new List<byte>(BitConverter.GetBytes((short)(enc.Length + 2)));
        frame.AddRange(enc);
        s.Write(frame.ToArray(), 0, frame.Count);
    }

    static Queue<JEvent> TakeReplies(JNetClient client)
    {
        // The field is looked up by name, so renaming it in JNetClient makes GetField return null
        // and the test throw.
        FieldInfo f = typeof(JNetClient).GetField("m_queReceiveEvt", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((XNet.Libs.Net.MessageQueue<JEvent>)f.GetValue(client)).GetMessage();
    }

    [Fact]
    public void Request_sealed_by_Send_and_reply_read_back_by_Receive()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        JNetClient client = JNetClient.Obj;
        try
        {
            client.SetServerIPPort("127.0.0.1", (ushort)((IPEndPoint)server.LocalEndpoint).Port);
            // 150 characters pushes the body past the 100-byte threshold, which is why the body is
            // expected to arrive compressed.
            string orderId = new string('7', 150);
            client.RequestChargeCubicFinish_REQ(orderId);

            // Waits up to 10 s (10,000,000 µs) for the client's connection, so a client that never
            // connects fails the test instead of blocking in Accept.
            Assert.True(server.Server.Poll(10000000, SelectMode.SelectRead));
            using (TcpClient conn = server.AcceptTcpClient())
            {
                NetworkStream s = conn.GetStream();
                s.ReadTimeout = 10000;
                byte[] plain;
                UtilSys.JUtil.DecryptData(ReadFrame(s), out plain);
                JEventBuff req = new JEventBuff(plain);
                short id = 0; int no = 0; short version = 0; long account = 0;
                UtilSys.JShort auth = (UtilSys.JShort)(short)0;
                JEventBuff body = new JEventBuff();
                // The Get calls must follow the client's header order: event id, sequence number,
                // version, account, auth, body.
                req.Get(ref id).Get(ref no).Get(ref version).Get(ref account).Get(ref auth).Get(ref body);
                Assert.Equal((short)EEventID.eChargeCubicFinish_REQ, id);
                Assert.True(no > 0);
                Assert.True(body.m_bIsCompress);
                Assert.True(body.Decompress());
                string sentOrder = string.Empty;
                body.Get(ref sentOrder);
                Assert.Equal(orderId, sentOrder);

                JEventBuff replyBody = new JEventBuff();
                replyBody.Put(orderId);
                Assert.True(replyBody.Compress());
                JEventBuff reply = new JEventBuff();
                // A reply header differs from a request's: event id, error code, a short-to-byte
                // dictionary, then the body.
                reply.Put((short)EEventID.eChargeCubicFinish_ACK).Put((short)JError.eFRET_OK)
                     .Put(new Dictionary<short, byte>()).Put(replyBody);
                WriteFrame(s, reply);

                JEvent got = null;
                // Gives the receive path up to 200 × 50 ms = 10 s to queue the reply.
                for (int i = 0; i < 200 && got == null; i++)
                {
                    Thread.Sleep(50);
                    Queue<JEvent> q = TakeReplies(client);
                    if (q.Count > 0) got = q.Dequeue();
                }
                Assert.NotNull(got);
                Assert.Equal(EEventID.eChargeCubicFinish_ACK, got.m_eEventID);
                Assert.True(got.IsOK());
                string readBack = string.Empty;
                got.Read().Get(ref readBack);
                Assert.Equal(orderId, readBack);
            }
            // A completed round trip leaves no failure mark on the request.
            Assert.False(client.CheckSendFailed(EEventID.eChargeCubicFinish_REQ));
        }
        finally
        {
            client.Shutdown();
            server.Stop();
        }
    }

    [Fact]
    public void Unreachable_server_marks_the_request_failed_once_and_stops_sending()
    {
        // Starting and then stopping a listener yields a port with nothing behind it, so the
        // client's connect is refused.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();

        JNetClient client = JNetClient.Obj;
        try
        {
            client.SetServerIPPort("127.0.0.1", (ushort)port);
            client.ShopList_REQ(1);

            bool failed = false;
            // Up to 400 × 50 ms = 20 s, which leaves room for every retry to fail.
            for (int i = 0; i < 400 && !failed; i++)
            {
                Thread.Sleep(50);
                failed = client.CheckSendFailed(EEventID.eShopList_REQ);
            }
            Assert.True(failed);
            Assert.False(client.IsCanSendMsg());
            // A second check returns false, because the failure is reported only once.
            Assert.False(client.CheckSendFailed(EEventID.eShopList_REQ));
        }
        finally
        {
            client.Shutdown();
        }
    }

    [Fact]
    public void Server_closing_without_reply_fails_the_round_trip()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Thread closer = new Thread(() =>
        {
            // SendEvtNew tries three times; each try connects again and is closed unanswered.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    using (TcpClient c = server.AcceptTcpClient())
                    {
                        ReadFrame(c.GetStream());
                    }
                }
                catch (Exception) { return; }
            }
        });
        // As a background thread it cannot keep the test process alive if it is still waiting in
        // Accept.
        closer.IsBackground = true;
        closer.Start();
        JNetClient client = JNetClient.Obj;
        try
        {
            client.SetServerIPPort("127.0.0.1", (ushort)((IPEndPoint)server.LocalEndpoint).Port);
            client.ShopList_REQ(2);

            bool failed = false;
            for (int i = 0; i < 400 && !failed; i++)
            {
                Thread.Sleep(50);
                failed = client.CheckSendFailed(EEventID.eShopList_REQ);
            }
            Assert.True(failed);
            Assert.False(client.IsCanSendMsg());
            // A connection closed without a reply queues nothing for Dispatch.
            Assert.Empty(TakeReplies(client));
        }
        finally
        {
            client.Shutdown();
            server.Stop();
        }
    }
}
