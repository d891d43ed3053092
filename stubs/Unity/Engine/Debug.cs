// Stand-in for UnityEngine.Debug: the log goes to standard error; errors are also kept in PlayerLoop.Errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool Verbose { get; set; } = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        /// <summary>
        /// Always false in this stub; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message)
        {
            // Prints only when Verbose is set, unlike Unity, which always writes the message to
            // its log.
            if (Verbose)
                Console.Error.WriteLine(message);
        }

        public static void Log(object message, Object context) => Log(message);

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogFormat(Object context, string format, params object[] args) => LogFormat(format, args);

        public static void LogWarning(object message) => Log("Warning: " + message);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarningFormat(format, args);

        public static void LogError(object message)
        {
            PlayerLoop.Errors.Add(message?.ToString());
            if (Verbose)
                Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogErrorFormat(Object context, string format, params object[] args) => LogErrorFormat(format, args);

        public static void LogException(Exception exception) => LogError(exception.ToString());

        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }
}
