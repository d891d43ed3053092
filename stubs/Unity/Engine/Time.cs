// Stand-in for UnityEngine.Time: a fixed frame step; time, deltaTime, timeScale and unscaledTime follow the frames.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 0.05f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time;

        /// <summary>
        /// Each frame adds exactly FrameStep of unscaled time, whereas Unity measures the real time
        /// that passes between frames.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            unscaledTime += FrameStep;
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
