// Stand-in for UnityEngine.Time (Unity engine): time and deltaTime follow timeScale (in FixedUpdate
// they give the fixed step); realtimeSinceStartup counts frames of EngineHost.FrameTime, unscaled.
namespace UnityEngine
{
    public static class Time
    {
        static double now, fixedNow;
        static float delta;
        internal static bool inFixedUpdate;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static int frameCount { get; private set; }

        public static float time => (float)(inFixedUpdate ? fixedNow : now);

        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : delta;

        public static float realtimeSinceStartup => frameCount * EngineHost.FrameTime;

        internal static void Reset()
        {
            now = fixedNow = 0;
            delta = 0f;
            inFixedUpdate = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            delta = EngineHost.FrameTime * timeScale;
            now += delta;
        }

        // The next fixed step, if scaled time has reached it.
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedNow + fixedDeltaTime > now + 1e-6)
            {
                return false;
            }
            fixedNow += fixedDeltaTime;
            return true;
        }
    }
}
