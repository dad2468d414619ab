// Stand-in for UnityEngine.Random (Unity engine): one seeded generator for value, Range (int with
// exclusive max, float with inclusive max), the old RandomRange and insideUnitCircle. A reset of the
// world seeds it again with the same seed, so a world runs the same each time.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_rng = new System.Random(Environment.TickCount);

        internal static void Reseed()
        {
            s_rng = new System.Random(0);
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            return max > min ? s_rng.Next(min, max) : min;
        }

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }

        // A point inside the circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_rng.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_rng.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
