// Stand-in for the Unity engine: NetworkPlayer, a player number (0 is the server).
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        private int number;

        internal NetworkPlayer(int index)
        {
            number = index;
        }

        public int index { get { return number; } }
        /// <summary>
        /// This is always the loopback address here, whereas Unity gives the player's actual IP
        /// address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
        public int port { get { return Network.PortOf(number); } }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.number == b.number; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.number != b.number; }
        public override bool Equals(object other) { return other is NetworkPlayer && ((NetworkPlayer)other).number == number; }
        public override int GetHashCode() { return number; }
        public override string ToString() { return number.ToString(); }
    }
}
