using System;

namespace TiledLib
{
    /// <summary>
    /// Static helpers for float and int ranges that share one Random, so every caller draws from
    /// the same sequence.
    /// </summary>
    public class RandomFunctions
    {
        private static Random random = new Random();
        public static Random Random
        { get { return random; } }
        public static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
        public static int RandomInt(int min, int max)
        {
            // max is exclusive, so RandomInt(3, 7) returns 3 to 6.
            return min + random.Next(max - min);
        }
    }
}
