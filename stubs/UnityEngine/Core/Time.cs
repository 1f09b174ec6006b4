// Stand-in of Unity's Time (simulated frame clock driven by the host) for running the scripts off-engine.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float now, delta, unscaledNow, unscaledDelta, fixedNow, levelLoadTime;
        internal static int frames;
        internal static bool inFixed;

        public static float time { get { return inFixed ? fixedNow : now; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
        public static float fixedTime { get { return fixedNow; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        /// <summary>
        /// This is the sum of stepped dt, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledNow; } }
        public static float timeSinceLevelLoad { get { return now - levelLoadTime; } }
        public static int frameCount { get { return frames; } }

        internal static void Reset()
        {
            now = delta = unscaledNow = unscaledDelta = fixedNow = levelLoadTime = 0f;
            frames = 0;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
