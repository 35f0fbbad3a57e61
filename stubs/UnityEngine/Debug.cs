// Stand-in for UnityEngine.Debug and its logger (Unity is not here; plain C#). Messages go to
// standard error (so a program's own output stays readable) and to Application.logMessageReceived.
// Debug.unityLogger.filterLogType / logEnabled filter them as in Unity.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;

        /// <summary>Exceptions always pass; otherwise a type passes when it is at least as severe as filterLogType.</summary>
        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled)
            {
                return false;
            }
            if (logType == LogType.Exception)
            {
                return true;
            }
            if (filterLogType != LogType.Exception)
            {
                return logType <= filterLogType;
            }
            return false;
        }
    }

    public static class Debug
    {
        private static readonly Logger s_Logger = new Logger();

        public static ILogger unityLogger { get { return s_Logger; } }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception == null ? "null" : exception.GetType().Name + ": " + exception.Message, exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        private static void Write(LogType type, object message, Exception exception)
        {
            if (!s_Logger.IsLogTypeAllowed(type))
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            string stackTrace = exception != null ? (exception.StackTrace ?? "") : "";
            switch (type)
            {
                case LogType.Warning:
                    Console.Error.WriteLine("Warning: " + text);
                    break;
                case LogType.Error:
                case LogType.Assert:
                    Console.Error.WriteLine("Error: " + text);
                    break;
                case LogType.Exception:
                    Console.Error.WriteLine(exception != null ? exception.ToString() : text);
                    break;
                default:
                    Console.Error.WriteLine(text);
                    break;
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
