// Stand-in for the Unity engine: NetworkPeerType, what this process is on the network.
namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected = 0,
        Server = 1,
        Client = 2,
        Connecting = 3
    }
}
