// Stand-in for the Unity engine: Time. time/deltaTime/unscaled* follow the frames of EngineLoop (real time
// with Frame(), exact steps with Frame(dt)); realtimeSinceStartup is the real clock.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad => time - LevelLoadTime;
        // the real clock, also inside a frame
        public static float realtimeSinceStartup => (float)EngineLoop.s_Clock.Elapsed.TotalSeconds;
        public static int frameCount { get; internal set; }
        public static int renderedFrameCount => frameCount;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        internal static float LevelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}
