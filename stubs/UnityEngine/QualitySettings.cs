// Stand-in for the Unity engine: QualitySettings (kept, changes nothing).
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
    }
}
