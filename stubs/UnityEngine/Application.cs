// Stand-in for UnityEngine.Application, Screen and Input. The screen is 1280x720; the host sets the
// pointer (Input.mousePosition).
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        /// <summary>Set by Engine.Reset: the player's own folder, kept across restarts.</summary>
        public static string persistentDataPath { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Input
    {
        /// <summary>In pixels from the bottom left; the host sets it where the player points.</summary>
        public static Vector3 mousePosition { get; set; }
    }
}
