// Stand-in for Unity's UnityEngine.Time (the engine is not available here).
namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        /// <summary>
        /// Equals time here, while Unity's fixedTime is the time the latest FixedUpdate started.
        /// </summary>
        public static float fixedTime => time;
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - Engine.levelLoadTime;
        public static int frameCount { get; internal set; }
        public static float timeScale { get => _timeScale; set => _timeScale = value < 0 ? 0 : value; }
    }
}
