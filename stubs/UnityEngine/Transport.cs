// Stand-in for the Unity engine (not the engine itself): the wire between two programs for the
// built-in networking. TCP on the address of the setting (Network.address), the port the code gives;
// each message is a 4-byte little-endian length and its UTF-8 text. A reader thread per connection
// queues what arrives for Network.Poll; a lost connection arrives as "X"; pings are answered on
// the reader thread and timed for GetAveragePing.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class TcpTransport : INetworkTransport
    {
        class Peer
        {
            public int index;
            public TcpClient client;
            public NetworkStream stream;
            public Timer pinger;
            public List<double> pings = new List<double>();
        }

        readonly Dictionary<int, Peer> open = new Dictionary<int, Peer>();
        readonly ConcurrentQueue<(NetworkPlayer, string)> inbox = new ConcurrentQueue<(NetworkPlayer, string)>();
        TcpListener listener;
        int nextIndex;

        public void Listen(int port)
        {
            listener = new TcpListener(IPAddress.Parse(Network.address), port);
            listener.Start();
            nextIndex = 0;
            var l = listener;
            new Thread(() =>
            {
                try { while (true) Open(++nextIndex, l.AcceptTcpClient()); }
                catch (SocketException) { } catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public NetworkConnectionError Connect(string host, int port)
        {
            var client = new TcpClient();
            try { client.Connect(host, port); }
            catch (SocketException) { client.Dispose(); return NetworkConnectionError.ConnectionFailed; }
            Open(0, client);
            Send(new NetworkPlayer(0), Message.Make("J"));
            return NetworkConnectionError.NoError;
        }

        void Open(int index, TcpClient client)
        {
            client.NoDelay = true;
            var p = new Peer { index = index, client = client, stream = client.GetStream() };
            lock (open) open[index] = p;
            new Thread(() => Read(p)) { IsBackground = true }.Start();
            p.pinger = new Timer(_ => Write(p, Message.Make("P", Stopwatch.GetTimestamp().ToString())), null, 0, 1000);
        }

        void Read(Peer p)
        {
            var from = new NetworkPlayer(p.index);
            try
            {
                var head = new byte[4];
                while (true)
                {
                    p.stream.ReadExactly(head);
                    var body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head)];
                    p.stream.ReadExactly(body);
                    var msg = Encoding.UTF8.GetString(body);
                    var f = Message.Parse(msg);
                    if ((string)f[0] == "P") Write(p, Message.Make("Q", f[1]));
                    else if ((string)f[0] == "Q") lock (p.pings) { p.pings.Add(Stopwatch.GetElapsedTime(long.Parse((string)f[1])).TotalMilliseconds); if (p.pings.Count > 10) p.pings.RemoveAt(0); }
                    else lock (open) if (open.TryGetValue(p.index, out var r) && r == p) inbox.Enqueue((from, msg));
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.IO.EndOfStreamException || e is ObjectDisposedException || e is SocketException) { }
            // The peer went away (not closed from here): the game hears it as that player leaving.
            bool lost;
            lock (open) lost = open.TryGetValue(p.index, out var q) && q == p && open.Remove(p.index);
            if (lost) { Shut(p); inbox.Enqueue((from, Message.Make("X"))); }
        }

        static void Write(Peer p, string message)
        {
            var body = Encoding.UTF8.GetBytes(message);
            var frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            body.CopyTo(frame, 4);
            try { lock (p) p.stream.Write(frame, 0, frame.Length); }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException) { }
        }

        static void Shut(Peer p) { p.pinger?.Dispose(); p.client.Close(); }

        public void Send(NetworkPlayer to, string message)
        {
            Peer p;
            lock (open) open.TryGetValue(to.index, out p);
            if (p != null) Write(p, message);
        }

        /// <summary>Taken one at a time, so what the game doesn't take (queue paused) stays queued.</summary>
        public IEnumerable<(NetworkPlayer from, string message)> Receive()
        {
            while (inbox.TryDequeue(out var m)) yield return m;
        }

        public void Close(NetworkPlayer player)
        {
            Peer p;
            lock (open) { open.TryGetValue(player.index, out p); open.Remove(player.index); }
            if (p != null) Shut(p);
        }

        public void Stop()
        {
            listener?.Stop(); listener = null;
            List<Peer> all;
            lock (open) { all = open.Values.ToList(); open.Clear(); }
            foreach (var p in all) Shut(p);
            inbox.Clear();
        }

        public int Ping(NetworkPlayer player)
        {
            Peer p;
            lock (open) open.TryGetValue(player.index, out p);
            if (p == null) return -1;
            lock (p.pings) return p.pings.Count == 0 ? -1 : (int)Math.Round(p.pings.Average());
        }
    }
}
