// Stand-in for Unity's UnityEngine.Debug (Unity engine): log lines to standard output, no-op drawing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed to true; Unity reports false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild => true;

        static string Text(object message) => message == null ? "Null" : message.ToString();

        internal static void Write(string line, LogType type, string stackTrace = "")
        {
            Console.Out.WriteLine(line);
            Application.RaiseLog(line, stackTrace, type);
        }

        public static void Log(object message) => Write(Text(message), LogType.Log);
        /// <summary>
        /// The context object is dropped here and in the other overloads that take one; Unity uses
        /// it to link the message to that object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));

        public static void LogWarning(object message) => Write("Warning: " + Text(message), LogType.Warning);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));

        public static void LogError(object message) => Write("Error: " + Text(message), LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            Write("Error: " + exception.GetType().FullName + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
            Console.Error.WriteLine(exception.ToString());
        }

        static void LogAssertion(object message) => Write("Error: Assertion failed: " + Text(message), LogType.Assert);

        /// <summary>
        /// Runs in every build; Unity marks Debug.Assert with Conditional("UNITY_ASSERTIONS"),
        /// which removes the call outside development builds.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition) LogAssertion("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogAssertion(message);
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition) LogAssertion(message);
        }

        public static void Assert(bool condition, object message, Object context) => Assert(condition, message);
        public static void Assert(bool condition, Object context) => Assert(condition);

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }
}
