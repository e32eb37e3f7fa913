// Stand-in for Unity's UnityEngine.Random (engine core): deterministic, seedable; not the real engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Fixed start seed, so every run draws the same numbers until InitState is called; Unity
        /// seeds its generator from a varying value at startup.
        /// </summary>
        private const int DefaultSeed = 12345;
        private static System.Random _rng = new System.Random(DefaultSeed);

        static Random()
        {
            EngineHost.OnReset += () => InitState(DefaultSeed);
        }

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        // [0, 1], both ends included.
        public static float value => (float)(_rng.Next() / (double)(int.MaxValue - 1));

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(_rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            return (int)(minInclusive - (long)(_rng.NextDouble() * ((long)minInclusive - maxExclusive)));
        }
    }
}
