// Stand-in for the Unity engine: HostData, one game server in the master server's host list.
namespace UnityEngine
{
    public sealed class HostData
    {
        public bool useNat { get; set; }
        public string gameType { get; set; }
        public string gameName { get; set; }
        public int connectedPlayers { get; set; }
        public int playerLimit { get; set; }
        public string[] ip { get; set; }
        public int port { get; set; }
        public string comment { get; set; }
    }
}
