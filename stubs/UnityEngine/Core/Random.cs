// Stands in for the Unity engine's Random (int ranges exclude max, float ranges include it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // A seed drives System.Random here, so it won't reproduce Unity's numbers for that
            // seed.
            generator = new System.Random(seed);
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
                return minInclusive;
            if (maxExclusive < minInclusive)
                return maxExclusive + 1 + generator.Next(minInclusive - maxExclusive);
            return generator.Next(minInclusive, maxExclusive);
        }
    }
}
