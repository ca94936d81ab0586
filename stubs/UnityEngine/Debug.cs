// Stand-in for the Unity engine: Debug (log lines go to Host.Log).
namespace UnityEngine
{
    public sealed class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message) { Host.WriteLog(Text(message)); }
        /// <summary>
        /// The context is dropped, while Unity uses it only to link the log entry to an object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Host.WriteLog("WARNING: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Host.WriteLog("ERROR: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
    }
}
