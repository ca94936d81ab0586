// Stand-in for the Unity engine: QualityLevel (Unity 3's quality presets).
namespace UnityEngine
{
    public enum QualityLevel
    {
        Fastest = 0,
        Fast = 1,
        Simple = 2,
        Good = 3,
        Beautiful = 4,
        Fantastic = 5
    }
}
