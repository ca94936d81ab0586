// Stand-in for the Unity engine: NetworkStateSynchronization, how a NetworkView syncs its observed state.
namespace UnityEngine
{
    public enum NetworkStateSynchronization
    {
        Off = 0,
        ReliableDeltaCompressed = 1,
        Unreliable = 2
    }
}
