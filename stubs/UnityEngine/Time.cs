// Stand-in for UnityEngine.Time, Random and Application (Unity is not here; plain C#). Time is game
// time advanced by Engine.Step; Random is backed by System.Random (InitState gives a fixed sequence).
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        private static float s_DeltaTime;
        private static int s_FrameCount;

        /// <summary>Game time in seconds at the start of this frame (sum of the frame times).</summary>
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static int frameCount { get { return s_FrameCount; } }

        internal static void Advance(float delta)
        {
            s_FrameCount++;
            s_DeltaTime = delta;
            s_Time += delta;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_DeltaTime = 0f;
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
        /// <summary>Only stored: the stand-in has no real frame rate (Engine.Step drives frames).</summary>
        public static int targetFrameRate { get; set; } = -1;
    }
}
