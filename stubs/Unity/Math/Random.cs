// Stand-in for Unity's Random: deterministic, a System.Random with a fixed seed that InitState reseeds.
namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 12345;
        private static System.Random generator = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        private static float Value01() => generator.Next(0, 0x1000001) / (float)0x1000000;

        // Min and max both included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * Value01();
        }

        // Max excluded; equal bounds return min; reversed bounds give a value in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + generator.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - generator.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                        return p;
                }
            }
        }
    }
}
