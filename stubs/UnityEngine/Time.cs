// Stand-in for the Unity engine: Time (game time advances by a fixed step of 0.02 s a frame).
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Time
    {
        internal const float Step = 0.02f;
        internal static double now;
        static int frames;
        static Stopwatch clock = Stopwatch.StartNew();

        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return Step * timeScale; } }
        /// <summary>
        /// Read-only in this stub, whereas Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return Step; } }
        public static int frameCount { get { return frames; } }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance()
        {
            now += Step * timeScale;
            frames++;
        }

        internal static void ResetAll()
        {
            now = 0;
            frames = 0;
            timeScale = 1f;
        }
    }
}
