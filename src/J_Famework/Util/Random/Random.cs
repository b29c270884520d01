/*
 * Declares an empty class with only a parameterless constructor.
 */
using System;
namespace J_Famework.Util.Random
{
    public class Random
    {
        public Random() { }
    }
}
