// Stand-in for the Unity engine: NetworkViewID, a NetworkView's id and the player who owns it.
namespace UnityEngine
{
    public struct NetworkViewID
    {
        private int id;
        private int ownerIndex;

        internal NetworkViewID(int id, int owner)
        {
            this.id = id;
            ownerIndex = owner;
        }

        public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
        public NetworkPlayer owner { get { return new NetworkPlayer(ownerIndex); } }
        public bool isMine { get { return Network.IsMine(owner); } }

        public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id && a.ownerIndex == b.ownerIndex; }
        public static bool operator !=(NetworkViewID a, NetworkViewID b) { return !(a == b); }
        public override bool Equals(object other) { return other is NetworkViewID && (NetworkViewID)other == this; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return "AllocatedID: " + id; }
    }
}
