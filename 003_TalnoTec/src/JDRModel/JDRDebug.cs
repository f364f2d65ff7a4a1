/*
 * Routes log calls through one static Loger held in Current. Each call wraps its object's text, a
 * level and DateTime.Now into a LogMsg and passes it to WriteLog. When Current is null, every
 * write is skipped and every Is check returns false, so logging does nothing until a Loger is
 * assigned. LogMsg formats each entry as time, then level, then message.
 */
using System;

namespace JDRModel
{
    public sealed class JDRDebug
    {
        /// <summary>
        /// This is shared by all callers. Assigning null turns logging off.
        /// </summary>
        public static Loger Current { get; set; }

        public static bool IsDebug()
        {
            // Checking IsDebug first lets callers skip building a costly message when the Debug
            // level is off.
            return Current != null && Current.IsLog(LogMsg.LogType.Debug);
        }

        public static void Debug(object obj)
        {
            // The null check only guards Current. A null obj still throws NullReferenceException
            // at obj.ToString() below.
            if (Current == null)
                return;
            Current.WriteLog(new LogMsg()
                {
                    Type = LogMsg.LogType.Debug,
                    Message = obj.ToString(),
                    Time = DateTime.Now,
                });
        }

        public static bool IsLog()
        {
            return Current != null && Current.IsLog(LogMsg.LogType.Log);
        }

        public static void Log(object obj)
        {
            if (Current == null)
                return;
            Current.WriteLog(new LogMsg()
                {
                    Type = LogMsg.LogType.Log,
                    Message = obj.ToString(),
                    Time = DateTime.Now,
                });
        }

        /// <summary>
        /// Unlike the other levels, Error has no matching Is check.
        /// </summary>
        public static void LogError(object obj)
        {
            if (Current == null)
                return;
            Current.WriteLog(new LogMsg()
            {
                Type = LogMsg.LogType.Error,
                Message = obj.ToString(),
                Time = DateTime.Now,
            });
        }

        public static bool IsWarning()
        {
            return Current != null && Current.IsLog(LogMsg.LogType.Warning);
        }

        public static void LogWarning(object obj)
        {
            if (Current == null)
                return;
            Current.WriteLog(new LogMsg()
            {
                Type = LogMsg.LogType.Warning,
                Message = obj.ToString(),
                Time = DateTime.Now,
            });
        }
    }

    public class LogMsg
    {
        public enum LogType
        {
            Debug,
            Log,
            Warning,
            Error,
            /// <summary>
            /// This alias has the same numeric value as Log, so an Infomation value cannot be told
            /// apart from Log at runtime.
            /// </summary>
            Infomation = Log
        }

        public LogType Type { get; set; }

        public DateTime Time { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            // hh is a 12-hour clock, so 14:05:09.123 prints as 02:05:09 123, followed by a
            // two-digit year, month and day, then the level in brackets, then the message.
            return string.Format("[{0:hh:mm:ss fff yy/MM/dd}][{2}]{1}", Time, Message, Type.ToString());
        }
    }

    
}
