using System;
using System.Collections.Generic;

namespace Dradavio
{
    /// <summary>
    /// The log that every part of the program writes to. Entries are kept in memory, and each new
    /// entry goes to the listeners, which may live in another process.
    /// </summary>
    public static class Logging
    {
        public enum LogEntryType
        {
            Info,
            Error
        }

        [Serializable]
        public class LogEntry
        {
            public LogEntryType type;
            public DateTime time;
            public string message;

            public LogEntry(LogEntryType type, DateTime time, string message)
            {
                this.type = type;
                this.time = time;
                this.message = message;
            }

            /// <summary>
            /// The line that the log window shows.
            /// </summary>
            public override string ToString()
            {
                return time.ToString("yyyy-MM-dd HH:mm:ss") + (type == LogEntryType.Error ? "  ERROR  " : "  ") + message;
            }
        }

        public delegate void LogUpdateDelgate(LogEntry entry);

        static List<LogEntry> globalLog = new List<LogEntry>();
        static LogUpdateDelgate listeners;

        public static void Info(string format, params object[] args)
        {
            Add(LogEntryType.Info, String.Format(format, args), true);
        }

        public static void Error(string format, params object[] args)
        {
            Add(LogEntryType.Error, String.Format(format, args), true);
        }

        /// <summary>
        /// Records an error without calling the listeners, for use while they are being called.
        /// </summary>
        public static void ErrorNoUpdateInvoke(string format, params object[] args)
        {
            Add(LogEntryType.Error, String.Format(format, args), false);
        }

        static void Add(LogEntryType type, string message, bool invokeListeners)
        {
            LogEntry entry = new LogEntry(type, DateTime.Now, message);

            lock (globalLog)
            {
                globalLog.Add(entry);

                // Listeners that can no longer be reached are dropped
                if (invokeListeners)
                    listeners = (LogUpdateDelgate)SafeInvokeRemotableEvent.Invoke(listeners, new object[] { entry });
            }
        }

        public static void AddListener(LogUpdateDelgate del)
        {
            lock (globalLog)
                listeners += del;
        }

        public static void RemoveListener(LogUpdateDelgate del)
        {
            lock (globalLog)
                listeners -= del;
        }

        public static LogEntry[] GetGlobalLog()
        {
            lock (globalLog)
                return globalLog.ToArray();
        }
    }
}
