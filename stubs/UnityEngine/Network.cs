// Stand-in for the Unity engine (not the engine itself): the built-in networking and the master
// server client. RPCs are called by name on [RPC] methods; buffered ones are kept for newcomers.
// Every address the game names is replaced by a setting pointing at this machine; ports are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Peer state is held in static fields of Network. Views are found by id in one table, and
    /// Message writes and reads every exchange as tagged text fields. Each frame, Poll hands what
    /// the transport received to Receive and sends the positions of owned views. The server relays
    /// client messages and replays its buffered list to each client that joins. MasterServer posts
    /// and fetches the host list as HTTP requests.
    /// </summary>
    public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15
    }
    public enum ConnectionTesterStatus
    {
        Error = -2, Undetermined = -1, PublicIPIsConnectable = 2, PublicIPPortBlocked = 3,
        PublicIPNoServerStarted = 4, LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6, NATpunchthroughFullCone = 7,
        NATpunchthroughAddressRestrictedCone = 8
    }
    public enum MasterServerEvent { RegistrationFailedGameName, RegistrationFailedGameType, RegistrationFailedNoServer, RegistrationSucceeded, HostListReceived }

    public struct NetworkPlayer
    {
        internal int index;
        internal NetworkPlayer(int index) { this.index = index; }
        public string ipAddress { get { return Network.address; } }
        public string externalIP { get { return Network.address; } }
        public override string ToString() { return index.ToString(); }
        public override bool Equals(object o) { return o is NetworkPlayer p && p.index == index; }
        public override int GetHashCode() { return index; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
    }

    public struct NetworkViewID
    {
        internal int id;
        internal int ownerIndex;
        public NetworkPlayer owner { get { return new NetworkPlayer(ownerIndex); } }
        public bool isMine { get { return ownerIndex == Network.player.index; } }
        public override string ToString() { return "ViewID " + id + " (" + ownerIndex + ")"; }
        public override bool Equals(object o) { return o is NetworkViewID v && v.id == id; }
        public override int GetHashCode() { return id; }
    }

    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender;
        public double timestamp;
        public NetworkView networkView;
    }

    public class HostData
    {
        public string gameType, gameName, comment = "", guid;
        public string[] ip = new string[0];
        public int port, connectedPlayers, playerLimit;
        public bool passwordProtected;
    }

    public class NetworkView : Behaviour
    {
        internal NetworkViewID id;
        public int group;
        public Component observed;
        public NetworkViewID viewID { get { if (id.id == 0) id = Network.AllocateSceneID(this); return id; } set { id = value; } }
        public bool isMine { get { return viewID.isMine; } }
        public NetworkPlayer owner { get { return viewID.owner; } }
        public void RPC(string name, RPCMode mode, params object[] args) { Network.SendRPC(this, name, mode, args); }
    }

    /// <summary>The wire between peers: the local network keeps none; a transport sends to real peers.</summary>
    public interface INetworkTransport
    {
        void Listen(int port);
        NetworkConnectionError Connect(string host, int port);
        void Send(NetworkPlayer to, string message);
        IEnumerable<(NetworkPlayer from, string message)> Receive();
        void Close(NetworkPlayer player);
        void Stop();
        int Ping(NetworkPlayer player);
    }

    public static class Network
    {
        /// <summary>The address every address the code names stands for (a setting; this machine by default).</summary>
        public static string address = Environment.GetEnvironmentVariable("GAME_HOST") ?? "127.0.0.1";
        public static INetworkTransport transport = new TcpTransport();
        public static NetworkPeerType peerType = NetworkPeerType.Disconnected;
        public static NetworkPlayer player;
        public static int sendRate = 15, maxConnections, listenPort;
        public static string natFacilitatorIP = "";
        public static int natFacilitatorPort;
        public static bool isMessageQueueRunning = true, useNat;
        public static string incomingPassword = "";
        internal static List<NetworkPlayer> peers = new List<NetworkPlayer>();
        static int levelPrefix, nextSceneID = 1, nextAllocated;
        static Dictionary<int, NetworkView> views = new Dictionary<int, NetworkView>();
        static List<(int group, int owner, string message)> buffered = new List<(int, int, string)>();

        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        public static NetworkPlayer[] connections { get { return peers.ToArray(); } }
        /// <summary>
        /// This is local time since startup, not a clock shared with the server as Unity's
        /// Network.time is.
        /// </summary>
        public static double time { get { return Time.realtimeSinceStartup; } }

        internal static NetworkViewID AllocateSceneID(NetworkView v)
        {
            var id = new NetworkViewID { id = nextSceneID++, ownerIndex = 0 };
            views[id.id] = v;
            return id;
        }
        public static NetworkViewID AllocateViewID()
        {
            return new NetworkViewID { id = 100000 * (player.index + 1) + ++nextAllocated, ownerIndex = player.index };
        }
        internal static void Forget(NetworkView v) { if (v.id.id != 0 && views.TryGetValue(v.id.id, out var k) && k == v) views.Remove(v.id.id); }
        internal static void Reset()
        {
            transport?.Stop(); peerType = NetworkPeerType.Disconnected; player = new NetworkPlayer(0);
            peers.Clear(); views.Clear(); buffered.Clear(); nextSceneID = 1; nextAllocated = 0; isMessageQueueRunning = true;
            MasterServer.Reset();
        }
        /// <summary>Scene views get their ids in the order the scene makes them, the same at every peer; views kept from the last scene keep theirs.</summary>
        public static void SceneLoaded()
        {
            var all = Engine.All.SelectMany(g => g.components.OfType<NetworkView>()).Where(v => v.id.id < 100000).ToList();
            bool Kept(NetworkView v) { return v.id.id != 0 && v.transform.root.gameObject.kept; }
            nextSceneID = 1 + all.Where(Kept).Select(v => v.id.id).DefaultIfEmpty(0).Max();
            foreach (var v in all.Where(v => !Kept(v))) { Forget(v); v.id = default; var _ = v.viewID; }
        }

        public static NetworkConnectionError InitializeServer(int connections, int port, bool useNat)
        {
            maxConnections = connections; listenPort = port; Network.useNat = useNat;
            peerType = NetworkPeerType.Server;
            player = new NetworkPlayer(0);
            transport?.Listen(port);
            Engine.Log("Network: server on port " + port);
            Engine.SendToAll("OnServerInitialized");
            // This stub always returns NoError, unlike Unity, which returns an error when the
            // server cannot be started, for instance when the port is already taken.
            return NetworkConnectionError.NoError;
        }
        public static NetworkConnectionError Connect(HostData host) { return Connect(host.ip.FirstOrDefault() ?? address, host.port); }
        public static NetworkConnectionError Connect(string ip, int port) { return Connect(ip, port, ""); }
        public static NetworkConnectionError Connect(string ip, int port, string password)
        {
            // The password is not read here, whereas in Unity a server with an incoming password
            // refuses a client whose password differs.
            Engine.Log("Network: connect to port " + port);
            var error = transport == null ? NetworkConnectionError.ConnectionFailed : transport.Connect(address, port);
            if (error != NetworkConnectionError.NoError)
                Engine.Later(0.1f, () => Engine.SendToAll("OnFailedToConnect", error));
            else peerType = NetworkPeerType.Connecting;
            return error;
        }
        public static void Disconnect() { Disconnect(200); }
        public static void Disconnect(int timeout)
        {
            // The timeout argument is ignored in this stub, while Unity uses it as the time
            // allowed for telling the connections before it closes.
            if (peerType == NetworkPeerType.Disconnected) return;
            transport?.Stop();
            peers.Clear(); buffered.Clear();
            peerType = NetworkPeerType.Disconnected;
            Engine.Log("Network: disconnected");
            Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }
        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
            // This stub never reads sendDisconnectionNotification, whereas in Unity it decides
            // whether the closed player is told.
            transport?.Close(target);
            Dropped(target);
        }
        internal static void Dropped(NetworkPlayer p)
        {
            if (!peers.Remove(p)) return;
            if (isServer) Engine.SendToAll("OnPlayerDisconnected", p);
            else { peerType = NetworkPeerType.Disconnected; Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection); }
        }
        public static int GetAveragePing(NetworkPlayer p) { return transport == null ? 0 : transport.Ping(p); }
        /// <summary>
        /// The prefix is stored but never applied to view ids or messages, unlike Unity, which
        /// drops messages sent under a different prefix.
        /// </summary>
        public static void SetLevelPrefix(int prefix) { levelPrefix = prefix; }
        /// <summary>
        /// The body is empty, so sending stays on for every group, unlike Unity, which stops
        /// sending a disabled group's RPCs and state updates.
        /// </summary>
        public static void SetSendingEnabled(int group, bool enabled) { }
        /// <summary>
        /// A fixed result comes back at once, while Unity runs a real test and reports Undetermined
        /// until the test finishes.
        /// </summary>
        public static ConnectionTesterStatus TestConnection(bool forceTest) { return ConnectionTesterStatus.PublicIPIsConnectable; }
        /// <summary>
        /// The value is fixed here whatever the actual NAT is, while Unity reports the result of a
        /// real test.
        /// </summary>
        public static ConnectionTesterStatus TestConnectionNAT() { return ConnectionTesterStatus.NATpunchthroughFullCone; }

        public static void RemoveRPCs(NetworkPlayer p) { buffered.RemoveAll(b => b.owner == p.index); }
        public static void RemoveRPCsInGroup(int group) { buffered.RemoveAll(b => b.group == group); }
        public static void DestroyPlayerObjects(NetworkPlayer p)
        {
            foreach (var v in views.Values.Where(v => v.id.ownerIndex == p.index && v.id.id >= 100000).ToList()) Destroy(v.viewID);
        }
        public static void Destroy(NetworkViewID id)
        {
            if (views.TryGetValue(id.id, out var v)) { Object.Destroy(v.gameObject); views.Remove(id.id); }
            Broadcast(Message.Make("D", id.id), -1);
        }

        /// <summary>Prefabs by name, so a peer can make what another instantiated.</summary>
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            var g = (GameObject)(prefab is Component c ? c.gameObject : prefab);
            prefabs[g.name] = g;
            var ids = g.GetComponentsInChildren(typeof(NetworkView)).Select(_ => AllocateViewID()).ToArray();
            var copy = Engine.Instantiate(g, position, rotation, ids);
            var msg = Message.Make("I", g.name, position, rotation, group, player.index, string.Join(",", ids.Select(i => i.id)));
            if (peerType != NetworkPeerType.Disconnected) { buffered.Add((group, player.index, msg)); Broadcast(msg, -1); }
            return copy;
        }
        internal static void Assign(NetworkView v, NetworkViewID id) { v.id = id; views[id.id] = v; }

        internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args)
        {
            var msg = Message.Make("R", view.viewID.id, name, player.index, args);
            bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && peerType != NetworkPeerType.Client;
            if ((mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) && peerType != NetworkPeerType.Client) buffered.Add((view.group, player.index, msg));
            if (peerType != NetworkPeerType.Disconnected)
            {
                if (mode == RPCMode.Server) { if (isClient) Send(new NetworkPlayer(0), msg); }
                else if (isServer) Broadcast(msg, -1);
                else Send(new NetworkPlayer(0), Message.Make("F", (int)mode, msg));
            }
            if (!local) Engine.Log("RPC to " + mode + ": " + name + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
            if (peerType == NetworkPeerType.Disconnected && mode != RPCMode.All && mode != RPCMode.AllBuffered && mode != RPCMode.Server) return;
            if (local) Invoke(view, name, args, player);
        }
        static void Send(NetworkPlayer to, string msg) { transport?.Send(to, msg); }
        static void Broadcast(string msg, int except) { foreach (var p in peers.ToList()) if (p.index != except) Send(p, msg); }

        /// <summary>Calls an [RPC] method by name on the view's object, with NetworkMessageInfo if it takes one.</summary>
        internal static void Invoke(NetworkView view, string name, object[] args, NetworkPlayer sender)
        {
            if (!view || !view.gameObject) return;
            Engine.Log("RPC: " + name + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
            foreach (var c in view.gameObject.components.OfType<MonoBehaviour>().ToList())
                foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name && m.GetCustomAttribute<RPC>() != null))
                {
                    var ps = m.GetParameters();
                    var call = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                        call[i] = ps[i].ParameterType == typeof(NetworkMessageInfo) ? new NetworkMessageInfo { sender = sender, timestamp = time, networkView = view } : Engine.Convert(i < args.Length ? args[i] : null, ps[i].ParameterType);
                    object result;
                    try { result = m.Invoke(c, call); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); continue; }
                    if (result is System.Collections.IEnumerator it) Engine.StartCoroutine(c, it, name);
                    return;
                }
        }

        /// <summary>Each frame: messages from peers, and the owners' positions sent to the others.</summary>
        internal static void Poll()
        {
            if (transport == null) return;
            if (isMessageQueueRunning) foreach (var (from, msg) in transport.Receive()) { Receive(from, msg); if (!isMessageQueueRunning) break; }
            if (peerType != NetworkPeerType.Disconnected && Engine.frameCount % Math.Max(1, 50 / Math.Max(1, sendRate)) == 0)
                foreach (var v in views.Values.Where(v => v && v.isMine && v.observed is Transform).ToList())
                {
                    var t = v.transform;
                    var msg = Message.Make("S", v.id.id, t.position, t.rotation);
                    if (isServer) Broadcast(msg, -1); else Send(new NetworkPlayer(0), msg);
                }
        }
        /// <summary>One message from a peer (the transport calls it with what arrived).</summary>
        public static void Receive(NetworkPlayer from, string msg)
        {
            var f = Message.Parse(msg);
            switch ((string)f[0])
            {
                case "W": // welcome: the server gives the newcomer its number
                    player = new NetworkPlayer((int)f[1]); peerType = NetworkPeerType.Client;
                    if (!peers.Contains(from)) peers.Add(from);
                    Engine.SendToAll("OnConnectedToServer");
                    break;
                case "J": // a client joined (server side)
                    if (!peers.Contains(from)) peers.Add(from);
                    Send(from, Message.Make("W", from.index));
                    foreach (var b in buffered.ToList()) Send(from, b.message);
                    Engine.SendToAll("OnPlayerConnected", from);
                    break;
                case "F": // a client's RPC for others: run here if the mode says so and relay
                    var inner = msg.Split('\u001f', 3)[2].Substring(1); // the inner message whole
                    var mode = (RPCMode)(int)f[1];
                    if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) buffered.Add((0, from.index, inner));
                    Broadcast(inner, from.index);
                    Receive(from, inner);
                    break;
                case "R":
                    if (views.TryGetValue((int)f[1], out var view)) Invoke(view, (string)f[2], f.Skip(4).ToArray(), new NetworkPlayer((int)f[3]));
                    break;
                case "I":
                    GameObject prefab;
                    if (!prefabs.TryGetValue((string)f[1], out prefab)) break;
                    var ids = ((string)f[6]).Split(',').Select(s => new NetworkViewID { id = int.Parse(s), ownerIndex = (int)f[5] }).ToArray();
                    if (ids.Any(i => views.ContainsKey(i.id))) break;
                    Engine.Instantiate(prefab, (Vector3)f[2], (Quaternion)f[3], ids);
                    if (isServer) { buffered.Add(((int)f[4], (int)f[5], msg)); Broadcast(msg, from.index); }
                    break;
                case "S":
                    if (views.TryGetValue((int)f[1], out var sv) && sv) { sv.transform.position = (Vector3)f[2]; sv.transform.rotation = (Quaternion)f[3]; }
                    if (isServer) Broadcast(msg, from.index);
                    break;
                case "D":
                    if (views.TryGetValue((int)f[1], out var dv)) { if (dv) Object.Destroy(dv.gameObject); views.Remove((int)f[1]); }
                    if (isServer) Broadcast(msg, from.index);
                    break;
                case "X": Dropped(from); break;
            }
        }
    }

    /// <summary>Network messages as text: fields joined by a separator, each tagged with its type.</summary>
    public static class Message
    {
        const char Sep = '\u001f';
        public static string Make(params object[] fields)
        {
            var parts = new List<string>();
            foreach (var f in fields)
            {
                if (f is object[] arr) { foreach (var a in arr) parts.Add(Field(a)); } else parts.Add(Field(f));
            }
            return string.Join(Sep, parts);
        }
        static string F(float v) { return v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        static string Field(object f)
        {
            switch (f)
            {
                case null: return "n";
                case int i: return "i" + i;
                case float v: return "f" + F(v);
                case bool b: return "b" + (b ? 1 : 0);
                case string s: return "s" + s;
                case Vector3 v: return "v" + F(v.x) + " " + F(v.y) + " " + F(v.z);
                case Quaternion q: return "q" + F(q.x) + " " + F(q.y) + " " + F(q.z) + " " + F(q.w);
                case NetworkPlayer p: return "p" + p.index;
                case NetworkViewID id: return "d" + id.id + " " + id.ownerIndex;
                case Enum e: return "i" + System.Convert.ToInt32(e);
                default: return "s" + f;
            }
        }
        public static object[] Parse(string msg)
        {
            return msg.Split(Sep).Select(p =>
            {
                string v = p.Substring(1);
                float Fl(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
                switch (p[0])
                {
                    case 'i': return int.Parse(v);
                    case 'f': return Fl(v);
                    case 'b': return v == "1";
                    case 'v': { var a = v.Split(' '); return new Vector3(Fl(a[0]), Fl(a[1]), Fl(a[2])); }
                    case 'q': { var a = v.Split(' '); return new Quaternion(Fl(a[0]), Fl(a[1]), Fl(a[2]), Fl(a[3])); }
                    case 'p': return new NetworkPlayer(int.Parse(v));
                    case 'd': { var a = v.Split(' '); return new NetworkViewID { id = int.Parse(a[0]), ownerIndex = int.Parse(a[1]) }; }
                    case 'n': return null;
                    default: return (object)v;
                }
            }).ToArray();
        }
    }

    /// <summary>The master server's host list, kept by the servers' stand-in over HTTP.</summary>
    public static class MasterServer
    {
        public static string ipAddress = "", gameType = "";
        public static int port;
        static HostData[] hosts = new HostData[0];
        static string registeredGuid;
        static string Url(string path) { return WWW.ServersAddress.TrimEnd('/') + "/MasterServer/" + path; }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            gameType = gameTypeName;
            registeredGuid = registeredGuid ?? Guid.NewGuid().ToString("N");
            var form = new WWWForm();
            form.AddField("guid", registeredGuid); form.AddField("gameType", gameTypeName); form.AddField("gameName", gameName);
            form.AddField("comment", comment); form.AddField("ip", Network.address); form.AddField("port", Network.listenPort);
            form.AddField("connectedPlayers", Network.connections.Length + 1); form.AddField("playerLimit", Network.maxConnections + 1);
            form.AddField("passwordProtected", Network.incomingPassword == "" ? 0 : 1);
            // Nothing reports back afterwards and no OnMasterServerEvent follows, unlike Unity,
            // which sends RegistrationSucceeded or a failure event.
            new WWW(Url("register"), form);
            Engine.Log("MasterServer: registered " + gameName);
        }
        public static void UnregisterHost()
        {
            if (registeredGuid == null) return;
            var form = new WWWForm();
            form.AddField("guid", registeredGuid);
            new WWW(Url("unregister"), form);
            registeredGuid = null;
        }
        public static void RequestHostList(string gameTypeName)
        {
            var www = new WWW(Url("list?gameType=" + Uri.EscapeDataString(gameTypeName)));
            www.OnDone(() =>
            {
                if (!string.IsNullOrEmpty(www.error)) { Engine.SendToAll("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed); return; }
                hosts = www.text.Split('\n').Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).Where(p => p.Length >= 9).Select(p => new HostData
                {
                    guid = p[0], gameType = p[1], gameName = p[2], comment = p[3], ip = new[] { p[4] }, port = int.Parse(p[5]),
                    connectedPlayers = int.Parse(p[6]), playerLimit = int.Parse(p[7]), passwordProtected = p[8] == "1"
                }).ToArray();
                Engine.SendToAll("OnMasterServerEvent", MasterServerEvent.HostListReceived);
            });
        }
        public static HostData[] PollHostList() { return hosts; }
        public static void ClearHostList() { hosts = new HostData[0]; }
        internal static void Reset() { hosts = new HostData[0]; registeredGuid = null; }
    }
}
