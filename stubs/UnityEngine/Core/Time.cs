// Stand-in for UnityEngine.Time (Unity engine): frame time, advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        private static double timeValue;

        public static float deltaTime { get; private set; }

        public static float time => (float)timeValue;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static double timeAsDouble => timeValue;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            timeValue += deltaTime;
        }

        internal static void ResetTime()
        {
            timeValue = 0;
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
