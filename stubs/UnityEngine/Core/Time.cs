// Stands in for the Unity engine's Time (frame timing, advanced by Engine.Frame).
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float fixedStep = 0.02f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Returns the frame's unscaled time in this stub, so it stays fixed within a frame, unlike
        /// Unity, where it keeps advancing.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value > 0.0001f ? value : 0.0001f; }
        }

        internal static void Reset()
        {
            scale = 1f;
            fixedStep = 0.02f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            fixedTime = 0f;
            timeSinceLevelLoad = 0f;
            frameCount = 0;
        }
    }
}
