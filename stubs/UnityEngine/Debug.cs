// Stand-in for UnityEngine.Debug (Unity is not here; plain C#). Messages go to standard error (so a
// program's own output stays readable).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception == null ? "null" : exception.ToString());
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
