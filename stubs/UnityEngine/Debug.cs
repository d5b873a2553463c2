// Stand-in for UnityEngine.Debug: logs go to the console (and to Engine.logs for the host).
namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + ": " + message;
            Engine.logs.Add(line);
            System.Console.WriteLine(line);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
