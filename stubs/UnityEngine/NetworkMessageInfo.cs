// Stand-in for the Unity engine: NetworkMessageInfo, who sent an RPC or instantiation, and when.
namespace UnityEngine
{
    public struct NetworkMessageInfo
    {
        private NetworkPlayer from;
        private double time;
        private NetworkView view;

        internal NetworkMessageInfo(NetworkPlayer sender, double timestamp, NetworkView networkView)
        {
            from = sender;
            time = timestamp;
            view = networkView;
        }

        public NetworkPlayer sender { get { return from; } }
        public double timestamp { get { return time; } }
        public NetworkView networkView { get { return view; } }
    }
}
