// Stand-in for UnityEngine.Application, Screen and Input. The host sets the screen size
// (Screen.SetResolution) and the pointer (Input.mousePosition).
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
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Input
    {
        /// <summary>In pixels from the bottom left; the host sets it where the player points.</summary>
        public static Vector3 mousePosition { get; set; }
    }
}
