/*
 * Random helper: GetRandom(min, max) gives an int from min up to max - 1, like System.Random.Next.
 */
using System;
namespace Utility
{
    public class Random
    {
        static System.Random random = new System.Random();
        public Random() { }
        public static int GetRandom(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
