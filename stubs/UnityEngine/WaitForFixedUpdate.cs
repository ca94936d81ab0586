// Stand-in for the Unity engine: WaitForFixedUpdate (a coroutine waits for the next frame).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
