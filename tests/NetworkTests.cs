// The network stand-in's wire and relay rules: one peer runs here, the other is a raw TCP peer
// speaking the framed protocol (4-byte little-endian length, UTF-8 message).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class Talk : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every Talk instance; each test clears it before it starts.
    /// </summary>
    public static List<string> heard = new List<string>();
    /// <summary>
    /// Each entry is the text and the sender's number, so kept@0 was sent by the server itself.
    /// </summary>
    [RPC] void Said(string s, NetworkMessageInfo info) { heard.Add(s + "@" + info.sender); }
    void OnPlayerConnected(NetworkPlayer p) { heard.Add("joined " + p); }
    void OnConnectedToServer() { heard.Add("connected"); }
    void OnFailedToConnect(NetworkConnectionError e) { heard.Add("failed " + e); }
}

sealed class Wire : IDisposable
{
    readonly TcpClient tcp;
    readonly NetworkStream s;
    /// <summary>
    /// A read waits at most 5000 ms; Next tells these timeouts apart from a closed peer.
    /// </summary>
    public Wire(TcpClient tcp) { this.tcp = tcp; s = tcp.GetStream(); s.ReadTimeout = 5000; }
    /// <summary>
    /// J is the first frame a joining peer sends.
    /// </summary>
    public Wire(int port) : this(new TcpClient("127.0.0.1", port)) { Send("J"); }
    public void Send(params object[] f)
    {
        var b = Encoding.UTF8.GetBytes(Message.Make(f));
        var h = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(h, b.Length);
        // Each frame is a 4-byte little-endian length, then that many UTF-8 bytes of
        // Message.Make's text.
        s.Write(h); s.Write(b);
    }
    public object[] Next(params string[] kinds) { return Next(f => true, kinds); }
    /// <summary>The next message of one of these kinds that matches (pings answered, others skipped); null once the peer closed.</summary>
    public object[] Next(Func<object[], bool> which, params string[] kinds)
    {
        var h = new byte[4];
        // Keeps reading until a wanted frame comes; after each frame skipped or answered, the
        // assertion fails once 5 s have passed.
        for (var until = DateTime.Now.AddSeconds(5); ; Assert.True(DateTime.Now < until, "no " + string.Join("/", kinds)))
        {
            try { s.ReadExactly(h); }
            catch (IOException e) when ((e.InnerException as SocketException)?.SocketErrorCode != SocketError.TimedOut) { return null; }
            var b = new byte[BinaryPrimitives.ReadInt32LittleEndian(h)];
            s.ReadExactly(b);
            var f = Message.Parse(Encoding.UTF8.GetString(b));
            // P frames are pings, answered with Q and the same value; this answer is how the
            // server measures the ping read later.
            if ((string)f[0] == "P") try { Send("Q", f[1]); } catch (IOException) { } // (the peer may have closed)
            else if (kinds.Contains((string)f[0]) && which(f)) return f;
        }
    }
    public void Dispose() { tcp.Close(); }
}

public class NetworkTests
{
    static int FreePort() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }
    /// <summary>Lets the reader threads queue what the raw peer sent, then runs frames.</summary>
    static void Settle(HostSession host) { Thread.Sleep(200); host.Do("wait 0.1"); }
    /// <summary>
    /// The S frame whose second field is the given view id.
    /// </summary>
    static object[] State(Wire w, int view) { return w.Next(s => (int)s[1] == view, "S"); }
    /// <summary>
    /// The number is taken as the second space-separated word of the view ID's text.
    /// </summary>
    static int Id(NetworkView v) { return int.Parse(v.viewID.ToString().Split(' ')[1]); }
    static GameObject Raptor()
    {
        var g = new GameObject("Raptor");
        g.AddComponent<NetworkView>().observed = g.transform;
        // Kept through level loads, so it can still be instantiated after the client test loads
        // Multiplayer.
        UnityEngine.Object.DontDestroyOnLoad(g);
        return g;
    }
    static GameObject View(string name)
    {
        var g = new GameObject(name);
        // NetworkLevelLoad runs the level-load calls; Talk records what arrives.
        g.AddComponent<NetworkView>(); g.AddComponent<NetworkLevelLoad>(); g.AddComponent<Talk>();
        return g;
    }

    [Fact]
    public void ServerRelaysByModeReplaysBufferedAndDropsLeavers()
    {
        using var host = new HostSession();
        Talk.heard.Clear();
        var board = View("Board").networkView;
        board.observed = board.transform;
        board.transform.position = new Vector3(2, 0, 2);
        int id = Id(board), port = FreePort();
        var raptor = Raptor();
        Network.InitializeServer(3, port, false);
        // The buffered call is replayed to each peer that joins; the Others call made before
        // anyone joined reaches no one.
        board.RPC("Said", RPCMode.AllBuffered, "kept");
        board.RPC("Said", RPCMode.Others, "gone");
        var mine = (GameObject)Network.Instantiate(raptor, new Vector3(1, 0, 2), Quaternion.identity, 1);
        Assert.True(mine.networkView.isMine);

        using var a = new Wire(port);
        Settle(host);
        // W welcomes a peer with its number: 1 for the first, 2 for the next.
        Assert.Equal(1, a.Next("W")[1]);
        Assert.Equal("kept", a.Next("R", "I")[4]);
        var made = a.Next("R", "I");
        Assert.Equal(new object[] { "I", "Raptor", new Vector3(1, 0, 2), Quaternion.identity, 1, 0, Id(mine.networkView).ToString() }, made);

        // The newcomer's own raptor, then its position: mirrored at the server, not its own there.
        a.Send("I", "Raptor", new Vector3(5, 0, 5), Quaternion.identity, 1, 1, "200001");
        a.Send("S", 200001, new Vector3(6, 0, 6), Quaternion.identity);
        Settle(host);
        var copy = Engine.All.Single(g => g.networkView && Id(g.networkView) == 200001);
        Assert.False(copy.networkView.isMine);
        Assert.Equal(new Vector3(6, 0, 6), copy.transform.position);

        using var b = new Wire(port);
        Settle(host);
        Assert.Equal(2, b.Next("W")[1]);
        // The second peer gets both raptors: the server's, owner 0, then the first peer's, owner
        // 1.
        Assert.Equal(0, b.Next("I")[5]);
        Assert.Equal(1, b.Next("I")[5]);

        // F frames ask the server to forward a call by mode; both Others and All still run at the
        // server, and a plain R runs there only.
        a.Send("F", RPCMode.Others, Message.Make("R", id, "Said", 1, "others"));
        a.Send("F", RPCMode.All, Message.Make("R", id, "Said", 1, "all"));
        a.Send("R", id, "Said", 1, "server");
        a.Send("S", 200001, new Vector3(7, 0, 7), Quaternion.identity);
        Settle(host);
        board.RPC("Said", RPCMode.Others, "mark");
        // gone is missing because it was sent before anyone joined.
        Assert.Equal(new[] { "kept@0", "joined 1", "joined 2", "others@1", "all@1", "server@1" }, Talk.heard);
        Assert.Equal("mark", a.Next("R")[4]);
        Assert.Equal(new[] { "others", "all" }, new[] { b.Next("R")[4], b.Next("R")[4] });
        // The second peer gets the first peer's relayed raptor state.
        Assert.Equal(new Vector3(7, 0, 7), State(b, 200001)[2]);
        Assert.Equal("mark", b.Next("R")[4]);

        // The server times its pings; a leaver's raptor and buffered messages go (NetworkLevelLoad).
        Thread.Sleep(100);
        Assert.InRange(Network.GetAveragePing(Network.connections[0]), 0, 1000);
        a.Dispose();
        Settle(host);
        // When the first peer leaves, the second gets D for its raptor's view id, and the server's
        // copy is destroyed.
        Assert.Equal(200001, b.Next("D")[1]);
        Assert.False(copy);
        using var c = new Wire(port);
        Settle(host);
        Assert.Equal(0, c.Next("I")[5]);
        Assert.Equal(new Vector3(2, 0, 2), State(c, id)[2]);
        board.RPC("Said", RPCMode.Others, "mark");
        Assert.Equal("R", c.Next("I", "R")[0]);

        // Closing connection 2 from the server ends that socket: a Next with a kind that never
        // comes returns null, and only peer 3 remains.
        Network.CloseConnection(Network.connections.First(p => p.ToString() == "2"), true);
        Assert.Null(b.Next("none"));
        Assert.Equal(new[] { "3" }, Network.connections.Select(p => p.ToString()));
    }

    [Fact]
    public void ClientJoinsLoadsTheMapMirrorsTheHostAndLeavesWhenItGoes()
    {
        using var host = new HostSession();
        Talk.heard.Clear();
        Id(new GameObject("Sign").AddComponent<NetworkView>()); // a scene view first: the kept loader keeps its id through the load
        var loader = View("NetworkLevelLoad");
        Network.prefabs["Raptor"] = Raptor();
        int port = FreePort(), id = Id(loader.networkView);
        // With nothing listening, Connect returns ConnectionFailed, and OnFailedToConnect is heard
        // after a frame.
        Assert.Equal(NetworkConnectionError.ConnectionFailed, Network.Connect(Network.address, port));
        host.Do("wait 0.2");
        Assert.Equal(new[] { "failed ConnectionFailed" }, Talk.heard);

        var server = new TcpListener(IPAddress.Loopback, port);
        server.Start();
        Assert.Equal(NetworkConnectionError.NoError, Network.Connect(new HostData { ip = new[] { Network.address }, port = port }));
        using var h = new Wire(server.AcceptTcpClient());
        server.Stop();
        Assert.NotNull(h.Next("J"));
        // The welcome and the buffered level load; what follows waits until "Multiplayer" is loaded.
        h.Send("W", 1);
        h.Send("R", id, "LoadMapRPC", 0, 1);
        h.Send("I", "Raptor", new Vector3(3, 0, 3), Quaternion.identity, 1, 0, "100001");
        Settle(host);
        Assert.Equal("Multiplayer", Application.loadedLevelName);
        Assert.Contains("connected", Talk.heard);
        // The loader kept its view id through the load, so calls addressed to it still reach it.
        Assert.Equal(id, Id(loader.networkView));
        var other = GameObject.Find("Raptor(Clone)");
        Assert.False(other.networkView.isMine);
        // The raptor received from the host is owned by peer 0 and is not this client's.
        Assert.Equal("0", other.networkView.owner.ToString());

        var mine = (GameObject)Network.Instantiate(Network.prefabs["Raptor"], Vector3.zero, Quaternion.identity, 1);
        Assert.True(mine.networkView.isMine);
        var made = h.Next(f => (string)f[1] == "Raptor", "I"); // (after the spawned raptor's own messages)
        // This client's own raptor is owned by 1, the number the host welcomed it with.
        Assert.Equal(1, made[5]);
        mine.transform.position = new Vector3(4, 0, 4);
        h.Send("S", 100001, new Vector3(9, 0, 9), Quaternion.identity);
        loader.networkView.RPC("Said", RPCMode.All, "hi");
        Settle(host);
        Assert.Equal(new Vector3(9, 0, 9), other.transform.position);
        // An RPC sent with mode All goes to the host as an F frame carrying the mode and the call,
        // and it also runs locally as hi@1.
        Assert.Equal(new object[] { "F", (int)RPCMode.All, "sR", Id(loader.networkView), "Said", 1, "hi" }, h.Next(f => f.Length > 4 && (f[4] as string) == "Said", "F"));
        Assert.Equal(new object[] { "S", int.Parse((string)made[6]), new Vector3(4, 0, 4), Quaternion.identity }, State(h, int.Parse((string)made[6])));
        Assert.Contains("hi@1", Talk.heard);

        // Once the host's connection closes, the client is disconnected and loads Hub2.
        h.Dispose();
        Settle(host);
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
        Assert.Equal("Hub2", Application.loadedLevelName);
    }
}
