// Stand-in for UnityEngine.Random: the engine's static random numbers, backed by System.Random
// (Range with ints excludes max, with floats includes it; seed restarts the sequence).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static int currentSeed;

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            rng = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
        }

        // min <= result <= max.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min <= result < max; min when they are equal; max < result <= min when swapped.
        public static int Range(int min, int max)
        {
            if (min < max) return rng.Next(min, max);
            if (min == max) return min;
            return max + 1 + rng.Next(0, min - max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float sqr = v.sqrMagnitude;
                    if (sqr > 1E-6f) return v / (float)Math.Sqrt(sqr);
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
