using System;
using System.Diagnostics;

namespace ReaderAPI
{
    /// <summary>
    /// Writes log lines, with time and level, to the trace listeners.
    /// </summary>
    public static class Log
    {
        public static void Debug(string msg) { Write(LogType.Debug, msg); }
        public static void Info(string msg) { Write(LogType.Info, msg); }
        public static void Error(string msg) { Write(LogType.Error, msg); }
        public static void Fatal(string msg) { Write(LogType.Fatal, msg); }

        internal static void Write(LogType level, string msg)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + msg);
        }
    }
}
