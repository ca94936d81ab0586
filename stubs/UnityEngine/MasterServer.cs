// Stand-in for the Unity engine: MasterServer, the list of hosted games. The list is one file in the temp
// folder shared by every process on this machine, a line a host; entries of dead processes are dropped.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public sealed class MasterServer
    {
        private static string registeredType;
        private static string registeredName;
        private static string registeredComment;
        private static HostData[] hosts = new HostData[0];

        private MasterServer()
        {
        }

        public static string ipAddress { get; set; } = "127.0.0.1";
        public static int port { get; set; } = 23466;

        internal static string FilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "unity-standin-master-server.txt"); }
        }

        public static void RegisterHost(string gameTypeName, string gameName)
        {
            RegisterHost(gameTypeName, gameName, string.Empty);
        }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer)
            {
                Debug.LogError("It's not possible to register a host until it is running as a server.");
                return;
            }
            registeredType = gameTypeName;
            registeredName = gameName;
            registeredComment = comment;
            UpdateHost();
            Network.Post(() => Host.BroadcastAll("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded));
        }

        public static void UnregisterHost()
        {
            if (registeredType != null)
            {
                registeredType = null;
                Rewrite(true, null);
            }
        }

        public static void RequestHostList(string gameTypeName)
        {
            List<HostData> found = new List<HostData>();
            foreach (string[] f in Rewrite(false, null))
            {
                if (f[1] == gameTypeName)
                {
                    HostData h = new HostData();
                    h.gameType = f[1];
                    h.gameName = f[2];
                    h.comment = f[3];
                    h.ip = new string[] { f[4] };
                    h.port = int.Parse(f[5], CultureInfo.InvariantCulture);
                    h.connectedPlayers = int.Parse(f[6], CultureInfo.InvariantCulture);
                    h.playerLimit = int.Parse(f[7], CultureInfo.InvariantCulture);
                    h.useNat = f[8] == "1";
                    found.Add(h);
                }
            }
            hosts = found.ToArray();
            Network.Post(() => Host.BroadcastAll("OnMasterServerEvent", MasterServerEvent.HostListReceived));
        }

        public static HostData[] PollHostList()
        {
            return hosts;
        }

        public static void ClearHostList()
        {
            hosts = new HostData[0];
        }

        // Writes this server's entry again (players come and go).
        internal static void UpdateHost()
        {
            if (registeredType == null)
            {
                return;
            }
            string[] f = new string[]
            {
                Environment.ProcessId.ToString(CultureInfo.InvariantCulture), registeredType, registeredName,
                registeredComment, "127.0.0.1", Network.player.port.ToString(CultureInfo.InvariantCulture),
                (Network.connections.Length + 1).ToString(CultureInfo.InvariantCulture),
                (Network.maxConnections + 1).ToString(CultureInfo.InvariantCulture), Network.useNat ? "1" : "0"
            };
            for (int i = 0; i < f.Length; i++)
            {
                f[i] = (f[i] ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
            }
            Rewrite(true, string.Join("\t", f));
        }

        internal static void Reset()
        {
            UnregisterHost();
            hosts = new HostData[0];
        }

        // Under an exclusive lock of the file: drops entries of dead processes and, if own, this process's
        // entry (adding ownLine if given); returns the remaining entries' fields.
        private static List<string[]> Rewrite(bool own, string ownLine)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (FileStream file = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        List<string> lines = new List<string>();
                        List<string[]> entries = new List<string[]>();
                        StreamReader reader = new StreamReader(file);
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] f = line.Split('\t');
                            int pid;
                            if (f.Length == 9 && int.TryParse(f[0], out pid) && IsAlive(pid) && !(own && pid == Environment.ProcessId))
                            {
                                lines.Add(line);
                                entries.Add(f);
                            }
                        }
                        if (ownLine != null)
                        {
                            lines.Add(ownLine);
                            entries.Add(ownLine.Split('\t'));
                        }
                        file.SetLength(0);
                        StreamWriter writer = new StreamWriter(file);
                        foreach (string l in lines)
                        {
                            writer.Write(l + "\n");
                        }
                        writer.Flush();
                        return entries;
                    }
                }
                catch (IOException)
                {
                    if (attempt >= 100)
                    {
                        throw;
                    }
                    Thread.Sleep(10);
                }
            }
        }

        private static bool IsAlive(int pid)
        {
            try
            {
                return !Process.GetProcessById(pid).HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
