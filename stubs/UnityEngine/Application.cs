// Stand-in for the Unity engine: Application (levels are the scene builders the host registered).
namespace UnityEngine
{
    public sealed class Application
    {
        public static string loadedLevelName { get { return Host.Scene; } }
        public static int loadedLevel { get { return Host.SceneIndex(Host.Scene); } }
        public static bool isPlaying { get { return true; } }

        // takes effect at the end of the frame
        public static void LoadLevel(string name)
        {
            Host.pendingLoad = name;
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Host.SceneIndex(levelName) >= 0;
        }

        public static float GetStreamProgressForLevel(string levelName)
        {
            return 1f;
        }

        // the player keeps running; the host decides when to end
        public static void Quit()
        {
        }
    }
}
