// Part of a plain stand-in for the Unity engine's API, written for this build.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        // Uniform in [0, 1], both ends inclusive, as in Unity.
        public static float value
        {
            get
            {
                lock (s_Lock) { return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
            }
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Max exclusive; returns min when equal; when min > max the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            lock (s_Lock)
            {
                if (minInclusive < maxExclusive)
                    return (int)(minInclusive + s_Rng.NextInt64((long)maxExclusive - minInclusive));
                return (int)(minInclusive - s_Rng.NextInt64((long)minInclusive - maxExclusive));
            }
        }
    }
}
