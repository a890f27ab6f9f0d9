// Stand-in for UnityEngine.Time (engine stand-in; see README): advanced by Host each frame from
// the real clock (a frame's delta is capped at maximumDeltaTime, scaled by timeScale).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;
        static float frameDelta;
        static bool inFixedStep;

        public static float time { get; private set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float smoothDeltaTime { get; private set; }

        public static float fixedTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            unscaledDeltaTime = (float)Math.Min(now - lastFrame, maximumDeltaTime);
            lastFrame = now;
            unscaledTime += unscaledDeltaTime;
            frameDelta = unscaledDeltaTime * timeScale;
            time += frameDelta;
            smoothDeltaTime = frameCount == 0 ? frameDelta : smoothDeltaTime + (frameDelta - smoothDeltaTime) * 0.2f;
            frameCount++;
        }

        // Starts the next fixed step if scaled time has reached it.
        internal static bool BeginFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedTime + fixedDeltaTime > time)
            {
                return false;
            }
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep()
        {
            inFixedStep = false;
        }

        internal static void Reset()
        {
            clock = Stopwatch.StartNew();
            lastFrame = 0;
            time = unscaledTime = unscaledDeltaTime = smoothDeltaTime = fixedTime = frameDelta = 0f;
            // frameCount keeps counting, as it does for the whole of a process.
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
        }
    }
}
