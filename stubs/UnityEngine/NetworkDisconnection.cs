// Stand-in for the Unity engine: NetworkDisconnection, why a connection ended.
namespace UnityEngine
{
    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19
    }
}
