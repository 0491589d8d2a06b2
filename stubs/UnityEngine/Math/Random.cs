// Stand-in of Unity's maths types: Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        /// <summary>min..max-1; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        /// <summary>min..max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (rng.Next(0x1000001) / 16777216f);

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) => Range(min, max);
    }
}
