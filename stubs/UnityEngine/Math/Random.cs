// Stand-in for Unity's UnityEngine.Random (Unity engine): random numbers from a seedable System.Random, no engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// The numbers come from System.Random, so a seed passed to InitState yields a different
        /// sequence than the same seed gives in Unity.
        /// </summary>
        static System.Random generator = new System.Random();

        // Seeds the generator: the same seed gives the same sequence.
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // In [0, 1].
        public static float value => (float)generator.NextDouble();

        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + (int)(generator.NextDouble() * ((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return minInclusive - (int)(generator.NextDouble() * ((long)minInclusive - maxExclusive));
            return minInclusive;
        }

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) => Range(min, max);
        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) => Range(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = generator.NextDouble() * 2.0 - 1.0;
                double angle = generator.NextDouble() * 2.0 * Math.PI;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(generator.NextDouble(), 1.0 / 3.0);
    }
}
