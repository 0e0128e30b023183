// Stand-in for Unity's engine (UnityEngine): random numbers from a seeded state, re-seeded by Engine.Reset so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random(0);

        static Random() { Engine.Resetting += () => Reseed(0); }

        public static void Reseed(int seed) { s_Rng = new System.Random(seed); }

        // both ends included, as Unity's float Range
        public static float Range(float min, float max) { return min + (max - min) * (float)(s_Rng.Next(0, 16777217) / 16777216.0); }

        // max excluded, as Unity's int Range
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
    }
}
