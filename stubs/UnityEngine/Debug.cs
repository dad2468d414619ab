// Stand-in for UnityEngine.Debug (Unity engine): Log, LogWarning, LogError and LogException write to
// standard error (standard output is the screen); DrawLine and DrawRay draw in the editor's Scene view
// only, so they draw nothing here; Break pauses the editor only, so it is logged.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        static void Write(string prefix, object message)
        {
            Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message, Object context = null) { Write("", message); }

        public static void LogWarning(object message, Object context = null) { Write("Warning: ", message); }

        public static void LogError(object message, Object context = null) { Write("Error: ", message); }

        public static void LogException(Exception exception, Object context = null) { Write("Exception: ", exception); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
        {
        }

        public static void Break() { Write("", "Debug.Break (the editor would pause here)"); }
    }
}
