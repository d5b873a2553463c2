// Stand-in for UnityEngine.Time: deterministic, every frame lasts 1/60 s of real time; deltaTime and
// time are scaled by timeScale, the unscaled values are not.
namespace UnityEngine
{
    public static class Time
    {
        const float frameLength = 1f / 60f;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = frameLength;
            realtimeSinceStartup += frameLength;
            deltaTime = frameLength * timeScale;
            time += deltaTime;
        }
    }
}
