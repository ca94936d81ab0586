// Stand-in for the Unity engine: RenderSettings (kept, draws nothing).
namespace UnityEngine
{
    public sealed class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }
}
