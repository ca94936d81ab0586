// Stand-in for the Unity engine: Network, the legacy networking. One process per player; only the
// connection crosses processes (a line protocol over TCP), no RPC or state does. Socket events are
// queued by background threads and delivered on the main thread in Update, at the start of a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public sealed class Network
    {
        // One hosting or connecting attempt; events of a closed session are dropped.
        private class Session
        {
            public TcpListener listener;
            public TcpClient client;
            public Dictionary<int, TcpClient> peers = new Dictionary<int, TcpClient>();
            public int nextPlayer = 1;
            public int limit;
            public bool closed;
        }

        private static Session session;
        private static ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
        private static NetworkPeerType peer = NetworkPeerType.Disconnected;
        private static int playerNumber = -1;
        private static List<NetworkPlayer> clients = new List<NetworkPlayer>();
        private static Dictionary<int, int> ports = new Dictionary<int, int>();
        private static int viewNumber;
        private static int limit;
        private static bool nat;

        private Network()
        {
        }

        public static bool isMessageQueueRunning { get; set; } = true;
        /// <summary>
        /// Only stored here, so nothing is sent on a timer, whereas in Unity it sets how many state
        /// updates go out each second.
        /// </summary>
        public static float sendRate { get; set; } = 15f;

        public static NetworkPlayer player { get { return new NetworkPlayer(playerNumber); } }
        public static NetworkPeerType peerType { get { return peer; } }
        public static bool isServer { get { return peer == NetworkPeerType.Server; } }
        public static bool isClient { get { return peer == NetworkPeerType.Client; } }
        /// <summary>
        /// This is the local Time.time here, whereas Unity's Network.time is a network clock kept
        /// in step across the connected peers.
        /// </summary>
        public static double time { get { return Time.time; } }
        public static int maxConnections { get { return limit; } set { limit = value; if (session != null) session.limit = value; } }
        internal static bool useNat { get { return nat; } }

        // The server: its connected clients; a client: the server.
        public static NetworkPlayer[] connections
        {
            get { return isClient ? new NetworkPlayer[] { new NetworkPlayer(0) } : clients.ToArray(); }
        }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peer != NetworkPeerType.Disconnected)
            {
                Debug.LogError("Failed to initialize network interface: already connected.");
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            }
            Session s = new Session();
            s.limit = connections;
            try
            {
                s.listener = new TcpListener(IPAddress.Any, listenPort);
                s.listener.Start();
            }
            catch (Exception e) when (e is SocketException || e is ArgumentOutOfRangeException)
            {
                Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            session = s;
            peer = NetworkPeerType.Server;
            playerNumber = 0;
            limit = connections;
            // The flag is only stored and read back through useNat, and no NAT punchthrough is
            // attempted, unlike Unity.
            nat = useNat;
            ports[0] = listenPort;
            Start(() => Accept(s));
            Post(s, () => Host.BroadcastAll("OnServerInitialized"));
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return Connect(new string[] { IP }, remotePort);
        }

        /// <summary>
        /// The password is ignored here, whereas in Unity a password that doesn't match the
        /// server's incomingPassword fails the connection with InvalidPassword.
        /// </summary>
        public static NetworkConnectionError Connect(string IP, int remotePort, string password)
        {
            return Connect(new string[] { IP }, remotePort);
        }

        /// <summary>
        /// The password is ignored here as well, unlike Unity.
        /// </summary>
        public static NetworkConnectionError Connect(string[] IPs, int remotePort, string password)
        {
            return Connect(IPs, remotePort);
        }

        public static NetworkConnectionError Connect(HostData hostData)
        {
            return Connect(hostData.ip, hostData.port);
        }

        // Starts connecting; OnConnectedToServer or OnFailedToConnect follow a few frames later.
        public static NetworkConnectionError Connect(string[] IPs, int remotePort)
        {
            if (peer != NetworkPeerType.Disconnected)
            {
                Debug.LogError("Failed to connect: already connected.");
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            }
            Session s = new Session();
            session = s;
            peer = NetworkPeerType.Connecting;
            Start(() => Join(s, IPs, remotePort));
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            bool wasConnected = isServer || isClient;
            Close();
            if (wasConnected)
            {
                Host.BroadcastAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
            }
        }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            Object copy = Object.Instantiate(prefab, position, rotation);
            GameObject go = copy is Component ? ((Component)copy).gameObject : (GameObject)copy;
            NetworkView[] views = go.GetComponentsInChildren<NetworkView>(true);
            foreach (NetworkView view in views)
            {
                view.viewID = AllocateViewID();
                view.group = group;
                view.networkInstantiated = true;
            }
            if (views.Length > 0)
            {
                NetworkMessageInfo info = new NetworkMessageInfo(player, time, views[0]);
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                {
                    Host.Invoke(c, "OnNetworkInstantiate", new object[] { info });
                }
            }
            return copy;
        }

        public static void Destroy(GameObject gameObject)
        {
            Object.Destroy(gameObject);
        }

        public static void Destroy(NetworkViewID viewID)
        {
            foreach (NetworkView view in Views())
            {
                if (view.viewID == viewID)
                {
                    Object.Destroy(view.gameObject);
                }
            }
        }

        // Destroys the objects that player made with Network.Instantiate.
        public static void DestroyPlayerObjects(NetworkPlayer playerID)
        {
            foreach (NetworkView view in Views())
            {
                if (view.networkInstantiated && view.owner == playerID)
                {
                    Object.Destroy(view.gameObject);
                }
            }
        }

        // No RPC is buffered here, so there is nothing to remove.
        public static void RemoveRPCs(NetworkPlayer playerID)
        {
        }

        public static void RemoveRPCs(NetworkPlayer playerID, int group)
        {
        }

        public static void RemoveRPCs(NetworkViewID viewID)
        {
        }

        /// <summary>
        /// Does nothing here, whereas in Unity it turns the sending of messages and RPCs for that
        /// group off or back on.
        /// </summary>
        public static void SetSendingEnabled(int group, bool enabled)
        {
        }

        /// <summary>
        /// Does nothing here, whereas in Unity it turns sending to that player's group off or back
        /// on.
        /// </summary>
        public static void SetSendingEnabled(NetworkPlayer player, int group, bool enabled)
        {
        }

        public static NetworkViewID AllocateViewID()
        {
            return new NetworkViewID(NextViewNumber(), playerNumber);
        }

        internal static int NextViewNumber()
        {
            return ++viewNumber;
        }

        internal static bool IsMine(NetworkPlayer owner)
        {
            return peer == NetworkPeerType.Disconnected || peer == NetworkPeerType.Connecting || owner.index == playerNumber;
        }

        internal static int PortOf(int index)
        {
            int port;
            return ports.TryGetValue(index, out port) ? port : 0;
        }

        // Called by the frame loop at the start of each frame: delivers the queued socket events.
        internal static void Update()
        {
            Action action;
            while (isMessageQueueRunning && events.TryDequeue(out action))
            {
                action();
            }
        }

        internal static void Reset()
        {
            Close();
            events.Clear();
            isMessageQueueRunning = true;
            sendRate = 15f;
            viewNumber = 0;
            limit = 0;
            nat = false;
            MasterServer.Reset();
        }

        internal static void Post(Action action)
        {
            events.Enqueue(action);
        }

        // Calls the [RPC] methods of that name on the component (public or private, on its type or a base);
        // a trailing NetworkMessageInfo parameter gets info. True if the component has such a method.
        internal static bool CallRPC(Component c, string name, object[] args, NetworkMessageInfo info)
        {
            object[] withInfo = new object[args.Length + 1];
            args.CopyTo(withInfo, 0);
            withInfo[args.Length] = info;
            foreach (MethodInfo m in Host.Methods(c.GetType(), name))
            {
                object[] fitted;
                if (m.IsDefined(typeof(RPC), true) && (Host.Fit(m, withInfo, out fitted) || Host.Fit(m, args, out fitted)))
                {
                    try
                    {
                        m.Invoke(c, fitted);
                    }
                    catch (TargetInvocationException e)
                    {
                        Host.LogException(e.InnerException);
                    }
                    return true;
                }
            }
            return false;
        }

        private static List<NetworkView> Views()
        {
            List<NetworkView> views = new List<NetworkView>();
            foreach (GameObject go in Host.SceneObjects())
            {
                foreach (Component c in go.GetComponents(typeof(NetworkView)))
                {
                    views.Add((NetworkView)c);
                }
            }
            return views;
        }

        private static void Close()
        {
            Session s = session;
            session = null;
            if (s != null)
            {
                lock (s)
                {
                    s.closed = true;
                    if (s.listener != null)
                    {
                        s.listener.Stop();
                    }
                    foreach (TcpClient c in s.peers.Values)
                    {
                        Send(c, "BYE");
                        c.Close();
                    }
                    if (s.client != null)
                    {
                        s.client.Close();
                    }
                }
            }
            MasterServer.UnregisterHost();
            peer = NetworkPeerType.Disconnected;
            playerNumber = -1;
            clients.Clear();
            ports.Clear();
        }

        private static void Post(Session s, Action action)
        {
            events.Enqueue(() =>
            {
                if (session == s)
                {
                    action();
                }
            });
        }

        private static void Start(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Send(TcpClient c, string line)
        {
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
                c.GetStream().Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
            }
        }

        private static string ReadLine(StreamReader reader)
        {
            try
            {
                return reader.ReadLine();
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Server thread: takes connections, tells each client its player number ("WELCOME n", or "FULL").
        private static void Accept(Session s)
        {
            while (true)
            {
                TcpClient c;
                try
                {
                    c = s.listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                int number;
                lock (s)
                {
                    if (s.closed)
                    {
                        c.Close();
                        return;
                    }
                    if (s.peers.Count >= s.limit)
                    {
                        Send(c, "FULL");
                        c.Close();
                        continue;
                    }
                    number = s.nextPlayer++;
                    s.peers[number] = c;
                }
                Send(c, "WELCOME " + number);
                int port = ((IPEndPoint)c.Client.RemoteEndPoint).Port;
                Post(s, () => PlayerConnected(number, port));
                Start(() =>
                {
                    StreamReader reader = new StreamReader(c.GetStream(), Encoding.ASCII);
                    while (ReadLine(reader) != null)
                    {
                    }
                    lock (s)
                    {
                        s.peers.Remove(number);
                    }
                    c.Close();
                    Post(s, () => PlayerDisconnected(number));
                });
            }
        }

        // Client thread: connects to the first address that answers, waits for the player number, then
        // watches the connection until the server says "BYE" or it drops.
        private static void Join(Session s, string[] ips, int port)
        {
            TcpClient c = null;
            foreach (string ip in ips ?? new string[0])
            {
                try
                {
                    c = new TcpClient();
                    c.Connect(ip, port);
                    break;
                }
                catch (Exception)
                {
                    c.Close();
                    c = null;
                }
            }
            lock (s)
            {
                if (s.closed)
                {
                    if (c != null)
                    {
                        c.Close();
                    }
                    return;
                }
                s.client = c;
            }
            if (c == null)
            {
                Post(s, () => Failed(NetworkConnectionError.ConnectionFailed));
                return;
            }
            StreamReader reader = new StreamReader(c.GetStream(), Encoding.ASCII);
            string line = ReadLine(reader);
            if (line == null || !line.StartsWith("WELCOME "))
            {
                Post(s, () => Failed(line == "FULL" ? NetworkConnectionError.TooManyConnectedPlayers : NetworkConnectionError.ConnectionFailed));
                return;
            }
            int number = int.Parse(line.Substring(8), CultureInfo.InvariantCulture);
            int localPort = ((IPEndPoint)c.Client.LocalEndPoint).Port;
            Post(s, () => Connected(number, localPort, port));
            while ((line = ReadLine(reader)) != null && line != "BYE")
            {
            }
            NetworkDisconnection reason = line == "BYE" ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection;
            Post(s, () => Dropped(reason));
        }

        private static void PlayerConnected(int number, int port)
        {
            NetworkPlayer p = new NetworkPlayer(number);
            clients.Add(p);
            ports[number] = port;
            MasterServer.UpdateHost();
            Host.BroadcastAll("OnPlayerConnected", p);
        }

        private static void PlayerDisconnected(int number)
        {
            NetworkPlayer p = new NetworkPlayer(number);
            clients.Remove(p);
            MasterServer.UpdateHost();
            Host.BroadcastAll("OnPlayerDisconnected", p);
        }

        private static void Connected(int number, int localPort, int serverPort)
        {
            peer = NetworkPeerType.Client;
            playerNumber = number;
            ports[number] = localPort;
            ports[0] = serverPort;
            Host.BroadcastAll("OnConnectedToServer");
        }

        private static void Failed(NetworkConnectionError error)
        {
            Close();
            Host.BroadcastAll("OnFailedToConnect", error);
        }

        private static void Dropped(NetworkDisconnection reason)
        {
            Close();
            Host.BroadcastAll("OnDisconnectedFromServer", reason);
        }
    }
}
