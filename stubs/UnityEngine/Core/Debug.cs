// Stands in for the Unity engine's Debug (log to standard output with a prefix).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("[Log] ", message); }
        /// <summary>
        /// The context argument is ignored in this stub; Unity uses it to link the log entry to
        /// that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("[Log] ", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogError(object message, Object context) { Write("[Error] ", message); }
        public static void LogFormat(string format, params object[] args) { Write("[Log] ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("[Exception] ", exception); }
        public static void LogException(Exception exception, Object context) { Write("[Exception] ", exception); }
    }
}
