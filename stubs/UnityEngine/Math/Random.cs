// Stand-in for UnityEngine.Random: the engine's static random numbers, backed by System.Random
// (Range with ints excludes max, with floats includes it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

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
    }
}
