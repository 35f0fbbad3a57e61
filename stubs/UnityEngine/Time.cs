// Stand-in for UnityEngine.Time, Random and Application (Unity is not here; plain C#). Time is game
// time advanced by Engine.Step; Random is backed by System.Random (InitState gives a fixed sequence).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        private static float s_DeltaTime;
        private static float s_UnscaledDeltaTime;
        private static float s_TimeScale = 1f;
        private static int s_FrameCount;

        /// <summary>Game time in seconds at the start of this frame (sum of the scaled frame times).</summary>
        public static float time { get { return (float)s_Time; } }
        public static double timeAsDouble { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_DeltaTime = unscaledDelta * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += unscaledDelta;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>Starts a fixed sequence for this seed.</summary>
        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>An int from min (inclusive) to max (exclusive); min when max equals min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }
            if (maxExclusive < minInclusive)
            {
                return s_Random.Next(maxExclusive + 1, minInclusive + 1);
            }
            return s_Random.Next(minInclusive, maxExclusive);
        }

        /// <summary>A float from min to max, both inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>A float from 0 to 1, both inclusive.</summary>
        public static float value
        {
            get { return (float)(s_Random.Next() / (double)(int.MaxValue - 1)); }
        }

        /// <summary>A point inside (or on) the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    float x = value * 2f - 1f;
                    float y = value * 2f - 1f;
                    if (x * x + y * y <= 1f)
                    {
                        return new Vector2(x, y);
                    }
                }
            }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every message that Debug writes (condition, stack trace, type).</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>Only stored: the stand-in has no real frame rate (Engine.Step drives frames).</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying { get { return true; } }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }
}
