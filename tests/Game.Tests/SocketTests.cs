// Job J20: TCP (C_TcpConnectT2L4: connect, framed send/receive, listener) and UDP (C_UdpConnectT2L0)
// messaging, each result reaching the main thread through C_102_SocketMessageHandle. The peers are
// small TcpListener/UdpClient helpers on loopback.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CS_Module.Socket;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs a real loopback peer on a background thread and pumps frames on the test thread
/// until the client's callbacks have run.
/// </summary>
public class SocketTests
{
    /// <summary>
    /// The payload byte at index i is i*7+size, so different sizes give different content; for
    /// example, size 3 gives 3, 10, 17.
    /// </summary>
    static byte[] Frame(byte module, byte type, int size)
    {
        byte[] payload = new byte[size];
        for (int i = 0; i < size; i++)
            payload[i] = (byte)(i * 7 + size);
        return C_TcpConnectT2L4.S_MessageSerialize(module, type, payload);
    }

    /// <summary>
    /// Reads one frame: the 6-byte head first, whose int32 at offset 2 is the full frame length
    /// including the head, then the rest into the same array.
    /// </summary>
    static byte[] ReadFrame(NetworkStream stream)
    {
        byte[] head = new byte[6];
        ReadAll(stream, head, 0, 6);
        byte[] frame = new byte[BitConverter.ToInt32(head, 2)];
        Array.Copy(head, frame, 6);
        ReadAll(stream, frame, 6, frame.Length - 6);
        return frame;
    }

    static void ReadAll(NetworkStream stream, byte[] buffer, int offset, int count)
    {
        // A stream read can return fewer bytes than asked for, so the loop continues until count
        // bytes have arrived.
        while (count > 0)
        {
            int n = stream.Read(buffer, offset, count);
            offset += n;
            count -= n;
        }
    }

    /// <summary>A peer on loopback: accepts one client and runs the given dialogue on a thread.</summary>
    static int StartPeer(IPAddress address, Action<NetworkStream> dialogue)
    {
        // Port 0 lets the system pick a free port, which is read back after Start.
        TcpListener listener = new TcpListener(address, 0);
        listener.Start();
        new Thread(() =>
        {
            TcpClient client = listener.AcceptTcpClient();
            client.NoDelay = true;
            // Listening stops after the first client, so only one connection is ever accepted.
            listener.Stop();
            dialogue(client.GetStream());
            // The connection is held open for 5 seconds after the dialogue, so the client does not
            // see a close while the test is still checking.
            Thread.Sleep(5000);
            client.Close();
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static int FreePort()
    {
        // Binding and then releasing finds a port with nothing listening, so a connect to it is
        // refused.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    class Client
    {
        public readonly List<C_TcpConnectT2L4> Results = new List<C_TcpConnectT2L4>();
        public readonly List<byte[]> Messages = new List<byte[]>();
        public readonly List<int> Threads = new List<int>();

        public Client(string ip, int port, bool ipv6)
        {
            C_TcpConnectT2L4.C_Parameter parameter = new C_TcpConnectT2L4.C_Parameter(ip, (ushort)port, ipv6);
            // Both callbacks record the thread they ran on, which lets the test show that delivery
            // happened on the main thread.
            parameter.d_ConnectResultCallBack = c => { Results.Add(c); Threads.Add(Environment.CurrentManagedThreadId); };
            parameter.d_TcpMessageHandleEvent = m => { Messages.Add(m); Threads.Add(Environment.CurrentManagedThreadId); };
            C_TcpConnectT2L4.S_BeginConnect(parameter);
        }
    }

    [Fact]
    public void Client_connects_sends_three_sizes_and_receives_replies_on_the_main_thread()
    {
        TestGame.Reset();
        List<byte[]> peerGot = new List<byte[]>();
        // The peer reads three frames and answers each with a frame of the same module and type,
        // whose payload size equals the full length of the frame received.
        int port = StartPeer(IPAddress.Loopback, stream =>
        {
            for (int i = 0; i < 3; i++)
            {
                byte[] frame = ReadFrame(stream);
                lock (peerGot)
                    peerGot.Add(frame);
                stream.Write(Frame(frame[0], frame[1], frame.Length));
            }
        });
        Client client = new Client("127.0.0.1", port, false);
        TestGame.RunUntil(() => client.Results.Count == 1, 5);
        C_TcpConnectT2L4 connection = client.Results[0];
        Assert.Equal("127.0.0.1", connection.RemoteIp);
        Assert.Equal(port, connection.RemotePort);

        Assert.True(connection.S_SendMessage(1, 2, "hello"));
        // The two-byte form splits 0x0403 into module 3 and type 4, low byte first.
        Assert.True(connection.S_SendMessage(0x0403, "wörld"));
        // Three times the socket's receive buffer forces the frame to arrive over several reads.
        int bigger = connection.m_tcp.ReceiveBufferSize * 3;
        Assert.True(connection.S_SendMessage(5, 6, new byte[bigger]));
        TestGame.RunUntil(() => client.Messages.Count == 3, 5);

        lock (peerGot)
        {
            Assert.Equal("hello", Encoding.UTF8.GetString(peerGot[0], 6, peerGot[0].Length - 6));
            Assert.Equal(new byte[] { 3, 4 }, new[] { peerGot[1][0], peerGot[1][1] });
            Assert.Equal(6 + bigger, peerGot[2].Length);
        }
        for (int i = 0; i < 3; i++)
            Assert.Equal(Frame(peerGot[i][0], peerGot[i][1], peerGot[i].Length), client.Messages[i]);
        Assert.All(client.Threads, id => Assert.Equal(Environment.CurrentManagedThreadId, id));

        connection.S_Close();
        // Closing reports once more through the connect-result callback, this time with null.
        TestGame.RunUntil(() => client.Results.Count == 2, 5);
        Assert.Null(client.Results[1]);
    }

    [Fact]
    public void Ipv6_connects_and_a_refused_connection_is_reported_as_null()
    {
        TestGame.Reset();
        // The IPv6 peer sends one frame with 8 payload bytes as soon as it accepts.
        int port = StartPeer(IPAddress.IPv6Loopback, stream => stream.Write(Frame(4, 4, 8)));
        Client v6 = new Client("::1", port, true);
        Client refused = new Client("127.0.0.1", FreePort(), false);
        Client refused6 = new Client("::1", FreePort(), true);
        TestGame.RunUntil(() => v6.Messages.Count == 1 && v6.Results.Count == 1 && refused.Results.Count == 1 && refused6.Results.Count == 1, 5);

        Assert.Equal("::1", v6.Results[0].RemoteIp);
        Assert.Equal(port, v6.Results[0].RemotePort);
        Assert.Null(refused.Results[0]);
        Assert.Null(refused6.Results[0]);
    }

    [Fact]
    public void Frames_split_and_joined_across_reads_are_reassembled_and_a_short_length_closes()
    {
        TestGame.Reset();
        // The cases are: two frames in one write, a 300000-byte frame, a head split after 3 bytes,
        // a frame whose last byte comes in a later write, a frame with no payload, and finally a
        // head whose length of 5 is shorter than the 6-byte head.
        byte[] a = Frame(1, 1, 10), b = Frame(1, 2, 20), big = Frame(2, 3, 300000);
        byte[] splitHead = Frame(3, 4, 50), lastByte = Frame(3, 5, 50), small = Frame(3, 6, 0);
        byte[] joined = new byte[a.Length + b.Length];
        a.CopyTo(joined, 0);
        b.CopyTo(joined, a.Length);
        int port = StartPeer(IPAddress.Loopback, stream =>
        {
            Action<byte[], int, int> send = (data, offset, count) =>
            {
                stream.Write(data, offset, count);
                // The 100 ms pause after each write is meant to make the pieces reach the client
                // as separate reads.
                Thread.Sleep(100);
            };
            send(joined, 0, joined.Length);
            send(big, 0, big.Length);
            send(splitHead, 0, 3);
            send(splitHead, 3, splitHead.Length - 3);
            send(lastByte, 0, lastByte.Length - 1);
            send(lastByte, lastByte.Length - 1, 1);
            send(small, 0, small.Length);
            send(new byte[] { 9, 9, 5, 0, 0, 0 }, 0, 6);
        });
        Client client = new Client("127.0.0.1", port, false);
        TestGame.RunUntil(() => client.Results.Count == 2, 10);

        // Every well-formed frame must arrive whole and in order despite the splits.
        Assert.Equal(new[] { a, b, big, splitHead, lastByte, small }, client.Messages);
        Assert.NotNull(client.Results[0]);
        // The too-short length ends the connection, which is reported as a second, null result.
        Assert.Null(client.Results[1]);
    }

    [Fact]
    public void MessageSerialize_writes_types_and_a_little_endian_length_that_counts_the_head()
    {
        // "hé" is 3 UTF-8 bytes, so the length is 6 + 3 = 9, written little endian.
        Assert.Equal(new byte[] { 1, 2, 9, 0, 0, 0, (byte)'h', 0xC3, 0xA9 }, C_TcpConnectT2L4.S_MessageSerialize(1, 2, "hé"));
        byte[] wide = C_TcpConnectT2L4.S_MessageSerialize(0x0201, new byte[300]);
        // 300 + 6 = 306 = 0x0132, written as 0x32, 0x01; module and type come from 0x0201, low
        // byte first.
        Assert.Equal(new byte[] { 1, 2, 0x32, 0x01, 0, 0 }, wide[..6]);
        Assert.Equal(306, wide.Length);
        // A 4000-character text gives a 3006-byte frame.
        Assert.Equal(3006, C_TcpConnectT2L4.S_MessageSerialize(1, 1, new string('x', 4000)).Length);
        // Empty text and a null array both give null instead of a frame.
        Assert.Null(C_TcpConnectT2L4.S_MessageSerialize(1, 1, ""));
        Assert.Null(C_TcpConnectT2L4.S_MessageSerialize(1, (byte[])null));
    }

    [Fact]
    public void Listener_accepts_peers_without_stopping_other_dispatch_and_closes()
    {
        TestGame.Reset();
        int listenPort = FreePort();
        C_TcpConnectT2L4.S_StartupTcpListener((ushort)listenPort);
        TcpClient peer = new TcpClient();
        // The connect is retried each frame until the listener accepts it.
        TestGame.RunUntil(() =>
        {
            try
            {
                peer.Connect("127.0.0.1", listenPort);
            }
            catch (SocketException)
            {
            }
            return peer.Connected;
        }, 5);
        peer.GetStream().Write(Frame(1, 1, 10));
        Thread.Sleep(200);

        int port = StartPeer(IPAddress.Loopback, stream =>
        {
            Thread.Sleep(300);
            stream.Write(Frame(9, 9, 4));
        });
        Client client = new Client("127.0.0.1", port, false);
        TestGame.RunUntil(() => client.Messages.Count == 1, 5);
        Host.RunFrames(2);
        // The message must have been delivered once and not again in later frames, while the
        // listener's connection was being served at the same time.
        Assert.Single(client.Messages);
        // Reads the private static connection list to find the connection the listener made for
        // the peer, matched by the peer's local port.
        var connections = (List<C_TcpConnectT2L4>)typeof(C_TcpConnectT2L4)
            .GetField("o_TcpConnectList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        int peerPort = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
        Assert.Contains(connections, c => c.RemotePort == peerPort && c.RemoteIp == "127.0.0.1");

        C_TcpConnectT2L4.S_CloseListener();
        // Once the listener is closed, the port refuses connections.
        Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", listenPort));
        peer.Close();
        client.Results[0].S_Close();
    }

    [Fact]
    public void Udp_binds_the_next_free_port_exchanges_datagrams_and_closes()
    {
        TestGame.Reset();
        // Holding this port keeps the UDP class from binding it.
        UdpClient taken = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
        int takenPort = ((IPEndPoint)taken.Client.LocalEndPoint).Port;
        C_UdpConnectT2L0 udp = new C_UdpConnectT2L0((ushort)takenPort);
        int bound = ((IPEndPoint)udp.o_udp.Client.LocalEndPoint).Port;
        // Given a taken port, the class binds a higher one.
        Assert.True(bound > takenPort);

        UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        peer.Client.ReceiveTimeout = 5000;
        IPEndPoint peerEnd = (IPEndPoint)peer.Client.LocalEndPoint;
        udp.S_SendMessage(1, 2, "hi", "127.0.0.1:" + peerEnd.Port);
        // Empty text sends nothing, so the peer's next datagram is the one carrying "yo".
        udp.S_SendMessage(1, 3, "", "127.0.0.1", peerEnd.Port);
        udp.S_SendMessage(1, 4, "yo", "127.0.0.1", peerEnd.Port);
        udp.S_SendMessage(1, 5, new byte[] { 9 }, peerEnd);
        IPEndPoint from = null;
        // A datagram carries two bytes, module and type, then the payload with no length; its
        // source port is the bound one.
        Assert.Equal(new byte[] { 1, 2, (byte)'h', (byte)'i' }, peer.Receive(ref from));
        Assert.Equal(bound, from.Port);
        Assert.Equal(new byte[] { 1, 4, (byte)'y', (byte)'o' }, peer.Receive(ref from));
        Assert.Equal(new byte[] { 1, 5, 9 }, peer.Receive(ref from));

        // A handler that fails on a one-byte datagram runs once for it, not again every frame.
        int fails = 0;
        C_UdpConnectT2L0.d_UdpMessageHandleEvent = (data, end) => { fails++; throw new InvalidOperationException(); };
        peer.Send(new byte[] { 7 }, 1, new IPEndPoint(IPAddress.Loopback, bound));
        TestGame.RunUntil(() => fails > 0, 5);
        Host.RunFrames(3);
        // The handler ran only once, even though three more frames followed.
        Assert.Equal(1, fails);

        List<string> got = new List<string>();
        C_UdpConnectT2L0.d_UdpMessageHandleEvent = (data, end) =>
            got.Add(data.Length + "@" + end.Port + "#" + Environment.CurrentManagedThreadId);
        peer.Send(new byte[] { 7, 8, 1 }, 3, new IPEndPoint(IPAddress.Loopback, bound));
        peer.Send(new byte[] { 7, 9 }, 2, new IPEndPoint(IPAddress.Loopback, bound));
        TestGame.RunUntil(() => got.Count == 2, 5);
        string main = "#" + Environment.CurrentManagedThreadId;
        // Both datagrams are handled on the main thread in arrival order, with their lengths and
        // the peer's port.
        Assert.Equal(new[] { "3@" + peerEnd.Port + main, "2@" + peerEnd.Port + main }, got);

        udp.S_CloseListener();
        peer.Send(new byte[] { 7, 7 }, 2, new IPEndPoint(IPAddress.Loopback, bound));
        Host.RunFrames(3);
        // After S_CloseListener, the third datagram is not handled.
        Assert.Equal(new[] { "3@" + peerEnd.Port + main, "2@" + peerEnd.Port + main }, got);
        // Clearing the static handler keeps later tests from calling into this one.
        C_UdpConnectT2L0.d_UdpMessageHandleEvent = null;
        peer.Close();
        taken.Close();
    }
}
