// Stand-in for the Unity engine: Screen, the game window (fixed at the native 1280 x 1024).
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 1024; } }
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
    }
}
