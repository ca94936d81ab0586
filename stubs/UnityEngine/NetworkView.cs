// Stand-in for the Unity engine: NetworkView, a GameObject's network identity; RPCs run the [RPC] methods
// of its GameObject when the mode reaches this process (no other copy lives here).
namespace UnityEngine
{
    public sealed class NetworkView : Behaviour
    {
        public Component observed;
        public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
        private NetworkViewID id;
        private int viewGroup;
        internal bool networkInstantiated;

        // Scene views belong to the server; Network.Instantiate gives its copies new owners afterwards.
        private void Awake()
        {
            id = new NetworkViewID(Network.NextViewNumber(), 0);
        }

        public NetworkViewID viewID { get { return id; } set { id = value; } }
        public bool isMine { get { return id.isMine; } }
        public NetworkPlayer owner { get { return id.owner; } }
        public int group { get { return viewGroup; } set { viewGroup = value; } }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer))
            {
                Call(name, args);
            }
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (target == Network.player)
            {
                Call(name, args);
            }
        }

        private void Call(string name, object[] args)
        {
            NetworkMessageInfo info = new NetworkMessageInfo(Network.player, Network.time, this);
            bool found = false;
            foreach (Component c in GetComponents(typeof(Component)))
            {
                if (c != null && Network.CallRPC(c, name, args ?? new object[] { null }, info))
                {
                    found = true;
                }
            }
            if (!found)
            {
                Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
            }
        }
    }
}
